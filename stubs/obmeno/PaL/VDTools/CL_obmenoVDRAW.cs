// Stand-in for the maker's obmeno library (obmeno.PaL.VDTools): copies of 3D polylines and parallel (offset) polylines
// drawn into the MiviTro document.
using System;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;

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
        /// Erstellt und zeichnet die Parallele zu m_clPoly: im Abstand m_dHorizDist auf der Seite, die
        /// m_bDoLinksVomPolygon nennt, um m_dVertDist angehoben. An den Ecken schneiden sich die parallelen Strecken.
        /// </summary>
        /// <param name="_clPar">Parameter der Parallelen</param>
        /// <param name="_clOffsetPoly">die Parallele</param>
        /// <returns>Handle der gezeichneten Parallelen</returns>
        public static vdHandle CreatePoly3DOffset(vdDocument _vdDocument, CL_gtcPolyOffsetParameter _clPar, out PolyLine3D _clOffsetPoly)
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
            _clOffsetPoly = new PolyLine3D { Closed = clPoly.Closed };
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
                _clOffsetPoly.Add(new Point3D(clPoly[i].X + dAbstand * dX, clPoly[i].Y + dAbstand * dY, clPoly[i].Z + _clPar.m_dVertDist));
            }

            vdHandle vdHandle = CopyPoly3D(_vdDocument, _clOffsetPoly, _clPar.m_csLayer, _clPar.m_dPenWidth, _clPar.m_csLineStyle, _clPar.m_dLineScale, _clPar.m_nColorIndex);
            CL_gtcVDRAW.HighLightEntity(_vdDocument, vdHandle, _clPar.m_bAutoHighlight);
            return vdHandle;
        }

        /// <summary>
        /// Einheitsnormale (XY) nach links zur Richtung A -> B
        /// </summary>
        private static double[] Normale(Point3D _clA, Point3D _clB)
        {
            double dLaenge = _clA.Distance2D(_clB);
            return new[] { -(_clB.Y - _clA.Y) / dLaenge, (_clB.X - _clA.X) / dLaenge };
        }
    }
}
