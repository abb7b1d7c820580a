// Stand-in for the maker's gtc library (gtc.GEO, also aldenor.GEO): the 3D point with value equality.
using System;

namespace gtc.GEO
{
    /// <summary>
    /// Punkt im Raum (X = Rechtswert, Y = Hochwert, Z = Höhe) in [m]
    /// </summary>
    public class Point3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point3D()
        {
        }

        public Point3D(double _dX, double _dY, double _dZ)
        {
            X = _dX;
            Y = _dY;
            Z = _dZ;
        }

        public Point3D(Point3D _clPoint) : this(_clPoint.X, _clPoint.Y, _clPoint.Z)
        {
        }

        /// <summary>
        /// Kopie des Punktes
        /// </summary>
        public Point3D Clone()
        {
            return new Point3D(this);
        }

        /// <summary>
        /// Übernimmt die Koordinaten eines anderen Punktes
        /// </summary>
        public void Set(Point3D _clPoint)
        {
            X = _clPoint.X;
            Y = _clPoint.Y;
            Z = _clPoint.Z;
        }

        /// <summary>
        /// Horizontaler Abstand (XY) in [m]
        /// </summary>
        public double Distance2D(Point3D _clPoint)
        {
            return Math.Sqrt((_clPoint.X - X) * (_clPoint.X - X) + (_clPoint.Y - Y) * (_clPoint.Y - Y));
        }

        /// <summary>
        /// Räumlicher Abstand in [m]
        /// </summary>
        public double Distance3D(Point3D _clPoint)
        {
            return Math.Sqrt((_clPoint.X - X) * (_clPoint.X - X) + (_clPoint.Y - Y) * (_clPoint.Y - Y) + (_clPoint.Z - Z) * (_clPoint.Z - Z));
        }

        /// <summary>
        /// Identisch, wenn keine Koordinate um mehr als 5 mm abweicht (die mit 2 Nachkommastellen angezeigte Lage gilt
        /// als dieselbe)
        /// </summary>
        public bool IDENT_3D(Point3D _clPoint)
        {
            return Math.Abs(_clPoint.X - X) <= 0.005 && Math.Abs(_clPoint.Y - Y) <= 0.005 && Math.Abs(_clPoint.Z - Z) <= 0.005;
        }

        /// <summary>
        /// Gleich, wenn alle drei Koordinaten gleich sind
        /// </summary>
        public override bool Equals(object obj)
        {
            Point3D clPoint = obj as Point3D;
            return clPoint != null && X.Equals(clPoint.X) && Y.Equals(clPoint.Y) && Z.Equals(clPoint.Z);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        }
    }

    /// <summary>
    /// Punkt in WGS84 (L = Länge, B = Breite in [°], H = ellipsoidische Höhe in [m])
    /// </summary>
    public class WGS84Point
    {
        public double L, B, H;

        /// <summary>
        /// Kopie des Punktes
        /// </summary>
        public WGS84Point Clone()
        {
            return (WGS84Point)MemberwiseClone();
        }
    }
}
