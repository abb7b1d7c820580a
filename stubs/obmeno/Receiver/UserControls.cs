// Stand-in for the maker's GNSS receiver library (obmeno.Receiver.UserControls): the receiver's own pages, plain.
// Konfig (receiver settings) edits the UHF channel and protocol of the correction data and hands them to the program
// (SetCorrDataServiceUseage); nothing is written to the device. SystemCheck (fault finding) shows the connection
// state, the receiver data and the required precision.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using aldenor.Language;
using obmeno.COM_TCP;
using obmeno.Receiver.GNSS;
using obmeno.Receiver.Konfig;

namespace obmeno.Receiver.UserControls
{
    /// <summary> Anforderung einer Empfängerseite an das Programm </summary>
    public class Aktion : EventArgs
    {
        public enum eAktion { StartSplash, StopSplash, Navigate, BigSplashMessage, NextPage, CloseConnection, SetCorrDataServiceUseage }

        public eAktion DoAktion { get; }

        public Aktion(eAktion eDoAktion)
        {
            DoAktion = eDoAktion;
        }
    }

    /// <summary> Gemeinsamer Teil der Empfängerseiten: Verbindung und Empfängerdaten in einigen Zeilen </summary>
    public abstract class CL_ReceiverSeite : UserControl
    {
        #region ==========Members==========

        /// <summary> Anforderungen der Seite an das Programm </summary>
        public event EventHandler<Aktion> DoAktion;

        protected readonly bool m_bDeutsch;
        protected readonly StackPanel m_clZeilen = new StackPanel { Margin = new Thickness(20) };

        private readonly Connection m_clConnection;
        private readonly TextBlock m_lblVerbindung;

        #endregion

        #region ==========Properties==========

        /// <summary> Die Empfängerdaten mit den auf der Seite gesetzten Werten </summary>
        public CL_Receiver_Data GetReceiverData { get; }

        /// <summary> Die Seite hat nichts Offenes und kann verlassen werden </summary>
        public bool CanNavigate => true;

        #endregion

        #region ==========Initialization==========

        protected CL_ReceiverSeite(string csTitel, Connection clConnection, CL_Receiver_Data clReceiverData, ePositionMode ePositionMode, bool bCorrDataService, eAldenorLanguage eSprache)
        {
            m_bDeutsch = eSprache == eAldenorLanguage.DE;
            m_clConnection = clConnection;
            GetReceiverData = clReceiverData;

            Zeile(csTitel).FontSize = 24;
            m_lblVerbindung = Zeile(string.Empty);
            Zeile((m_bDeutsch ? "Empfänger: " : "Receiver: ") + clReceiverData.Receivertyp);
            Zeile((m_bDeutsch ? "Positionsmodus: " : "Position mode: ") + ePositionMode);
            Zeile((m_bDeutsch ? "Korrekturdaten: " : "Correction data: ") + (bCorrDataService ? eKorrekturdaten.Empfangsteil : eKorrekturdaten.Extern));
            this.Content = m_clZeilen;
            this.Loaded += (s, e) => VerbindungAnzeigen();
        }

        #endregion

        #region ==========Functions==========

        protected TextBlock Zeile(string csText)
        {
            TextBlock lblZeile = new TextBlock { Text = csText, FontSize = 18, Margin = new Thickness(0, 4, 0, 4) };
            m_clZeilen.Children.Add(lblZeile);
            return lblZeile;
        }

        protected void VerbindungAnzeigen()
        {
            m_lblVerbindung.Text = (m_bDeutsch ? "Verbindung: " : "Connection: ") + (m_clConnection.IsOpen ? (m_bDeutsch ? "offen" : "open") : (m_bDeutsch ? "geschlossen" : "closed"));
        }

        protected void Anfordern(Aktion.eAktion eAktion)
        {
            DoAktion?.Invoke(this, new Aktion(eAktion));
        }

        #endregion
    }

