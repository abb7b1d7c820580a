// Stand-in for the VectorDraw engine (MiviTro): the entities of MiviTro.Professional.vdFigures
// (line, polyline, block insert, text, circle, sphere, polyface mesh).
using System.Collections.Generic;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdPrimaries;

namespace MiviTro.Professional.vdFigures
{
    /// <summary>
    /// Linie von StartPoint nach EndPoint
    /// </summary>
    public class vdLine : vdFigure
    {
        public gPoint StartPoint = new gPoint();
        public gPoint EndPoint = new gPoint();

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return new[] { StartPoint, EndPoint };
        }
    }

    /// <summary>
    /// 3D-Polylinie
    /// </summary>
    public class vdPolyline : vdFigure
    {
        public Vertexes VertexList = new Vertexes();
        public VdConstPlineFlag Flag = VdConstPlineFlag.PlFlagOPEN;

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return VertexList;
        }
    }

    /// <summary>
    /// Einfügung eines Blocks am Einfügepunkt
    /// </summary>
    public class vdInsert : vdFigure
    {
        public vdBlock Block;
        public gPoint InsertionPoint = new gPoint();
        public double Xscale = 1.0, Yscale = 1.0, Zscale = 1.0;
        public double Rotation;

        /// <summary>
        /// Zerlegt die Einfügung in die Objekte des Blocks (Blöcke des Stand-ins sind leer)
        /// </summary>
        public vdEntities Explode()
        {
            vdEntities vdEnts = new vdEntities(null);
            vdEnts.AddRange(Block.Entities);
            return vdEnts;
        }

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return new[] { InsertionPoint };
        }
    }

    /// <summary>
    /// Einzeiliger Text ab dem Einfügepunkt (links unten) in der Texthöhe Height
    /// </summary>
    public class vdText : vdFigure
    {
        public string TextString = string.Empty;
        public gPoint InsertionPoint = new gPoint();
        public double Height = 1.0;

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return new[] { InsertionPoint };
        }
    }

    /// <summary>
    /// Kreis (als Ring mit der Stiftbreite)
    /// </summary>
    public class vdCircle : vdFigure
    {
        public gPoint Center = new gPoint();
        public double Radius;

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return new[] { new gPoint(Center.x - Radius, Center.y - Radius, Center.z), new gPoint(Center.x + Radius, Center.y + Radius, Center.z) };
        }
    }

    /// <summary>
    /// Kugel um Center
    /// </summary>
    public class vdSphere : vdCircle
    {
    }

    /// <summary>
    /// Flächennetz aus Dreiecken (drei Indizes in VertexList je Fläche)
    /// </summary>
    public class vdPolyface : vdFigure
    {
        public List<gPoint> VertexList = new List<gPoint>();
        public List<int> FaceList = new List<int>();

        internal override IEnumerable<gPoint> Ausdehnung()
        {
            return VertexList;
        }
    }
}
