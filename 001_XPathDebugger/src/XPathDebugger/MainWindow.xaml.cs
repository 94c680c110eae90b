/*
 * Main window of an XPath debugging tool. XML typed into a rich text box is parsed into a viewer
 * on every edit. button1 evaluates an XPath expression against that XML and prints the matching
 * nodes, and button2 turns the selected elements into a DataSet shown in a grid. A serialize
 * button runs serializer examples that put generated XML into the input box, then runs performance
 * tests reported in a list box. Parse and XPath errors are written as exception text into
 * richTextErrors.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using VelsaVik.XML;
using VelsaVik;
using Example;
using System.IO;
using System.Windows.Threading;
using System.Diagnostics;
using XPathDebugger.CashFlowReports_Example;

namespace XPathDebugger
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Replaced by button2_Click and read by GridData each time it is fetched.
        /// </summary>
        DataSet dsTemp = new DataSet();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the first table's default view, or an empty DataView when the DataSet has no
        /// tables and indexing throws.
        /// </summary>
        public DataView GridData
        {
            get
            {
                try
                {
                    return dsTemp.Tables[0].DefaultView;
                }
                catch
                {
                    return new DataView();
                }
            }
        }

        #region XPath Debugger Controls
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources such as referenced DTDs are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.LoadXml(GetString(textBoxXml));
                XPathNavigator nav = doc.CreateNavigator();
                // Nodes are appended back to back with no separator; the error box is cleared only
                // after the whole query succeeds.
                XPathNodeIterator it = nav.Select(textBox1.Text);
                StringBuilder sb = new StringBuilder();
                while (it.MoveNext())
                {
                    sb.Append(it.Current.OuterXml);
                }
                SetString(richTextBoxResults, sb.ToString());
                SetString(this.richTextErrors,"");
            }
            catch (Exception ex)
            {
                SetString(this.richTextErrors, "");
                this.richTextErrors.AppendText(ex.ToString());
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            dsTemp = VelsaVik.XML.XmlHelpers.ToDataSet(VelsaVik.XML.XmlHelpers.GetElementString(this.textBox1.Text, GetString(this.textBoxXml)));
            // The grid is rebound because GridData now wraps the new DataSet, not the one bound
            // before.
            dataGridResults.ItemsSource = GridData;
        }

        private void textBoxXml_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // Line breaks are stripped before parsing, and each edit reparses the whole text.
            LoadXmlViewerControl(GetString(textBoxXml).Replace("\r\n", ""));
        }

        private void LoadXmlViewerControl(string xml)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            try
            {
                xd.LoadXml(xml);
                // The viewer only changes on a successful parse, so it keeps showing the last
                // valid document while the text is broken.
                viewer1.xmlDocument = xd;

                SetString(this.richTextErrors, "");
            }
            catch (Exception ex)
            {
                SetString(this.richTextErrors, "");
                this.richTextErrors.AppendText(ex.ToString());
            }
        }
        public string GetStringFromStream(Stream stream)
        {
            // Rewinds first so the whole stream is read; the reader is not disposed, which leaves
            // the stream open for the caller to rewind and deserialize.
            stream.Position = 0;
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        private void textBoxXmlRequest_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private string GetString(System.Windows.Controls.RichTextBox rtb)
        {
            // Covers the document from start to end, so paragraph breaks come back in the text as
            // line breaks.
            TextRange textRange = new TextRange(
                // TextPointer to the start of content in the RichTextBox.
                rtb.Document.ContentStart,
                // TextPointer to the end of content in the RichTextBox.
                rtb.Document.ContentEnd
            );
            return textRange.Text;
        }
            
        private void SetString(System.Windows.Controls.RichTextBox rtb, string value)
        {
            // Replaces all content with a single paragraph holding one run.
            rtb.Document.Blocks.Clear();
            rtb.Document.Blocks.Add(new Paragraph(new Run(value)));
        }
        #endregion

        private void buttonSerialize_Click(object sender, RoutedEventArgs e)
        {
            // Example2Serialization ends by writing XML into textBoxXml, which gives the XPath
            // controls a document to work on.
            Example1Serialization();    
            Example2Serialization(); //Richtextbox
            //// Serialization and Reflection Performance Tests
            PerformanceTests.SerializationPerformance(listboxPerformance);  
            PerformanceTests.ReflectionPerformanceOfSetter(listboxPerformance); 
            PerformanceTests.ReflectionPerformanceOfGetter(listboxPerformance); 
        }

        private void Example2Serialization()
        {
            CashFlowReport report = new CashFlowReport() { PorfolioName = "portfolioName" };
            IPodConnector iPodConnector = new IPodConnector() { Version = "1.1a" };
            Screen screen = new Screen() { Size = "4 inch" };
            Stereo stereo = new Stereo() { Make = "alpine", Watts = "1000" };
            Car car = new Car() { brake = "5 piston", wheel = "22", Stereo = stereo, IPodConnector = iPodConnector };
            for (int i = 0; i < 10; i++)
            {
                // For i from 0 to 9, CashFlowValue runs 0, 1000000 up to 9000000, and both
                // reporting amounts run 46 to 55.
                CashFlow cf = new CashFlow()
                {
                    CashFlowValue = 1000000 * i,
                    FXRate = i,
                    CashFlowReportingCurrency = 46 + i,
                    PaymentDate = DateTime.Now,
                    PVCashFlow = 99999,
                    PVCashFlowReportingCurrency = 46 + i,
                    TradeCurrencyType = 13,
                    TradeName = "testName",
                    TradeType = "CAPFLOOR" + i
                };
                report.CashFlows.Add(cf);
            }
            report.MyCar = car;
            
            StringBuilder basicXml = SerializerFacade.SerializeBasic(report);
            
            StringBuilder attributeXml = SerializerFacade.SerializeWithAttributeInformation(report);

            string serializedXml = null;
            using (Stream memoryStream = VelsaVik.SerializerFacade.Serialize(report, new MemoryStream()))
            {

                serializedXml = GetStringFromStream(memoryStream);
                // GetStringFromStream leaves the position at the end, so it is reset before the
                // same bytes are deserialized.
                memoryStream.Position = 0;
                CashFlowReport deserializedReport = SerializerFacade.Deserialize<CashFlowReport>(memoryStream);
            }            
            SetString(textBoxXml, serializedXml);
        }

        private void Example1Serialization()
        {
            IPodConnector iPodConnector = new IPodConnector() { Version = "1.1a" };
            Screen screen = new Screen() { Size = "4 inch" };
            Stereo stereo = new Stereo() { Make = "alpine", Watts = "1000" };
            Car car = new Car() { brake = "5 piston", wheel = "22", Stereo = stereo, IPodConnector = iPodConnector };
            StringBuilder customType = SerializerFacade.SerializeBasic(car);
            
            // Round-trips the car through the string produced by SerializeBasic.
            Car deserializedCar = SerializerFacade.Deserialize<Car>(customType.ToString());
        }
    }
}
