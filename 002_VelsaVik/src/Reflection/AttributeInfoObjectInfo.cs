/*
 * Specializes ObjectInfo so that the properties it builds are AttributeInfoReflectiveProperty
 * instances; construction passes everything to the base unchanged.
 */
using System;
using System.Reflection;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;

namespace VelsaVik.Reflection
{
    internal class AttributeInfoObjectInfo : ObjectInfo
    {
        public AttributeInfoObjectInfo(Type sourceType, object source, ISimpleSerializer serializer, IBasicTypes basicTypes)
            : base(sourceType, source, serializer, basicTypes)
        {

        }

        /// <summary>
        /// Factory hook called by ObjectInfo; every argument goes unchanged to the
        /// AttributeInfoReflectiveProperty constructor.
        /// </summary>
        public override ReflectiveProperty CreatePropertyType(PropertyInfo propertyInfo, bool isList, Attributes classMarkUpAttributesXml, GetterMethod getter, SetterMethod setter)
        {
            return new AttributeInfoReflectiveProperty(propertyInfo, isList, classMarkUpAttributesXml, getter, setter);
        }
    }
}
