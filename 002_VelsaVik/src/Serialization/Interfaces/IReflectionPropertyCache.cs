/*
 * Contract for obtaining an ObjectInfo for a type. AttributeInfoReflectionPropertyCache keeps one
 * instance per type in a shared static dictionary.
 */
using System;
using VelsaVik.Reflection;
using VelsaVik.Reflection.Interfaces;
using VelsaVik.Serialization.Interfaces;

namespace VelsaVik.Serialization.Interfaces
{
    public interface IReflectionPropertyCache
    {
        ObjectInfo GetCachedObjectInfo(object source, Type sourceType, ISimpleSerializer serializer, IBasicTypes basicTypes);
    }
}
