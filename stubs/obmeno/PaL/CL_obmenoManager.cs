// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointManager, CL_obmenoLineManager): the settings for new
// points and lines that the point and line menus set (number, description, layer), the point numbers in use (those of
// the store's points and of the measured points of its lines, and those the editor reserves), measured points and line
// vertices added to the store, and the line operations of the work page (parallel line, join, extend).
using System.Collections.Generic;
using System.Linq;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdObjects;
using obmeno.PaL.VDTools;

namespace obmeno.PaL
{
    /// <summary>
    /// Punktnummern und Vorgaben für neue Punkte
    /// </summary>
    public class CL_obmenoPointManager
    {
        private readonly CL_obmenoPointsAndLines m_clPaL;
        private readonly HashSet<string> m_clPointNos = new HashSet<string>();
        private string m_csDescriptionText = string.Empty;

        /// <param name="_clPaL">Speicher, dessen Punktnummern belegt sind und in den neue Punkte kommen</param>
        public CL_obmenoPointManager(CL_obmenoPointsAndLines _clPaL)
        {
            m_clPaL = _clPaL;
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
        public string PreviewOfNextPointNo => NaechstePointNo(out int _);

        /// <summary>
        /// Vergibt die Nummer des nächsten Punktes (PreviewOfNextPointNo); von Hand vorgegeben zählt PunktNo weiter
        /// </summary>
        public string NextPointNo()
        {
            string csPointNo = NaechstePointNo(out int nIndex);
            if (!PunktNo_Auto)
                PunktNo = nIndex + 1;
            return csPointNo;
        }

        /// <summary>
        /// Erste freie Nummer: automatisch ab 1, sonst PointName ab PunktNo
        /// </summary>
        /// <param name="_nIndex">ihr Index</param>
        private string NaechstePointNo(out int _nIndex)
        {
            string csName = PunktNo_Auto ? string.Empty : PointName;
            _nIndex = PunktNo_Auto ? 1 : PunktNo;
            VerifyPointNo(csName, ref _nIndex);
            return csName + _nIndex;
        }

        /// <summary>
        /// Prüft, ob die Nummer Name + Index frei ist
        /// </summary>
        /// <param name="_nIndex">zurück: der erste freie Index ab dem gegebenen</param>
        /// <returns>false, wenn die Nummer belegt war</returns>
        public bool VerifyPointNo(string _csName, ref int _nIndex)
        {
            HashSet<string> clBelegt = Belegt();
            int nStart = _nIndex;
            while (clBelegt.Contains(_csName + _nIndex))
                _nIndex++;
            return _nIndex == nStart;
        }

        public bool Contains(string _csPointNo)
        {
            return Belegt().Contains(_csPointNo);
        }

        /// <summary> Reserviert eine Nummer (der Editor, bevor er sie dem Punkt gibt) </summary>
        public void AddPointNo(string _csPointNo)
        {
            m_clPointNos.Add(_csPointNo);
        }

        /// <summary> Gibt eine reservierte Nummer frei; die Nummern der Punkte im Speicher bleiben belegt, solange sie dort sind </summary>
        public void RemovePointNo(string _csPointNo)
        {
            m_clPointNos.Remove(_csPointNo);
        }

        public void RemovePointNo(CL_obmenoPoint _clPoint)
        {
            RemovePointNo(_clPoint.Attributes.PointNo);
        }

        /// <summary>
        /// Legt einen gemessenen Punkt an: nächste Nummer, Beschreibung (DescriptionText, sonst keine), Code, Layer und
        /// Symbol; zeichnet ihn und nimmt ihn in den Speicher (Save macht der Aufrufer)
        /// </summary>
        public CL_obmenoPoint AddPoint(vdDocument _vdDocument, Point3D _clPos, CL_obmenoPointSymbol _clSymbol, string _csCode, string _csLayername)
        {
            CL_obmenoPoint clPoint = new CL_obmenoPoint(_clPos);
            clPoint.Attributes.UpdatePointNo(NextPointNo());
            clPoint.Attributes.Symbol = _clSymbol.Name;
            clPoint.Attributes.Update(_csCode, DoNoDescription ? string.Empty : DescriptionText, _csLayername);
            clPoint.Draw(_vdDocument, _clSymbol);
            m_clPaL.Points.Add(clPoint);
            return clPoint;
        }

        /// <summary> Belegte Nummern: Punkte des Speichers, gemessene Punkte seiner Linien, reservierte </summary>
        private HashSet<string> Belegt()
        {
            HashSet<string> clBelegt = new HashSet<string>(m_clPointNos);
            clBelegt.UnionWith(m_clPaL.Points.PointEntries.Values.Select(clPoint => clPoint.Attributes.PointNo));
            clBelegt.UnionWith(m_clPaL.Lines.LineEntries.Values.SelectMany(clLine => clLine.MeasuredPoints).Select(clPoint => clPoint.Attributes.PointNo));
            return clBelegt;
        }
    }

