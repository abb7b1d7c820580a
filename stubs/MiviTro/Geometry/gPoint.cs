// Stand-in for the VectorDraw engine (MiviTro): points, vertices and the view matrix of MiviTro.Geometry.
using System;
using System.Collections.Generic;

namespace MiviTro.Geometry
{
    /// <summary>
    /// Punkt im Zeichnungs- oder Ansichtssystem
    /// </summary>
    public class gPoint
    {
        public double x, y, z;

        public gPoint()
        {
        }

        public gPoint(double _x, double _y, double _z)
        {
            SetValue(_x, _y, _z);
        }

        /// <summary>
        /// Setzt die Koordinaten des Punktes
        /// </summary>
        public void SetValue(double _x, double _y, double _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        /// <summary>
        /// Horizontaler Abstand (XY) zu einem anderen Punkt
        /// </summary>
        public double Distance2D(gPoint _vdPoint)
        {
            return Math.Sqrt((_vdPoint.x - x) * (_vdPoint.x - x) + (_vdPoint.y - y) * (_vdPoint.y - y));
        }
    }

    /// <summary>
    /// Stützpunkt einer Polylinie
    /// </summary>
    public class Vertex : gPoint
    {
        public Vertex(double _x, double _y, double _z) : base(_x, _y, _z)
        {
        }

        public Vertex(gPoint _vdPoint) : base(_vdPoint.x, _vdPoint.y, _vdPoint.z)
        {
        }
    }

    /// <summary>
    /// Stützpunkte einer Polylinie
    /// </summary>
    public class Vertexes : List<Vertex>
    {
        /// <summary>
        /// Hängt einen Punkt als Stützpunkt an (ein Vertex wird selbst angehängt)
        /// </summary>
        public void Add(gPoint _vdPoint)
        {
            base.Add(_vdPoint as Vertex ?? new Vertex(_vdPoint));
        }

        public void InsertAt(int _nIndex, Vertex _vdVertex)
        {
            Insert(_nIndex, _vdVertex);
        }
    }

    /// <summary>
    /// Affine Abbildung (4x4, Zeilen 0..2 werden verwendet); neu erstellt ist sie die Einheitsmatrix
    /// </summary>
    public class Matrix
    {
        private double[,] m_dWerte = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        /// <summary>
        /// Verschiebung (Spalte 3) der Abbildung
        /// </summary>
        public gPoint Offset
        {
            get { return new gPoint(m_dWerte[0, 3], m_dWerte[1, 3], m_dWerte[2, 3]); }
            set { m_dWerte[0, 3] = value.x; m_dWerte[1, 3] = value.y; m_dWerte[2, 3] = value.z; }
        }

        /// <summary>
        /// Bildet einen Punkt ab
        /// </summary>
        public gPoint Transform(gPoint _vdPoint)
        {
            double[] dNeu = new double[3];
            for (int i = 0; i < 3; i++)
                dNeu[i] = m_dWerte[i, 0] * _vdPoint.x + m_dWerte[i, 1] * _vdPoint.y + m_dWerte[i, 2] * _vdPoint.z + m_dWerte[i, 3];
            return new gPoint(dNeu[0], dNeu[1], dNeu[2]);
        }
    }
}
