using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace garvito.ngp.Common.Config
{
    /// <summary>A sequence field of a BoostConfig: &lt;count&gt;n&lt;/count&gt;&lt;item_version&gt;0&lt;/item_version&gt; and n &lt;item&gt; elements.</summary>
    public class BoostVector<T> : IXmlSerializable
    {
        private T[] _data;

        public BoostVector()
        {
            _data = new T[0];
        }

        public BoostVector(params T[] data)
        {
            _data = data ?? new T[0];
        }

        public T[] Data
        {
            get { return _data; }
            set { _data = value ?? new T[0]; }
        }

        public int Count
        {
            get { return _data.Length; }
        }

        /// <summary>The archive's &lt;count&gt;: the number of items; setting it resizes Data, new items taking their default.</summary>
        public int count
        {
            get { return _data.Length; }
            set { Array.Resize(ref _data, value); }
        }

        /// <summary>The archive's &lt;item_version&gt;, the class version of the items (first entry).</summary>
        public string[] version = new string[] { "0" };

        public void Add(T item)
        {
            T[] data = new T[_data.Length + 1];
            _data.CopyTo(data, 0);
            data[_data.Length] = item;
            _data = data;
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            List<T> data = new List<T>();
            foreach (XmlElement item in BoostArchiveItems.ReadItems(reader))
            {
                data.Add((T)BoostArchiveItems.ReadValue(item, typeof(T)));
            }
            _data = data.ToArray();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            BoostArchiveItems.WriteHeader(writer, _data.Length, version[0]);
            foreach (T item in _data)
            {
                BoostArchiveItems.WriteValue(writer, "item", typeof(T), item);
            }
        }
    }
}
