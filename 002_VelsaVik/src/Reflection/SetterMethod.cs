/*
 * Assigns property values during deserialization. Typed setter delegates are built once per
 * property when it is constructed. A string overload parses text by QuickType tag and calls the
 * matching delegate. An object overload uses reflection for nested objects and lists. Each
 * delegate is a compiled expression tree that casts the instance and calls the property's set
 * accessor, including a non-public one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Reflection;
namespace VelsaVik.Reflection
{
    /// <summary>
    /// Typed setters compiled from expression trees to avoid boxing and reflection on each call.
    /// Only the field whose type matches the property type, or its Nullable underlying type, is
    /// non-null.
    /// </summary>
    public class SetterMethod
    {
        public Func<object, Int32, object> int32Setter;
        public Func<object, bool, object> boolSetter;
        public Func<object, byte, object> byteSetter;
        public Func<object, sbyte, object> sbyteSetter;
        public Func<object, char, object> charSetter;
        public Func<object, decimal, object> decimalSetter;
        public Func<object, double, object> doubleSetter;
        public Func<object, float, object> singleSetter;
        public Func<object, uint, object> uInt32Setter;
        public Func<object, Int64, object> int64Setter;
        public Func<object, UInt64, object> uint64Setter;
        public Func<object, Int16, object> int16Setter;
        public Func<object, UInt16, object> uint16Setter;
        public Func<object, string, object> stringSetter;
        public Func<object, DateTime, object> dateTimeSetter;
        /// <summary>
        /// Non-null only when the property's declared type is exactly object, because
        /// GetValueSetter&lt;object&gt; requires that match.
        /// </summary>
        public Func<object, object, object> objectSetter;

        /// <summary>
        /// Compiles at most one delegate, since T can equal the property type, or its Nullable
        /// underlying type, for at most one of these distinct types. Expression compilation happens
        /// once per property, and the ObjectInfo cache amortizes it.
        /// </summary>
        public SetterMethod(PropertyInfo info)
        {
            int32Setter = GetValueSetter<Int32>(info);
            boolSetter = GetValueSetter<bool>(info);
            byteSetter = GetValueSetter<byte>(info);
            sbyteSetter = GetValueSetter<sbyte>(info);
            charSetter = GetValueSetter<char>(info);
            decimalSetter = GetValueSetter<decimal>(info);
            doubleSetter = GetValueSetter<double>(info);
            singleSetter = GetValueSetter<float>(info);
            uInt32Setter = GetValueSetter<uint>(info);
            int64Setter = GetValueSetter<Int64>(info);
            uint64Setter = GetValueSetter<UInt64>(info);
            int16Setter = GetValueSetter<Int16>(info);
            uint16Setter = GetValueSetter<UInt16>(info);
            stringSetter = GetValueSetter<string>(info);
            dateTimeSetter = GetValueSetter<DateTime>(info);
            objectSetter = GetValueSetter<object>(info);
        }

        /// <summary>
        /// Used for list and nested-object values. Any basic QuickType tag is rejected with
        /// ArgumentException. The assignment goes through PropertyInfo.SetValue, not a compiled
        /// delegate.
        /// </summary>
        public void SetValue(ReflectiveProperty reflectiveProperty, object parentObject, object value)
        {
            if (reflectiveProperty.type != ReflectiveProperty.QuickType.UnDefinedObject)
            {
                throw new ArgumentException();
            }
            // A property with no setter keeps its uninitialized value.
            if (reflectiveProperty.info.CanWrite)
            {
                reflectiveProperty.info.SetValue(parentObject, value, null);
            }
        }

        /// <summary>
        /// The value is parsed and then the setter for the tag is called; an int? property uses the
        /// Int32 setter. Parse throws FormatException on bad text.
        /// </summary>
        public void SetValue(ReflectiveProperty.QuickType type, object parentObject, string value)
        {
            // The one-argument Parse overloads use the current culture for numbers and dates.
            // Boolean.Parse accepts "True" or "false" in any case. String text is assigned
            // unchanged.
            if (type == ReflectiveProperty.QuickType.Boolean)
            {
                this.boolSetter(parentObject, System.Boolean.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Int32)
            {
                this.int32Setter(parentObject, System.Int32.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Byte)
            {
                this.byteSetter(parentObject, System.Byte.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.SByte)
            {
                this.sbyteSetter(parentObject, System.SByte.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Char)
            {
                this.charSetter(parentObject, System.Char.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Decimal)
            {
                this.decimalSetter(parentObject, System.Decimal.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Double)
            {
                this.doubleSetter(parentObject, System.Double.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Single)
            {
                this.singleSetter(parentObject, System.Single.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.UInt32)
            {
                this.uInt32Setter(parentObject, System.UInt32.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Int64)
            {
                this.int64Setter(parentObject, System.Int64.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.UInt64)
            {
                this.uint64Setter(parentObject, System.UInt64.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.Int16)
            {
                this.int16Setter(parentObject, System.Int16.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.UInt16)
            {
                this.uint16Setter(parentObject, System.UInt16.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.String)
            {
                this.stringSetter(parentObject, value);
            }
            else if (type == ReflectiveProperty.QuickType.DateTime)
            {
                this.dateTimeSetter(parentObject, System.DateTime.Parse(value));
            }
            else if (type == ReflectiveProperty.QuickType.UnDefinedObject)
            {
                this.objectSetter(parentObject, value);
            }
            else
            {
                // Reached only by a tag value outside the enum's named members.
                throw new NotImplementedException() ;
            }
        }

        static Func<object, T, object> GetValueSetter<T>(PropertyInfo info)
        {
            // Returns null unless T is the property type, or for a Nullable property its
            // underlying type.
            if (typeof(T) != info.PropertyType && typeof(T) != Nullable.GetUnderlyingType(info.PropertyType)) return null;

            // A read-only property gets no setter.
            var setMethod = info.GetSetMethod(true);
            if (setMethod == null) return null;

            // The lambda built here is (object instance, T value) =>
            // ((DeclaringType)instance).set_X((ParamType)value).
            var instanceParameter = Expression.Parameter(typeof(object), "instance");
            var valueParameter = Expression.Parameter(typeof(T), "value");

            var callParameters = new List<Expression>();
            var callingParameters = setMethod.GetParameters();
            // Converts T to the setter's own parameter type, which differs for a Nullable property.
            callParameters.Add(Expression.Convert(valueParameter, callingParameters[0].ParameterType));

            // A static setter needs no instance, so the target argument is ignored.
            var instance = setMethod.IsStatic ? null : Expression.Convert(instanceParameter, setMethod.ReflectedType);

            var instanceCall = Expression.Call(instance, setMethod, callParameters);
            var result = Expression.Lambda<Action<object, T>>(instanceCall, instanceParameter, valueParameter);
            var executeMethod = result.Compile();

            // The Action is wrapped as a Func returning null so every field has the same delegate
            // shape.
            return (target, value) =>
            {
                executeMethod(target, value);
                return null;
            };
        }
         

    }
}
