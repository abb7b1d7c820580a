// Stand-in for the maker's obmeno.PaL library (CL_obmenoLine, CL_obmenoLines): a stored line, drawn as a 3D polyline
// on its layer in its own look (pen width, line type, colour), with its measured points (the vertices measured with the
// rover, numbered like points; each drawn as a small sphere of the line's colour at its place), and the line
// collection of the store. The description ends in an automatic part: the length of a line, the area of an area.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using obmeno.PaL.extensions;

namespace obmeno.PaL
{
    /// <summary>
    /// Linienzug (oder Fläche) mit Attributen
    /// </summary>
    public class CL_obmenoLine
    {
        public PolyLine3D Polyline { get; set; } = new PolyLine3D();
        public CL_obmenoLineAttributes Attributes { get; set; } = new CL_obmenoLineAttributes();
        /// <summary> Schlüssel der DGM-Einträge, zu denen die Linie gehört </summary>
        public List<int> KeysOfDedicatedDgms { get; set; } = new List<int>();
        /// <summary> Gemessene Stützpunkte (Nummer, Genauigkeit, Gerät) </summary>
        public List<CL_obmenoPoint> MeasuredPoints { get; set; } = new List<CL_obmenoPoint>();

        /// <summary> Radius der Kugel, die einen gemessenen Punkt zeigt [m] </summary>
        private const double m_dRadiusMesspunkt = 0.05;

