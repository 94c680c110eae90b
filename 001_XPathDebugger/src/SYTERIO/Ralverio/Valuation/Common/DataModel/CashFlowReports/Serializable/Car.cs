/*
 * Holds two plain strings, wheel and brake, which CashFlowReport exposes through MyCar. They carry
 * no XML attributes, so XmlSerializer writes these public properties as child elements named wheel
 * and brake.
 */
using System;

namespace SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports.Serializable
{
        public class Car
        {
            string wheelField;

            string brakeField;

            public string wheel
            {
                get
                {
                    return this.wheelField;
                }
                set
                {
                    this.wheelField = value;
                }
            }

            public string brake
            {
                get
                {
                    return this.brakeField;
                }
                set
                {
                    this.brakeField = value;
                }
            }
        }
}
