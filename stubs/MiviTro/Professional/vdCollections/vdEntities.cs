// Stand-in for the VectorDraw engine (MiviTro): the collections of entities, layers and blocks.
using System;
using System.Collections.Generic;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace MiviTro.Professional.vdCollections
{
    /// <summary>
    /// Liste von Zeichnungsobjekten; im Dokument vergibt sie die Handles
    /// </summary>
    public class vdEntities : List<vdFigure>
    {
        private vdDocument m_vdDocument;

        internal vdEntities(vdDocument _vdDocument)
        {
            m_vdDocument = _vdDocument;
        }

        /// <summary>
        /// Fügt ein Objekt hinzu; ohne Layer kommt es auf den aktiven Layer
        /// </summary>
        public void AddItem(vdFigure _vdFigure)
        {
            if (m_vdDocument != null)
            {
                if (_vdFigure.Handle == null) _vdFigure.Handle = m_vdDocument.NeuerHandle();
                if (_vdFigure.Layer == null) _vdFigure.Layer = m_vdDocument.ActiveLayer;
            }
            Add(_vdFigure);
        }

        /// <summary>
        /// Entfernt ein Objekt
        /// </summary>
        public bool RemoveItem(vdFigure _vdFigure)
        {
            return Remove(_vdFigure);
        }

        /// <summary>
        /// Markiert alle Objekte als gelöscht
        /// </summary>
        public void EraseAll()
        {
            foreach (vdFigure vdFig in this)
                vdFig.Deleted = true;
        }

        /// <summary>
        /// Nimmt alle Objekte aus der Liste
        /// </summary>
        public void RemoveAll()
        {
            Clear();
        }
    }

    /// <summary>
    /// Layer des Dokuments
    /// </summary>
    public class vdLayers : List<vdLayer>
    {
        public vdLayer FindName(string _csName)
        {
            return Find(vdLay => string.Equals(vdLay.Name, _csName, StringComparison.OrdinalIgnoreCase));
        }

        public vdLayer Add(string _csName)
        {
            vdLayer vdLay = new vdLayer { Name = _csName };
            Add(vdLay);
            return vdLay;
        }
    }

    /// <summary>
    /// Blockdefinitionen des Dokuments
    /// </summary>
    public class vdBlocks : List<vdBlock>
    {
        public vdBlock FindName(string _csName)
        {
            return Find(vdBlk => string.Equals(vdBlk.Name, _csName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
