/*
 * Collects, for one type, the public properties with their markup, typed getter and setter, and a
 * list flag. The serializer constructor orders all basic-typed properties first and then the rest,
 * and marks the last basic-typed one. That mark tells the serializer where the open start tag is
 * closed. The other constructor keeps declaration order and marks the last property whatever its
 * type. Class-level markup is read into classAttributes in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using VelsaVik.Serialization.Interfaces;
using VelsaVik.Reflection.Interfaces;
namespace VelsaVik.Reflection
{
    public class ObjectInfo
    {
        public List<ReflectiveProperty> propertyInfo = new List<ReflectiveProperty>();
        public Attributes classAttributes;

        private bool usedNonSerializerCtor = false;

        public ObjectInfo(Type sourceType, object source, ISimpleSerializer serializer, IBasicTypes basicTypes )
        {
            if(usedNonSerializerCtor)
            {
                throw new InvalidOperationException("You can only use one ctor for creation of object info as they instantiate differently. Clear the cache and rebuild it or create a separate cache entity" );
            } 

            var rawPropertyInfo = sourceType.GetProperties();
            List<ReflectiveProperty> nonAttributeCollector = new List<ReflectiveProperty>();
            for (int i = 0; i < rawPropertyInfo.Length; ++i)
            {


                // A property is treated as a list when its type implements IEnumerable<T>. String
                // is excluded because it implements IEnumerable<char>. For example, List<Order>
                // and int[] are lists, but string is not.
                var property = CreatePropertyType(rawPropertyInfo[i],
                                                  (rawPropertyInfo[i].PropertyType.IsSubclassOf(typeof(IList)) 
                                                   || IsIEnumerableOfT( rawPropertyInfo[i].PropertyType ) ) && rawPropertyInfo[i].PropertyType != typeof(string),
                                                   new Attributes(rawPropertyInfo[i]), 
                                                  new GetterMethod(rawPropertyInfo[i], source),
                                                  new SetterMethod(rawPropertyInfo[i]));

                // The match is on the exact type, so int? or an enum is not basic and goes with
                // the nested objects. For properties (Name:string, Child:Foo, Age:int), the final
                // order is Name, Age, Child, and Age is marked last.
                if (!serializer.GetAttributeTypes().Contains(rawPropertyInfo[i].PropertyType))
                {
                    nonAttributeCollector.Add(property);
                }
                else
                {
                    propertyInfo.Add(property);
                }
            }

            // Marks the last attribute-typed property as the one that closes the start tag. A type
            // with no basic-typed property has none, and Serialize closes the tag itself.
            if (propertyInfo.Count > 0)
            {
                propertyInfo[propertyInfo.Count-1].IsLastBasicTypeAttribute = true;
            }
            // Non-basic properties are appended after the basic ones. Their elements are written
            // inside the start tag that the last basic property closed.
            propertyInfo.AddRange(nonAttributeCollector.ToArray());
            classAttributes = new Attributes(sourceType.GetCustomAttributes(true));
        }

        //This ctor is geared to provide certain situations where you do not earlier require dependancies with the serializer.
        public ObjectInfo(object source, Type sourceType)
        {
            usedNonSerializerCtor = true;
            var rawPropertyInfo = sourceType.GetProperties();
            for (int i = 0; i < rawPropertyInfo.Length; ++i)
            { 
                var property = CreatePropertyType(rawPropertyInfo[i],
                                                  (rawPropertyInfo[i].PropertyType.IsSubclassOf(typeof(IList))
                                                   || IsIEnumerableOfT(rawPropertyInfo[i].PropertyType))  && rawPropertyInfo[i].PropertyType != typeof(string),
                                                  new Attributes(rawPropertyInfo[i].GetCustomAttributes(true)),
                                                  new GetterMethod(rawPropertyInfo[i], source),
                                                  new SetterMethod(rawPropertyInfo[i]));
                propertyInfo.Add(property);
            } 
            if (propertyInfo.Count > 0)
            {
                propertyInfo[propertyInfo.Count - 1].IsLastBasicTypeAttribute = true;
            }

            classAttributes = new Attributes(sourceType.GetCustomAttributes(true));
        }

        /// <summary>
        /// This factory is virtual so a subclass can return a derived property type. It is called
        /// from the constructors, so an override runs before the derived class's constructor body.
        /// </summary>
        public virtual ReflectiveProperty CreatePropertyType(System.Reflection.PropertyInfo propertyInfo, 
                                                   bool isList,
                                                   Attributes classMarkUpAttributesXml,
                                                   GetterMethod getter,
                                                   SetterMethod setter)
        {
            
            return new ReflectiveProperty(propertyInfo, isList, classMarkUpAttributesXml, getter, setter);
        }

        /// <summary>
        /// Checks only the interfaces the type implements, not the type itself.
        /// </summary>
        public static bool IsIEnumerableOfT(Type type)
        {
            //Get all the interfaces implemented on this type
            return type.GetInterfaces().Any(t =>
            //if any of them are implementations of IEnumerable<>, this Type is IEnumerable<>. Return true
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>));
        }
    }
}
