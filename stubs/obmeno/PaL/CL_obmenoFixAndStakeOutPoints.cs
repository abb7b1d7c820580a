// Stand-in for the maker's obmeno.PaL library (CL_obmenoFixAndStakeOutPoints): fixed and stake-out points of a
// Baustelle. The fixed-point file (*.koo) holds one point a line: number, east, north, height, separated by blanks.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace obmeno.PaL
{
    public class CL_obmenoFixAndStakeOutPoints
    {
        /// <summary> csStartupPath: Programmordner </summary>
        public CL_obmenoFixAndStakeOutPoints(string csStartupPath)
        {
        }

        /// <summary>
        /// Schreibt eine Punktdatei (CSV mit ; , oder Tab, oder KOO mit Leerzeichen: Nummer, Ost, Nord[, Höhe]) als KOO-Datei.
        /// Zeilen ohne Koordinaten (z.B. Überschriften) werden übergangen.
        /// </summary>
        public void ConvertCsvtoKoo(string csSource, string csKooFile)
        {
            List<string> liKoo = new List<string>();
            foreach (string csLine in File.ReadAllLines(csSource))
            {
                string[] csParts = csLine.Split(new[] { ';', ',', '\t', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (csParts.Length < 3 || !double.TryParse(csParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double dOst)
                    || !double.TryParse(csParts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double dNord))
                    continue;
                double dHoehe = 0.0;
                if (csParts.Length > 3)
                    double.TryParse(csParts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dHoehe);
                liKoo.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:F3} {2:F3} {3:F3}", csParts[0], dOst, dNord, dHoehe));
            }
            File.WriteAllLines(csKooFile, liKoo);
        }
    }
}
