/*
 * Writes XML whose element names come from class-level markup instead of the bare type name, and
 * which leaves out attributes for properties marked to be ignored. Each element name is resolved
 * once per type: the XML root value is tried first, then the array value, then the type name. The
 * result is kept in a per-instance dictionary that both the start and end tag writers read.
 * Attribute writing still closes the open start tag on the last basic-typed property, even when
 * that property is ignored.
 */
using System.Text;
using VelsaVik.Reflection;
using System.Collections.Generic;
using VelsaVik.Serialization.Interfaces;
using System;
using VelsaVik.Serialization;

namespace VelsaVik
{
    /// <summary>
    /// Attribute driven serializer, use attributes to decorate your classes.
    /// This class will create custom XML
    /// </summary>
    public class AttributeInfoMarkedSerializer : VelsaVik.Serialization.SimpleSerialization
    {
        /// <summary>
        /// Per-serializer name cache keyed by type; the first name resolved for a type is reused
        /// for every later element of that type.
        /// </summary>
        private Dictionary<Type, string> elementNames = new Dictionary<Type, string>();

        public AttributeInfoMarkedSerializer( IReflectionPropertyCache reflectionCache)
            : base(reflectionCache)
        {
        }

        public override void WriteElementStart(StringBuilder stringStream, Type sourceType, ObjectInfo objectInfo)
        {
            // The name is followed by a space, and attributes are appended after it.
            stringStream.AppendFormat("<{0} ", GetCachedElementName(sourceType, objectInfo));
        }

        public override void WriteElementEnd(StringBuilder stringStream, Type sourceType, ObjectInfo objectInfo)
        {
            stringStream.AppendFormat("</{0}>", GetCachedElementName(sourceType, objectInfo));
        }

        public override void WriteXmlAttribute(StringBuilder stringStream, ReflectiveProperty infoEx, object value, string attributeName)
        {
            // An ignored property writes no attribute but still reaches the check below, so the
            // start tag is closed even if the last basic-typed property is ignored.
            if (!infoEx.ClassMarkUpAttributesXml.ContainsIgnore)
            {
                stringStream.Append(' ');
                stringStream.Append(attributeName);
                stringStream.Append('=');
                stringStream.Append('"');
                stringStream.Append(System.Security.SecurityElement.Escape(System.Convert.ToString(value)));
                stringStream.Append('"');
                stringStream.Append(' ');
            }

            if (infoEx.IsLastBasicTypeAttribute)
            {
                stringStream.Append(@">");
                stringStream.Append(' ');
            }
        }


        /// <summary>
        /// Only the first call for a type reads objectInfo. An empty string from a markup lookup
        /// means that markup was not found, so the search falls through to the next source.
        /// </summary>
        private string GetCachedElementName( Type sourceType, ObjectInfo objectInfo )
        {
            string returnValue = null;
            if ( elementNames.ContainsKey( sourceType ) )
            {
                returnValue = elementNames[sourceType];
            }
            else
            {
                int index = 0;
                returnValue = objectInfo.classAttributes.GetXmlRootAttributeValue(ref index);
                if (returnValue.Length == 0)
                {
                    returnValue = objectInfo.classAttributes.GetXmlArrayAttributeValue(ref index);
                }
                if (returnValue.Length == 0)
                {
                   returnValue = sourceType.Name;
                }
                elementNames.Add(sourceType, returnValue);
            }
            return returnValue;
        }
    }
}
