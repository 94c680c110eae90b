using System;

namespace VelsaVik.XML.Interfaces
{
    /// <summary>
    /// NAme and Value Pair for a specific attribute within an XML element.
    /// </summary>
    public class IXmlAttribute
    {
        /// <summary>
        /// Attribute Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Attribute Value
        /// </summary>
        public string Value { get; set; }
    }
}
