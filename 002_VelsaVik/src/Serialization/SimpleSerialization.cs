/*
 * Reads and writes objects as XML built directly in a StringBuilder. Serialize fetches cached
 * property data, opens the start tag and writes each property. Basic-typed properties come first
 * as attributes, and the last of them closes the tag. Lists and nested objects then follow as
 * child elements. Deserialize parses the whole stream into an XmlElement tree. It creates the
 * object without running constructors, then fills basic properties from attributes by property
 * name. List properties are filled from wrapper elements matched by singularized name, and nested
 * objects from child elements matched by type name.
 */
using System.Text;
using VelsaVik.XML;
using VelsaVik.Reflection;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization;
namespace VelsaVik.Serialization
{




    public class SimpleSerialization : System.Runtime.Serialization.IFormatter, ISimpleSerializer, IBasicTypes
    {
        /// <summary>
        /// Initial capacity in characters for the stream overload of Serialize.
        /// </summary>
        const int StringBuilderDefaultCapacity = 64000;
        private System.Runtime.Serialization.SerializationBinder binder;
        private System.Runtime.Serialization.StreamingContext context;
        private System.Runtime.Serialization.ISurrogateSelector surrogateSelector;
        private IReflectionPropertyCache reflectionCache;


        public SimpleSerialization(IReflectionPropertyCache reflectionCache)
        {
            this.reflectionCache = reflectionCache;
            this.context = new StreamingContext( StreamingContextStates.All);
            // GetAttributeTypes is virtual and called from the constructor, so an override runs
            // before the derived constructor body and sees its fields uninitialized.
            this.basicTypes = this.GetAttributeTypes();
        }

        protected System.Collections.Generic.List<System.Type> basicTypes = null;

        /// <summary>
        /// Built lazily and returned as the same list instance each time, so a caller that changes
        /// it changes this serializer's basic-type set.
        /// </summary>
        public virtual System.Collections.Generic.List<System.Type> GetAttributeTypes()
        {
            if (basicTypes != null)
            {
                return this.basicTypes;
            }
            basicTypes = new System.Collections.Generic.List<System.Type>();
            basicTypes.Add(typeof(bool) );
            basicTypes.Add(typeof(byte) );
            basicTypes.Add(typeof(sbyte) );
            basicTypes.Add(typeof(char) );
            basicTypes.Add(typeof(decimal) );
            basicTypes.Add(typeof(double) );
            basicTypes.Add(typeof(float) );
            basicTypes.Add(typeof(int) );
            basicTypes.Add(typeof(uint) );
            basicTypes.Add(typeof(long));
            basicTypes.Add(typeof(ulong) );
            basicTypes.Add(typeof(short) );
            basicTypes.Add(typeof(ushort) );
            basicTypes.Add(typeof(string) );
            basicTypes.Add(typeof(System.DateTime));
            return this.basicTypes;
        }

        private System.Type parentDeserializeType = null;

        private object criticalSection = new object();

        public object Deserialize(System.IO.Stream serializationStream, System.Type type)
        {
            parentDeserializeType = type;

            System.IO.StreamReader reader = new System.IO.StreamReader(serializationStream);
            // The entire stream is read into memory before parsing.
            VelsaVik.XML.XmlElement element = VelsaVik.XML.XmlHelpers.GetElements(reader.ReadToEnd());

            return Deserialize(serializationStream, element, type);
        }

        /// <summary>
        /// Maps a wrapper element name to an item type name by removing one trailing 's'. For
        /// example, "Items" becomes "Item" and "Buss" becomes "Bus".
        /// </summary>
        public virtual string ResolveListName(XmlElement element)
        {
            return element.Name.EndsWith("s") ? element.Name.Substring(0, element.Name.Length - 1) : element.Name;
        }

