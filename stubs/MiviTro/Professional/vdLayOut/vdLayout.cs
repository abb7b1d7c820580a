// Stand-in for the VectorDraw engine (MiviTro): a layout with its entities and view (centre, size, display size).
using System;
using System.Linq;
using MiviTro.Geometry;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdObjects;
using MiviTro.Render;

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
            Render = new vdRender(_vdDocument.GlobalRenderProperties);
            Printer = new vdPrint(this);
        }

        public vdEntities Entities
        {
            get { return m_vdEntities; }
        }

        /// <summary>
        /// Abbildung Welt -> Ansicht (Draufsicht ohne Drehung: Einheitsmatrix, ggf. verschoben)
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
        /// Größe der Anzeige in Pixel (das Steuerelement setzt sie bei jeder Größenänderung)
        /// </summary>
        public int DisplayWidth = 1024, DisplayHeight = 768;

        public vdRender Render { get; }

        /// <summary>
        /// Druckeinstellungen des Layouts
        /// </summary>
        public vdPrint Printer { get; }

        /// <summary>
        /// Setzt das Benutzerkoordinatensystem; der Stand-in kennt nur "WORLD"
        /// </summary>
        /// <returns>true, wenn das System bekannt ist</returns>
        public bool UCS(string _csName)
        {
            return _csName == "WORLD";
        }

        /// <summary>
        /// Bildausschnitt auf die Ausdehnung aller (nicht gelöschten) Objekte
        /// </summary>
        public void ZoomExtents()
        {
            gPoint[] vdBereich = Ausdehnung();
            if (vdBereich == null)
                return;
            // die Abbildung Welt -> Ansicht verschiebt nur: die Ecken des Bereichs bleiben die Ecken
            gPoint vdMin = m_vdWorld2View.Transform(vdBereich[0]), vdMax = m_vdWorld2View.Transform(vdBereich[1]);
            ViewCenter = new gPoint((vdMin.x + vdMax.x) / 2, (vdMin.y + vdMax.y) / 2, 0);
            double dGroesse = Math.Max(vdMax.y - vdMin.y, (vdMax.x - vdMin.x) * DisplayHeight / DisplayWidth);
            if (dGroesse > 0)
                ViewSize = dGroesse;
        }

        /// <summary>
        /// Ausdehnung aller (nicht gelöschten) Objekte in Weltkoordinaten
        /// </summary>
        /// <returns>links unten und rechts oben (Z = 0); null ohne Objekte</returns>
        internal gPoint[] Ausdehnung()
        {
            gPoint[] vdPunkte = m_vdEntities.Where(f => !f.Deleted).SelectMany(f => f.Ausdehnung()).ToArray();
            if (vdPunkte.Length == 0)
                return null;
            return new[] { new gPoint(vdPunkte.Min(p => p.x), vdPunkte.Min(p => p.y), 0), new gPoint(vdPunkte.Max(p => p.x), vdPunkte.Max(p => p.y), 0) };
        }

        /// <summary>
        /// Bildpunkt (Pixel der Anzeige, Ursprung oben links) in Weltkoordinaten (Z = 0)
        /// </summary>
        internal gPoint PixelToWorld(int _nX, int _nY)
        {
            double dMassstab = ViewSize / DisplayHeight;
            gPoint vdOffset = m_vdWorld2View.Offset;
            return new gPoint(ViewCenter.x + (_nX - DisplayWidth / 2.0) * dMassstab - vdOffset.x,
                              ViewCenter.y - (_nY - DisplayHeight / 2.0) * dMassstab - vdOffset.y, 0);
        }
    }
}
