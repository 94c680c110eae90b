/*
 * Models swap cash flows as fixed and floating legs, each leg holding a name, a currency and a
 * TradeCashFlows list of dated amounts with present values. Filtering by payment date passes down
 * this tree: SwapCashFlows walks both leg lists, each leg's TradeCashFlows rebuilds its list, and
 * each TradeCashFlow tests its own date. None of these classes carries XML serialization
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports
{
    public class SwapCashFlows
    {
        /// <summary>
        /// Each leg-list property returns the field with the matching name; the field declarations
        /// simply sit beside the other property.
        /// </summary>
        private List<SwapLegCashFlows> fixedLegs = new List<SwapLegCashFlows>();
        public List<SwapLegCashFlows> FloatingLegs
        {
            get { return floatingLegs; }
            set { floatingLegs = value; }
        }

        private List<SwapLegCashFlows> floatingLegs = new List<SwapLegCashFlows>();
        public List<SwapLegCashFlows> FixedLegs
        {
            get { return fixedLegs; }
            set { fixedLegs = value; }
        }

        /// <summary>
        /// Applies the same inclusive date window to every leg in both lists; the leg objects stay,
        /// and only their cash flow lists shrink.
        /// </summary>
        public void FilterByPaymentDateRange(DateTime valuationDate, DateTime cashflowEndDate)
        {
            foreach(SwapLegCashFlows leg in this.floatingLegs)
            {
                leg.CashFlows.FilterByPaymentDateRange(valuationDate,cashflowEndDate);
            }

            foreach (SwapLegCashFlows leg in this.FixedLegs)
            {
                leg.CashFlows.FilterByPaymentDateRange(valuationDate,cashflowEndDate);
            }
        }
    }

    public class SwapLegCashFlows
    {
        private string legName;
        public string LegName
        {
            get { return legName; }
            set { legName = value; }
        }

        private int currencyType;
        public int CurrencyType
        {
            get { return currencyType; }
            set { currencyType = value; }
        }

        private TradeCashFlows cashFlows = new TradeCashFlows();
        public TradeCashFlows CashFlows
        {
            get { return cashFlows; }
            set { cashFlows = value; }
        }
    }

    public class TradeCashFlows
    {
        private DateTime marketDataDate;
        public DateTime MarketDataDate
        {
            get { return marketDataDate; }
            set { marketDataDate = value; }
        }

        private List<TradeCashFlow> tradeCashFlowList = new List<TradeCashFlow>();
        public List<TradeCashFlow> TradeCashFlowList
        {
            get { return tradeCashFlowList; }
            set { tradeCashFlowList = value; }
        }
        
        /// <summary>
        /// Builds a new list of the items inside the window and swaps it in, so a reference to the
        /// old list taken earlier through TradeCashFlowList still holds every item. If
        /// valuationDate is later than cashflowEndDate, nothing passes and the list ends up empty.
        /// </summary>
        public void FilterByPaymentDateRange(DateTime valuationDate, DateTime cashflowEndDate)
        {
            List<TradeCashFlow> tempTradeCashFlowList = new List<TradeCashFlow>();

            for(int i=0; i<tradeCashFlowList.Count; i++)
            {
                if (tradeCashFlowList[i].IsInPaymentDateRange(ref valuationDate, ref cashflowEndDate))
                {
                    tempTradeCashFlowList.Add(tradeCashFlowList[i]);
                }
            }

            this.tradeCashFlowList = tempTradeCashFlowList;
        }
    }

    public class TradeCashFlow
    {
        private DateTime paymentDate = new DateTime();
        public DateTime PaymentDate
        {
            get { return paymentDate; }
            set { paymentDate = value; }
        }

        private Double cashFlow;
        public Double CashFlow
        {
            get { return cashFlow; }
            set { cashFlow = value; }
        }

        private double presentValueCashFlow;
        public double PresentValueCashFlow
        {
            get { return presentValueCashFlow; }
            set { presentValueCashFlow = value; }
        }

        /// <summary>
        /// Both bounds are inclusive, so a payment falling exactly on begin or end is kept; the ref
        /// parameters are only read.
        /// </summary>
        public bool IsInPaymentDateRange(ref DateTime begin, ref DateTime end)
        {
            if (this.PaymentDate >= begin && this.PaymentDate <= end)
                return true;
            else 
                return false;
        }
    }
}
