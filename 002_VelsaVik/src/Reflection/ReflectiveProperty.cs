/*
 * Holds one property's reflection data and writes its value. A QuickType tag is computed once from
 * the property type, with Nullable unwrapped. The getter and setter use that tag to choose a typed
 * delegate without checking types again. Writing picks one of three shapes. A list becomes a
 * wrapper element around serialized items. A basic type becomes an attribute through the
 * serializer. Any other value becomes a nested element written by the serializer.
 */
namespace VelsaVik.Reflection
{
    public class ReflectiveProperty
    {
        public enum QuickType
        { 
         UnDefinedObject,
         Double,
         Int32,
         String,
         DateTime, 
         Boolean, 
         Byte, 
         SByte, 
         Char, 
         Decimal, 
         Single, 
         UInt32, 
         Int64, 
         UInt64, 
         Int16, 
         UInt16  
        }
        
        public System.Reflection.PropertyInfo info;
        /// <summary>
        /// Set by ObjectInfo on the property whose attribute closes the start tag. Write itself
        /// only passes the property on to WriteXmlAttribute.
        /// </summary>
        public bool IsLastBasicTypeAttribute = false;
        public Attributes ClassMarkUpAttributesXml;
        public bool isList = false;
        public GetterMethod getter;
        public SetterMethod setter;
        /// <summary>
        /// Tag used by SetterMethod.SetValue to choose the parse-and-set path for incoming text.
        /// </summary>
        public QuickType type; 


        public ReflectiveProperty(System.Reflection.PropertyInfo propertyInfo, bool isList, Attributes classMarkUpAttributesXml, GetterMethod getter, SetterMethod setter)
        {
            this.info = propertyInfo;
            this.isList = isList;
            this.ClassMarkUpAttributesXml = classMarkUpAttributesXml;
            this.getter = getter;
            this.setter = setter;
            InitializeQuickType();
        }

        /// <summary>
        /// For example, int? maps to Int32, DateTime? maps to DateTime, and List&lt;int&gt; or any
        /// class maps to UnDefinedObject.
        /// </summary>
        private void InitializeQuickType()
        {
            System.Type valueType = info.PropertyType;
            if (info.PropertyType.IsGenericType && info.PropertyType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
            {
                valueType = info.PropertyType.GetGenericArguments()[0];
            }
             
            if (valueType == typeof(bool))
            {
                type = QuickType.Boolean;
            }
            else if ( valueType == typeof( byte ) )
            {
                type = QuickType.Byte;
            } 
            else if ( valueType == typeof( sbyte ) )
            {
                type = QuickType.SByte;
            } 
            else if ( valueType == typeof( char ) )
            {
                type = QuickType.Char;
            } 
            else if ( valueType == typeof( decimal ) )
            {
                type = QuickType.Decimal;
            } 
			else if (valueType == typeof( double ) )
			{
				type = QuickType.Double;
			}
			else if ( valueType == typeof( float ) )
			{
				type = QuickType.Single;
			}
			else if (valueType == typeof( int ) )
			{
				type = QuickType.Int32;
			}
			else if ( valueType == typeof( uint ) )
			{
				type = QuickType.UInt32;
			}
			else if ( valueType == typeof( long ) )
			{
				type = QuickType.Int64;
			}
			else if ( valueType == typeof( ulong ) )
			{
				type = QuickType.UInt64;
			}
			else if ( valueType == typeof( short ) )
			{
				type = QuickType.Int16;
			}
			else if ( valueType == typeof( ushort ) )
			{
				type = QuickType.UInt16;
			}
            else if (valueType == typeof(System.String))
            {
                type = QuickType.String;
            }
            else if (valueType == typeof(System.DateTime))
            {
                type = QuickType.DateTime;
            }
            else 
            {
                type = QuickType.UnDefinedObject;
            }
        }

        /// <summary>
        /// Parses the text according to the tag and assigns it through the matching compiled
        /// setter.
        /// </summary>
        public void SetValue(object parentObject, string value)       
        {                                                             
            this.setter.SetValue(type, parentObject, value);
        }
        
        public virtual void Write(System.Text.StringBuilder stringStream, object source, VelsaVik.Reflection.Interfaces.ISimpleSerializer serializer)
        {
            if (isList)
            {
                WriteList(stringStream, source, serializer);
            }
            else
            {
                // This is an exact type match, so a Nullable property such as int? takes the
                // WriteObject branch rather than becoming an attribute.
                bool isXmlAttributeType = serializer.GetAttributeTypes().Contains(info.PropertyType);
                if (isXmlAttributeType)
                {
                    serializer.WriteXmlAttribute(stringStream, this, getter.GetStringValue(type, source), info.Name );
                }
                else
                {
                    WriteObject(stringStream, source, serializer);
                }
            }
        }

        public virtual void WriteObject(System.Text.StringBuilder stringStream, object source, VelsaVik.Reflection.Interfaces.ISimpleSerializer serializer)
        {
            // A null value writes nothing, so on read the element is missing and the property
            // keeps its uninitialized value.
            var value = this.getter.objectGetter(source);
            if (value != null)
            {
                serializer.Serialize(stringStream, value);
            }
        }

        /// <summary>
        /// Writes a wrapper element named after the property with each item serialized inside it. A
        /// null list writes an empty wrapper, and Deserialize then leaves the property unset.
        /// </summary>
        public virtual void WriteList(System.Text.StringBuilder stringStream, object source, VelsaVik.Reflection.Interfaces.ISimpleSerializer serializer)
        {//List is a simple pattern<list, <item>, item>, <item>, item></list>
            // The wrapper name is the property name. On read, the wrapper's trailing 's' is
            // removed and the result is matched to the item type name.
            stringStream.AppendFormat("<{0}>", info.Name);
            var value = this.getter.objectGetter(source);
            if (value != null)
            {
                foreach (var item in (System.Collections.IEnumerable)value)
                {
                    serializer.Serialize(stringStream, item);
                }
            }
            stringStream.AppendFormat("</{0}>", info.Name);
        }
     }
}
