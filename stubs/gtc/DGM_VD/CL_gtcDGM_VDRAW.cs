// Stand-in for the maker's gtc library (gtc.DGM_VD; newer name aldenor.DGM_VD.CL_aldenorDGM_VDRAW): a terrain model
// (DGM, triangle net) in a MiviTro document.
// File form of the stand-in (text, invariant culture, one entry a line, blank lines ignored):
//   P <x> <y> <z>      a point of the model; points are numbered from 0 in file order
//   D <i> <j> <k>      a triangle given by the numbers of its three points
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using gtc.DGM;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;

namespace gtc.DGM_VD
{
    /// <summary>
    /// Digitales Geländemodell (Dreiecksnetz) mit Darstellung im Dokument
    /// </summary>
    public class CL_gtcDGM_VDRAW
    {
        private CL_gtcDGM_App m_clApp;
        private vdDocument m_vdDocument;
        private List<Point3D> m_clPunkte = new List<Point3D>();
        private List<int[]> m_nDreiecke = new List<int[]>();

        public CL_gtcDGM_VDRAW(CL_gtcDGM_App _clApp, vdDocument _vdDocument)
        {
            m_clApp = _clApp;
            m_vdDocument = _vdDocument;
        }

        /// <summary>
        /// Lädt das ganze DGM (Punkte und Dreiecke) aus der Datei
        /// </summary>
        /// <param name="_csFilePath">Pfad der DGM-Datei</param>
        /// <param name="_bAnzeige">wird vom Stand-in nicht ausgewertet</param>
        /// <returns>true, wenn die Datei gelesen wurde</returns>
        public bool LoadKomplett(string _csFilePath, bool _bAnzeige = false)
        {
            m_clPunkte.Clear();
            m_nDreiecke.Clear();
            if (!File.Exists(_csFilePath))
                return false;
            foreach (string csZeile in File.ReadAllLines(_csFilePath))
            {
                string[] csTeile = csZeile.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (csTeile.Length == 0)
                    continue;
                if (csTeile.Length != 4)
                    throw new FormatException("DGM-Datei: ungültige Zeile '" + csZeile + "'");
                if (csTeile[0] == "P")
                    m_clPunkte.Add(new Point3D(Zahl(csTeile[1]), Zahl(csTeile[2]), Zahl(csTeile[3])));
                else if (csTeile[0] == "D")
                    m_nDreiecke.Add(new[] { int.Parse(csTeile[1], CultureInfo.InvariantCulture), int.Parse(csTeile[2], CultureInfo.InvariantCulture), int.Parse(csTeile[3], CultureInfo.InvariantCulture) });
                else
                    throw new FormatException("DGM-Datei: ungültige Zeile '" + csZeile + "'");
            }
            return true;
        }

        private static double Zahl(string _csWert)
        {
            return double.Parse(_csWert, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Interpoliert die Geländehöhe an der Lage (XY) des Punktes und schreibt sie in dessen Z
        /// </summary>
        /// <param name="_clPunkt">Punkt; Z wird mit der Geländehöhe überschrieben</param>
        /// <param name="_nDreieck">Dreieck, in dem zuerst gesucht wird (-1 = keines); zurück: das gefundene Dreieck</param>
        /// <returns>false, wenn der Punkt außerhalb des DGM liegt (Z bleibt dann unverändert)</returns>
        public bool InterpolPktHoehe(Point3D _clPunkt, ref int _nDreieck)
        {
            for (int n = -1; n < m_nDreiecke.Count; n++)
            {
                int i = (n == -1) ? _nDreieck : n;
                if (i < 0 || i >= m_nDreiecke.Count)
                    continue;
                Point3D clA = m_clPunkte[m_nDreiecke[i][0]], clB = m_clPunkte[m_nDreiecke[i][1]], clC = m_clPunkte[m_nDreiecke[i][2]];
                double dDet = (clB.Y - clC.Y) * (clA.X - clC.X) + (clC.X - clB.X) * (clA.Y - clC.Y);
                if (dDet == 0.0)
                    continue;
                double dWa = ((clB.Y - clC.Y) * (_clPunkt.X - clC.X) + (clC.X - clB.X) * (_clPunkt.Y - clC.Y)) / dDet;
                double dWb = ((clC.Y - clA.Y) * (_clPunkt.X - clC.X) + (clA.X - clC.X) * (_clPunkt.Y - clC.Y)) / dDet;
                double dWc = 1.0 - dWa - dWb;
                if (dWa < -1e-9 || dWb < -1e-9 || dWc < -1e-9)
                    continue;
                _clPunkt.Z = dWa * clA.Z + dWb * clB.Z + dWc * clC.Z;
                _nDreieck = i;
                return true;
            }
            _nDreieck = -1;
            return false;
        }

        /// <summary>
        /// Zeichnet das DGM als Flächennetz auf den Layer
        /// </summary>
        /// <param name="_Farbe">Farbe des Netzes</param>
        /// <param name="_nAlpha">Deckkraft 0..255</param>
        /// <param name="_csLayer">Layer (wird bei Bedarf angelegt)</param>
        public void DrawAsPNetz(Color _Farbe, int _nAlpha, string _csLayer)
        {
            vdPolyface vdNetz = new vdPolyface();
            foreach (Point3D clPunkt in m_clPunkte)
                vdNetz.VertexList.Add(new gPoint(clPunkt.X, clPunkt.Y, clPunkt.Z));
            foreach (int[] nDreieck in m_nDreiecke)
                vdNetz.FaceList.AddRange(nDreieck);
            vdNetz.PenColor.SystemColor = _Farbe;
            vdNetz.PenColor.AlphaBlending = _nAlpha;
            CL_gtcVDRAW.Hinzufuegen(m_vdDocument, vdNetz, _csLayer, 0.0);
        }
    }
}
