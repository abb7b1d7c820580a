/*
 * Handles the menu commands of the working page: height reference setup, the editor and plane
 * dialogs, recording and saving terrain models (DGM), offsets, rod height, help and switching
 * between the main, point, line and stake-out menus. Most commands swap the page shown in
 * frame_menue and toggle main-menu buttons through their selected and active flags. The measure
 * button's state is kept in its Tag by SetMessureBTNState, and btn_Messung_click reads it back
 * before choosing an action from m_eMeasurementMode and m_eWorkingMode. DGM recording is driven by
 * the flags m_bDGMaufnahme and m_bDGMerweiterung plus the key m_nAktDgmKey. These are set in
 * Command_DGM_aufnehmen and reset in the two save commands.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Threading;

using gtc.GEO;
using CL_gtcString = aldenor.Tools.CL_aldenorString;
using gtc.VDRAW;
using gtc.DGM;
using gtc.DGM_VD;

using obmeno.DGM;
using obmeno.PaL;
using obmeno.PaLSelection;
using obmeno.Plan;
using obmeno.Receiver.GNSS;
using obmeno.WPF.OBMENO_Button;

using OBMENOMessageBoxen;
using OBMENO_LocTabu;
using OBMENO_Transformation;
using MiviTro.Actions;
using MiviTro.Geometry;
using MiviTro.Render;
using MiviTro.Professional.ActionUtilities;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdPrimaries;
using MiviTro.Professional.vdObjects;

namespace BrilaZa
{
    public partial class BrilaZa_Arbeiten : Page
    {
        //-- Methoden
        internal void Command_Höhenbezug()
        {
            // Starts the height-reference workflow: the measurement panel reports back through two
            // callbacks, and the measure button starts red until a height input is accepted.
            m_clFrame_Tabu = new DialogPanelLocTabuMeasurement(App.m_cl_gtcLanguageSettings.AktLanguage);
            m_clFrame_Tabu.HeightInputFinished = new HeightInputFinished_delegate(Höhenbezug_HeightInputFinished);
            m_clFrame_Tabu.DialogFinished = new DialogFinished_delegate(Höhenbezug_DialogFinished);

            frame_menue.Navigate(m_clFrame_Tabu);

            SetMessureBTNState(eMessButtonState.Red);
        }

        /// <summary>
        /// Callback from the measurement panel after a height input, turning the measure button
        /// green (measuring allowed) or red.
        /// </summary>
        private void Höhenbezug_HeightInputFinished(bool okay)
        {
            // The instruction text is cleared in both cases so no stale prompt stays on screen.
            ClearAnweisung();

            if (okay) SetMessureBTNState(eMessButtonState.Green);
            else SetMessureBTNState(eMessButtonState.Red);
        }

        /// <summary>
        /// Callback when the height-reference panel is closed; measuring mode ends and the measure
        /// button is hidden whatever the outcome.
        /// </summary>
        private void Höhenbezug_DialogFinished(bool okay)
        {
            m_eMeasurementMode = eMeasurementMode.None;
            SetMessureBTNState(eMessButtonState.NotVisible);
            ClearAnweisung();

            if (okay)
            {
                // The site folder is the configured site path joined with the site name; it is
                // passed by ref, so Initialize may replace it.
                string strBaustelle = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path, CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name);
                // The transformation is built from the loc type and height mode chosen earlier,
                // the zone from the no-loc frame, the vertical shift and standard deviation from
                // the height panel, and the last GGA fix as WGS84 origin.
                m_clTranformation.Initialize( ToCreatedLocTyp, m_clFrame_NoLoc.Zone,
                    m_clFrame_Tabu.VTranslation, m_clFrame_Tabu.StdDev, new sWGS84 { Latitude = m_clLastGGA.Latitude_Decimal, Longitude = m_clLastGGA.Longitude_Decimal, Altitude = m_clLastGGA.Altitude }, ref strBaustelle,
                    eAngleFormat.DegreeFraction, ToCreatedHeightMode);

                // The panel is cleared only after navigating away, so it is left empty for the
                // next use.
                frame_menue.Navigate(m_clMainMenu);
                m_clFrame_Tabu.Clear();

                if (m_ucRoverTilt_Button != null) m_ucRoverTilt_Button.Visibility = Visibility.Visible;
            }
            else
            {
                // On cancel the page goes back the same way as the back button.
                btn_zurueck_click();
            }
        }

        /// <summary>
        /// Runs when the modeless editor closes: it unhooks itself and drops the reference, so a
        /// later Command_Editor creates a fresh editor. It also re-enables the point and line menus
        /// and restores the pan action if the pan button is still selected.
        /// </summary>
        private void BrilaZa_Dialog_Editor_Closed(object sender, EventArgs e)
        {
            m_clEditor.Closed -= BrilaZa_Dialog_Editor_Closed;
            m_clEditor = null;
            if (m_clPunktMenu != null) m_clPunktMenu.IsEnabled = true;
            if (m_clLinieMenu != null) m_clLinieMenu.IsEnabled = true;
            if (btn_Pan.GetIsSelected()) m_vdDokument.ActionUtility.getUserPan();
        }

        /// <summary>
        /// Toggles the editor. When the editor button is neither in select nor selected state, it
        /// opens the editor. Any other state asks the open editor to end; menus are restored in
        /// BrilaZa_Dialog_Editor_Closed.
        /// </summary>
        internal void Command_Editor()
        {
            if (!m_clMainMenu.btn_Editor.GetIsSelect() && !m_clMainMenu.btn_Editor.GetIsSelected())
            {
                m_clMainMenu.btn_Editor.SetIsSelected(true);
                // All main-menu buttons are disabled, and then the editor button alone is
                // re-enabled so the user can close the editor again.
                m_clMainMenu.ButtonIsEnable(false);
                m_clMainMenu.btn_Editor.IsEnabled = true;
                if (m_clPunktMenu != null) m_clPunktMenu.IsEnabled = false;
                if (m_clLinieMenu != null) m_clLinieMenu.IsEnabled = false;

                // The editor is only created if none exists, and the Closed handler is attached
                // before Show so its closing is always seen.
                if (m_clEditor == null)
                {
                    m_clEditor = new BrilaZa_Dialog_Editor(this);
                    m_clEditor.Closed += BrilaZa_Dialog_Editor_Closed;
                    m_clEditor.Show();
                }
            }
            else
            {
                m_clEditor.Beenden();
            }
        }

        /// <summary>
        /// Closed handler for the plane dialog in simulator mode, undoing the button changes made
        /// by Command_EbeneDefinieren.
        /// </summary>
        internal void dlgEbene_Closed( object sender, EventArgs e )
        {
            m_clMainMenu.btn_DgmEbene.IsEnabled = true;
            m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
            m_clMainMenu.ButtonIsEnable(true);
        }

        /// <summary>
        /// Opens the plane definition dialog with the main menu locked and the plane button shown
        /// as selected.
        /// </summary>
        internal void Command_EbeneDefinieren()
        {
            m_clMainMenu.ButtonIsEnable(false);
            m_clMainMenu.btn_DgmEbene.IsEnabled = false;
            m_clMainMenu.btn_DgmEbene.SetIsSelected(true);
            //-- Ebene definieren Dialog
            BrilaZa_Dialog_EbeneDefinieren dlgEbene = new BrilaZa_Dialog_EbeneDefinieren(this, 500);

            // In simulator mode the dialog is modeless, so the menu is restored later from
            // dlgEbene_Closed. Otherwise ShowDialog blocks, and the menu is restored right after
            // it returns.
            if (CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.IsSimulator)
            {
                dlgEbene.Closed += new EventHandler(dlgEbene_Closed);
                dlgEbene.Show();
            }
            else
            {
                dlgEbene.ShowDialog();
                m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
                m_clMainMenu.btn_DgmEbene.IsEnabled = false;
                m_clMainMenu.ButtonIsEnable(true);
            }
        }

        /// <summary>
        /// Shows the DGM selection window modally and acts on its result. ShowOK is passed to the
        /// window unchanged.
        /// </summary>
        internal void Command_DGM_Dialog( bool ShowOK )
        {
            m_clDGM = new OBMENO_DGM_Window("OBMENO-Geo", CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path, m_clPointsAndLines.DGMs.DgmEntries, ShowOK, App.m_eGtcLanguage);
            m_clDGM.ShowDialog();

            switch (m_clDGM.DialogResult)
            {
                case OBMENO_DGM_Window.eDialogResult.Cancel :
                    break;
                // Extend: the chosen DGM becomes the current key and recording starts in extend
                // mode (bCreateNew false sets m_bDGMerweiterung).
                case OBMENO_DGM_Window.eDialogResult.Extend :
                    m_nAktDgmKey = m_clDGM.Selected_DGM_Index;
                    Command_DGM_aufnehmen(false);
                    break;
                // New: a sidebar for a new plane replaces the current menu, and its actions are
                // handled in Event_Sidebar_Ebene.
                case OBMENO_DGM_Window.eDialogResult.New :
                    m_clSidebar_Ebene = new SideBarNeu(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path, m_clPointsAndLines.DGMs.DgmEntries, true, m_clDgmApp, m_vdDokument, App.m_eGtcLanguage);
                    m_clSidebar_Ebene.Event_DoAktion += new EventHandler<DoAktion>(Event_Sidebar_Ebene);
                    frame_menue.Navigate(m_clSidebar_Ebene);
                    break;
                case OBMENO_DGM_Window.eDialogResult.None:
                    break;
                // OK: the selected DGM file is loaded completely, drawn as a point net on the DGM3
                // layer, and that layer is frozen. The plane then becomes the active DGM, and the
                // file name without extension is shown on the button.
                case OBMENO_DGM_Window.eDialogResult.OK:
                    m_clGtcDGM_VD_3 = new CL_gtcDGM_VDRAW(m_clDgmApp, m_vdDokument);
                    m_clGtcDGM_VD_3.LoadKomplett(m_clDGM.SelectedPath);
                    m_clGtcDGM_VD_3.DrawAsPNetz(CL_OBMENO_Pilot_Global.m_clUserConfig.Color_DGM_3.GetColor, 125, m_csLayerDGM3);
                    CL_gtcVDRAW.LayerFreeze(m_csLayerDGM3, true, m_vdDokument);
                    SetAktDGM(eDgm.Plane);
                    m_clMainMenu.enable_menue_dgm(null);
                    m_clMainMenu.btn_DgmEbene.SetIsActive(true);
                    m_clMainMenu.txt_btn_DgmNeu.Text = Path.GetFileNameWithoutExtension(m_clDGM.SelectedPath);
                    break;
            }

            // The window reference is only needed for this call and is dropped afterwards.
            m_clDGM = null;

        }

        /// <summary>
        /// Starts DGM recording. This has no effect while recording is already on or the plane
        /// button is already selected, so repeated calls cannot reset the flags.
        /// </summary>
        internal void Command_DGM_aufnehmen(bool bCreateNew)
        {
            if (!m_bDGMaufnahme && !m_clMainMenu.btn_DgmEbene.GetIsSelected())
            {
                // The vertical offset for points and lines is reset to 0 at the start of each
                // recording.
                m_dVerticalOffsetPointOrLine = 0;
                m_clMainMenu.btn_DgmEbene.SetIsSelect(false);
                m_clMainMenu.btn_DgmEbene.SetIsSelected(true);
                // bCreateNew true records a new DGM and false extends the current one; the save
                // commands read this flag to decide whether to ask for a name.
                m_bDGMerweiterung = !bCreateNew;
                m_bDGMaufnahme = true;
                m_clMainMenu.ButtonIsEnable(false);
             }
        }

        /// <summary>
        /// Ends DGM recording and saves, drops or reports the current DGM. The temporary figures
        /// are removed first, so they are not part of what gets saved.
        /// </summary>
        internal void Command_DGM_Save()
        {
            m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
            DropTempVdFigures();

            // A DGM with at least one point is saved. With zero points it is removed instead.
            if (m_clPointsAndLines.CountDgmPoints(m_nAktDgmKey) > 0)
            {
                bool? bDialogResult = null;
                string sDgmName = String.Empty;

                // When extending, the existing description is reused as the name and no dialog is
                // shown. If the key is not found in DGMs, the save is treated as failed.
                if (m_bDGMerweiterung)
                {
                    bDialogResult = true;

                    CL_obmenoDgm CurrentDgm = m_clPointsAndLines.DGMs.GetValue(m_nAktDgmKey);

                    if (CurrentDgm != null)
                        sDgmName = CurrentDgm.Attributes.Description;
                    else
                        bDialogResult = false;
                } 
                else
                {
                    // For a new DGM the name comes from the save dialog. A null result or an empty
                    // name counts as not saved, and a false result stays false.
                    BrilaZa_Dialog_DGMspeichern dlgDgmSpeichern = new BrilaZa_Dialog_DGMspeichern(this);

                    bDialogResult = dlgDgmSpeichern.ShowDialog();
                    sDgmName      = dlgDgmSpeichern.DGM_Name;

                    if (!bDialogResult.HasValue || String.IsNullOrEmpty(sDgmName))
                        bDialogResult = false;
                }
                //-- DGM und Linien Datei speichern
                if ((bool)bDialogResult)
                {
                    // The DGM folder is created on demand before anything is written to it.
                    if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path))
                        Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);

                    // The point and line data are drawn, closed and saved first; the DGM is then
                    // built from them in the DGM folder.
                    m_clPointsAndLines.DrawCloseAndSaveDGM(m_nAktDgmKey,
                        sDgmName, m_vdDokument, CL_OBMENO_Pilot_Global.m_clPointSymbols,
                        "OBMENO-Geo", "PointsAndLines");

                    m_clPointsAndLines.CreateDgm(m_vdDokument, m_clDgmApp, m_nAktDgmKey,
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);
                }
                else
                {
                    // Any failure or cancel above ends here, with a notice that the DGM was not
                    // saved.
                    using (ObmenoMessageBox dlgBox = new ObmenoMessageBox(MsgTitle.Hinweis, ButLayout.Okay, App.Translate("WARN_DgmNichtGespeichert", "Das DGM wurde nicht gespeichert."), new System.Drawing.Point(), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlgBox.ShowDialog();
                    }
                }
            }
            else
            {
                m_clPointsAndLines.RemoveAndSaveDGM(m_nAktDgmKey, m_vdDokument);
            }

            // The same cleanup runs on every path: menu unlocked, redraw, and key -1 with both
            // flags cleared, so the next recording starts from a clean state.
            m_clMainMenu.ButtonIsEnable(true);
            m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
            m_vdDokument.Redraw(true);
            m_nAktDgmKey = -1;
            m_bDGMaufnahme = false;
            m_bDGMerweiterung = false;
        }

        /// <summary>
        /// Same flow as Command_DGM_Save with one difference. When the last action was canceled and
        /// the DGM is new (not an extension), it is removed even if it has points.
        /// </summary>
        internal void Command_DGM_speichern()
        {
            m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
            DropTempVdFigures();

            // Example: with m_bActionIsCanceled true, m_bDGMerweiterung false and 12 points, the
            // condition is false and the DGM goes to RemoveAndSaveDGM.
            if ((!m_bActionIsCanceled || m_bDGMerweiterung) && m_clPointsAndLines.CountDgmPoints(m_nAktDgmKey) > 0)
            {
                bool? bDialogResult = null;
                string sDgmName = String.Empty;

                if (m_bDGMerweiterung)
                {
                    bDialogResult = true;

                    CL_obmenoDgm CurrentDgm = m_clPointsAndLines.DGMs.GetValue(m_nAktDgmKey);

                    if (CurrentDgm != null)
                        sDgmName = CurrentDgm.Attributes.Description;
                    else
                        bDialogResult = false;
                }
                else
                {
                    BrilaZa_Dialog_DGMspeichern dlgDgmSpeichern = new BrilaZa_Dialog_DGMspeichern(this);

                    bDialogResult = dlgDgmSpeichern.ShowDialog();
                    sDgmName = dlgDgmSpeichern.DGM_Name;

                    if (!bDialogResult.HasValue || String.IsNullOrEmpty(sDgmName))
                        bDialogResult = false;
                }

                if ((bool)bDialogResult)
                {
                    if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path))
                        Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);

                    m_clPointsAndLines.DrawCloseAndSaveDGM(m_nAktDgmKey,
                        sDgmName, m_vdDokument, CL_OBMENO_Pilot_Global.m_clPointSymbols,
                        "OBMENO-Geo", "PointsAndLines");

                    m_clPointsAndLines.CreateDgm(m_vdDokument, m_clDgmApp, m_nAktDgmKey,
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);
                }
                else
                {
                    using (ObmenoMessageBox dlgBox = new ObmenoMessageBox(MsgTitle.Hinweis, ButLayout.Okay, App.Translate("WARN_DgmNichtGespeichert", "Das DGM wurde nicht gespeichert."), new System.Drawing.Point(), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlgBox.ShowDialog();
                    }
                }
            }
            else
            {
                m_clPointsAndLines.RemoveAndSaveDGM(m_nAktDgmKey, m_vdDokument);
            }

            m_clMainMenu.ButtonIsEnable(true);
            m_clMainMenu.btn_DgmEbene.SetIsSelected(false);
            m_vdDokument.Redraw(true);
            m_nAktDgmKey = -1;
            m_bDGMaufnahme = false;
            m_bDGMerweiterung = false;
        }

        /// <summary>
        /// When the plane button is not selected, this opens the DGM window without its OK option.
        /// While recording, each call flips m_bDGMaufnahme to pause or resume it. The returned
        /// value is the recording flag after the call.
        /// </summary>
        internal bool Command_In_DGM_aufnehmen()
        {
            if (!m_clMainMenu.btn_DgmEbene.GetIsSelected())
            {
                Command_DGM_Dialog(false);
            }
            else
            {
                m_bDGMaufnahme = !m_bDGMaufnahme;
            }
            return m_bDGMaufnahme;
        }

        /// <summary>
        /// Toggles the rover offset. When the distance button is already active, bState stays false
        /// and the offset is cleared.
        /// </summary>
        internal void Command_Abstand()
        {
            bool bState = false;

            if (!m_clMainMenu.btn_Distance.GetIsActive())
            {
                // The dialog is prefilled with the last accepted horizontal and vertical
                // distances.
                BrilaZa_Dialog_Abstände dlgAbst = new BrilaZa_Dialog_Abstände(this, m_dHorizDist_Save, m_dVertDist_Save, false);

                dlgAbst.ShowDialog();
                bState = dlgAbst.m_bMyResult;

                if (bState)
                {
                    // An accepted offset is applied to the rover and stored for the next dialog.
                    // If both stored rover offsets end up 0, the button is not shown as active.
                    m_clRover.Set_Offset(dlgAbst.HorizontalDistance, dlgAbst.VerticalDistance);
                    m_dHorizDist_Save = dlgAbst.HorizontalDistance;
                    m_dVertDist_Save = dlgAbst.VerticalDistance;

                    if ((m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist == 0) && (m_clRover.SelectedFigure.OffsetParameter.m_dVertDist == 0)) bState = false;
                }
            }

            // The stake-out menu's distance button, if that menu exists, is kept in step with the
            // main menu's.
            m_clMainMenu.btn_Distance.SetIsActive(bState);
            if (m_clAbsteckung != null) m_clAbsteckung.btn_Distance.SetIsActive(bState);

            if (!bState)
            {
                m_clRover.Clear_Offset();
                // When inactive, the button text is the translated label formatted with the
                // offsets read after Clear_Offset.
                m_clMainMenu.txt_btn_Distance.Text = CL_gtcString.DefLinesCrLf(String.Format(cultInfo, App.Translate("LBL_Distance", m_clMainMenu.txt_btn_Distance.Text), m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist, m_clRover.SelectedFigure.OffsetParameter.m_dVertDist));
            }
            else
            {
                // When active, the button shows both offsets with two decimals. For example, 1.5
                // and -0.25 give "L: 1.50 |H: -0.25".
                m_clMainMenu.txt_btn_Distance.Text = CL_gtcString.DefLinesCrLf(String.Format(cultInfo, "L: {0:F2} |H: {1:F2}", m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist, m_clRover.SelectedFigure.OffsetParameter.m_dVertDist));
            }

            // The side button only makes sense with an active offset.
            m_clMainMenu.btn_Seite.IsEnabled = bState;
        }

        /// <summary>
        /// Sets the temporary rod height and returns the button text. An active button means the
        /// temporary height differs from the configured one, and pressing it then resets to the
        /// configured height. Otherwise the user enters a new height on the numeric keypad.
        /// </summary>
        internal string Command_Stabhöhe(System.Windows.Controls.Button Stab_BTN)
        {
            var sTemp = String.Empty;

            if (Stab_BTN.GetIsActive())
            {
                CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe;
            }
            else
            {
                // A WinForms TextBox serves only as a buffer for the keypad input, prefilled with
                // the current height at two decimals.
                System.Windows.Forms.TextBox clText = new System.Windows.Forms.TextBox();
                clText.Text = String.Format(cultInfo, "{0:F2}", CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);

                OBMENOTastatur.TastaturNum.Eingabe(clText, true, false, false, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);

                // Blank input resets to the configured height. Text that does not parse leaves the
                // height unchanged.
                if (!String.IsNullOrWhiteSpace(clText.Text))
                {
                    double dVar = 0.0;

                    if (Double.TryParse(clText.Text, NumForm, cultInfo, out dVar))
                        CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe = dVar;
                }
                else
                {
                    CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe;
                }
            }

            // The rover gets the rod length and the antenna value from the configuration, so the
            // ground position uses the new height.
            m_clRover.Set_RodLenght(CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);
            m_clRover.Set_APC(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC);

            // The label is the translated height term followed by the height in metres. Example:
            // 1.8 gives the term, a line break and "1.80 m".
            sTemp = String.Format(cultInfo, App.Translate("Glossar_Stabhöhe", sTemp) + "\n{0:F2} m", CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);
            // Example: configured 2.00 and entered 1.80 make the button active. Pressing it again
            // resets to 2.00 and makes it inactive.
            Stab_BTN.SetIsActive(CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe != CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe);
            SetDeviceInfo();
            UpdateValues();

            // With tilt compensation on, the receiver is given the new rod height as well.
            if (m_clRover.SlopeAktiv)
                m_clParentPage.clReceiver.Tilt_OnOff(true, CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC);

            return sTemp;
        }

        /// <summary>
        /// The help window is created once and kept hidden; the on and off events connect it to the
        /// page's help handlers.
        /// </summary>
        private void Load_Hilfe()
        {
            m_Dlg_Geo_Hilfe = new BrilaZa_Hilfe();
            m_Dlg_Geo_Hilfe.Hilfe_on  += new EventHandler(Hilfe_btn_on);
            m_Dlg_Geo_Hilfe.Hilfe_off += new EventHandler(Hilfe_btn_off);
            m_Dlg_Geo_Hilfe.Hide();
        }

        /// <summary>
        /// Closing help disables its button as well as hiding the window.
        /// </summary>
        internal void Hilfe_Close()
        {
            btn_Hilfe.IsEnabled = false;
            m_Dlg_Geo_Hilfe.Hide();
        }

        /// <summary>
        /// Returns to the main menu, ending any measuring mode. The tape-measure button is enabled
        /// again and the measure button is hidden.
        /// </summary>
        internal void Navigate_Menu()
        {
            m_eMeasurementMode = eMeasurementMode.None;
            frame_menue.Navigate(m_clMainMenu);

            Hilfe_Close();

            btn_Maßband.IsEnabled = true;
            SetMessureBTNState(eMessButtonState.NotVisible);
        }

        /// <summary>
        /// A fresh point menu is built on each visit, so it starts with default state.
        /// </summary>
        internal void Navigate_Menu_Punkt()
        {
            m_clPunktMenu = null;
            m_clPunktMenu = new BrilaZa_Menue_Punkt(this);

            frame_menue.Navigate(m_clPunktMenu);
            
            m_eMeasurementMode = eMeasurementMode.Punkt;
            NavigateToAufnahme();

            // The button for a new DGM is shown only while DGM recording is on.
            if (m_bDGMaufnahme) m_clPunktMenu.btn_DgmNeu.Visibility = Visibility.Visible;
            else m_clPunktMenu.btn_DgmNeu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same as the point menu, for line measuring.
        /// </summary>
        internal void Navigate_Menu_Linie()
        {
            m_clLinieMenu = null;
            m_clLinieMenu = new BrilaZa_Menue_Linie(this);
            
            frame_menue.Navigate(m_clLinieMenu);

            m_eMeasurementMode = eMeasurementMode.Linie;
            NavigateToAufnahme();

            if (m_bDGMaufnahme) m_clLinieMenu.btn_DgmNeu.Visibility = Visibility.Visible;
            else m_clLinieMenu.btn_DgmNeu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A selected figure is deselected before stake-out, so stake-out starts without one.
        /// </summary>
        internal void Navigate_Menu_Absteckung()
        {
            if (m_eSelectedFigure != eFigureType.None) Command_DeSelectFigure();

            m_clAbsteckung = new BrilaZa_Menue_Absteckung(this);
            
            frame_menue.Navigate(m_clAbsteckung);
        }

        /// <summary>
        /// Common setup for point and line recording: the distance input is hidden, measuring is
        /// locked (red) and the tape measure is disabled.
        /// </summary>
        private void NavigateToAufnahme()
        {
            Grid_Maßeingabe_Abstand.Visibility = Visibility.Hidden;
            SetMessureBTNState(eMessButtonState.Red);
            btn_Maßband.IsEnabled = false;
        }

        /// <summary>
        /// The button is made visible first, and only NotVisible collapses it again. The state is
        /// stored in Tag for GetMessureBTNState, and the other states swap the button image.
        /// </summary>
        internal void SetMessureBTNState(eMessButtonState State)
        {
            btn_Messure.Visibility = Visibility.Visible;

            switch (State)
            {
                case eMessButtonState.NotVisible :
                    {
                        btn_Messure.Tag = eMessButtonState.NotVisible;
                        btn_Messure.Visibility = Visibility.Collapsed;
                        break;
                    }
                case eMessButtonState.Green :
                    {
                        btn_Messure.Tag = eMessButtonState.Green;
                        pic_btn_Messure.Source = BrilaZa_Tools.MessButtonGreen;
                        break;
                    }
                case eMessButtonState.Orange :
                    {
                        btn_Messure.Tag = eMessButtonState.Orange;
                        pic_btn_Messure.Source = BrilaZa_Tools.MessButtonOrange;
                        break;
                    }
                case eMessButtonState.Red :
                    {
                        btn_Messure.Tag = eMessButtonState.Red;
                        pic_btn_Messure.Source = BrilaZa_Tools.MessButtonRed;
                        break;
                    }
            }
        }

        /// <summary>
        /// Before the first SetMessureBTNState call the Tag is null, which reads as NotVisible.
        /// </summary>
        internal eMessButtonState GetMessureBTNState()
        {
            if (btn_Messure.Tag != null) return (eMessButtonState)btn_Messure.Tag;
            else return eMessButtonState.NotVisible;
        }

        /// <summary>
        /// While a line measurement runs, the line menu's editing buttons are disabled. The line
        /// menu must already exist (via Navigate_Menu_Linie).
        /// </summary>
        internal void Line_Messung_aktiv(bool aktiv)
        {
            m_clLinieMenu.Messung(aktiv);
            m_clLinieMenu.btn_Beschreibung.IsEnabled = !aktiv;
            m_clLinieMenu.btn_Code.IsEnabled = !aktiv;
            m_clLinieMenu.btn_Layer.IsEnabled = !aktiv;
            m_clLinieMenu.btn_DgmNeu.IsEnabled = !aktiv;
            m_clLinieMenu.btn_Erweiterte_Funktionen.IsEnabled = !aktiv;
        }

        private void btn_Messung_click(object sender, RoutedEventArgs e)
        {
            // Orange (measuring in progress) and red (measuring not allowed) ignore the click.
            // NotVisible passes this switch but fails the green check below, so only green does
            // anything.
            switch (GetMessureBTNState())
            {
                case eMessButtonState.Orange:
                case eMessButtonState.Red:
                    return;
            }

            if (GetMessureBTNState() == eMessButtonState.Green)
            {
                CL_obmenoPoint TempPoint;

                switch (m_eMeasurementMode)
                {
                    case eMeasurementMode.CheckPoint:

                        // Check points are only taken with an RTK fixed solution; any other
                        // position type ignores the click.
                        if (m_clLastGGA.PositionType != obmeno.Receiver.GNSS.RegEx.Parser.e_POSITION_TYPE.RTKfixed)
                            return;

                        TempPoint = new CL_obmenoPoint(m_clRover.Ground_Pos);
                        TempPoint.Attributes.DeviceInfo = m_csDeviceInfo;
                        // Precision text from the last GST horizontal and vertical standard
                        // deviations at three decimals, for example "H: 0.012 V: 0.020".
                        m_csPunktGenauigkeit = String.Format(cultInfo.NumberFormat, "H: {0:F3} V: {1:F3}", m_clLastGST.sdev_horizontal, m_clLastGST.sdev_vertical);
                        TempPoint.Attributes.Precision = m_csPunktGenauigkeit;
                        // The point gets the local time and the GGA time. The closing step only
                        // runs when the check-point dialog was not canceled.
                        m_clPrüfpunkt.SetMeassureData(TempPoint, DateTime.Now, m_clLastGGA.Dt);

                        if (!m_clPrüfpunkt.m_bCancel)
                            Check_CheckPointClosing(this, EventArgs.Empty);

                        break;
                    case eMeasurementMode.Maßband:
                        // The tape measure uses a copy of the ground position, an empty WGS84
                        // point and NaN precisions.
                        Command_Messung(false, new Point3D(m_clRover.Ground_Pos.X, m_clRover.Ground_Pos.Y, m_clRover.Ground_Pos.Z), new WGS84Point(), Double.NaN, Double.NaN);
                        break;
                    case eMeasurementMode.Punkt_Präzisionsmessung:
                        //-- Präzisionsmessung
                        if (this.ListBox_Messzeit.SelectedIndex >= 2)
                        {
                            ListBox_Messzeit.IsEnabled = false;
                            BrilaZa_Tools.StartSplash();
                            // The progress maximum is the timer interval minus one second. For
                            // example, a 5000 ms interval gives 4000.
                            pb_Messung.Maximum = (int) m_Timer_Messung.Interval.TotalMilliseconds - 1000;
                            m_Timer_Messung.Tick += Timer_Messung_Tick;
                            m_Timer_Messung.IsEnabled = true;
                            m_Timer_Messung.Start();
                            m_Timer_Messung_Elapsed.Reset();
                            m_Timer_Messung_Elapsed.Start();
                            // Progress updates every 250 ms while the main timer decides when the
                            // measurement ends, and the button turns orange to block further
                            // clicks.
                            m_Timer_Messung_Update.Interval = new TimeSpan(0, 0, 0, 0, 250);
                            m_Timer_Messung_Update.Tick += Timer_Messung_Update_Tick;
                            m_Timer_Messung_Update.Start();
                            m_bMessung = true;
                            SetAnweisung(CL_gtcString.DefLinesCrLf(App.Translate("NaviInfo_RoverNichtBewegen", "Fehler")), Brushes.Orange);
                            grid_ProgressBar.Visibility = Visibility.Visible;
                            SetMessureBTNState(eMessButtonState.Orange);
                        }
                        else m_clPunktMenu.Start_Flicker_Timer();
                        break;
                    case eMeasurementMode.LocTabu_Höhenbezug :

                        // A click during a running height measurement is ignored; the measurement
                        // height is taken from the menu frame's current height.
                        if (m_clFrame_Tabu.MeasurementRunning) return;

                        m_clFrame_Tabu.MeasurementStart((int)frame_menue.ActualHeight);
                        SetAnweisung(CL_gtcString.DefLinesCrLf(App.Translate("NaviInfo_RoverNichtBewegen", "Fehler")), Brushes.Orange);

                        break;
                    case eMeasurementMode.Baugrube_Höhenbezug :

                        // Nothing happens unless the pit height dialog is open. In simulation the
                        // rover height is added right away, since no receiver delivers samples.
                        if (m_clMainMenu.m_clHöhenbezugDialog != null)
                        {
                            SetMessureBTNState(eMessButtonState.Orange);

                            m_clMainMenu.m_clHöhenbezugDialog.MeasurementStart( (int)frame_menue.ActualHeight );
                            if (m_eWorkingMode == eWorkingMode.Simulation) m_clMainMenu.m_clHöhenbezugDialog.MeasurementAdd(m_clRover.Ground_Pos.Z);
                        }

                        break;
                    default:

                        // Simulation measures at once with NaN precisions and the WGS84 position
                        // converted from the ground position.
                        switch (m_eWorkingMode)
                        {
                            case eWorkingMode.Simulation:

                                Command_Messung(true, m_clRover.Ground_Pos, GroundToWGS84(m_clRover.Ground_Pos), Double.NaN, Double.NaN);
                                break;
                            default:

                                // Any measuring-time choice above index 0 starts the timed
                                // measurement. Index 0 measures at once using the last GST
                                // standard deviations.
                                if (ListBox_Messzeit.SelectedIndex > 0)
                                {
                                    ListBox_Messzeit.IsEnabled = false;
                                    BrilaZa_Tools.StartSplash();
                                    pb_Messung.Maximum = (int)m_Timer_Messung.Interval.TotalMilliseconds - 1000;
                                    m_Timer_Messung.Tick += Timer_Messung_Tick;
                                    m_Timer_Messung.IsEnabled = true;
                                    m_Timer_Messung.Start();
                                    m_Timer_Messung_Elapsed.Reset();
                                    m_Timer_Messung_Elapsed.Start();
                                    m_Timer_Messung_Update.Interval = new TimeSpan(0, 0, 0, 0, 250);
                                    m_Timer_Messung_Update.Tick += Timer_Messung_Update_Tick;
                                    m_Timer_Messung_Update.Start();
                                    m_bMessung = true;
                                    SetAnweisung(CL_gtcString.DefLinesCrLf(App.Translate("NaviInfo_RoverNichtBewegen", "Fehler")), Brushes.Orange);
                                    grid_ProgressBar.Visibility = Visibility.Visible;
                                    SetMessureBTNState(eMessButtonState.Orange);
                                }
                                else
                                {
                                    Command_Messung(true, m_clRover.Ground_Pos, GroundToWGS84(m_clRover.Ground_Pos), m_clLastGST.sdev_horizontal, m_clLastGST.sdev_vertical);
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Converts a local ground point to WGS84 with the transformation set up in
        /// Höhenbezug_DialogFinished. Longitude goes to L, latitude to B and altitude to H.
        /// </summary>
        private WGS84Point GroundToWGS84(Point3D _Point)
        {
            var clLocal = new OBMENO_Transformation.sLocal();
            clLocal.X = _Point.X;
            clLocal.Y = _Point.Y;
            clLocal.Z = _Point.Z;
            var T = m_clTranformation.LocalToWGS84( clLocal );

            WGS84Point pt = new WGS84Point();
            pt.L = T.Longitude;
            pt.B = T.Latitude;
            pt.H = T.Altitude;
            return pt;
        }
    }
}
