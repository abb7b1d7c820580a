/*
 * Point-measurement menu of the work page, kept as a user control that edits the parent page's
 * point manager, layer state and measurement mode. While it is visible it listens to a
 * point-symbol picker, and each pick becomes a private clone whose code and layer can be
 * overridden by the menu buttons. Most actions need a chosen symbol; without one, a hint text
 * blinks instead. Extended functions (folding rule, alignment, offset, height/position, circle
 * centre, precision) toggle one mode at a time on the parent page. A busy flag, set through
 * ErweiterteButtons_Enable and checked by Messung_aktiv, blocks leaving a running measurement.
 */
namespace BrilaZa
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using obmeno.PaL;
    
    using obmeno.PaLSelection;
    using obmeno.WPF.OBMENO_Button;

    using App = OBMENO_Pilot.App;
    using OBMENOMessageBoxen;

    /// <summary>
    /// Geo-O-Matic
    /// </summary>
    public partial class BrilaZa_Menue_Punkt : UserControl
    {
        /// <summary>
        /// Not assigned in this control; when some caller sets it, btn_Code_Click re-clones the
        /// working symbol from it.
        /// </summary>
        internal CL_obmenoPointSymbol m_clSelectedStandardSymbol = null;
        /// <summary>
        /// Working copy of the picked symbol; null means no symbol has been chosen yet, and most
        /// button handlers test this to start the blinking hint instead of acting.
        /// </summary>
        internal CL_obmenoPointSymbol m_clSelectedPointSymbol = null;

        public BrilaZa_Arbeiten m_clParentPage = null;

        /// <summary>
        /// Drives the blinking of txt_Symbol_auswahl; the Tick handler is attached when the control
        /// becomes visible and detached when it is hidden.
        /// </summary>
        private DispatcherTimer m_Flicker_Timer = new DispatcherTimer();
        private int m_nFlickerCount = 0;

        /// <summary>
        /// True while the extended buttons are locked by ErweiterteButtons_Enable(false);
        /// Messung_aktiv reads it to refuse navigation.
        /// </summary>
        private bool m_bMessungAktiv = false;

        private GridLength m_Height = new GridLength(630);
        private GridLength m_NullHeight = new GridLength(0);
        /// <summary>
        /// Prefix stripped from the folding-rule total label before its number is parsed in
        /// btn_Meterstab_Click.
        /// </summary>
        internal string m_csMeterstabLänge = "L = ";
        private int m_nSaveMesszeit = -1;
        /// <summary>
        /// Measuring-time list index restored when precision measurement is switched off;
        /// overwritten each time that mode starts.
        /// </summary>
        internal int m_nIndexOfLastMeasureTime = 1;

        /// <summary>
        /// Created once on first show and then reused; its selection event is attached on each show
        /// and detached on each hide.
        /// </summary>
        private PointSelection m_clPointSelection = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clParentPage"></param>
        public BrilaZa_Menue_Punkt(BrilaZa_Arbeiten clParentPage)
        {
            // Must run before Translate, which reads and writes the named text blocks created
            // here.
            InitializeComponent();

            // Translate does not use the parent page, so it can run before the parent reference is
            // stored.
            Translate();

            this.m_clParentPage = clParentPage;

            // The basic point-measure button starts selected, marking plain point recording as the
            // active function.
            btn_punkt_aufnehmen.SetIsSelected(true);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding stops the blinking and detaches both handlers, so the next show can attach
            // them again without the handlers firing twice.
            if ((Boolean)e.NewValue == false)
            {
                m_Flicker_Timer.Stop();
                m_Flicker_Timer.Tick -= Flicker_Timer_Tick;
                m_clPointSelection.PointSymbolAuswahl -= PointSymbolSelection;

                SetToDefault();
            }
            else
            {
                // The picker is built lazily on the first show and kept, so its state survives
                // hiding and showing the menu.
                if (m_clPointSelection == null)
                {
                    m_clPointSelection = new PointSelection(CL_OBMENO_Pilot_Global.m_clPointSymbols, eProgramm.BrilaZa_Arbeiten);
                }
                m_clPointSelection.PointSymbolAuswahl += PointSymbolSelection;
                // Grundregistry anzeigen
                frame_SymbolSelection.Navigate(m_clPointSelection);

                // Each show starts from automatic point number, no description, symbol code and
                // automatic layer.
                SetToDefault();

                // Precision measurement is not offered in simulation mode; in any other working
                // mode it is enabled.
                if (m_clParentPage.m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Simulation) btn_Präzisionsmessung.IsEnabled = false;
                else btn_Präzisionsmessung.IsEnabled = true;

                // The terrain-model toggle mirrors the parent's current flag instead of keeping
                // its own state.
                btn_DgmNeu.SetIsSelected(m_clParentPage.m_bDGMaufnahme);

                // With a 500 ms interval, the six ticks counted in Flicker_Timer_Tick make the
                // hint blink for about three seconds.
                m_Flicker_Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                m_Flicker_Timer.Tick += new EventHandler(Flicker_Timer_Tick);

                txt_btn_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;

                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt);
           }
        }

        /// <summary>
        /// Resets the point number, description, code and layer buttons to their automatic state
        /// and tells the point manager to number automatically, write no description and pick the
        /// layer itself. The code button only loses its override mark here; the point manager is
        /// not told about the code.
        /// </summary>
        private void SetToDefault()
        {
            txt_btn_Punktnummer.Text = "auto";
            m_clParentPage.m_obmenoPointManager.PunktNo_Auto = true;
            btn_Punktnummer.SetIsActive(false);

            txt_btn_Beschreibung.Text = "keine";
            m_clParentPage.m_obmenoPointManager.DoNoDescription = true;
            btn_Beschreibung.SetIsActive(false);

            txt_btn_Code.Text = "auto aus Symbol";
            // die letzte Codeeingabe wird gespeichert
            btn_Code.SetIsActive(false);

            txt_btn_Layer.Text = "n.Def.";
            m_clParentPage.m_obmenoPointManager.DoAutoLayer = true;
            btn_Layer.SetIsActive(false);
        }

        /// <summary>
        /// Event = Dieses Menü wird abgebrochen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ESC_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling is handled entirely by the parent page.
            m_clParentPage.Command_ActionCancel();
        }


        /// <summary>
        /// letzte Aktion wird zurückgenommen der TPS in den Zeichnen Modus gesetzt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Undo_Click(object sender, RoutedEventArgs e)
        {
            // Undo is handled entirely by the parent page.
            m_clParentPage.Command_Undo();
        }

        #region Flicker_Timer

        /// <summary>
        /// Restarting resets the count, so a new request always gives the full blink sequence.
        /// </summary>
        internal void Start_Flicker_Timer()
        {
            m_nFlickerCount = 0;
            m_Flicker_Timer.Start();
        }

        /// <summary>
        /// Timer event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void Flicker_Timer_Tick(object sender, System.EventArgs e)
        {
            // Odd counts hide the hint and even counts show it: ticks 1, 3, 5 hide, ticks 2, 4, 6
            // show, and the timer stops at 6 with the hint visible.
            m_nFlickerCount++;

            txt_Symbol_auswahl.Visibility = ((m_nFlickerCount % 2) == 0) ? Visibility.Visible : Visibility.Collapsed;
            if (m_nFlickerCount == 6) m_Flicker_Timer.Stop();
        }

        #endregion Flicker_Timer

        /// <summary>
        /// Handler for the picker's selection event. It hides the blinking hint, turns the measure
        /// button green because measuring is now possible, and keeps a clone so that overrides
        /// never touch the catalog symbol. For code and layer, an active override button wins and
        /// is written into the clone; otherwise the button text shows the symbol's own value.
        /// </summary>
        private void PointSymbolSelection(CL_obmenoPointSymbol obmenoPointSymbol)
        {
            txt_Symbol_auswahl.Visibility = Visibility.Collapsed;
            m_Flicker_Timer.Stop();

            m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);

            // Wird das Symbol benutzt, dass in der Punktaufnahme definiert wird
            // dann wird immer eine Kopie des Symbols benutzt. 
            // So wird der vorgabewert nicht geändert, laut anforderung.
            m_clSelectedPointSymbol = obmenoPointSymbol.Clone();

            // wurde ein Code angegeben?
            if (btn_Code.GetIsActive()) m_clSelectedPointSymbol.Code = txt_btn_Code.Text;
            else txt_btn_Code.Text = m_clSelectedPointSymbol.Code;

            // wurde ein Layer angegeben?
            if (btn_Layer.GetIsActive()) m_clSelectedPointSymbol.Layername = txt_btn_Layer.Text;
            else txt_btn_Layer.Text = m_clSelectedPointSymbol.Layername;
        }

        /// <summary>
        /// Event = Punktnummer eingeben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Punktnummer_Click(object sender, RoutedEventArgs e)
        {
            // Point number, description and every extended function require a picked symbol;
            // without one, the hint blinks and nothing else happens.
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            // The button works as a toggle: when inactive it opens the dialog, and when active the
            // click returns to automatic numbering.
            if (btn_Punktnummer.GetIsActive() == false)
            {
                BrilaZa_Dialog_Punktnummer Dlg_Punktnummer =
                    new BrilaZa_Dialog_Punktnummer(m_clParentPage);

                Dlg_Punktnummer.ShowDialog();

                // DialogResult is a nullable bool, so only an explicit OK counts; closing the
                // dialog any other way keeps automatic numbering on.
                if (Dlg_Punktnummer.DialogResult == true)
                {
                    m_clParentPage.m_obmenoPointManager.PointName = Dlg_Punktnummer.PunktName;
                    m_clParentPage.m_obmenoPointManager.PunktNo = Dlg_Punktnummer.PunktIndex;
                    m_clParentPage.m_obmenoPointManager.PunktNo_Auto = false;

                    // The preview text is shown only for a non-blank point name; for a blank name
                    // the button keeps its previous text although manual numbering is set.
                    if (string.IsNullOrWhiteSpace(m_clParentPage.m_obmenoPointManager.PointName) == false)
                        txt_btn_Punktnummer.Text = m_clParentPage.m_obmenoPointManager.PreviewOfNextPointNo;

                    btn_Punktnummer.SetIsActive(true);
                }
                else
                {
                    // Cancel leaves the button inactive and its text unchanged, with automatic
                    // numbering still on.
                    m_clParentPage.m_obmenoPointManager.PunktNo_Auto = true;
                }
            }
            else
            {
                txt_btn_Punktnummer.Text = "auto";
                btn_Punktnummer.SetIsActive(false);
                m_clParentPage.m_obmenoPointManager.PunktNo_Auto = true;
            }
        }

        /// <summary>
        /// Event = Beschreibung eingeben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Beschreibung_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (btn_Beschreibung.GetIsActive() == false)
            {
                // The dialog is pre-filled with the last description accepted, so repeated points
                // can reuse it.
                BrilaZa_Dialog_Beschreibung Dlg_Beschreibung =
                    new BrilaZa_Dialog_Beschreibung(m_clParentPage, m_clParentPage.m_csLastPointDescription);

                Dlg_Beschreibung.ShowDialog();
                if (Dlg_Beschreibung.DialogResult == true)
                {
                    txt_btn_Beschreibung.Text = Dlg_Beschreibung.Beschreibung;
                    m_clParentPage.m_obmenoPointManager.DescriptionText = Dlg_Beschreibung.Beschreibung;
                    btn_Beschreibung.SetIsActive(true);
                    // Storing it on the parent keeps the text available as the default for the
                    // next dialog, even after this menu is reset.
                    m_clParentPage.m_csLastPointDescription = Dlg_Beschreibung.Beschreibung;
                }
                else
                {
                    // Cancelling the dialog ends up in the same state as switching the description
                    // off.
                    txt_btn_Beschreibung.Text = "keine";
                    m_clParentPage.m_obmenoPointManager.DoNoDescription = true;
                    btn_Beschreibung.SetIsActive(false);
                }
            }
            else
            {
                txt_btn_Beschreibung.Text = "keine";
                m_clParentPage.m_obmenoPointManager.DoNoDescription = true;
                btn_Beschreibung.SetIsActive(false);
            }
        }

        /// <summary>
        /// Event = Code eingeben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Code_Click(object sender, RoutedEventArgs e)
        {
            // No symbol is required here, unlike the other input buttons, so a code can be chosen
            // before a symbol.
            if (btn_Code.GetIsActive() == false)
            {
                BrilaZa_Dialog_Code Dlg_Code =
                    new BrilaZa_Dialog_Code(m_clParentPage, true);
                Dlg_Code.ShowInTaskbar = true;

                Dlg_Code.ShowDialog();

                // Only a non-blank choice activates the override; a blank or cancelled choice
                // leaves the button inactive with its text unchanged.
                if (string.IsNullOrWhiteSpace(Dlg_Code.m_csSelectedCode) == false)
                {
                    txt_btn_Code.Text = Dlg_Code.m_csSelectedCode;
                    btn_Code.SetIsActive(true);
                }
            }
            else
            {
                btn_Code.SetIsActive(false);
                txt_btn_Code.Text = "auto aus Symbol";
            }

            // When a standard symbol is set, the working copy is rebuilt from it, so an earlier
            // code override on the previous copy is dropped and the current one is applied again.
            if (m_clSelectedStandardSymbol != null)
            {
                // Wird das Symbol benutzt, dass in der Punktaufnahme definiert wird
                // dann wird immer eine Kopie des Symbols benutzt. 
                // So wird der vorgabewert nicht geändert, laut anforderung.
                m_clSelectedPointSymbol = m_clSelectedStandardSymbol.Clone();

                // wurde ein Code angegeben?
                if (btn_Code.GetIsActive()) m_clSelectedPointSymbol.Code = txt_btn_Code.Text;
                if (m_clSelectedPointSymbol == null) Start_Flicker_Timer();
            }
        }

        /// <summary>
        /// Event = Layer eingeben, im Windows-File-Dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Layer_Drawing_Click(object sender, RoutedEventArgs e)
        {
            // Toggle: when inactive, ask the parent to choose a layer; when active, drop the
            // override.
            if (btn_Layer.GetIsActive() == false)
            {
                // Command_Layer(true) reports whether a layer was chosen; the chosen name is read
                // back from the parent's m_currentLayer.
                if (m_clParentPage.Command_Layer(true))
                {
                    txt_btn_Layer.Text = m_clParentPage.m_currentLayer;
                    // The chosen layer is handed to the parent's line manager, not to the point
                    // manager.
                    m_clParentPage.m_obmenoLineManager.Layername = m_clParentPage.m_currentLayer;
                    btn_Layer.SetIsActive(true);
                }
                else
                {
                    btn_Layer.SetIsActive(false);

                    // Without an override, the button falls back to the working symbol's layer, or
                    // to the undefined text when no symbol is picked.
                    if (m_clSelectedPointSymbol != null)
                        txt_btn_Layer.Text = m_clSelectedPointSymbol.Layername;
                    else txt_btn_Layer.Text = "n.Def";
                    // Clearing the parent's current layer and switching on automatic layer keeps
                    // the parent's state in step with the inactive button.
                    m_clParentPage.m_currentLayer = string.Empty;
                    m_clParentPage.m_obmenoLineManager.DoAutoLayer = true;
                }
            }
            else
            {
                // Same reset as a failed selection above.
                btn_Layer.SetIsActive(false);

                if (m_clSelectedPointSymbol != null)
                    txt_btn_Layer.Text = m_clSelectedPointSymbol.Layername;
                else txt_btn_Layer.Text = "n.Def";
                m_clParentPage.m_currentLayer = string.Empty;
                m_clParentPage.m_obmenoLineManager.DoAutoLayer = true;
            }
        }

        /// <summary>
        /// Event = Layer eingeben, im PAL-Searcher (Auswahl über eine Liste)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Layer_Click(object sender, RoutedEventArgs e)
        {
            // The list-based layer choice leaves this menu's layer button and text unchanged; its
            // return value is not used.
            m_clParentPage.Command_Layer(false);
        }

        /// <summary>
        /// Event = Punktdaten in das Geländemodell speichern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_DgmAufnehmen_Click(object sender, RoutedEventArgs e)
        {
            // The parent switches terrain-model recording and returns the new state, which the
            // button then shows.
            btn_DgmNeu.SetIsSelected(m_clParentPage.Command_In_DGM_aufnehmen());
        }

        /// <summary>
        /// Hilfe Functionen beenden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_punkt_aufnehmen_Click(object sender, RoutedEventArgs e)
        {
            // Hilfsfunktion abfragen
            if (Messung_aktiv()) return;

            // Clearing the extended functions first resets the measurement mode and measure button
            // before the parent changes the menu.
            erweiterte_funktionen_abwaehlen();
            m_clParentPage.Navigate_Menu();
        }

        /// <summary>
        /// erweiterte Funktionen umschalten anzeigen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Erweiterte_Funktionen_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles between the basic point panel and the extended-function panel;
            // either way, nothing changes while a measurement is running.
            if (btn_Erweiterte_Funktionen.GetIsSelected() == false)
            {
                if (Messung_aktiv()) return;

                grid_Erweiterte_Funktion.Visibility = Visibility.Visible;
                btn_Erweiterte_Funktionen.SetIsSelected(true);

                // Grundregistry ausblenden
                grid_Punkt_aufnehmen.Visibility = Visibility.Hidden;

                // Opening the panel selects no extended function yet, so the measure button turns
                // red until one is chosen.
                m_clParentPage.m_eMeasurementMode = eMeasurementMode.Punkt_ExtendedNone;
                m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Red);

                // Same simulation rule as on show: precision measurement is never available in
                // simulation mode.
                if (m_clParentPage.m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Simulation) btn_Präzisionsmessung.IsEnabled = false;
                else btn_Präzisionsmessung.IsEnabled = true;
            }
            else
            {
                // erst prüfen Messung nicht aktiv!
                if (Messung_aktiv()) return;

                grid_Erweiterte_Funktion.Visibility = Visibility.Hidden;
                btn_Erweiterte_Funktionen.SetIsSelected(false);
                // Order matters: erweiterte_funktionen_abwaehlen sets the mode to ExtendedNone and
                // the button to red, and the lines below then override both with plain point mode.
                m_clParentPage.Hilfe_Close();
                erweiterte_funktionen_abwaehlen();
                m_clParentPage.StopFunctions_Point(true);

                // alle grids normalisieren
                grid_Punkt_aufnehmen.Visibility = Visibility.Visible;

                m_clParentPage.m_eMeasurementMode = eMeasurementMode.Punkt;
                // Measuring in plain point mode is allowed again only when a working or standard
                // symbol exists; otherwise the button stays red.
                if (m_clSelectedPointSymbol != null || m_clSelectedStandardSymbol != null)
                    m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
            }
        }

        #region erweiterte Funktionen

        /// <summary>
        /// Event = Messen mit dem Meterstab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Meterstab_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            // Each extended button is a toggle: if the parent is already in this mode the click
            // stops it, otherwise it starts it.
            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_Meterstab)
            {
                // The two folding-rule values are read from the parent's labels into the help
                // dialog; a failed TryParse leaves 0 in the out field.
                double.TryParse(m_clParentPage.txt_Maßeingabe_Meterstab1.Content.ToString(),
                    m_clParentPage.NumForm, m_clParentPage.cultInfo,
                    out m_clParentPage.m_Dlg_Geo_Hilfe.Meterstab_1);

                // The total label carries the "L = " prefix, so it is removed first; for example
                // "L = 2" becomes "2" before parsing.
                double.TryParse(m_clParentPage.txt_Maßeingabe_MeterstabGesamt.Content.ToString().Replace(m_csMeterstabLänge, string.Empty),
                    m_clParentPage.NumForm, m_clParentPage.cultInfo,
                    out m_clParentPage.m_Dlg_Geo_Hilfe.Meterstab_2);

                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Meterstab);

                // Deselects every other extended button so only this one shows as selected, and
                // turns the measure button green.
                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_Meterstab);

                // The folding-rule input grid stays open until erweiterte_funktionen_abwaehlen
                // hides it.
                m_clParentPage.Grid_Maßeingabe_Meterstab.Visibility = Visibility.Visible;
            }
            else
            {
                // The mode ends as ExtendedNone before the parent stops the point functions.
                m_clParentPage.m_eMeasurementMode = eMeasurementMode.Punkt;
                m_clParentPage.m_eMeasurementMode = eMeasurementMode.Punkt_ExtendedNone;
                m_clParentPage.StopFunctions_Point(true);
            }
        }

        /// <summary>
        /// Event = Messen mit dem (optima) Einfluchten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Einfluchten_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_Einfluchten)
            {
                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Einfluchten);

                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_Einfluchten);
            }
            else
            {
                m_clParentPage.StopFunctions_Point(true);
            }
        }

        /// <summary>
        /// Event = Messen mit dem Versatz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Versatz_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_Versatz)
            {
                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Versatz);

                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_Versatz);

                // The offset input shows the absolute value of the parent's stored vertical
                // offset, formatted with the parent's culture; for example -0.25 is shown as 0.25.
                m_clParentPage.txt_Maßeingabe.Content =
                    string.Format(m_clParentPage.cultInfo, "{0}", Math.Abs(m_clParentPage.m_dVerticalOffsetPointOrLine));
            }
            else
            {
                m_clParentPage.StopFunctions_Point(true);
            }

        }

        /// <summary>
        /// Event = Messen mit der Höhe / Lage Funktion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Hoehe_Lage_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_HoeheLage)
            {
                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_HoeheLage);

                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_HoeheLage);

                // The hint line is reused as a step prompt here and shown without blinking.
                txt_Symbol_auswahl.Visibility = Visibility.Visible;
                // This fixed text replaces the translated symbol prompt and stays until Translate
                // runs again.
                txt_Symbol_auswahl.Text = "1. Lage messen";
            }
            else
            {
                txt_Symbol_auswahl.Visibility = Visibility.Collapsed;
                m_clParentPage.StopFunctions_Point(true);
            }

        }

        /// <summary>
        /// Mittelpunktbestimmung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Radien_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_RadienMittelpunkt)
            {
                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_RadienMittelpunkt);

                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_RadienMittelpunkt);

                txt_Symbol_auswahl.Visibility = Visibility.Visible;
                // The prompt says three points are needed to find the centre.
                txt_Symbol_auswahl.Text = "3 Punkte messen";
            }
            else
            {
                m_clParentPage.StopFunctions_Point(true);
                txt_Symbol_auswahl.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Präzisionsmessung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Präzisionsmessung_Click(object sender, RoutedEventArgs e)
        {
            if (m_clSelectedPointSymbol == null)
            {
                Start_Flicker_Timer();
                return;
            }

            if (m_clParentPage.m_eMeasurementMode != eMeasurementMode.Punkt_Präzisionsmessung)
            {
                // Cursor im Listwidget mess Zeit auslesen und bei einem Reset auf diesen Index setzen
                m_nIndexOfLastMeasureTime = m_clParentPage.ListBox_Messzeit.SelectedIndex;

                // Bedienungshinweis im Optimalmodus
                m_clParentPage.m_Dlg_Geo_Hilfe.SetActualTheme(eMeasurementMode.Punkt_Präzisionsmessung);

                button_erweiterte_funktionen_enable(sender);

                m_clParentPage.StartExtendedFunctions(eMeasurementMode.Punkt_Präzisionsmessung);

                txt_Symbol_auswahl.Text = "Messzeit >= 10 sec";

                // Indices 0 and 1, and -1 when nothing is selected, are below the minimum, so the
                // hint is shown and the selection is raised to index 2, which the hint text ties
                // to 10 seconds. For example, index 1 is stored, index 2 is selected, and
                // switching the mode off selects index 1 again.
                if (m_clParentPage.ListBox_Messzeit.SelectedIndex < 2) txt_Symbol_auswahl.Visibility = Visibility.Visible;
                else txt_Symbol_auswahl.Visibility = Visibility.Hidden;

                if (m_clParentPage.ListBox_Messzeit.SelectedIndex < 2)
                {
                    m_nSaveMesszeit = m_clParentPage.ListBox_Messzeit.SelectedIndex;
                    m_clParentPage.ListBox_Messzeit.SelectedIndex = 2;
                }
            }
            else
            {
                m_clParentPage.StopFunctions_Point(true);
                txt_Symbol_auswahl.Visibility = Visibility.Hidden;

                // Reset ListBox Index auf den vorherigen Wert
                m_clParentPage.ListBox_Messzeit.SelectedIndex = m_nIndexOfLastMeasureTime;
            }
        }

        /// <summary>
        /// erweiterte Buttons auf aktiv setzen
        /// </summary>
        /// <param name="sender">sender</param>
        private void button_erweiterte_funktionen_enable(object sender)
        {
            // Clearing all selections first keeps at most one extended button selected.
            erweiterte_funktionen_abwaehlen();
            // The sender must be a Button, otherwise the cast throws; every caller passes the
            // clicked extended button.
            Button btn = (Button)sender;
            btn.SetIsSelected(true);
            m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
        }

        /// <summary>
        /// erweiterte Funktionen reset
        /// </summary>
        internal void erweiterte_funktionen_abwaehlen()
        {
            // erweiterte Funktion reset
            btn_Meterstab.SetIsSelected(false);
            // Each extended button is deselected in turn so that none stays marked.
            btn_Einfluchten.SetIsSelected(false);
            btn_Versatz.SetIsSelected(false);
            btn_Hoehe_Lage.SetIsSelected(false);
            btn_Radien.SetIsSelected(false);
            btn_Präzisionsmessung.SetIsSelected(false);

            // Hidden rather than collapsed, so the hint keeps its layout space.
            txt_Symbol_auswahl.Visibility = Visibility.Hidden;

            // Messmodus zurücksetzen
            m_clParentPage.m_eMeasurementMode = eMeasurementMode.Punkt_ExtendedNone;

            // Button's auf aktiv setzen
            ErweiterteButtons_Enable(true);

            // roter Messbutton
            m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Red);

            // Meterstab close
            m_clParentPage.Grid_Maßeingabe_Meterstab.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hilfsfenster schliessen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_Erweiterte_Funktion_Unloaded(object sender, RoutedEventArgs e)
        {
            // The help window belongs to the extended panel, so it is closed whenever that panel
            // leaves the visual tree.
            m_clParentPage.Hilfe_Close();
        }
        #endregion

        /// <summary>
        /// zusätzliche Informationen zur Messung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Anhang_Click(object sender, RoutedEventArgs e)
        {
            // The attachment dialog starts empty each time.
            BrilaZa_Dialog_Anlage Dlg =
                new BrilaZa_Dialog_Anlage(m_clParentPage, string.Empty);

            // Only an explicit OK stores the chosen path on the parent; cancel keeps the previous
            // attachment.
            if (Dlg.ShowDialog() == true) m_clParentPage.m_csAnhang = Dlg.m_FilePath;
        }

        /// <summary>
        /// Codeliste oder Symbolauswahl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Editor_Click(object sender, RoutedEventArgs e)
        {
            // The code list or symbol editor is opened by the parent page.
            m_clParentPage.Command_Editor();
        }

        /// <summary>
        /// alle ButtonsS nur fürs Einfluchten
        /// </summary>
        /// <param name="Status"></param>
        internal void ErweiterteButtons_Enable(bool Status)
        {
            // Status false locks the five general extended buttons and marks a measurement as
            // running; true unlocks them and clears the mark.
            btn_Meterstab.IsEnabled = Status;
            btn_Einfluchten.IsEnabled = Status;
            btn_Versatz.IsEnabled = Status;
            btn_Hoehe_Lage.IsEnabled = Status;
            btn_Radien.IsEnabled = Status;

            // Precision measurement ignores Status in simulation mode and stays disabled.
            if (m_clParentPage.m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Simulation) btn_Präzisionsmessung.IsEnabled = false;
            else btn_Präzisionsmessung.IsEnabled = Status;

            // The busy flag is the inverse of the enable state, so locking the buttons is what
            // makes Messung_aktiv refuse actions.
            m_bMessungAktiv = !Status;

            // Cancel ButtonEnable
            if (Status == false)
                m_clParentPage.Set_Cancel_On();
            else
                m_clParentPage.Set_Cancel_Off();
        }

        /// <summary>
        /// erstmal abfragen ob eine Hilfsfunktion aktiv ist
        /// </summary>
        internal bool Messung_aktiv()
        {
            // When a measurement is running, a modal warning is shown and true is returned so the
            // caller aborts; otherwise false is returned without any UI.
            if (m_bMessungAktiv)
            {
                // The message box is disposed by the using block once the modal call returns; its
                // fixed size and origin do not depend on this control.
                using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK,
                    aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("WARN_MessungAktiv", @"Messmodus aktiv|Bittwiederholen.e Messmodus verlassen und Vorgang")),
                    new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560),
                    CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    dlg.ShowDialog();
                }

                return true;
            }
            else return false;
        }

        internal CL_obmenoPointSymbol GetAktivSymbol()
        {
            // Requires a picked symbol, because its name is used to look up the catalog entry; the
            // lookup supplies the default code and layer.
            CL_obmenoPointSymbol clVorgabe = CL_OBMENO_Pilot_Global.m_clPointSymbols.GetItem_Symbol(m_clSelectedPointSymbol.Name);
            // Code and layer are set again on every call: the override button's text when active,
            // otherwise the catalog value, so a stale override cannot remain.
            m_clSelectedPointSymbol.Code = btn_Code.GetIsActive() ? txt_btn_Code.Text : clVorgabe.Code;
            m_clSelectedPointSymbol.Layername = btn_Layer.GetIsActive() ? txt_btn_Layer.Text : clVorgabe.Layername;
            // The same working instance is returned, not a new copy, so callers share and see its
            // state.
            return m_clSelectedPointSymbol;
        }

        /// <summary>
        /// Oberfläche übersetzen
        /// </summary>
        void Translate()
        {
            // Code, Symbol und Layer beim Übersetzen auf 1. Zeile begrenzen
            // Leerzeichen entfernen
            txt_btn_Layer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Layer", txt_btn_Layer.Text));
            // Each text is looked up by key with its current XAML text as fallback, so a missing
            // translation keeps the designed wording.
            txt_btn_DgmNeu.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_InDGMaufnehmen", txt_btn_DgmNeu.Text));
            txt_btn_punkt_aufnehmen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("FRM_Navi_BUT_PointMeasure_1", txt_btn_punkt_aufnehmen.Text));
            txt_btn_Erweiterte_Funktionen.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_erweiterteFunktionen", txt_btn_Erweiterte_Funktionen.Text));
            txt_Symbol_auswahl.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectPointSymbol", txt_Symbol_auswahl.Text));

            // The colon is added before the line limit is applied, so it stays on the kept first
            // line.
            txt_Punktnummer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Punktnummer", txt_Punktnummer.Text) + ":");
            txt_Beschreibung.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Beschreibung", txt_Beschreibung.Text) + ":");
            txt_Code.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Code", txt_Code.Text) + ":");
            txt_Layer.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("Glossar_Layer", txt_Layer.Text) + ":");

            // The extended-function captions use their own keys but follow the same fallback
            // pattern.
            txt_btn_Meterstab.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_Meterstab", txt_btn_Meterstab.Text));
            txt_btn_Einfluchten.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_Einfluchten", txt_btn_Einfluchten.Text));
            txt_btn_Versatz.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_Versatz", txt_btn_Versatz.Text));
            txt_btn_Hoehe_Lage.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_HoeheLage", txt_btn_Hoehe_Lage.Text));
            txt_btn_Radien.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_Radienmittelpunkt", txt_btn_Radien.Text));
            txt_btn_Präzisionsmessung.Text = aldenor.Tools.CL_aldenorString.DefLines(App.Translate("BrilaZa_Punkt_Praezisionsmessung", txt_btn_Präzisionsmessung.Text));
        }
    }
}
