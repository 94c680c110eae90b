/*
 * Runs object graphs through the serializer facade and back, then compares the copies field by
 * field. The basic, stream and attribute-aware writers are each paired with the generic
 * deserializer. Other tests check which members are written or read: read-only, nullable, marked
 * with an XML attribute, or left out. Two tests reach into the reflection property cache to call
 * its compiled date accessors and to check how it treats an instance shared with the serializer.
 * NewCar and NewReport build the shared fixtures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Example;
using VelsaVik;
using VelsaVik.Reflection;
using VelsaVik.Serialization;
using Xunit;

// The reflection caches are static: which test first caches a type decides what the others get.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SerializerFacadeTests
{
    /// <summary>
    /// The car and its stereo each hold their own IPodConnector with different versions, so a round
    /// trip must keep two objects of one type apart. The brake text mixes &amp;, angle brackets and
    /// quotes so that escaping is exercised.
    /// </summary>
    static Car NewCar()
    {
        IPodConnector iPodConnector = new IPodConnector() { Version = "1.1a" };
        Stereo stereo = new Stereo() { Make = "alpine", Watts = "1000", Screen = new Screen() { Size = "4 inch" }, IPodConnector = new IPodConnector() { Version = "2b" } };
        return new Car() { brake = "5 & <piston> \"x\"", wheel = "22", Stereo = stereo, IPodConnector = iPodConnector, FactoryDate = new DateTime(2019, 3, 4, 5, 6, 7) };
    }

    /// <summary>
    /// Adds three cash flows. With i = 0, 1, 2 the values are 0, 1000000.5 and 2000001, the months
    /// run one to three, and the trade types end in 0, 1 and 2.
    /// </summary>
    static CashFlowReport NewReport()
    {
        CashFlowReport report = new CashFlowReport() { PorfolioName = "portfolioName", ValuationDate = new DateTime(2020, 1, 2), PortfolioCurrencyType = 46, MyCar = NewCar() };
        for (int i = 0; i < 3; i++)
        {
            report.CashFlows.Add(new CashFlow() { CashFlowValue = 1000000.5 * i, FXRate = i, PaymentDate = new DateTime(2021, 1 + i, 15), TradeCurrencyType = 13, TradeName = "testName", TradeType = "CAPFLOOR" + i });
        }
        return report;
    }

    [Fact]
    public void CarGraphRoundTripsThroughSerializeBasic()
    {
        Car car = NewCar();

        // The basic writer's text is fed straight back as a string, so escaping and date
        // formatting must both survive.
        Car copy = SerializerFacade.Deserialize<Car>(SerializerFacade.SerializeBasic(car).ToString());

        Assert.Equal(car.FactoryDate, copy.FactoryDate);
        Assert.Equal("22", copy.wheel);
        Assert.Equal(car.brake, copy.brake);
        Assert.Equal("1.1a", copy.IPodConnector.Version);
        Assert.Equal("alpine", copy.Stereo.Make);
        Assert.Equal("1000", copy.Stereo.Watts);
        Assert.Equal("4 inch", copy.Stereo.Screen.Size);
        Assert.Equal("2b", copy.Stereo.IPodConnector.Version);
    }

    [Fact]
    public void CashFlowReportRoundTripsThroughStreamAsTheSerializeButtonDoes()
    {
        CashFlowReport report = NewReport();

        CashFlowReport copy;
        // The returned stream is rewound before reading so the deserializer starts at the
        // beginning of what was written.
        using (Stream stream = SerializerFacade.Serialize(report, new MemoryStream()))
        {
            stream.Position = 0;
            copy = SerializerFacade.Deserialize<CashFlowReport>(stream);
        }

        Assert.Equal(report.PorfolioName, copy.PorfolioName);
        Assert.Equal(report.ValuationDate, copy.ValuationDate);
        Assert.Equal(46, copy.PortfolioCurrencyType);
        Assert.Equal("alpine", copy.MyCar.Stereo.Make);
        // The list count and each item are checked, so items that are dropped, duplicated or
        // reordered would fail the loop.
        Assert.Equal(3, copy.CashFlows.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(report.CashFlows[i].CashFlowValue, copy.CashFlows[i].CashFlowValue);
            Assert.Equal(report.CashFlows[i].FXRate, copy.CashFlows[i].FXRate);
            Assert.Equal(report.CashFlows[i].PaymentDate, copy.CashFlows[i].PaymentDate);
            Assert.Equal(report.CashFlows[i].TradeType, copy.CashFlows[i].TradeType);
            Assert.Equal(13, copy.CashFlows[i].TradeCurrencyType);
        }
    }

    /// <summary>
    /// Holds one property per basic type the serializer is expected to handle, so the reflection
    /// loop in the next test covers all of them.
    /// </summary>
    public class AllBasicTypes
    {
        public bool Bool { get; set; }
        public byte Byte { get; set; }
        public sbyte SByte { get; set; }
        public char Char { get; set; }
        public decimal Decimal { get; set; }
        public double Double { get; set; }
        public float Single { get; set; }
        public int Int32 { get; set; }
        public uint UInt32 { get; set; }
        public long Int64 { get; set; }
        public ulong UInt64 { get; set; }
        public short Int16 { get; set; }
        public ushort UInt16 { get; set; }
        public string String { get; set; }
        public DateTime DateTime { get; set; }
    }

    [Fact]
    public void EveryBasicTypeAndNonAsciiTextRoundTrip()
    {
        // Several values sit at or beyond the limits of narrower types (UInt64 max, UInt16 65535,
        // a UInt32 above the int range), and the text contains non-ASCII characters, so narrowing
        // or encoding slips would show.
        AllBasicTypes source = new AllBasicTypes()
        {
            Bool = true, Byte = 200, SByte = -3, Char = 'ß', Decimal = 12.75m, Double = 2.25, Single = 1.5f,
            Int32 = -7, UInt32 = 4000000000, Int64 = -9000000000, UInt64 = ulong.MaxValue, Int16 = -5, UInt16 = 65535,
            String = "Zürich €", DateTime = new DateTime(2024, 5, 6, 7, 8, 9)
        };

        AllBasicTypes copy = SerializerFacade.Deserialize<AllBasicTypes>(SerializerFacade.SerializeBasic(source).ToString());

        // Every public property is compared by reflection, so a property added to AllBasicTypes is
        // checked without a new assert.
        foreach (var property in typeof(AllBasicTypes).GetProperties())
        {
            Assert.Equal(property.GetValue(source), property.GetValue(copy));
        }
    }

    [Fact]
    public void SerializeWithAttributeInformationUsesTheXmlMarkupNames()
    {
        // CashFlowEndDate is set on purpose: the assertions below require it to stay out of the
        // output even when it has a value.
        CashFlowReport report = NewReport();
        report.CashFlowEndDate = new DateTime(2030, 1, 1);
        MemoryStream stream = new MemoryStream();
        SerializerFacade.SerializeWithAttributeInformation(report, stream);
        stream.Position = 0;

        // Both overloads, the one returning text and the one writing to a stream, must pass the
        // same checks. Each must use the XmlSerializer markup names: a camel-case root and
        // attributes, the list wrapped in cashFlows with CashFlow items, and a summaryCashFlows
        // element.
        foreach (string xml in new[] { SerializerFacade.SerializeWithAttributeInformation(report).ToString(), new StreamReader(stream).ReadToEnd() })
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlElement root = document.DocumentElement;
            Assert.Equal("cashFlowReport", root.Name);
            Assert.Equal("portfolioName", root.GetAttribute("portfolioName"));
            Assert.Equal("46", root.GetAttribute("portfolioCurrencyType"));
            Assert.False(root.HasAttribute("PorfolioName"));
            Assert.Equal(3, root.SelectNodes("cashFlows/CashFlow").Count);
            Assert.Equal("CAPFLOOR2", ((XmlElement)root.SelectNodes("cashFlows/CashFlow")[2]).GetAttribute("tradeType"));
            Assert.NotNull(root.SelectSingleNode("summaryCashFlows"));
            Assert.DoesNotContain("CashFlowEndDate", xml);
            Assert.Null(root.SelectSingleNode("DateTime"));
        }

        XmlDocument marked = new XmlDocument();
        // Only Count carries an attribute marker. The list items must still carry their string
        // property as an attribute, and Spares is left null.
        marked.LoadXml(SerializerFacade.SerializeWithAttributeInformation(new Marked() { Count = 2, Buses = new List<Bus>() { new Bus() { Line = "7" } } }).ToString());
        Assert.Equal("2", marked.DocumentElement.GetAttribute("Count"));
        Assert.Equal("7", ((XmlElement)marked.DocumentElement.SelectSingleNode("Buses/Bus")).GetAttribute("Line"));
    }

    public class Marked
    {
        [XmlAttributeAttribute]
        public int Count { get; set; }
        public List<Bus> Buses { get; set; }
        public List<Bus> Spares { get; set; }
    }

    public class Bus
    {
        public string Line { get; set; }
    }

    /// <summary>
    /// Garage has no basic properties of its own: just two Car properties, a list of Car and a list
    /// of Bus.
    /// </summary>
    public class Garage
    {
        public Car First { get; set; }
        public Car Second { get; set; }
        public List<Car> Cars { get; set; }
        public List<Bus> Buss { get; set; }
    }

    [Fact]
    public void TypeWithoutBasicPropertiesRoundTripsTwoObjectsOfOneTypeAndItsLists()
    {
        // Cars is left null, and the test checks that it comes back null rather than as an empty
        // list.
        Garage garage = new Garage() { First = new Car() { wheel = "1" }, Second = new Car() { wheel = "2" }, Buss = new List<Bus>() { new Bus() { Line = "7" } } };

        Garage copy = SerializerFacade.Deserialize<Garage>(SerializerFacade.SerializeBasic(garage).ToString());

        Assert.Equal("1", copy.First.wheel);
        Assert.Equal("2", copy.Second.wheel);
        Assert.Null(copy.Cars);
        Assert.Equal("7", copy.Buss[0].Line);
    }

    /// <summary>
    /// NameLength is computed and has no setter. Car has no setter and its getter returns null.
    /// </summary>
    public class Counted
    {
        public string Name { get; set; }
        public int? Count { get; set; }
        public int NameLength { get { return Name.Length; } }
        public Car Car { get { return null; } }
    }

    [Fact]
    public void ReadOnlyPropertyIsWrittenButNotReadAndNullableAttributeIsRead()
    {
        // The read-only property still appears in the output; 3 is the length of abc.
        Assert.Contains("NameLength=\"3\"", SerializerFacade.SerializeBasic(new Counted() { Name = "abc" }).ToString());

        // The input holds NameLength and a Car element, and neither can be set. Deserialization
        // must skip both without failing and still parse the nullable Count from 4.
        Counted copy = SerializerFacade.Deserialize<Counted>("<Counted Name=\"abc\" NameLength=\"3\" Count=\"4\"><Car wheel=\"1\"></Car></Counted>");

        Assert.Equal("abc", copy.Name);
        Assert.Equal(4, copy.Count);
    }

    [Fact]
    public void CompiledDateTimeSetterAndGetterWriteAndReadFactoryDate()
    {
        Car car = NewCar();
        // As the Serialize button does: the serializer caches Car before the timing runs.
        SerializerFacade.SerializeBasic(car);
        // A fresh cache instance is used here. Entry 0 of propertyInfo is taken to be FactoryDate,
        // and its dateTimeSetter and dateTimeGetter delegates are called directly.
        ObjectInfo info = new ReflectionPropertyCache().GetCachedObjectInfo(car, car.GetType());
        DateTime date = new DateTime(2001, 2, 3, 4, 5, 6);

        info.propertyInfo[0].setter.dateTimeSetter(car, date);

        Assert.Equal(date, car.FactoryDate);
        Assert.Equal(date, info.propertyInfo[0].getter.dateTimeGetter(car));
    }

    [Fact]
    public void PlainCacheOverloadRefusesAnInstanceUsedByTheSerializer()
    {
        Car car = NewCar();
        ReflectionPropertyCache cache = new ReflectionPropertyCache();
        var serializer = new VelsaVik.Serialization.SimpleSerialization(cache);
        // The type is cached through the overload that takes the serializer in both roles. A later
        // call for the same type through the two-argument overload must then throw
        // InvalidOperationException.
        cache.GetCachedObjectInfo(car, car.GetType(), serializer, serializer);

        Assert.Throws<InvalidOperationException>(() => cache.GetCachedObjectInfo(car, car.GetType()));
    }
}
