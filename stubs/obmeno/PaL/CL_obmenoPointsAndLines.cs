// Stand-in for the maker's obmeno.PaL library (CL_obmenoPointsAndLines): the points, lines and DGM entries of a Gewerk,
// stored as PointsAndLines.xml in the Gewerk folder (XmlSerializer; elements it does not know are kept as they are),
// drawn into the document (points as inserts of their symbol's block, lines as 3D polylines on their layer). Each
// drawn entity's handle is kept in the item's Attributes.VdrawHandle, so that a pick finds the item; a changed item is
// drawn again at its entity (the handle stays). CSV export of all points and line vertices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;
using obmeno.PaL.VDTools;
using obmeno.Util;

namespace obmeno.PaL
{
    public partial class CL_obmenoPointsAndLines
    {
        #region Inhalt
        /// <summary> Pfad der Datei, aus der gelesen und in die gespeichert wird </summary>
        public string FullFileName { get; set; } = string.Empty;

        public CL_obmenoPoints Points { get; set; } = new CL_obmenoPoints();
        public CL_obmenoLines Lines { get; set; } = new CL_obmenoLines();
        public CL_obmenoDgms DGMs { get; set; } = new CL_obmenoDgms();

        /// <summary> Der übrige Inhalt der Datei, unverändert weitergegeben </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public System.Xml.XmlElement[] Inhalt { get; set; }
        #endregion

        #region Laden und Speichern
        /// <summary>
        /// Liest den Speicher aus der Datei; fehlt sie, ist er leer. Save schreibt in diese Datei.
        /// </summary>
        public static CL_obmenoPointsAndLines Load(string _csFile)
        {
            CL_obmenoPointsAndLines clPaL = File.Exists(_csFile) ? Cl_XmlSerDeser<CL_obmenoPointsAndLines>.DeserializeXMLFile(_csFile) : new CL_obmenoPointsAndLines();
            clPaL.FullFileName = _csFile;
            foreach (CL_obmenoLine clLine in clPaL.Lines.LineEntries.Values)
                clLine.Polyline.Closed = clLine.Attributes.Closed;
            return clPaL;
        }

        public void Save()
        {
            Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(FullFileName, this);
        }

        public void AddAndSave(CL_obmenoLine _clLine)
        {
            Lines.Add(_clLine);
            Save();
        }

        public void RemoveAndSave(CL_obmenoPoint _clPoint, vdDocument _vdDocument)
        {
            Points.Remove(_clPoint, _vdDocument);
            Save();
        }

        public void RemoveAndSave(CL_obmenoLine _clLine, vdDocument _vdDocument)
        {
            Lines.Remove(_clLine, _vdDocument);
            Save();
        }

        /// <summary>
        /// Zeichnet den geänderten Punkt neu (seine Einfügung behält den Handle: Lage, Layer, Symbolblock) und speichert
        /// </summary>
        /// <param name="_csSymbolPathRelative">Block-Datei des Symbols relativ zum Symbolordner</param>
        /// <param name="_csApplication">Programm und Datei (FullFileName ist schon gesetzt)</param>
        public void UpdateAndSave(CL_obmenoPoint _clPoint, vdDocument _vdDocument, string _csSymbolPathRelative, string _csApplication, string _csSection)
        {
            vdInsert vdIns = (vdInsert)_vdDocument.FindFromHandle(_clPoint.Attributes.VdrawHandle, typeof(vdInsert));
            if (vdIns != null)
            {
                vdIns.Block = _vdDocument.Blocks.FindName(Path.GetFileNameWithoutExtension(_csSymbolPathRelative)) ?? vdIns.Block;
                vdIns.InsertionPoint = new gPoint(_clPoint.obmenoPoint.X, _clPoint.obmenoPoint.Y, _clPoint.obmenoPoint.Z);
                if (!string.IsNullOrEmpty(_clPoint.Attributes.Layername))
                    vdIns.Layer = _vdDocument.Layers.FindName(_clPoint.Attributes.Layername) ?? _vdDocument.Layers.Add(_clPoint.Attributes.Layername);
            }
            Save();
        }

        /// <summary>
        /// Übernimmt das Aussehen des Symbols (Stiftbreite, Linienart, Farbe; null: das bisherige), zeichnet die Linie an
        /// ihrer Polylinie neu (der Handle bleibt) und ihre gemessenen Punkte, und speichert
        /// </summary>
        public void UpdateAndSave(CL_obmenoLine _clLine, vdDocument _vdDocument, CL_obmenoLineSymbol _clSymbol, string _csApplication, string _csSection)
        {
            if (_clSymbol != null)
            {
                _clLine.Attributes.Width = _clSymbol.Width;
                _clLine.Attributes.Symbol = _clSymbol.Symbol;
                _clLine.Attributes.gtcColor.Argb = _clSymbol.Argb;
            }
            _clLine.Draw(_vdDocument);
            Save();
        }

