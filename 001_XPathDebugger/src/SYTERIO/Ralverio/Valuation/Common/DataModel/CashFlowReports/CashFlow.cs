/*
 * Holds one dated cash flow line of a trade: its amounts in trade currency, its present value, the
 * FX rate, and both figures converted to a reporting currency. The class is marked for
 * XmlSerializer, so each public property is written as an attribute of its element. Each property
 * reads and writes a private field that starts at zero, an empty string or the default date. The
 * two static helpers total the reporting-currency amounts of a list, and CashFlowReport calls them
 * to build one summary per payment date.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using XPathDebugger.CashFlowReports;

namespace SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports
{
    [Serializable]
    public class CashFlow
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so an item that is never given a date carries that
        /// value.
        /// </summary>
        DateTime paymentDate = new System.DateTime();
        
        [XmlAttribute("paymentDate")]
        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }

        int tradeCurrencyType = 0;
        
        [XmlAttribute("tradeCurrencyType")]
        public int TradeCurrencyType
        {
            get { return tradeCurrencyType; }
            set { tradeCurrencyType = value; }
        }
		
		string tradeName = "";
        
        [XmlAttribute("tradeName")]
        public string TradeName
        {
            get { return tradeName; }
            set { tradeName = value; }
        }
		
		string tradeType = "";
        
        [XmlAttribute("tradeType")]
        public string TradeType
        {
            get { return tradeType; }
            set { tradeType = value; }
        }
		
		double cashFlow = 0;
        
        /// <summary>
        /// A member cannot share its class's name in C#, so the property is called CashFlowValue
        /// while the XML attribute keeps the name cashFlow.
        /// </summary>
        [XmlAttribute("cashFlow")]
        public double CashFlowValue
        {
            get { return cashFlow; }
            set { cashFlow = value; }
        }

        double pVCashFlow = 0;

        [XmlAttribute("PVCashFlow")]
        public double PVCashFlow
        {
            get { return pVCashFlow; }
            set { pVCashFlow = value; }
        }
		
		double fXRate = 0;
        
        [XmlAttribute("FXRate")]
        public double FXRate
        {
            get { return fXRate; }
            set { fXRate = value; }
        }
		
		double cashFlowReportingCurrency = 0;
        
        [XmlAttribute("cashFlowReportingCurrency")]
        public double CashFlowReportingCurrency
        {
            get { return cashFlowReportingCurrency; }
            set { cashFlowReportingCurrency = value; }
        }
		
		double pVCashFlowReportingCurrency = 0;
        
        [XmlAttribute("PVCashFlowReportingCurrency")]
        public double PVCashFlowReportingCurrency
        {
            get { return pVCashFlowReportingCurrency; }
            set { pVCashFlowReportingCurrency = value; }
        }
		
        /// <summary>
        /// Adds up the CashFlowReportingCurrency of each item in list order; an empty list gives
        /// 0.0 and a null list throws.
        /// </summary>
        public static double SumCashFlowInReportingCurrency(List<CashFlow> listReportItems)
        {
            double rValue = 0.0;

            for (int i=0; i<listReportItems.Count; i++)
            {
                rValue += listReportItems[i].CashFlowReportingCurrency;
            }

            return rValue;
        }

        public static double SumPVCashFlowInReportingCurrency(List<CashFlow> listReportItems)
        {
            double rValue = 0.0;

            for (int i = 0; i < listReportItems.Count; i++)
            {
                rValue += listReportItems[i].PVCashFlowReportingCurrency;
            }

            return rValue;
        }
    }
}
