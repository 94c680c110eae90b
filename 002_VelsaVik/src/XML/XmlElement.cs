/*
 * A node of the tree built by XmlHelpers.GetElements: element name, attributes, child nodes, and a
 * parent link used to climb back up on end tags.
 */
namespace VelsaVik.XML
{
    public class XmlElement
    {
        public string Name;

        private XmlAttributes attributes = new XmlAttributes();

        internal XmlAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        /// <summary>
        /// Set once the start tag has been read. GetElements uses it to decide whether the next
        /// start tag belongs to a new child of this node.
        /// </summary>
        public bool IsInitialized = false;

        public XmlElements ChildElements = new XmlElements();

        public XmlElement Parent = null;

    }
}