        /// <summary>
        /// Schreibt alle Punkte und die Stützpunkte aller Linien als CSV-Datei (Trennzeichen ";", Punkt als
        /// Dezimalzeichen): Typ;Nummer;X;Y;Z;Code;Beschreibung;Layer;Anhang. Nummer einer Linie: Schlüssel-Stützpunkt.
        /// </summary>
        /// <returns>false, wenn die Datei nicht geschrieben werden kann</returns>
        public bool WriteToCsvWithAllItems(string _csFile)
        {
            List<string> csZeilen = new List<string> { "Typ;Nummer;X;Y;Z;Code;Beschreibung;Layer;Anhang" };
            foreach (CL_obmenoPoint clPoint in Points.PointEntries.Values)
                csZeilen.Add(CsvZeile("Punkt", clPoint.Attributes.PointNo, clPoint.obmenoPoint, clPoint.Attributes));
            foreach (KeyValuePair<int, CL_obmenoLine> clEintrag in Lines.LineEntries)
                for (int i = 0; i < clEintrag.Value.Polyline.Count; i++)
                    csZeilen.Add(CsvZeile("Linie", clEintrag.Key + "-" + (i + 1), clEintrag.Value.Polyline[i], clEintrag.Value.Attributes));
            try
            {
                File.WriteAllLines(_csFile, csZeilen);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        private static string CsvZeile(string _csTyp, string _csNummer, Point3D _clPunkt, CL_PaL_BaseAttributes _clAttribute)
        {
            return string.Join(";", _csTyp, _csNummer, _clPunkt.X.ToString("F3", CultureInfo.InvariantCulture), _clPunkt.Y.ToString("F3", CultureInfo.InvariantCulture),
                _clPunkt.Z.ToString("F3", CultureInfo.InvariantCulture), _clAttribute.Code, _clAttribute.Description, _clAttribute.Layername, _clAttribute.Attachment);
        }
        #endregion

        #region Zeichnen und Auswählen
        /// <summary>
        /// Zeichnet alle Punkte (als Einfügung ihres Symbols) und Linien (im Aussehen, das sie selbst tragen)
        /// </summary>
        public void DrawAll(vdDocument _vdDocument, CL_obmenoPointSymbols _clPointSymbols, CL_obmenoLineSymbols _clLineSymbols)
        {
            foreach (CL_obmenoPoint clPoint in Points.PointEntries.Values)
                clPoint.Draw(_vdDocument, _clPointSymbols.GetItem_Symbol(clPoint.Attributes.Symbol));
            foreach (CL_obmenoLine clLine in Lines.LineEntries.Values)
                clLine.Draw(_vdDocument);
        }

        /// <summary>
        /// Lässt den Benutzer einen Punkt oder eine Linie wählen: gespeicherte (auch Fest- und Absteckpunkte) oder
        /// Objekte des Plans. Das gewählte Objekt wird hervorgehoben.
        /// </summary>
        /// <param name="_bIsOBMENO">ein gespeicherter Punkt oder eine gespeicherte Linie</param>
        /// <param name="_clPoint">Lage des gewählten Punktes (Einfügung)</param>
        /// <param name="_clPolyline">Stützpunkte der gewählten Linie</param>
        /// <param name="_bPicked">false bei Abbruch</param>
        /// <returns>Handle des gewählten Objekts, null bei Abbruch</returns>
        public vdHandle Select_PointOrLine(vdDocument _vdDocument, string _csPrompt, CL_obmenoFixAndStakeOutPoints _clFixAndStakeOutPoints,
            out CL_obmenoPoint _clOBMENOPoint, out CL_obmenoLine _clOBMENOLine, out bool _bIsOBMENO, out bool _bIsPoint,
            out Point3D _clPoint, out PolyLine3D _clPolyline, out bool _bPicked)
        {
            vdFigure vdFig = CL_obmenoVDRAW.PickEntity(_vdDocument, out gPoint _);
            vdHandle vdHandle = vdFig?.Handle;
            _clOBMENOPoint = Points.PointEntries.Values.Concat(_clFixAndStakeOutPoints.FixPoints.PointEntries.Values).Concat(_clFixAndStakeOutPoints.StakeOutPoints.PointEntries.Values)
                .FirstOrDefault(clPoint => vdHandle != null && clPoint.Attributes.VdrawHandle == vdHandle);
            _clOBMENOLine = Lines.LineEntries.Values.FirstOrDefault(clLine => vdHandle != null && clLine.Attributes.VdrawHandle == vdHandle);
            _bIsOBMENO = _clOBMENOPoint != null || _clOBMENOLine != null;
            _bIsPoint = vdFig is vdInsert;
            _clPoint = (vdFig is vdInsert vdIns) ? new Point3D(vdIns.InsertionPoint.x, vdIns.InsertionPoint.y, vdIns.InsertionPoint.z) : null;
            _clPolyline = (vdFig != null && !_bIsPoint) ? CL_gtcVDRAW.GetPolyVekFromEntity(vdFig, true) : null;
            _bPicked = vdFig != null;
            CL_gtcVDRAW.HighLightEntity(_vdDocument, vdHandle, true);
            return vdHandle;
        }

        /// <summary>
        /// Lässt den Benutzer eine gespeicherte Linie wählen
        /// </summary>
        /// <returns>Handle der Linie, null bei Abbruch</returns>
        /// <exception cref="InvalidOperationException">das gewählte Objekt ist keine gespeicherte Linie</exception>
        public vdHandle Select_Line(vdDocument _vdDocument, string _csPrompt, out CL_obmenoLine _clLine)
        {
            return Select_Line(_vdDocument, _csPrompt, out _clLine, out Point3D _);
        }

        /// <param name="_clPicked">der gezeigte Punkt</param>
        public vdHandle Select_Line(vdDocument _vdDocument, string _csPrompt, out CL_obmenoLine _clLine, out Point3D _clPicked)
        {
            vdFigure vdFig = CL_obmenoVDRAW.PickEntity(_vdDocument, out gPoint vdPick);
            _clLine = null;
            _clPicked = null;
            if (vdFig == null)
                return null;
            _clPicked = new Point3D(vdPick.x, vdPick.y, vdPick.z);
            _clLine = Lines.LineEntries.Values.First(clLine => clLine.Attributes.VdrawHandle == vdFig.Handle);
            return vdFig.Handle;
        }
        #endregion
    }
}
