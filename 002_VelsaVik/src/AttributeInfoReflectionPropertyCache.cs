using System.Collections.Generic;
using VelsaVik;
using VelsaVik.Reflection;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;
using System;

namespace VelsaVik
{


    /// <summary>
    /// Builds each type's ObjectInfo once and reuses it across instances and serializers.
    /// </summary>
    public class AttributeInfoReflectionPropertyCache : IReflectionPropertyCache
    {
        // keyed on the declared or CLR type
        static Dictionary<Type, ObjectInfo> objectInfoList = new Dictionary<Type, ObjectInfo>();

        public ObjectInfo GetCachedObjectInfo(object source, Type sourceType, ISimpleSerializer serializer, IBasicTypes basicTypes)
        {
            ObjectInfo objectInfo = null;

            // reuse the cached ObjectInfo for this type, otherwise create it and store it in the cache;
            // the lock keeps serializers on other threads out while the entry is looked up or added
            lock (objectInfoList)
            {
                if (objectInfoList.ContainsKey(sourceType))
                {
                    objectInfo = objectInfoList[sourceType];
                }
                else
                {
                    // The first caller's source, serializer and basicTypes are kept in the cached
                    // entry for later calls as well.
                    objectInfo = new AttributeInfoObjectInfo(sourceType, source, serializer, basicTypes);
                    objectInfoList.Add(sourceType, objectInfo);
                }
            }
            return objectInfo;
        }
    }
}
