/*
 * Holds one payment date with a reporting-currency cash flow and its present value, mapped to XML
 * attributes, and offers static helpers that total either amount over a list of such records.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using VelsaVik;

namespace Example
{
    [Serializable]
    public class SummaryCashFlow
    {
        private DateTime paymentDate;
        private double cashFlowReportCurrency;
        private double pvcashFlow;

        [XmlAttribute("paymentDate")]
        public DateTime PaymentDate { get { return paymentDate; } set { paymentDate = value; } }
        [XmlAttribute("cashFlowReportingCurrency")]
        public double CashFlowReportingCurrency { get { return cashFlowReportCurrency; } set { cashFlowReportCurrency = value; } }
        /// <summary>
        /// Serialized under the attribute name PVCashFlowReportingCurrency, not under the property
        /// name PVCashFlowReporting.
        /// </summary>
        [XmlAttribute("PVCashFlowReportingCurrency")]
        public double PVCashFlowReporting { get { return pvcashFlow; } set { pvcashFlow = value; } }

        /// <summary>
        /// Adds the amounts in list order; an empty list gives 0, and a null list throws on Count.
        /// For amounts 46, 47 and 48 the result is 141.
        /// </summary>
        public static double SumCashFlow(List<SummaryCashFlow> listReportItems)
        {
            double sumCashFlow = 0;
            for (int i = 0; i < listReportItems.Count; i++)
            {
                sumCashFlow += listReportItems[i].CashFlowReportingCurrency;
            }
            return sumCashFlow;
        }
        public static double SumPVCashFlow(List<SummaryCashFlow> listReportItems)
        {
            double sumCashFlow = 0;
            for (int i = 0; i < listReportItems.Count; i++)
            {
                sumCashFlow += listReportItems[i].PVCashFlowReporting;
            }
            return sumCashFlow;
        }
    }
}
