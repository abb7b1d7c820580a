// Stand-in for the maker's obmeno.PaL library (CL_obmenoPoint, CL_obmenoPoints): a stored point, drawn as an insert of
// its symbol's block, and the point collection of the store.
using System.Collections.Generic;
using System.Linq;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using obmeno.PaL.extensions;

namespace obmeno.PaL
{
    /// <summary>
    /// Punkt mit Attributen
    /// </summary>
    public class CL_obmenoPoint
    {
        public CL_obmenoPoint()
        {
        }

        /// <param name="_clPoint">Lage und Höhe (wird kopiert)</param>
        public CL_obmenoPoint(Point3D _clPoint)
        {
            obmenoPoint = new Point3D(_clPoint);
        }

        public Point3D obmenoPoint { get; set; } = new Point3D();
        public CL_obmenoPointAttributes Attributes { get; set; } = new CL_obmenoPointAttributes();
        /// <summary> Schlüssel der DGM-Einträge, zu denen der Punkt gehört </summary>
        public List<int> KeysOfDedicatedDgms { get; set; } = new List<int>();
        /// <summary> Lage der Messung in WGS84 (nicht gesetzt bei Punkten, die nicht gemessen wurden) </summary>
        public WGS84Point WGS84 { get; set; }

        /// <summary>
        /// Zeichnet den Punkt als Einfügung des Symbolblocks, auf seinem Layer oder sonst dem des Symbols
        /// </summary>
        internal void Draw(vdDocument _vdDocument, CL_obmenoPointSymbol _clSymbol)
        {
            string csLayer = string.IsNullOrEmpty(Attributes.Layername) ? _clSymbol.Layername : Attributes.Layername;
            Attributes.VdrawHandle = CL_gtcVDRAW.BlockInsert_HDL(_vdDocument, _clSymbol.FullFilename, obmenoPoint, 1.0, 0.0, csLayer, new CL_gtcXData());
        }

        /// <summary>
        /// Verschiebt den Punkt und seine Einfügung
        /// </summary>
        public void Update(Point3D _clPoint, vdDocument _vdDocument)
        {
            obmenoPoint.Set(_clPoint);
            ((vdInsert)_vdDocument.FindFromHandle(Attributes.VdrawHandle, typeof(vdInsert))).InsertionPoint = new gPoint(_clPoint.X, _clPoint.Y, _clPoint.Z);
        }
    }

    /// <summary>
    /// Punkte (Schlüssel: laufende Nummer)
    /// </summary>
    public class CL_obmenoPoints
    {
        public SerializableDictionary<int, CL_obmenoPoint> PointEntries { get; set; } = new SerializableDictionary<int, CL_obmenoPoint>();

        internal void Add(CL_obmenoPoint _clPoint)
        {
            PointEntries.Add(PointEntries.NextKey(), _clPoint);
        }

        /// <summary>
        /// Nimmt den Punkt heraus und löscht seine Einfügung
        /// </summary>
        internal void Remove(CL_obmenoPoint _clPoint, vdDocument _vdDocument)
        {
            CL_gtcVDRAW.DeleteEntitiy(_vdDocument, _clPoint.Attributes.VdrawHandle);
            PointEntries.Remove(PointEntries.First(Eintrag => Eintrag.Value == _clPoint).Key);
        }
    }
}
