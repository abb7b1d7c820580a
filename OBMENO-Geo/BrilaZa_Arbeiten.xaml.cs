/*
 * Holds the state of the work page and ties the receiver, the CAD plan and the on-screen values
 * together. Page_Loaded creates the help dialog and loads the trade through Command_Load_Gewerk.
 * The setup helpers depend on each other: SetPaL and SetSymbolsAndUserSymbols provide the points,
 * fixed points, layer states and symbols that Frame_MiviTro_Loaded draws. SetRoverAndStab sets the
 * session rod height that the rover is initialised with, and m_clMainMenu must already exist.
 * Positions come from the connection through CL_GNSS to Event_GNSS_GGA, are transformed to local
 * coordinates and handed to the rover, and UpdateValues then refreshes the labels; in simulation a
 * mouse click sets the rover instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using aldenor.Tools;
using gtc.DGM;
using gtc.DGM_VD;
using gtc.GEO;
using MiviTro.Geometry;
using MiviTro.Professional.Control;
using MiviTro.Professional.vdObjects;
using obmeno.DGM;
using obmeno.PaL;
using obmeno.PaL.VDTools;
using obmeno.Receiver.GNSS.RegEx.Parser;
using obmeno.WPF.OBMENO_Button;
using OBMENO_LocTabu;
using OBMENO_Transformation;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Zustand der Seite, Laden des Gewerks, CAD-Ansicht und Positionsdaten
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Felder

        /// <summary> Hauptfenster, in dem die Seite gezeigt wird </summary>
        internal BrilaZa_Main m_clParentPage;

        /// <summary> Die Menüs legen hier ihre Antwort auf einen Benutzerwechsel ab (sie lesen die Zugriffsstufe beim Anlegen; angemeldet wird auf der Startseite) </summary>
        internal static EventHandler Benutzer_change;

        /// <summary>
        /// Command_Prüfpunkt starts only from None and toggles off from CheckPoint;
        /// SetButtonStateToStart resets it, and the help dialog picks its topic from it.
        /// </summary>
        internal eMeasurementMode m_eMeasurementMode = eMeasurementMode.None;
        internal eFigureType m_eSelectedFigure = eFigureType.None;
        internal eSelectionMode m_eSelectionMode = eSelectionMode.None;
        internal eWorkingMode m_eWorkingMode = eWorkingMode.Simulation;

        internal bool m_bActionCanUndo, m_bActionCanBeCanceled, m_bActionIsCanceled, m_bBacktoStart;
        /// <summary>
        /// m_bMouseEventOff blocks simulation clicks in On_VdDoc_vdMouseUp; m_bPanActive mirrors
        /// the pan button and is flipped by Command_Pan.
        /// </summary>
        internal bool m_bDGMaufnahme, m_bDGMerweiterung, m_bMouseEventOff, m_bPanActive, m_bMini, m_bRoverToCenter;
        /// <summary>
        /// While m_bMessung is true, neither GGA fixes nor simulation clicks change the colour of
        /// the measure button.
        /// </summary>
        internal bool m_bNoLocAktiv, m_bMessung, m_bSelStakeOutPointIsTemporarily;
        internal bool m_bLayerDGM1_On = true, m_bLayerDGM2_On = true, m_bLayerDGM3_On = true;

        internal BrilaZa_Menue m_clMainMenu;
        internal BrilaZa_Menue_Punkt m_clPunktMenu;
        internal BrilaZa_Menue_Linie m_clLinieMenu;
        internal BrilaZa_Menue_Absteckung m_clAbsteckung;
        internal BrilaZa_Dialog_Editor m_clEditor;
        internal Window m_clKonfig_Dialog;
        internal BrilaZa_Hilfe m_Dlg_Geo_Hilfe;
        internal obmeno.LocTabu.FRM_NoLo_2022 m_clFrame_NoLoc;
        internal DialogPanelLocTabuMeasurement m_clFrame_Tabu;
        internal OBMENO_DGM_Window m_clDGM;
        internal SideBarNeu m_clSidebar_Ebene;
        internal OBMENO_VD_UserInterface.Layer m_dlgLayer;
        internal bool m_dlgLayer_Hatches;
        internal OBMENO_VD_UserInterface.gespeicherteLayer m_clLayerStates;

        /// <summary> CAD-Steuerelement und Dokument mit dem Plan des Gewerks </summary>
        internal MiviTroBaseControl m_vdBaseControl;
        internal vdDocument m_vdDokument;
        internal vdHandle m_vdHndlPickedFigure;
        internal string m_currentLayer = string.Empty;
        /// <summary>
        /// Name of the layer that Frame_MiviTro_Loaded makes active, adding it to the document if
        /// it is not found.
        /// </summary>
        internal string m_csLayerAktiv = "OBMENO_ActiveLayer";
        internal string m_csLayerDGM1 = "OBMENO_DGM_1", m_csLayerDGM2 = "OBMENO_DGM_2", m_csLayerDGM3 = "OBMENO_DGM_3";

        /// <summary> Punkte und Linien des Gewerks, Fest- und Absteckpunkte der Baustelle </summary>
        internal CL_obmenoPointsAndLines m_clPointsAndLines;
        internal CL_obmenoFixAndStakeOutPoints m_clFixAndStakeOutPoints;
        internal CL_obmenoPointManager m_obmenoPointManager;
        internal CL_obmenoLineManager m_obmenoLineManager;
        internal CL_obmenoLine m_obmenoCurrentLine;
        internal Point3D m_clLastPointOfLine;
        internal int m_nCurrNrOfPointsInLine;
        internal List<Point3D> m_liPoints = new List<Point3D>();
        internal string m_csLastPointDescription = string.Empty, m_csLastLineDescription = string.Empty;

        /// <summary> Die zum Abstecken gewählte Figur (als out-Argumente von Select_PointOrLine Felder) </summary>
        internal CL_obmenoPoint clOBMENOPoint;
        internal CL_obmenoLine clOBMENOLine;
        internal Point3D clPoint;
        internal PolyLine3D clPolyline;
        internal bool bIsOBMENO;
        internal Point3D m_clCenterOfSelectedPoint;
        internal CL_obmenoPoint m_SelectedStakeOutPoint;

        /// <summary> Rover, Verbindung zum Empfänger und die letzten Daten des Empfängers </summary>
        internal obmeno.Rover.Cl_Rover m_clRover = obmeno.Rover.Cl_Rover.Instance;
        internal obmeno.COM_TCP.Connection m_clConnection = new obmeno.COM_TCP.Connection();
        internal CL_GNSS m_clGNSS;
        /// <summary>
        /// Starts as CL_GNSS.nullGGA instead of null; each GGA event replaces it, including fixes
        /// that are then discarded as invalid.
        /// </summary>
        internal GGA m_clLastGGA = CL_GNSS.nullGGA;
        internal GMP m_clLastGMP = CL_GNSS.nullGMP;
        internal GST m_clLastGST = CL_GNSS.nullGST;
        internal Slope_Data m_clLastSlope_Data = nullSlope_Data;
        internal OBMENO_Receiver_WPF.Rover.UC_RoverTilt m_ucRoverTilt_Button;
        internal object m_clBubble;
        internal string m_csDeviceInfo = string.Empty, m_csPunktGenauigkeit = string.Empty;
        /// <summary>
        /// Screen point of the last mouse press, compared on release to tell a click from a drag.
        /// </summary>
        private System.Drawing.Point m_ptMausGedrückt;

        /// <summary> Geländemodelle: DGM1, DGM2, Ebene (3) und das aktive </summary>
        internal CL_gtcDGM_VDRAW m_clGtcDGM_VD_1, m_clGtcDGM_VD_2, m_clGtcDGM_VD_3, m_clGtcDGM_VD_Akt;
        internal CL_gtcDGM_App m_clDgmApp = new CL_gtcDGM_App();
        internal int m_nAktDgmKey = -1;

        /// <summary> Lokalisierung der Baustelle: WGS84 zu lokalen Koordinaten </summary>
        internal Transformation m_clTranformation, m_clTranformation_1;
        /// <summary>
        /// True only when the site names a localisation file and m_clTranformation.Load succeeds;
        /// otherwise Event_GNSS_GGA passes every fix to Lokalisierung_Position first.
        /// </summary>
        internal bool m_bLokalisierung;
        internal eLocType ToCreatedLocTyp;
        internal eHeightMode ToCreatedHeightMode;

        /// <summary>
        /// Set by Command_Prüfpunkt and set back to null by Check_CheckPointClosing.
        /// </summary>
        internal obmeno.CheckPoint.CL_CheckPoint m_clPrüfpunkt;
        /// <summary>
        /// m_dHorizDist_Save and m_dVertDist_Save are put back on the rover in Frame_MiviTro_Loaded
        /// when the distance button is active, so the offset survives a change of trade.
        /// </summary>
        internal double m_dMeterstab_1, m_dMeterstab_2 = 2.0, m_dVerticalOffsetPointOrLine, m_dHorizDist_Save, m_dVertDist_Save;

        /// <summary> Zeitmessung: Messzeit, vergangene Zeit, Fortschrittsanzeige </summary>
        internal DispatcherTimer m_Timer_Messung = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        internal Stopwatch m_Timer_Messung_Elapsed = new Stopwatch();
        internal DispatcherTimer m_Timer_Messung_Update = new DispatcherTimer();

        /// <summary>
        /// All labels and device info are formatted with the invariant culture, so the decimal
        /// separator is always a point, e.g. 1234.5 shows as "X: 1234.500" on any system locale.
        /// </summary>
        internal CultureInfo cultInfo = CultureInfo.InvariantCulture;
        internal NumberStyles NumForm = NumberStyles.Any;

        /// <summary> Programmordner (Assistenten, Symbole) </summary>
        internal string m_csStartupPath = AppDomain.CurrentDomain.BaseDirectory;

        #endregion

        #region Seite

        /// <summary> Arbeitsseite für Baustelle, Gewerk, Rover und Stab der Benutzerkonfiguration </summary>
        public BrilaZa_Arbeiten(BrilaZa_Main clParentPage)
        {
            InitializeComponent();
            m_clParentPage = clParentPage;
        }

        /// <summary> Die Seite wird gezeigt: Hilfe anlegen und das Gewerk laden </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again whenever the page is shown again; the null checks keep
            // the help dialog and the trade from being loaded a second time.
            if (m_Dlg_Geo_Hilfe == null) Load_Hilfe();
            if (m_vdDokument == null) Command_Load_Gewerk();
        }

        /// <summary>
        /// Returns the page to idle: clears the back and cancel flags, ends any measurement mode,
        /// hides the measure button and the description panel and enables the tape measure again.
        /// </summary>
        private void SetButtonStateToStart()
        {
            m_bBacktoStart = false;
            m_bActionIsCanceled = false;
            m_eMeasurementMode = eMeasurementMode.None;
            SetMessureBTNState(eMessButtonState.NotVisible);
            Grid_Beschreibung.Visibility = Visibility.Hidden;
            btn_Maßband.IsEnabled = true;
        }

        /// <summary> Lizenzen: geprüft wie beim Start; ohne gültige Lizenz endet OBMENO-Geo </summary>
        private void SetBribelia()
        {
            // Runs the same licence check as the start page, with this page as sender.
            BrilaZa_Main.CheckLizenz(this, EventArgs.Empty);
        }

        /// <summary> Stabhöhe dieser Sitzung (ein Gewerkwechsel behält sie, das Hauptmenü zeigt sie), Simulation oder Empfänger, Lokalisierung der Baustelle </summary>
        private void SetRoverAndStab()
        {
            // Only while no main menu exists, i.e. on the first load, is the session rod copied
            // from the configured rod through Clone; on a trade change the rod height shown and
            // possibly edited in the menu is kept.
            if (m_clMainMenu == null) CL_OBMENO_Pilot_Global.m_clTmpStab = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Clone();
            CL_Baustelle clBaustelle = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle;
            // The && means Load is only called when a file name is set, so m_clTranformation must
            // exist by then; a missing name or failed load leaves m_bLokalisierung false.
            m_bLokalisierung = !string.IsNullOrEmpty(clBaustelle.Lokalisierung) && m_clTranformation.Load(Path.Combine(clBaustelle.Path, clBaustelle.Lokalisierung));
            // Reads the session rod height, so it must follow the assignment of m_clTmpStab above.
            SetDeviceInfo();
            m_eWorkingMode = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.IsSimulator ? eWorkingMode.Simulation : eWorkingMode.Rover;
            // A connection that is already open is reused, so calling this again after a trade
            // change does not reconnect.
            if (m_eWorkingMode == eWorkingMode.Rover && !m_clConnection.IsOpen) Verbindung_Open();
        }

        /// <summary> Öffnet die Verbindung zum Empfänger aus den Verbindungsdaten des Rovers; die Positionsdaten kommen über CL_GNSS </summary>
        private void Verbindung_Open()
        {
            Cl_Connection.Connection_Data clData = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData;
            bool bTcp = clData.connMode == Cl_Connection.ConnectionMode.ConnTcp;
            // TCP uses IP address and port, the serial mode uses COM port and baud rate in the
            // same two argument positions.
            if (!m_clConnection.OpenConnection(bTcp, bTcp ? clData.ipAddress : clData.comPort, bTcp ? clData.ipPort : clData.baudrate, 10000, 5000, true))
            {
                // On failure the user is asked; if they choose to retry, this method calls itself
                // again, and the return keeps the failed attempt from wiring any handlers.
                if (BrilaZa_Tools.Verbindung_unterbrochen(CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo_Tools_MSG_NoPositionData", "Keine Positionsdaten vom Empfänger."))))
                    Verbindung_Open();
                return;
            }
            // Hooked only after a successful open; Event_Connection_OnException unhooks itself
            // first, so one failure is handled once.
            m_clConnection.OnException += Event_Connection_OnException;
            // Each successful open gets a new CL_GNSS; Verbindung_Close unhooks and drops the
            // previous one.
            m_clGNSS = new CL_GNSS(m_clConnection);
            m_clGNSS.OnGGA += Event_GNSS_GGA;
            m_clGNSS.OnGST += Event_GNSS_GST;
            // The tilt button is built once; later reconnections return here so it is not added or
            // subscribed twice.
            if (m_ucRoverTilt_Button != null) return;
            m_ucRoverTilt_Button = new OBMENO_Receiver_WPF.Rover.UC_RoverTilt();
            m_ucRoverTilt_Button.Click += btn_RoverTilt_Click;
            btn_RoverTilt.Children.Add(m_ucRoverTilt_Button);
        }

        /// <summary> Punkt- und Liniensymbole des Programms und des Benutzers </summary>
        private void SetSymbolsAndUserSymbols()
        {
            string csSymbole = Path.Combine(m_csStartupPath, "Symbole");
            // Symbols and codes are stored globally; Frame_MiviTro_Loaded and the rover use them,
            // so this must run before it.
            CL_OBMENO_Pilot_Global.m_clPointSymbols = new CL_obmenoPointSymbols(csSymbole);
            CL_OBMENO_Pilot_Global.m_clLineSymbols = new CL_obmenoLineSymbols(csSymbole);
            CL_OBMENO_Pilot_Global.m_clCodes = new CL_obmenoCodes(CL_OBMENO_Pilot_Global.m_csUserCodeFile);
        }

        /// <summary> Punkte und Linien des Gewerks (PointsAndLines.xml) und Festpunkte der Baustelle </summary>
        private void SetPaL()
        {
            CL_Gewerk clGewerk = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk;
            CL_Baustelle clBaustelle = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle;
            m_clPointsAndLines = CL_obmenoPointsAndLines.Load(Path.Combine(clGewerk.Path, clGewerk.Default_PointAndLines));
            // Both managers work on the same loaded points-and-lines object, so changes through
            // either are seen by the other.
            m_obmenoPointManager = new CL_obmenoPointManager(m_clPointsAndLines);
            m_obmenoLineManager = new CL_obmenoLineManager(m_clPointsAndLines);
            m_clFixAndStakeOutPoints = new CL_obmenoFixAndStakeOutPoints(m_csStartupPath);
            // Fixed points are loaded only when the site names a file; otherwise the object stays
            // without coordinates.
            if (!string.IsNullOrEmpty(clBaustelle.Festpunkte))
                m_clFixAndStakeOutPoints.LoadKoo(Path.Combine(clBaustelle.Path, clBaustelle.Festpunkte));
            // The result may be null; Frame_MiviTro_Loaded applies it with ?. and then simply
            // skips restoring layers.
            m_clLayerStates = OBMENO_VD_UserInterface.gespeicherteLayer.Deserialize(clGewerk.Layer_FilePath);
            // CreateDirectory does nothing when the media folder already exists.
            Directory.CreateDirectory(clGewerk.Medien_Path);
        }

        /// <summary>
        /// CAD-Ansicht: Steuerelement in die Seite setzen, den Plan des Gewerks öffnen, gespeicherte Punkte und Linien,
        /// Festpunkte und den Rover zeichnen
        /// </summary>
        private void Frame_MiviTro_Loaded()
        {
            CL_Gewerk clGewerk = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk;
            // Every call builds a new CAD control and replaces the frame's child with it, so the
            // old plan and its mouse handlers go with the old control.
            m_vdBaseControl = new MiviTroBaseControl();
            Frame_VD.Child = m_vdBaseControl;
            m_vdDokument = m_vdBaseControl.ActiveDocument;
            // Without a DXF name the trade works on an empty document.
            if (!string.IsNullOrEmpty(clGewerk.Dxf)) m_vdDokument.Open(Path.Combine(clGewerk.DXF_Path, clGewerk.Dxf));
            m_vdDokument.Palette.Background = System.Drawing.Color.White;

            // Points, lines and fixed points are drawn after Open so they are added to the loaded
            // plan.
            m_clPointsAndLines.DrawAll(m_vdDokument, CL_OBMENO_Pilot_Global.m_clPointSymbols, CL_OBMENO_Pilot_Global.m_clLineSymbols);
            m_clFixAndStakeOutPoints.Draw(m_vdDokument, CL_OBMENO_Pilot_Global.m_clPointSymbols);
            m_clLayerStates?.Apply(m_vdDokument);
            // aktiver Layer der Seite: der Layerdialog setzt ihn nach jeder Auswahl wieder (Command_Layer)
            m_vdDokument.SetActiveLayer(m_vdDokument.Layers.FindName(m_csLayerAktiv) ?? m_vdDokument.Layers.Add(m_csLayerAktiv));

            string csSymbole = Path.Combine(m_csStartupPath, "Symbole");
            // The rover gets the receiver's APC, the session rod height, the document and three
            // symbol drawings from the Symbole folder.
            m_clRover.Initialize(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC, CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe, m_vdDokument,
                Path.Combine(csSymbole, "Rover_Normal.dwg"), Path.Combine(csSymbole, "Rover_Ground.dwg"), Path.Combine(csSymbole, "Rover_Tilt.dwg"));
            // Gewerkwechsel: das Hauptmenü bleibt; es zeigt das neue Gewerk, und der Abstand, den es zeigt, gilt weiter
            m_clMainMenu.txt_btn_Gewerk.Text = clGewerk.Name;
            // Needs m_clMainMenu to be set; m_clMainMenu.txt_btn_Gewerk above already dereferences
            // it.
            if (m_clMainMenu.btn_Distance.GetIsActive()) m_clRover.Set_Offset(m_dHorizDist_Save, m_dVertDist_Save);

            m_vdBaseControl.vdMouseDown += On_VdDoc_vdMouseDown;
            m_vdBaseControl.vdMouseUp += On_VdDoc_vdMouseUp;
            m_vdDokument.CommandAction.Zoom("E", 0, 0);
            m_vdDokument.Redraw(true);
            // Closes the splash screen only after the view is zoomed and redrawn.
            BrilaZa_Tools.StopSplash();
        }

        #endregion

        #region Empfänger und Position

        /// <summary> Schließt die Verbindung zum Empfänger </summary>
        internal void Verbindung_Close()
        {
            // Handlers are removed and the GNSS parser dropped before closing, so no position
            // events arrive afterwards; calling this without a parser only closes the connection.
            if (m_clGNSS != null)
            {
                m_clGNSS.OnGGA -= Event_GNSS_GGA;
                m_clGNSS.OnGST -= Event_GNSS_GST;
                m_clGNSS = null;
            }
            m_clConnection.CloseConnection();
        }

        private void Event_Connection_OnException(object sender, obmeno.COM_TCP.ConnectionEventArgs e)
        {
            // Unhooked before closing so a further exception raised while closing does not run
            // this handler again.
            m_clConnection.OnException -= Event_Connection_OnException;
            Verbindung_Close();
            if (BrilaZa_Tools.Verbindung_unterbrochen(CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo_Tools_MSG_NoPositionData", "Keine Positionsdaten vom Empfänger."))))
                Verbindung_Open();
        }

        private void Event_GNSS_GST(object sender, GST_EventArgs e)
        {
            m_clLastGST = e.GST;
        }

        /// <summary> Neue Position des Empfängers: lokal transformiert an den Rover, Werte und Messbutton aktualisieren </summary>
        private void Event_GNSS_GGA(object sender, GGA_EventArgs e)
        {
            m_clLastGGA = e.GGA;
            // Button colour follows the fix quality only while the button is visible and no
            // measurement runs: RTK fixed is green, float orange, anything else red.
            if (GetMessureBTNState() != eMessButtonState.NotVisible && !m_bMessung)
            {
                switch (e.GGA.PositionType)
                {
                    case e_POSITION_TYPE.RTKfixed: SetMessureBTNState(eMessButtonState.Green); break;
                    case e_POSITION_TYPE.RTKfloat: SetMessureBTNState(eMessButtonState.Orange); break;
                    default: SetMessureBTNState(eMessButtonState.Red); break;
                }
            }
            // Invalid fixes stop here: the rover and values keep the last usable position.
            if (e.GGA.PositionType == e_POSITION_TYPE.Invalid) return;
            // Without a loaded localisation each fix goes to Lokalisierung_Position, and a fix it
            // rejects is dropped.
            if (!m_bLokalisierung && !Lokalisierung_Position(e.GGA)) return;
            sLocal clLocal = m_clTranformation.WGS84ToLocal(new sWGS84 { Latitude = e.GGA.Latitude_Decimal, Longitude = e.GGA.Longitude_Decimal, Altitude = e.GGA.Altitude });
            Point3D clPos = new Point3D(clLocal.X, clLocal.Y, clLocal.Z);
            WGS84Point clWGS84 = new WGS84Point { B = e.GGA.Latitude_Decimal, L = e.GGA.Longitude_Decimal, H = e.GGA.Altitude };
            // With tilt compensation the local position is the ground point and the antenna is
            // placed APC plus rod length above it, e.g. Z 100.000, APC 0.100, rod 2.000 gives
            // 102.100; otherwise only the position is passed on.
            if (m_clRover.SlopeAktiv)
                m_clRover.DataChange(new Point3D(clPos.X, clPos.Y, clPos.Z + m_clRover.APC + m_clRover.RodLenght), clPos, clWGS84);
            else
                m_clRover.DataChange(clPos, clWGS84);
            // Height reference and measurement see the new rover position before UpdateValues
            // shows it.
            Höhenbezug_Baugrube_Position();
            Messung_Position();
            UpdateValues();
        }

        /// <summary> Simulation: ein Klick in die CAD-Ansicht (Drücken und Loslassen an derselben Stelle, kein Verschieben) setzt den Rover dorthin </summary>
        private void On_VdDoc_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            m_ptMausGedrückt = e.Location;
        }

        private void On_VdDoc_vdMouseUp(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // Only simulation, enabled mouse events and the left button move the rover.
            if (m_eWorkingMode != eWorkingMode.Simulation || m_bMouseEventOff || e.Button != System.Windows.Forms.MouseButtons.Left) return;
            // More than 4 pixels in X or Y counts as a drag, e.g. press (100,100), release
            // (103,104) moves the rover, release (106,100) does not.
            if (Math.Abs(e.X - m_ptMausGedrückt.X) > 4 || Math.Abs(e.Y - m_ptMausGedrückt.Y) > 4) return;
            gPoint ptMouse = CL_obmenoVDRAW.MouseToPlan(e.X, e.Y, m_vdDokument);
            // Keeps the previous ground height, so the ground Z stays the same while the simulated
            // rover moves; e.g. ground 50.000, APC 0.100, rod 2.000 gives an antenna height of
            // 52.100.
            double dHöhe = m_clRover.Ground_Pos.Z + m_clRover.APC + m_clRover.RodLenght;
            // Simulation has no satellite position, so an empty WGS84 point is passed.
            m_clRover.DataChange(new Point3D(ptMouse.x, ptMouse.y, dHöhe), new WGS84Point());
            Messung_Position();
            // A simulated position counts as fixed, so a visible, idle measure button turns green.
            if (GetMessureBTNState() != eMessButtonState.NotVisible && !m_bMessung) SetMessureBTNState(eMessButtonState.Green);
            UpdateValues();
        }

        /// <summary> Neigungskompensation des Empfängers ein oder aus </summary>
        private void btn_RoverTilt_Click(object sender, RoutedEventArgs e)
        {
            m_clRover.SlopeAktiv = !m_clRover.SlopeAktiv;
            // The receiver gets the new state together with the session rod height and the APC.
            m_clParentPage.clReceiver.Tilt_OnOff(m_clRover.SlopeAktiv, CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC);
        }

        /// <summary> Geräteangabe der Messungen: Rover, Stabhöhe und Antennenphasenzentrum </summary>
        internal void SetDeviceInfo()
        {
            // E.g. rover "R1", rod 2 and APC 0.1 give "R1; Stab 2.000 m; APC 0.100 m".
            m_csDeviceInfo = string.Format(cultInfo, "{0}; Stab {1:F3} m; APC {2:F3} m", CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name, CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.APC);
        }

        /// <summary> Ist- und Sollwerte, Abstand und Auf-/Abtrag zur gewählten Figur </summary>
        internal void UpdateValues()
        {
            // Actual values are the ground position, not the antenna position.
            Point3D clIst = m_clRover.Ground_Pos;
            lbl_IST_X.Text = string.Format(cultInfo, "X: {0:F3}", clIst.X);
            lbl_IST_Y.Text = string.Format(cultInfo, "Y: {0:F3}", clIst.Y);
            lbl_IST_Z.Text = string.Format(cultInfo, "Z: {0:F3}", clIst.Z);
            // With no figure selected only the target coordinates are cleared.
            if (m_eSelectedFigure == eFigureType.None)
            {
                lbl_SOLL_X.Text = lbl_SOLL_Y.Text = lbl_SOLL_Z.Text = string.Empty;
                return;
            }
            // Ref_Point can be null; then the target labels are left as they are, while distance
            // and height difference are still computed.
            Point3D clSoll = m_clRover.Ref_Point();
            if (clSoll != null)
            {
                lbl_SOLL_X.Text = string.Format(cultInfo, "X: {0:F3}", clSoll.X);
                lbl_SOLL_Y.Text = string.Format(cultInfo, "Y: {0:F3}", clSoll.Y);
                lbl_SOLL_Z.Text = string.Format(cultInfo, "Z: {0:F3}", clSoll.Z);
                // North is the Y difference and east the X difference, target minus actual, e.g.
                // target Y 105.250, actual Y 105.000 gives 0.250.
                lbl_Wert_Norden.Text = string.Format(cultInfo, "{0:F3}", clSoll.Y - clIst.Y);
                lbl_Wert_Osten.Text = string.Format(cultInfo, "{0:F3}", clSoll.X - clIst.X);
            }
            lbl_Wert_Abstand.Text = string.Format(cultInfo, "{0:F3}", m_clRover.DistanceToSelectedFigure());
            double dDeltaH = m_clRover.DeltaHeight();
            // NaN shows "-"; a positive difference is labelled Abtrag, zero or negative Auftrag,
            // always with the absolute value, e.g. -0.125 gives "Auftrag 0.125".
            lbl_Wert_Abtrag.Text = double.IsNaN(dDeltaH) ? "-" : string.Format(cultInfo, dDeltaH > 0 ? "Abtrag {0:F3}" : "Auftrag {0:F3}", Math.Abs(dDeltaH));
        }

        #endregion

        #region Bedienelemente

        /// <summary> Anweisung an den Benutzer über der CAD-Ansicht </summary>
        internal void SetAnweisung(string csText, Brush clFarbe)
        {
            lbl_Anweisung.Text = csText;
            lbl_Anweisung.Background = clFarbe;
            lbl_Anweisung.Visibility = Visibility.Visible;
        }

        internal void ClearAnweisung()
        {
            // Collapsed rather than Hidden, so the label takes no space while no instruction is
            // shown.
            lbl_Anweisung.Visibility = Visibility.Collapsed;
        }

        /// <summary> Verschieben der Ansicht mit der Hand ein oder aus </summary>
        internal void Command_Pan(bool bEin)
        {
            m_bPanActive = bEin;
            btn_Pan.SetIsSelected(bEin);
            // On starts the CAD user pan action; off cancels the running action.
            if (bEin) m_vdDokument.ActionUtility.getUserPan();
            else m_vdDokument.CommandAction.Cancel1();
        }

        private void btn_Pan_Click(object sender, RoutedEventArgs e)
        {
            Command_Pan(!m_bPanActive);
        }

        private void Hilfe_btn_on(object sender, EventArgs e)
        {
            btn_Hilfe.IsEnabled = true;
        }

        private void Hilfe_btn_off(object sender, EventArgs e)
        {
            btn_Hilfe.IsEnabled = false;
        }

        private void btn_Hilfe_Click(object sender, RoutedEventArgs e)
        {
            // The help topic follows the current measurement mode before the dialog is shown.
            m_Dlg_Geo_Hilfe.SetActualTheme(m_eMeasurementMode);
            m_Dlg_Geo_Hilfe.Show();
        }

        /// <summary> Messzeit: sofort (0) oder gemittelt über die Sekunden des Eintrags; der Zeitgeber läuft eine Sekunde länger </summary>
        private void ListBox_Messzeit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item's Tag holds seconds, read with the invariant culture, plus one, e.g. Tag 5
            // gives 6 s and Tag 0 gives 1 s; a selection that is not a ListBoxItem leaves the
            // interval unchanged.
            if (ListBox_Messzeit.SelectedItem is ListBoxItem clItem)
                m_Timer_Messung.Interval = TimeSpan.FromSeconds(Convert.ToDouble(clItem.Tag, cultInfo) + 1);
        }

        #endregion
    }
}
