using System;
using System.IO;
using System.Linq;

namespace BrilaZa
{
    /// <summary>
    /// Eine Baustelle: Ordner unter DefaultPath mit Festpunktdatei, Lokalisierung und den Gewerken
    /// </summary>
    public class CL_Baustelle
    {
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Stored folder. BaustellenPath is derived from Name and can differ from it.
        /// </summary>
        public string Path { get; set; } = string.Empty;
        /// <summary> Dateiname der Festpunkte (*.koo) im Baustellenordner </summary>
        public string Festpunkte { get; set; } = string.Empty;
        /// <summary> Dateiname der Lokalisierung (*.loc, *.utm, *.loc_trans) im Baustellenordner </summary>
        public string Lokalisierung { get; set; } = string.Empty;
        public DateTime Created { get; set; }

        /// <summary> Ordner aller Baustellen </summary>
        public string DefaultPath => System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_csPilotData, "Baustelle");
        public string BaustellenPath => System.IO.Path.Combine(DefaultPath, Name);
        public string Default_CheckPoints => "CheckPoints.xml";

        /// <summary>
        /// Shallow copy. All members are strings or DateTime, so clone and original share no
        /// mutable state.
        /// </summary>
        public CL_Baustelle Clone() { return (CL_Baustelle)MemberwiseClone(); }

        public void Copy(CL_Baustelle clBaustelle)
        {
            Name = clBaustelle.Name;
            Path = clBaustelle.Path;
            Festpunkte = clBaustelle.Festpunkte;
            Lokalisierung = clBaustelle.Lokalisierung;
            Created = clBaustelle.Created;
        }

        /// <summary>
        /// Resets every field to its default: empty strings and default DateTime.
        /// </summary>
        public void Clear() { Copy(new CL_Baustelle()); }

        /// <summary> Sucht die Festpunkt- und Lokalisierungsdatei im Baustellenordner </summary>
        public void GetFilenamesFromDirectory(string csDirectory)
        {
            Festpunkte = FirstFile(csDirectory, ".koo");
            Lokalisierung = FirstFile(csDirectory, ".loc", ".utm", ".loc_trans");
        }

        /// <summary> Name der ersten Datei im Ordner mit einer der Endungen, sonst leer </summary>
        internal static string FirstFile(string csDirectory, params string[] csExtensions)
        {
            // A missing folder gives an empty name instead of an exception.
            if (!Directory.Exists(csDirectory))
                return string.Empty;
            // Extensions are compared in lower case, so "PUNKTE.KOO" matches. With several
            // matches, the first one Directory.GetFiles returns wins.
            return Directory.GetFiles(csDirectory).Select(System.IO.Path.GetFileName)
                .FirstOrDefault(f => csExtensions.Contains(System.IO.Path.GetExtension(f).ToLowerInvariant())) ?? string.Empty;
        }
    }
}
