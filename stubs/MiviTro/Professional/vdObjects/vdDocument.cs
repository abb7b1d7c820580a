// Stand-in for the VectorDraw engine (MiviTro): the document held in memory (entities by handle, layers, blocks,
// the model layout with its view, settings). Nothing is rendered: Redraw only stands for the repaint.
// Open and SaveAs: see vdDocumentFile.cs.
using System;
using System.Drawing;
using MiviTro.Geometry;
using MiviTro.Professional.ActionUtilities;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdLayOut;
using MiviTro.Professional.vdPrimaries;
using MiviTro.Render;

namespace MiviTro.Professional.vdObjects
{
    /// <summary>
    /// Zeichnungsdokument
    /// </summary>
    public partial class vdDocument
    {
        /// <summary>
        /// Auswahl mit der Maus: drücken-ziehen-loslassen
        /// </summary>
        public enum MouseLogicEnum { PRESSTYPE = 0 }

        /// <summary>
        /// Einheit eingefügter Blöcke
        /// </summary>
        public enum InsUnitsEnum { Milimeter = 4 }

        private ulong m_nLetzterHandle = 0;
        private vdLayout m_vdModel;
        private vdLayout m_vdActiveLayout;
        private vdLayers m_vdLayers = new vdLayers();
        private vdBlocks m_vdBlocks = new vdBlocks();

        public vdDocument()
        {
            m_vdModel = new vdLayout(this);
            m_vdActiveLayout = m_vdModel;
            ActiveLayer = m_vdLayers.Add("0");
            CommandAction = new vdCommandAction(this);
        }

        #region Inhalt
        /// <summary>
        /// Modellbereich mit den Objekten der Zeichnung
        /// </summary>
        public vdLayout Model
        {
            get { return m_vdModel; }
        }

        /// <summary>
        /// Momentan angezeigtes Layout (der Stand-in kennt nur den Modellbereich)
        /// </summary>
        public vdLayout ActiveLayOut
        {
            get { return m_vdActiveLayout; }
            set { m_vdActiveLayout = value; }
        }

        /// <summary>
        /// Layout, in dem Benutzeraktionen laufen (das angezeigte)
        /// </summary>
        public vdLayout ActionLayout
        {
            get { return m_vdActiveLayout; }
        }

        public vdLayers Layers
        {
            get { return m_vdLayers; }
        }

        /// <summary>
        /// Layer, auf den neue Objekte ohne eigenen Layer kommen
        /// </summary>
        public vdLayer ActiveLayer { get; set; }

        public void SetActiveLayer(vdLayer _vdLayer)
        {
            ActiveLayer = _vdLayer;
        }

        public vdBlocks Blocks
        {
            get { return m_vdBlocks; }
        }

        /// <summary>
        /// Vergibt den nächsten freien Handle
        /// </summary>
        internal vdHandle NeuerHandle()
        {
            return new vdHandle(++m_nLetzterHandle);
        }

        /// <summary>
        /// Sucht ein Objekt über seinen Handle; null, wenn es fehlt oder nicht vom verlangten Typ ist
        /// </summary>
        public object FindFromHandle(vdHandle _vdHandle, Type _Typ)
        {
            if (_vdHandle == null)
                return null;
            foreach (vdFigure vdFig in m_vdModel.Entities)
            {
                if (vdFig.Handle.m_nWert == _vdHandle.m_nWert)
                    return _Typ.IsInstanceOfType(vdFig) ? vdFig : null;
            }
            return null;
        }

        /// <summary>
        /// Entfernt die gelöschten (Deleted) Objekte endgültig
        /// </summary>
        public void ClearEraseItems()
        {
            m_vdModel.Entities.RemoveAll(vdFig => vdFig.Deleted);
        }
        #endregion

        #region Anzeige und Benutzeraktionen
        /// <summary>
        /// Zoom- und Ansichtsbefehle
        /// </summary>
        public vdCommandAction CommandAction { get; }

        /// <summary>
        /// Aktionen, die auf den Benutzer warten (Punkt zeigen, Verschieben)
        /// </summary>
        public vdActionUtility ActionUtility { get; } = new vdActionUtility();

        /// <summary>
        /// Bildpunkt des Steuerelements (Pixel, Ursprung oben links) in Weltkoordinaten des angezeigten Layouts
        /// </summary>
        public gPoint CursorPosCCS(Point _Pixel)
        {
            return m_vdActiveLayout.PixelToWorld(_Pixel.X, _Pixel.Y);
        }

        /// <summary>
        /// Neu zeichnen (der Stand-in zeichnet nicht)
        /// </summary>
        public void Redraw(bool _bMitHintergrund)
        {
        }

        public vdPalette Palette { get; } = new vdPalette();
        public vdRenderGlobalProperties GlobalRenderProperties { get; } = new vdRenderGlobalProperties();
        public vdRender.Mode RenderMode { get; set; } = vdRender.Mode.Wire2d;
        public static MouseLogicEnum MouseLogic { get; set; }
        public InsUnitsEnum InsUnits { get; set; }
        public VdConstAngDir Angdir { get; set; }
        public AUnits aunits { get; set; }
        public bool EnableAutoGripOn { get; set; } = true;
        #endregion
    }

    /// <summary>
    /// Eindeutige Kennung eines Objekts im Dokument
    /// </summary>
    public class vdHandle
    {
        internal readonly ulong m_nWert;

        internal vdHandle(ulong _nWert)
        {
            m_nWert = _nWert;
        }
    }

    /// <summary>
    /// Farbe eines Objekts (Systemfarbe, ACI-Farbindex, Transparenz)
    /// </summary>
    public class vdColor
    {
        public System.Drawing.Color SystemColor = System.Drawing.Color.White;
        public int ColorIndex = -1;
        public int AlphaBlending = 255;
    }
}
