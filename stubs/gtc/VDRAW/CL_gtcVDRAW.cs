// Stand-in for the maker's gtc library (gtc.VDRAW, newer name aldenor.VDRAW.CL_aldenorVDRAW): CAD helpers that draw into
// and read from the MiviTro document. Selections by the user (GetPolygon ...) go through the engine's pick: the line or
// polyline nearest to the point the user shows (within 10 pixels) is taken.
using System;
using System.Drawing;
using System.IO;
using gtc.GEO;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace gtc.VDRAW
{
    /// <summary>
    /// Hilfsfunktionen für das Zeichnen im MiviTro-Dokument
    /// </summary>
    public static class CL_gtcVDRAW
    {
        #region Zeichnen
        /// <summary>
        /// Zeichnet eine Linie
        /// </summary>
        /// <returns>Handle der Linie</returns>
        public static vdHandle CreateLine(vdDocument _vdDocument, Point3D _clPkt1, Point3D _clPkt2, string _csLayer, Color _Farbe, double _dPenWidth, CL_gtcXData _clXData)
        {
            vdLine vdLin = new vdLine();
            vdLin.StartPoint = ToGPoint(_clPkt1);
            vdLin.EndPoint = ToGPoint(_clPkt2);
            vdLin.PenColor.SystemColor = _Farbe;
            return Hinzufuegen(_vdDocument, vdLin, _csLayer, _dPenWidth);
        }

        /// <summary>
        /// Zeichnet eine Kugel
        /// </summary>
        /// <returns>Handle der Kugel</returns>
        public static vdHandle CreateSphere(vdDocument _vdDocument, Point3D _clMitte, double _dRadius, string _csLayer, Color _Farbe, CL_gtcXData _clXData)
        {
            vdSphere vdSph = new vdSphere();
            vdSph.Center = ToGPoint(_clMitte);
            vdSph.Radius = _dRadius;
            vdSph.PenColor.SystemColor = _Farbe;
            return Hinzufuegen(_vdDocument, vdSph, _csLayer, 0.0);
        }

        /// <summary>
        /// Zeichnet einen Kreisring (Ringbreite als Stiftbreite), gefüllt in der Füllfarbe, sonst in der Randfarbe
        /// </summary>
        /// <param name="_bKontur">wird vom Stand-in nicht ausgewertet</param>
        /// <returns>Handle des Rings</returns>
        public static vdHandle CreateCircleRing(vdDocument _vdDocument, Point3D _clMitte, double _dRadius, double _dRingBreite, string _csLayer, Color _FuellFarbe, VdConstFill _eFuellung, bool _bKontur, Color _RandFarbe, CL_gtcXData _clXData)
        {
            vdCircle vdCirc = new vdCircle();
            vdCirc.Center = ToGPoint(_clMitte);
            vdCirc.Radius = _dRadius;
            vdCirc.PenColor.SystemColor = (_eFuellung == VdConstFill.VdFillYes) ? _FuellFarbe : _RandFarbe;
            return Hinzufuegen(_vdDocument, vdCirc, _csLayer, _dRingBreite);
        }

        /// <summary>
        /// Zeichnet eine 3D-Polylinie
        /// </summary>
        /// <param name="_nColorIndex">ACI-Farbindex</param>
        /// <returns>Handle der Polylinie</returns>
        public static vdHandle CreatePolyline3D(vdDocument _vdDocument, PolyLine3D _clPoly, double _dPenWidth, string _csLayer, int _nColorIndex, CL_gtcXData _clXData)
        {
            vdPolyline vdPoly = new vdPolyline();
            foreach (Point3D clPunkt in _clPoly)
                vdPoly.VertexList.Add(ToGPoint(clPunkt));
            vdPoly.Flag = _clPoly.Closed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            vdPoly.PenColor.ColorIndex = _nColorIndex;
            return Hinzufuegen(_vdDocument, vdPoly, _csLayer, _dPenWidth);
        }

        /// <summary>
        /// Fügt den Block aus einer Zeichnungsdatei am Einfügepunkt ein. Die Block-Dateien sind im Stand-in leere
        /// Platzhalter: der Block (Name = Dateiname) ist leer.
        /// </summary>
        /// <returns>Handle der Einfügung</returns>
        public static vdHandle BlockInsert_HDL(vdDocument _vdDocument, string _csDateiPfad, Point3D _clEinfuegePkt, double _dMassstab, double _dDrehung, string _csLayer, CL_gtcXData _clXData)
        {
            if (!File.Exists(_csDateiPfad))
                throw new FileNotFoundException("Block-Datei nicht vorhanden", _csDateiPfad);
            string csBlock = Path.GetFileNameWithoutExtension(_csDateiPfad);
            vdBlock vdBlk = _vdDocument.Blocks.FindName(csBlock);
            if (vdBlk == null)
            {
                vdBlk = new vdBlock { Name = csBlock };
                _vdDocument.Blocks.Add(vdBlk);
            }
            vdInsert vdIns = new vdInsert();
            vdIns.Block = vdBlk;
            vdIns.InsertionPoint = ToGPoint(_clEinfuegePkt);
            vdIns.Xscale = vdIns.Yscale = vdIns.Zscale = _dMassstab;
            vdIns.Rotation = _dDrehung;
            return Hinzufuegen(_vdDocument, vdIns, _csLayer, 0.0);
        }

        /// <summary>
        /// Löscht ein Objekt aus dem Dokument (ein null-Handle wird übergangen)
        /// </summary>
        public static void DeleteEntitiy(vdDocument _vdDocument, vdHandle _vdHandle)
        {
            vdFigure vdFig = (vdFigure)_vdDocument.FindFromHandle(_vdHandle, typeof(vdFigure));
            if (vdFig != null)
                _vdDocument.Model.Entities.RemoveItem(vdFig);
        }

        /// <summary>
        /// Handle des zuletzt hinzugefügten Objekts (null bei leerem Dokument)
        /// </summary>
        public static vdHandle HandleOfLastEntity(vdDocument _vdDocument)
        {
            return _vdDocument.Model.Entities.Count > 0 ? _vdDocument.Model.Entities[_vdDocument.Model.Entities.Count - 1].Handle : null;
        }

        /// <summary>
        /// Hebt ein Objekt hervor oder nimmt die Hervorhebung zurück
        /// </summary>
        public static void HighLightEntity(vdDocument _vdDocument, vdHandle _vdHandle, bool _bAn)
        {
            vdFigure vdFig = (vdFigure)_vdDocument.FindFromHandle(_vdHandle, typeof(vdFigure));
            if (vdFig != null)
                vdFig.HighLight = _bAn;
        }

        /// <summary>
        /// Legt das Objekt auf den Layer (wird bei Bedarf angelegt) und fügt es dem Modell hinzu
        /// </summary>
        public static vdHandle Hinzufuegen(vdDocument _vdDocument, vdFigure _vdFigure, string _csLayer, double _dPenWidth)
        {
            _vdFigure.Layer = _vdDocument.Layers.FindName(_csLayer) ?? _vdDocument.Layers.Add(_csLayer);
            _vdFigure.PenWidth = _dPenWidth;
            _vdDocument.Model.Entities.AddItem(_vdFigure);
            return _vdFigure.Handle;
        }

        private static gPoint ToGPoint(Point3D _clPoint)
        {
            return new gPoint(_clPoint.X, _clPoint.Y, _clPoint.Z);
        }
        #endregion

        #region Layer
        /// <summary>
        /// Löscht alle Objekte des Layers aus dem Dokument
        /// </summary>
        public static void DeleteAllEntitiesOfLayer(string _csLayer, vdDocument _vdDocument)
        {
            _vdDocument.Model.Entities.RemoveAll(vdFig => string.Equals(vdFig.Layer.Name, _csLayer, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Löscht den Layer mit allen seinen Objekten
        /// </summary>
        public static void DeleteLayer(string _csLayer, vdDocument _vdDocument)
        {
            DeleteAllEntitiesOfLayer(_csLayer, _vdDocument);
            _vdDocument.Layers.Remove(_vdDocument.Layers.FindName(_csLayer));
        }

        /// <summary>
        /// Friert den Layer ein oder taut ihn auf
        /// </summary>
        public static void LayerFreeze(string _csLayer, bool _bFrozen, vdDocument _vdDocument)
        {
            _vdDocument.Layers.FindName(_csLayer).Frozen = _bFrozen;
        }
        #endregion

        #region Auswahl durch den Benutzer
        /// <summary>
        /// Polylinie (oder Linie) vom Benutzer wählen lassen: der Benutzer zeigt einen Punkt (Aktion der Engine), die
        /// sichtbare Linie oder Polylinie, die ihm am nächsten liegt (höchstens 10 Bildpunkte), ist gewählt
        /// </summary>
        /// <param name="_clPick">gezeigter Punkt, null bei Abbruch</param>
        /// <returns>Handle der gewählten Linie, null bei Abbruch oder ohne Linie in der Nähe</returns>
        public static vdHandle GetPolygon(vdDocument _vdDocument, string _csAufforderung, out Point3D _clPick)
        {
            _clPick = null;
            if (_vdDocument.ActionUtility.getUserPoint(out gPoint vdPick) != MiviTro.Actions.StatusCode.Success)
                return null;
            _clPick = new Point3D(vdPick.x, vdPick.y, vdPick.z);
            double dMin = 10.0 * _vdDocument.ActiveLayOut.ViewSize / _vdDocument.ActiveLayOut.DisplayHeight;
            vdHandle vdGewählt = null;
            foreach (vdFigure vdFig in _vdDocument.Model.Entities)
            {
                if (vdFig.Deleted || !vdFig.Layer.On || vdFig.Layer.Frozen || !Is3DLineObject(vdFig))
                    continue;
                PolyLine3D clPoly = GetPolyVekFromEntity(vdFig, false);
                int nStrecken = clPoly.Closed ? clPoly.Count : clPoly.Count - 1;
                for (int i = 0; i < clPoly.Count; i++)
                {
                    Point3D clFuss = (i < nStrecken) ? gtcGeo.LotPntLine2D(_clPick, clPoly[i], clPoly[(i + 1) % clPoly.Count], true) : null;
                    double dAbstand = Math.Min(_clPick.Distance2D(clPoly[i]), clFuss != null ? _clPick.Distance2D(clFuss) : double.MaxValue);
                    if (dAbstand <= dMin)
                    {
                        dMin = dAbstand;
                        vdGewählt = vdFig.Handle;
                    }
                }
            }
            return vdGewählt;
        }

        /// <summary>
        /// Polylinie (oder Linie) vom Benutzer wählen lassen
        /// </summary>
        /// <returns>Handle der gewählten Linie, null bei Abbruch</returns>
        public static vdHandle GetPolygon(vdDocument _vdDocument, string _csAufforderung)
        {
            return GetPolygon(_vdDocument, _csAufforderung, out Point3D _);
        }

        /// <summary>
        /// Linie, Polylinie oder Bogen vom Benutzer wählen lassen
        /// </summary>
        /// <returns>Handle des gewählten Objekts, null bei Abbruch</returns>
        public static vdHandle GetPolygon_LineArc(vdDocument _vdDocument, string _csAufforderung)
        {
            return GetPolygon(_vdDocument, _csAufforderung, out Point3D _);
        }
        #endregion

        #region Linienobjekte
        /// <summary>
        /// true für Linien und Polylinien
        /// </summary>
        public static bool Is3DLineObject(vdFigure _vdFigure)
        {
            return _vdFigure is vdLine || _vdFigure is vdPolyline;
        }

        /// <summary>
        /// Stützpunkte einer Linie oder Polylinie in Weltkoordinaten
        /// </summary>
        /// <param name="_b3D">true = mit Höhe, false = Z auf 0</param>
        /// <returns>Polylinie, null bei anderen Objekten</returns>
        public static PolyLine3D GetPolyVekFromEntity(vdFigure _vdFigure, bool _b3D)
        {
            PolyLine3D clPoly = new PolyLine3D();
            if (_vdFigure is vdLine vdLin)
            {
                clPoly.Add(new Point3D(vdLin.StartPoint.x, vdLin.StartPoint.y, _b3D ? vdLin.StartPoint.z : 0.0));
                clPoly.Add(new Point3D(vdLin.EndPoint.x, vdLin.EndPoint.y, _b3D ? vdLin.EndPoint.z : 0.0));
            }
            else if (_vdFigure is vdPolyline vdPoly)
            {
                foreach (Vertex vdVertex in vdPoly.VertexList)
                    clPoly.Add(new Point3D(vdVertex.x, vdVertex.y, _b3D ? vdVertex.z : 0.0));
                clPoly.Closed = vdPoly.Flag == VdConstPlineFlag.PlFlagCLOSE;
            }
            else
                return null;
            return clPoly;
        }

        /// <summary>
        /// Stützpunkte der Linie oder Polylinie mit diesem Handle, stets mit Höhe (das Linienbündel hebt sie um den
        /// vertikalen Abstand)
        /// </summary>
        /// <param name="_b3D">wird vom Stand-in nicht ausgewertet</param>
        /// <returns>Polylinie, null bei anderen oder fehlenden Objekten</returns>
        public static PolyLine3D GetPolyVekFromEntity(vdDocument _vdDocument, vdHandle _vdHandle, bool _b3D)
        {
            return GetPolyVekFromEntity((vdFigure)_vdDocument.FindFromHandle(_vdHandle, typeof(vdFigure)), true);
        }

        /// <summary>
        /// Seite des Punktes zur Polylinie, bezogen auf die Richtung der nächstgelegenen Strecke
        /// </summary>
        /// <param name="_bIsLeft">true = links, false = rechts</param>
        /// <returns>false, wenn die Polylinie keine Strecke hat</returns>
        public static bool GetSideOfPoly(Point3D _clPoint, PolyLine3D _clPoly, out bool _bIsLeft)
        {
            _bIsLeft = false;
            double dMin = double.MaxValue;
            int nStrecken = _clPoly.Closed ? _clPoly.Count : _clPoly.Count - 1;
            for (int i = 0; i < nStrecken; i++)
            {
                Point3D clA = _clPoly[i], clB = _clPoly[(i + 1) % _clPoly.Count];
                Point3D clFuss = gtcGeo.LotPntLine2D(_clPoint, clA, clB, true);
                double dAbstand = (clFuss != null) ? clFuss.Distance2D(_clPoint) : Math.Min(clA.Distance2D(_clPoint), clB.Distance2D(_clPoint));
                if (dAbstand < dMin)
                {
                    dMin = dAbstand;
                    _bIsLeft = (clB.X - clA.X) * (_clPoint.Y - clA.Y) - (clB.Y - clA.Y) * (_clPoint.X - clA.X) > 0.0;
                }
            }
            return nStrecken > 0;
        }
        #endregion
    }
}
