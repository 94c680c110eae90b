/*
 * Contract for supplying a list of types, which is passed along with the serializer when an
 * ObjectInfo is built.
 */
using System;
using System.Collections.Generic;

namespace VelsaVik.Serialization.Interfaces
{
    public interface IBasicTypes
    {
        List<Type> GetBasicTypes();
    }
}
