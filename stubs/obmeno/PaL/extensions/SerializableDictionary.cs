// Stand-in for the maker's obmeno.PaL library (obmeno.PaL.extensions): a dictionary that XmlSerializer can write and
// read (entries as <item><key>..</key><value>..</value></item>), and the next free key of an int-keyed dictionary.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace obmeno.PaL.extensions
{
    /// <summary>
    /// Dictionary mit XML-Serialisierung
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private static readonly XmlSerializer m_clKeySerializer = new XmlSerializer(typeof(TKey));
        private static readonly XmlSerializer m_clValueSerializer = new XmlSerializer(typeof(TValue));

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader _clReader)
        {
            bool bLeer = _clReader.IsEmptyElement;
            _clReader.ReadStartElement();
            if (bLeer)
                return;
            while (_clReader.MoveToContent() == XmlNodeType.Element)
            {
                _clReader.ReadStartElement("item");
                _clReader.ReadStartElement("key");
                TKey Key = (TKey)m_clKeySerializer.Deserialize(_clReader);
                _clReader.ReadEndElement();
                _clReader.ReadStartElement("value");
                TValue Value = (TValue)m_clValueSerializer.Deserialize(_clReader);
                _clReader.ReadEndElement();
                _clReader.ReadEndElement();
                Add(Key, Value);
            }
            _clReader.ReadEndElement();
        }

        public void WriteXml(XmlWriter _clWriter)
        {
            foreach (KeyValuePair<TKey, TValue> Eintrag in this)
            {
                _clWriter.WriteStartElement("item");
                _clWriter.WriteStartElement("key");
                m_clKeySerializer.Serialize(_clWriter, Eintrag.Key);
                _clWriter.WriteEndElement();
                _clWriter.WriteStartElement("value");
                m_clValueSerializer.Serialize(_clWriter, Eintrag.Value);
                _clWriter.WriteEndElement();
                _clWriter.WriteEndElement();
            }
        }
    }

    public static class CL_PaL_Extensions
    {
        /// <summary>
        /// Nächster freier Schlüssel (größter + 1, bei leerem Dictionary 0)
        /// </summary>
        public static int NextKey<TValue>(this Dictionary<int, TValue> _clDictionary)
        {
            return _clDictionary.Count == 0 ? 0 : _clDictionary.Keys.Max() + 1;
        }
    }
}
