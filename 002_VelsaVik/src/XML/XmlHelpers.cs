/*
 * Reads XML text into the lightweight XmlElement model and into a DataSet. GetElements walks an
 * XmlReader once and builds a tree, descending on each start tag and climbing the Parent link on
 * each end tag. GetFlattenedElements instead keeps only elements that have attributes, in document
 * order, and ToDataSet turns that flat list into a single table. GetElementString runs an XPath
 * query and wraps the XML of the matching nodes in a root element.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace VelsaVik.XML
{
    public class XmlHelpers
    {

        /// <summary>
        /// Returns the root node, or null when the input has no element; text, comments and other
        /// node types are skipped. Example: &lt;a x='1'&gt;&lt;b/&gt;&lt;c&gt;&lt;/c&gt;&lt;/a&gt;
        /// gives a with attribute x and children b and c. After the final end tag the cursor is
        /// back on a.
        /// </summary>
        public static XmlElement GetElements(string xmlFragment)
        {
            byte[] encodedBytes = Encoding.UTF8.GetBytes(xmlFragment);
            MemoryStream memoryStream = new MemoryStream(encodedBytes);
            XmlReader xmlReader = XmlReader.Create(memoryStream);

            XmlElement element = null;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Only the first element is created here. Its IsInitialized is still false, so
                    // the next block does not add it as its own child.
                    if (element == null)
                    {
                        element = new XmlElement() { Name = xmlReader.Name };
                    }

                    if (element.IsInitialized == true)
                    {
                        XmlElement currentElement = new XmlElement() { Name = xmlReader.Name, Parent = element };
                        element.ChildElements.Add(currentElement);
                        element = currentElement;
                    }

                    if (xmlReader.HasAttributes)
                    {
                        // After the attributes are read, MoveToElement puts the reader back on the
                        // element so that IsEmptyElement below reports on the element and not on
                        // an attribute.
                        while (xmlReader.MoveToNextAttribute())
                        {
                            element.Attributes.Add(xmlReader.Name, xmlReader.Value);
                        }
                        xmlReader.MoveToElement();
                    }
                    element.IsInitialized = true;
                    // A self-closing element has no end node, so step back up to its parent here.
                    if (xmlReader.IsEmptyElement && element.Parent != null)
                    {
                        element = element.Parent;
                    }
                }
                else if( xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // The root has no parent, so its end tag leaves the cursor on the root, which
                    // is the node returned.
                    if (element.Parent != null)
                    {
                        element = element.Parent;
                    }
                }
            }
            return element;

        }

        private static void GetElements(XmlReader reader, XmlElement element)
        {
            XmlElement currElement = element;
            while( reader.Read())
            {
                GetAttributes(reader, currElement);
            }
        }

        private static void GetAttributes(XmlReader reader, XmlElement currElement)
        {            
            for(int i = 0;i < reader.AttributeCount;i++)
            {
                if (reader.IsStartElement())
                {
                    XmlElement newEle = new XmlElement();
                    currElement.ChildElements.Add(newEle);
                    newEle.Name = reader.Name;
                    GetAttributes(reader, newEle);                    
                }
                else
                {
                    reader.MoveToNextAttribute();
                    currElement.Attributes.Add(reader.Name, reader.Value);
                }
                
            }
        }

        /// <summary>
        /// Elements without attributes are skipped and nesting is lost. Example: &lt;r&gt;&lt;i
        /// a='1' b='2'/&gt;&lt;i a='3'/&gt;&lt;/r&gt; gives two entries named i, one with a and b
        /// and one with a; r is not included.
        /// </summary>
        public static XmlElements GetFlattenedElements(string xmlFragment)
        {
            XmlElements xmlElements = new XmlElements();
            byte[] encodedBytes = Encoding.UTF8.GetBytes(xmlFragment);
            MemoryStream memoryStream = new MemoryStream(encodedBytes);
            XmlReader xmlReader = XmlReader.Create(memoryStream);

            while (xmlReader.Read())
            {
                // IsStartElement moves past whitespace, comments and processing instructions
                // before it checks for a start tag.
                if (xmlReader.IsStartElement())
                {
                    int attributeCount = xmlReader.AttributeCount;
                    XmlElement element = null;

                    if (attributeCount > 0)
                    {
                        element = new XmlElement() { Name = xmlReader.Name };
                        xmlElements.Add(element);
                    }
                    // element is non-null whenever this loop body runs, because the loop only runs
                    // when AttributeCount is above zero. AttributeCount still gives the element's
                    // count while the reader sits on an attribute.
                    for (int i = 0; i < xmlReader.AttributeCount; i++)
                    {
                        xmlReader.MoveToNextAttribute();
                        element.Attributes.Add(xmlReader.Name, xmlReader.Value);
                    }
                }
            }
            return xmlElements;

        }

        /// <summary>
        /// The XPath is evaluated against the whole document, and with no matches the result is
        /// just &lt;root&gt;&lt;/root&gt;. The document is loaded with no XmlResolver, so external
        /// resources it references are not fetched.
        /// </summary>
        public static string GetElementString(string XPath, string XmlFragment)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(XmlFragment);
            XPathNavigator nav = doc.CreateNavigator();
            XPathNodeIterator iter = nav.Select(XPath);
            StringBuilder sb = new StringBuilder();
            sb.Append("<root>");
            while (iter.MoveNext())
            {
                sb.Append(iter.Current.OuterXml);
            }
            sb.Append("</root>");
            return sb.ToString();
        }

        /// <summary>
        /// Columns come from the first attributed element only; an input with no attributed element
        /// gives an empty table.
        /// </summary>
        public static DataSet ToDataSet(string xmlFragment)
        {
            XmlElements xmlElements = XmlHelpers.GetFlattenedElements(xmlFragment);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add();
            XmlAttributes firstAttributes = xmlElements.Count > 0 ? xmlElements[0].Attributes : new XmlAttributes();
            for (int attributeIndex = 0; attributeIndex < firstAttributes.Count; attributeIndex++)
            {
                XmlAttribute attribute = firstAttributes[attributeIndex];
                System.Data.DataColumn col = new System.Data.DataColumn(attribute.Name);
                dataSet.Tables[0].Columns.Add(col);
            }
            // Rows follow the flattened element order, so the row index equals the element index.
            // Each row starts with every column set to DBNull, then values are set as strings by
            // attribute name. Example: for the GetFlattenedElements example the columns are a and
            // b, and the rows are (1, 2) and (3, DBNull). An attribute name that the first element
            // lacks has no column, so setting it throws.
            for (int index = 0; index < xmlElements.Count; index++)
            {
                dataSet.Tables[0].Rows.Add(new object[] { });
                for (int attributeIndex = 0; attributeIndex < xmlElements[index].Attributes.Count; attributeIndex++)
                {
                    dataSet.Tables[0].Rows[index][xmlElements[index].Attributes[attributeIndex].Name] = xmlElements[index].Attributes[attributeIndex].Value;
                }
            }

            return dataSet;
        }


    }
}
