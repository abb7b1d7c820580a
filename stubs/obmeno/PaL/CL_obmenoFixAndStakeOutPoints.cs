// Stand-in for the maker's obmeno.PaL library (CL_obmenoFixAndStakeOutPoints): fixed and stake-out points of a
// Baustelle. The fixed-point file (*.koo) holds one point a line: number, east, north, height, separated by blanks.
// Fixed points have the code and symbol "Reference", stake-out points "StakeOut".
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using gtc.GEO;
using MiviTro.Professional.vdObjects;

namespace obmeno.PaL
{
    /// <summary>
    /// Kennung eines gezeichneten Punktes; der Name ist der des Punktsymbols
    /// </summary>
    public enum eOBMENO_XDataID
    {
        Temp
    }

    public class CL_obmenoFixAndStakeOutPoints
    {
        private CL_obmenoPointSymbols m_clSymbols;

        /// <summary> csStartupPath: Programmordner </summary>
        public CL_obmenoFixAndStakeOutPoints(string csStartupPath)
        {
        }

        public CL_obmenoPoints FixPoints { get; } = new CL_obmenoPoints();
        public CL_obmenoPoints StakeOutPoints { get; } = new CL_obmenoPoints();

        /// <summary>
        /// Liest die Festpunkte aus der KOO-Datei
        /// </summary>
        public void LoadKoo(string _csKooFile)
        {
            foreach (string csLine in File.ReadAllLines(_csKooFile))
                if (Lesen(csLine, out string csNummer, out Point3D clPunkt))
                    FixPoints.Add(new CL_obmenoPoint(clPunkt) { Attributes = { PointNo = csNummer, Code = "Reference", Symbol = "Reference" } });
        }

        /// <summary>
        /// Zeichnet die Fest- und Absteckpunkte mit ihren Symbolen
        /// </summary>
        public void Draw(vdDocument _vdDocument, CL_obmenoPointSymbols _clSymbols)
        {
            m_clSymbols = _clSymbols;
            foreach (CL_obmenoPoints clPoints in new[] { FixPoints, StakeOutPoints })
                foreach (CL_obmenoPoint clPoint in clPoints.PointEntries.Values)
                    clPoint.Draw(_vdDocument, _clSymbols.GetItem_Symbol(clPoint.Attributes.Symbol));
        }

        /// <summary>
        /// Zeichnet einen Punkt mit dem Symbol der Kennung (die Symbole aus Draw(vdDocument, CL_obmenoPointSymbols))
        /// und setzt seinen VdrawHandle
        /// </summary>
        public void Draw(vdDocument _vdDocument, CL_obmenoPoint _clPoint, eOBMENO_XDataID _eID, string _csProgramm)
        {
            _clPoint.Draw(_vdDocument, m_clSymbols.GetItem_Symbol(_eID.ToString()));
        }

        /// <summary>
        /// Schreibt eine Punktdatei (CSV mit ; , oder Tab, oder KOO mit Leerzeichen: Nummer, Ost, Nord[, Höhe]) als KOO-Datei.
        /// Zeilen ohne Koordinaten (z.B. Überschriften) werden übergangen.
        /// </summary>
        public void ConvertCsvtoKoo(string csSource, string csKooFile)
        {
            List<string> liKoo = new List<string>();
            foreach (string csLine in File.ReadAllLines(csSource))
                if (Lesen(csLine, out string csNummer, out Point3D clPunkt))
                    liKoo.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:F3} {2:F3} {3:F3}", csNummer, clPunkt.X, clPunkt.Y, clPunkt.Z));
            File.WriteAllLines(csKooFile, liKoo);
        }

        /// <summary>
        /// Liest eine Zeile: Nummer, Ost, Nord[, Höhe] (getrennt durch ; , Tab oder Leerzeichen)
        /// </summary>
        /// <returns>false bei einer Zeile ohne Koordinaten</returns>
        private static bool Lesen(string _csLine, out string _csNummer, out Point3D _clPunkt)
        {
            string[] csParts = _csLine.Split(new[] { ';', ',', '\t', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            _csNummer = csParts.Length > 0 ? csParts[0] : string.Empty;
            _clPunkt = null;
            if (csParts.Length < 3 || !double.TryParse(csParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double dOst)
                || !double.TryParse(csParts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double dNord))
                return false;
            double dHoehe = 0.0;
            if (csParts.Length > 3)
                double.TryParse(csParts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dHoehe);
            _clPunkt = new Point3D(dOst, dNord, dHoehe);
            return true;
        }
    }
}
