/*
 * Handles the commands and buttons of the working page. These cover editing the total folding-rule
 * length, undo and cancel of point and line measurements, leaving the page, loading and unloading
 * the working set, switching the undo and ESC buttons, the layer dialog, and the interactive pick
 * of a point or line in the drawing. The methods coordinate through shared page state:
 * m_eMeasurementMode, m_bActionCanUndo, m_bActionCanBeCanceled, m_bActionIsCanceled,
 * m_bBacktoStart and m_bMouseEventOff. For example, Command_Undo, Command_DeSelectFigure and
 * btn_zurueck_click set flags that end the waiting pick loop in Command_SelectFigure.
 * Command_Unload_Gewerk nulls the document and the point and line store, so the document-based
 * commands here expect a loaded working set.
 */
namespace BrilaZa
{
    #region using

    using obmeno.Receiver.Konfig;
    using obmeno.Receiver.GNSS.RegEx.Parser;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Resources;
    #endregion

    /// <summary>
    /// Interaction logic for BrilaZa_Arbeiten.xaml
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {

        /// <summary>
        /// Lets the user type the total folding-rule length on a numeric on-screen keypad. The
        /// label text, with its prefix m_csMeterstabLänge removed, seeds the keypad. After the
        /// dialog, the label is always rebuilt from m_dMeterstab_2, so a cancelled, empty or
        /// rejected entry shows the previous value again.
        /// </summary>
        private void btn_Maß_MeterstabGesamt_aendern_Click(object sender, RoutedEventArgs e)
        {
            // The WinForms TextBox only serves as the buffer that the keypad edits; it is never
            // placed on screen.
            System.Windows.Forms.TextBox l_tb = new System.Windows.Forms.TextBox();
            l_tb.Text = txt_Maßeingabe_MeterstabGesamt.Content.ToString().Replace(m_clPunktMenu.m_csMeterstabLänge, string.Empty);

            using (OBMENOTastatur.TastaturNum ltast = new OBMENOTastatur.TastaturNum(l_tb))
            {
                ltast.ShowDialog();
                if (ltast.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(l_tb.Text))
                    {
                        double dWert;
                        // Turning commas into dots lets "2,5" and "2.5" reach TryParse in the same
                        // form, which is then read with NumForm and cultInfo.
                        l_tb.Text = l_tb.Text.Replace(",", ".");
                        // The value is rejected if it does not parse, is smaller than
                        // m_dMeterstab_1, or is smaller than 2. Example: with m_dMeterstab_1 =
                        // 1.5, input "1,8" becomes 1.8 and passes the first two tests but fails 2
                        // > 1.8, so the warning appears; "2,5" is accepted. Because the
                        // comparisons are strict, exactly 2.0 passes.
                        if (!double.TryParse(l_tb.Text, NumForm, cultInfo, out dWert) ||
                            m_dMeterstab_1 > dWert ||
                            2 > dWert)
                        {
                            // The warning blocks until confirmed, and m_dMeterstab_2 keeps its old
                            // value.
                            using (OBMENOMessageBoxen.ObmenoMessageBox msg = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Information,
                                OBMENOMessageBoxen.ButLayout.Ok,
                                aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("WARN_WertUngültig", "Der eingegebene Wert ist nicht gültig. \n\nBitte anderen Wert eingeben!")),
                                new System.Drawing.Point(0, 0),
                                new System.Drawing.Size(720, 560),
                                CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                msg.ShowDialog();
                            }
                        }
                        else
                        {
                            // The accepted value is stored on the page and also handed to the help
                            // dialog, which then switches its display to the folding-rule point
                            // mode.
                            m_dMeterstab_2 =
                            dWert;

                            m_Dlg_Geo_Hilfe.Meterstab_2 =
                                m_dMeterstab_2;
                            m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Meterstab);
                        }
                    }
                }
                // This runs after OK, cancel, empty input and rejection alike. F3 formats with
                // three decimals, for example 2.5 becomes "2.500" with cultInfo's decimal
                // separator.
                txt_Maßeingabe_MeterstabGesamt.Content = m_clPunktMenu.m_csMeterstabLänge +
                    string.Format(cultInfo, "{0:F3}", m_dMeterstab_2);
            }
        }

        private void btn_Schraffur_Click(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Serves the Undo button with two roles. If undo is possible, it takes back the last point
        /// of the current line. Otherwise, if the action can be cancelled, it either ends the DGM
        /// recording through Command_DGM_speichern with the cancel flag set, or switches undo off
        /// and cancels the document's running command.
        /// </summary>
        internal void Command_Undo()
        {
            if (m_bActionCanUndo)
            {
                switch (m_eMeasurementMode)
                {
                    // Point modes have nothing to take back, so undo does nothing there.
                    case eMeasurementMode.Punkt:
                    case eMeasurementMode.Punkt_Versatz:
                        //nix machen
                        break;
                    // The three line modes have no statements of their own and form one case group
                    // with Maßband; the comment line between them does not split that group.
                    case eMeasurementMode.Linie:
                    case eMeasurementMode.Linie_Versatz:
                    case eMeasurementMode.Linie_Erweitern:
                        //Punkt aus Linie löschen
                    case eMeasurementMode.Maßband:
                        // Undo never removes the first point of a line. Example: with 3 points,
                        // one undo leaves 2 and undo stays available; from 2 points it leaves 1,
                        // and Set_Undo_Off then hides the undo buttons.
                        if (m_nCurrNrOfPointsInLine > 1)
                        {
                            // The removed point becomes m_clLastPointOfLine so the rubber band is
                            // redrawn from the new line end to the rover's ground position. The
                            // store is saved right away so the file matches the drawing.
                            m_clLastPointOfLine = m_obmenoLineManager.RemoveLastPointOfLine();
                            m_clPointsAndLines.Save();
                            m_nCurrNrOfPointsInLine--;
                            DrawRubberband(m_clRover.Ground_Pos);
                            SetLineButtons(m_nCurrNrOfPointsInLine);
                            if (m_nCurrNrOfPointsInLine == 1) Set_Undo_Off();
                        }
                        break;
                    default:
                        //nix
                        break;
                }
            }
            else if (m_bActionCanBeCanceled)
                if (m_bDGMaufnahme)
                {
                    // The cancel flag is set before Command_DGM_speichern is called, so it is
                    // already set while that call runs.
                    m_bActionIsCanceled = true;
                    Command_DGM_speichern();
                }
                else
                {
                    // Set_Undo_Off also clears m_bActionCanBeCanceled, so a second press does
                    // nothing. The cancel flag ends a waiting pick loop in Command_SelectFigure.
                    Set_Undo_Off();
                    m_bActionIsCanceled = true;
                    m_vdDokument.CommandAction.Cancel1();
                }
        }

        /// <summary>
        /// Die aktuelle Punkt-/Linienmessung wird abgebrochen
        /// </summary>        
        internal void Command_ActionCancel()
        {
            // The flag is set for every mode. Modes not listed below, such as Maßband, Absteckung
            // or None, get nothing beyond this flag.
            m_bActionIsCanceled = true;

            switch (m_eMeasurementMode)
            {
                case eMeasurementMode.Punkt:
                case eMeasurementMode.Punkt_ExtendedNone:
                case eMeasurementMode.Punkt_Meterstab:
                case eMeasurementMode.Punkt_Einfluchten:
                case eMeasurementMode.Punkt_Versatz:
                case eMeasurementMode.Punkt_HoeheLage:
                case eMeasurementMode.Punkt_RadienMittelpunkt:
                    // All point variants share one stop routine.
                    StopFunctions_Point(true);
                    break;
                case eMeasurementMode.Linie:
                case eMeasurementMode.Linie_ExtendedNone:
                case eMeasurementMode.Linie_Versatz:
                case eMeasurementMode.Linie_Bogen:
                case eMeasurementMode.Linie_Bündel:
                    // Plain line modes stop their line functions and mark the line measurement
                    // inactive. Extend and connect instead go through CancelExtendedFunctions_Line
                    // with the line menu's remembered visibility.
                    StopFunctions_Line(true);
                    Line_Messung_aktiv(false);
                    break;
                case eMeasurementMode.Linie_Erweitern:
                case eMeasurementMode.Linie_Verbinden:
                    CancelExtendedFunctions_Line(m_clLinieMenu.m_eMemVisibility, true);
                    Line_Messung_aktiv(false);
                    break;
            }
        }

        /// <summary>
        /// Eventhandler Menü Geo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OBMENO_Pilot_Click(object sender, RoutedEventArgs e)//WPF
        {
            // Methode arbeitet über Verweis in Toolbar
            if (m_eMeasurementMode != eMeasurementMode.None)
            {
                // Leaving is refused while any measurement mode is active. Only the mode is
                // checked here, not m_bDGMaufnahme as in btn_zurueck_click.
                using (OBMENOMessageBoxen.ObmenoMessageBox msg = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Fehler,
                    OBMENOMessageBoxen.ButLayout.Ok,
                    aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo_Arbeiten_MSG_MeasurementActive", "Messmodus aktiv. ||Bitte Messmodus verlassen und Vorgang wiederholen.")),
                    new System.Drawing.Point(0, 0),
                    new System.Drawing.Size(720, 560),
                    CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    msg.ShowDialog();
                }
                return;
            }
            // m_bBacktoStart ends a waiting pick loop. The connection is closed and the user
            // configuration saved before the process ends.
            m_bBacktoStart = true;

            Verbindung_Close();

            //  Activity zurücksetzen auf Alt, wenn GEO verlassen wird
            m_clParentPage.Navigate_Start();
            if (m_clEditor != null) m_clEditor.Close();
            // Änderungen im Pilot in den User Settings sichern
            CL_OBMENO_Pilot_Global.m_clUserConfig.Save();

            obmeno.Util.Logger.writeToLogFile("Geo close");
            // Environment.Exit terminates the whole process with code 0, so no later code on this
            // page runs.
            System.Environment.Exit(0);
        }

        #region Zurück Button

        /// <summary>
        /// Eventhandler für Button Zurück: Wechselt zu Pilot User Control und übergibt  Rover und Stab an GeoUserKonfiguration
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param> 
        public void btn_zurueck_click(object sender, RoutedEventArgs e)
        {
            // The event handler delegates to the parameterless overload, so the same leave logic
            // can also be started from code.
            btn_zurueck_click();
        }

        /// <summary>
        /// Returns from the working page to the start page. This is refused while a measurement
        /// mode or DGM recording is active. Otherwise it closes the configuration dialog and sets
        /// m_bBacktoStart so a running pick loop ends. It then tears down tilt, connection and
        /// working set, and unsubscribes the page's mouse and connection handlers. Without that
        /// unsubscribe, a later second += would deliver each event twice.
        /// </summary>
        public void btn_zurueck_click()
        {

            if (m_eMeasurementMode != eMeasurementMode.None ||
                m_bDGMaufnahme)
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox msg = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Fehler,
                    OBMENOMessageBoxen.ButLayout.Ok,
                    aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo_Arbeiten_MSG_MeasurementActive", "Messmodus aktiv. \n \nBitte Messmodus verlassen und Vorgang wiederholen.")),
                    new System.Drawing.Point(0, 0),
                    new System.Drawing.Size(720, 560),
                    CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    msg.ShowDialog();
                }
                return;
            }

            if (m_clKonfig_Dialog != null) m_clKonfig_Dialog.Close();
            m_bBacktoStart = true;

            // Tilt is switched off through the receiver before Verbindung_Close runs.
            Rover_Tilt_Disable();
            Verbindung_Close();

            //  Activity zurücksetzen auf Alt, wenn GEO verlassen wird
            m_clParentPage.Navigate_Start();
            // Änderungen im Pilot in den User Settings sichern
            CL_OBMENO_Pilot_Global.m_clUserConfig.Save();
            m_clBubble = null;
            // Command_Unload_Gewerk nulls the document and the point and line store. The lines
            // after it touch only the drawing control, the connection and page fields, not the
            // document.
            Command_Unload_Gewerk();

            // Here the editor gets Beenden, after the unload routine has already called Close on
            // it.
            if (m_clEditor != null) m_clEditor.Beenden();

            m_bMouseEventOff = false;
            m_bPanActive = false;

            m_vdBaseControl.vdMouseDown -= On_VdDoc_vdMouseDown;
            m_vdBaseControl.vdMouseUp -= On_VdDoc_vdMouseUp;
            m_clConnection.OnException -= Event_Connection_OnException;

            // The last received GNSS and slope records are reset to their null sentinels, so a
            // later session does not start from old positions.
            m_clLastGGA = CL_GNSS.nullGGA;
            m_clLastGMP = CL_GNSS.nullGMP;
            m_clLastSlope_Data = nullSlope_Data;
            m_clLastGST = CL_GNSS.nullGST;
        }

        #endregion

        #region Tilt Receiver

        /// <summary>
        /// Acts only while a tilt button exists. It sends tilt off with the temporary rod height
        /// and the rover APC, unsubscribes the click, closes the control and empties its host
        /// panel. Because the field is then set to null, a second call does nothing.
        /// </summary>
        internal void Rover_Tilt_Disable()
        {
            if (m_ucRoverTilt_Button != null)
            {
                m_clParentPage.clReceiver.Tilt_OnOff(false, CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC);
                m_ucRoverTilt_Button.Click -= btn_RoverTilt_Click;
                m_ucRoverTilt_Button.Close();
                m_ucRoverTilt_Button = null;
                btn_RoverTilt.Children.Clear();
            }
        }

        #endregion

        #region Funktionen

        /// <summary>
        /// Prepares the page for a working set. It creates a fresh transformation and sets the
        /// rover-centering flag. It then sets button states, licences, rover and rod, then symbols,
        /// then the point and line definitions, whose selection depends on the working set. Finally
        /// it shows the main menu, which is created once and reused across loads, and calls
        /// Frame_MiviTro_Loaded last.
        /// </summary>
        internal void Command_Load_Gewerk()
        {

            // Both transformation fields are cleared, and only m_clTranformation gets a new
            // instance; m_clTranformation_1 stays null after loading.
            m_clTranformation = null;
            m_clTranformation_1 = null;
            m_clTranformation = new OBMENO_Transformation.Transformation();


            m_bRoverToCenter = true;

            // Start-/Zurückbuttons       
            SetButtonStateToStart();
            // Lizenzen
            SetBribelia();
            SetRoverAndStab();

            // SymbolListen und User Symbole setzen
            SetSymbolsAndUserSymbols();
            // PaL Definition und Selection der Berechtigungen: Selection hängt von Gewerk und ausgewählter PaL ab.            
            SetPaL();

            // Menü Page - Eventhandler kommen aus Page
            if (m_clMainMenu == null) m_clMainMenu = new BrilaZa_Menue(this);
            frame_menue.Navigate(m_clMainMenu);

            Frame_MiviTro_Loaded();

        }

        /// <summary>
        /// Drops the per-working-set state. The selection is cleared before m_vdDokument is set to
        /// null, because Command_DeSelectFigure calls Cancel1 and Redraw on the document. Reversing
        /// that order would dereference null.
        /// </summary>
        internal void Command_Unload_Gewerk()
        {
            if (m_clEditor != null) m_clEditor.Close();
            Command_DeSelectFigure();
            m_clPointsAndLines = null;
            m_clFixAndStakeOutPoints = null;

            m_clGtcDGM_VD_1 = null;
            m_clGtcDGM_VD_2 = null;
            m_clGtcDGM_VD_3 = null;
            m_clGtcDGM_VD_Akt = null;

            m_clPrüfpunkt = null;

            m_vdDokument = null;

            m_eSelectedFigure = BrilaZa_Arbeiten.eFigureType.None;
            m_currentLayer = string.Empty;

            m_clFrame_NoLoc = null;
        }

        /// <summary>
        /// Sets m_bMini, hides the editor window if one exists, and lets the parent page minimize
        /// through WindowMini.
        /// </summary>
        private void btn_Minimaized_Click(object sender, RoutedEventArgs e)
        {
            m_bMini = true;
            if (m_clEditor != null)
            {
                m_clEditor.Visibility = Visibility.Hidden;
            }



            m_clParentPage.WindowMini(this, EventArgs.Empty);
        }


        /// <summary>
        /// Only sets the undo flag and shows the buttons. The null checks are needed because either
        /// menu may not exist yet.
        /// </summary>
        internal void Set_Undo_On()
        {
            m_bActionCanUndo = true;
            if (m_clPunktMenu != null) m_clPunktMenu.btn_Undo.Visibility = Visibility.Visible;
            if (m_clLinieMenu != null) m_clLinieMenu.btn_Undo.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clears both the undo and the cancel capability, so Command_Undo then does nothing until
        /// either is enabled again.
        /// </summary>
        internal void Set_Undo_Off()
        {
            m_bActionCanBeCanceled = false;
            m_bActionCanUndo = false;
            if (m_clPunktMenu != null) m_clPunktMenu.btn_Undo.Visibility = Visibility.Collapsed;
            if (m_clLinieMenu != null) m_clLinieMenu.btn_Undo.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Changes only the visibility of the ESC buttons; no flags change.
        /// </summary>
        internal void Set_Cancel_On()
        {
            if (m_clPunktMenu != null) m_clPunktMenu.btn_ESC.Visibility = Visibility.Visible;
            if (m_clLinieMenu != null) m_clLinieMenu.btn_ESC.Visibility = Visibility.Visible;
        }

        internal void Set_Cancel_Off()
        {
            if (m_clPunktMenu != null) m_clPunktMenu.btn_ESC.Visibility = Visibility.Collapsed;
            if (m_clLinieMenu != null) m_clLinieMenu.btn_ESC.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Discards the line being measured. The line manager cancels it, then it is removed from
        /// the store and the document, the store is saved, the rubber band is cleared and the point
        /// count is reset to 0. m_obmenoCurrentLine, the store and the document must be set.
        /// </summary>
        internal void CancelActiveLine()
        {
            // aktuelle Linie loeschen
            m_obmenoLineManager.CancelLine();
            m_clPointsAndLines.Lines.Remove(m_obmenoCurrentLine, m_vdDokument);
            m_clPointsAndLines.Save();
            ClearRubberBand();
            m_nCurrNrOfPointsInLine = 0;
        }

        /// <summary>
        /// Returns from a sub menu to the main menu. It creates the main menu lazily, disables
        /// saving an area, hides the measure button, switches undo off and consumes the cancel
        /// flag. Then it runs mode-specific cleanup and resets the mode to None.
        /// </summary>
        internal void Menue(object sender, EventArgs e)
        {
            if (m_clMainMenu == null)
            {
                m_clMainMenu = new BrilaZa_Menue(this);
            }

            if (m_clLinieMenu != null) m_clLinieMenu.btn_Fläche_Speichern.IsEnabled = false;

            frame_menue.Navigate(m_clMainMenu);
            SetMessureBTNState(eMessButtonState.NotVisible);
            Set_Undo_Off();

            if (m_bActionIsCanceled) m_bActionIsCanceled = false;

            // The switch reads the old mode before it is reset to None below. Unlisted modes such
            // as Punkt or Maßband only get the common reset.
            switch (m_eMeasurementMode)
            {
                // Stake-out hides the coordinate values and drops the selected stake-out point,
                // including a temporary one.
                case eMeasurementMode.Absteckung:
                    lbl_Wert_Norden.Visibility = Visibility.Hidden;
                    lbl_Wert_Osten.Visibility = Visibility.Hidden;
                    m_SelectedStakeOutPoint = null;
                    m_bSelStakeOutPointIsTemporarily = false;
                    break;

                // Extended line modes stop their line functions and clear the rubber band and the
                // point count. Plain line modes below only drop the selected symbol.
                case eMeasurementMode.Linie_Bogen:
                case eMeasurementMode.Linie_Erweitern:
                case eMeasurementMode.Linie_Verbinden:
                case eMeasurementMode.Linie_Bündel:
                    StopFunctions_Line(true);
                    ClearRubberBand();
                    m_clLinieMenu.m_clSelectedLineSymbol = null;
                    m_nCurrNrOfPointsInLine = 0;
                    break;

                case eMeasurementMode.Linie:
                case eMeasurementMode.Linie_Versatz:
                    m_clLinieMenu.m_clSelectedLineSymbol = null;
                    break;

                // These branches dereference m_clPunktMenu and expect it to exist in these modes.
                case eMeasurementMode.Punkt_Meterstab:
                case eMeasurementMode.Punkt_Einfluchten:
                case eMeasurementMode.Punkt_HoeheLage:
                case eMeasurementMode.Punkt_RadienMittelpunkt:
                    StopFunctions_Point(true);
                    m_clPunktMenu.m_clSelectedPointSymbol = null;
                    break;


            }

            m_eMeasurementMode = eMeasurementMode.None;
            btn_Maßband.IsEnabled = true;
        }

        /// <summary>
        /// Shows the layer dialog in one of two setups and reports whether to continue. With
        /// IsDrawing, it shows a name-only list with a create-layer button; otherwise, a list with
        /// lock and visibility columns and groups. In both setups the internal active layer is
        /// hidden from the list. Any previous dialog is disposed first. The hatch setting and the
        /// saved layer states are carried into the dialog and read back afterwards.
        /// </summary>
        internal bool Command_Layer(bool IsDrawing)
        {
            if (m_dlgLayer != null) m_dlgLayer.Dispose();
            if (IsDrawing)
            {
                m_dlgLayer = new OBMENO_VD_UserInterface.Layer(m_vdDokument, false, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
                m_dlgLayer.gespeicherteLayer = m_clLayerStates;
                m_dlgLayer.OBMENOLayer = false;
                m_dlgLayer.NurNameAnzeigen = true;
                m_dlgLayer.ButtonLayerAnlegenAnzeigen = true;
                m_dlgLayer.LayerUnsichtbar.Add("OBMENO_ActiveLayer");
            }
            else
            {
                m_dlgLayer = new OBMENO_VD_UserInterface.Layer(m_vdDokument, false, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
                m_dlgLayer.gespeicherteLayer = m_clLayerStates;
                m_dlgLayer.OBMENOLayer = false;
                m_dlgLayer.NurNameAnzeigen = false;
                m_dlgLayer.SpalteAktiv = false;
                m_dlgLayer.SpalteGesperrt = true;
                m_dlgLayer.SpalteLinieFarbe = false;
                m_dlgLayer.SpalteLoeschen = false;
                m_dlgLayer.SpalteSichtbar = true;
                m_dlgLayer.ButtonGruppenAnzeigen = true;
                m_dlgLayer.LayerUnsichtbar.Add("OBMENO_ActiveLayer");
            }
            m_dlgLayer.SchraffurAn = m_dlgLayer_Hatches;
            m_dlgLayer.ShowDialog();
            m_dlgLayer_Hatches = m_dlgLayer.SchraffurAn;



            // The redraw and the serialization to the working set's layer file happen before
            // DialogResult is checked, so layer changes persist even when the dialog is cancelled.
            m_vdDokument.Redraw(true);

            m_clLayerStates = m_dlgLayer.gespeicherteLayer;
            m_clLayerStates.Serialize(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Layer_FilePath);

            if (m_dlgLayer.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (IsDrawing)
                {
                    // In drawing mode, true is returned only if a layer with a non-empty name was
                    // chosen; a missing or unnamed choice returns false.
                    if (m_dlgLayer.AusgewaehlterLayer != null && !string.IsNullOrEmpty(m_dlgLayer.AusgewaehlterLayer.Name))
                    {

                        // The chosen name goes into m_currentLayer, while the document's active
                        // layer is set to the one named m_csLayerAktiv.
                        m_currentLayer = m_dlgLayer.AusgewaehlterLayer.Name;

                        this.m_vdDokument.SetActiveLayer(this.m_vdDokument.Layers.FindName(m_csLayerAktiv));

                        return true;
                    }
                    else return false;
                }
                else
                {
                    this.m_vdDokument.SetActiveLayer(this.m_vdDokument.Layers.FindName(m_csLayerAktiv));
                    return true;
                }
            }

            else return false;
        }

        #endregion

        /// <summary>
        /// Returns true for any arguments, as do the five checks below.
        /// </summary>
        internal bool Check_SelectFigure_dxf(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        internal bool Check_SelectFigure_OBMENO(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        internal bool Check_SelectFigure_Line(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        internal bool Check_SelectFigure_Point(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        internal bool Check_SelectFigure_Fixpoint(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        internal bool Check_SelectFigure_StackOutPoint(MiviTro.Professional.vdObjects.vdHandle vdHandleFigure, obmeno.PaL.CL_obmenoPoint clOBMENOPoint, obmeno.PaL.CL_obmenoLine clOBMENOLine, bool bIsOBMENO, bool bIsPoint, gtc.GEO.Point3D clPoint, gtc.GEO.PolyLine3D clPolyline, bool picked)
        {
            return true;
        }

        /// <summary>
        /// Wählt eine Figur (dxf-Datei, Punkt oder Linie) aus
        /// </summary>
        internal void Command_SelectFigure()
        {
            // deselect figure
            if (m_eSelectedFigure != eFigureType.None ||
                obmeno.WPF.OBMENO_Button.obmenoButtonExtension.GetIsSelect(m_clMainMenu.btn_auswaehlen))
            {
                // Works as a toggle. If a figure is already selected, or the select button is
                // already in its selecting state, the call deselects instead of starting a new
                // pick.
                Command_DeSelectFigure();
            }
            else
            {
                // The button shows the selecting state, and m_bMouseEventOff suspends the page's
                // own mouse handling while the document runs the pick.
                obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelect(m_clMainMenu.btn_auswaehlen, true);
                m_bMouseEventOff = true;
                try
                {
                    // The DGM layers are hidden during the pick so their entities cannot be hit.
                    // Their previous on/off states are restored by the true call after the loop,
                    // or in the catch block.
                    Command_Visible_DGM(false);
                    MiviTro.Professional.vdObjects.vdHandle
                        pickedFigurehandle = null;
                    bool
                        bIsPoint_temp = false;
                    clOBMENOPoint =
                    null;
                    clOBMENOLine =
                    null;
                    clPoint =
                    null;
                    clPolyline =
                    null;
                    bool
                        picked = false;
                    // The pick repeats until something is picked or the user leaves or cancels.
                    // m_bBacktoStart and m_bActionIsCanceled are set by other handlers, such as
                    // btn_zurueck_click, Command_Undo or Command_DeSelectFigure.
                    while (
                        !picked &&
                            !m_bBacktoStart &&
                            !m_bActionIsCanceled &&
                            pickedFigurehandle == null)
                    {
                        // Select_PointOrLine returns the picked handle and fills every out value.
                        // bIsOBMENO tells whether the hit is an OBMENO point or line object or a
                        // plain drawing entity.
                        pickedFigurehandle = m_clPointsAndLines.Select_PointOrLine(m_vdDokument, "Punkt oder Linie wählen", m_clFixAndStakeOutPoints,
                            out clOBMENOPoint,
                            out clOBMENOLine,
                            out bIsOBMENO,
                            out bIsPoint_temp,
                            out clPoint,
                            out clPolyline,
                            out picked);

                        if (clPolyline != null ||
                            clPoint != null)
                        {
                            if (pickedFigurehandle != null)
                            {
                                try
                                {
                                    // Entities on layers whose name starts with "OBMENO-Maschine"
                                    // cannot be selected. Their highlight is removed and picked
                                    // and the handle are reset, so the loop asks again. An
                                    // exception in the lookup or cast is swallowed and keeps the
                                    // pick.
                                    if (((MiviTro.Professional.vdPrimaries.vdFigure)m_vdDokument.FindFromHandle(pickedFigurehandle, typeof(MiviTro.Professional.vdPrimaries.vdFigure))).Layer.Name.StartsWith("OBMENO-Maschine"))
                                    {
                                        gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_vdDokument, pickedFigurehandle, false);
                                        m_vdDokument.Redraw(true);
                                        picked = false;
                                        pickedFigurehandle = null;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    Command_Visible_DGM(true);
                    // On leave or cancel, mouse handling resumes, the cancel flag is consumed so
                    // the next command starts clean, and the button is reset. The return skips
                    // UpdateValues and the redraw at the end.
                    if (m_bBacktoStart || m_bActionIsCanceled)
                    {
                        m_bMouseEventOff = false;
                        m_bActionIsCanceled = false;
                        if (m_clMainMenu != null) obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelect(m_clMainMenu.btn_auswaehlen, false);
                        return;
                    }
                    obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelected(m_clMainMenu.btn_auswaehlen, true);
                    obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelect(m_clMainMenu.btn_auswaehlen, false);

                    // In check-point mode, only an OBMENO point is passed to the check-point
                    // object.
                    if (m_eMeasurementMode == eMeasurementMode.CheckPoint &&
                        m_clPrüfpunkt != null &&
                        bIsOBMENO &&
                        bIsPoint_temp) m_clPrüfpunkt.SetPoint(clOBMENOPoint);

                    // For the pit height reference the point goes to the dialog. If the dialog
                    // refuses it, the highlight is removed, the instruction cleared and the main
                    // menu shown, and the method returns without a selection.
                    if (m_eMeasurementMode == eMeasurementMode.Baugrube_Höhenbezug)
                    {
                        gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_vdDokument, pickedFigurehandle, false);
                        if (!m_clMainMenu.m_clHöhenbezugDialog.SetPoint(clOBMENOPoint))
                        {
                            gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_vdDokument, pickedFigurehandle, false);
                            ClearAnweisung();
                            frame_menue.Navigate(m_clMainMenu);
                            obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelected(m_clMainMenu.btn_auswaehlen, false);
                            obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelect(m_clMainMenu.btn_auswaehlen, false);
                            m_vdDokument.Redraw(true);
                            m_bMouseEventOff = false;
                            return;
                        }
                        gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_vdDokument, pickedFigurehandle, true);
                    }
                    // m_eSelectionMode decides what the pick is used for. Normal and
                    // SchiefeEbene_Line do nothing further, SchiefeEbene_Point feeds the plane
                    // sidebar, and None makes the hit the selected figure.
                    switch (m_eSelectionMode)
                    {
                        case eSelectionMode.Normal:
                            break;

                        case eSelectionMode.SchiefeEbene_Point:
                            if (bIsPoint_temp)
                            {
                                // The coordinates are copied from the OBMENO point or from the
                                // plain drawing point, depending on where the hit came from. A
                                // picked line in this mode only loses its highlight.
                                gtc.GEO.Point3D loc_point = new gtc.GEO.Point3D();
                                if (bIsOBMENO)
                                {
                                    loc_point.X = clOBMENOPoint.obmenoPoint.X;
                                    loc_point.Y = clOBMENOPoint.obmenoPoint.Y;
                                    loc_point.Z = clOBMENOPoint.obmenoPoint.Z;
                                }
                                else
                                {
                                    loc_point.X = clPoint.X;
                                    loc_point.Y = clPoint.Y;
                                    loc_point.Z = clPoint.Z;
                                }
                                m_clSidebar_Ebene.SetPoint(loc_point);
                            }
                            gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_vdDokument, pickedFigurehandle, false);
                            break;

                        case eSelectionMode.SchiefeEbene_Line:
                            break;

                        case eSelectionMode.None:
                            // For OBMENO objects, geometry and description come from the object
                            // itself. For points, the description is not shown when the code is
                            // "Reference" or "StakeOut".
                            if (bIsOBMENO)
                            {
                                if (bIsPoint_temp)
                                {
                                    clPoint = clOBMENOPoint.obmenoPoint;
                                    if (clOBMENOPoint.Attributes.Code != "Reference" && clOBMENOPoint.Attributes.Code != "StakeOut")
                                    {
                                        Grid_Beschreibung.Visibility = Visibility.Visible;
                                        txt_Beschreibung.Text = clOBMENOPoint.Attributes.Description;
                                    }
                                }
                                else
                                {
                                    clPolyline = clOBMENOLine.Polyline;
                                    Grid_Beschreibung.Visibility = Visibility.Visible;
                                    txt_Beschreibung.Text = clOBMENOLine.Attributes.Description;
                                }
                            }

                            // A point selection stores the handle, hands it to the rover and keeps
                            // the point as the centre for the value display, then shows the north,
                            // east and cut values.
                            if (bIsPoint_temp)
                            {
                                m_eSelectedFigure = eFigureType.Point;
                                m_vdHndlPickedFigure = pickedFigurehandle;
                                m_clRover.Set_Selected_Figure(pickedFigurehandle);
                                m_clCenterOfSelectedPoint = clPoint;
                                lbl_Wert_Norden.Visibility = Visibility.Visible;
                                lbl_Wert_Osten.Visibility = Visibility.Visible;
                                lbl_Wert_Abtrag.Visibility = Visibility.Visible;
                            }
                            else //Linie
                            {
                                // A line selection puts the polyline into the rover's offset
                                // parameters before Set_Selected_Figure. The coordinate labels
                                // give way to the distance display.
                                m_eSelectedFigure = eFigureType.Line;
                                m_clRover.SelectedFigure.OffsetParameter.m_clPoly = clPolyline;
                                m_vdHndlPickedFigure = pickedFigurehandle;

                                m_clRover.Set_Selected_Figure(pickedFigurehandle);

                                lbl_Norden.Visibility = Visibility.Hidden;
                                lbl_Osten.Visibility = Visibility.Hidden;

                                lbl_Abstand.Visibility = Visibility.Visible;
                                lbl_Wert_Abstand.Visibility = Visibility.Visible;

                                lbl_Wert_Abtrag.Visibility = Visibility.Visible;

                                // In pit cut-in mode, the selected line is handed to the main
                                // menu, and on success the measure button turns green. Exceptions
                                // are swallowed and leave the button as it was.
                                if (m_eMeasurementMode == eMeasurementMode.Baugrube_Einstich)
                                {
                                    if (m_clMainMenu.Baugrube != null)
                                    {
                                        try
                                        {

                                            m_clMainMenu.Baugruppe_EinstichSelect(pickedFigurehandle);
                                            SetMessureBTNState(eMessButtonState.Green);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during the pick shows its message, restores the DGM layers,
                    // resets the select button and clears the selection.
                    using (OBMENOMessageBoxen.ObmenoMessageBox msg = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Exception, OBMENOMessageBoxen.ButLayout.Ok, ex.Message, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        msg.ShowDialog();
                    }
                    Command_Visible_DGM(true);
                    obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelect(m_clMainMenu.btn_auswaehlen, false);
                    Command_DeSelectFigure();
                }
                // The common end: values are refreshed, the document is redrawn if present, mouse
                // handling resumes, and pan mode is switched on again if it was active.
                UpdateValues();
                m_vdDokument?.Redraw(true);
                m_bMouseEventOff = false;
                if (m_bPanActive) Command_Pan(true);
            }
        }

        /// <summary>
        /// Deselect Figure
        /// </summary>
        internal void Command_DeSelectFigure()
        {
            // The cancel flag takes the button's selecting state. A deselect during a running pick
            // therefore makes the loop in Command_SelectFigure stop, and Cancel1 ends the
            // document's running command.
            m_bActionIsCanceled = obmeno.WPF.OBMENO_Button.obmenoButtonExtension.GetIsSelect(m_clMainMenu.btn_auswaehlen);
            m_clRover.Clear_Selected_Figure();
            m_vdDokument.CommandAction.Cancel1();
            m_vdHndlPickedFigure = null;
            m_eSelectedFigure = eFigureType.None;
            //Auswahl der Figur aufheben
            lbl_Wert_Norden.Visibility = Visibility.Hidden;
            lbl_Wert_Osten.Visibility = Visibility.Hidden;
            lbl_Wert_Abtrag.Visibility = Visibility.Hidden;
            lbl_Wert_Abstand.Visibility = Visibility.Hidden;
            lbl_Norden.Visibility = Visibility.Visible;
            lbl_Osten.Visibility = Visibility.Visible;
            lbl_Abstand.Visibility = Visibility.Hidden;

            Grid_Beschreibung.Visibility = Visibility.Hidden;
            m_vdDokument.Redraw(true);

            obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsActive(m_clMainMenu.btn_auswaehlen, false);
            obmeno.WPF.OBMENO_Button.obmenoButtonExtension.SetIsSelected(m_clMainMenu.btn_auswaehlen, false);

            // The entities of the temporary stake-out layer are deleted first, then the layer
            // itself.
            if (m_clAbsteckung != null)
            {
                gtc.VDRAW.CL_gtcVDRAW.DeleteAllEntitiesOfLayer(m_clAbsteckung.csTempLayer, m_vdDokument);
                gtc.VDRAW.CL_gtcVDRAW.DeleteLayer(m_clAbsteckung.csTempLayer, m_vdDokument);
            }
            UpdateValues();
        }

        /// <summary>
        /// Seite wechseln 
        /// </summary>
        internal void Command_ChangeSideAtSelectFigure()
        {
            // Hands the side change for the selected figure to the rover.
            m_clRover.ChangeSideOfSelectedFigure();
        }

        /// <summary>
        /// Hides (false) or restores (true) the three DGM layers. False saves each layer's current
        /// On state into its flag and switches the layer off; true writes the saved flag back.
        /// Example: DGM1 on and DGM2 off are saved as true and false, both go off, and true turns
        /// DGM1 back on while DGM2 stays off. Two false calls in a row overwrite the saved states
        /// with false, so calls must pair false then true.
        /// </summary>
        internal void Command_Visible_DGM(bool Status)
        {
            foreach (MiviTro.Professional.vdPrimaries.vdLayer layer in m_vdDokument.Layers)
            {
                if (layer.Name == m_csLayerDGM1)
                {
                    if (Status)
                    {
                        layer.On = m_bLayerDGM1_On;
                    }
                    else
                    {
                        m_bLayerDGM1_On = layer.On;
                        layer.On = false;
                    }
                }
                if (layer.Name == m_csLayerDGM2)
                {
                    if (Status)
                    {
                        layer.On = m_bLayerDGM2_On;
                    }
                    else
                    {
                        m_bLayerDGM2_On = layer.On;
                        layer.On = false;
                    }
                }
                if (layer.Name == m_csLayerDGM3)
                {
                    if (Status)
                    {
                        layer.On = m_bLayerDGM3_On;
                    }
                    else
                    {
                        m_bLayerDGM3_On = layer.On;
                        layer.On = false;
                    }
                }
            }
            m_vdDokument.Redraw(true);
        }
    }
}
