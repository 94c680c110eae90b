/*
 * Covers the XPath debugger's helpers and its cash-flow report models. The tests check
 * XmlSerializer-based reading, a summary that sums cash flows per payment date, and date-range
 * filtering across swap legs. They also check the optional attributes of a hedge entity, token
 * extraction between start and end markers, and the older XML to DataSet conversion. Each test
 * builds its input inline and asserts exact results.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SYTERIO.HES.Common.Entity;
using SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports;
using SYTERIO.Ralverio.Valuation.Common.DataModel.CashFlowReports.Serializable;
using XPathDebugger.CashFlowReports_Example;
using Xunit;

public class XPathDebuggerTests
{
    /// <summary>
    /// Text written by the framework XmlSerializer must be read back by DeserializeWithNet, and an
    /// empty string must give null rather than throw.
    /// </summary>
    [Fact]
    public void DeserializeWithNetReadsXmlSerializerText()
    {
        Example.Car car = new Example.Car() { wheel = "22", Stereo = new Example.Stereo() { Make = "alpine" } };
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(Example.Car)).Serialize(writer, car);

        Example.Car copy = PerformanceTests.DeserializeWithNet<Example.Car>(writer.ToString());

        Assert.Equal("22", copy.wheel);
        Assert.Equal("alpine", copy.Stereo.Make);
        Assert.Null(PerformanceTests.DeserializeWithNet<Example.Car>(""));
    }

    [Fact]
    public void GenerateSummaryReportSumsEachDateOnceInDateOrder()
    {
        // Date a comes after b but is added first, and it appears twice. The summary must
        // therefore sort by date and merge a's entries: 100 + 250.5 = 350.5 and 90 + 200 = 290.
        DateTime a = new DateTime(2021, 3, 1), b = new DateTime(2021, 1, 1);
        CashFlowReport report = new CashFlowReport();
        report.CashFlows.Add(new CashFlow() { PaymentDate = a, CashFlowReportingCurrency = 100, PVCashFlowReportingCurrency = 90 });
        report.CashFlows.Add(new CashFlow() { PaymentDate = b, CashFlowReportingCurrency = 5, PVCashFlowReportingCurrency = 4 });
        report.CashFlows.Add(new CashFlow() { PaymentDate = a, CashFlowReportingCurrency = 250.5, PVCashFlowReportingCurrency = 200 });

        // It is called twice to show that a second call rebuilds the summary rather than
        // appending, which leaves two entries.
        report.GenerateSummaryReport(false);
        report.GenerateSummaryReport(false);

        Assert.Equal(2, report.SummaryCashFlows.Count);
        Assert.Equal(b, report.SummaryCashFlows[0].PaymentDate);
        Assert.Equal(5, report.SummaryCashFlows[0].CashFlowReportingCurrency);
        Assert.Equal(a, report.SummaryCashFlows[1].PaymentDate);
        Assert.Equal(350.5, report.SummaryCashFlows[1].CashFlowReportingCurrency);
        Assert.Equal(290, report.SummaryCashFlows[1].PVCashFlowReporting);
    }

    [Fact]
    public void FilterByPaymentDateRangeKeepsBothEndsInEveryLeg()
    {
        DateTime begin = new DateTime(2021, 1, 1), end = new DateTime(2021, 3, 31);
        SwapCashFlows swap = new SwapCashFlows();
        swap.FloatingLegs.Add(new SwapLegCashFlows());
        swap.FixedLegs.Add(new SwapLegCashFlows());
        foreach (SwapLegCashFlows leg in new[] { swap.FloatingLegs[0], swap.FixedLegs[0] })
        {
            // Each leg gets a date before begin, begin itself, end itself and a date after end.
            // Only the two boundary dates may remain, in their original order.
            foreach (DateTime date in new[] { begin.AddDays(-1), begin, end, end.AddDays(1) })
            {
                leg.CashFlows.TradeCashFlowList.Add(new TradeCashFlow() { PaymentDate = date });
            }
        }

        swap.FilterByPaymentDateRange(begin, end);

        foreach (SwapLegCashFlows leg in new[] { swap.FloatingLegs[0], swap.FixedLegs[0] })
        {
            Assert.Equal(2, leg.CashFlows.TradeCashFlowList.Count);
            Assert.Equal(begin, leg.CashFlows.TradeCashFlowList[0].PaymentDate);
            Assert.Equal(end, leg.CashFlows.TradeCashFlowList[1].PaymentDate);
        }
    }

    /// <summary>
    /// The hedge is written with the framework XmlSerializer and the root element is returned, so
    /// tests can inspect its attributes directly.
    /// </summary>
    static XmlElement SerializeHedge(FlexibleCFHedgeEntity hedge)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(FlexibleCFHedgeEntity)).Serialize(writer, hedge);
        XmlDocument document = new XmlDocument();
        document.LoadXml(writer.ToString());
        return document.DocumentElement;
    }

    [Fact]
    public void FlexibleCFHedgeWritesOptionalAttributesOnlyWhenSet()
    {
        // The hedge is serialized once with only a name, then again with EndDate and
        // RegressionSlope set. The unset values must be absent and the set ones written in
        // XmlSerializer formats. useCleanFairValue is written as false even when never set.
        FlexibleCFHedgeEntity hedge = new FlexibleCFHedgeEntity() { Name = "hedge" };

        XmlElement unset = SerializeHedge(hedge);
        hedge.EndDate = new DateTime(2022, 6, 30);
        hedge.RegressionSlope = 0.95;
        XmlElement set = SerializeHedge(hedge);

        Assert.Equal("FlexibleCFHedge", unset.Name);
        Assert.False(unset.HasAttribute("endDate"));
        Assert.False(unset.HasAttribute("regressionSlope"));
        Assert.Equal("2022-06-30T00:00:00", set.GetAttribute("endDate"));
        Assert.Equal("0.95", set.GetAttribute("regressionSlope"));
        Assert.Equal("false", unset.GetAttribute("useCleanFairValue"));

        hedge.UseCleanFairValue = true;
        hedge.OptionExcludeTimeValue = true;
        XmlElement flags = SerializeHedge(hedge);
        // Deserializing the element's OuterXml checks that the optional values and both flags are
        // read back, not only written.
        FlexibleCFHedgeEntity copy = (FlexibleCFHedgeEntity)new XmlSerializer(typeof(FlexibleCFHedgeEntity)).Deserialize(new StringReader(flags.OuterXml));

        Assert.Equal("true", flags.GetAttribute("optionExcludeTimeValue"));
        Assert.Equal(hedge.EndDate, copy.EndDate);
        Assert.Equal(0.95, copy.RegressionSlope);
        Assert.Equal(true, copy.UseCleanFairValue);
        Assert.Equal(true, copy.OptionExcludeTimeValue);
    }

    [Fact]
    public void GetBetweenExcludeTokensGivesEmptyForAnEmptyOrMisplacedPair()
    {
        int end;
        // In []x] the first ] directly follows [, so the text between is empty and the later ]
        // must not be used; both overloads agree. For getMatch, ] before [ gives empty, and an
        // embedded match is searched within the outer match's text, giving a.
        Assert.Equal("", Utilities.Util.GetBetweenExcludeTokens("[]x]", "[", "]", 0));
        Assert.Equal("", Utilities.Util.GetBetweenExcludeTokens("[]x]", "[", "]", 0, out end));
        Assert.Equal("", Utilities.Util.getMatch("]a[", new Utilities.Util.Match() { Start = "[", End = "]" }));
        Assert.Equal("a", Utilities.Util.getMatch("<p>[a]</p>", new Utilities.Util.Match() { Start = "<p>", End = "</p>", EmbeddedMatches = { new Utilities.Util.Match() { Start = "[", End = "]" } } }));
    }

    [Fact]
    public void OlderToDataSetKeepsNonAsciiValuesAndGivesAnEmptyTableForNoMatch()
    {
        // A non-ASCII attribute value must survive, and a root with no child elements still yields
        // a table with no rows.
        Assert.Equal("Zürich", XPathDebugger.XmlHelpers.ToDataSet("<root><t n=\"Zürich\" /></root>").Tables[0].Rows[0]["n"]);
        Assert.Equal(0, XPathDebugger.XmlHelpers.ToDataSet("<root></root>").Tables[0].Rows.Count);
    }
}
