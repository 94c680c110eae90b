/*
 * Names a list of XmlElement objects, one per parsed element.
 */
using System.Collections.Generic;

namespace XPathDebugger
{
    public class XmlElements : List<XmlElement>
    {
    }
}
