/*
 * Compiles typed property-read delegates for one property, so values can be read without calling
 * PropertyInfo.GetValue each time. The constructor fills a typed field only when that field's type
 * equals the property's type. It also fills objectGetter, which is built for every property and
 * boxes the value. All other typed fields stay null. GetStringValue then picks a delegate by
 * QuickType code and turns the result into text.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace VelsaVik.Reflection
{
    // our flexibile getter that can assign from above into the type we get from reflection
    public class GetterMethod
    {


        /// <summary>
        /// This is the only getter filled for Nullable&lt;T&gt;, enum or any other type that has no
        /// typed field below, because those types never equal one of the fifteen typed targets.
        /// </summary>
        public Func<object, object> objectGetter;

        public Func<object, bool> boolGetter;
        public Func<object, Byte> byteGetter;
        public Func<object, SByte> sbyteGetter;
        public Func<object, Char> charGetter;
        public Func<object, Decimal> decimalGetter;
        public Func<object, Double> doubleGetter;
        public Func<object, Single> singleGetter;

        public Func<object, Int32> int32Getter;
        public Func<object, UInt32> uInt32Getter;
        public Func<object, Int64> int64Getter;
        public Func<object, UInt64> uint64Getter;

        public Func<object, Int16> int16Getter;
        public Func<object, UInt16> uint16Getter;

        public Func<object, string> stringGetter;


        public Func<object, DateTime> dateTimeGetter;


        /// <summary>
        /// True when the property type is Nullable&lt;T&gt;. Then no typed getter matches, since
        /// for example int? is not int, and only objectGetter is set.
        /// </summary>
        public bool IsNullable = false;

        /// <summary>
        /// constructor takes both the PropertyInfo we got from reflection,
        /// and the object from which you want to read the data
        /// </summary>
        /// <param name="info"></param>
        /// <param name="source"></param>
        public GetterMethod(PropertyInfo info, object source)
        {
            if (info.PropertyType.IsGenericType && info.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                IsNullable = true;
            }
            // The fifteen typed targets are all distinct types, so at most one of them matches.
            // The constructor therefore compiles one or two expression trees, counting the object
            // one.
            boolGetter = GetTypedGetter<bool>(info);
            byteGetter = GetTypedGetter<byte>(info);
            sbyteGetter = GetTypedGetter<sbyte>(info);
            charGetter = GetTypedGetter<char>(info);
            decimalGetter = GetTypedGetter<decimal>(info);
            doubleGetter = GetTypedGetter<double>(info);
            singleGetter = GetTypedGetter<float>(info);
            int32Getter = GetTypedGetter<int>(info);
            uInt32Getter = GetTypedGetter<uint>(info);
            int64Getter = GetTypedGetter<long>(info);
            uint64Getter = GetTypedGetter<ulong>(info);
            int16Getter = GetTypedGetter<short>(info);
            uint16Getter = GetTypedGetter<ushort>(info);
            stringGetter = GetTypedGetter<string>(info);
            dateTimeGetter = GetTypedGetter<DateTime>(info);
            objectGetter = GetTypedGetter<object>(info);


        }



        /// <summary>
        /// The QuickType must match the property's own type; a mismatched code reaches a null
        /// delegate, and Invoke throws NullReferenceException. Numeric and DateTime results use
        /// ToString with the current culture, so double 1.5 becomes "1,5" under a culture that uses
        /// a comma as decimal separator.
        /// </summary>
        public string GetStringValue(ReflectiveProperty.QuickType type, object obj)
        {
            if (type == ReflectiveProperty.QuickType.Boolean)
            {
                return boolGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Byte)
            {
                return byteGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.SByte)
            {
                return sbyteGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Char)
            {
                return charGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Decimal)
            {
                return decimalGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Double)
            {
                return doubleGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Single)
            {
                return singleGetter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Int32)
            {
                return int32Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.UInt32)
            {
                return uInt32Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Int64)
            {
                return int64Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.UInt64)
            {
                return uint64Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.Int16)
            {
                return int16Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.UInt16)
            {
                return uint16Getter.Invoke(obj).ToString();
            }
            else if (type == ReflectiveProperty.QuickType.String)
            {
                // No ToString is applied here, so a null string property yields null rather than
                // an empty string.
                return stringGetter.Invoke(obj);
            }
            else if (type == ReflectiveProperty.QuickType.DateTime)
            {
                return dateTimeGetter.Invoke(obj).ToString();
            }
            else
            {
                // A null value gives null, as the String branch does.
                object value = objectGetter.Invoke(obj);
                return value == null ? null : value.ToString();
            }


        }


        /// <summary>
        /// this method attempts to create a getter function for the type
        /// </summary>
        /// <typeparam name="T">the type you want the getter to return</typeparam>
        /// <param name="info">the propertyInfo object with details about the property</param>
        /// <returns></returns>
        private Func<object, T> GetTypedGetter<T>(PropertyInfo info) 
        {
            // The object case is built for every property type. The exact-type test is what leaves
            // the typed fields null for all other properties.
            if (info.PropertyType == typeof(T) || typeof(T) == typeof(object))
            {
                ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
                // GetGetMethod(true) also finds non-public getters, but the property must have a
                // get accessor. For a static property the instance operand is null, so
                // Expression.Property reads the static value and the delegate ignores its
                // argument.
                UnaryExpression instanceOperand = info.GetGetMethod(true).IsStatic
                    ? null
                    : Expression.Convert(instance, info.ReflectedType);
                MemberExpression propertyGetterExpression = Expression.Property(instanceOperand, info);
                // Converting to the same type adds nothing in the typed case, while for T object
                // it boxes value types. The instance is cast to ReflectedType, so passing an
                // object of another type throws InvalidCastException.
                UnaryExpression lambdaBody = Expression.Convert(propertyGetterExpression, typeof(T));
                Expression<Func<object, T>> lambda = Expression.Lambda<Func<object, T>>(lambdaBody, instance);
                return lambda.Compile();
            }
            return null;

        }

    }
}
