// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointsAndLines): the DGM entries of a Gewerk (see
// CL_obmenoPointsAndLines.cs). A DGM is made of the points and line vertices that carry its key; CreateDgm meshes them
// (Delaunay triangulation in plan, NetTopologySuite) and writes <DGM folder>\<name>.dg1 in the text form that
// gtc.DGM_VD.CL_gtcDGM_VDRAW.LoadKomplett reads ("P x y z" a point, "D i j k" a triangle).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using gtc.DGM;
using gtc.GEO;
using MiviTro.Professional.vdObjects;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

namespace obmeno.PaL
{
    public partial class CL_obmenoPointsAndLines
    {
        #region DGM
        /// <summary>
        /// Anzahl der Punkte des DGM-Eintrags: seine Punkte und die Stützpunkte seiner Linien
        /// </summary>
        public int CountDgmPoints(int _nKey)
        {
            return DgmPoints(_nKey).Count();
        }

        /// <summary>
        /// Punkte des DGM-Eintrags und Stützpunkte seiner Linien
        /// </summary>
        private IEnumerable<Point3D> DgmPoints(int _nKey)
        {
            return Points.PointEntries.Values.Where(clPoint => clPoint.KeysOfDedicatedDgms.Contains(_nKey)).Select(clPoint => clPoint.obmenoPoint)
                .Concat(Lines.LineEntries.Values.Where(clLine => clLine.KeysOfDedicatedDgms.Contains(_nKey)).SelectMany(clLine => clLine.Polyline));
        }

        /// <summary>
        /// Schließt die Aufnahme ab: legt den DGM-Eintrag an (oder benennt ihn) und speichert. Seine Punkte und Linien
        /// sind schon gezeichnet.
        /// </summary>
        public void DrawCloseAndSaveDGM(int _nKey, string _csName, vdDocument _vdDocument, CL_obmenoPointSymbols _clPointSymbols, string _csApplication, string _csSection)
        {
            if (!DGMs.DgmEntries.TryGetValue(_nKey, out CL_obmenoDgm clDgm))
                DGMs.DgmEntries.Add(_nKey, clDgm = new CL_obmenoDgm());
            clDgm.Attributes.Description = _csName;
            Save();
        }

        /// <summary>
        /// Vermascht die Punkte des DGM-Eintrags und schreibt die DGM-Datei &lt;Name&gt;.dg1 in den Ordner.
        /// Punkte gleicher Lage zählen einmal (die erste Höhe gilt); unter drei Punkten hat das DGM keine Dreiecke.
        /// </summary>
        public void CreateDgm(vdDocument _vdDocument, CL_gtcDGM_App _clDgmApp, int _nKey, string _csDgmPath)
        {
            Dictionary<Coordinate, int> nNummern = new Dictionary<Coordinate, int>();
            List<string> csZeilen = new List<string>();
            foreach (Point3D clPunkt in DgmPoints(_nKey))
            {
                Coordinate clLage = new Coordinate(clPunkt.X, clPunkt.Y);
                if (nNummern.ContainsKey(clLage))
                    continue;
                nNummern.Add(clLage, nNummern.Count);
                csZeilen.Add(string.Format(CultureInfo.InvariantCulture, "P {0:R} {1:R} {2:R}", clPunkt.X, clPunkt.Y, clPunkt.Z));
            }
            if (nNummern.Count >= 3)
            {
                DelaunayTriangulationBuilder clDelaunay = new DelaunayTriangulationBuilder();
                clDelaunay.SetSites(nNummern.Keys.ToArray());
                foreach (Geometry clDreieck in clDelaunay.GetTriangles(new GeometryFactory()).Geometries)
                    csZeilen.Add("D " + string.Join(" ", clDreieck.Coordinates.Take(3).Select(c => nNummern[new Coordinate(c.X, c.Y)])));
            }
            File.WriteAllLines(Path.Combine(_csDgmPath, DGMs.GetValue(_nKey).Attributes.Description + ".dg1"), csZeilen);
        }

        /// <summary>
        /// Entfernt den DGM-Eintrag und seinen Schlüssel aus allen Punkten und Linien (die bleiben gespeichert)
        /// </summary>
        public void RemoveAndSaveDGM(int _nKey, vdDocument _vdDocument)
        {
            foreach (CL_obmenoPoint clPoint in Points.PointEntries.Values)
                clPoint.KeysOfDedicatedDgms.RemoveAll(nKey => nKey == _nKey);
            foreach (CL_obmenoLine clLine in Lines.LineEntries.Values)
                clLine.KeysOfDedicatedDgms.RemoveAll(nKey => nKey == _nKey);
            DGMs.DgmEntries.Remove(_nKey);
            Save();
        }

        /// <summary>
        /// Vermascht die DGMs der Schlüssel neu (nach dem Ändern eines ihrer Punkte oder Linien)
        /// </summary>
        public void UpdateDGMs(vdDocument _vdDocument, CL_gtcDGM_App _clDgmApp, List<int> _nKeys, string _csDgmPath, CL_obmenoPointSymbols _clPointSymbols)
        {
            foreach (int nKey in _nKeys.Where(nKey => DGMs.GetValue(nKey) != null))
                CreateDgm(_vdDocument, _clDgmApp, nKey, _csDgmPath);
        }
        #endregion
    }
}
