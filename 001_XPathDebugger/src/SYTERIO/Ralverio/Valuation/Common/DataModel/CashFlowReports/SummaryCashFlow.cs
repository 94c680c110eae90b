/*
 * Holds one per-date total built by CashFlowReport.GenerateSummaryReport: a payment date with the
 * summed reporting-currency cash flow and present value, each written as an XML attribute. The
 * static helpers add those two figures across a list of summaries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XPathDebugger.CashFlowReports.Serializable;

namespace SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports
{
    [Serializable]
    public class SummaryCashFlow
    {
		DateTime paymentDate = new System.DateTime();
        
        [XmlAttribute("paymentDate")]
        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }
		
		double cashFlowReportingCurrency = 0;
        
        [XmlAttribute("cashFlowReportingCurrency")]
        public double CashFlowReportingCurrency
        {
            get { return cashFlowReportingCurrency; }
            set { cashFlowReportingCurrency = value; }
        }
		
		double pVCashFlowReportingCurrency = 0;
        
        /// <summary>
        /// The property is named PVCashFlowReporting, but the XML attribute name matches the one
        /// CashFlow uses for the same figure.
        /// </summary>
        [XmlAttribute("PVCashFlowReportingCurrency")]
        public double PVCashFlowReporting
        {
            get { return pVCashFlowReportingCurrency; }
            set { pVCashFlowReportingCurrency = value; }
        }
		
      
        /// <summary>
        /// Adds up each summary's CashFlowReportingCurrency in list order; an empty list gives 0.0
        /// and a null list throws.
        /// </summary>
        public static double SumCashFlow(List<SummaryCashFlow> listReportItems)
        {
            double rValue = 0.0;

            for (int i = 0; i < listReportItems.Count; i++)
            {
                rValue += listReportItems[i].CashFlowReportingCurrency;
            }

            return rValue;
        }

        public static double SumPVCashFlow(List<SummaryCashFlow> listReportItems)
        {
            double rValue = 0.0;

            for (int i = 0; i < listReportItems.Count; i++)
            {
                rValue += listReportItems[i].PVCashFlowReporting;
            }

            return rValue;
        }
        
    }
}
