/*
 * Provides the stake-out submenu of the work page, where the user chooses a target point in one of
 * three ways: from a list dialog, as the intersection of two picked polylines, or as the centre of
 * an ellipse fitted to one picked polyline. Each way ends in SetPoint, which writes the point into
 * the parent page's selection state, highlights it and asks the parent to recompute its values.
 * The pick loops and the button handlers share three flags: m_bIsSelecting marks a pick in
 * progress, m_bCancel stops the loops, and m_bExitMenu makes a cancelled pick leave the menu.
 * ButtonsSetActiveOff resets buttons and selection, and ErweiterteAbsteckungBeenden hands control
 * back to the parent's main menu. The control also mirrors rod height, offset distance and DGM
 * button states held by the parent page and its main menu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using CL_gtcString = aldenor.Tools.CL_aldenorString;
using gtc.VDRAW;
using gtc.GEO;

using obmeno.PaL;
using obmeno.PaL.VDTools;
using obmeno.WPF.OBMENO_Button;

using OBMENOMessageBoxen;

using MiviTro.Professional.vdObjects;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Menue_Absteckung.xaml
    /// </summary>
    public partial class BrilaZa_Menue_Absteckung : System.Windows.Controls.UserControl
    {
        #region Variablen und Konstanten

        //==============================================
        // public
        //==============================================

        //************  public   Event's  **************
        public System.EventHandler On_Layer_Click;
        public System.EventHandler On_auswaehlen_Click;
        public System.EventHandler Arbeiten_Menue_Punkt;
        public System.EventHandler Arbeiten_Menue_Linie;
        public System.EventHandler On_DGM_Aufnehmen_Click;

        public System.EventHandler On_Abstaende_Click;

        //==============================================
        // private
        //==============================================
        private BrilaZa_Arbeiten m_clParentPage = null;                     // ParentPage

        /// <summary>
        /// Drawing document copied from the parent once, at construction. Every pick, highlight,
        /// block insert, deletion and redraw goes through it, and its CommandAction.Cancel1 aborts
        /// a pick that is waiting for input.
        /// </summary>
        private MiviTro.Professional.vdObjects.vdDocument m_clVdDocument = null;

        /// <summary>
        /// True only while a GetPolygon loop in the intersection or centre handler is waiting. A
        /// second click on a button checks it to decide between cancelling that pick and resetting
        /// the buttons.
        /// </summary>
        private bool m_bIsSelecting = false;
        /// <summary>
        /// Set by a click during a pick so the retry loops stop instead of asking again.
        /// ButtonsSetActiveOff clears it, which lets the next pick start normally.
        /// </summary>
        private bool m_bCancel = false;
        /// <summary>
        /// While true, ButtonsSetActiveOff leaves the current selection alone: it does not delete
        /// or unhighlight the point, deselect the figure or hide the value labels. A cancelled pick
        /// that finds it set leaves the menu instead of only resetting.
        /// </summary>
        private bool m_bExitMenu = false;

        /// <summary>
        /// Layer on which the intersection handler inserts its temporary marker block.
        /// </summary>
        internal string csTempLayer = "OBMENO-TempLayer";
        #endregion

        #region Events
        /// <summary>
        /// The parent must already hold its drawing document, culture info and rover, because the
        /// document reference is copied here and Translate reads the culture and the rover's offset
        /// values.
        /// </summary>
        public BrilaZa_Menue_Absteckung(BrilaZa_Arbeiten clParentPage)
        {
            this.InitializeComponent();

            m_clParentPage = clParentPage;

            m_clVdDocument = clParentPage.m_vdDokument;

            // Marks the stake-out button as selected while this menu is open.
            // ErweiterteAbsteckungBeenden clears it again on exit.
            btn_Absteckung.SetIsSelected(true);

            Translate();

            txt_btn_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;

            // Assigns rather than adds, so the parent's static Benutzer_change now points only at
            // this instance. It is then run once so the current user value applies immediately.
            BrilaZa_Arbeiten.Benutzer_change = new EventHandler(Benutzer);
            Benutzer(this, EventArgs.Empty);
        }

        private void Benutzer(object sender, System.EventArgs e)
        {
            switch (BrilaZa_Main.Benutzer)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }

        /// <summary>
        /// Runs on every visibility change. If the temporary rod height differs from the configured
        /// one, the temporary value is shown and the button is marked active; otherwise the
        /// configured value is shown and the button is inactive. Example: configured 2.00 and
        /// temporary 1.5 give a second line "1.50 m" and an active button.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe != CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe)
            {
                txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:F2} m", CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);
                btn_stabhoehe.SetIsActive(true);
            }
            else
            {
                txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:F2} m", CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe);
                btn_stabhoehe.SetIsActive(false);
            }

            // DGM visibility and active state are copied from the main menu, so both menus show
            // the same terrain-model state. The copy is skipped while that menu does not exist
            // yet.
            if (m_clParentPage.m_clMainMenu != null)
            {
                btn_DGM1.Visibility = m_clParentPage.m_clMainMenu.btn_DGM1.Visibility;
                btn_DGM2.Visibility = m_clParentPage.m_clMainMenu.btn_DGM2.Visibility;


                btn_DGM1.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM1.GetIsActive());
                btn_DGM2.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM2.GetIsActive());
            }
        }

        /// <summary>
        /// Refreshes the trade button caption from the user configuration whenever a binding target
        /// on this control updates.
        /// </summary>
        private void UserControl_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            btn_Gewerk.Content = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;
        }

        /// <summary>
        /// Resets the selection. If a stake-out point is selected and the menu is not being left, a
        /// temporary point is deleted from the drawing and a permanent one is only unhighlighted.
        /// The rover's figure is cleared and the view redrawn. The three pick buttons then lose
        /// both their select and selected states, and the measurement mode returns to None.
        /// </summary>
        private void ButtonsSetActiveOff()
        {
            {
                if (m_clParentPage.m_SelectedStakeOutPoint != null)
                {
                    if (!m_bExitMenu)
                    {
                        if (m_clParentPage.m_bSelStakeOutPointIsTemporarily)
                            gtc.VDRAW.CL_gtcVDRAW.DeleteEntitiy(this.m_clVdDocument, m_clParentPage.m_SelectedStakeOutPoint.Attributes.VdrawHandle);
                        else
                            gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(this.m_clVdDocument, m_clParentPage.m_SelectedStakeOutPoint.Attributes.VdrawHandle, false);

                        m_clParentPage.m_clRover.SelectedFigure.Clear_SelectedFigure();
                        m_clParentPage.m_eSelectedFigure = BrilaZa_Arbeiten.eFigureType.None;
                        m_clVdDocument.Redraw(true);
                    }
                }
            }

            txt_info.Text = string.Empty;
            txt_info.Visibility = System.Windows.Visibility.Collapsed;
            grid_txt_Symbol_auswahl.Visibility = System.Windows.Visibility.Collapsed;

            // Clearing the flag here is what lets the retry loops run again on the next pick.
            m_bCancel = false;

            btn_PunktausListe.SetIsSelect(false);
            btn_Schnittpunkt.SetIsSelect(false);
            btn_Mittelpunkt.SetIsSelect(false);

            btn_PunktausListe.SetIsSelected(false);
            btn_Schnittpunkt.SetIsSelected(false);
            btn_Mittelpunkt.SetIsSelected(false);

            m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;

            // On exit these parent-side resets are skipped, so the chosen point and its north,
            // east and cut labels stay active in the main menu.
            if (!m_bExitMenu)
            {
                m_clParentPage.Command_DeSelectFigure();

                m_clParentPage.m_eSelectedFigure = BrilaZa_Arbeiten.eFigureType.None;
                m_clParentPage.lbl_Wert_Norden.Visibility = System.Windows.Visibility.Collapsed;
                m_clParentPage.lbl_Wert_Osten.Visibility = System.Windows.Visibility.Collapsed;
                m_clParentPage.lbl_Wert_Abtrag.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Resets everything first so only the clicked button ends in the select state. The cast
        /// fails for a sender that is not a Button.
        /// </summary>
        private void ButtonSetSelect(object sender)
        {
            ButtonsSetActiveOff();

            Button tempBut = (Button)sender;
            tempBut.SetIsSelect(true);
        }

        /// <summary>
        /// A missing dialog result counts as cancel. On confirm, the reload flag is set before the
        /// parent returns, so the page is rebuilt with the newly chosen trade.
        /// </summary>
        private void btn_Gewerk_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Dialog_Gewerk clDialogGewerk = new BrilaZa_Dialog_Gewerk(m_clParentPage);
            clDialogGewerk.ShowDialog();
            if (clDialogGewerk.DialogResult.GetValueOrDefault())
            {
                BrilaZa_Start.m_bReload = true;
                m_clParentPage.btn_zurueck_click();
            }
        }

        private void btn_Layer_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.Command_Layer(false);
        }

        private void btn_stabhoehe_Click(object sender, RoutedEventArgs e)
        {
            // The parent command handles the rod-height input and returns the caption text to
            // show.
            txt_btn_Stabhoehe.Text = m_clParentPage.Command_Stabhöhe((Button)sender);
        }

        private void btn_Seite_Click(object sender, RoutedEventArgs e)
        {
            if (m_clParentPage == null) return;
            m_clParentPage.Command_ChangeSideAtSelectFigure();
        }

        private void btn_Distance_Click(object sender, RoutedEventArgs e)
        {
           // The parent command edits the offsets, and the main menu's caption is copied so both
           // menus agree. The button is active when either offset is nonzero; for example,
           // horizontal 0 and vertical 0.2 give an active button.
           m_clParentPage.Command_Abstand();
           txt_btn_Distance.Text = m_clParentPage.m_clMainMenu.txt_btn_Distance.Text;
            if ((m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist != 0) ||
                (m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dVertDist != 0))
                btn_Distance.SetIsActive(true);
            else
                btn_Distance.SetIsActive(false);
        }

        /// <summary>
        /// Common handoff for every selection path. Both parent point slots are cleared first, then
        /// exactly one is filled: the whole point object when IsOBMENO is true, otherwise only its
        /// coordinate. The rover selects _vdHandle when one is given, else the point's own handle.
        /// The point is highlighted and UpdateValues recomputes the displayed stake-out values.
        /// </summary>
        private void SetPoint(CL_obmenoPoint clObmenoPoint, Boolean IsOBMENO, MiviTro.Professional.vdObjects.vdHandle _vdHandle)
        {           
            m_clParentPage.clOBMENOPoint = null;
            m_clParentPage.clPoint = null;
            m_clParentPage.m_eSelectedFigure = BrilaZa_Arbeiten.eFigureType.Point;
            m_clParentPage.m_vdHndlPickedFigure = clObmenoPoint.Attributes.VdrawHandle;
            if (_vdHandle == null)
                m_clParentPage.m_clRover.Set_Selected_Figure(clObmenoPoint.Attributes.VdrawHandle);
            else
                m_clParentPage.m_clRover.Set_Selected_Figure(_vdHandle);
            m_clParentPage.m_clCenterOfSelectedPoint = clObmenoPoint.obmenoPoint;
            m_clParentPage.bIsOBMENO = IsOBMENO;
            if (IsOBMENO)
                m_clParentPage.clOBMENOPoint = clObmenoPoint;
            else
                m_clParentPage.clPoint = clObmenoPoint.obmenoPoint;

            m_clParentPage.lbl_Wert_Norden.Visibility = System.Windows.Visibility.Visible;
            m_clParentPage.lbl_Wert_Osten.Visibility = System.Windows.Visibility.Visible;
            m_clParentPage.lbl_Wert_Abtrag.Visibility = System.Windows.Visibility.Visible;

            m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(true);

            gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_clVdDocument, clObmenoPoint.Attributes.VdrawHandle, true);
            m_clParentPage.UpdateValues();
        }

        /// <summary>
        /// Wraps ButtonsSetActiveOff with m_bExitMenu set so the selected point survives the
        /// switch. The flags are then cleared before the parent's Menue shows the main menu again.
        /// </summary>
        private void ErweiterteAbsteckungBeenden()
        {
            m_bExitMenu = true;

            ButtonsSetActiveOff();

            m_bCancel = false;
            m_bExitMenu = false;

            btn_Absteckung.SetIsSelected(false);

            m_clParentPage.Menue(this, EventArgs.Empty);
        }

        /// <summary>
        /// During a pick, both flags are raised and the drawing command is cancelled. The pick loop
        /// then returns, sees m_bExitMenu and calls ErweiterteAbsteckungBeenden itself, so the menu
        /// is not left twice.
        /// </summary>
        private void btn_Absteckung_Click(object sender, RoutedEventArgs e)
        {
            if (m_bIsSelecting)
            {
                m_bCancel = true;
                m_bExitMenu = true;
                m_clVdDocument.CommandAction.Cancel1();
            }
            else
                ErweiterteAbsteckungBeenden();
        }

        /// <summary>
        /// Acts as a toggle. When the button is neither select nor selected, the point list opens;
        /// otherwise the selection is reset.
        /// </summary>
        private void btn_PunktausListe_Click(object sender, RoutedEventArgs e)
        {
            if (!btn_PunktausListe.GetIsSelect() && !btn_PunktausListe.GetIsSelected())
            {
                ButtonSetSelect(btn_PunktausListe);

                BrilaZa_Dialog_Punktliste clDialogPunktliste = new BrilaZa_Dialog_Punktliste(m_clParentPage.m_clPointsAndLines, m_clParentPage.m_clFixAndStakeOutPoints, m_clParentPage);

                if (((bool)clDialogPunktliste.ShowDialog()) && clDialogPunktliste.m_clSelectedPoint != null)
                {
                    // Points coded "Reference" or "StakeOut" are passed with IsOBMENO false and
                    // stored as bare coordinates; any other code keeps the whole point object.
                    // Example: code "StakeOut" fills only the parent's clPoint.
                    SetPoint(clDialogPunktliste.m_clSelectedPoint, ((clDialogPunktliste.m_clSelectedPoint.Attributes.Code == "Reference" ||
                                                                    clDialogPunktliste.m_clSelectedPoint.Attributes.Code == "StakeOut") ? false : true), null);
                    
                    btn_PunktausListe.SetIsSelect(false);
                    btn_PunktausListe.SetIsSelected(true);
                    m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(true);
                }
                else
                {
                    // A cancelled dialog, or one without a chosen point, resets everything and
                    // clears the main menu's select state.
                    ButtonsSetActiveOff();
                    btn_PunktausListe.SetIsSelect(false);
                    btn_PunktausListe.SetIsSelected(false);
                    m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(false);
                }
            }
            else
            {
                ButtonsSetActiveOff();

                btn_PunktausListe.SetIsSelect(false);
                btn_PunktausListe.SetIsSelected(false);
                m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(false);
            }
        }

        /// <summary>
        /// Picks two polylines one after another and stakes out their intersection. Parent mouse
        /// handling is off during the picks so clicks reach only the drawing command.
        /// </summary>
        private void btn_Schnittpunkt_Click(object sender, RoutedEventArgs e)
        {
            if (!btn_Schnittpunkt.GetIsSelect() && !btn_Schnittpunkt.GetIsSelected())
            {
                
                ButtonSetSelect(btn_Schnittpunkt);
                
                txt_info.Visibility = System.Windows.Visibility.Visible;
                
                m_clParentPage.m_bMouseEventOff = true;
                gtc.GEO.Point3D pt = new gtc.GEO.Point3D();
                MiviTro.Professional.vdObjects.vdHandle hdl1 = null;
                MiviTro.Professional.vdObjects.vdHandle hdl2 = null;
                m_bIsSelecting = true;
                // GetPolygon is retried until it returns a handle, the user cancels, or the parent
                // requests a return to start.
                while (!m_bCancel && !m_clParentPage.m_bBacktoStart && hdl1 == null)
                {
                    grid_txt_Symbol_auswahl.Visibility = System.Windows.Visibility.Visible;
                    txt_info.Text = CL_gtcString.DefLines(string.Format(App.Translate("REQ_LinieIterativWählen", "Fehler"), "1"));
                    hdl1 = gtc.VDRAW.CL_gtcVDRAW.GetPolygon(m_clVdDocument, txt_info.Text, out pt);
                }
                // An aborted first pick re-enables mouse handling. It then leaves the menu if an
                // exit or back-to-start was requested, and otherwise only resets the buttons.
                if ((hdl1 == null) || m_bCancel || m_clParentPage.m_bBacktoStart)
                {
                    m_clParentPage.m_bMouseEventOff = false;
                    m_bIsSelecting = false;
                    if (m_bExitMenu || m_clParentPage.m_bBacktoStart)
                        ErweiterteAbsteckungBeenden();
                    else
                        ButtonsSetActiveOff();
                }
                else
                {
                    
                    // The first line stays highlighted while the second is picked, so the user can
                    // see which one is already chosen.
                    gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_clParentPage.m_vdDokument, hdl1, true);
                    while (!m_bCancel && !m_clParentPage.m_bBacktoStart && hdl2==null)
                    {
                        txt_info.Text = CL_gtcString.DefLines(string.Format(App.Translate("REQ_LinieIterativWählen", "Fehler"), "2"));
                        hdl2 = gtc.VDRAW.CL_gtcVDRAW.GetPolygon(m_clVdDocument, txt_info.Text, out pt);
                    }
                    m_clParentPage.m_bMouseEventOff = false;
                    m_bIsSelecting = false;
                    
                    if ((hdl2 == null) || m_bCancel || m_clParentPage.m_bBacktoStart)
                     {
                        if (m_bExitMenu || m_clParentPage.m_bBacktoStart)
                            ErweiterteAbsteckungBeenden();
                        else
                            ButtonsSetActiveOff();
                        // On a back-to-start, the first line's highlight is left in place;
                        // otherwise it is removed along with any second highlight.
                        if (hdl1!=null && !m_clParentPage.m_bBacktoStart) gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_clParentPage.m_vdDokument, hdl1, false);
                        if (hdl2!=null) gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_clParentPage.m_vdDokument, hdl2, false);
                    }
                    else
                    {
                        gtc.VDRAW.CL_gtcVDRAW.HighLightEntity(m_clParentPage.m_vdDokument, hdl1, false);
                        grid_txt_Symbol_auswahl.Visibility = System.Windows.Visibility.Collapsed;
                        // Both entities are read as polylines. The position returned by the second
                        // pick is passed to SchnittpunktEX together with the two lines.
                        PolyLine3D Polyline1 = gtc.VDRAW.CL_gtcVDRAW.GetPolyVekFromEntity(m_clVdDocument, hdl1, true);
                        PolyLine3D Polyline2 = gtc.VDRAW.CL_gtcVDRAW.GetPolyVekFromEntity(m_clVdDocument, hdl2, true);

                        gtc.GEO.Point3D pt1_Intersection = new gtc.GEO.Point3D();

                        if (CL_obmenoVDRAW.SchnittpunktEX(Polyline1, Polyline2, pt, 5000, out pt1_Intersection))
                        {
                            // The intersection's height is forced to 0. A "Temp" symbol block is
                            // inserted on csTempLayer, and its handle goes into SetPoint so the
                            // rover selects that marker.
                            CL_obmenoPoint clmtsPoint = new CL_obmenoPoint(pt1_Intersection);
                            clmtsPoint.obmenoPoint.Z = 0;
                            clmtsPoint.Attributes.VdrawHandle = gtc.VDRAW.CL_gtcVDRAW.BlockInsert_HDL(m_clParentPage.m_vdDokument,
                                                                                             CL_OBMENO_Pilot_Global.m_clPointSymbols.Items["Temp"].FullFilename,
                                                                                             clmtsPoint.obmenoPoint, 0.5, 0, csTempLayer, new CL_gtcXData());
                            SetPoint(clmtsPoint, false, clmtsPoint.Attributes.VdrawHandle);

                            btn_Schnittpunkt.SetIsSelect(false);
                            btn_Schnittpunkt.SetIsSelected(true);
                            m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(true);

                            m_clParentPage.UpdateValues();
                        }
                        else
                        {
                            // When no intersection is found, a notice is shown and the selection
                            // is reset. The early return skips the line after this branch;
                            // ButtonsSetActiveOff has already hidden the info text.
                            using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Hinweis,
                                                                                  OBMENOMessageBoxen.ButLayout.AUTO,
                                                                                  App.Translate("MSG_Schnittpunkt", "Schnittpunkt nicht berechenbar") + "\r\n" +
                                                                                  " \r\n" +
                                                                                  App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"),
                                                                                  new System.Drawing.Point(0, 0),
                                                                                  new System.Drawing.Size(720, 560),
                                                                                  CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                clMessageBox.ShowDialog();
                            }

                            ButtonsSetActiveOff();
                                        
                            return;
                        }

                        txt_info.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            else
            {
                // A second click during a pick only cancels it, and the waiting loop does the
                // cleanup. Without a pick running, the figure is deselected explicitly, because
                // ButtonsSetActiveOff skips deselection while m_bExitMenu is set.
                if (m_bIsSelecting)
                {
                    
                    m_bCancel = true;
                    m_clVdDocument.CommandAction.Cancel1();
                }
                else
                {
                    m_clParentPage.Command_DeSelectFigure();
                    m_bExitMenu = true;
                    ButtonsSetActiveOff();

                    m_bExitMenu = false;
                }
            }
        }

        /// <summary>
        /// Picks one polyline and stakes out the centre of an ellipse fitted to it. The
        /// second-click behaviour matches the intersection handler.
        /// </summary>
        private void btn_Mittelpunkt_Click(object sender, RoutedEventArgs e)
        {
            if (!btn_Mittelpunkt.GetIsSelect() && !btn_Mittelpunkt.GetIsSelected())
            {
                ButtonSetSelect(btn_Mittelpunkt);

                txt_info.Visibility = System.Windows.Visibility.Visible;
                m_clParentPage.m_bMouseEventOff = true;
                MiviTro.Professional.vdObjects.vdHandle hdl = null;
                m_bIsSelecting = true;
                while (!m_bCancel && !m_clParentPage.m_bBacktoStart && hdl == null)
                {
                    txt_info.Text = "Linie wählen";
                    hdl = gtc.VDRAW.CL_gtcVDRAW.GetPolygon(m_clVdDocument, txt_info.Text);
                }
                m_clParentPage.m_bMouseEventOff = false;
                m_bIsSelecting = false;
                if ((hdl == null) || m_bCancel || m_clParentPage.m_bBacktoStart)
                {
                    if (m_bExitMenu || m_clParentPage.m_bBacktoStart)
                        ErweiterteAbsteckungBeenden();
                    else
                        ButtonsSetActiveOff();
                }
                else
                {
                    PolyLine3D Polyline = gtc.VDRAW.CL_gtcVDRAW.GetPolyVekFromEntity(m_clVdDocument, hdl, true);
                    gtc.GEO.gtcEllipse result = new gtc.GEO.gtcEllipse();

                    // The code treats a return of 0 from Ausgleichung as a successful fit. X and Y
                    // come from the fit, and the height comes from the plane through the polyline
                    // at that position.
                    if (result.Ausgleichung(Polyline, false) == 0)
                    {
                        Ebene ebene = new Ebene(Polyline);

                        Point3D pt = new Point3D(result.m_dX, result.m_dY, 0);
                        pt.Z = ebene.Height(result.m_dX, result.m_dY);
                        
                        CL_obmenoPoint clmtsPoint = new CL_obmenoPoint(pt);

                        // The centre is drawn as a temporary point. Passing null to SetPoint makes
                        // the rover select the point's own handle attribute.
                        m_clParentPage.m_clFixAndStakeOutPoints.Draw(m_clVdDocument, clmtsPoint, eOBMENO_XDataID.Temp, "OBMENO-Geo");
                        SetPoint(clmtsPoint, false, null);

                        txt_info.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        using (OBMENOMessageBoxen.ObmenoMessageBox clMessageBox = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Hinweis,
                                                                                  OBMENOMessageBoxen.ButLayout.AUTO,
                                                                                  App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"),
                                                                                  new System.Drawing.Point(0, 0),
                                                                                  new System.Drawing.Size(720, 560),
                                                                                  CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                        {
                            clMessageBox.ShowDialog();
                        }
                        // After a failed fit, the notice is shown and the button, the selection
                        // and the main menu's select state are all cleared.
                        btn_Mittelpunkt.SetIsActive(false);
                        ButtonsSetActiveOff();
                        m_clParentPage.m_clMainMenu.btn_auswaehlen.SetIsSelected(false);
                    }

                }
            }
            else
            {
                if (m_bIsSelecting)
                {
                    m_bCancel = true;
                    m_clVdDocument.CommandAction.Cancel1();
                }
                else
                    ButtonsSetActiveOff();
            }
        }

        private void btn_DGM1_Click(object sender, RoutedEventArgs e)
        {
            // The main menu performs the toggle. Both buttons are then copied back, since
            // switching one DGM may also change the other's state.
            m_clParentPage.m_clMainMenu.enable_menue_dgm(m_clParentPage.m_clMainMenu.btn_DGM1);
            btn_DGM1.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM1.GetIsActive());
            btn_DGM2.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM2.GetIsActive());

        }

        private void btn_DGM2_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.m_clMainMenu.enable_menue_dgm(m_clParentPage.m_clMainMenu.btn_DGM2);
            btn_DGM1.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM1.GetIsActive());
            btn_DGM2.SetIsActive(m_clParentPage.m_clMainMenu.btn_DGM2.GetIsActive());
        }

        /// <summary>
        /// Replaces captions with translations, passing each current text as the second argument.
        /// The distance caption is a format string filled with the rover's horizontal and vertical
        /// offsets in the parent's culture. The rod-height caption shows the temporary rod height
        /// with two decimals.
        /// </summary>
        private void Translate()
        {
            txt_btn_Layer.Text = CL_gtcString.DefLines(App.Translate("Glossar_Layer", txt_btn_Layer.Text));

            txt_btn_DGM1.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_Dgm1", txt_btn_DGM1.Text));
            txt_btn_DGM2.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_Dgm2", txt_btn_DGM2.Text));

            txt_btn_Punkt.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_PointMeasure_1", txt_btn_Punkt.Text));
            txt_btn_Linie.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_LineMeasure_1", txt_btn_Linie.Text));

            txt_btn_Absteckung.Text = CL_gtcString.DefLines(App.Translate("Glossar_Absteckung", txt_btn_Absteckung.Text));
            txt_btn_PunktausListe.Text = CL_gtcString.DefLines(App.Translate("BrilaZa_Absteckung_PunktAusListe", txt_btn_PunktausListe.Text));
            txt_btn_Schnittpunkt.Text = CL_gtcString.DefLines(App.Translate("BrilaZa_Absteckung_Schnittpunkt", txt_btn_Schnittpunkt.Text));

            txt_btn_Distance.Text = CL_gtcString.DefLinesCrLf(string.Format(m_clParentPage.cultInfo, CL_gtcString.DefLines(App.Translate("LBL_Distance", txt_btn_Distance.Text)),
                m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist, m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dVertDist));
            txt_btn_Seite.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_ChangeSide", txt_btn_Seite.Text));
            txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, (App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:F2} m"), CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);
        }
        #endregion

    }
}
