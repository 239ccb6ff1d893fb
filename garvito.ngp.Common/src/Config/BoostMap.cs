using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace garvito.ngp.Common.Config
{
    /// <summary>
    /// A map field of a BoostConfig: &lt;count&gt;, &lt;item_version&gt; and one
    /// &lt;item&gt;&lt;first&gt;key&lt;/first&gt;&lt;second&gt;value&lt;/second&gt;&lt;/item&gt; per entry.
    /// </summary>
    public class BoostMap<TKey, TValue> : IXmlSerializable
    {
        private Dictionary<TKey, TValue> _data = new Dictionary<TKey, TValue>();

        public Dictionary<TKey, TValue> Data
        {
            get { return _data; }
            set { _data = value ?? new Dictionary<TKey, TValue>(); }
        }

        public int Count
        {
            get { return _data.Count; }
        }

        public ICollection<TKey> Keys
        {
            get { return _data.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _data.Values; }
        }

        public TValue this[TKey key]
        {
            get { return _data[key]; }
            set { _data[key] = value; }
        }

        public void Add(TKey key, TValue value)
        {
            _data.Add(key, value);
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            Dictionary<TKey, TValue> data = new Dictionary<TKey, TValue>();
            foreach (XmlElement item in BoostArchiveItems.ReadItems(reader))
            {
                data[(TKey)BoostArchiveItems.ReadValue(BoostArchiveItems.Child(item, "first"), typeof(TKey))] =
                    (TValue)BoostArchiveItems.ReadValue(BoostArchiveItems.Child(item, "second"), typeof(TValue));
            }
            _data = data;
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            BoostArchiveItems.WriteHeader(writer, _data.Count);
            foreach (KeyValuePair<TKey, TValue> entry in _data)
            {
                writer.WriteStartElement("item");
                BoostArchiveItems.WriteValue(writer, "first", typeof(TKey), entry.Key);
                BoostArchiveItems.WriteValue(writer, "second", typeof(TValue), entry.Value);
                writer.WriteEndElement();
            }
        }
    }
}