        /// <summary>
        /// Builds a new cache object on each call, but its dictionary is static, so property data
        /// is shared with earlier calls. GetUninitializedObject skips constructors and field
        /// initializers, so any property not found in the XML stays at its default, such as null
        /// for lists.
        /// </summary>
        public object Deserialize(System.IO.Stream serializationStream, XmlElement element, System.Type type)
        {
            var objectSource = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            ReflectionPropertyCache cache = new ReflectionPropertyCache();
            ObjectInfo info = cache.GetCachedObjectInfo(objectSource, type, this, this);

            for (int i = 0; i < info.propertyInfo.Count; ++i)
            {
                if (info.propertyInfo[i].isList)
                {
                    // The property type must have a public parameterless constructor and implement
                    // IList. Its first generic argument is taken as the item type. For
                    // List<Order>, a wrapper named "Orders" resolves to "Order" and matches.
                    var listObject = Activator.CreateInstance(info.propertyInfo[i].info.PropertyType);
                    System.Type listItemType = info.propertyInfo[i].info.PropertyType.GetGenericArguments()[0];
                    for (int j = 0; j < element.ChildElements.Count; ++j)
                    {
                        if (this.ResolveListName(element.ChildElements[j]) == listItemType.Name)
                        {
                            System.Collections.IList thisList = null;
                            for (int k = 0; k < element.ChildElements[j].ChildElements.Count; ++k)
                            {
                                // Each child of the wrapper is read as one item, recursively,
                                // whatever its own element name.
                                var o = Deserialize(serializationStream, element.ChildElements[j].ChildElements[k], listItemType);
                                thisList = (System.Collections.IList)listObject;
                                thisList.Add(o);
                            }
                            if (thisList != null)
                            {
                                info.propertyInfo[i].setter.SetValue(info.propertyInfo[i], objectSource, thisList);
                            }
                        }
                    }
                }
                else
                {
                    // Properties the getter reports as nullable are also read from attributes, by
                    // property name.
                    if (GetAttributeTypes().Contains(info.propertyInfo[i].info.PropertyType) || info.propertyInfo[i].getter.IsNullable)
                    {
                        SetProperty(objectSource, info.propertyInfo[i], element.Attributes);
                    }
                    else
                    {
                        // A child element is matched by the CLR type name of the property, not the
                        // property name, so properties of the same type take the elements of that
                        // name in the order they were written; a null one writes none, so the next
                        // one takes its element.
                        int occurrence = 0;
                        for (int k = 0; k < i; ++k)
                        {
                            if (info.propertyInfo[k].info.PropertyType == info.propertyInfo[i].info.PropertyType)
                            {
                                ++occurrence;
                            }
                        }
                        for (int j = 0; j < element.ChildElements.Count; ++j)
                        {
                            // Because of &&, occurrence is counted down only on name matches. For
                            // the second Address-typed property, occurrence is 1, so the first
                            // <Address> gives 1==0 (false) and the second gives 0==0 (true).
                            if (element.ChildElements[j].Name == info.propertyInfo[i].info.PropertyType.Name && occurrence-- == 0)
                            {
                                var o = Deserialize(serializationStream, element.ChildElements[j], info.propertyInfo[i].info.PropertyType);
                                info.propertyInfo[i].setter.SetValue(info.propertyInfo[i], objectSource, o);
                            }
                        }
                    }
                }
            }
            return objectSource;
        }


        private void SetProperty(object objectTarget, ReflectiveProperty reflectiveInfo, XmlAttributes attributes)
        {
            // A missing attribute, or a property with no setter, leaves the property at its
            // uninitialized default.
            string attribute = attributes[reflectiveInfo.info.Name];
            if (attribute != null && reflectiveInfo.info.CanWrite)
            { 
                reflectiveInfo.setter.SetValue(reflectiveInfo.type, objectTarget, attribute );
            }
        }