        /// <summary>
        /// Zeichnet die Linie und ihre gemessenen Punkte (neu): zuvor gezeichnete Punkte werden ersetzt, eine schon
        /// gezeichnete Polylinie wird erneuert (ihr Handle bleibt); erneuert die Beschreibung
        /// </summary>
        internal void Draw(vdDocument _vdDocument)
        {
            UpdateLineDescription(_vdDocument);
            DrawAllMeasuredPoints(_vdDocument, string.Empty, string.Empty);
            vdPolyline vdPoly = (vdPolyline)_vdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdPolyline)) ?? new vdPolyline();
            _vdDocument.Model.Entities.RemoveItem(vdPoly);
            vdPoly.VertexList.Clear();
            foreach (Point3D clPunkt in Polyline)
                vdPoly.VertexList.Add(new Vertex(clPunkt.X, clPunkt.Y, clPunkt.Z));
            vdPoly.Flag = (Attributes.Closed || Attributes.IsArea) ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            vdPoly.LineType = Attributes.Symbol;
            vdPoly.PenColor.SystemColor = Color.FromArgb(Attributes.gtcColor.Argb);
            Attributes.VdrawHandle = CL_gtcVDRAW.Hinzufuegen(_vdDocument, vdPoly, Attributes.Layername, Attributes.Width);
        }

        /// <summary>
        /// Setzt die Höhe aller Stützpunkte und ihrer gemessenen Punkte
        /// </summary>
        public void Update_Z_Value(double _dZ)
        {
            foreach (Point3D clPunkt in Polyline.Concat(MeasuredPoints.Select(clPoint => clPoint.obmenoPoint)))
                clPunkt.Z = _dZ;
        }

        /// <summary> Verschiebt den Stützpunkt und seinen gemessenen Punkt </summary>
        public void UpdatePoint(Point3D _clPoint, int _nIndex)
        {
            Gemessen(_nIndex)?.obmenoPoint.Set(_clPoint);
            Polyline[_nIndex].Set(_clPoint);
        }

        /// <summary> Entfernt den Stützpunkt und seinen gemessenen Punkt (seine Nummer wird frei) </summary>
        public void RemovePoint(int _nIndex, vdDocument _vdDocument)
        {
            CL_obmenoPoint clGemessen = Gemessen(_nIndex);
            CL_gtcVDRAW.DeleteEntitiy(_vdDocument, clGemessen?.Attributes.VdrawHandle);
            MeasuredPoints.Remove(clGemessen);
            Polyline.RemoveAt(_nIndex);
            Draw(_vdDocument);
        }

        /// <summary> Der gemessene Punkt am Stützpunkt (gleiche Lage); null, wenn er nicht gemessen ist </summary>
        private CL_obmenoPoint Gemessen(int _nIndex)
        {
            return MeasuredPoints.LastOrDefault(clPoint => clPoint.obmenoPoint.Equals(Polyline[_nIndex]));
        }

        /// <summary>
        /// Kehrt die Richtung der Linie um
        /// </summary>
        public void Reverse(vdDocument _vdDocument)
        {
            Polyline.Reverse();
            Draw(_vdDocument);
        }

        public void ChangeToArea(vdDocument _vdDocument)
        {
            Attributes.IsArea = true;
            Draw(_vdDocument);
        }

        public void TurnOffArea(vdDocument _vdDocument)
        {
            Attributes.IsArea = false;
            Draw(_vdDocument);
        }

        /// <summary>
        /// Schließt den Linienzug (Schlussstrecke) oder öffnet ihn
        /// </summary>
        public void LineClose(vdDocument _vdDocument, bool _bClose)
        {
            Attributes.Closed = Polyline.Closed = _bClose;
            Draw(_vdDocument);
        }

        /// <summary>
        /// Erneuert den automatischen Teil der Beschreibung: "[L = 12.345 m]" (Länge, 3D, mit Schlussstrecke) oder bei
        /// einer Fläche "[A = 12.34 m²]" (Fläche in der Lage); der Text davor bleibt
        /// </summary>
        public void UpdateLineDescription(vdDocument _vdDocument)
        {
            double dLaenge = 0.0, dFlaeche = 0.0;
            bool bGeschlossen = Attributes.Closed || Attributes.IsArea;
            for (int i = 0; i < Polyline.Count; i++)
            {
                if (i == Polyline.Count - 1 && !bGeschlossen)
                    break;
                Point3D clA = Polyline[i], clB = Polyline[(i + 1) % Polyline.Count];
                dLaenge += clA.Distance3D(clB);
                dFlaeche += clA.X * clB.Y - clB.X * clA.Y;
            }
            string csAuto = Attributes.IsArea ? string.Format(CultureInfo.InvariantCulture, "[A = {0:F2} m²]", System.Math.Abs(dFlaeche) / 2.0)
                                              : string.Format(CultureInfo.InvariantCulture, "[L = {0:F3} m]", dLaenge);
            string csText = Regex.Replace(Attributes.Description ?? string.Empty, @"\s*\[[LA] = [^\]]*\]$", string.Empty);
            Attributes.Description = csText.Length == 0 ? csAuto : csText + " " + csAuto;
        }

        /// <summary>
        /// Zeichnet die gemessenen Punkte der Linie (neu)
        /// </summary>
        public void DrawAllMeasuredPoints(vdDocument _vdDocument, string _csApplication, string _csSection)
        {
            foreach (CL_obmenoPoint clPoint in MeasuredPoints)
            {
                CL_gtcVDRAW.DeleteEntitiy(_vdDocument, clPoint.Attributes.VdrawHandle);
                clPoint.Attributes.VdrawHandle = CL_gtcVDRAW.CreateSphere(_vdDocument, clPoint.obmenoPoint, m_dRadiusMesspunkt, Attributes.Layername, Color.FromArgb(Attributes.gtcColor.Argb), null);
            }
        }

        /// <summary>
        /// Löscht die Kugeln der gemessenen Punkte aus dem Dokument
        /// </summary>
        internal void DropAllMeasuredPoints(vdDocument _vdDocument)
        {
            foreach (CL_obmenoPoint clPoint in MeasuredPoints)
            {
                CL_gtcVDRAW.DeleteEntitiy(_vdDocument, clPoint.Attributes.VdrawHandle);
                clPoint.Attributes.VdrawHandle = null;
            }
        }
    }

    /// <summary>
    /// Linien (Schlüssel: laufende Nummer)
    /// </summary>
    public class CL_obmenoLines
    {
        public SerializableDictionary<int, CL_obmenoLine> LineEntries { get; set; } = new SerializableDictionary<int, CL_obmenoLine>();

        internal void Add(CL_obmenoLine _clLine)
        {
            LineEntries.Add(LineEntries.NextKey(), _clLine);
        }

        /// <summary>
        /// Nimmt die Linie heraus und löscht ihre Polylinie und ihre gemessenen Punkte
        /// </summary>
        public void Remove(CL_obmenoLine _clLine, vdDocument _vdDocument)
        {
            _clLine.DropAllMeasuredPoints(_vdDocument);
            CL_gtcVDRAW.DeleteEntitiy(_vdDocument, _clLine.Attributes.VdrawHandle);
            LineEntries.Remove(LineEntries.First(Eintrag => Eintrag.Value == _clLine).Key);
        }

        /// <summary>
        /// Löscht die Einfügungen der gemessenen Punkte aller Linien (vor dem DXF-Export)
        /// </summary>
        public void DropAllMeasuredPoints(vdDocument _vdDocument)
        {
            foreach (CL_obmenoLine clLine in LineEntries.Values)
                clLine.DropAllMeasuredPoints(_vdDocument);
        }

        /// <summary>
        /// Zeichnet die gemessenen Punkte aller Linien
        /// </summary>
        public void DrawAllMeasuredPoints(vdDocument _vdDocument, string _csApplication, string _csSection)
        {
            foreach (CL_obmenoLine clLine in LineEntries.Values)
                clLine.DrawAllMeasuredPoints(_vdDocument, _csApplication, _csSection);
        }
    }
}
