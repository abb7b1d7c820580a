// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointsAndLines): the points and lines of a Gewerk, stored as
// PointsAndLines.xml in the Gewerk folder. Holds the members the program calls.
namespace obmeno.PaL
{
    public class CL_obmenoPointsAndLines
    {
        /// <summary> Pfad der Datei, aus der gelesen und in die gespeichert wird </summary>
        public string FullFileName { get; set; } = string.Empty;

        /// <summary> Der übrige Inhalt der Datei, unverändert weitergegeben </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public System.Xml.XmlElement[] Inhalt { get; set; }
    }
}
