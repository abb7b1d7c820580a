// Stand-in for the maker's obmeno.PaL library (CL_obmenoLine, CL_obmenoLines): a stored line, drawn as a 3D polyline
// on its layer in its own look (pen width, line type, colour), and the line collection of the store.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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

        /// <summary>
        /// Zeichnet die Linie (neu): eine zuvor gezeichnete Polylinie wird ersetzt
        /// </summary>
        internal void Draw(vdDocument _vdDocument)
        {
            CL_gtcVDRAW.DeleteEntitiy(_vdDocument, Attributes.VdrawHandle);
            vdPolyline vdPoly = new vdPolyline();
            foreach (Point3D clPunkt in Polyline)
                vdPoly.VertexList.Add(new Vertex(clPunkt.X, clPunkt.Y, clPunkt.Z));
            vdPoly.Flag = (Attributes.Closed || Attributes.IsArea) ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            vdPoly.LineType = Attributes.Symbol;
            vdPoly.PenColor.SystemColor = Color.FromArgb(Attributes.gtcColor.Argb);
            Attributes.VdrawHandle = CL_gtcVDRAW.Hinzufuegen(_vdDocument, vdPoly, Attributes.Layername, Attributes.Width);
        }

        /// <summary>
        /// Setzt die Höhe aller Stützpunkte
        /// </summary>
        public void Update_Z_Value(double _dZ)
        {
            foreach (Point3D clPunkt in Polyline)
                clPunkt.Z = _dZ;
        }

        public void UpdatePoint(Point3D _clPoint, int _nIndex)
        {
            Polyline[_nIndex].Set(_clPoint);
        }

        public void RemovePoint(int _nIndex, vdDocument _vdDocument)
        {
            Polyline.RemoveAt(_nIndex);
            Draw(_vdDocument);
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
        /// Erneuert den automatischen Teil der Beschreibung
        /// </summary>
        public void UpdateLineDescription(vdDocument _vdDocument)
        {
            throw new NotImplementedException("issue 9: description of a measured line");
        }

        /// <summary>
        /// Zeichnet die gemessenen Punkte der Linie
        /// </summary>
        public void DrawAllMeasuredPoints(vdDocument _vdDocument, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 9: measured points of a line");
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
        /// Nimmt die Linie heraus und löscht ihre Polylinie
        /// </summary>
        public void Remove(CL_obmenoLine _clLine, vdDocument _vdDocument)
        {
            CL_gtcVDRAW.DeleteEntitiy(_vdDocument, _clLine.Attributes.VdrawHandle);
            LineEntries.Remove(LineEntries.First(Eintrag => Eintrag.Value == _clLine).Key);
        }

        /// <summary>
        /// Löscht die Einfügungen der gemessenen Punkte aller Linien (vor dem DXF-Export)
        /// </summary>
        public void DropAllMeasuredPoints(vdDocument _vdDocument)
        {
            throw new NotImplementedException("issue 9: measured points of a line");
        }

        /// <summary>
        /// Zeichnet die gemessenen Punkte aller Linien
        /// </summary>
        public void DrawAllMeasuredPoints(vdDocument _vdDocument, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 9: measured points of a line");
        }
    }
}
