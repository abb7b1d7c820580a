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
    /// Ausgleichender Kreis durch die Punkte einer Polylinie (Mittelpunkt m_dX, m_dY): algebraische Ausgleichung
    /// x² + y² + D·x + E·y + F = 0 nach kleinsten Quadraten
    /// </summary>
    public class gtcEllipse
    {
        public double m_dX, m_dY;

        /// <param name="_bEllipse">Ellipse statt Kreis (der Stand-in gleicht stets einen Kreis aus)</param>
        /// <returns>0, wenn der Mittelpunkt bestimmt wurde; -1 bei weniger als 3 Punkten oder Punkten auf einer Geraden</returns>
        public int Ausgleichung(PolyLine3D _clPoly, bool _bEllipse)
        {
            double[] dDEF = Ausgleich.Löse(_clPoly, (dU, dV, clP) => -(dU * dU + dV * dV), out double dXm, out double dYm);
            if (dDEF == null)
                return -1;
            m_dX = dXm - dDEF[0] / 2.0;
            m_dY = dYm - dDEF[1] / 2.0;
            return 0;
        }
    }

    /// <summary>
    /// Ausgleichende Ebene z = a·x + b·y + c durch die Punkte einer Polylinie; liegen die Punkte auf einer Geraden,
    /// die waagrechte Ebene in ihrer mittleren Höhe
    /// </summary>
    public class Ebene
    {
        private double m_dA, m_dB, m_dC, m_dXm, m_dYm;

        public Ebene(PolyLine3D _clPoly)
        {
            double[] dABC = Ausgleich.Löse(_clPoly, (dU, dV, clP) => clP.Z, out m_dXm, out m_dYm);
            if (dABC != null)
            {
                m_dA = dABC[0];
                m_dB = dABC[1];
                m_dC = dABC[2];
            }
            else
            {
                foreach (Point3D clP in _clPoly)
                    m_dC += clP.Z / _clPoly.Count;
            }
        }

        /// <summary>
        /// Höhe der Ebene an der Lage X, Y
        /// </summary>
        public double Height(double _dX, double _dY)
        {
            return m_dA * (_dX - m_dXm) + m_dB * (_dY - m_dYm) + m_dC;
        }
    }

    /// <summary>
    /// Ausgleichung w = p0·u + p1·v + p2 nach kleinsten Quadraten, u und v auf den Schwerpunkt der Punkte bezogen
    /// </summary>
    internal static class Ausgleich
    {
        /// <param name="_fWert">w eines Punktes aus u, v und dem Punkt</param>
        /// <param name="_dXm">Schwerpunkt X</param>
        /// <param name="_dYm">Schwerpunkt Y</param>
        /// <returns>p0, p1, p2; null bei weniger als 3 Punkten oder Punkten auf einer Geraden</returns>
        internal static double[] Löse(PolyLine3D _clPoly, Func<double, double, Point3D, double> _fWert, out double _dXm, out double _dYm)
        {
            _dXm = _dYm = 0.0;
            if (_clPoly == null || _clPoly.Count < 3)
                return null;
            foreach (Point3D clP in _clPoly)
            {
                _dXm += clP.X / _clPoly.Count;
                _dYm += clP.Y / _clPoly.Count;
            }

            // Normalgleichungen N·p = r
            double[,] dN = new double[3, 3];
            double[] dR = new double[3];
            foreach (Point3D clP in _clPoly)
            {
                double[] dZeile = { clP.X - _dXm, clP.Y - _dYm, 1.0 };
                double dW = _fWert(dZeile[0], dZeile[1], clP);
                for (int i = 0; i < 3; i++)
                {
                    dR[i] += dZeile[i] * dW;
                    for (int j = 0; j < 3; j++)
                        dN[i, j] += dZeile[i] * dZeile[j];
                }
            }

            // Cramersche Regel
            double dDet = Det(dN);
            if (Math.Abs(dDet) <= 1e-12 * Math.Abs(dN[0, 0] * dN[1, 1] * dN[2, 2]))
                return null;
            double[] dP = new double[3];
            for (int k = 0; k < 3; k++)
            {
                double[,] dNk = (double[,])dN.Clone();
                for (int i = 0; i < 3; i++)
                    dNk[i, k] = dR[i];
                dP[k] = Det(dNk) / dDet;
            }
            return dP;
        }

        private static double Det(double[,] _dM)
        {
            return _dM[0, 0] * (_dM[1, 1] * _dM[2, 2] - _dM[1, 2] * _dM[2, 1])
                 - _dM[0, 1] * (_dM[1, 0] * _dM[2, 2] - _dM[1, 2] * _dM[2, 0])
                 + _dM[0, 2] * (_dM[1, 0] * _dM[2, 1] - _dM[1, 1] * _dM[2, 0]);
        }
    }
}
