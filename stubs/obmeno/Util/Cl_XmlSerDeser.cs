// Stand-in for the maker's obmeno.Util library (Cl_XmlSerDeser): XmlSerializer wrapper for one type.
using System.IO;
using System.Xml.Serialization;

namespace obmeno.Util
{
    /// <summary> Liest und schreibt Objekte vom Typ T als XML-Datei </summary>
    public static class Cl_XmlSerDeser<T>
    {
        private static readonly XmlSerializer m_clSerializer = new XmlSerializer(typeof(T));

        public static T DeserializeXMLFile(string csPath)
        {
            using (FileStream clStream = File.OpenRead(csPath))
            {
                return (T)m_clSerializer.Deserialize(clStream);
            }
        }

        public static void SerializeXmlFile(string csPath, T clObject)
        {
            using (FileStream clStream = File.Create(csPath))
            {
                m_clSerializer.Serialize(clStream, clObject);
            }
        }
    }
}
