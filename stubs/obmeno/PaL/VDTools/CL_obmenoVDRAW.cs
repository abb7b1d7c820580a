// Stand-in for the maker's obmeno library (obmeno.PaL.VDTools): copies of 3D polylines and parallel (offset) polylines
// drawn into the MiviTro document, the side of a point to a polyline, the intersection of two polylines, screen to
// plan coordinates, and the pick of an entity (the user shows a point through the engine; the nearest insert, line or
// polyline within 10 pixels is taken),
// the editor's marker of the current vertex and the clean-up before the DXF export.
using System;
using System.Linq;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Actions;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace obmeno.PaL.VDTools
{
    /// <summary>
    /// Zeichenfunktionen der OBMENO-Programme im MiviTro-Dokument
    /// </summary>
    public static class CL_obmenoVDRAW
    {
        /// <summary>
        /// Zeichnet die Polylinie als 3D-Polylinie
        /// </summary>
        /// <param name="_csLineStyle">Linienart</param>
        /// <param name="_dLineScale">Maßstab der Linienart</param>
        /// <param name="_nColorIndex">Farbindex (ACI)</param>
        /// <returns>Handle der Polylinie</returns>
        public static vdHandle CopyPoly3D(vdDocument _vdDocument, PolyLine3D _clPoly, string _csLayer, double _dPenWidth, string _csLineStyle, double _dLineScale, int _nColorIndex)
        {
            vdPolyline vdPoly = new vdPolyline();
            foreach (Point3D clPunkt in _clPoly)
                vdPoly.VertexList.Add(new Vertex(clPunkt.X, clPunkt.Y, clPunkt.Z));
            vdPoly.Flag = _clPoly.Closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            vdPoly.LineType = _csLineStyle;
            vdPoly.LineTypeScale = _dLineScale;
            vdPoly.PenColor.ColorIndex = _nColorIndex;
            return CL_gtcVDRAW.Hinzufuegen(_vdDocument, vdPoly, _csLayer, _dPenWidth);
        }

        /// <summary>
        /// Erstellt (Parallele) und zeichnet die Parallele zu m_clPoly
        /// </summary>
        /// <param name="_clPar">Parameter der Parallelen</param>
        /// <param name="_clOffsetPoly">die Parallele</param>
        /// <returns>Handle der gezeichneten Parallelen</returns>
        public static vdHandle CreatePoly3DOffset(vdDocument _vdDocument, CL_gtcPolyOffsetParameter _clPar, out PolyLine3D _clOffsetPoly)
        {
            _clOffsetPoly = Parallele(_clPar);
            vdHandle vdHandle = CopyPoly3D(_vdDocument, _clOffsetPoly, _clPar.m_csLayer, _clPar.m_dPenWidth, _clPar.m_csLineStyle, _clPar.m_dLineScale, _clPar.m_nColorIndex);
            CL_gtcVDRAW.HighLightEntity(_vdDocument, vdHandle, _clPar.m_bAutoHighlight);
            return vdHandle;
        }

        /// <summary>
        /// Die Parallele zu m_clPoly: im Abstand m_dHorizDist auf der Seite, die m_bDoLinksVomPolygon nennt, um
        /// m_dVertDist angehoben. An den Ecken schneiden sich die parallelen Strecken.
        /// </summary>
        internal static PolyLine3D Parallele(CL_gtcPolyOffsetParameter _clPar)
        {
            // doppelte Stützpunkte (gleiche Lage) entfernen
            PolyLine3D clPoly = new PolyLine3D { Closed = _clPar.m_clPoly.Closed };
            foreach (Point3D clPunkt in _clPar.m_clPoly)
                if (clPoly.Count == 0 || clPoly[clPoly.Count - 1].Distance2D(clPunkt) > 0.0)
                    clPoly.Add(clPunkt);
            if (clPoly.Closed && clPoly.Count > 1 && clPoly[0].Distance2D(clPoly[clPoly.Count - 1]) == 0.0)
                clPoly.RemoveAt(clPoly.Count - 1);

            double dAbstand = _clPar.m_bDoLinksVomPolygon ? _clPar.m_dHorizDist : -_clPar.m_dHorizDist;
            int nAnz = clPoly.Count;
            PolyLine3D clParallele = new PolyLine3D { Closed = clPoly.Closed };
            for (int i = 0; i < nAnz; i++)
            {
                // Normalen (nach links) der ankommenden und der abgehenden Strecke
                double[] dN1 = (i > 0 || clPoly.Closed) ? Normale(clPoly[(i + nAnz - 1) % nAnz], clPoly[i]) : null;
                double[] dN2 = (i < nAnz - 1 || clPoly.Closed) ? Normale(clPoly[i], clPoly[(i + 1) % nAnz]) : null;
                if (dN1 == null) dN1 = dN2;
                if (dN2 == null) dN2 = dN1;
                double dNenner = 1.0 + dN1[0] * dN2[0] + dN1[1] * dN2[1];
                double dX = dN1[0], dY = dN1[1];
                if (dNenner > 1e-9)
                {
                    dX = (dN1[0] + dN2[0]) / dNenner;
                    dY = (dN1[1] + dN2[1]) / dNenner;
                }
                clParallele.Add(new Point3D(clPoly[i].X + dAbstand * dX, clPoly[i].Y + dAbstand * dY, clPoly[i].Z + _clPar.m_dVertDist));
            }
            return clParallele;
        }

        /// <summary>
        /// Einheitsnormale (XY) nach links zur Richtung A -> B
        /// </summary>
        private static double[] Normale(Point3D _clA, Point3D _clB)
        {
            double dLaenge = _clA.Distance2D(_clB);
            return new[] { -(_clB.Y - _clA.Y) / dLaenge, (_clB.X - _clA.X) / dLaenge };
        }

        /// <summary>
        /// Seite des Punktes zur Polylinie, bezogen auf die Richtung der nächstgelegenen Strecke
        /// </summary>
        /// <param name="_bIsLeft">true = links, false = rechts</param>
        /// <returns>false, wenn die Polylinie keine Strecke hat</returns>
        public static bool GetSideOfPoly(Point3D _clPoint, PolyLine3D _clPoly, out bool _bIsLeft)
        {
            return CL_gtcVDRAW.GetSideOfPoly(_clPoint, _clPoly, out _bIsLeft);
        }

        /// <summary>
        /// Bildpunkt der CAD-Ansicht (Pixel, Ursprung oben links) in Plankoordinaten
        /// </summary>
        public static gPoint MouseToPlan(int _nX, int _nY, vdDocument _vdDocument)
        {
            return _vdDocument.CursorPosCCS(new System.Drawing.Point(_nX, _nY));
        }

        /// <summary>
        /// Schnittpunkt zweier Polylinien (XY), der dem Punkt am nächsten liegt (höchstens im Abstand _dMaxDist). Die
        /// End-Strecken offener Polylinien zählen über ihr Ende hinaus verlängert; Z ist die Höhe auf der ersten Polylinie.
        /// </summary>
        /// <returns>false, wenn es keinen Schnittpunkt in diesem Abstand gibt</returns>
        public static bool SchnittpunktEX(PolyLine3D _clPoly1, PolyLine3D _clPoly2, Point3D _clNear, double _dMaxDist, out Point3D _clSchnittpunkt)
        {
            _clSchnittpunkt = null;
            double dMin = _dMaxDist;
            int nStrecken1 = _clPoly1.Closed ? _clPoly1.Count : _clPoly1.Count - 1;
            int nStrecken2 = _clPoly2.Closed ? _clPoly2.Count : _clPoly2.Count - 1;
            for (int i = 0; i < nStrecken1; i++)
                for (int j = 0; j < nStrecken2; j++)
                {
                    // A + t·(B - A) = C + u·(D - C)
                    Point3D clA = _clPoly1[i], clB = _clPoly1[(i + 1) % _clPoly1.Count];
                    Point3D clC = _clPoly2[j], clD = _clPoly2[(j + 1) % _clPoly2.Count];
                    double dRx = clB.X - clA.X, dRy = clB.Y - clA.Y, dSx = clD.X - clC.X, dSy = clD.Y - clC.Y;
                    double dQx = clC.X - clA.X, dQy = clC.Y - clA.Y;
                    double dNenner = dRx * dSy - dRy * dSx;
                    if (Math.Abs(dNenner) <= 1e-12 * clA.Distance2D(clB) * clC.Distance2D(clD))
                        continue; // parallel oder Strecke ohne Länge
                    double dT = (dQx * dSy - dQy * dSx) / dNenner;
                    double dU = (dQx * dRy - dQy * dRx) / dNenner;
                    if (!AufStrecke(_clPoly1, i, nStrecken1, dT) || !AufStrecke(_clPoly2, j, nStrecken2, dU))
                        continue;
                    Point3D clSchnitt = new Point3D(clA.X + dT * dRx, clA.Y + dT * dRy, clA.Z + dT * (clB.Z - clA.Z));
                    if (clSchnitt.Distance2D(_clNear) <= dMin)
                    {
                        dMin = clSchnitt.Distance2D(_clNear);
                        _clSchnittpunkt = clSchnitt;
                    }
                }
            return _clSchnittpunkt != null;
        }

        /// <summary>
        /// Liegt der Parameter t (0 = Anfang, 1 = Ende) auf der Strecke i, bei offener Polylinie auch vor ihrem Anfang
        /// (erste Strecke) oder hinter ihrem Ende (letzte Strecke)?
        /// </summary>
        private static bool AufStrecke(PolyLine3D _clPoly, int i, int nStrecken, double dT)
        {
            return (dT >= 0.0 || (i == 0 && !_clPoly.Closed)) && (dT <= 1.0 || (i == nStrecken - 1 && !_clPoly.Closed));
        }

        /// <summary>
        /// Zeichnet die Markierung des aktuellen Stützpunktes (nur in der Anzeige): einen Kreis von 10 Bildpunkten
        /// Radius; eine vorige Markierung verschwindet mit dem Neuzeichnen
        /// </summary>
        public static void GrDrawCircle(vdDocument _vdDocument, gPoint _vdCenter)
        {
            _vdDocument.Redraw(true);
            _vdDocument.ActiveLayOut.Render.DrawCircle(new gPoint(_vdCenter.x, _vdCenter.y, _vdCenter.z), 10.0 * _vdDocument.ActiveLayOut.ViewSize / _vdDocument.ActiveLayOut.DisplayHeight);
        }

        /// <summary>
        /// Nimmt die OBMENO-Daten vor dem DXF-Export aus dem Dokument: die Hilfsobjekte der Arbeitsseite (Rover,
        /// Gummiband und Richtungslinien beim Abstecken), die nicht zum Aufmaß gehören. Der Rover wird mit der nächsten
        /// Position wieder gezeichnet, die Marken der Absteckung mit der nächsten Wahl der Figur.
        /// </summary>
        public static void DXF_Export_OBMENO_Bereinigung(ref vdDocument _vdDocument)
        {
            _vdDocument.Model.Entities.RemoveAll(vdFig => vdFig.Layer.Name.StartsWith("OBMENO-Maschine") || vdFig.Layer.Name.StartsWith("OBMENO_Pilot_"));
        }

        /// <summary>
        /// Lässt den Benutzer einen Punkt zeigen und gibt das sichtbare Objekt (Einfügung, Linie, Polylinie), das ihm
        /// am nächsten liegt, höchstens 10 Bildpunkte entfernt
        /// </summary>
        /// <param name="_vdPick">der gezeigte Punkt, null bei Abbruch</param>
        /// <returns>null bei Abbruch oder ohne Objekt in der Nähe</returns>
        internal static vdFigure PickEntity(vdDocument _vdDocument, out gPoint _vdPick)
        {
            if (_vdDocument.ActionUtility.getUserPoint(out _vdPick) != StatusCode.Success)
                return null;
            Point3D clPick = new Point3D(_vdPick.x, _vdPick.y, 0.0);
            double dFang = 10.0 * _vdDocument.ActiveLayOut.ViewSize / _vdDocument.ActiveLayOut.DisplayHeight;
            return _vdDocument.Model.Entities.Where(vdFig => !vdFig.Deleted && vdFig.Layer.On && !vdFig.Layer.Frozen)
                .Select(vdFig => new { vdFig, dAbstand = Abstand(vdFig, clPick) })
                .Where(clFig => clFig.dAbstand <= dFang).OrderBy(clFig => clFig.dAbstand).Select(clFig => clFig.vdFig).FirstOrDefault();
        }

        /// <summary>
        /// Horizontaler Abstand des Punktes zu einer Einfügung, Linie oder Polylinie (Lotfußpunkte auf den Strecken und
        /// Stützpunkte); unendlich bei anderen Objekten und Polylinien ohne Stützpunkt
        /// </summary>
        private static double Abstand(vdFigure _vdFig, Point3D _clPoint)
        {
            if (_vdFig is vdInsert vdIns)
                return _clPoint.Distance2D(new Point3D(vdIns.InsertionPoint.x, vdIns.InsertionPoint.y, 0.0));
            PolyLine3D clPoly = CL_gtcVDRAW.GetPolyVekFromEntity(_vdFig, false);
            if (clPoly == null || clPoly.Count == 0)
                return double.PositiveInfinity;
            int nStrecken = clPoly.Closed ? clPoly.Count : clPoly.Count - 1;
            return Enumerable.Range(0, nStrecken).Select(i => gtcGeo.LotPntLine2D(_clPoint, clPoly[i], clPoly[(i + 1) % clPoly.Count], true))
                .Where(clFuss => clFuss != null).Concat(clPoly).Select(clNah => _clPoint.Distance2D(clNah)).Min();
        }
    }
}
