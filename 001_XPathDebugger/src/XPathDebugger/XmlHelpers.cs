using System.Linq;
using System.Text;
using System.Xml.XPath;
using System.Xml;
using System.IO;
using System.Data;

namespace XPathDebugger
{
    /// <summary>
    /// Turns XML text into flat element and attribute records, for an XPath query result or for a
    /// table.
    /// </summary>
    internal class XmlHelpers
    {
        /// <summary>
        /// Get the XmlElements from a Xml fragement
        /// </summary>
        static XmlElements GetElements(string xmlFragment)
        {
            // xmlelements

            XmlElements elements = new XmlElements();

            // get byte of fragment
            byte[] byteArray = Encoding.UTF8.GetBytes(xmlFragment);

            // memory stream
            MemoryStream stream = new MemoryStream(byteArray);

            // create xmlreader
            XmlReader xmlReader = XmlReader.Create(stream);

            // loop over reader
            while (xmlReader.Read())
            {
                // if elements
                if (xmlReader.IsStartElement())
                { 
                    // get attributes
                    int count = xmlReader.AttributeCount;
                    XmlElement element = null;

                    // if has attributes
                    if (count > 0)
                    {
                        element = new XmlElement() { Name = xmlReader.Name };
                        elements.Add(element);
                    }

                    // Assumes the attribute count is positive only when element is set;
                    // MoveToNextAttribute steps from the element to the first attribute on the
                    // first pass.
                    for (int i = 0; i < xmlReader.AttributeCount; i++)
                    {
                        // go to next attribute
                        xmlReader.MoveToNextAttribute();
                        element.Attributes.Add(new XmlAttribute() { Name = xmlReader.Name, Value = xmlReader.Value });
                    }
                }
            }

            // return
            return elements;
        }

        /// <summary>
        /// Wraps all nodes matched by the XPath in a single root element so the result is one
        /// well-formed document even with several or zero matches; zero matches give an empty root
        /// element.
        /// </summary>
        public static string GetElementString(string XPath, string XmlFragment)
        {
            // document
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while the text is
            // loaded.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(XmlFragment);

            // navigator
            XPathNavigator navigator = xmlDocument.CreateNavigator();
            XPathNodeIterator nodeIterator = navigator.Select(XPath);

            // output
            StringBuilder sb = new StringBuilder();

            // root
            sb.Append("<root>");
            while (nodeIterator.MoveNext())
            { 
                // write
                sb.Append(nodeIterator.Current.OuterXml);
            }

            // root
            sb.Append("</root>");

            // return
            return sb.ToString();
        }

        /// <summary>
        /// Builds one table whose columns come from the first element's attributes, with one row
        /// per element that has attributes.
        /// </summary>
        public static DataSet ToDataSet(string xmlFragment)
        {
            // create xmlelements
            XmlElements elements = GetElements(xmlFragment);

            // create dataset
            DataSet dataSet = new DataSet();
            // Row i lines up with element i because rows are added in the same order; an attribute
            // not among the first element's columns throws, and an empty element list gives an
            // empty table.
            dataSet.Tables.Add();

            // create columns for first element

            if (elements.Count > 0)
            {
                foreach (XPathDebugger.XmlAttribute attribute in elements[0].Attributes)
                {
                    // create column
                    DataColumn column = new DataColumn(attribute.Name);
                    dataSet.Tables[0].Columns.Add(column);
                }
            }

            // fill up rows
            for (int i = 0; i < elements.Count; i++)
            {
                // create row
                dataSet.Tables[0].Rows.Add();

                for (int j = 0; j < elements[i].Attributes.Count; j++)
                {
                    dataSet.Tables[0].Rows[i][elements[i].Attributes[j].Name] = elements[i].Attributes[j].Value;
                }
            }

            // return dataset
            return dataSet;
        }
    }
}