    /// <summary>
    /// Vorgaben für neue Linien, die aktive (gemessene) Linie und die Linienfunktionen der Arbeitsseite
    /// </summary>
    public class CL_obmenoLineManager
    {
        private readonly CL_obmenoPointsAndLines m_clPaL;
        private string m_csDescriptionText = string.Empty;
        private string m_csLayername = string.Empty;
        /// <summary> Linie, in die gemessen wird, und ihr Dokument </summary>
        private CL_obmenoLine m_clAktLine;
        private vdDocument m_vdDocument;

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

        #region Messen
        /// <summary>
        /// Misst einen Punkt an das Ende der aktiven Linie; gibt es keine, legt der erste Punkt sie mit dem Symbol an und
        /// nimmt sie in den Speicher (Save macht der Aufrufer)
        /// </summary>
        /// <param name="_clSymbol">Code, Layer und Aussehen einer neuen Linie</param>
        /// <param name="_clPoint">gemessener Punkt mit Nummer und Messdaten</param>
        /// <returns>die aktive Linie</returns>
        public CL_obmenoLine AddPointToLine(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, CL_obmenoPoint _clPoint)
        {
            m_vdDocument = _vdDocument;
            if (m_clAktLine == null)
            {
                m_clAktLine = NewLine(_clSymbol, new PolyLine3D());
                m_clPaL.Lines.Add(m_clAktLine);
            }
            m_clAktLine.Polyline.Add(new Point3D(_clPoint.obmenoPoint));
            _clPoint.Attributes.Layername = m_clAktLine.Attributes.Layername;
            m_clAktLine.MeasuredPoints.Add(_clPoint);
            m_clAktLine.Draw(_vdDocument);
            return m_clAktLine;
        }

        /// <summary>
        /// Nimmt den letzten Stützpunkt (und seinen gemessenen Punkt) aus der aktiven Linie
        /// </summary>
        /// <returns>der nun letzte Punkt der Linie</returns>
        public Point3D RemoveLastPointOfLine()
        {
            Point3D clLetzter = m_clAktLine.Polyline[m_clAktLine.Polyline.Count - 1];
            m_clAktLine.Polyline.RemoveAt(m_clAktLine.Polyline.Count - 1);
            CL_obmenoPoint clGemessen = m_clAktLine.MeasuredPoints.LastOrDefault(clPoint => clPoint.obmenoPoint.Equals(clLetzter));
            if (clGemessen != null)
            {
                CL_gtcVDRAW.DeleteEntitiy(m_vdDocument, clGemessen.Attributes.VdrawHandle);
                m_clAktLine.MeasuredPoints.Remove(clGemessen);
            }
            m_clAktLine.Draw(m_vdDocument);
            return new Point3D(m_clAktLine.Polyline[m_clAktLine.Polyline.Count - 1]);
        }

        /// <summary>
        /// In die aktive Linie wird nicht weiter gemessen (sie bleibt im Speicher, bis der Aufrufer sie herausnimmt)
        /// </summary>
        public void CancelLine()
        {
            m_clAktLine = null;
        }

        /// <summary>
        /// Setzt die Linie fort: neue Punkte werden an ihr Ende gemessen
        /// </summary>
        /// <returns>letzter Punkt der Linie</returns>
        public Point3D StartAppendToLine(vdDocument _vdDocument, CL_obmenoLine _clLine, CL_obmenoLineSymbol _clSymbol, Point3D _clPicked)
        {
            m_vdDocument = _vdDocument;
            m_clAktLine = _clLine;
            return new Point3D(_clLine.Polyline[_clLine.Polyline.Count - 1]);
        }

        /// <summary>
        /// Gibt die Nummern der gemessenen Punkte der Linie frei
        /// </summary>
        public void RemovePointNo(CL_obmenoLine _clLine)
        {
            foreach (CL_obmenoPoint clPoint in _clLine.MeasuredPoints)
                clPoint.Attributes.UpdatePointNo(string.Empty);
        }
        #endregion

        #region Linien erzeugen
        /// <summary>
        /// Neue Linie aus der Polylinie mit Code, Layer und Aussehen des Symbols, gezeichnet (nicht im Speicher)
        /// </summary>
        public CL_obmenoLine CreateLine(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, PolyLine3D _clPoly)
        {
            CL_obmenoLine clLine = NewLine(_clSymbol, _clPoly);
            clLine.Draw(_vdDocument);
            return clLine;
        }

