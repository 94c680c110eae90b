/*
 * Times round-trip XML serialization and property get/set through SerializerFacade and
 * ReflectionPropertyCache against direct property access, the .NET XmlSerializer and PropertyInfo,
 * and writes the tick counts as text lines into a WPF ListBox. Each test builds the same small
 * object graph, a Car holding a Stereo and an IPodConnector, then times fixed-count loops with
 * Stopwatch. The tests share no state and can be called in any order. The Example namespace holds
 * those model classes plus a cash-flow report hierarchy, whose XML attributes shape XmlSerializer
 * output and whose filter methods cut swap-leg cash flows down to an inclusive payment-date range.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VelsaVik.Serialization;
using VelsaVik.Reflection;
using System.Diagnostics;
using System.Windows.Controls;
using VelsaVik;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace XPathDebugger.CashFlowReports_Example
{
    /// <summary>
    /// Static test harness: every method takes the ListBox to report into and builds its own
    /// objects, so one test's results never feed another.
    /// </summary>
    public class PerformanceTests
    {


        /// <summary>
        /// Compares round trip serialization with TNT against the .Net XmlSerializer
        /// </summary>
        public static void SerializationPerformance(ListBox listbox)
        {
            // The leading CRLF leaves a blank line between this header and the output of any test
            // run before it.
            listbox.Items.Add("\r\nSerialization Performance");

            Example.IPodConnector ipod = new Example.IPodConnector()
            {
                Version = "1.1a"
            };

            Example.Screen screen = new Example.Screen()
            {
                Size = "4 inch"
            };

            Example.Stereo stereo = new Example.Stereo()
            {
                Make = "alpine",
                Watts = "1000",
            };



            // FactoryDate is not set here, so it keeps default(DateTime) through the round trips.
            Example.Car car = new Example.Car()
            {
                brake = "5 piston",
                wheel = "22",
                Stereo = stereo,
                IPodConnector = ipod
            };


            // ElapsedTicks counts in Stopwatch.Frequency units, not TimeSpan ticks, so the printed
            // numbers compare only against others from the same machine.
            Stopwatch stopWatch = Stopwatch.StartNew();

            // Each of the 10 passes serializes car with SerializeBasic and deserializes the string
            // back into a new Car; all passes fall inside the timed span, so first-call costs are
            // part of the reported ticks.
            Example.Car car2 = null;

            // warm it up by doing it a few times
            for (int i = 0; i <10; i++)
            {
                
                // serialization performance
                car2 = SerializerFacade.Deserialize<Example.Car>(SerializerFacade.SerializeBasic(car).ToString());
            
            }

            stopWatch.Stop();

            listbox.Items.Add("\tRound trip serialization using TNT Ticks=" + stopWatch.ElapsedTicks);


            Stopwatch sw = Stopwatch.StartNew();

            Example.Car carNet = null;

            // warm it up by doing it a few times
            for (int i = 0; i <10; i++)
            {
                // A fresh StringWriter per pass keeps each pass's XML from being appended to the
                // previous one.
                StringWriter stringWriter = new StringWriter();

                // A new XmlSerializer is constructed on every pass, so its construction cost is
                // part of the .NET timing.
                XmlSerializer serializer = new XmlSerializer(typeof(Example.Car));

                serializer.Serialize(stringWriter, car);

                // DeserializeWithNet builds a further XmlSerializer for Car on each call, which is
                // also inside the timed loop.
                carNet = DeserializeWithNet<Example.Car>(stringWriter.ToString());
            }

            sw.Stop();

            listbox.Items.Add("\tRound trip serialization using .Net Ticks=" + sw.ElapsedTicks);
        }


        /// <summary>
        /// Compares setting a property directly, through the ReflectionPropertyCache and through .Net reflection
        /// </summary>
        public static void ReflectionPerformanceOfSetter(ListBox listbox)
        {
            listbox.Items.Add("\r\nReflection Performance Of Setter");
            
            Example.IPodConnector ipod = new Example.IPodConnector()
            {
                Version = "1.1a"
            };

            Example.Screen screen = new Example.Screen()
            {
                Size = "4 inch"
            };

            Example.Stereo stereo = new Example.Stereo()
            {
                Make = "alpine",
                Watts = "1000",
            };



            Example.Car car = new Example.Car()
            {
                brake = "5 piston",
                wheel = "22",
                Stereo = stereo,
                IPodConnector = ipod
            };


            // The cache and objInfo are obtained before any stopwatch starts, so the lookup cost
            // is kept out of all three measurements.
            ReflectionPropertyCache reflection = new ReflectionPropertyCache();

            ObjectInfo objInfo = reflection.GetCachedObjectInfo(car, car.GetType());

            Stopwatch stopWatch = new Stopwatch();
            
            // Forcing a collection before timing lowers the chance that a GC pause lands inside
            // one of the 1000-pass loops.
            System.GC.Collect();
            

            // test build in method
            stopWatch = Stopwatch.StartNew();
            for (int i = 0; i < 1000; i++)
            {
                // DateTime.Now is evaluated on every pass in each loop, so its cost is included
                // equally in all three measurements.
                car.FactoryDate = DateTime.Now;
            }
            stopWatch.Stop();
            var directSetTicks = stopWatch.ElapsedTicks;



            // test reflection with setter function
            stopWatch = Stopwatch.StartNew();
            for (int i = 0; i < 1000; i++)
            {
                // Index 0 of propertyInfo must be the DateTime property for dateTimeSetter to be
                // the delegate that applies here.
                objInfo.propertyInfo[0].setter.dateTimeSetter(car, DateTime.Now);
            }
            stopWatch.Stop();
            var reflectSetTicks = stopWatch.ElapsedTicks;
            // A positive diff means the cached setter took longer than direct assignment; for
            // example direct 200 ticks and cached 500 ticks give 300.
            var diff = reflectSetTicks - directSetTicks;



            // test reflection with setter function
             stopWatch = Stopwatch.StartNew();
            // Fetching the property array is inside the timed span; props[0] is given a DateTime,
            // so it must be FactoryDate, the first property Car declares.
            PropertyInfo[] props = car.GetType().GetProperties();
            for (int i = 0; i < 1000; i++)
            {
                props[0].SetValue(car, DateTime.Now, null);
            }
            stopWatch.Stop();
            var dotnetReflectSetTicks = stopWatch.ElapsedTicks;



            // test reflection with setter function
            stopWatch = Stopwatch.StartNew();
            // Repeats the same 1000 SetValue calls after the first SetValue loop has already run.
            for (int i = 0; i < 1000; i++)
            {
                props[0].SetValue(car, DateTime.Now, null);
            }
            stopWatch.Stop();
            var dotnetReflectSetTicks2 = stopWatch.ElapsedTicks;

            
            listbox.Items.Add("\tDifference between setting a property directy and using TNT reflection Ticks:" + diff);
            // The figure is .NET ticks minus cached ticks, so a negative value means the cached
            // setter was the slower one.
            listbox.Items.Add("\tTNT Reflection is faster at setting a property than .Net by Ticks:" + (dotnetReflectSetTicks - reflectSetTicks));

        }



        /// <summary>
        /// Compares getting a property directly, through the ReflectionPropertyCache and through .Net reflection
        /// </summary>
        public static void ReflectionPerformanceOfGetter(ListBox listbox)
        {
            listbox.Items.Add("\r\nReflection Performance Of Getter");
            
            Example.IPodConnector ipod = new Example.IPodConnector()
            {
                Version = "1.1a"
            };

            Example.Screen screen = new Example.Screen()
            {
                Size = "4 inch"
            };

            Example.Stereo stereo = new Example.Stereo()
            {
                Make = "alpine",
                Watts = "1000",
            };



            Example.Car car = new Example.Car()
            {
                brake = "5 piston",
                wheel = "22",
                Stereo = stereo,
                IPodConnector = ipod
            };


            ReflectionPropertyCache reflection = new ReflectionPropertyCache();

            ObjectInfo objInfo = reflection.GetCachedObjectInfo(car, car.GetType());

            Stopwatch stopWatch = new Stopwatch();
            
            System.GC.Collect();
            

            // test build in method
            stopWatch = Stopwatch.StartNew();
            // Each read is assigned to val so the getter result is stored in a local on every
            // pass.
            DateTime val;
            for (int i = 0; i < 1000; i++)
            {
                val = car.FactoryDate;
            }
            stopWatch.Stop();
            var directGetTicks = stopWatch.ElapsedTicks;



            // test reflection with getter function
            stopWatch = Stopwatch.StartNew();
            for (int i = 0; i < 1000; i++)
            {
                // Index 0 has to be a DateTime property for this getter to be set.
                val = objInfo.propertyInfo[0].getter.dateTimeGetter(car);
            }
            stopWatch.Stop();
            var reflectGetTicks = stopWatch.ElapsedTicks;
            var diff = reflectGetTicks - directGetTicks;



            // test reflection with getter function
             stopWatch = Stopwatch.StartNew();
            PropertyInfo[] props = car.GetType().GetProperties();
            for (int i = 0; i < 1000; i++)
            {
                // GetValue returns object; the unboxing cast succeeds only if props[0] is the
                // DateTime property FactoryDate.
                val = (DateTime)props[0].GetValue(car, null);
            }
            stopWatch.Stop();
            var dotnetReflectGetTicks = stopWatch.ElapsedTicks;

            
            listbox.Items.Add("\tDifference between getting a property directy and using TNT reflection Ticks:" + diff);
            // As with the setter test, a negative value here means the cached getter took more
            // ticks than PropertyInfo.GetValue.
            listbox.Items.Add("\tTNT Reflection is faster at getting a property than .Net by Ticks:" + (dotnetReflectGetTicks - reflectGetTicks));

        }


        /// <summary>
        /// Returns default(T), null for reference types, on null or empty input before any
        /// serializer is built; otherwise reads the text through an XmlReader with default settings
        /// and casts the result, so XML whose root does not match T makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static T DeserializeWithNet<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);

            XmlSerializer xs = new XmlSerializer(typeof(T));

            XmlReaderSettings xrs = new XmlReaderSettings();

            // The using blocks dispose the reader and the StringReader even when Deserialize
            // throws.
            using (var sr = new StringReader(xml))
            using (var reader = XmlReader.Create(sr, xrs))
                return (T)xs.Deserialize(reader);
        }
    }
}


namespace Example
{
    #region Hiearchy Example
    /// <summary>
    /// Every property is marked XmlAttribute, so a cash flow serializes as one element carrying
    /// attributes such as paymentDate and FXRate, with no child elements.
    /// </summary>
    [Serializable]
    public class CashFlow
    {
        [XmlAttribute("paymentDate")]
        public DateTime PaymentDate { get; set; }
        [XmlAttribute("tradeCurrencyType")]
        public int TradeCurrencyType { get; set; }
        [XmlAttribute("tradeName")]
        public string TradeName { get; set; }
        [XmlAttribute("tradeType")]
        public string TradeType { get; set; }
        [XmlAttribute("cashFlow")]
        public double CashFlowValue { get; set; }
        [XmlAttribute("PVCashFlow")]
        public double PVCashFlow { get; set; }
        [XmlAttribute("FXRate")]
        public double FXRate { get; set; }
        [XmlAttribute("cashFlowReportingCurrency")]
        public double CashFlowReportingCurrency { get; set; }
        [XmlAttribute("PVCashFlowReportingCurrency")]
        public double PVCashFlowReportingCurrency { get; set; }

        /// <summary>
        /// Adds each item's reporting-currency amount in list order; an empty list gives 0, and a
        /// null list throws NullReferenceException at Count. Example: items of 100.5 and -20 sum to
        /// 80.5.
        /// </summary>
        public static double SumCashFlowInReportingCurrency(List<CashFlow> listReportItems)
        {
            double total = 0;

            for (int i = 0; i < listReportItems.Count; i++)
            {
                total += listReportItems[i].CashFlowReportingCurrency;
            }

            return total;
        }

        /// <summary>
        /// Same loop over the present-value amounts: items of 95 and -19 give 76, and an empty list
        /// gives 0.
        /// </summary>
        public static double SumPVCashFlowInReportingCurrency(List<CashFlow> listReportItems)
        {
            double total = 0;

            for (int i = 0; i < listReportItems.Count; i++)
            {
                total += listReportItems[i].PVCashFlowReportingCurrency;
            }

            return total;
        }
    }

    /// <summary>
    /// Both leg lists start empty rather than null, and the setters replace a whole list at once.
    /// </summary>
    public class SwapCashFlows
    {
        private List<SwapLegCashFlows> fixedLegs = new List<SwapLegCashFlows>();
        private List<SwapLegCashFlows> floatingLegs = new List<SwapLegCashFlows>();

        public List<SwapLegCashFlows> FloatingLegs
        {
            get { return floatingLegs; }
            set { floatingLegs = value; }
        }
        public List<SwapLegCashFlows> FixedLegs
        {
            get { return fixedLegs; }
            set { fixedLegs = value; }
        }

        /// <summary>
        /// Filters floating legs first, then fixed legs; each leg's TradeCashFlows swaps its list
        /// for a filtered copy, so the legs themselves stay in place.
        /// </summary>
        public void FilterByPaymentDateRange(DateTime valuationDate, DateTime cashflowEndDate)
        {
            foreach (SwapLegCashFlows swapLeg in FloatingLegs)
            {
                swapLeg.CashFlows.FilterByPaymentDateRange(valuationDate, cashflowEndDate);
            }

            foreach (SwapLegCashFlows swapLeg in FixedLegs)
            {
                swapLeg.CashFlows.FilterByPaymentDateRange(valuationDate, cashflowEndDate);
            }
        }
    }
    public class SwapLegCashFlows
    {
        /// <summary>
        /// Starts as an empty TradeCashFlows, so CashFlows is null only if a caller assigns null.
        /// </summary>
        private TradeCashFlows cashFlows = new TradeCashFlows();
        private string _legName;
        private int _currencyType;

        public string LegName
        {
            get { return _legName; }
            set { _legName = value; }
        }
        public int CurrencyType
        {
            get { return _currencyType; }
            set { _currencyType = value; }
        }

        public TradeCashFlows CashFlows
        {
            get { return cashFlows; }
            set { cashFlows = value; }
        }
    }

    /// <summary>
    /// This uses a hierearchy of objects to show the debugger capability
    /// </summary>
    public class Car
    {
        private DateTime _FactoryDate;
        private string wheelString;
        private string brakeString;
        private IPodConnector ipodConnector;
        private Stereo _stereo;

        /// <summary>
        /// FactoryDate is declared first; the performance tests reach properties by index 0 and
        /// treat them as DateTime, so reordering these properties changes what they measure.
        /// </summary>
        public DateTime FactoryDate
        {
            get { return _FactoryDate; }
            set { _FactoryDate = value; }
        }
        public string wheel
        {
            get { return wheelString; }
            set { wheelString = value; }
        }
        public string brake
        {
            get { return brakeString; }
            set { brakeString = value; }
        }


        public IPodConnector IPodConnector
        {
            get { return ipodConnector; }
            set { ipodConnector = value; }
        }

        public Stereo Stereo
        {
            get { return _stereo; }
            set { _stereo = value; }
        }
    }
    public class Stereo
    {
        private Screen _stereoScreen;
        private string _stereoMake;
        private string _stereoWatts;
        /// <summary>
        /// A Stereo carries its own IPodConnector reference, separate from the one on Car; the
        /// tests set only the Car's.
        /// </summary>
        private IPodConnector _optionalIPodConnector;

        public Screen Screen
        {
            get { return _stereoScreen; }
            set { _stereoScreen = value; }
        }
        public string Make
        {
            get { return _stereoMake; }
            set { _stereoMake = value; }
        }
        public string Watts
        {
            get { return _stereoWatts; }
            set { _stereoWatts = value; }
        }
        public IPodConnector IPodConnector
        {
            get { return _optionalIPodConnector; }
            set { _optionalIPodConnector = value; }
        }
    }

    /// <summary>
    /// This is a simple one level test
    /// </summary>
    public class IPodConnector
    {
        private string _version;


        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }

    /// <summary>
    /// This is a simple one level test
    /// </summary>
    public class Screen
    {
        private string widthString;

        public string Size
        {
            get { return widthString; }
            set { widthString = value; }
        }

    }

    [Serializable]
    // I am using an array wrapper because the attribute of each child object cannot
    // be influenced by the name of the root node.
    [XmlRoot("cashFlowReport")]
    public class CashFlowReport
    {
        /// <summary>
        /// MyCar has no XML attribute of its own, so XmlSerializer writes it as a child element
        /// named after the property.
        /// </summary>
        private Car _myCar;
        public Car MyCar
        {
            get { return _myCar; }
            set { _myCar = value; }
        }      
        /// <summary>
        /// XmlSerializerFormat binds to the empty attribute class at the end of this namespace;
        /// XmlAttribute places valuationDate as an attribute on the cashFlowReport root.
        /// </summary>
        [XmlSerializerFormat]
        [XmlAttribute("valuationDate")]
        public DateTime ValuationDate { get; set; }
        [XmlSerializerFormat]
        [XmlAttribute("portfolioName")]
        public string PorfolioName { get; set; }
        /// <summary>
        /// XmlIgnore keeps this out of the XML, so after deserialization it is always null.
        /// </summary>
        [XmlIgnore]
        public DateTime? CashFlowEndDate { get; set; }
        private List<CashFlow> cashFlows = new List<CashFlow>();
        /// <summary>
        /// Serializes as a cashFlows element wrapping one cashFlow element per item.
        /// </summary>
        [XmlArray("cashFlows"), XmlArrayItem("cashFlow")]
        public List<CashFlow> CashFlows
        {
            get { return cashFlows; }
            set { cashFlows = value; }
        }


        private List<SummaryCashFlow> summaryCashFlows = new List<SummaryCashFlow>();
        /// <summary>
        /// Serializes as a summaryCashFlows element wrapping one summaryCashFlow element per item.
        /// </summary>
        [XmlArrayItem("summaryCashFlow")]
        [XmlArray("summaryCashFlows")]
        public List<SummaryCashFlow> SummaryCashFlows
        {
            get { return summaryCashFlows; }
            set { summaryCashFlows = value; }
        }
        [XmlSerializerFormat]
        [XmlAttribute("portfolioDescription")]
        public string PortfolioDescription { get; set; }
        [XmlSerializerFormat]
        [XmlAttribute("portfolioCurrencyType")]
        public int PortfolioCurrencyType { get; set; }
        [XmlSerializerFormat]
        [XmlAttribute("portfolioFXRateGroupID")]
        public int PortfolioFXRateGroupID { get; set; }
        [XmlSerializerFormat]
        [XmlAttribute("portfolioCreatedDate")]
        public DateTime PortfolioCreatedDate { get; set; }

    }




    public class TradeCashFlows
    {
        private List<TradeCashFlow> tradeCashFlowList = new List<TradeCashFlow>();
        public DateTime MarketDataDate { get; set; }
        public List<TradeCashFlow> TradeCashFlowList
        {
            get { return tradeCashFlowList; }
            set { tradeCashFlowList = value; }
        }

        /// <summary>
        /// Copies into a new list only the items whose PaymentDate lies inside the inclusive range,
        /// then swaps that list in; a reference obtained earlier from TradeCashFlowList still shows
        /// the unfiltered items. An empty list stays empty, and if valuationDate is after
        /// cashflowEndDate nothing is kept.
        /// </summary>
        public void FilterByPaymentDateRange(DateTime valuationDate, DateTime cashflowEndDate)
        {
            List<TradeCashFlow> filteredList = new List<TradeCashFlow>();

            for (int i = 0; i < tradeCashFlowList.Count; i++)
            {
                if (tradeCashFlowList[i].IsInPaymentDateRange(ref valuationDate, ref cashflowEndDate))
                {
                    filteredList.Add(tradeCashFlowList[i]);
                }
            }

            tradeCashFlowList = filteredList;
        }
    }
    /// <summary>
    /// Used to receive the list of Cash Flows of a structured product in 
    /// deserialization
    /// </summary>
    public class TradeCashFlow
    {
        public DateTime PaymentDate { get; set; }
        public double CashFlow { get; set; }
        public double PresentValueCashFlow { get; set; }

        /// <summary>
        /// Both bounds are inclusive, so a payment on exactly the begin or end date counts as in
        /// range; the ref parameters are only read, never assigned, so the caller's dates are
        /// unchanged.
        /// </summary>
        public bool IsInPaymentDateRange(ref DateTime begin, ref DateTime end)
        {
            if (PaymentDate >= begin && PaymentDate <= end)
            {
                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// Marker attribute with no members; it stores no data and adds no behavior where it is
    /// applied.
    /// </summary>
    internal class XmlSerializerFormatAttribute : Attribute
    {
    }

   
    #endregion

}
