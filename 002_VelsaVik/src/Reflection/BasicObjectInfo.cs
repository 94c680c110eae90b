using System;
using System.Reflection;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;

namespace VelsaVik.Reflection
{
    /// <summary>
    /// Object description whose property wrappers are plain ReflectiveProperty instances, with no
    /// extra per-property behaviour.
    /// </summary>
    public class BasicObjectInfo : ObjectInfo
    {
        public BasicObjectInfo(Type sourceType, object source, ISimpleSerializer serializer, IBasicTypes basicTypes)
            : base(sourceType, source, serializer, basicTypes)
        {

        }

        /// <summary>
        /// Each call builds a new wrapper from the supplied reflection data, getter, setter and class
        /// markup attributes.
        /// </summary>
        public override ReflectiveProperty CreatePropertyType(PropertyInfo propertyInfo, bool isList, Attributes classMarkUpAttributesXml, GetterMethod getter, SetterMethod setter)
        {
            return new ReflectiveProperty(propertyInfo, isList, classMarkUpAttributesXml, getter, setter);
        }
    }
}
