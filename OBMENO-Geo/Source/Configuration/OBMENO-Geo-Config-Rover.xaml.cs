/*
 * Edits one rover's settings in a user control, working on the shared temporary rover object
 * `m_clTmpRover` in the global holder. When the control becomes visible, it either loads an
 * existing rover from its Rover.xml under the rover default path or resets the fields for a new
 * rover. It then fills the connection, port, baud rate and correction-data boxes from that object.
 * Selection handlers and on-screen keyboard dialogs keep the chosen values in private fields. The
 * create and change events raised by `BrilaZa_Start` copy those fields back into the rover and
 * serialize it to Rover.xml, and those events are subscribed only while the control is visible.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using System.Globalization;
using DialogResult = System.Windows.Forms.DialogResult;
using System.Windows.Media;

namespace BrilaZa.Source.Configuration
{
	/// <summary>
	///  Interaction logic for OBMENO-Geo-Config-Rover.xaml
	/// </summary>

	public partial class BrilaZa_Config_Rover : UserControl
	{
		#region Constructor

		public BrilaZa_Config_Rover()
		{
			// `Translate` reads the labels' initial content, so it must run after
			// `InitializeComponent` has created them.
			InitializeComponent();
			Translate();
		}
		#endregion Constructor

		#region Variablen

		private SerialPort _SerialPort = new SerialPort();
		/// <summary>
		/// Copied from the global new-rover flag each time the control becomes visible: true means
		/// a rover is being created, false means an existing one is being edited.
		/// </summary>
		private bool _bNeu = false;
		/// <summary>
		/// Set only when the Simulator entry (`ConnectionMode.None`) is chosen, and written to the
		/// rover's `IsSimulator` on save.
		/// </summary>
		private bool _Simulator = false;

		/// <summary>
		/// Holds the `Tag` of the selected serial port item, which is the device's `Port` value as
		/// text. It stays as it was until a port item is selected.
		/// </summary>
		private string _csSerialPortName = string.Empty;

		/// <summary>
		/// Baud rate stored when a serial connection is saved; replaced from the selected baud rate
		/// item's `Tag`.
		/// </summary>
		private int _inBaudRate = 115200;
      
		/// <summary>
		/// Invariant culture and `NumberStyles.Any` are used both to parse and to format the APC
		/// value, so the decimal separator is a point whatever the system locale.
		/// </summary>
		internal CultureInfo clutInfo = CultureInfo.InvariantCulture;
		internal System.Globalization.NumberStyles NumForm = System.Globalization.NumberStyles.Any;
		private double _APC = 0;
		/// <summary>
		/// Mode chosen in the connection box; it decides which `Cl_Connection` constructor
		/// arguments `Rover_ändern` uses.
		/// </summary>
		private Cl_Connection.ConnectionMode _ConnectionTyp = Cl_Connection.ConnectionMode.ConnSerial;
		/// <summary>
		/// Port used for TCP. It is prefilled into the port keyboard and replaced only by input
		/// that parses as an int.
		/// </summary>
		private int _IPPort = 2011;
		/// <summary>
		/// Correction-data flag, derived from the index of `cbo_Korrekturdaten` at save time.
		/// </summary>
		private bool _KorrekturdatenPad = false;
		#endregion Variablen

		#region Methoden

		///----------------------------------------------------------------------
		/// <summary>
		///  LoadConnection 
		///  Nach COM-Ports suchen, und in die Combobox eintragen
		///  Verbindungsart in die Liste eintragen
		/// </summary>
		/// -------------------------------------------------------------------------
		private void LoadConnection()
		{
			// Rebuilds the connection list from every `ConnectionMode` value except `ConnFile`.
			// The mode is kept in `Tag`, and the entry matching the rover's stored mode is
			// preselected.
			cob_Verbindung.Items.Clear();
			foreach (Cl_Connection.ConnectionMode _inMod in Enum.GetValues(typeof(Cl_Connection.ConnectionMode)))
			{
				ComboBoxItem cbitem = new ComboBoxItem();
				if(_inMod != Cl_Connection.ConnectionMode.ConnFile)
				{
					cbitem.Tag = _inMod;
					// The display text drops the "Conn" prefix, so `ConnTcp` shows as "Tcp" and
					// `ConnSerial` as "Serial", while `None` is shown as "Simulator".
					if(_inMod != Cl_Connection.ConnectionMode.None)
						cbitem.Content = _inMod.ToString().Replace("Conn", string.Empty);
					else
						cbitem.Content = "Simulator";
					if(CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.connMode == _inMod)
						cbitem.IsSelected = true;
					cob_Verbindung.Items.Add(cbitem);
				}
			}

			cob_Serialport.Items.Clear();
			
			// The port list comes from the device list. `Content` shows `Port_Name`, while `Tag`
			// keeps `Port`, which `cob_Serialport_SelectionChanged` copies into
			// `_csSerialPortName`.
			foreach (BrilaZa_Tools.BTDevice _device in BrilaZa_Tools.Bluetooth.GetBTDeviceList())
			{
				ComboBoxItem cbitem = new ComboBoxItem();
				cbitem.Content = _device.Port_Name;
				cbitem.Tag = _device.Port;             
			   
				if (CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.comPort == _device.Port)
					cbitem.IsSelected = true;
				cob_Serialport.Items.Add(cbitem);
			}
			// Baudrate auswählen
			foreach (ComboBoxItem cbitem in cob_BaudRate.Items)
			{
				// Baud rate items are matched by their displayed text, so a stored 115200 selects
				// the item whose content is "115200 bps". If no item matches, the selection is
				// left as it was.
				if (cbitem.Content.ToString() == CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.baudrate.ToString() + " bps")
					cbitem.IsSelected = true;
			}

			// Korrekturdienst auswählen.
			if (CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.corrDataService)
				cbo_Korrekturdaten.SelectedIndex = 1;
			else
				cbo_Korrekturdaten.SelectedIndex = 0;

			// IP Adresse tragen.
			if(CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnTcp)
			{
				// Address and port are filled only for a TCP rover. `_IPPort` is synced too, so a
				// later save without editing keeps the stored port.
				txt_IPAdresse.Content = CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.ipAddress;
				txt_IPPort.Content = CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.ipPort;
				_IPPort = CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.ipPort;
			}
		}		

		///----------------------------------------------------------------------
		/// <summary>
		///  txt_Name_Click
		///   öffnet Dialog  zum eingeben des Namen
		/// </summary>
		///  -------------------------------------------------------------------------
		private void txt_Name_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.TextBox txtBox = new System.Windows.Forms.TextBox();

			txtBox.Text = txt_Name.Content.ToString();
			// The alphanumeric keyboard edits a WinForms TextBox prefilled with the current name;
			// its result is read back from that box.
			using (OBMENOTastatur.TastaturAlpha dlg = new OBMENOTastatur.TastaturAlpha(txtBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
			{
				dlg.ShowDialog();

				if (dlg.DialogResult == DialogResult.OK)
				{
					if (!string.IsNullOrWhiteSpace(txtBox.Text))
					{
						// The folder is the rover default path plus the trimmed name; an existing
						// folder means the name is already taken.
						string folder = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, txtBox.Text.Trim());

						if (!(Directory.Exists(folder)))
						{
							this.txt_Name.Content = txtBox.Text.Trim();
						}
						else
						{
							using (OBMENOMessageBoxen.ObmenoMessageBox dlgMB = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning,
													   												OBMENOMessageBoxen.ButLayout.Ok,
																									string.Format(aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")),
																									              App.Translate("Glossar_Rover", "Rover")),
																									new System.Drawing.Point(0, 0),
																									new System.Drawing.Size(720, 560),
																									CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
							{
								dlgMB.ShowDialog();
								// After the warning, the rejected name is put into the field and
								// the dialog reopens through a recursive call, prefilled with it.
								// If the nested call leaves the field equal to the rejected text,
								// the field is cleared so the taken name is not kept.
								this.txt_Name.Content = txtBox.Text;
								txt_Name_Click(this, e);
								if (this.txt_Name.Content.ToString() == txtBox.Text) this.txt_Name.Content = string.Empty;
							}
						}
					}
				}
				else
				{
					// Cancelling the keyboard empties the name.
					this.txt_Name.Content = string.Empty;
				}
			}
		}

		///----------------------------------------------------------------------
		/// <summary>
		///  txt_APC_Click 
		///   öffnet Dialog  zum eingeben der APC
		/// </summary>
		///  -------------------------------------------------------------------------
		private void txt_APC_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.TextBox txtBox = new System.Windows.Forms.TextBox();
			// The " m" unit suffix is stripped so that only the number reaches the numeric
			// keyboard.
			txtBox.Text = txt_APC.Content.ToString().Replace(" m", string.Empty);

			using (OBMENOTastatur.TastaturNum dlg = new OBMENOTastatur.TastaturNum(txtBox))
			{
				dlg.ShowDialog();

				if (dlg.DialogResult == DialogResult.OK)
				{
					if (!string.IsNullOrWhiteSpace(txtBox.Text))
					{

						// If parsing fails, `_APC` keeps its previous value and is shown again.
						// For input "1.5" the field shows "1.500 m".
						if (double.TryParse(txtBox.Text, NumForm, clutInfo, out double dAPC)) _APC = dAPC;
						txt_APC.Content = string.Format(clutInfo, "{0:F3} m", _APC);
					}
					else
					{
						// Blank input empties the display but leaves `_APC` as it was.
						txt_APC.Content = string.Empty;
					}
				}
			}

		}

		///----------------------------------------------------------------------
		/// <summary>
		///  cob_Verbindung_SelectionChanged 
		///  Verbindung geändert
		/// </summary>
		///  -------------------------------------------------------------------------
		private void cob_Verbindung_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Reset first so that leaving the Simulator entry clears the flag; only the `None`
			// case sets it again.
			_Simulator = false;

			ComboBoxItem _cbi = new ComboBoxItem();

			_cbi = (sender as ComboBox).SelectedItem as ComboBoxItem;

			if (_cbi != null)
			{
				_ConnectionTyp = (Cl_Connection.ConnectionMode)_cbi.Tag;
				// Shows only the rows the mode needs. Serial shows Com (120) plus the correction
				// row (60), TCP shows IP (120) plus the correction row, and the Simulator entry
				// collapses all three.
				switch (_ConnectionTyp)
				{
					case Cl_Connection.ConnectionMode.ConnSerial:
						Com.Height = new GridLength(120);
						IP.Height = new GridLength(0);
						Korrekutdatendienst.Height = new GridLength(60);
						break;
					case Cl_Connection.ConnectionMode.ConnTcp:
						Com.Height = new GridLength(0);
						IP.Height = new GridLength(120);
						Korrekutdatendienst.Height = new GridLength(60);
						break;
					case Cl_Connection.ConnectionMode.None:
						Com.Height = new GridLength(0);
						IP.Height = new GridLength(0);
						Korrekutdatendienst.Height = new GridLength(0);
						_Simulator = true;
						break;
				}
			}
		}

		///----------------------------------------------------------------------
		/// <summary>
		///  cob_Serialport_SelectionChanged
		///  Bestimmt den ausgewählten COM-Port
		/// </summary>
		///  -------------------------------------------------------------------------
		private void cob_Serialport_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBoxItem _cbi = new ComboBoxItem();
			_cbi = (sender as ComboBox).SelectedItem as ComboBoxItem;
			if (_cbi != null)
			{
				// The `Tag` holds the device `Port` set in `LoadConnection`.
				_csSerialPortName = _cbi.Tag.ToString();
			}
		}

		///----------------------------------------------------------------------
		/// <summary>
		///  cob_Baudrate_SelectionChanged
		///  Bestimmt die ausgewählte Baurate      
		/// </summary>
		///  -------------------------------------------------------------------------
		private void cob_Baudrate_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBoxItem _cbi = new ComboBoxItem();
			_cbi = (sender as ComboBox).SelectedItem as ComboBoxItem;
			if (_cbi != null)
			{
				// Reads the item's `Tag`, not its "bps" display text.
				_inBaudRate = Convert.ToInt32(_cbi.Tag);
			}
		}

		///----------------------------------------------------------------------
		/// <summary>
		///  txt_IPAdresse_Click
		///   öffnet Dialog  zum eingeben der IP-Adresse
		/// </summary>
		///  -------------------------------------------------------------------------
		private void txt_IPAdresse_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.TextBox txtBox = new System.Windows.Forms.TextBox();

			txtBox.Text = txt_IPAdresse.Content.ToString();
			using (OBMENOTastatur.TastaturNum dlg = new OBMENOTastatur.TastaturNum(txtBox, false))
			{
				dlg.ShowDialog();

				if (dlg.DialogResult == DialogResult.OK)
				{
					// Cancel or blank input leaves the address unchanged.
					if (!string.IsNullOrWhiteSpace(txtBox.Text))
					{
						txt_IPAdresse.Content = txtBox.Text;
					}
				}
			}
		}

		///----------------------------------------------------------------------
		/// <summary>
		///  txt_IPPort_Click 
		///   öffnet Dialog  zum eingeben des IP-Ports
		/// </summary>
		///  -------------------------------------------------------------------------
		private void txt_IPPort_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.TextBox txtBox = new System.Windows.Forms.TextBox();
			txtBox.Text = _IPPort.ToString ();
			using (OBMENOTastatur.TastaturNum dlg = new OBMENOTastatur.TastaturNum(txtBox))
			{
				dlg.ShowDialog();

				if (dlg.DialogResult == DialogResult.OK)
				{
					// Only input that parses as an int is accepted. For example, "2101" stores
					// 2101 in `_IPPort` and shows the text as typed.
					if (!string.IsNullOrWhiteSpace(txtBox.Text) && int.TryParse(txtBox.Text, out int inPort))
					{
						_IPPort = inPort;
						txt_IPPort.Content = txtBox.Text;
					}
				}
			}
		}


      ///----------------------------------------------------------------------
		/// <summary> Usercontrol_SichtbarkeitGeändert 
		/// Tabelle mit aktuellen Daten füllen
      /// </summary>
		///  -------------------------------------------------------------------------

		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The handlers are always removed first, so repeated visibility changes never
			// subscribe them twice. They are added back only when the control becomes visible, so
			// a hidden control ignores create and change events.
			BrilaZa_Start.Rover_anlegen -= Rover_Neu;
			BrilaZa_Start.Rover_ändern -= Rover_ändern;
			if(!(bool)e.NewValue)
				return;
			BrilaZa_Start.Rover_anlegen += Rover_Neu;
			BrilaZa_Start.Rover_ändern += Rover_ändern;
			
			_bNeu = CL_OBMENO_Pilot_Global.m_bNeu;
			// wir sind im bearbeiten 
			if(!_bNeu)
			{
				// `Read_Rover_XML` replaces the global temporary rover, so the fields below are
				// filled from the file's contents. If reading fails, the previous object is used
				// instead.
				Read_Rover_XML(System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpRover.Name));
				// Name and APC are locked while editing; APC may be re-enabled further down.
				txt_Name.IsEnabled = false;
				txt_APC.IsEnabled = false;
				
				txt_Name.Content = CL_OBMENO_Pilot_Global.m_clTmpRover.Name;
				txt_APC.Content = string.Format(clutInfo, "{0:f3} m", CL_OBMENO_Pilot_Global.m_clTmpRover.APC);
				_APC = CL_OBMENO_Pilot_Global.m_clTmpRover.APC;
            
				_Simulator = false;
				LoadConnection();
				if (CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.corrDataService)
					cbo_Korrekturdaten.SelectedIndex = 1;
				else
					cbo_Korrekturdaten.SelectedIndex = 0;
			}
			else
			{
				// For a new rover the lists are still built from the current temporary rover; the
				// fields are then reset to defaults.
				LoadConnection();
				txt_Name.IsEnabled = true;
				txt_APC.IsEnabled = true;
				
				txt_Name.Content = string.Empty;
				txt_APC.Content = string.Empty;
				_APC = 0;
				txt_IPAdresse.Content = string.Empty;
				txt_IPPort.Content = string.Empty;
				cbo_Korrekturdaten.SelectedIndex = 0;

				foreach (ComboBoxItem cbitem in cob_BaudRate.Items)
				{
					// The default baud rate from the user config is matched against the item tags,
					// not the display text.
					if (cbitem.Tag.ToString() == CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultBaudRate.ToString())
					{
						cbitem.IsSelected = true;
					}
				}

				// Index 0 is the first listed mode. No serial port is preselected, so
				// `_csSerialPortName` keeps its previous value until a port is chosen.
				cob_Verbindung.SelectedIndex = 0;
				cob_Serialport.SelectedIndex = -1;
			}
			// nach Lizenzstufe freigeben 
			txt_APC.Content = string.Format(clutInfo, "{0:f3} m", _APC);

			// APC stays editable for a new rover, or when `BrilaZa_Main.Benutzer` is 2.
			if (BrilaZa_Main.Benutzer == 2 || _bNeu)
			{
				txt_APC.IsEnabled = true;
			}
		}

		//-------------------------------------------
		/// <summary>
		/// Rover anlegen
		/// </summary>
		//-------------------------------------------
		private void Rover_Neu (object sender, System.EventArgs e)
		{
			// Path, creation time, name and APC are set on the temporary rover before
			// `Rover_ändern` adds the connection and writes Rover.xml.
			CL_OBMENO_Pilot_Global.m_clTmpRover.Path = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, txt_Name.Content.ToString());
			Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clTmpRover.Path); //  Verzeichnis muss schon hier angelegt werden       
			CL_OBMENO_Pilot_Global.m_clTmpRover.Created = DateTime.Now;
			CL_OBMENO_Pilot_Global.m_clTmpRover.Name = txt_Name.Content.ToString().Trim();
			CL_OBMENO_Pilot_Global.m_clTmpRover.APC = _APC;

			Rover_ändern(sender, e);
		}

		/// <summary>
		/// Rover ändern
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Rover_ändern(object sender, System.EventArgs e)
		{
			// Index 0 means no correction service and 1 means enabled; any other index keeps the
			// previous flag.
			switch (cbo_Korrekturdaten.SelectedIndex)
			{
				case 0:
					_KorrekturdatenPad = false;
					break;
				case 1:
					_KorrekturdatenPad = true;
					break;
			}
			CL_OBMENO_Pilot_Global.m_clTmpRover.IsSimulator = _Simulator;

			// Serial uses the selected port name and baud rate, and TCP uses the displayed address
			// and `_IPPort`. Any other mode, such as the Simulator entry, gets an empty target and
			// 0 through the three-argument constructor.
			switch (_ConnectionTyp)
			{
				case Cl_Connection.ConnectionMode.ConnSerial:
					CL_OBMENO_Pilot_Global.m_clTmpRover.Connection = new Cl_Connection(_ConnectionTyp, _csSerialPortName, _inBaudRate, _KorrekturdatenPad);
					break;
				case Cl_Connection.ConnectionMode.ConnTcp:
					CL_OBMENO_Pilot_Global.m_clTmpRover.Connection = new Cl_Connection(_ConnectionTyp, txt_IPAdresse.Content.ToString(), _IPPort, _KorrekturdatenPad);
					break;
				default:
					CL_OBMENO_Pilot_Global.m_clTmpRover.Connection = new Cl_Connection(_ConnectionTyp, string.Empty, 0);
					break;
			}
			// APC is copied here as well, so a change made without `Rover_Neu` still stores the
			// current value.
			CL_OBMENO_Pilot_Global.m_clTmpRover.APC = _APC;
			Write_Rover_XML();
		}

		//-------------------------------------------
		/// <summary>
		/// Detail-Daten zum aktuellen Rover aus Dateisystem lesen
		/// </summary>
		//-------------------------------------------
		public void Rover_Detail (object sender, System.EventArgs e)
		{
			// Reloads the rover named by the temporary rover from its folder, then rebuilds the
			// lists from the loaded data.
			Read_Rover_XML(System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpRover.Name));
			LoadConnection();
		}

		//-------------------------------------------
		/// <summary>
		/// in Rover.xml hineinschreiben
		/// </summary>
		//-------------------------------------------
		public void Write_Rover_XML()
		{
			// `Changed` is stamped before serializing, so the written file carries the save time.
			CL_OBMENO_Pilot_Global.m_clTmpRover.Changed = DateTime.Now;
			// The target folder is taken from the name field, not from the rover's `Path`, and it
			// is created if missing.
			string _csPath = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath,  txt_Name.Content.ToString());
			string _mXMLPath = System.IO.Path.Combine(_csPath, "Rover.xml");
			if (!Directory.Exists(_csPath)) Directory.CreateDirectory(_csPath);
			try
			{
				obmeno.Util.Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(_mXMLPath, CL_OBMENO_Pilot_Global.m_clTmpRover);
			}
			catch
			{
				// Any serialization exception is caught and reported with a warning dialog; the
				// in-memory rover keeps the values just assigned.
				using (OBMENOMessageBoxen.ObmenoMessageBox dlgMB = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.Ok, aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Die Aktion war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
				{
					dlgMB.ShowDialog();
				}
			}
		}

		//-------------------------------------------
		/// <summary>
		/// Datei aus XML-Datei auslesen.
		/// </summary>
		/// <param name="_csAktRover"></param>
		//-------------------------------------------
		public void Read_Rover_XML(string _csAktRover)
		{
			try
			{
				// On any failure, including a missing file, the exception is ignored and
				// `m_clTmpRover` keeps its previous object.
				CL_OBMENO_Pilot_Global.m_clTmpRover = obmeno.Util.Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(Path.Combine(_csAktRover, "Rover.xml"));
			}
			catch { }
		}



		//-------------------------------------------
		/// <summary>
		/// Region für Einrichten von Korrekturdaten verstecken
		/// </summary>
		//-------------------------------------------
		private void cbo_Korrekturdaten_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The correction-setup row is shown (60) for index 1 and collapsed for index 0; other
			// indexes leave its height unchanged.
			switch (cbo_Korrekturdaten.SelectedIndex)
			{
				case 0 :
					KorrekutdatendienstEinrichten.Height = new GridLength(0);
					break;
				case 1 :
					KorrekutdatendienstEinrichten.Height = new GridLength(60);
					break;
			}
		}

		/// <summary>
		/// Bringt das OBMENO-Korrekturdateneinrichten nach vorne
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_SetKorrekturdaten_Click(object sender, RoutedEventArgs e)
		{
			// The setup call receives the COM port for a serial rover, the IP address for TCP, and
			// neither for any other mode. It reads the rover's saved connection, not unsaved combo
			// box choices.
			switch (CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.connMode)
			{
				case Cl_Connection.ConnectionMode.ConnSerial :
					OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode, OBMENO_Korrekturdaten.Kommunikation.Verbindungsart.RS232, CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.comPort);
					break;
				case Cl_Connection.ConnectionMode.ConnTcp :
					OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode, OBMENO_Korrekturdaten.Kommunikation.Verbindungsart.IP, CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.ipAddress);
					break;
				default :
					OBMENO_Korrekturdaten.NTRIP.Parameter("OBMENO-Geo", new System.Drawing.Point(0, 0), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
					break;
			}
		}

		/// <summary>
		/// Methode um Texte zu übersetzen
		/// </summary>
		private void Translate()
		{
			// Each label's current XAML text is passed along with its key, so this must run once,
			// after the labels exist.
			this.lbl_Name.Content = App.Translate("Glossar_Name", lbl_Name.Content.ToString());
			this.lbl_APC.Content = App.Translate("Glossar_APC", lbl_APC.Content.ToString());

			this.lbl_Verbindung.Content = App.Translate("Glossar_Verbindung", lbl_Verbindung.Content.ToString());

			this.lbl_ComPort.Content = App.Translate("Glossar_COM-Port", lbl_ComPort.Content.ToString());
			this.lbl_Baudrate.Content = App.Translate("Glossar_Baudrate", lbl_Baudrate.Content.ToString());

			this.lbl_IPAdresse.Content = App.Translate("Glossar_IpAddr", lbl_IPAdresse.Content.ToString());
			this.lbl_IPPort.Content = App.Translate("Glossar_IpPort", lbl_IPPort.Content.ToString());

			this.lbl_Korrekturdaten.Content = App.Translate("Glossar_KorrDaten", lbl_Korrekturdaten.Content.ToString());
		}	
		#endregion Methoden
	}
}
