// Stand-in for the VectorDraw engine (MiviTro): the document held in memory (entities by handle, layers, blocks,
// the model layout with its view). Nothing is rendered: Redraw only stands for the repaint.
using System;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdLayOut;
using MiviTro.Professional.vdPrimaries;

namespace MiviTro.Professional.vdObjects
{
    /// <summary>
    /// Zeichnungsdokument
    /// </summary>
    public class vdDocument
    {
        private ulong m_nLetzterHandle = 0;
        private vdLayout m_vdModel;
        private vdLayers m_vdLayers = new vdLayers();
        private vdBlocks m_vdBlocks = new vdBlocks();

        public vdDocument()
        {
            m_vdModel = new vdLayout(this);
            m_vdLayers.Add("0");
        }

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
            get { return m_vdModel; }
        }

        public vdLayers Layers
        {
            get { return m_vdLayers; }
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

        /// <summary>
        /// Neu zeichnen (der Stand-in zeichnet nicht)
        /// </summary>
        public void Redraw(bool _bMitHintergrund)
        {
        }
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
