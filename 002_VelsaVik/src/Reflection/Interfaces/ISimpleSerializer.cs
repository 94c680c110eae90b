/*
 * Contract for a serializer that writes its text into a StringBuilder supplied by the caller.
 * Writing element starts, element ends and XML attributes are separate steps, and it also reports
 * the attribute types it handles.
 */
using System.Collections.Generic;
using System.Text;
using VelsaVik.Reflection;

namespace VelsaVik.Reflection.Interfaces
{
    public interface ISimpleSerializer
    {
        void Serialize(StringBuilder stringStream, object source);

        void WriteElementStart(StringBuilder stringStream, System.Type sourceType, ObjectInfo objectInfo);

        void WriteElementEnd(StringBuilder stringStream, System.Type sourceType, ObjectInfo objectInfo);
        void WriteXmlAttribute(StringBuilder stringStream, ReflectiveProperty infoEx, object value, string attributeName);

        List<System.Type> GetAttributeTypes();
    }
}
