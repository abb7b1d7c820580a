// Stand-in for the maker's obmeno library (CL_obmenoCheckPoints): the check points of a Baustelle, stored as
// CheckPoints.xml in the Baustelle folder. Holds the members the program calls.
namespace obmeno
{
    public class CL_obmenoCheckPoints
    {
        /// <summary> Pfad der Datei, aus der gelesen und in die gespeichert wird </summary>
        public string FullFileName { get; set; } = string.Empty;

        /// <summary> Der übrige Inhalt der Datei, unverändert weitergegeben </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public System.Xml.XmlElement[] Inhalt { get; set; }
    }
}
