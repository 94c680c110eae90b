/*
 * Caches one ObjectInfo per type in a process-wide dictionary. Serialization and deserialization
 * therefore reflect over a type only once. One overload builds entries with the serializer, which
 * orders properties by basic type. The other builds them without a serializer. Each instance
 * refuses the plain overload after it has used the serializer overload.
 */
using System;
using System.Collections.Generic;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;
using VelsaVik.Reflection;
namespace VelsaVik.Serialization
{
    public class ReflectionPropertyCache : IReflectionPropertyCache
    {
        /// <summary>
        /// An instance flag: it guards only calls on this instance, while the dictionary is shared.
        /// </summary>
        private bool isUsingSerializer = false;
        /// <summary>
        /// This dictionary is static, so every cache instance shares entries by type, whichever
        /// overload built them. Both overloads lock it while they look up or add an entry.
        /// </summary>
        private static Dictionary<Type, ObjectInfo> objectInfoList = new Dictionary<Type, ObjectInfo>();

        public ObjectInfo GetCachedObjectInfo(object source, Type sourceType, ISimpleSerializer serializer, IBasicTypes basicTypes)
        {
            // Set before the lookup, so any later plain call on this instance throws, even if this
            // call found an existing entry.
            isUsingSerializer = true;
            ObjectInfo returnValue = null;
            lock (objectInfoList)
            {
                // The key check uses source.GetType(), but the read and add use sourceType, so
                // callers must pass the same type in both. Serialize and Deserialize both do.
                if (objectInfoList.ContainsKey(source.GetType()))
                {
                    returnValue = objectInfoList[sourceType];
                }
                else
                {
                    returnValue = new ObjectInfo(sourceType, source, serializer, basicTypes);
                    objectInfoList.Add(sourceType, returnValue);
                }
            }
            return returnValue;
        }

        public ObjectInfo GetCachedObjectInfo(object source, Type sourceType)
        {
            if (isUsingSerializer)
            {
                throw new InvalidOperationException("You can not Initialize the Cache with dependancies to serialization and without dependancies or reflection info will not initialized correctly for serialization.");
            }
            ObjectInfo returnValue = null;
            lock (objectInfoList)
            {
                // As in the serializer overload, the runtime type of source and sourceType must be
                // the same type.
                if (objectInfoList.ContainsKey(source.GetType()))
                {
                    returnValue = objectInfoList[sourceType];
                }
                else
                {
                    returnValue = new ObjectInfo(source, sourceType);
                    objectInfoList.Add(sourceType, returnValue);
                }
            }
            return returnValue;
        }
    }
}
