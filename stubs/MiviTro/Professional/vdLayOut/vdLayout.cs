// Stand-in for the VectorDraw engine (MiviTro): a layout with its entities and view (centre, size, display size).
using MiviTro.Geometry;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdObjects;

namespace MiviTro.Professional.vdLayOut
{
    /// <summary>
    /// Layout (Modellbereich) mit Objekten und Bildausschnitt
    /// </summary>
    public class vdLayout
    {
        private vdEntities m_vdEntities;
        private Matrix m_vdWorld2View = new Matrix();

        internal vdLayout(vdDocument _vdDocument)
        {
            m_vdEntities = new vdEntities(_vdDocument);
        }

        public vdEntities Entities
        {
            get { return m_vdEntities; }
        }

        /// <summary>
        /// Abbildung Welt -> Ansicht (Draufsicht ohne Drehung: Einheitsmatrix)
        /// </summary>
        public Matrix World2ViewMatrix
        {
            get { return m_vdWorld2View; }
        }

        /// <summary>
        /// Mitte des Bildausschnitts in Ansichtskoordinaten
        /// </summary>
        public gPoint ViewCenter = new gPoint();

        /// <summary>
        /// Höhe des Bildausschnitts in Zeichnungseinheiten
        /// </summary>
        public double ViewSize = 100.0;

        /// <summary>
        /// Größe der Anzeige in Pixel
        /// </summary>
        public int DisplayWidth = 1024, DisplayHeight = 768;
    }
}
