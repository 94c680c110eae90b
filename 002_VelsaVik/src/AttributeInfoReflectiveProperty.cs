using VelsaVik.XML;
using VelsaVik.Reflection;

namespace VelsaVik
{
    /// <summary>
    /// Property writer used when markup attributes on the class may rename elements and attributes.
    /// </summary>
    public class AttributeInfoReflectiveProperty : ReflectiveProperty
    {
        public AttributeInfoReflectiveProperty(System.Reflection.PropertyInfo propertyInfo, bool isList, Attributes classMarkUpAttributesXml, GetterMethod getter, SetterMethod setter) :
            base(propertyInfo, isList, classMarkUpAttributesXml, getter, setter)
        {

        }

        public override void Write(System.Text.StringBuilder stringStream, object source, VelsaVik.Reflection.Interfaces.ISimpleSerializer serializer)
        {
            string stringValue = null;

            // An ignored basic-typed property still goes to WriteXmlAttribute, which may close the
            // start tag; an ignored object or list writes nothing.
            if (this.ClassMarkUpAttributesXml.ContainsIgnore && !serializer.GetAttributeTypes().Contains(info.PropertyType))
            {
                return;
            }

            if (isList)
            {
                int index = 0;
                // Without array markup the wrapper is named after the property; the closing tag
                // uses the same name.
                var attributeElementName = this.ClassMarkUpAttributesXml.GetXmlArrayAttributeValue( ref index );
                if (attributeElementName.Length == 0)
                {
                    attributeElementName = info.Name;
                }
                stringStream.AppendFormat("<{0}>", attributeElementName );

                var value = this.getter.objectGetter(source);
                if (value != null)
                {
                    foreach (var item in (System.Collections.IEnumerable)value)
                    {
                        serializer.Serialize(stringStream, item);
                    }
                }

                stringStream.AppendFormat("</{0}>", attributeElementName);
            }
            else
            {
                int index = 0;
                // An index of -1 after this call means no attribute-name override was found. In
                // that case the property name, or a child element, is used. An override with no
                // name also takes the property name.
                var xmlElementName = this.ClassMarkUpAttributesXml.GetXmlAttributeAttribute(ref index);
                if (xmlElementName.Length == 0)
                {
                    xmlElementName = info.Name;
                }
                bool isXmlAttributeType = serializer.GetAttributeTypes().Contains(info.PropertyType);
                if (isXmlAttributeType)
                {
                    stringValue = getter.GetStringValue(type, source);
                }
                // When an override exists, the property is written as an attribute even if it is
                // not a basic type. Its value is then null, so Convert.ToString gives an empty
                // attribute.
                if ( index != -1 )
                {
                    serializer.WriteXmlAttribute(stringStream, this, stringValue, xmlElementName);
                }
                else
                {
                    if (isXmlAttributeType)
                    {
                        serializer.WriteXmlAttribute(stringStream, this, stringValue, info.Name);
                    }
                    else
                    {
                        var objectValue = this.getter.objectGetter(source);
                        if (objectValue != null)
                        {
                            serializer.Serialize(stringStream, objectValue);
                        }
                    }
                }
            }
        }
    }
}
