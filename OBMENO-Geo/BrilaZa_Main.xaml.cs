using System;
using System.Reflection;
using System.Windows;
using obmeno.Receiver.Konfig;
using obmeno.LizenzServer.Model;
using OBMENOLizenz;
using aldenor.Tools;
using BrilaZa.Configuration;

namespace BrilaZa
{
    /// <summary>
    /// Hauptfenster von OBMENO-Geo: zeigt die Startseite, die Einstellungen und die Arbeitsseite
    /// </summary>
    public partial class BrilaZa_Main : Window
    {
        /// <summary> Zugriffsstufe: 0 Benutzer, 1 Experte, 2 Admin </summary>
        public static int Benutzer { get; set; } = 0;
        public static EventHandler Benutzerwechsel;
        public static EventHandler TranslateEvent;

        /// <summary> Der GNSS-Empfänger und seine Daten </summary>
        internal CL_Receiver clReceiver { get; set; }
        internal CL_Receiver_Data clReceiverData { get; set; }

        /// <summary> Seiten erreichen den Empfänger über ihr Hauptfenster </summary>
        internal BrilaZa_Main m_clParentPage => this;

        private BrilaZa_Start m_clStart;
        private BrilaZa_Start_Konfig m_clKonfig;

        public BrilaZa_Main()
        {
            InitializeComponent();

            // The correction data source is read from the configuration once, when the window is
            // created. A later change in the configuration does not reach this receiver.
            clReceiver = new CL_Receiver(ePositionMode.Rover, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.corrDataService ? eKorrekturdaten.Empfangsteil : eKorrekturdaten.Extern);
            clReceiverData = CL_Receiver_Data.nullReceiver_Daten;

            lbl_Flag.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode;
            // Static events keep a reference to this window as long as the handlers stay attached.
            BrilaZa_Start.start_btn_ok_click_arbeiten += Navigate_Arbeiten;
            BrilaZa_Config_Benutzer.Login += Benutzer_Login;

            // Start and settings pages are created once and reused, while the work page is new on
            // each start.
            m_clStart = new BrilaZa_Start(this);
            m_clKonfig = new BrilaZa_Start_Konfig(this);
            Navigate_Start();
        }

        internal void Navigate_Start()
        {
            frame_Main.Navigate(m_clStart);
        }

        internal void Navigate_Konfig()
        {
            frame_Main.Navigate(m_clKonfig);
        }

        /// <summary> Start der Arbeit mit Baustelle, Gewerk, Rover und Stab der Benutzerkonfiguration; die Seite lädt das Gewerk, wenn sie gezeigt wird </summary>
        private void Navigate_Arbeiten(object sender, EventArgs e)
        {
            // Cleared before the new work page is created.
            BrilaZa_Start.m_bReload = false;
            frame_Main.Navigate(new BrilaZa_Arbeiten(this));
        }

        /// <summary> Anmeldung mit Zugriffsstufe; danach erfahren alle Seiten den Benutzerwechsel </summary>
        private void Benutzer_Login(object sender, EventArgs e)
        {
            if (new BrilaZa_Dialog_Login().ShowDialog() == true)
                Benutzerwechsel?.Invoke(this, EventArgs.Empty);
        }

        internal void HideFlag() { lbl_Flag.Visibility = Visibility.Hidden; }

        internal void ShowFlag() { lbl_Flag.Visibility = Visibility.Visible; }

        internal void WindowMini(object sender, EventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary> Wiederhergestellt: die Arbeitsseite zeigt ihren Editor wieder, den sie beim Minimieren verborgen hat </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Acts only on a restore, only when the work page is shown, and only when that page
            // set m_bMini while minimising.
            if (WindowState == WindowState.Minimized || !(frame_Main.Content is BrilaZa_Arbeiten clArbeiten) || !clArbeiten.m_bMini) return;
            clArbeiten.m_bMini = false;
            if (clArbeiten.m_clEditor != null) clArbeiten.m_clEditor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Prüft die Lizenz (Lizenzserver oder lokal). Ohne gültige Lizenz wird das gemeldet und OBMENO-Geo beendet.
        /// </summary>
        internal static void CheckLizenz(object sender, EventArgs e)
        {
            // The licence timer is stopped on every check, passed or failed; it is not started
            // again here.
            BrilaZa_Start.m_TimerLizenz.Stop();
            Version clVersion = Assembly.GetEntryAssembly().GetName().Version;

            // Either the licence server or the local licence decides; the result is kept in
            // BrilaZa_Start.m_LizenzChecked.
            if (CL_OBMENO_Pilot_Global.m_clUserConfig.LizenzServer)
                BrilaZa_Start.m_LizenzChecked = LizenzServer_Model.Instance.Check_Lizenz(eProgram.BrilaZa, clVersion, CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage, eParentAssembly.BrilaZa);
            else
                BrilaZa_Start.m_LizenzChecked = Lizenz.WelcheLizenz(LizenzProdukte.BrilaZa, clVersion.ToString()) == LizenzStatus.Ok;

            if (!BrilaZa_Start.m_LizenzChecked)
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_invalidLicense", "Ungültige Lizenz. | |Bitte setzen Sie sich mit OBMENO in Verbindung.")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    md.ShowDialog();
                }
                // The program is shut down only after the message box is closed.
                Application.Current.Shutdown();
            }
        }
    }
}
