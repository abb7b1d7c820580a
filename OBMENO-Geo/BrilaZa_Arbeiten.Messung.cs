using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using aldenor.Tools;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdObjects;
using obmeno.PaL;
using obmeno.WPF.OBMENO_Button;
using OBMENOMessageBoxen;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Messen von Punkten und Linien, Zeitmessung, erweiterte Funktionen, Maßband
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Felder

        /// <summary> Layer der Hilfsfiguren (Zwischenpunkte, Flucht, Gummiband) </summary>
        private const string m_csLayerMessung = "OBMENO_Messung_Temp";

        /// <summary> Positionen, die während der Zeitmessung ankommen </summary>
        private readonly List<Point3D> m_liMesswerte = new List<Point3D>();

        /// <summary> Hilfsfiguren der erweiterten Funktionen und des Maßbands </summary>
        private readonly List<vdHandle> m_liTempFiguren = new List<vdHandle>();

        private vdHandle m_vdHndlGummiband;

        /// <summary> Messart vor dem Maßband (danach wieder gesetzt) </summary>
        private eMeasurementMode m_eModeVorMaßband;

        /// <summary> Anhang (Datei im Medienordner) für den nächsten gemessenen Punkt </summary>
        internal string m_csAnhang = string.Empty;

        #endregion

        #region Messen

        /// <summary>
        /// Übernimmt eine Messung: je nach Messart einen Punkt, einen Stützpunkt der aktiven Linie, einen Schritt einer
        /// erweiterten Funktion, einen Punkt des Baugrubenassistenten oder den Anfang des Maßbands
        /// </summary>
        /// <param name="bIsPoint">false: Maßband</param>
        /// <param name="clPos">gemessene Bodenposition (lokal)</param>
        /// <param name="clWGS84">dieselbe Position in WGS84</param>
        /// <param name="dSdevH">Standardabweichung der Lage [m], NaN ohne Angabe</param>
        /// <param name="dSdevV">Standardabweichung der Höhe [m]</param>
        internal void Command_Messung(bool bIsPoint, Point3D clPos, WGS84Point clWGS84, double dSdevH, double dSdevV)
        {
            Point3D clMess = new Point3D(clPos);
            // This is set before the branch, so a tape-measure reading also replaces the accuracy
            // for the next stored point. NaN leaves it empty.
            m_csPunktGenauigkeit = double.IsNaN(dSdevH) ? string.Empty : string.Format(cultInfo, "H: {0:F3} V: {1:F3}", dSdevH, dSdevV);

            // A tape-measure reading bypasses the mode and the symbol checks below.
            if (!bIsPoint)
            {
                Maßband_Punkt(clMess);
                return;
            }

            // grün wird der Messknopf auch durch die Position: ohne Symbol wird nicht gemessen
            if (m_eMeasurementMode == eMeasurementMode.Punkt && m_clPunktMenu.m_clSelectedPointSymbol == null)
            {
                m_clPunktMenu.Start_Flicker_Timer();
                return;
            }
            // For a line, a missing symbol blocks only the first point. An active line keeps the
            // symbol it was created with.
            if (m_eMeasurementMode == eMeasurementMode.Linie && m_obmenoCurrentLine == null && m_clLinieMenu.m_clSelectedLineSymbol == null)
            {
                m_clLinieMenu.txt_Symbol_auswahl.Visibility = Visibility.Visible;
                return;
            }

            switch (m_eMeasurementMode)
            {
                case eMeasurementMode.Punkt:
                case eMeasurementMode.Punkt_Präzisionsmessung:
                    Punkt_Speichern(clMess, clWGS84);
                    break;
                case eMeasurementMode.Punkt_Versatz:
                    // The offset is added to the measured height. The WGS84 position is then
                    // derived from the shifted point instead of the received one.
                    clMess.Z += m_dVerticalOffsetPointOrLine;
                    Punkt_Speichern(clMess, GroundToWGS84(clMess));
                    break;
                case eMeasurementMode.Punkt_Meterstab:
                    // Messung 1 am Maß 1, Messung 2 am Ende (Gesamtlänge): der Punkt liegt am Anfang des Meterstabs
                    Hilfspunkt(clMess);
                    // A total length not above Maß 1 would make the divisor below zero or
                    // negative. The collected points are then dropped, and the function restarts.
                    if (m_liPoints.Count == 2 && m_dMeterstab_2 <= m_dMeterstab_1)
                    {
                        Funktion_Neu();
                        Meldung("WARN_WertUngültig", "Der eingegebene Wert ist nicht gültig.");
                    }
                    else if (m_liPoints.Count == 2)
                    {
                        Point3D clMaß1 = m_liPoints[0], clEnde = m_liPoints[1];
                        // The point lies at the start of the folding rule, so the line from the
                        // end through Maß 1 is extended to the full length. The factor is the
                        // total length over the distance from the end to Maß 1. Example: Maß 1 =
                        // 0.5 and total = 2.0 gives factor 2.0 / 1.5 = 1.333, so a Maß 1 that is
                        // 1.5 m from the end is carried on to 2.0 m.
                        double dFaktor = m_dMeterstab_2 / (m_dMeterstab_2 - m_dMeterstab_1);
                        Punkt_Berechnet(new Point3D(clEnde.X + (clMaß1.X - clEnde.X) * dFaktor, clEnde.Y + (clMaß1.Y - clEnde.Y) * dFaktor, clEnde.Z + (clMaß1.Z - clEnde.Z) * dFaktor));
                    }
                    break;
                case eMeasurementMode.Punkt_Einfluchten:
                    // zwei Fluchtpunkte, dann jeder Punkt lotrecht in die Flucht (mit seiner gemessenen Höhe)
                    if (m_liPoints.Count < 2)
                    {
                        Hilfspunkt(clMess);
                        // The flight line is drawn once, when the second flight point arrives.
                        if (m_liPoints.Count == 2)
                            m_liTempFiguren.Add(CL_gtcVDRAW.CreateLine(m_vdDokument, m_liPoints[0], m_liPoints[1], m_csLayerMessung, System.Drawing.Color.OrangeRed, 0.0, null));
                    }
                    else
                    {
                        // The foot of the perpendicular is taken in the plane. The next line gives
                        // it the height that was measured.
                        Point3D clFuss = gtcGeo.LotPntLine2D(clMess, m_liPoints[0], m_liPoints[1], false);
                        clFuss.Z = clMess.Z;
                        Punkt_Speichern(clFuss, GroundToWGS84(clFuss));
                    }
                    break;
                case eMeasurementMode.Punkt_HoeheLage:
                    // 1. Messung: Lage, 2. Messung: Höhe
                    if (m_liPoints.Count == 0) Hilfspunkt(clMess);
                    else Punkt_Berechnet(new Point3D(m_liPoints[0].X, m_liPoints[0].Y, clMess.Z));
                    break;
                case eMeasurementMode.Punkt_RadienMittelpunkt:
                    // drei Punkte auf dem Bogen: Mittelpunkt des Kreises durch sie
                    Hilfspunkt(clMess);
                    if (m_liPoints.Count == 3)
                    {
                        Point3D clMitte;
                        double dRadius;
                        if (Kreis(m_liPoints, out clMitte, out dRadius))
                            Punkt_Berechnet(clMitte);
                        else
                        {
                            Funktion_Neu();
                            Meldung("MSG_KeinKreis", "Die Punkte liegen auf einer Geraden: es gibt keinen Kreis durch sie.");
                        }
                    }
                    break;
                case eMeasurementMode.Linie:
                case eMeasurementMode.Linie_Erweitern:
                    Linie_Punkt(clMess, clWGS84);
                    break;
                case eMeasurementMode.Linie_Versatz:
                    clMess.Z += m_dVerticalOffsetPointOrLine;
                    Linie_Punkt(clMess, GroundToWGS84(clMess));
                    break;
                case eMeasurementMode.Linie_Bogen:
                    // Punkte auf dem Bogen sammeln; "Linie beenden" erzeugt den Bogen, "schließen"/"als Fläche" den Kreis
                    Hilfspunkt(clMess);
                    // The first point on the arc locks the extended buttons. End, close and area
                    // remain disabled until three points exist, because a circle needs three.
                    if (m_liPoints.Count == 1)
                    {
                        m_clLinieMenu.ErweiterteButtons_Enable(false);
                        Line_Messung_aktiv(true);
                    }
                    SetLineButtons(m_liPoints.Count >= 3 ? m_liPoints.Count : 0);
                    break;
                case eMeasurementMode.Baugrube_Punkte:
                case eMeasurementMode.Baugrube_Einstich:
                    m_clMainMenu.Baugrube_AddPoint(clMess, true);
                    break;
            }
            // The hint is refreshed after every reading, so it shows the step that follows the one
            // just taken.
            Anweisung_Funktion();
            m_vdDokument.Redraw(true);
        }

        /// <summary>
        /// Neuer Punkt mit Symbol, Code und Layer des Punktmenüs (ohne eigene Angabe die des Symbols), der nächsten
        /// Nummer, der Beschreibung und dem Anhang; gespeichert und gezeichnet, die nächste Nummer angezeigt
        /// </summary>
        private void Punkt_Speichern(Point3D clPos, WGS84Point clWGS84)
        {
            CL_obmenoPointSymbol clSymbol = m_clPunktMenu.m_clSelectedPointSymbol;
            // Code and layer fall back to the table entry found under the selected symbol's name,
            // not to the selected object's own values.
            CL_obmenoPointSymbol clVorgabe = CL_OBMENO_Pilot_Global.m_clPointSymbols.GetItem_Symbol(clSymbol.Name);
            string csCode = m_clPunktMenu.btn_Code.GetIsActive() ? m_clPunktMenu.txt_btn_Code.Text : clVorgabe.Code;
            string csLayer = m_clPunktMenu.btn_Layer.GetIsActive() ? m_clPunktMenu.txt_btn_Layer.Text : clVorgabe.Layername;

            CL_obmenoPoint clPunkt = m_obmenoPointManager.AddPoint(m_vdDokument, clPos, clSymbol, csCode, csLayer);
            Messdaten(clPunkt, clWGS84);
            if (m_bDGMaufnahme) clPunkt.KeysOfDedicatedDgms.Add(m_nAktDgmKey);
            // The attachment belongs to this one point only and is cleared afterwards. Only the
            // file name is stored.
            if (!string.IsNullOrEmpty(m_csAnhang))
            {
                clPunkt.Attributes.UpdateAttachment(Path.GetFileName(m_csAnhang));
                m_csAnhang = string.Empty;
            }
            // Every point is saved as soon as it is measured.
            m_clPointsAndLines.Save();
            m_clPunktMenu.txt_btn_Punktnummer.Text = NächstePunktnummer();
        }

        /// <summary>
        /// Berechneter Punkt einer erweiterten Funktion: speichern, die Zwischenpunkte verwerfen
        /// </summary>
        private void Punkt_Berechnet(Point3D clPos)
        {
            Punkt_Speichern(clPos, GroundToWGS84(clPos));
            Funktion_Neu();
        }

        /// <summary>
        /// Stützpunkt an die aktive Linie; der erste legt die Linie mit Symbol, Code, Layer und Beschreibung des
        /// Linienmenüs an. Die Linie wird gespeichert, das Gummiband läuft vom neuen Punkt zum Rover.
        /// </summary>
        private void Linie_Punkt(Point3D clPos, WGS84Point clWGS84)
        {
            bool bNeu = m_obmenoCurrentLine == null;
            CL_obmenoPoint clPunkt = new CL_obmenoPoint(clPos);
            clPunkt.Attributes.UpdatePointNo(m_obmenoPointManager.NextPointNo());
            clPunkt.Attributes.Symbol = CL_OBMENO_Pilot_Global.m_clPointSymbols.DefaultSymbol.Name;
            Messdaten(clPunkt, clWGS84);

            // The symbol is passed only with the first point, which creates the line. Later points
            // pass null and join the active line.
            m_obmenoCurrentLine = m_obmenoLineManager.AddPointToLine(m_vdDokument, bNeu ? LinienSymbol() : null, clPunkt);
            if (bNeu && m_bDGMaufnahme) m_obmenoCurrentLine.KeysOfDedicatedDgms.Add(m_nAktDgmKey);
            m_clPointsAndLines.Save();

            m_clLastPointOfLine = new Point3D(clPos);
            // The count comes from the polyline itself. Undo becomes available only once a segment
            // exists.
            m_nCurrNrOfPointsInLine = m_obmenoCurrentLine.Polyline.Count;
            DrawRubberband(m_clRover.Ground_Pos);
            SetLineButtons(m_nCurrNrOfPointsInLine);
            if (m_nCurrNrOfPointsInLine > 1) Set_Undo_On();
            if (bNeu)
            {
                m_clLinieMenu.ErweiterteButtons_Enable(false);
                Line_Messung_aktiv(true);
            }
            m_clLinieMenu.txt_btn_Punktnummer.Text = NächstePunktnummer();
        }

        /// <summary>
        /// Liniensymbol des Linienmenüs mit dem Code, den der Benutzer gewählt hat, sonst Code und Layer des Symbols
        /// (den Layer des Benutzers setzt der Linienmanager)
        /// </summary>
        private CL_obmenoLineSymbol LinienSymbol()
        {
            CL_obmenoLineSymbol clSymbol = m_clLinieMenu.m_clSelectedLineSymbol.Clone();
            CL_obmenoLineSymbols clTabelle = CL_OBMENO_Pilot_Global.m_clLineSymbols;
            CL_obmenoLineSymbol clVorgabe;
            // The standard table is searched first and the user table second.
            if (!clTabelle.Entries.TryGetValue(clSymbol.Name, out clVorgabe))
                clTabelle.UserSymbolTable.Entries.TryGetValue(clSymbol.Name, out clVorgabe);
            clSymbol.Code = m_clLinieMenu.btn_Code.GetIsActive() ? m_clLinieMenu.txt_btn_Code.Text : clVorgabe.Code;
            clSymbol.Layername = clVorgabe.Layername;
            return clSymbol;
        }

        /// <summary> Lage in WGS84, Genauigkeit und Gerät der Messung </summary>
        private void Messdaten(CL_obmenoPoint clPunkt, WGS84Point clWGS84)
        {
            clPunkt.WGS84 = clWGS84;
            clPunkt.Attributes.Precision = m_csPunktGenauigkeit;
            clPunkt.Attributes.DeviceInfo = m_csDeviceInfo;
        }

        /// <summary> Nummer des nächsten Punktes für die Menüs </summary>
        private string NächstePunktnummer()
        {
            string csNummer = m_obmenoPointManager.PreviewOfNextPointNo;
            // With automatic numbering the number is only a preview, shown in parentheses after
            // "auto".
            return m_obmenoPointManager.PunktNo_Auto ? "auto (" + csNummer + ")" : csNummer;
        }

        /// <summary>
        /// Beendet die aktive Linie: "Ende" wie sie ist, "schließen" mit Schlussstrecke, "Fläche" als Fläche; bei "Kreis n
        /// Punkte" wird aus den gemessenen Punkten der Bogen (Ende) oder der Kreis erzeugt
        /// </summary>
        internal void Command_LineClose(eLineEnd eEnd)
        {
            // In arc mode no active line exists. The line is built from the collected points, so
            // the check for an active line does not apply.
            if (m_eMeasurementMode == eMeasurementMode.Linie_Bogen)
            {
                Bogen_Speichern(eEnd);
                return;
            }
            if (m_obmenoCurrentLine == null) return;

            if (eEnd == eLineEnd.Close) m_obmenoCurrentLine.LineClose(m_vdDokument, true);
            else if (eEnd == eLineEnd.Area) m_obmenoCurrentLine.ChangeToArea(m_vdDokument);
            m_clPointsAndLines.Save();
            Linie_Abschliessen();
            m_vdDokument.Redraw(true);
        }

        /// <summary>
        /// In die aktive Linie wird nicht mehr gemessen (sie bleibt gespeichert); Gummiband und Linienknöpfe zurück
        /// </summary>
        private void Linie_Abschliessen()
        {
            CL_gtcVDRAW.HighLightEntity(m_vdDokument, m_obmenoCurrentLine.Attributes.VdrawHandle, false);
            // The line is already saved, so this only stops further points from going into it.
            m_obmenoLineManager.CancelLine();
            m_obmenoCurrentLine = null;
            ClearRubberBand();
            m_nCurrNrOfPointsInLine = 0;
            Set_Undo_Off();
            SetLineButtons(0);
            Line_Messung_aktiv(false);
            m_clLinieMenu.ErweiterteButtons_Enable(true);
        }

        /// <summary>
        /// Bogen vom ersten zum letzten gemessenen Punkt (über die Punkte dazwischen) oder Vollkreis, als Linie des Symbols
        /// </summary>
        private void Bogen_Speichern(eLineEnd eEnd)
        {
            Point3D clMitte;
            double dRadius;
            if (Kreis(m_liPoints, out clMitte, out dRadius))
            {
                // "Close" and "area" both produce a full circle. Only "end" produces the open arc.
                CL_obmenoLine clLinie = m_obmenoLineManager.CreateLine(m_vdDokument, LinienSymbol(), Bogen(m_liPoints, clMitte, dRadius, eEnd != eLineEnd.End));
                if (eEnd == eLineEnd.Close) clLinie.LineClose(m_vdDokument, true);
                else if (eEnd == eLineEnd.Area) clLinie.ChangeToArea(m_vdDokument);
                if (m_bDGMaufnahme) clLinie.KeysOfDedicatedDgms.Add(m_nAktDgmKey);
                m_clPointsAndLines.AddAndSave(clLinie);
            }
            else
                Meldung("MSG_KeinKreis", "Die Punkte liegen auf einer Geraden: es gibt keinen Kreis durch sie.");

            // This runs on failure too, so the collected arc points are discarded in both cases.
            Funktion_Neu();
            SetLineButtons(0);
            Line_Messung_aktiv(false);
            m_clLinieMenu.ErweiterteButtons_Enable(true);
            m_vdDokument.Redraw(true);
        }

        /// <summary>
        /// Ausgleichender Kreis (in der Lage) durch die Punkte (gtcEllipse; durch drei Punkte genau): Radius = mittlerer
        /// Abstand, Höhe des Mittelpunkts = mittlere Höhe
        /// </summary>
        /// <returns>false bei weniger als drei Punkten oder Punkten auf einer Geraden</returns>
        private static bool Kreis(List<Point3D> liPunkte, out Point3D clMitte, out double dRadius)
        {
            gtcEllipse clKreis = new gtcEllipse();
            PolyLine3D clPoly = new PolyLine3D();
            clPoly.AddRange(liPunkte);
            clMitte = null;
            dRadius = 0.0;
            // Any return value other than 0 counts as failure. In that case clMitte stays null, so
            // callers may use it only after a true result.
            if (clKreis.Ausgleichung(clPoly, false) != 0) return false;
            // The fit gives only the position. The height of the centre is the mean of the point
            // heights, and the radius is the mean horizontal distance to the centre.
            Point3D clM = new Point3D(clKreis.m_dX, clKreis.m_dY, liPunkte.Average(clP => clP.Z));
            dRadius = liPunkte.Average(clP => clP.Distance2D(clM));
            clMitte = clM;
            return true;
        }

        /// <summary>
        /// Polylinie des Bogens vom ersten Punkt in Richtung der folgenden bis zum letzten (Höhe linear vom ersten zum
        /// letzten Punkt) oder des Vollkreises (Höhe des Mittelpunkts), in Schritten von höchstens 5°
        /// </summary>
        private static PolyLine3D Bogen(List<Point3D> liPunkte, Point3D clMitte, double dRadius, bool bVollkreis)
        {
            // Angles are taken in the plane only and lie in (-π, π]. The arc starts at the first
            // measured point.
            Func<Point3D, double> Winkel = clP => Math.Atan2(clP.Y - clMitte.Y, clP.X - clMitte.X);
            double dStart = Winkel(liPunkte[0]), dBogen = 2.0 * Math.PI, dZ0 = clMitte.Z, dZ1 = clMitte.Z;
            if (!bVollkreis)
            {
                dBogen = 0.0;
                for (int i = 1; i < liPunkte.Count; i++)
                {
                    double dSchritt = Winkel(liPunkte[i]) - Winkel(liPunkte[i - 1]);
                    // Atan2(sin, cos) folds each step into (-π, π], so passing the ±π seam does
                    // not add a full turn. Example: going from 170° to -170° is a raw step of
                    // -340°, which becomes +20°. Each pair of neighbouring points must therefore
                    // be less than 180° apart as seen from the centre.
                    dBogen += Math.Atan2(Math.Sin(dSchritt), Math.Cos(dSchritt));
                }
                dZ0 = liPunkte[0].Z;
                dZ1 = liPunkte[liPunkte.Count - 1].Z;
            }
            // The step is at most 5° (π/36), with at least two parts. Example: a 90° arc gives 18
            // parts and 19 points, and a full circle gives 72 parts.
            int nTeile = Math.Max(2, (int)Math.Ceiling(Math.Abs(dBogen) / (Math.PI / 36.0)));
            PolyLine3D clBogen = new PolyLine3D { Closed = bVollkreis };
            // For a full circle the last angle would repeat the start point. It is left out
            // because the closed polyline supplies the last segment itself.
            for (int k = 0; k <= (bVollkreis ? nTeile - 1 : nTeile); k++)
            {
                double dWinkel = dStart + dBogen * k / nTeile;
                // The height runs linearly in k / nTeile from the first point to the last. On a
                // full circle both ends use the centre height, so the circle is level.
                clBogen.Add(new Point3D(clMitte.X + dRadius * Math.Cos(dWinkel), clMitte.Y + dRadius * Math.Sin(dWinkel), dZ0 + (dZ1 - dZ0) * k / nTeile));
            }
            return clBogen;
        }

        #endregion

        #region Zeitmessung

        /// <summary>
        /// Neue Position des Rovers (Empfänger oder Klick in der Simulation): in die Zeitmessung, Gummiband und Maßband
        /// nachführen
        /// </summary>
        internal void Messung_Position()
        {
            // Positions are collected only while a timed measurement runs.
            if (m_bMessung) m_liMesswerte.Add(new Point3D(m_clRover.Ground_Pos));
            // The rubber band follows the rover for an active line and for the tape measure, once
            // a start point exists.
            if (m_nCurrNrOfPointsInLine > 0 && (m_obmenoCurrentLine != null || m_eMeasurementMode == eMeasurementMode.Maßband))
                DrawRubberband(m_clRover.Ground_Pos);
            if (m_nCurrNrOfPointsInLine > 0 && m_eMeasurementMode == eMeasurementMode.Maßband)
                Maßband_Anzeigen();
        }

        /// <summary>
        /// Ende der Messzeit: gemessen wird das Mittel der Positionen, die in der Messzeit angekommen sind
        /// </summary>
        private void Timer_Messung_Tick(object sender, EventArgs e)
        {
            // The list is copied first because Messung_Beenden clears m_liMesswerte.
            List<Point3D> liMesswerte = new List<Point3D>(m_liMesswerte);
            // This stops the timers before storing, so the tick runs only once, and positions that
            // arrive while the point is being stored are no longer collected.
            Messung_Beenden();
            if (liMesswerte.Count == 0)
            {
                Meldung("OBMENO-Geo_Tools_MSG_NoPositionData", "Keine Positionsdaten vom Empfänger.");
                return;
            }
            // Each coordinate is an arithmetic mean. Example: X values of 10.00, 10.02 and 10.04
            // give 10.02.
            Point3D clMittel = new Point3D(liMesswerte.Average(clP => clP.X), liMesswerte.Average(clP => clP.Y), liMesswerte.Average(clP => clP.Z));
            // The accuracy is the last GST value of the receiver, not a spread worked out from the
            // averaged samples.
            Command_Messung(true, clMittel, GroundToWGS84(clMittel), m_clLastGST.sdev_horizontal, m_clLastGST.sdev_vertical);
        }

        /// <summary> Fortschritt der Zeitmessung </summary>
        private void Timer_Messung_Update_Tick(object sender, EventArgs e)
        {
            // The elapsed time can pass the maximum before the main timer ends the measurement, so
            // it is clamped.
            pb_Messung.Value = Math.Min(pb_Messung.Maximum, m_Timer_Messung_Elapsed.ElapsedMilliseconds);
        }

        /// <summary>
        /// Hält die Zeitmessung an (Ende oder Abbruch) und stellt die Bedienung wieder her
        /// </summary>
        private void Messung_Beenden()
        {
            m_Timer_Messung.Stop();
            m_Timer_Messung.Tick -= Timer_Messung_Tick;
            m_Timer_Messung_Update.Stop();
            m_Timer_Messung_Update.Tick -= Timer_Messung_Update_Tick;
            m_Timer_Messung_Elapsed.Stop();
            m_liMesswerte.Clear();
            m_bMessung = false;
            grid_ProgressBar.Visibility = Visibility.Collapsed;
            ListBox_Messzeit.IsEnabled = true;
            BrilaZa_Tools.StopSplash();
            ClearAnweisung();
            SetMessureBTNState(eMessButtonState.Green);
        }

        #endregion

        #region Gummiband und Hilfsfiguren

        /// <summary> Gummiband vom letzten Punkt der Linie (des Maßbands, des Umrings) zur Position </summary>
        internal void DrawRubberband(Point3D clPos)
        {
            // The previous band is removed first, so only one band exists at a time. Without a
            // start point the handle becomes null.
            CL_gtcVDRAW.DeleteEntitiy(m_vdDokument, m_vdHndlGummiband);
            m_vdHndlGummiband = (m_clLastPointOfLine != null && m_nCurrNrOfPointsInLine > 0)
                ? CL_gtcVDRAW.CreateLine(m_vdDokument, m_clLastPointOfLine, clPos, m_csLayerMessung, System.Drawing.Color.Magenta, 0.0, null) : null;
            m_vdDokument.Redraw(true);
        }

        internal void ClearRubberBand()
        {
            CL_gtcVDRAW.DeleteEntitiy(m_vdDokument, m_vdHndlGummiband);
            m_vdHndlGummiband = null;
            m_vdDokument.Redraw(true);
        }

        /// <summary> Linienknöpfe: beenden ab 2 Punkten, schließen und als Fläche ab 3 </summary>
        internal void SetLineButtons(int nPoints)
        {
            m_clLinieMenu.btn_LinienzugEnde.IsEnabled = nPoints >= 2;
            m_clLinieMenu.btn_LinienzugSchließen.IsEnabled = nPoints >= 3;
            m_clLinieMenu.btn_Fläche_Speichern.IsEnabled = nPoints >= 3;
        }

        /// <summary> Zwischenpunkt einer Funktion: merken und als Kugel zeigen </summary>
        private void Hilfspunkt(Point3D clPos)
        {
            m_liPoints.Add(clPos);
            m_liTempFiguren.Add(CL_gtcVDRAW.CreateSphere(m_vdDokument, clPos, 0.05, m_csLayerMessung, System.Drawing.Color.OrangeRed, null));
        }

        /// <summary> Löscht die Hilfsfiguren aus dem Plan </summary>
        internal void DropTempVdFigures()
        {
            foreach (vdHandle vdHandle in m_liTempFiguren)
                CL_gtcVDRAW.DeleteEntitiy(m_vdDokument, vdHandle);
            m_liTempFiguren.Clear();
            m_vdDokument.Redraw(true);
        }

        /// <summary> Die Funktion beginnt von vorn: Zwischenpunkte und Hilfsfiguren weg </summary>
        private void Funktion_Neu()
        {
            m_liPoints.Clear();
            DropTempVdFigures();
        }

        #endregion

        #region Erweiterte Funktionen

        /// <summary>
        /// Startet eine erweiterte Funktion der Punkt- oder Linienaufnahme. Linienbündel, Linie erweitern und Linien
        /// verbinden wählen ihre Linien im Plan: die Auswahl wartet, bis der Benutzer wählt oder abbricht.
        /// </summary>
        /// <returns>false, wenn die Auswahl abgebrochen wurde</returns>
        internal bool StartExtendedFunctions(eMeasurementMode eMode)
        {
            Funktion_Neu();
            ClearAnweisung();
            m_eMeasurementMode = eMode;
            switch (eMode)
            {
                case eMeasurementMode.Punkt_Versatz:
                case eMeasurementMode.Linie_Versatz:
                    Grid_Maßeingabe_Abstand.Visibility = Visibility.Visible;
                    break;
                case eMeasurementMode.Linie_Bündel:
                case eMeasurementMode.Linie_Erweitern:
                case eMeasurementMode.Linie_Verbinden:
                    // These flags are set around the blocking selection in the plan, so Stop and
                    // Cancel can end the waiting selection. Both are reset once it returns.
                    m_bActionIsCanceled = false;
                    m_bActionCanBeCanceled = true;
                    bool bErgebnis = eMode == eMeasurementMode.Linie_Bündel ? Command_Linie_Bündel()
                                   : eMode == eMeasurementMode.Linie_Erweitern ? Command_LinienErweitern() : Command_LinienVerbinden();
                    m_bActionCanBeCanceled = false;
                    m_bActionIsCanceled = false;
                    return bErgebnis;
            }
            Anweisung_Funktion();
            return true;
        }

        /// <summary> Hinweis zum nächsten Schritt der erweiterten Punktfunktion (im Punktmenü) </summary>
        private void Anweisung_Funktion()
        {
            int nPunkte = m_liPoints.Count;
            string csText;
            switch (m_eMeasurementMode)
            {
                case eMeasurementMode.Punkt_Meterstab: csText = nPunkte == 0 ? "1. am Maß 1 messen" : "2. am Ende des Meterstabs messen"; break;
                case eMeasurementMode.Punkt_Einfluchten: csText = nPunkte < 2 ? (nPunkte + 1) + ". Fluchtpunkt messen" : "Punkt in der Flucht messen"; break;
                case eMeasurementMode.Punkt_HoeheLage: csText = nPunkte == 0 ? "1. Lage messen" : "2. Höhe messen"; break;
                case eMeasurementMode.Punkt_RadienMittelpunkt: csText = (3 - nPunkte) + " Punkte messen"; break;
                default: return;
            }
            m_clPunktMenu.txt_Symbol_auswahl.Text = csText;
            m_clPunktMenu.txt_Symbol_auswahl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Beendet die erweiterte Punktfunktion (und eine laufende Zeitmessung)
        /// </summary>
        internal void StopFunctions_Point(bool bCancel)
        {
            if (m_bMessung) Messung_Beenden();
            Funktion_Neu();
            ClearAnweisung();
            Grid_Maßeingabe_Abstand.Visibility = Visibility.Hidden;
            if (m_eMeasurementMode != eMeasurementMode.Punkt) m_clPunktMenu.erweiterte_funktionen_abwaehlen();
            m_bActionIsCanceled = false;
        }

        /// <summary>
        /// Beendet die Linienfunktion: eine wartende Auswahl wird abgebrochen, eine laufende Zeitmessung angehalten; die
        /// aktive Linie wird bei bCancel verworfen (eine erweiterte Linie behält ihre Punkte), sonst abgeschlossen
        /// </summary>
        internal void StopFunctions_Line(bool bCancel)
        {
            // A selection that is still waiting is cancelled. Otherwise only the flag is reset.
            if (m_bActionCanBeCanceled) m_vdDokument.CommandAction.Cancel1();
            else m_bActionIsCanceled = false;
            if (m_bMessung) Messung_Beenden();
            if (m_obmenoCurrentLine != null)
            {
                // An extended line keeps its points even when the user cancels. Every line then
                // stops taking points.
                if (bCancel && m_eMeasurementMode != eMeasurementMode.Linie_Erweitern) CancelActiveLine();
                Linie_Abschliessen();
            }
            Funktion_Neu();
            SetLineButtons(0);
            Line_Messung_aktiv(false);
            Grid_Maßeingabe_Abstand.Visibility = Visibility.Collapsed;
            m_clLinieMenu.ErweiterteButtons_Enable(true);
        }

        /// <summary>
        /// Abbruch der Auswahl von Linienbündel, Linie erweitern oder Linien verbinden (auch während der Auswahl: sie wird
        /// abgebrochen); eine erweiterte Linie behält die Punkte, die schon gemessen sind
        /// </summary>
        /// <param name="eHelpVisibility">Sichtbarkeit des Hinweises im Linienmenü vor der Auswahl</param>
        internal void CancelExtendedFunctions_Line(Visibility eHelpVisibility, bool bCancel)
        {
            if (m_bActionCanBeCanceled) m_vdDokument.CommandAction.Cancel1();
            if (m_obmenoCurrentLine != null) Linie_Abschliessen();
            m_bMouseEventOff = false;
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = eHelpVisibility;
            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", "Symbol auswählen"));
            Line_Messung_aktiv(false);
            m_clLinieMenu.ErweiterteButtons_Enable(true);
            m_vdDokument.Redraw(true);
        }

        #endregion

        #region Maßeingaben

        /// <summary> Versatz (Höhe) für Punkte und Linien </summary>
        private void txt_Maßeingabe_Click(object sender, RoutedEventArgs e)
        {
            Zahl_Eingabe(ref m_dVerticalOffsetPointOrLine);
            txt_Maßeingabe.Content = string.Format(cultInfo, "{0}", m_dVerticalOffsetPointOrLine);
        }

        /// <summary> Meterstab: Maß 1 (0 bis unter die Gesamtlänge) </summary>
        private void txt_Maßeingabe_Meterstab1_Click(object sender, RoutedEventArgs e)
        {
            double dWert = m_dMeterstab_1;
            if (!Zahl_Eingabe(ref dWert)) return;
            // Maß 1 must lie in [0, total). A value equal to the total would leave the rule's
            // factor without a divisor.
            if (dWert < 0.0 || dWert >= m_dMeterstab_2)
            {
                Meldung("WARN_WertUngültig", "Der eingegebene Wert ist nicht gültig.");
                return;
            }
            m_dMeterstab_1 = dWert;
            m_Dlg_Geo_Hilfe.Meterstab_1 = dWert;
            txt_Maßeingabe_Meterstab1.Content = string.Format(cultInfo, "{0:F3}", dWert);
            m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Meterstab);
        }

        /// <summary> Zahl über die Zifferntastatur (auch für die Dialoge der Seite); ohne gültige Eingabe bleibt der alte Wert </summary>
        /// <returns>true, wenn eine Zahl eingegeben wurde</returns>
        internal bool Zahl_Eingabe(ref double dWert)
        {
            // The text box only carries the value to and from the keypad. It is prefilled with
            // three decimals.
            System.Windows.Forms.TextBox clText = new System.Windows.Forms.TextBox { Text = string.Format(cultInfo, "{0:F3}", dWert) };
            double dNeu;
            // A cancelled keypad or text that cannot be parsed returns false and leaves dWert
            // unchanged.
            if (OBMENOTastatur.TastaturNum.Eingabe(clText, true, false, false, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode) != System.Windows.Forms.DialogResult.OK
                || !double.TryParse(clText.Text, NumForm, cultInfo, out dNeu))
                return false;
            dWert = dNeu;
            return true;
        }

        private void Meldung(string csKey, string csText)
        {
            using (ObmenoMessageBox clBox = new ObmenoMessageBox(MsgTitle.Hinweis, ButLayout.OK, App.Translate(csKey, csText), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                clBox.ShowDialog();
        }

        #endregion

        #region Maßband

        /// <summary>
        /// Maßband ein oder aus: jede Messung setzt den Anfangspunkt, angezeigt wird der Abstand von ihm zum Rover
        /// </summary>
        private void btn_Maßband_Click(object sender, RoutedEventArgs e)
        {
            if (m_eMeasurementMode == eMeasurementMode.Maßband)
            {
                Maßband_Beenden();
                return;
            }
            // The mode is kept so that Maßband_Beenden can restore it.
            m_eModeVorMaßband = m_eMeasurementMode;
            m_eMeasurementMode = eMeasurementMode.Maßband;
            btn_Maßband.SetIsSelected(true);
            frame_menue.IsEnabled = false;
            SetMessureBTNState(m_eWorkingMode == eWorkingMode.Simulation ? eMessButtonState.Green : eMessButtonState.Red);
            SetAnweisung(App.Translate("BrilaZa_Maßband_Start", "Maßband: Anfangspunkt messen"), Brushes.LightYellow);
        }

        private void Maßband_Punkt(Point3D clPos)
        {
            // Each reading replaces the start point, so only one start point exists at a time.
            Funktion_Neu();
            Hilfspunkt(clPos);
            m_clLastPointOfLine = clPos;
            // Setting the count to 1 makes Messung_Position redraw the band and refresh the
            // distance on every new position.
            m_nCurrNrOfPointsInLine = 1;
            DrawRubberband(m_clRover.Ground_Pos);
            Maßband_Anzeigen();
        }

        private void Maßband_Anzeigen()
        {
            Point3D clRover = m_clRover.Ground_Pos;
            // The distance is horizontal. The height difference is the rover minus the start
            // point: a start at 100.00 and a rover at 101.25 show +1.250.
            SetAnweisung(string.Format(cultInfo, App.Translate("BrilaZa_Maßband", "Maßband: {0:F3} m, Höhenunterschied {1:F3} m"), m_clLastPointOfLine.Distance2D(clRover), clRover.Z - m_clLastPointOfLine.Z), Brushes.LightYellow);
        }

        private void Maßband_Beenden()
        {
            m_eMeasurementMode = m_eModeVorMaßband;
            btn_Maßband.SetIsSelected(false);
            frame_menue.IsEnabled = true;
            // The count is reset before the band is cleared, so later positions do not draw it
            // again.
            m_nCurrNrOfPointsInLine = 0;
            ClearRubberBand();
            Funktion_Neu();
            ClearAnweisung();
            SetMessureBTNState(eMessButtonState.NotVisible);
        }

        #endregion
    }
}
