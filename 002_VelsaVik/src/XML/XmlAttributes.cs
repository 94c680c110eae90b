/*
 * Keeps attributes twice: in the StringDictionary base for lookup by name, and in a private list
 * that preserves insertion order and the original case of names for reading by position.
 */
using System.Collections.Generic;

using System.Collections.Specialized;

namespace VelsaVik.XML
{
    public class XmlAttributes : StringDictionary
    {

        /// <summary>
        /// base.Add runs first, so a duplicate key throws before the list copy is added.
        /// StringDictionary compares keys case-insensitively. This order keeps both collections the
        /// same length.
        /// </summary>
        public override void Add(string key, string value)
        {
            base.Add(key, value);
            internalCopyAttributes.Add(new XmlAttribute() { Name = key, Value = value });
        }

        private List<XmlAttribute> internalCopyAttributes = new List<XmlAttribute>();

        public XmlAttribute this[int index]
        {
            get
            {
                return internalCopyAttributes[index];
            }
        }
	}
}
