/*
 * A plain list of elements, used both for child nodes and for flattened results.
 */
using System.Collections.Generic;

namespace VelsaVik.XML
{
    public class XmlElements : List<XmlElement>
    {

    }
}
