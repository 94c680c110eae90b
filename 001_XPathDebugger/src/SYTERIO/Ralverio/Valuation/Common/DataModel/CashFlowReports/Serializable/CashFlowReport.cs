/*
 * Serializes as the cashFlowReport root element, with the valuation date and portfolio details as
 * attributes, a cashFlows list of detail items and a summaryCashFlows list. GenerateSummaryReport
 * fills the summary list from the detail list: it makes one SummaryCashFlow per distinct
 * PaymentDate, holding the summed reporting-currency amount and present value, then sorts the
 * summaries by date. The private sort, grouping and lookup helpers serve that method and act on
 * the two list fields held by the instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports;
using XPathDebugger.CashFlowReports.Serializable;

namespace SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports.Serializable
{
    [Serializable]
    [XmlRoot("cashFlowReport")]
    public class CashFlowReport
    {
        Car car;

        public Car MyCar
        {
            get
            {
                return this.car;
            }
            set
            {
                this.car = value;
            }
        }

        DateTime valuationDate;
        /// <summary>
        /// XmlSerializerFormat here is the empty marker attribute from the XPathDebugger namespace
        /// imported above, and it carries no data.
        /// </summary>
        [XmlSerializerFormat()]
        [XmlAttribute("valuationDate")]
        public DateTime ValuationDate
        {
            get
            {
                return valuationDate;
            }
            set
            {
                valuationDate = value;
            }
        }


        DateTime? cashFlowEndDate;
        /// <summary>
        /// Marked XmlIgnore, so the end date stays in memory only and never appears in the XML
        /// output.
        /// </summary>
        [XmlIgnore]
        public DateTime? CashFlowEndDate
        {
            get
            {
                return cashFlowEndDate;
            }
            set
            {
                cashFlowEndDate = value;
            }
        }

        string portfolioName;
        [XmlSerializerFormat()]
        [XmlAttribute("portfolioName")]
        public string PorfolioName
        {
            get
            {
                return portfolioName;
            }
            set
            {
                portfolioName = value;
            }
        }


        string portfolioDescription;
        [XmlAttribute("portfolioDescription")]
        [XmlSerializerFormat()]
        public string PortfolioDescription
        {
            get
            {
                return portfolioDescription;
            }
            set
            {
                portfolioDescription = value;
            }
        }


        int portfolioCurrencyType;
        [XmlAttribute("portfolioCurrencyType")]
        [XmlSerializerFormat()]
        public int PortfolioCurrencyType
        {
            get
            {
                return portfolioCurrencyType;
            }
            set
            {
                portfolioCurrencyType = value;
            }
        }


        int portfolioFXRateGroupID;
        [XmlSerializerFormat()]
        [XmlAttribute("portfolioFXRateGroupID")]
        public int PortfolioFXRateGroupID
        {
            get
            {
                return portfolioFXRateGroupID;
            }
            set
            {
                portfolioFXRateGroupID = value;
            }
        }


        DateTime portfolioCreatedDate;
        [XmlAttribute("portfolioCreatedDate")]
        [XmlSerializerFormat()]
        public DateTime PortfolioCreatedDate
        {
            get
            {
                return portfolioCreatedDate;
            }
            set
            {
                portfolioCreatedDate = value;
            }
        }
    

        [XmlArray("cashFlows")]
        [XmlArrayItem("cashFlow")]
        public List<CashFlow> CashFlows
        {
            get
            {
                return cashFlows;
            }
            set
            {
                cashFlows = value;
            }
        }
    
        /// <summary>
        /// Both lists start empty rather than null, so GenerateSummaryReport can run on a new
        /// report without any setup.
        /// </summary>
        List<CashFlow> cashFlows = new List<CashFlow>();

        [XmlArray("summaryCashFlows")]
        [XmlArrayItem("summaryCashFlow")]
        public List<SummaryCashFlow> SummaryCashFlows
        {
            get
            {
                return summaryCashFlows;
            }
            set
            {
                summaryCashFlows = value;
            }
        }
    
        List<SummaryCashFlow> summaryCashFlows = new List<SummaryCashFlow>();

        /// <summary>
        /// Returns true once CashFlowEndDate holds a value and false while it is null; it is marked
        /// XmlIgnore, so it is not written.
        /// </summary>
        [XmlIgnore]
        public bool XmlCashFlowEndDateSpecified
        {
            get
            {
                return cashFlowEndDate != null;
            }
        }

        void sortCashFlowSummaryReportByDate()
        {
            this.summaryCashFlows.Sort(
                delegate(SummaryCashFlow a, SummaryCashFlow b)
               {
                   return a.PaymentDate.CompareTo(b.PaymentDate);
               }
            );
        }

        void sortCashFlowDetailReportByDate()
        {
            this.cashFlows.Sort(
                delegate(CashFlow a, CashFlow b)
               {
                   return a.PaymentDate.CompareTo(b.PaymentDate);
               }
            );
        }

        /// <summary>
        /// Dates must match exactly, time of day included, so two items on the same day at
        /// different times fall into separate groups.
        /// </summary>
        List<CashFlow> getCashFlowsByDate(DateTime date)
        {
            List<CashFlow> listCashFlow = new List<CashFlow>();

            foreach (CashFlow item in cashFlows)
            {
                if (item.PaymentDate.CompareTo(date) == 0)
                {
                    listCashFlow.Add(item);
                }
            }

            return listCashFlow;
        }

        /// <summary>
        /// Scans the list for a summary with exactly this PaymentDate; an empty list gives false.
        /// </summary>
        static bool summaryContainsDate(IList<SummaryCashFlow> detailItems, DateTime paymentDate)
        {
            for (int i = 0; i < detailItems.Count; i++)
            {
                if (detailItems[i].PaymentDate.CompareTo(paymentDate) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The flag only reorders the detail list in place. The summary list comes out the same
        /// either way, because grouping scans the whole list and the summaries are sorted at the
        /// end.
        /// </summary>
        public void GenerateSummaryReport(bool sortCashFlowsByDate)
        {
            if (sortCashFlowsByDate == true)
            {
                sortCashFlowDetailReportByDate();
            }

            for (int i = 0; i < cashFlows.Count; i++)
            {
                // The group always holds cashFlows[i] itself, so it is never empty and
                // groupedByDate[0] is safe to read; its date equals cashFlows[i].PaymentDate.
                List<CashFlow> groupedByDate = getCashFlowsByDate(cashFlows[i].PaymentDate);

                // Every later item of a date that already has a summary is skipped here, as are
                // dates that were in the summary list before the call, so calling this twice adds
                // no duplicates. Example: details of 10 and 20 on day A and 5 on day B give two
                // summaries, 30 for A and 5 for B.
                if(summaryContainsDate(summaryCashFlows, groupedByDate[0].PaymentDate))
                {
                    continue;
                } 

                 SummaryCashFlow summary = new SummaryCashFlow
                {
                    CashFlowReportingCurrency = CashFlow.SumCashFlowInReportingCurrency(groupedByDate),
                    PVCashFlowReporting = CashFlow.SumPVCashFlowInReportingCurrency(groupedByDate),
                    PaymentDate = groupedByDate[0].PaymentDate
                };

                summaryCashFlows.Add(summary);
            }

            // Summaries are appended in the order their dates first appear in the detail list, so
            // this sort is what puts them in ascending date order.
            sortCashFlowSummaryReportByDate();
            return;
        }

        public StringBuilder ToXml()
        {
            return new StringBuilder();
        }
    }
}
