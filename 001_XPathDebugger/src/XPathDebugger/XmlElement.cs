using System;
using System.Collections.Generic;
using System.Xml;

namespace XPathDebugger
{
    /// <summary>
    /// Class which represents a element
    /// </summary>
    public class XmlElement
    {
        /// <summary>
        /// Name of element
        /// </summary>
        public string Name;

        /// <summary>
        /// Attributes in element
        /// </summary>
        List<XmlAttribute> attributes = new List<XmlAttribute>();
        
        /// <summary>
        /// Attribute gettors and setters
        /// </summary>
        internal List<XmlAttribute> Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }
    }
}
