// Stand-in for the maker's obmeno.PaL library: the attributes of stored points, lines and DGM entries, and the
// handle of the entity that shows the item in the document (set when it is drawn, not stored).
using System.Xml.Serialization;
using MiviTro.Professional.vdObjects;

namespace obmeno.PaL
{
    /// <summary>
    /// Attribute, die Punkte, Linien und DGM-Einträge gemeinsam haben
    /// </summary>
    public class CL_PaL_BaseAttributes
    {
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Layername { get; set; } = string.Empty;
        /// <summary> Anhang (Datei im Medienordner des Gewerks) </summary>
        public string Attachment { get; set; } = string.Empty;
        /// <summary> Gerät der Messung (Rover, Stabhöhe, APC) </summary>
        public string DeviceInfo { get; set; } = string.Empty;
        /// <summary> Genauigkeit der Messung </summary>
        public string Precision { get; set; } = string.Empty;

        /// <summary> Handle des Objekts, das den Eintrag im Dokument zeigt </summary>
        [XmlIgnore]
        public vdHandle VdrawHandle { get; set; }

        public void Update(string _csCode, string _csDescription, string _csLayername)
        {
            Code = _csCode;
            Description = _csDescription;
            Layername = _csLayername;
        }

        public void UpdateAttachment(string _csAttachment)
        {
            Attachment = _csAttachment;
        }
    }

    /// <summary>
    /// Attribute eines Punktes
    /// </summary>
    public class CL_obmenoPointAttributes : CL_PaL_BaseAttributes
    {
        public string PointNo { get; set; } = string.Empty;
        /// <summary> Name des Punktsymbols (Schlüssel in CL_obmenoPointSymbols) </summary>
        public string Symbol { get; set; } = string.Empty;

        public void UpdatePointNo(string _csPointNo)
        {
            PointNo = _csPointNo;
        }
    }

    /// <summary>
    /// Attribute einer Linie: Aussehen (Stiftbreite, Linienart, Farbe), Fläche, geschlossen
    /// </summary>
    public class CL_obmenoLineAttributes : CL_PaL_BaseAttributes
    {
        public double Width { get; set; }
        /// <summary> Linienart </summary>
        public string Symbol { get; set; } = "CONTINUOUS";
        public CL_PaL_Color gtcColor { get; set; } = new CL_PaL_Color();
        public bool IsArea { get; set; }
        public bool Closed { get; set; }
    }

    /// <summary>
    /// Farbe als ARGB-Wert
    /// </summary>
    public class CL_PaL_Color
    {
        public int Argb { get; set; } = System.Drawing.Color.Black.ToArgb();
    }
}
