/*
 * Drives the line-measurement side menu of the parent work page. The user picks a line symbol, can
 * override its code, layer and description, can end or close the current line, and can switch into
 * extended line functions: offset, line bundle, arc, extend and connect. Nearly every action is
 * forwarded to the parent page, whose measurement mode, measure-button colour and line manager
 * this control reads and writes. The symbol chosen in the embedded LineSelection page is cloned
 * into m_clSelectedLineSymbol, and functions that need a symbol make the "select a line symbol"
 * prompt blink while it is null. Event subscriptions and defaults are attached when the control
 * becomes visible and detached when it hides, and while a measurement runs, menu switches are
 * refused with a hint box.
 */
using obmeno.PaL;
using obmeno.PaLSelection;
using obmeno.WPF.OBMENO_Button;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BrilaZa
{
    public partial class BrilaZa_Menue_Linie : UserControl
    {
        /// <summary>
        /// Template symbol. When set, btn_Code_Click re-clones it into m_clSelectedLineSymbol after
        /// the code override changes, and leaving extended functions turns the measure button green
        /// if it or the selected symbol exists.
        /// </summary>
        internal CL_obmenoLineSymbol m_clSelectedStandardLineSymbol = null;
        /// <summary>
        /// Working symbol, a clone of the one picked in the selection page. While it is null, the
        /// description, offset, bundle, connect and arc buttons only make the prompt blink instead
        /// of acting.
        /// </summary>
        internal CL_obmenoLineSymbol m_clSelectedLineSymbol = null;
        public BrilaZa_Arbeiten m_clParentPage = null;
        /// <summary>
        /// Blinks txt_Symbol_auswahl. Its interval and Tick handler are attached each time the
        /// control becomes visible and detached when it hides.
        /// </summary>
        private DispatcherTimer m_Flicker_Timer = new DispatcherTimer();



        /// <summary>
        /// Ticks since Start_Flicker_Timer; odd counts hide the prompt and even counts show it.
        /// </summary>
        private int m_nFlickerCount = 0;


        internal Visibility m_eMemVisibility = Visibility.Visible;
        /// <summary>
        /// True while a measurement runs. It is written only by ErweiterteButtons_Enable and read
        /// by Messung_aktiv.
        /// </summary>
        private bool m_bMessungAktiv = false;

        private GridLength m_Height = new GridLength(630.0);
        private GridLength m_NullHeight = new GridLength(0.0);
        /// <summary>
        /// Created on the first show and reused on later shows, so the selection page survives
        /// hide/show cycles.
        /// </summary>
        private LineSelection m_clLineSelection = null;




        public BrilaZa_Menue_Linie(BrilaZa_Arbeiten clParentPage)
        {
            // Translate uses the XAML texts as fallbacks, so it must run after InitializeComponent
            // has created the text blocks.
            this.InitializeComponent();
            Translate();
            this.m_clParentPage = clParentPage;
            // Line recording is the menu's starting entry, so its button starts selected.
            obmenoButtonExtension.SetIsSelected(this.btn_Linie_aufnehmen, true);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hide, everything attached in the visible branch is detached again. Without the
            // paired -=, each show would add another handler, so the timer would count twice per
            // interval and one symbol pick would run LineSymbolSelection several times.
            if (!(bool)e.NewValue)
            {
                this.m_Flicker_Timer.Stop();
                this.m_Flicker_Timer.Tick -= new EventHandler(this.Flicker_Timer_Tick);

                this.m_clLineSelection.LineSymbolAuswahl -= new LineSelection.SymbolAuswahl_delegate(this.LineSymbolSelection);

                // Defaults are reset on hide as well as on show, so the line manager is left with
                // no description and the automatic layer while the menu is gone.
                this.SetToDefault();
            }
            else
            {
                // Only the first show builds the selection from the global line symbol table.
                if (this.m_clLineSelection == null)
                    this.m_clLineSelection = new LineSelection(CL_OBMENO_Pilot_Global.m_clLineSymbols, eProgramm.BrilaZa);

                this.m_clLineSelection.LineSymbolAuswahl += new LineSelection.SymbolAuswahl_delegate(this.LineSymbolSelection);
                this.frame_SymbolSelection.Navigate(this.m_clLineSelection);

                this.SetToDefault();

                // The DGM state lives on the parent page, so the button mirrors it on every show.
                obmenoButtonExtension.SetIsSelected(this.btn_DgmNeu, this.m_clParentPage.m_bDGMaufnahme);
                // 500 ms per tick; six ticks give three blinks in three seconds.
                this.m_Flicker_Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                this.m_Flicker_Timer.Tick += new EventHandler(this.Flicker_Timer_Tick);



                txt_btn_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;

                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);
            }
        }

        /// <summary>
        /// Returns the four override buttons to inactive with their default texts, and sets the
        /// line manager to no description and the automatic layer. Code needs no manager flag
        /// because GetAktivSymbol takes the code from the symbol table whenever btn_Code is
        /// inactive.
        /// </summary>
        private void SetToDefault()
        {
            this.txt_btn_Punktnummer.Text = "auto";
            obmenoButtonExtension.SetIsActive(this.btn_Punktnummer, false);
            this.txt_btn_Beschreibung.Text = "keine";
            this.m_clParentPage.m_obmenoLineManager.DoNoDescription = true;
            obmenoButtonExtension.SetIsActive(this.btn_Beschreibung, false);
            this.txt_btn_Code.Text = "auto aus Symbol";
            obmenoButtonExtension.SetIsActive(this.btn_Code, false);
            this.txt_btn_Layer.Text = "n.Def.";
            this.m_clParentPage.m_obmenoLineManager.DoAutoLayer = true;
            obmenoButtonExtension.SetIsActive(this.btn_Layer, false);
        }

        private void btn_ESC_Click(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Command_ActionCancel();
        }

        private void btn_Undo_Click(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Command_Undo();
        }

        /// <summary>
        /// Restarts the sequence from zero, so a click during a running blink gives a full six
        /// ticks again.
        /// </summary>
        private void Start_Flicker_Timer()
        {
            this.m_nFlickerCount = 0;
            this.m_Flicker_Timer.Start();
        }

        /// <summary>
        /// Trace: ticks 1, 3 and 5 collapse the prompt; ticks 2, 4 and 6 show it. After tick 6 the
        /// timer stops with the prompt visible.
        /// </summary>
        private void Flicker_Timer_Tick(object sender, EventArgs e)
        {
            this.m_nFlickerCount++;
            this.txt_Symbol_auswahl.Visibility = m_nFlickerCount % 2 == 0 ? Visibility.Visible : Visibility.Collapsed;
            if (m_nFlickerCount == 6)
                this.m_Flicker_Timer.Stop();
        }

        internal void Buttons_LineClose_etc_Off()
        {
            this.btn_LinienzugSchließen.IsEnabled = false;
            this.btn_LinienzugEnde.IsEnabled = false;
            this.btn_Fläche_Speichern.IsEnabled = false;
        }

        /// <summary>
        /// Handler for the selection page's LineSymbolAuswahl event. Picking a symbol ends the
        /// blink prompt and turns the parent's measure button green.
        /// </summary>
        private void LineSymbolSelection(CL_obmenoLineSymbol obmenoLineSymbol)
        {
            this.txt_Symbol_auswahl.Visibility = Visibility.Collapsed;
            this.m_Flicker_Timer.Stop();

            this.m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);

            // Overrides go onto the clone, not onto the passed symbol. An active code or layer
            // button keeps the user's value and writes it into the clone; otherwise the button
            // text is refreshed to show the symbol's own value.
            this.m_clSelectedLineSymbol = obmenoLineSymbol.Clone();
            if (obmenoButtonExtension.GetIsActive(this.btn_Code))
                this.m_clSelectedLineSymbol.Code = this.txt_btn_Code.Text;
            else
                this.txt_btn_Code.Text = this.m_clSelectedLineSymbol.Code;
            if (obmenoButtonExtension.GetIsActive(this.btn_Layer))
                this.m_clSelectedLineSymbol.Layername = this.txt_btn_Layer.Text;
            else
                this.txt_btn_Layer.Text = this.m_clSelectedLineSymbol.Layername;
        }



        private void btn_Punktnummer_Click(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// Three cases: without a symbol the prompt blinks; an inactive button opens the
        /// description dialog; an active button switches the description off again.
        /// </summary>
        private void btn_Beschreibung_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_clSelectedLineSymbol == null)
                this.Start_Flicker_Timer();
            else if (!obmenoButtonExtension.GetIsActive(this.btn_Beschreibung))
            {
                // The dialog is prefilled with the parent's last line description, so consecutive
                // lines can reuse the previous text.
                BrilaZa_Dialog_Beschreibung beschreibungDialog = new BrilaZa_Dialog_Beschreibung(this.m_clParentPage, this.m_clParentPage.m_csLastLineDescription);
                beschreibungDialog.ShowDialog();
                // DialogResult is nullable, and GetValueOrDefault treats a dialog closed without a
                // result as cancelled, which leaves the description off.
                if (beschreibungDialog.DialogResult.GetValueOrDefault())
                {
                    this.m_clParentPage.m_obmenoLineManager.DescriptionText = beschreibungDialog.Beschreibung;
                    this.txt_btn_Beschreibung.Text = beschreibungDialog.Beschreibung;
                    obmenoButtonExtension.SetIsActive(this.btn_Beschreibung, true);
                    // Kept on the parent so the next dialog opens with this text.
                    this.m_clParentPage.m_csLastLineDescription = beschreibungDialog.Beschreibung;
                }
                else
                {
                    this.txt_btn_Beschreibung.Text = "keine";
                    this.m_clParentPage.m_obmenoLineManager.DoNoDescription = true;
                    obmenoButtonExtension.SetIsActive(this.btn_Beschreibung, false);
                }
            }
            else
            {
                this.txt_btn_Beschreibung.Text = "keine";
                this.m_clParentPage.m_obmenoLineManager.DoNoDescription = true;
                obmenoButtonExtension.SetIsActive(this.btn_Beschreibung, false);
            }
        }

        /// <summary>
        /// Toggles the code override: an inactive button opens the code dialog, an active one drops
        /// the override. Unlike the description, this needs no selected symbol.
        /// </summary>
        private void btn_Code_Click(object sender, RoutedEventArgs e)
        {
            if (!obmenoButtonExtension.GetIsActive(this.btn_Code))
            {
                BrilaZa_Dialog_Code dlg_Code = new BrilaZa_Dialog_Code(this.m_clParentPage, false);

                dlg_Code.ShowInTaskbar = true;
                dlg_Code.ShowDialog();
                // A blank or whitespace selection leaves the button inactive and its text
                // unchanged.
                if (!String.IsNullOrWhiteSpace(dlg_Code.m_csSelectedCode))
                {
                    this.txt_btn_Code.Text = dlg_Code.m_csSelectedCode;
                    obmenoButtonExtension.SetIsActive(this.btn_Code, true);
                }
            }
            else
            {
                obmenoButtonExtension.SetIsActive(this.btn_Code, false);
                this.txt_btn_Code.Text = "auto aus Symbol";
            }
            // When a template exists, the working symbol is rebuilt from it, so a removed override
            // does not linger. Without a template, m_clSelectedLineSymbol keeps its previous Code
            // until GetAktivSymbol derives it again.
            if (this.m_clSelectedStandardLineSymbol != null)
            {
                this.m_clSelectedLineSymbol = this.m_clSelectedStandardLineSymbol.Clone();
                if (obmenoButtonExtension.GetIsActive(this.btn_Code))
                    this.m_clSelectedLineSymbol.Code = this.txt_btn_Code.Text;
                if (this.m_clSelectedLineSymbol == null)
                    this.Start_Flicker_Timer();
            }
        }

        /// <summary>
        /// Toggles the layer override. Activating asks the parent through Command_Layer(true), and
        /// only a true result activates the button.
        /// </summary>
        private void btn_Layer_Drawing_Click(object sender, RoutedEventArgs e)
        {
            if (!obmenoButtonExtension.GetIsActive(this.btn_Layer))
            {
                if (this.m_clParentPage.Command_Layer(true))
                {
                    this.txt_btn_Layer.Text = this.m_clParentPage.m_currentLayer;
                    this.m_clParentPage.m_obmenoLineManager.Layername = this.m_clParentPage.m_currentLayer;
                    obmenoButtonExtension.SetIsActive(this.btn_Layer, true);
                    return;
                }
            }
            // Reached on deactivation or when the layer choice returned false. The text falls back
            // to the symbol's layer or a placeholder, the parent's current layer is cleared, and
            // the manager returns to the automatic layer.
            obmenoButtonExtension.SetIsActive(this.btn_Layer, false);
            if (this.m_clSelectedLineSymbol != null)
                this.txt_btn_Layer.Text = this.m_clSelectedLineSymbol.Layername;
            else
                this.txt_btn_Layer.Text = "n.Def";

            this.m_clParentPage.m_currentLayer = string.Empty;
            this.m_clParentPage.m_obmenoLineManager.DoAutoLayer = true;
        }

        private void btn_Layer_Click(object sender, RoutedEventArgs e)
        {
            // The result of Command_Layer is not used here.
            this.m_clParentPage.Command_Layer(false);
        }

        private void btn_DgmAufnehmen_Click(object sender, RoutedEventArgs e)
        {
            // Selection follows the parent's result. Connecting lines is disabled while DGM
            // recording is on, and the flag is read after the command has run.
            obmenoButtonExtension.SetIsSelected(this.btn_DgmNeu, this.m_clParentPage.Command_In_DGM_aufnehmen());
            this.btn_Linieverbinden.IsEnabled = !this.m_clParentPage.m_bDGMaufnahme;
        }

        private void btn_Linie_aufnehmen_Click(object sender, RoutedEventArgs e)
        {
            // Every menu switch is refused while a measurement runs; Messung_aktiv has already
            // shown the hint.
            if (this.Messung_aktiv())
                return;
            this.erweiterte_funktionen_abwaehlen();
            this.m_clParentPage.Navigate_Menu();
        }

        private void btn_LinienzugEnde_Click(object sender, RoutedEventArgs e)
        {
            // The three line-end buttons differ only in the eLineEnd value passed to the parent.
            this.m_clParentPage.Command_LineClose(BrilaZa_Arbeiten.eLineEnd.End);
        }

        private void btn_LinienzugSchließen_Click(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Command_LineClose(BrilaZa_Arbeiten.eLineEnd.Close);
        }

        private void btn_Fläche_Speichern_Click(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Command_LineClose(BrilaZa_Arbeiten.eLineEnd.Area);
        }

        /// <summary>
        /// Toggles between the recording grid and the extended-functions grid; both directions are
        /// refused during a measurement.
        /// </summary>
        private void btn_Erweiterte_Funktionen_Click(object sender, RoutedEventArgs e)
        {
            if (!obmenoButtonExtension.GetIsSelected(this.btn_Erweiterte_Funktionen))
            {
                if (this.Messung_aktiv())
                    return;
                this.grid_Erweiterte_Funktion.Visibility = Visibility.Visible;
                obmenoButtonExtension.SetIsSelected(this.btn_Erweiterte_Funktionen, true);
                this.grid_Linie_aufnehmen.Visibility = Visibility.Hidden;
                // On entering, no extended function is chosen yet, so the mode is ExtendedNone and
                // the measure button is red. The running line measurement is switched off and the
                // line-end buttons are disabled before the drawing is redrawn.
                this.m_clParentPage.m_eMeasurementMode = eMeasurementMode.Linie_ExtendedNone;

                this.m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Red);
                this.m_clParentPage.Line_Messung_aktiv(false);
                this.Buttons_LineClose_etc_Off();
                m_clParentPage.m_vdDokument.Redraw(true);
                this.btn_Linieverbinden.IsEnabled = !this.m_clParentPage.m_bDGMaufnahme;


            }
            else
            {
                if (this.Messung_aktiv())
                    return;
                this.grid_Erweiterte_Funktion.Visibility = Visibility.Hidden;
                obmenoButtonExtension.SetIsSelected(this.btn_Erweiterte_Funktionen, false);
                this.m_clParentPage.Hilfe_Close();
                this.erweiterte_funktionen_abwaehlen();

                this.m_clParentPage.StopFunctions_Line(false);
                this.erweiterte_funktionen_abwaehlen();
                this.grid_Linie_aufnehmen.Visibility = Visibility.Visible;
                // Must come after the last erweiterte_funktionen_abwaehlen, which sets the mode to
                // Linie_ExtendedNone and the measure button to red.
                this.m_clParentPage.m_eMeasurementMode = eMeasurementMode.Linie;
                // Green only when there is a symbol to measure with; otherwise the button stays
                // red.
                if (this.m_clSelectedLineSymbol != null || this.m_clSelectedStandardLineSymbol != null)
                    this.m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
                this.m_clParentPage.Grid_Maßeingabe_Abstand.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same pattern as bundle, connect and arc: without a symbol the prompt blinks; the first
        /// click starts the function with only this button selected; a click while the mode is
        /// active stops it.
        /// </summary>
        private void btn_Versatz_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_clSelectedLineSymbol == null)
                this.Start_Flicker_Timer();
            else if (this.m_clParentPage.m_eMeasurementMode != eMeasurementMode.Linie_Versatz)
            {
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie_Versatz);

                this.button_erweiterte_funktionen_enable(sender);
                this.m_clParentPage.StartExtendedFunctions(eMeasurementMode.Linie_Versatz);
                // Shows the parent's vertical offset without its sign, formatted with the parent's
                // culture; for example, -0.25 shows as 0.25, or 0,25 under a culture with a comma
                // decimal separator.
                this.m_clParentPage.txt_Maßeingabe.Content = string.Format(this.m_clParentPage.cultInfo, "{0}", Math.Abs(this.m_clParentPage.m_dVerticalOffsetPointOrLine));
            }
            else
            {
                this.m_clParentPage.StopFunctions_Line(true);
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);
            }
        }

        private void btn_Linienbündel_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_clSelectedLineSymbol == null)
                this.Start_Flicker_Timer();
            else if (this.m_clParentPage.m_eMeasurementMode != eMeasurementMode.Linie_Bündel)
            {
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie_Bündel);

                this.button_erweiterte_funktionen_enable(sender);
                this.m_clParentPage.StartExtendedFunctions(eMeasurementMode.Linie_Bündel);
            }
            else if (this.m_clParentPage.m_bActionCanBeCanceled)
            {
                this.m_clParentPage.m_bActionIsCanceled = true;
                this.m_clParentPage.m_vdDokument.CommandAction.Cancel1();
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);
            }
            else
                this.m_clParentPage.StopFunctions_Line(true);
        }

        /// <summary>
        /// Unlike the other extended functions, this one works without a selected symbol. The
        /// measure button turns green only when StartExtendedFunctions reports success.
        /// </summary>
        private void btn_LinieErweitern_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_clParentPage.m_eMeasurementMode != eMeasurementMode.Linie_Erweitern)
            {
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie_Erweitern);

                this.button_erweiterte_funktionen_enable(sender);
                if (this.m_clParentPage.StartExtendedFunctions(eMeasurementMode.Linie_Erweitern))
                    this.m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
            }
            else
            {
                // A second click first cancels the parent's action, then makes the same
                // cancel-or-stop choice as the bundle button.
                this.m_clParentPage.Command_ActionCancel();
                if (this.m_clParentPage.m_bActionCanBeCanceled)
                {
                    this.m_clParentPage.m_bActionIsCanceled = true;
                    this.m_clParentPage.m_vdDokument.CommandAction.Cancel1();
                    m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);

                }
                else
                    this.m_clParentPage.StopFunctions_Line(true);
                // Without a symbol, the prompt text is set again from the translation table.
                if (this.m_clSelectedLineSymbol == null)
                    this.txt_Symbol_auswahl.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", this.txt_Symbol_auswahl.Text));
            }
        }

        private void btn_LinieVerbinden_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_clSelectedLineSymbol == null)
                this.Start_Flicker_Timer();
            else if (this.m_clParentPage.m_eMeasurementMode != eMeasurementMode.Linie_Verbinden)
            {
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie_Verbinden);
                this.button_erweiterte_funktionen_enable(sender);
                this.m_clParentPage.StartExtendedFunctions(eMeasurementMode.Linie_Verbinden);
            }
            else
            {
                // A second click cancels the parent's action, then cancels through the command
                // action or stops the line function, as in btn_LinieErweitern_Click.
                this.m_clParentPage.Command_ActionCancel();
                if (this.m_clParentPage.m_bActionCanBeCanceled)
                {
                    this.m_clParentPage.m_bActionIsCanceled = true;
                    this.m_clParentPage.m_vdDokument.CommandAction.Cancel1();
                    m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);
                }
                else
                    this.m_clParentPage.StopFunctions_Line(true);
            }
        }

        /// <summary>
        /// Internal, so the parent can call it as well. The sender must still be a Button, because
        /// button_erweiterte_funktionen_enable casts it.
        /// </summary>
        internal void btn_Bogen_Click(object sender, EventArgs e)
        {
            if (this.m_clSelectedLineSymbol == null)
                this.Start_Flicker_Timer();
            else if (this.m_clParentPage.m_eMeasurementMode != eMeasurementMode.Linie_Bogen)
            {
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie_Bogen);

                this.button_erweiterte_funktionen_enable(sender);
                this.m_clParentPage.StartExtendedFunctions(eMeasurementMode.Linie_Bogen);
            }
            else
            {
                this.m_clParentPage.StopFunctions_Line(true);
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Linie);
            }
        }

        /// <summary>
        /// Keeps at most one extended button selected: all are cleared, which also resets the mode
        /// and the measure button, and then the sender is selected. A sender that is not a Button
        /// throws InvalidCastException.
        /// </summary>
        private void button_erweiterte_funktionen_enable(object sender)
        {
            this.erweiterte_funktionen_abwaehlen();
            Button button = (Button)sender;
            obmenoButtonExtension.SetIsSelected(button, true);
        }

        /// <summary>
        /// Clears the five extended selections, resets the mode to ExtendedNone and turns the
        /// measure button red. The symbol prompt is shown only while no symbol is chosen; Hidden
        /// rather than Collapsed keeps its layout space.
        /// </summary>
        internal void erweiterte_funktionen_abwaehlen()
        {
            obmenoButtonExtension.SetIsSelected(this.btn_Versatz, false);
            obmenoButtonExtension.SetIsSelected(this.btn_Linienbündel, false);
            obmenoButtonExtension.SetIsSelected(this.btn_Bogen, false);
            obmenoButtonExtension.SetIsSelected(this.btn_Linieanhängen, false);
            obmenoButtonExtension.SetIsSelected(this.btn_Linieverbinden, false);
            this.m_clParentPage.m_eMeasurementMode = eMeasurementMode.Linie_ExtendedNone;
            this.m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Red);
            this.txt_Symbol_auswahl.Visibility = this.m_clSelectedLineSymbol == null ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Closes the parent's help when the extended grid unloads.
        /// </summary>
        private void grid_Erweiterte_Funktion_Unloaded(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Hilfe_Close();
        }

        private void btn_Editor_Click(object sender, RoutedEventArgs e)
        {
            this.m_clParentPage.Command_Editor();
        }

        /// <summary>
        /// False marks a measurement as running, and true marks it as finished. Only offset,
        /// bundle, extend and connect are locked here, not arc. The flag Messung_aktiv reads is
        /// recorded, and the parent's cancel control is on while measuring.
        /// </summary>
        internal void ErweiterteButtons_Enable(bool Status)
        {
            this.btn_Versatz.IsEnabled = Status;
            this.btn_Linienbündel.IsEnabled = Status;
            this.btn_Linieanhängen.IsEnabled = Status;
            this.btn_Linieverbinden.IsEnabled = Status;


            this.m_bMessungAktiv = !Status;

            if (!Status)
                m_clParentPage.Set_Cancel_On();
            else
            {
                m_clParentPage.Set_Cancel_Off();
                // After a measurement, the extended selection is cleared unless the mode is plain
                // line recording.
                if (this.m_clParentPage.m_eMeasurementMode == eMeasurementMode.Linie)
                    return;
                this.erweiterte_funktionen_abwaehlen();
            }
        }

        /// <summary>
        /// While a measurement runs, shows a modal hint and returns true; callers abort when it
        /// does.
        /// </summary>
        internal bool Messung_aktiv()
        {
            if (this.m_bMessungAktiv)
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox obmenoMessageBox = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.MsgHint, OBMENOMessageBoxen.ButLayout.Ok, aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("WARN_MessungAktiv", "Messmodus aktiv|Bittwiederholen.e Messmodus verlassen und Vorgang")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    obmenoMessageBox.ShowDialog();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the working symbol with Code and Layername derived again on each call: the
        /// user's override if its button is active, else the value from the table entry of the same
        /// name, searched first in the main table and then in the user table. It requires
        /// m_clSelectedLineSymbol to be non-null, and the name to be found whenever either button
        /// is inactive, because clVorgabe is then dereferenced.
        /// </summary>
        internal CL_obmenoLineSymbol GetAktivSymbol()
        {
            CL_obmenoLineSymbol clVorgabe;
            if (!CL_OBMENO_Pilot_Global.m_clLineSymbols.Entries.TryGetValue(this.m_clSelectedLineSymbol.Name, out clVorgabe))
                CL_OBMENO_Pilot_Global.m_clLineSymbols.UserSymbolTable.Entries.TryGetValue(this.m_clSelectedLineSymbol.Name, out clVorgabe);
            this.m_clSelectedLineSymbol.Code = obmenoButtonExtension.GetIsActive(this.btn_Code) ? this.txt_btn_Code.Text : clVorgabe.Code;
            this.m_clSelectedLineSymbol.Layername = obmenoButtonExtension.GetIsActive(this.btn_Layer) ? this.txt_btn_Layer.Text : clVorgabe.Layername;
            return this.m_clSelectedLineSymbol;
        }

        /// <summary>
        /// True during a measurement: the selection page is informed, and the override, DGM and
        /// extended-functions buttons are locked. It needs m_clLineSelection, which exists only
        /// after the control's first show.
        /// </summary>
        internal void Messung(bool Status)
        {
            this.m_clLineSelection.Messung(Status);
            this.btn_Beschreibung.IsEnabled = !Status;
            this.btn_Code.IsEnabled = !Status;
            this.btn_Layer.IsEnabled = !Status;
            this.btn_DgmNeu.IsEnabled = !Status;
            this.btn_Erweiterte_Funktionen.IsEnabled = !Status;
        }

        /// <summary>
        /// Each text passes its current XAML text to App.Translate as the fallback for its key; the
        /// field labels get a colon appended after translation.
        /// </summary>
        private void Translate()
        {
            this.txt_btn_Layer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Layer", this.txt_btn_Layer.Text));
            this.txt_btn_DgmNeu.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_InDGMaufnehmen", this.txt_btn_DgmNeu.Text));
            this.txt_btn_Linie_aufnehmen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("FRM_Navi_BUT_LineMeasure_1", this.txt_btn_Linie_aufnehmen.Text));
            this.txt_btn_Erweiterte_Funktionen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_erweiterteFunktionen", this.txt_btn_Erweiterte_Funktionen.Text));

            this.txt_btn_LinienzugEnde.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_LinieEnden", this.txt_btn_LinienzugEnde.Text));
            this.txt_btn_LinienzugSchließen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_LinieSchliessen", this.txt_btn_LinienzugSchließen.Text));
            this.txt_btn_Fläche_Speichern.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_alsFlaeche", this.txt_btn_Fläche_Speichern.Text));
            this.txt_Symbol_auswahl.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", this.txt_Symbol_auswahl.Text));
            this.txt_Punktnummer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Punktnummer", this.txt_Punktnummer.Text) + ":");
            this.txt_Beschreibung.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Beschreibung", this.txt_Beschreibung.Text) + ":");
            this.txt_Code.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Code", this.txt_Code.Text) + ":");
            this.txt_Layer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Layer", this.txt_Layer.Text) + ":");

            this.txt_btn_Versatz.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Linie_Versatz", this.txt_btn_Versatz.Text));
            this.txt_btn_Linienbündel.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Linie_LinienBündel", this.txt_btn_Linienbündel.Text));
            this.txt_btn_Bogen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Linie_KreisNPunkte", this.txt_btn_Bogen.Text));
            this.txt_btn_Linieanhängen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Linie_erweitern", this.txt_btn_Linieanhängen.Text));
            this.txt_btn_Linieverbinden.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Linie_verbinden", this.txt_btn_Linieverbinden.Text));

        }
    }
}
