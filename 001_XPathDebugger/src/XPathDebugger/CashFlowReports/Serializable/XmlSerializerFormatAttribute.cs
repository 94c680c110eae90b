/*
 * Empty marker attribute placed on CashFlowReport's serialized properties.
 */
using System;

namespace XPathDebugger.CashFlowReports.Serializable
{
    class XmlSerializerFormatAttribute : Attribute
    {
        public XmlSerializerFormatAttribute()
        {
        }
    }
}
