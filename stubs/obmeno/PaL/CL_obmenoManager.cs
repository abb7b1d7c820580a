// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointManager, CL_obmenoLineManager): the settings for new
// points and lines that the point and line menus set (number, description, layer), the point numbers in use, and the
// line operations of the work page.
using System;
using System.Collections.Generic;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdObjects;

namespace obmeno.PaL
{
    /// <summary>
    /// Punktnummern und Vorgaben für neue Punkte
    /// </summary>
    public class CL_obmenoPointManager
    {
        private readonly HashSet<string> m_clPointNos = new HashSet<string>();
        private string m_csDescriptionText = string.Empty;

        /// <param name="_clPaL">Speicher, dessen Punktnummern belegt sind</param>
        public CL_obmenoPointManager(CL_obmenoPointsAndLines _clPaL)
        {
            foreach (CL_obmenoPoint clPoint in _clPaL.Points.PointEntries.Values)
                m_clPointNos.Add(clPoint.Attributes.PointNo);
        }

        /// <summary> true: Nummer automatisch (1, 2, ...); false: PointName + PunktNo </summary>
        public bool PunktNo_Auto { get; set; } = true;
        /// <summary> Vorsatz der Punktnummer </summary>
        public string PointName { get; set; } = string.Empty;
        /// <summary> Index der Punktnummer </summary>
        public int PunktNo { get; set; } = 1;
        public bool DoNoDescription { get; set; } = true;
        public bool DoAutoLayer { get; set; } = true;

        /// <summary> Beschreibung neuer Punkte; setzen schaltet DoNoDescription aus </summary>
        public string DescriptionText
        {
            get { return m_csDescriptionText; }
            set { m_csDescriptionText = value; DoNoDescription = false; }
        }

        /// <summary> Nummer, die der nächste Punkt bekommt </summary>
        public string PreviewOfNextPointNo
        {
            get
            {
                string csName = PunktNo_Auto ? string.Empty : PointName;
                int nIndex = PunktNo_Auto ? 1 : PunktNo;
                VerifyPointNo(csName, ref nIndex);
                return csName + nIndex;
            }
        }

        /// <summary>
        /// Prüft, ob die Nummer Name + Index frei ist
        /// </summary>
        /// <param name="_nIndex">zurück: der erste freie Index ab dem gegebenen</param>
        /// <returns>false, wenn die Nummer belegt war</returns>
        public bool VerifyPointNo(string _csName, ref int _nIndex)
        {
            int nStart = _nIndex;
            while (Contains(_csName + _nIndex))
                _nIndex++;
            return _nIndex == nStart;
        }

        public bool Contains(string _csPointNo)
        {
            return m_clPointNos.Contains(_csPointNo);
        }

        public void AddPointNo(string _csPointNo)
        {
            m_clPointNos.Add(_csPointNo);
        }

        public void RemovePointNo(string _csPointNo)
        {
            m_clPointNos.Remove(_csPointNo);
        }

        public void RemovePointNo(CL_obmenoPoint _clPoint)
        {
            RemovePointNo(_clPoint.Attributes.PointNo);
        }
    }

    /// <summary>
    /// Vorgaben für neue Linien und die Linienfunktionen der Arbeitsseite
    /// </summary>
    public class CL_obmenoLineManager
    {
        private readonly CL_obmenoPointsAndLines m_clPaL;
        private string m_csDescriptionText = string.Empty;
        private string m_csLayername = string.Empty;

        /// <param name="_clPaL">Speicher, in den neue Linien kommen</param>
        public CL_obmenoLineManager(CL_obmenoPointsAndLines _clPaL)
        {
            m_clPaL = _clPaL;
        }

        public bool DoNoDescription { get; set; } = true;
        public bool DoAutoLayer { get; set; } = true;

        /// <summary> Beschreibung neuer Linien; setzen schaltet DoNoDescription aus </summary>
        public string DescriptionText
        {
            get { return m_csDescriptionText; }
            set { m_csDescriptionText = value; DoNoDescription = false; }
        }

        /// <summary> Layer neuer Linien; setzen schaltet DoAutoLayer (Layer aus dem Symbol) aus </summary>
        public string Layername
        {
            get { return m_csLayername; }
            set { m_csLayername = value; DoAutoLayer = false; }
        }

        public Point3D RemoveLastPointOfLine()
        {
            throw new NotImplementedException("issue 9: measuring lines");
        }

        public void CancelLine()
        {
            throw new NotImplementedException("issue 9: measuring lines");
        }

        public CL_obmenoLine CreatePoly3DOffset(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, CL_gtcPolyOffsetParameter _clPar, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 9: parallel line");
        }

        public void AddMeasuredStartOrEndPointToLine(vdDocument _vdDocument, CL_obmenoLine _clLine, Point3D _clPoint, bool _bAtStart, CL_obmenoPointSymbol _clSymbol, string _csPrecision, string _csDeviceInfo, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 9: measured points of a line");
        }

        public CL_obmenoLine JoinPolylines(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, CL_obmenoLine _clLine1, CL_obmenoLine _clLine2, string _csApplication, string _csSection)
        {
            throw new NotImplementedException("issue 9: joining lines");
        }

        /// <summary>
        /// Setzt die Linie fort: neue Punkte werden an ihr Ende gemessen
        /// </summary>
        /// <returns>letzter Punkt der Linie</returns>
        public Point3D StartAppendToLine(vdDocument _vdDocument, CL_obmenoLine _clLine, CL_obmenoLineSymbol _clSymbol, Point3D _clPicked)
        {
            throw new NotImplementedException("issue 9: extending lines");
        }

        /// <summary>
        /// Gibt die Nummern der gemessenen Punkte der Linie frei
        /// </summary>
        public void RemovePointNo(CL_obmenoLine _clLine)
        {
            throw new NotImplementedException("issue 9: measured points of a line");
        }
    }
}
