/*
 * Hosts a settings screen whose frame switches between a version page, a receiver system check and
 * a receiver configuration page, and keeps a rover connection open while it is visible. When the
 * control becomes visible, a simulator setup shows only the version page; otherwise the system
 * check is shown and a COM or TCP connection is opened, giving rover mode on success and
 * simulation mode on failure. Page changes go through Navigate, which first saves receiver data
 * from the page being left and then drops the other pages and their handlers. A page that is not
 * ready to be left makes the click a pending target, which it later triggers through its Navigate
 * action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.Threading;

using BrilaZa.Configuration;

using obmeno.Receiver;
using obmeno.COM_TCP;
using obmeno.WPF.OBMENO_Button;

namespace BrilaZa
{
	public partial class BrilaZa_Start_Konfig : UserControl
	{
		#region "Events"

		public static EventHandler start_konfig_btn_zurück;
		public static EventHandler start_konfig_btn_ok;

		#endregion "Events"

		#region "Membervariablen"

		/// <summary>
		/// Page instances are static, so they are shared by every instance of this control;
		/// Navigate replaces or clears them on each page change.
		/// </summary>
		internal static BrilaZa_Config_Version m_clVersion;
		internal static obmeno.Receiver.UserControls.SystemCheck m_clSystemCheck;
		internal static obmeno.Receiver.UserControls.Konfig m_clEmpfänger;
		internal static BrilaZa_Config_Benutzer m_clBenutzer;

		internal bool m_bVerbindung = false;
		internal bool m_bIsKorrekturdatendienst = false;
		/// <summary>
		/// Re-entrancy guard for Connection_OnException, so a second connection error cannot open
		/// another dialog while the first is still being handled.
		/// </summary>
		internal bool m_bExeptionIsAlreadyOpen = false;

		/// <summary>
		/// One connection per control, handed to each receiver page; rover mode means it was opened
		/// by Verbindung_aufbauen.
		/// </summary>
		internal obmeno.COM_TCP.Connection m_clConnection = new obmeno.COM_TCP.Connection();

		internal BrilaZa_Tools m_Tools = new BrilaZa_Tools();

		/// <summary>
		/// Its own parent holds the shared receiver object and receiver data that the pages read
		/// and write.
		/// </summary>
		internal BrilaZa_Main m_clParentPage = null;

		#endregion "Membervariablen"

		#region "Member Attribute"

		private BrilaZa_Arbeiten.eWorkingMode m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Simulation;
		/// <summary>
		/// Pending page target, kept when the current page refuses to be left; None means nothing
		/// is pending.
		/// </summary>
		private eNavigate m_eNavigate = eNavigate.None;

		#endregion "Member Attribute"

		public BrilaZa_Start_Konfig(BrilaZa_Main _clParentPage)
		{
			InitializeComponent();

			this.m_clParentPage = _clParentPage;

			Translate();
		}

		#region UserControl

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
            // With real hardware, an unopened connection at load time is treated as a connection
            // error, which gives the user the retry dialog.
            if (!CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.IsSimulator)
			{
				if (!m_clConnection.IsOpen) Connection_OnException(this, new obmeno.COM_TCP.ConnectionEventArgs(eConnectionError.ConnectionFehler));
			}
		}

		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Becoming visible selects the working mode and first page; becoming hidden undoes the
			// subscription and the connection.
			if ((bool)e.NewValue)
			{
				if (CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.IsSimulator)
				{
					m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Simulation;
					Navigate(eNavigate.Version);
					this.btn_Konfig.IsEnabled = false;
					this.btn_SystemCheck.IsEnabled = false;
				}
				else
				{
					// The system check page is created before the connection is opened, with the
					// same connection object.
					Navigate(eNavigate.SystenCheck);
					this.btn_SystemCheck.IsEnabled = true;
					if (Verbindung_aufbauen())
					{
						m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Rover;
						m_clParentPage.m_clParentPage.clReceiver.OnReceiverDatenChange += Event_Receiver_OnReceiverDatenChange;
                        // With a correction data service the configuration button stays disabled
                        // until a receiver data change of a supported type enables it.
                        this.btn_Konfig.IsEnabled = !CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.corrDataService;
					}
					else
					{
						m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Simulation;
						this.btn_Konfig.IsEnabled = false;
					}
				}
				BrilaZa_Tools.StopSplash();
			}
			else
			{
				// Removing with a new delegate works because delegates compare equal by target and
				// method; removing a handler that was never added does nothing.
				this.m_clParentPage.m_clParentPage.clReceiver.OnReceiverDatenChange -= new EventHandler<obmeno.Receiver.Konfig.Konfig_Receiver_EventArgs.Receiver_Daten>(Event_Receiver_OnReceiverDatenChange);
				if (m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Rover) Verbindung_close();
			}
		}

		private void Event_Receiver_OnReceiverDatenChange(object sender, obmeno.Receiver.Konfig.Konfig_Receiver_EventArgs.Receiver_Daten e)
		{
			// True only for the types 1200, 1230 or 500: the negated pair is true when the type is
			// 1200 or 1230, and 500 is added by the or; for example 1230 enables the button and
			// any other type leaves it unchanged.
			if (!(e.Response.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.LEICA_GPS1200 && e.Response.Receivertyp != obmeno.Receiver.Konfig.eReceiverType.LEICA_GPS1230) || e.Response.Receivertyp == obmeno.Receiver.Konfig.eReceiverType.LEICA_GPS500)
			{
				// The receiver event may arrive off the UI thread, so the button is changed
				// through the dispatcher.
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Forms.MethodInvoker(() =>
				{
					this.btn_Konfig.IsEnabled = true;
				}));
			}
		}

        #endregion UserControl

        #region "Verbindung"

        private bool Verbindung_aufbauen()
        {
            // TCP mode passes the IP address and port, any other mode passes the COM port and baud
            // rate; the error handler is attached only when the open succeeds.
            if (m_clConnection.OpenConnection(
                CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnTcp,
                CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnTcp ? CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.ipAddress : CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.comPort,
                CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnTcp ? CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.ipPort : CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.baudrate,
                10000, 5000, true))
            {
                m_clConnection.OnException += new EventHandler<obmeno.COM_TCP.ConnectionEventArgs>(Connection_OnException);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void Verbindung_close()
        {
            // Detaching first means errors raised while closing do not reach
            // Connection_OnException.
            m_clConnection.OnException -= new EventHandler<obmeno.COM_TCP.ConnectionEventArgs>(Connection_OnException);
            m_clConnection.CloseConnection();
        }

        private void GNSS_OnException(object sender, obmeno.Receiver.GNSS.GNSS_EventArgs.GNSS_Ex e)
        {
            switch (e.Message)
            {
                case obmeno.Receiver.GNSS.eGNSS_EX.NoData:
                    break;

                case obmeno.Receiver.GNSS.eGNSS_EX.WrongSource:
                    break;

                case obmeno.Receiver.GNSS.eGNSS_EX.DataOld:
                    break;

                case obmeno.Receiver.GNSS.eGNSS_EX.WrongPosition:
                    break;
            }
        }

		private void Connection_OnException(object sender, obmeno.COM_TCP.ConnectionEventArgs e)
		{
			if (!m_bExeptionIsAlreadyOpen)
			{
				m_bExeptionIsAlreadyOpen = true;
				// For both known errors, the dialog result decides between a reconnect attempt in
				// rover mode and closing in simulation mode; other errors only set and reset the
				// guard.
				switch (e.Message)
				{
					case eConnectionError.NoData:
						if (BrilaZa_Tools.Verbindung_unterbrochen(aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo_Tools_MSG_NoPositionData", "Fehler"))))
						{
							m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Rover;
							Verbindung_close();
							// Closing removed the error handler and a successful reopen attaches
							// it again.
							Verbindung_aufbauen();
						}
						else
						{
							m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Simulation;
							Verbindung_close();
						}
						break;

					case eConnectionError.ConnectionFehler:
						if (BrilaZa_Tools.Verbindung_unterbrochen(aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("OBMENO-Geo-Tools_MSG_ConnectionProblem", "Fehler"))))
						{
							m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Rover;
							Verbindung_close();
							// Waits one second between closing and reopening after a connection
							// fault, blocking the calling thread meanwhile.
							Thread.Sleep(1000);
							Verbindung_aufbauen();
						}
						else
						{
							m_eWorkingMode = BrilaZa_Arbeiten.eWorkingMode.Simulation;
							Verbindung_close();
						}
						break;
				}
				m_bExeptionIsAlreadyOpen = false;
			}
		}

		#endregion "Verbindung"

		#region "Privat"

        #region Button-Click
        
        /// <summary>
        /// Back has no active-button check, unlike the other page buttons.
        /// </summary>
        private void btn_zurueck_click(object sender, RoutedEventArgs e)
		{
			if (CheckCanNavigate()) Navigate(eNavigate.Back); else m_eNavigate = eNavigate.Back;
		}

		private void btn_Version_Click(object sender, RoutedEventArgs e)
		{
			// Clicking the page already shown does nothing.
			if (this.btn_Version.GetIsActive()) return;
			if (CheckCanNavigate()) Navigate(eNavigate.Version); else m_eNavigate = eNavigate.Version;
		}

		private void btn_SystemCheck_Click(object sender, RoutedEventArgs e)
		{
			if (this.btn_SystemCheck.GetIsActive()) return;
			if (CheckCanNavigate()) Navigate(eNavigate.SystenCheck); else m_eNavigate = eNavigate.SystenCheck;
		}

		private void btn_Benutzer_Click(object sender, RoutedEventArgs e)
		{
			// The user page is created once and reused; showing it skips Navigate, so button
			// selection, saved receiver data and the other pages stay as they are.
			if (m_clBenutzer == null) m_clBenutzer = new BrilaZa_Config_Benutzer();
			frame_Auswahl.Navigate(m_clBenutzer);
		}

		private void btn_Konfig_Click(object sender, RoutedEventArgs e)
		{
			if (this.btn_Konfig.GetIsActive()) return;
			if (CheckCanNavigate()) Navigate(eNavigate.Konfig); else m_eNavigate = eNavigate.Konfig;
		}

        #endregion Button-Click

        #region Tools

        private void SetButtonStateAndSaveReceiverData(eNavigate _eNavigate)
		{
			// Must run before the selection is cleared, because SetReceiverData finds the page
			// being left from the selected button.
			if (m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Rover) SetReceiverData();
			// A Back target clears all four selections and selects none.
			if (_eNavigate != eNavigate.None)
			{
				this.btn_Version.SetIsSelected(false);
				this.btn_SystemCheck.SetIsSelected(false);
				this.btn_Konfig.SetIsSelected(false);
				this.btn_Benutzer.SetIsSelected(false);

				switch (_eNavigate)
				{
					case eNavigate.Konfig: this.btn_Konfig.SetIsSelected(); break;
					case eNavigate.SystenCheck: this.btn_SystemCheck.SetIsSelected(); break;
					case eNavigate.Version: this.btn_Version.SetIsSelected(); break;
				}
			}
		}

		private void SetReceiverData()
		{
			// The version and user pages hold no receiver data, so only the system check and
			// configuration pages are read.
			if (btn_Version.GetIsSelected())
			{
			}
			else if (btn_SystemCheck.GetIsSelected())
			{
				if (m_clSystemCheck != null)
				{
					// The system check page is told it is closing before its receiver data is
					// taken into the shared parent data.
					m_clSystemCheck.WantToClose();
					this.m_clParentPage.m_clParentPage.clReceiverData = m_clSystemCheck.GetReceiverData;
				}
			}
			else if (btn_Konfig.GetIsSelected())
			{
				if (m_clEmpfänger != null)
				{
					this.m_clParentPage.m_clParentPage.clReceiverData = m_clEmpfänger.GetReceiverData;
				}
			}
			else if (btn_Benutzer.GetIsSelected())
			{
				
			}
		}
		
        #endregion Tools

        #region Navigate

        private bool CheckCanNavigate()
		{
			// Navigate keeps at most one of the two receiver pages, so this asks the current page;
			// with neither, navigation is always allowed.
			if (m_clEmpfänger != null) return m_clEmpfänger.CanNavigate;
			else if (m_clSystemCheck != null) return m_clSystemCheck.CanNavigate;
			else return true;
		}

		private void Navigate(eNavigate _eNavigate)
		{
			// A pending Navigate action with no stored target ends here.
			if (_eNavigate == eNavigate.None) return;
			
			BrilaZa_Tools.StartSplash();
            
			SetButtonStateAndSaveReceiverData(_eNavigate);

            // The user configuration's UHF channel and protocol are written into the shared data
            // before a page is built from it.
            m_clParentPage.m_clParentPage.clReceiverData.ToSet_Data.UHF_Channel = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.UHF_Channel;
            m_clParentPage.m_clParentPage.clReceiverData.ToSet_Data.UHF_Protokol = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.UHF_Protocol;
			
			switch (_eNavigate)
			{
				case eNavigate.Konfig:
					m_clEmpfänger = new obmeno.Receiver.UserControls.Konfig(m_clConnection, m_clParentPage.m_clParentPage.clReceiver, m_clParentPage.m_clParentPage.clReceiverData, obmeno.Receiver.Konfig.ePositionMode.Rover, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.corrDataService, App.m_eAldenorLanguage);
					m_clEmpfänger.DoAktion += M_clEmpfänger_DoAktion;
					frame_Auswahl.Navigate(m_clEmpfänger);
					// Configuration and version stop the splash here; system check and Back leave
					// it running.
					BrilaZa_Tools.StopSplash();
					break;
				case eNavigate.SystenCheck:
					m_clSystemCheck = new obmeno.Receiver.UserControls.SystemCheck(m_clConnection, m_clParentPage.m_clParentPage.clReceiver, m_clParentPage.m_clParentPage.clReceiverData, 
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.corrDataService, App.m_eAldenorLanguage, 
                        obmeno.Receiver.Konfig.ePositionMode.Rover, null, CL_OBMENO_Pilot_Global.m_clUserConfig.Precision);
					m_clSystemCheck.DoAktion += M_clEmpfänger_DoAktion;
					frame_Auswahl.Navigate(m_clSystemCheck);
					break;
				case eNavigate.Version:
					m_clVersion = new BrilaZa_Config_Version();
					frame_Auswahl.Navigate(m_clVersion);
					BrilaZa_Tools.StopSplash();
					break;
				case eNavigate.Back:
					m_clParentPage.Navigate_Start();
					// Back closes the connection only when rover mode opened it.
					if (m_eWorkingMode == BrilaZa_Arbeiten.eWorkingMode.Rover) m_clConnection.CloseConnection();
					break;
			}

			// Drops every page except the new one and detaches its handler, so old pages no longer
			// call back and CheckCanNavigate asks only the current page.
			switch (_eNavigate)
			{
				case eNavigate.Konfig:
					if (m_clSystemCheck != null) m_clSystemCheck.DoAktion -= M_clEmpfänger_DoAktion;
					m_clSystemCheck = null;

					m_clVersion = null;
					break;
				case eNavigate.SystenCheck:
					if (m_clEmpfänger != null) m_clEmpfänger.DoAktion -= M_clEmpfänger_DoAktion;
					m_clEmpfänger = null;

					m_clVersion = null;
					break;
				case eNavigate.Version:
					if (m_clEmpfänger != null) m_clEmpfänger.DoAktion -= M_clEmpfänger_DoAktion;
					m_clEmpfänger = null;

					if (m_clSystemCheck != null) m_clSystemCheck.DoAktion -= M_clEmpfänger_DoAktion;
					m_clSystemCheck = null;

					break;
				case eNavigate.Back:
					if (m_clEmpfänger != null) m_clEmpfänger.DoAktion -= M_clEmpfänger_DoAktion;
					m_clEmpfänger = null;

					if (m_clSystemCheck != null) m_clSystemCheck.DoAktion -= M_clEmpfänger_DoAktion;
					m_clSystemCheck = null;

					m_clVersion = null;
					break;
			}
			m_eNavigate = eNavigate.None;
		}

		/// <summary>
		/// Shared by the configuration and system check pages; actions without a case body are
		/// ignored.
		/// </summary>
		private void M_clEmpfänger_DoAktion(object sender, obmeno.Receiver.UserControls.Aktion e)
		{
			switch (e.DoAktion)
			{
				case obmeno.Receiver.UserControls.Aktion.eAktion.StartSplash:
					BrilaZa_Tools.StartSplash();
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.StopSplash:
					BrilaZa_Tools.StopSplash();
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.Navigate:
					// A page that refused to be left earlier reports here that it is ready, and
					// the stored target is followed.
					Navigate(m_eNavigate);
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.BigSplashMessage:
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.NextPage:
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.CloseConnection:
					break;
				case obmeno.Receiver.UserControls.Aktion.eAktion.SetCorrDataServiceUseage:
                    // Takes the UHF settings from the configuration page, saves the user
                    // configuration and also writes the rover settings to Rover.xml in the rover
                    // path.
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.UHF_Channel = m_clEmpfänger.UHF_Channel;
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.UHF_Protocol = m_clEmpfänger.UHF_Protocol;
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Save();
					obmeno.Util.Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Path, "Rover.xml"), CL_OBMENO_Pilot_Global.m_clUserConfig.Rover);
					break;
			}
		}

        #endregion Navigate

        #endregion "Privat"

        #region "Translate"

        private void EventTranslate(object sender, EventArgs e)
		{
			Translate();
		}

		private void Translate()
		{
			// The current button text is passed as the fallback, so a missing key keeps the text
			// as it is.
			btn_SystemCheck.Content = App.Translate("FRM_Konfig_BUT_Fehlersuche", btn_SystemCheck.Content.ToString());
			btn_Konfig.Content = App.Translate("FRM_Konfig_BUT_Empfaengereinstellungen", btn_Konfig.Content.ToString());
			btn_Benutzer.Content = App.Translate("FRM_Konfig_BUT_Benutzerkonfiguration", btn_Benutzer.Content.ToString());
			btn_Version.Content = App.Translate("FRM_Konfig_BUT_Version", btn_Version.Content.ToString());
		}

		#endregion "Translate"

		/// <summary>
		/// Targets for Navigate; None stands for no pending target.
		/// </summary>
		private enum eNavigate
		{
			None,
			SystenCheck,
			Konfig,
			Version,
			Back
		}
	}
}
