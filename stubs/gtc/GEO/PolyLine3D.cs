// Stand-in for the maker's gtc library (gtc.GEO, also aldenor.GEO): the 3D polyline, the 2D perpendicular foot,
// the best-fit circle and plane.
using System;
using System.Collections.Generic;

namespace gtc.GEO
{
    /// <summary>
    /// Polylinie aus 3D-Punkten; Closed = mit Schlussstrecke vom letzten zum ersten Punkt
    /// </summary>
    public class PolyLine3D : List<Point3D>
    {
        public bool Closed { get; set; }

        /// <summary>
        /// Stützpunkt im "toten Winkel": der nächste Stützpunkt, an dem der Punkt hinter der ankommenden und vor der
        /// abgehenden Strecke liegt (kein Lotfußpunkt auf beiden); bei offener Polylinie auch ein Endpunkt, hinter dem er liegt.
        /// </summary>
        /// <param name="_clPoint">Punkt in [m]</param>
        /// <returns>Kopie des Stützpunktes, null wenn keiner im toten Winkel liegt</returns>
        public Point3D PunktImTotenWinkel(Point3D _clPoint)
        {
            Point3D clRueck = null;
            double dMin = double.MaxValue;
            for (int i = 0; i < Count; i++)
            {
                Point3D clVor = (i > 0) ? this[i - 1] : (Closed ? this[Count - 1] : null);
                Point3D clNach = (i < Count - 1) ? this[i + 1] : (Closed ? this[0] : null);
                if (clVor == null && clNach == null)
                    continue;
                bool bHinterVor = clVor == null || Skalar2D(_clPoint, this[i], clVor) <= 0;
                bool bVorNach = clNach == null || Skalar2D(_clPoint, this[i], clNach) <= 0;
                if (bHinterVor && bVorNach && this[i].Distance2D(_clPoint) < dMin)
                {
                    dMin = this[i].Distance2D(_clPoint);
                    clRueck = new Point3D(this[i]);
                }
            }
            return clRueck;
        }

        /// <summary>
        /// Skalarprodukt (XY) von (P - S) und (N - S)
        /// </summary>
        private static double Skalar2D(Point3D _clP, Point3D _clS, Point3D _clN)
        {
            return (_clP.X - _clS.X) * (_clN.X - _clS.X) + (_clP.Y - _clS.Y) * (_clN.Y - _clS.Y);
        }
    }

    /// <summary>
    /// Geometrische Grundfunktionen
    /// </summary>
    public static class gtcGeo
    {
        /// <summary>
        /// Lotfußpunkt (XY) von P auf die Gerade A-B; Z linear zwischen A und B
        /// </summary>
        /// <param name="_bNurInStrecke">true = null, wenn der Fußpunkt außerhalb der Strecke A-B liegt</param>
        public static Point3D LotPntLine2D(Point3D _clP, Point3D _clA, Point3D _clB, bool _bNurInStrecke)
        {
            double dX = _clB.X - _clA.X, dY = _clB.Y - _clA.Y;
            double dLaenge2 = dX * dX + dY * dY;
            if (dLaenge2 == 0.0)
                return new Point3D(_clA);
            double dT = ((_clP.X - _clA.X) * dX + (_clP.Y - _clA.Y) * dY) / dLaenge2;
            if (_bNurInStrecke && (dT < 0.0 || dT > 1.0))
                return null;
            return new Point3D(_clA.X + dT * dX, _clA.Y + dT * dY, _clA.Z + dT * (_clB.Z - _clA.Z));
        }
    }

    /// <summary>
    /// Ausgleichender Kreis durch die Punkte einer Polylinie (Mittelpunkt m_dX, m_dY)
    /// </summary>
    public class gtcEllipse
    {
        public double m_dX, m_dY;

        /// <returns>0, wenn der Mittelpunkt bestimmt wurde</returns>
        public int Ausgleichung(PolyLine3D _clPoly, bool _bEllipse)
        {
            throw new NotImplementedException("issue 10: Kreismittelpunkt abstecken (Ausgleichung)");
        }
    }

    /// <summary>
    /// Ausgleichende Ebene durch die Punkte einer Polylinie
    /// </summary>
    public class Ebene
    {
        public Ebene(PolyLine3D _clPoly)
        {
            throw new NotImplementedException("issue 10: Kreismittelpunkt abstecken (Höhe aus der Ebene)");
        }

        /// <summary>
        /// Höhe der Ebene an der Lage X, Y
        /// </summary>
        public double Height(double _dX, double _dY)
        {
            throw new NotImplementedException("issue 10: Kreismittelpunkt abstecken (Höhe aus der Ebene)");
        }
    }
}
