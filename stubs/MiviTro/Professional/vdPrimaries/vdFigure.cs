// Stand-in for the VectorDraw engine (MiviTro): the drawable object, the layer and the block of MiviTro.Professional.vdPrimaries.
using System.Collections.Generic;
using MiviTro.Geometry;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdObjects;

namespace MiviTro.Professional.vdPrimaries
{
    /// <summary>
    /// Basisklasse aller Zeichnungsobjekte
    /// </summary>
    public abstract class vdFigure
    {
        public vdHandle Handle { get; internal set; }
        public vdLayer Layer;
        public vdColor PenColor = new vdColor();
        public double PenWidth;
        public string LineType = "CONTINUOUS";
        public double LineTypeScale = 1.0;
        public bool HighLight;
        public bool Deleted;

        /// <summary>
        /// Neuberechnung nach Änderung (der Stand-in hält keine abgeleiteten Daten)
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Bereich des Objekts neu zeichnen (der Stand-in zeichnet nicht)
        /// </summary>
        public void Invalidate()
        {
        }

        /// <summary>
        /// Punkte, die die Ausdehnung des Objekts bestimmen (für Zoom auf die Ausdehnung)
        /// </summary>
        internal abstract IEnumerable<gPoint> Ausdehnung();
    }

    /// <summary>
    /// Layer der Zeichnung
    /// </summary>
    public class vdLayer
    {
        public string Name;
        public bool On = true;          // sichtbar
        public bool Frozen;             // eingefroren
        public bool Lock;               // gesperrt
    }

    /// <summary>
    /// Blockdefinition (Name und Objekte)
    /// </summary>
    public class vdBlock
    {
        public string Name;
        public vdEntities Entities = new vdEntities(null);
    }
}
