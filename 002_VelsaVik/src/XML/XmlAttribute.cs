/*
 * One attribute's name and value, as XmlAttributes keeps them in insertion order.
 */
namespace VelsaVik.XML
{
    public class XmlAttribute
    {
        public string Name;
        public string Value;
    }
}
