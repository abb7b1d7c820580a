// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointsAndLines): the DGM entries of a Gewerk (see
// CL_obmenoPointsAndLines.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using gtc.DGM;
using MiviTro.Professional.vdObjects;

namespace obmeno.PaL
{
    public partial class CL_obmenoPointsAndLines
    {
        #region DGM
        /// <summary>
        /// Anzahl der Punkte des DGM-Eintrags: seine Punkte und die Stützpunkte seiner Linien
        /// </summary>
        public int CountDgmPoints(int _nKey)
        {
            return Points.PointEntries.Values.Count(clPoint => clPoint.KeysOfDedicatedDgms.Contains(_nKey))
                + Lines.LineEntries.Values.Where(clLine => clLine.KeysOfDedicatedDgms.Contains(_nKey)).Sum(clLine => clLine.Polyline.Count);
        }

        public void DrawCloseAndSaveDGM(int _nKey, string _csName, vdDocument _vdDocument, CL_obmenoPointSymbols _clPointSymbols, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 11: recording a DGM");
        }

        /// <summary>
        /// Vermascht die Punkte des DGM-Eintrags und schreibt die DGM-Datei in den Ordner
        /// </summary>
        public void CreateDgm(vdDocument _vdDocument, CL_gtcDGM_App _clDgmApp, int _nKey, string _csDgmPath)
        {
            throw new NotImplementedException("issue 11: saving a DGM");
        }

        public void RemoveAndSaveDGM(int _nKey, vdDocument _vdDocument)
        {
            throw new NotImplementedException("issue 11: recording a DGM");
        }

        /// <summary>
        /// Vermascht die DGMs der Schlüssel neu
        /// </summary>
        public void UpdateDGMs(vdDocument _vdDocument, CL_gtcDGM_App _clDgmApp, List<int> _nKeys, string _csDgmPath, CL_obmenoPointSymbols _clPointSymbols)
        {
            throw new NotImplementedException("issue 11: updating DGMs");
        }
        #endregion
    }
}
