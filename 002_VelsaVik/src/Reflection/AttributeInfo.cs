/*
 * Turns the custom attributes of a property or type into a list of name/value entries that can be
 * searched by attribute type name. Init stores one entry per attribute. The exception is
 * XmlIgnoreAttribute: Add drops it and sets the ContainsIgnore flag instead. The Find methods then
 * return the value of the first entry whose type name matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace VelsaVik.Reflection
{
    public class AttributeInfo
    {
        public string attributeTypeName;
        public string value;

    }

    public class Attributes : List<AttributeInfo>
    {
        public bool ContainsIgnore = false;

        public Attributes(PropertyInfo info)
        {
            
            Init(info.GetCustomAttributes(true));
        }

        public Attributes(object[] customAttributes)
        {
            Init(customAttributes);
        }

        private void Init(object[] customAttributes)
        {
            for (int i = 0; i < customAttributes.Length;i++  )
            {
                if(customAttributes[i] is XmlAttributeAttribute)
                {
                    // The key here is TypeId.ToString(). For an attribute that keeps the default
                    // TypeId, that is the full type name, so only the full name used by
                    // GetXmlAttributeAttribute matches it. The other branches store the short
                    // class name.
                    this.Add(new AttributeInfo() { value = ((XmlAttributeAttribute)(customAttributes[i])).AttributeName, attributeTypeName = ((XmlAttributeAttribute)(customAttributes[i])).TypeId.ToString() });
                }
                else if( customAttributes[i] is XmlRootAttribute)
                {
                    this.Add(new AttributeInfo() { attributeTypeName = customAttributes[i].GetType().Name, value = ((XmlRootAttribute)(customAttributes[i])).ElementName });

                }
                else if( customAttributes[i] is XmlArrayAttribute)
                {
                    this.Add(new AttributeInfo() { attributeTypeName = customAttributes[i].GetType().Name, value = ((XmlArrayAttribute)(customAttributes[i])).ElementName });
                }
                else
                {
                    // Other attributes keep only their short type name and leave value null, so a
                    // FindValue hit on one of them returns null rather than an empty string.
                    this.Add(new AttributeInfo() { attributeTypeName = customAttributes[i].GetType().Name });
                }
                
            }
        }

        /// <summary>
        /// Declared with List.Add's signature but without override, so it hides it. Calls through
        /// an Attributes reference, as in Init, come here. Calls through a
        /// List&lt;AttributeInfo&gt; reference bypass the ignore check.
        /// </summary>
        public virtual void Add(AttributeInfo obj)
        {
            if (obj.attributeTypeName == typeof(XmlIgnoreAttribute).Name)
            {
                ContainsIgnore = true;
            }
            else
                base.Add(obj);

        }

        /// <summary>
        /// The incoming startIndex is not read, and the scan always starts at 0. It writes back the
        /// index of the first match, or -1 with an empty string when nothing matches. Example: for
        /// entries [XmlRootAttribute, XmlArrayAttribute], typeName XmlArrayAttribute sets
        /// startIndex to 1.
        /// </summary>
        public string FindValue(ref int startIndex, string typeName)
        {
            for (int i = this.Count, j = 0; j < i; j++)
            {
                if (this[j].attributeTypeName == typeName)
                {
                    startIndex = j;
                    return this[j].value;
                    
                }
            }
            startIndex = -1;
            return string.Empty;
        }


        public string GetXmlRootAttributeValue(ref int startIndex)
        {
            return FindValue(ref startIndex, "XmlRootAttribute");
        }
        
        public string GetXmlArrayAttributeValue(ref int startIndex)
        {
            return FindValue(ref startIndex, "XmlArrayAttribute");
        }

        public string GetXmlAttributeAttribute(ref int startIndex)
        {
            return FindValue(ref startIndex, "System.Xml.Serialization.XmlAttributeAttribute");
        }

    }
}
