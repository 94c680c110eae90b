using System.Text;
using System.Windows.Controls;
using System.Xml;

namespace XMLViewer
{
    /// <summary>
    /// Represents a user control that shows an XML document as a tree of its elements
    /// </summary>
    public class Viewer : UserControl
    {
        /// <summary>
        /// Constructs a viewer whose only content is a tree view
        /// </summary>
        public Viewer()
        {
            this.Content = treeView;
        }

        private TreeView treeView = new TreeView();

        /// <summary>
        /// Sets the document shown; each set rebuilds the whole tree
        /// </summary>
        public XmlDocument xmlDocument
        {
            set
            {
                treeView.Items.Clear();
                treeView.Items.Add(CreateItem(value.DocumentElement));
            }
        }

        /// <summary>
        /// One expanded item per element, headed by its name and attributes, with its child
        /// elements and text nested under it
        /// </summary>
        private TreeViewItem CreateItem(XmlElement element)
        {
            StringBuilder header = new StringBuilder(element.Name);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                header.AppendFormat(" {0}=\"{1}\"", attribute.Name, attribute.Value);
            }
            TreeViewItem item = new TreeViewItem() { Header = header.ToString(), IsExpanded = true };
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    item.Items.Add(CreateItem((XmlElement)child));
                }
                else if (child is XmlText || child is XmlCDataSection)
                {
                    item.Items.Add(new TreeViewItem() { Header = child.Value });
                }
            }
            return item;
        }
    }
}
