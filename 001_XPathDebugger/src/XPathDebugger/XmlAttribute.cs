namespace XPathDebugger
{
    /// <summary>
    /// Class which represents a attributes
    /// </summary>
    public class XmlAttribute
    {
        /// <summary>
        /// Name of attribute
        /// </summary>
        public string Name;

        /// <summary>
        /// Value of attribute
        /// </summary>
        public string Value;
    }
}