        /// <summary>
        /// Parallele zur Polylinie der Parameter als neue Linie des Symbols (nicht im Speicher)
        /// </summary>
        public CL_obmenoLine CreatePoly3DOffset(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, CL_gtcPolyOffsetParameter _clPar, string _csApplication, string _csSection)
        {
            return CreateLine(_vdDocument, _clSymbol, CL_obmenoVDRAW.Parallele(_clPar));
        }

        /// <summary>
        /// Setzt einen gemessenen (gewählten) Punkt als ersten oder letzten Stützpunkt an die Linie
        /// </summary>
        public void AddMeasuredStartOrEndPointToLine(vdDocument _vdDocument, CL_obmenoLine _clLine, Point3D _clPoint, bool _bAtStart, CL_obmenoPointSymbol _clSymbol, string _csPrecision, string _csDeviceInfo, string _csApplication, string _csSection)
        {
            CL_obmenoPoint clPoint = new CL_obmenoPoint(_clPoint);
            clPoint.Attributes.UpdatePointNo(new CL_obmenoPointManager(m_clPaL).NextPointNo());
            clPoint.Attributes.Symbol = _clSymbol.Name;
            clPoint.Attributes.Layername = _clLine.Attributes.Layername;
            clPoint.Attributes.Precision = _csPrecision;
            clPoint.Attributes.DeviceInfo = _csDeviceInfo;
            _clLine.Polyline.Insert(_bAtStart ? 0 : _clLine.Polyline.Count, new Point3D(_clPoint));
            _clLine.MeasuredPoints.Add(clPoint);
            _clLine.Draw(_vdDocument);
        }

        /// <summary>
        /// Verbindet zwei Linien zu einer neuen Linie des Symbols: die Enden, die einander am nächsten liegen, werden
        /// verbunden (ein gemeinsamer Endpunkt nur einmal). Die gemessenen Punkte beider Linien gehören zur neuen Linie;
        /// sie werden mit DrawAllMeasuredPoints gezeichnet, wenn die alten Linien entfernt sind.
        /// </summary>
        /// <returns>die neue Linie, gezeichnet (nicht im Speicher)</returns>
        public CL_obmenoLine JoinPolylines(vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, CL_obmenoLine _clLine1, CL_obmenoLine _clLine2, string _csApplication, string _csSection)
        {
            PolyLine3D clPoly1 = new PolyLine3D(), clPoly2 = new PolyLine3D();
            clPoly1.AddRange(_clLine1.Polyline);
            clPoly2.AddRange(_clLine2.Polyline);
            double dEndeAnfang = clPoly1.Last().Distance2D(clPoly2.First()), dEndeEnde = clPoly1.Last().Distance2D(clPoly2.Last());
            double dAnfangAnfang = clPoly1.First().Distance2D(clPoly2.First()), dAnfangEnde = clPoly1.First().Distance2D(clPoly2.Last());
            double dMin = new[] { dEndeAnfang, dEndeEnde, dAnfangAnfang, dAnfangEnde }.Min();
            if (dMin == dAnfangEnde)
            {
                PolyLine3D clTausch = clPoly1;
                clPoly1 = clPoly2;
                clPoly2 = clTausch;
            }
            else if (dMin == dAnfangAnfang)
                clPoly1.Reverse();
            else if (dMin == dEndeEnde)
                clPoly2.Reverse();
            if (clPoly1.Last().IDENT_3D(clPoly2.First()))
                clPoly2.RemoveAt(0);
            clPoly1.AddRange(clPoly2);

            CL_obmenoLine clLine = CreateLine(_vdDocument, _clSymbol, clPoly1);
            clLine.MeasuredPoints.AddRange(_clLine1.MeasuredPoints.Concat(_clLine2.MeasuredPoints));
            clLine.KeysOfDedicatedDgms.AddRange(_clLine1.KeysOfDedicatedDgms.Union(_clLine2.KeysOfDedicatedDgms));
            clLine.Attributes.UpdateAttachment(_clLine1.Attributes.Attachment);
            return clLine;
        }

        /// <summary>
        /// Linie mit Code, Layer (DoAutoLayer: der des Symbols), Beschreibung und Aussehen des Symbols
        /// </summary>
        private CL_obmenoLine NewLine(CL_obmenoLineSymbol _clSymbol, PolyLine3D _clPoly)
        {
            CL_obmenoLine clLine = new CL_obmenoLine { Polyline = _clPoly };
            clLine.Attributes.Update(_clSymbol.Code, DoNoDescription ? string.Empty : DescriptionText, DoAutoLayer ? _clSymbol.Layername : Layername);
            clLine.Attributes.Width = _clSymbol.Width;
            clLine.Attributes.Symbol = _clSymbol.Symbol;
            clLine.Attributes.gtcColor.Argb = _clSymbol.Argb;
            clLine.Attributes.Closed = _clPoly.Closed;
            return clLine;
        }
        #endregion
    }
}