    /// <summary> Empfängereinstellungen: Funkkanal und Funkprotokoll der Korrekturdaten </summary>
    public class Konfig : CL_ReceiverSeite
    {
        private readonly TextBox m_txtKanal;
        private readonly TextBox m_txtProtokoll;

        public int UHF_Channel { get; private set; }
        public string UHF_Protocol { get; private set; }

        public Konfig(Connection clConnection, CL_Receiver clReceiver, CL_Receiver_Data clReceiverData, ePositionMode ePositionMode, bool bCorrDataService, eAldenorLanguage eSprache)
            : base(eSprache == eAldenorLanguage.DE ? "Empfängereinstellungen" : "Receiver settings", clConnection, clReceiverData, ePositionMode, bCorrDataService, eSprache)
        {
            UHF_Channel = clReceiverData.ToSet_Data.UHF_Channel;
            UHF_Protocol = clReceiverData.ToSet_Data.UHF_Protokol;

            Zeile(m_bDeutsch ? "UHF-Kanal" : "UHF channel");
            m_txtKanal = new TextBox { Text = UHF_Channel.ToString(), FontSize = 18, Width = 200, HorizontalAlignment = HorizontalAlignment.Left };
            m_clZeilen.Children.Add(m_txtKanal);
            Zeile(m_bDeutsch ? "UHF-Protokoll" : "UHF protocol");
            m_txtProtokoll = new TextBox { Text = UHF_Protocol, FontSize = 18, Width = 200, HorizontalAlignment = HorizontalAlignment.Left };
            m_clZeilen.Children.Add(m_txtProtokoll);

            Button btnÜbernehmen = new Button { Content = m_bDeutsch ? "Übernehmen" : "Apply", FontSize = 18, Width = 200, Margin = new Thickness(0, 12, 0, 0), HorizontalAlignment = HorizontalAlignment.Left };
            btnÜbernehmen.Click += btn_Übernehmen_Click;
            m_clZeilen.Children.Add(btnÜbernehmen);
        }

        /// <summary> Übernimmt Kanal und Protokoll in die Empfängerdaten und meldet sie dem Programm zum Speichern </summary>
        private void btn_Übernehmen_Click(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(m_txtKanal.Text, out int nKanal)) return;
            UHF_Channel = nKanal;
            UHF_Protocol = m_txtProtokoll.Text.Trim();
            GetReceiverData.ToSet_Data.UHF_Channel = UHF_Channel;
            GetReceiverData.ToSet_Data.UHF_Protokol = UHF_Protocol;
            Anfordern(Aktion.eAktion.SetCorrDataServiceUseage);
        }
    }

    /// <summary> Fehlersuche: Verbindungszustand (jede Sekunde neu), Empfängerdaten und geforderte Genauigkeit </summary>
    public class SystemCheck : CL_ReceiverSeite
    {
        private readonly DispatcherTimer m_clTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        /// <param name="GNSS_OnException"> Meldungen zu den Positionsdaten; die Stand-in-Seite prüft keine Positionen </param>
        /// <param name="dPrecision"> geforderte Genauigkeit der Position in m </param>
        public SystemCheck(Connection clConnection, CL_Receiver clReceiver, CL_Receiver_Data clReceiverData, bool bCorrDataService, eAldenorLanguage eSprache,
            ePositionMode ePositionMode, EventHandler<GNSS_EventArgs.GNSS_Ex> GNSS_OnException, double dPrecision)
            : base(eSprache == eAldenorLanguage.DE ? "Fehlersuche" : "System check", clConnection, clReceiverData, ePositionMode, bCorrDataService, eSprache)
        {
            Zeile((m_bDeutsch ? "Geforderte Genauigkeit: " : "Required precision: ") + dPrecision.ToString("F3") + " m");
            m_clTimer.Tick += (s, e) => VerbindungAnzeigen();
            this.Loaded += (s, e) => { m_clTimer.Start(); Anfordern(Aktion.eAktion.StopSplash); };
        }

        /// <summary> Die Seite wird verlassen: Prüfung beenden </summary>
        public void WantToClose()
        {
            m_clTimer.Stop();
        }
    }
}