        /// <summary>
        /// Properties are written in ObjectInfo order, with basic-typed ones first. That order
        /// matters because the last of them appends '&gt;'. A null source throws when GetType is
        /// called.
        /// </summary>
        public void Serialize(StringBuilder stringStream, object source)
        {
            var sourceType = source.GetType();
            var objectInfo = reflectionCache.GetCachedObjectInfo(source, sourceType, this, this);
            WriteElementStart(stringStream, sourceType, objectInfo);
            // A type with no marked property never gets '>' from an attribute, so the tag is
            // closed here before any child element.
            if (!objectInfo.propertyInfo.Exists(property => property.IsLastBasicTypeAttribute))
            {
                stringStream.Append('>');
            }
            WriteObjectPropertiesToBuilder(stringStream, source, objectInfo);
            WriteElementEnd(stringStream, sourceType, objectInfo);
        }

        /// <summary>
        /// The start tag is left open here. WriteXmlAttribute on the last basic-typed property
        /// appends the closing '&gt;'. If a type has no such property, Serialize closes the tag.
        /// </summary>
        public virtual void WriteElementStart(StringBuilder stringStream, Type sourceType, ObjectInfo objectInfo)
        {
            stringStream.Append('<');
            stringStream.Append(sourceType.Name);
        }

        public virtual void WriteElementEnd(StringBuilder stringStream, Type sourceType, ObjectInfo objectInfo)
        {
            stringStream.Append('<');
            stringStream.Append('/');
            stringStream.Append(sourceType.Name);
            stringStream.Append('>');
        }

        protected virtual void WriteObjectPropertiesToBuilder(StringBuilder stringStream, object source, ObjectInfo objectInfo)
        {
            for (int i = 0, len = objectInfo.propertyInfo.Count; i < len; ++i)
            {
                objectInfo.propertyInfo[i].Write(stringStream, source, this);
            }
        }

        /// <summary>
        /// Convert.ToString gives an empty string for null. SecurityElement.Escape replaces &lt;,
        /// &gt;, &amp;, quotes and apostrophes; for example, a&lt;b becomes a&amp;lt;b.
        /// </summary>
        public virtual void WriteXmlAttribute(StringBuilder stringStream, ReflectiveProperty infoEx, object value, string attributeName )
        {
            stringStream.Append(' ');
            stringStream.Append(attributeName);
            stringStream.Append('=');
            stringStream.Append('"');
            stringStream.Append(System.Security.SecurityElement.Escape(System.Convert.ToString(value)));
            stringStream.Append('"');
            stringStream.Append(' ');

            if (infoEx.IsLastBasicTypeAttribute)
            {
                stringStream.Append(@">");
                stringStream.Append(' ');
            }
        }

        public System.Runtime.Serialization.ISurrogateSelector SurrogateSelector { get { return surrogateSelector; } set { surrogateSelector = value; } }
        public System.Runtime.Serialization.SerializationBinder Binder { get { return binder; } set { binder = value; } }
        public System.Runtime.Serialization.StreamingContext Context { get{return context;} set { context = value; } }


        public void Serialize(System.IO.Stream serializationStream, object source)
        {
            Serialize(serializationStream, source, StringBuilderDefaultCapacity);
        }
        
        /// <summary>
        /// The StreamWriter is flushed but not disposed, so the caller's stream stays open and
        /// positioned after the written text. The text is encoded as UTF-8.
        /// </summary>
        public void Serialize(System.IO.Stream serializationStream, object source, int initialCapacity)
        {
            StringBuilder xmlOutput = new StringBuilder();
            xmlOutput.Capacity = initialCapacity;
            Serialize(xmlOutput, source);

            StreamWriter streamWriter = new StreamWriter(serializationStream);
            streamWriter.Write(xmlOutput.ToString());
            streamWriter.Flush();
        }

        public System.Collections.Generic.List<System.Type> GetBasicTypes()
        {
            return this.GetAttributeTypes();
        }

        /// <summary>
        /// Only the overload that takes a target type can deserialize.
        /// </summary>
        public object Deserialize(System.IO.Stream serializationStream)
        {
            throw new NotImplementedException(" Use facade layer instead");
        }
    }
}
