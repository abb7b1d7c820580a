/*
 * Drives a start screen where the user picks a Baustelle, Gewerk, Rover and Stab, manages those
 * entries on disk, and starts working mode once all four are valid. The private string menue is
 * the state key. A category button sets it to that button's name, the Neu and Detail buttons
 * append a suffix, and the OK and back handlers switch on it to commit, step back or return to the
 * overview. Choices are staged in shared static temporary objects, copied into the shared user
 * config by the Save_ methods and then serialized. Import and export move entries through zip
 * files and a temporary folder. Deletion moves entries from a current tree into a deleted tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using obmeno.Util;
using obmeno.PaL;
using OBMENO_Explorer_WPF;
using aldenor.Tools;
using obmeno.Receiver.Konfig;
using obmeno.WPF.OBMENO_Button;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Start.xaml
    /// </summary>
    public partial class BrilaZa_Start : UserControl
    {
        /// <summary>
        /// When this is set before the control loads, UserControl_Loaded raises
        /// start_btn_ok_click_arbeiten at once and skips the checks that btn_OK_Click applies. It
        /// is static, so it applies to every instance.
        /// </summary>
        public static bool m_bReload = false;
        /// <summary>
        /// Raised by btn_OK_Click once every selection passes its checks, and by UserControl_Loaded
        /// on reload. The delegate is invoked directly, so a subscriber must be attached before
        /// either path runs.
        /// </summary>
        public static EventHandler start_btn_ok_click_arbeiten;
        public static EventHandler start_btn_konfig;
        public static EventHandler start_save;
        public static EventHandler connect;
        public static EventHandler disconnect;
        /// <summary>
        /// Raised by btn_OK_Click in the btn_Baustelle_neu state. If it has no subscriber or its
        /// handler throws, the matching case in the outer catch of btn_OK_Click still returns the
        /// user to the Baustelle list.
        /// </summary>
        public static EventHandler Baustelle_anlegen;
        /// <summary>
        /// Raised in the btn_Baustelle_detail state before the staged Baustelle is saved into the
        /// user config. A throw here reaches the default branch of the catch in btn_OK_Click, which
        /// shows the generic warning.
        /// </summary>
        public static EventHandler Baustelle_ändern;
        public static EventHandler Rover_anlegen;
        public static EventHandler Rover_ändern;
        public static EventHandler Stab_anlegen;
        public static EventHandler Stab_ändern;
        public static EventHandler Gewerk_anlegen;
        public static EventHandler Gewerk_ändern;

        public static EventHandler Neu;
        public static EventHandler Details;
        public static EventHandler Loeschen;
        /// <summary>
        /// Start folder for the import and export dialogs. It is static, so the last folder carries
        /// over between instances. After each dialog it is overwritten with the chosen directory,
        /// or with the complete path when no directory is reported.
        /// </summary>
        public static string m_WorkingDir = @"C:\obmeno-pilot-data\current";
        /// <summary>
        /// Read only in UserControl_IsVisibleChanged. While it stays false, the licence timer is
        /// started again each time the control becomes visible.
        /// </summary>
        public static bool m_LizenzChecked = false;

        /// <summary>
        /// State key for every handler. It is empty on the overview, holds a category button name
        /// such as btn_Rover while that list is shown, and holds that name plus _neu or _detail
        /// while the edit frame is open. Every switch compares it with literal strings, so these
        /// must match the button names in the XAML.
        /// </summary>
        private string menue = string.Empty;

        /// <summary>
        /// Configuration pages that the Neu and Detail handlers load into frame_auswahl. One page
        /// serves both actions; m_bNeu is set to true for Neu and to false for Detail just before
        /// the page source is assigned.
        /// </summary>
        internal Uri m_Uri_Baustelle = new Uri("pack://application:,,,/Source/Configuration/OBMENO-Geo-Config-Baustelle.xaml", UriKind.RelativeOrAbsolute);
        internal Uri m_Uri_Gewerk = new Uri("pack://application:,,,/Source/Configuration/OBMENO-Geo-Config-Gewerk.xaml", UriKind.RelativeOrAbsolute);
        internal Uri m_Uri_Rover = new Uri("pack://application:,,,/Source/Configuration/OBMENO-Geo-Config-Rover.xaml", UriKind.RelativeOrAbsolute);
        internal Uri m_Uri_Stab = new Uri("pack://application:,,,/Source/Configuration/OBMENO-Geo-Config-Stab.xaml", UriKind.RelativeOrAbsolute);

        /// <summary>
        /// Hosting page. It hides and shows its flag, navigates to the configuration view, and
        /// through its own parent holds the receiver that is replaced when a Rover is committed.
        /// </summary>
        internal BrilaZa_Main m_clParentPage = null;
        /// <summary>
        /// Name of the entry last selected in listBox_Auswahl. btn_auswahl_Export_Click offers it
        /// as the default export name.
        /// </summary>
        internal string m_AuswahlSelekt = string.Empty;
        /// <summary>
        /// Supplies the temporary folder m_csTemp and DirectoryCopy, which import and export use to
        /// stage entries before they are copied or zipped.
        /// </summary>
        internal BrilaZa_Tools.Dateihandling Handling = new BrilaZa_Tools.Dateihandling();
        /// <summary>
        /// Shared licence timer. Because it is static, its ticks go to BrilaZa_Main.CheckLizenz no
        /// matter which instance started it.
        /// </summary>
        public static System.Windows.Threading.DispatcherTimer m_TimerLizenz = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Translate runs right after InitializeComponent because it reads the current Content of
        /// the named buttons. Both handlers are attached to static events of BrilaZa_Main, so this
        /// instance stays reachable as long as those events hold them.
        /// </summary>
        public BrilaZa_Start(BrilaZa_Main clParentPage)
        {
            InitializeComponent();
            Translate();
            m_clParentPage = clParentPage;

            BrilaZa_Main.Benutzerwechsel += _Benutzerwechsel;
            BrilaZa_Main.TranslateEvent += EventTranslate;
        }

        /// <summary>
        /// Fills the four summary labels from the persisted user config. On the overview path,
        /// btn_OK_Click checks these labels, not the config, to decide whether a selection is
        /// missing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            lbl_Baustelle.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name;
            lbl_Rover.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name;
            lbl_Stab.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Name;
            lbl_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;

            // On reload, working mode starts at once without the label and path checks in
            // btn_OK_Click.
            if (m_bReload)
                start_btn_ok_click_arbeiten.Invoke(this, EventArgs.Empty);

            obmeno.Util.Logger.writeToLogFile("OBMENO-Geo Start wurde korrekt geladen");

            BringIntoView();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if ((bool)e.NewValue)
            {
                if (!m_LizenzChecked)
                {
                    // TimeSpan(long) counts 100-nanosecond ticks, so 2000 gives an interval of 0.2
                    // milliseconds.
                    m_TimerLizenz.Interval = new TimeSpan(2000);
                    m_TimerLizenz.IsEnabled = true;
                    // Each tick calls BrilaZa_Main.CheckLizenz. Nothing in this class stops the
                    // timer or sets m_LizenzChecked.
                    m_TimerLizenz.Tick += new EventHandler(BrilaZa_Main.CheckLizenz);
                    m_TimerLizenz.Start();

                }
                // The splash closes whenever the control becomes visible, whether or not the
                // licence timer was started.
                BrilaZa_Tools.StopSplash();
            }
        }

        /// <summary>
        /// Commits the staged Baustelle into the user config. The staged object is cloned and then
        /// copied again into the clone. The timestamp is set last so that neither step overwrites
        /// it.
        /// </summary>
        public void Save_Baustelle()
        {
            CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Clone();
            CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Copy(CL_OBMENO_Pilot_Global.m_clTmpBaustelle);
            CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Created = DateTime.Now;
        }

        public void Save_Gewerk()
        {
            CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk = CL_OBMENO_Pilot_Global.m_clTmpGewerk.Clone();
            CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Copy(CL_OBMENO_Pilot_Global.m_clTmpGewerk);
            CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Created = DateTime.Now;
        }

        /// <summary>
        /// Same pattern as Save_Baustelle, except that the Rover records its save time in Changed
        /// instead of Created.
        /// </summary>
        public void Save_Rover()
        {
            CL_OBMENO_Pilot_Global.m_clUserConfig.Rover = CL_OBMENO_Pilot_Global.m_clTmpRover.Clone();
            CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Copy(CL_OBMENO_Pilot_Global.m_clTmpRover);
            CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Changed = DateTime.Now;
        }

        public void Save_Stab()
        {
            CL_OBMENO_Pilot_Global.m_clUserConfig.Stab = CL_OBMENO_Pilot_Global.m_clTmpStab.Clone();
            CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Copy(CL_OBMENO_Pilot_Global.m_clTmpStab);
            CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Created = DateTime.Now;
        }

        /// <summary>
        /// Highlights exactly one category button. All four are cleared first, then the sender is
        /// marked through the attached IsSelected property and its Name becomes the state key. The
        /// sender must be a Button, or the cast throws.
        /// </summary>
        private void enable_menue(object sender)
        {
            disable_menue();
            Button active = (Button)sender;
            obmenoButtonExtension.SetIsSelected(active, true);
            menue = active.Name;
        }

        private void disable_menue()
        {
            obmenoButtonExtension.SetIsSelected(btn_Baustelle, false);
            obmenoButtonExtension.SetIsSelected(btn_Rover, false);
            obmenoButtonExtension.SetIsSelected(btn_Stab, false);
            obmenoButtonExtension.SetIsSelected(btn_Gewerk, false);
        }

        /// <summary>
        /// Opens the selection list for a category. A real sender makes that button's name the
        /// state key. A null sender, as passed by the import and delete handlers, keeps the current
        /// menue and only rebuilds the list.
        /// </summary>
        private void btn_Menue_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.HideFlag();
            if (sender != null)
            {
                menue = ((Button)sender).Name;
                enable_menue(sender);
                auswahl();
            }
            if (listBox_Auswahl == null)
                listBox_Auswahl = new ListBox();
            else
                listBox_Auswahl.Items.Clear();

            grid_Uebersicht.Visibility = Visibility.Hidden;

            // All five list actions are enabled again every time. Only the Gewerk case turns them
            // off again.
            btn_auswahl_Loeschen.IsEnabled = true;
            btn_auswahl_Detail.IsEnabled = true;
            btn_auswahl_Neu.IsEnabled = true;
            btn_auswahl_Import.IsEnabled = true;
            btn_auswahl_Export.IsEnabled = true;

            switch (menue)
            {
                case "btn_Baustelle":
                    // A new staged Baustelle starts from the committed name and path. dir then
                    // preselects the matching folder, and the resulting selection change
                    // overwrites name and path from that list item.
                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle = new CL_Baustelle();
                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name;
                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path;

                    dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.DefaultPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name, string.Empty, listBox_Auswahl);
                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path);
                    break;

                case "btn_Gewerk":
                    // A Gewerk can only be picked while the committed Baustelle's Path exists.
                    // Otherwise the cleared list stays empty and all five actions are disabled.
                    if (Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path))
                    {
                        CL_OBMENO_Pilot_Global.m_clTmpGewerk = new CL_Gewerk();
                        CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;
                        CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path;
                        dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name, string.Empty, listBox_Auswahl);
                        CL_OBMENO_Pilot_Global.m_clTmpGewerk.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path);
                    }
                    else
                    {
                        btn_auswahl_Loeschen.IsEnabled = false;
                        btn_auswahl_Detail.IsEnabled = false;
                        btn_auswahl_Neu.IsEnabled = false;
                        btn_auswahl_Import.IsEnabled = false;
                        btn_auswahl_Export.IsEnabled = false;
                    }
                    break;

                case "btn_Rover":
                    CL_OBMENO_Pilot_Global.m_clTmpRover = new CL_Rover();
                    CL_OBMENO_Pilot_Global.m_clTmpRover.Name = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name;

                    // The Rover list leaves out a folder whose name equals the Stab's DefaultName,
                    // so that folder is never offered as a Rover.
                    dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name, CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultName, listBox_Auswahl);

                    //fertig da wird nix geladen
                    break;

                case "btn_Stab":
                    CL_OBMENO_Pilot_Global.m_clTmpStab = new CL_Stab();
                    CL_OBMENO_Pilot_Global.m_clTmpStab.Name = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Name;

                    // Stab entries are single xml files, not folders, so dir_xml lists files and
                    // no file names are gathered.
                    dir_xml(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Name);

                    break;

            }
        }

        /// <summary>
        /// Commits whatever the state key names, or, when it is empty, validates the four
        /// selections and starts working mode. Both paths end by stamping and serializing the user
        /// config. Every failed check on the overview path returns early and skips that write.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Tools.StartSplash();
            if (!string.IsNullOrWhiteSpace(menue))
            {
                //wird eine Bereiche bearbeit 
                try
                {
                    switch (menue)
                    {
                        case "btn_Baustelle":

                            // Choosing a different Baustelle clears the Gewerk label and replaces
                            // both the committed and the staged Gewerk with blank objects before
                            // the new Baustelle is saved.
                            if (CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name != CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name)
                            {
                                lbl_Gewerk.Text = string.Empty;

                                CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk = new CL_Gewerk();
                                CL_OBMENO_Pilot_Global.m_clTmpGewerk = new CL_Gewerk();
                            }

                            CL_OBMENO_Pilot_Global.m_clTmpBaustelle.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path);

                            Save_Baustelle();
                            try
                            {
                                // Takes the first subdirectory of Gewerk.DefaultPath as the new
                                // Gewerk and commits it; the break ends the loop after one pass.
                                // If the folder is missing or anything in the loop throws, the
                                // empty catch leaves the Gewerk as reset above, or unchanged when
                                // the name was the same.
                                string[] fileEntries = Directory.GetDirectories(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath);

                                foreach (string filename in fileEntries)
                                {
                                    CL_OBMENO_Pilot_Global.m_clTmpGewerk = new CL_Gewerk(Path.GetFileName(filename));
                                    lbl_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name;

                                    CL_OBMENO_Pilot_Global.m_clTmpGewerk.GetFilenamesFromDirectory(filename);
                                    Save_Gewerk();
                                    break;
                                }
                            }
                            catch
                            {

                            }
                            uebersicht();

                            disable_menue();
                            lbl_Baustelle.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name;

                            menue = string.Empty;
                            break;

                        case "btn_Rover":
                            try
                            {
                                // Loads the full Rover from Rover.xml in the selected folder. A
                                // missing or unreadable file is rethrown into the outer catch,
                                // which shows the generic warning because btn_Rover has no case of
                                // its own there.
                                CL_OBMENO_Pilot_Global.m_clTmpRover = Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpRover.Path, "Rover.xml"));

                                m_clParentPage.m_clParentPage.clReceiver = null;
                                // The receiver on the grandparent page is rebuilt in Rover mode.
                                // It uses eKorrekturdaten.Empfangsteil when corrDataService is
                                // true and eKorrekturdaten.Extern otherwise, and the receiver data
                                // are reset to the null instance.
                                m_clParentPage.m_clParentPage.clReceiver = new obmeno.Receiver.Konfig.CL_Receiver(obmeno.Receiver.Konfig.ePositionMode.Rover, CL_OBMENO_Pilot_Global.m_clTmpRover.Connection.ConnectionData.corrDataService ? eKorrekturdaten.Empfangsteil : eKorrekturdaten.Extern);
                                m_clParentPage.m_clParentPage.clReceiverData = CL_Receiver_Data.nullReceiver_Daten;
                            }
                            catch
                            {
                                throw;
                            }
                            Save_Rover();
                            uebersicht();
                            disable_menue();
                            lbl_Rover.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name;
                            menue = string.Empty;
                            break;

                        case "btn_Stab":
                            try
                            {
                                // The staged Stab's Path is already the full xml file path taken
                                // from the list item's Tag, so it is read directly.
                                CL_OBMENO_Pilot_Global.m_clTmpStab = Cl_XmlSerDeser<CL_Stab>.DeserializeXMLFile(CL_OBMENO_Pilot_Global.m_clTmpStab.Path);
                            }
                            catch
                            {
                                throw;
                            }
                            Save_Stab();
                            uebersicht();
                            disable_menue();
                            lbl_Stab.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Name;
                            menue = string.Empty;
                            break;

                        case "btn_Gewerk":
                            // Refreshes the staged Gewerk's file names from its folder just before
                            // it is committed.
                            CL_OBMENO_Pilot_Global.m_clTmpGewerk.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path);

                            Save_Gewerk();
                            uebersicht();
                            disable_menue();
                            lbl_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;
                            menue = string.Empty;
                            break;

                        // After the Baustelle_anlegen subscriber has run, the view returns to the
                        // list and the state key drops its suffix. The list is rebuilt with the
                        // staged name preselected, and m_bNeu is cleared last.
                        case "btn_Baustelle_neu":
                            Baustelle_anlegen(this, EventArgs.Empty);
                            auswahl();
                            menue = btn_Baustelle.Name;

                            dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name, string.Empty, listBox_Auswahl);
                            CL_OBMENO_Pilot_Global.m_bNeu = false;

                            break;

                        case "btn_Rover_neu":
                            Rover_anlegen(this, EventArgs.Empty);
                            auswahl();
                            menue = btn_Rover.Name;
                            // As in btn_Menue_Click, a folder is left out of the Rover list, here
                            // by the literal name Stab rather than by Stab.DefaultName.
                            dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpRover.Name, "Stab", listBox_Auswahl);
                            CL_OBMENO_Pilot_Global.m_bNeu = false;

                            break;

                        case "btn_Stab_neu":
                            Stab_anlegen(this, EventArgs.Empty);
                            auswahl();
                            menue = btn_Stab.Name;

                            dir_xml(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpStab.Name);
                            CL_OBMENO_Pilot_Global.m_bNeu = false;

                            break;

                        case "btn_Gewerk_neu":
                            Gewerk_anlegen(this, EventArgs.Empty);
                            auswahl();
                            menue = btn_Gewerk.Name;

                            dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name, string.Empty, listBox_Auswahl);

                            CL_OBMENO_Pilot_Global.m_bNeu = false;

                            break;

                        // Detail cases save the staged object into the user config after the
                        // change event, so whatever the staged object then holds becomes the
                        // committed selection.
                        case "btn_Baustelle_detail":
                            Baustelle_ändern(this, EventArgs.Empty);

                            auswahl();
                            menue = btn_Baustelle.Name;
                            Save_Baustelle();

                            break;

                        case "btn_Rover_detail":
                            Rover_ändern(this, EventArgs.Empty);

                            auswahl();
                            menue = btn_Rover.Name;
                            Save_Rover();

                            break;

                        // Unlike the other detail cases, no change event is raised for the Stab
                        // before it is saved.
                        case "btn_Stab_detail":

                            auswahl();
                            menue = btn_Stab.Name;
                            Save_Stab();

                            break;

                        // The Gewerk list is rebuilt with the staged name preselected before the
                        // view returns to it.
                        case "btn_Gewerk_detail":
                            Gewerk_ändern(this, EventArgs.Empty);

                            dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name, string.Empty, listBox_Auswahl);

                            auswahl();
                            menue = btn_Gewerk.Name;
                            Save_Gewerk();

                            break;

                        // Any key not listed above returns to the overview and clears the state.
                        default:
                            uebersicht();
                            menue = string.Empty;
                            break;
                    }

                    // Persists the user config after each successful case. A throw here also lands
                    // in the catch below.
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Save();
                }
                catch
                {
                    // A failed new entry returns the user to that category's list without a
                    // message. Every other failure shows a generic warning. The splash is stopped
                    // after the switch in both cases.
                    switch (menue)
                    {
                        case "btn_Baustelle_neu":
                            auswahl();
                            menue = btn_Baustelle.Name;
                            CL_OBMENO_Pilot_Global.m_bNeu = false;
                            break;
                        case "btn_Rover_neu":
                            auswahl();
                            menue = btn_Rover.Name;
                            CL_OBMENO_Pilot_Global.m_bNeu = false;
                            break;
                        case "btn_Stab_neu":
                            auswahl();
                            menue = btn_Stab.Name;
                            CL_OBMENO_Pilot_Global.m_bNeu = false;
                            break;
                        case "btn_Gewerk_neu":
                            auswahl();
                            menue = btn_Gewerk.Name;
                            CL_OBMENO_Pilot_Global.m_bNeu = false;
                            break;
                        default:
                            BrilaZa_Tools.StopSplash();
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Die Aktion war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                            }
                            break;
                    }
                }
                BrilaZa_Tools.StopSplash();
            }
            else
            {
                // The splash started at the top is stopped before any message box appears.
                BrilaZa_Tools.StopSplash();
                // The checks run in a fixed order and stop at the first failure. First the four
                // labels must be non-empty in the order Baustelle, Gewerk, Rover, Stab. Then the
                // Baustelle and Gewerk folders, the Rover folder and the Stab file must exist. For
                // example, with all labels set but the Rover folder deleted, only the Rover
                // warning appears.
                if (lbl_Baustelle.Text == string.Empty)
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NoSiteSelected", "Es ist keine Baustelle ausgewählt. ||Bitte Baustelle auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (lbl_Gewerk.Text == string.Empty)
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NoCraftSelected", "Es ist kein Gewerk ausgewählt. ||Bitte Gewerk auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (lbl_Rover.Text == string.Empty)
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NoRoverSelected", "Es ist kein Rover ausgewählt. ||Bitte Rover auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (lbl_Stab.Text == string.Empty)
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NoRodSelected", "Es ist kein Stab ausgewählt. ||Bitte Stab auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.BaustellenPath))
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("WARN_BaustelleExistiertNichtMehr", "Die ausgewählte Baustelle existiert nicht mehr. ||Bitte andere Baustelle auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.GewerkPath))
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("WARN_GewerkExistiertNichtMehr", "Das ausgewählte Gewerk existiert nicht mehr. ||Bitte anderes Gewerk auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Path))
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("WARN_RoverExistiertNichtMehr", "Der ausgewählte Rover existiert nicht mehr. ||Bitte anderen Rover auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else if (!File.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Path))
                {
                    using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("WARN_StabExistiertNichtMehr", "Der ausgewählte Stab existiert nicht mehr. ||Bitte anderen Stab auswählen")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        md.ShowDialog();
                    }
                    return;
                }
                else
                {
                    // All checks passed. The splash starts again, start_btn_ok_click_arbeiten
                    // switches to working mode, and afterwards the file name lists of the
                    // committed Baustelle and Gewerk are refreshed.
                    Logger.writeToLogFile("SplashScreen start");
                    BrilaZa_Tools.StartSplash();

                    start_btn_ok_click_arbeiten(this, EventArgs.Empty);

                    CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path);
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path);
                }
            }
            // Reached after a commit or after starting working mode. The config is stamped and
            // serialized to its DefaultPath, and any text returned through msg is shown as a
            // warning.
            CL_OBMENO_Pilot_Global.m_clUserConfig.Created = DateTime.Now;

            string msg = string.Empty;
            CL_OBMENO_Pilot_Global.m_clUserConfig.SerializeXML(CL_OBMENO_Pilot_Global.m_clUserConfig.DefaultPath, ref msg);

            if (!string.IsNullOrEmpty(msg))
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, msg, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    md.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Steps back one level. From a category list it returns to the overview and clears the
        /// highlight, and a committed entry whose folder or file has vanished is dropped with its
        /// label emptied. From a new or detail page it returns to the category list and strips the
        /// suffix from the state key.
        /// </summary>
        private void btn_zurueck_click(object sender, RoutedEventArgs e)
        {
            switch (menue)
            {
                case "btn_Baustelle":
                    uebersicht();
                    disable_menue();
                    menue = string.Empty;

                    // Losing the Baustelle also drops the Gewerk, in the same way as when a
                    // different Baustelle is committed.
                    if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path))
                    {
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle = new CL_Baustelle();
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk = new CL_Gewerk();
                        lbl_Baustelle.Text = string.Empty;
                        lbl_Gewerk.Text = string.Empty;
                    }
                    break;

                case "btn_Rover":
                    uebersicht();
                    disable_menue();
                    menue = string.Empty;
                    if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Path))
                    {
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Rover = new CL_Rover();
                        lbl_Rover.Text = string.Empty;
                    }
                    break;

                case "btn_Stab":
                    uebersicht();
                    disable_menue();
                    menue = string.Empty;
                    if (!File.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Path))
                    {
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Stab = new CL_Stab();
                        lbl_Stab.Text = string.Empty;
                    }
                    break;

                case "btn_Gewerk":
                    uebersicht();
                    // The Gewerk label is restored from the committed config before the existence
                    // check, so it shows the config again even if an earlier step emptied it.
                    lbl_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;
                    disable_menue();
                    menue = string.Empty;
                    if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path))
                    {
                        CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk = new CL_Gewerk();
                        lbl_Gewerk.Text = string.Empty;
                    }
                    break;

                case "btn_Baustelle_neu":
                    auswahl();
                    menue = btn_Baustelle.Name;

                    break;

                case "btn_Rover_neu":
                    auswahl();
                    menue = btn_Rover.Name;

                    break;

                case "btn_Stab_neu":
                    auswahl();
                    menue = btn_Stab.Name;

                    break;

                case "btn_Gewerk_neu":
                    auswahl();
                    menue = btn_Gewerk.Name;
                    break;

                case "btn_Baustelle_detail":
                    auswahl();
                    menue = btn_Baustelle.Name;
                    break;

                case "btn_Rover_detail":
                    auswahl();
                    menue = btn_Rover.Name;
                    break;

                case "btn_Stab_detail":
                    auswahl();
                    menue = btn_Stab.Name;
                    break;

                case "btn_Gewerk_detail":
                    auswahl();
                    menue = btn_Gewerk.Name;
                    break;
            }
        }

        private void btn_Konfig_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.Navigate_Konfig();
        }

        private void _Benutzerwechsel(object sender, EventArgs e)
        {
            if (BrilaZa_Main.Benutzer > 0)
            {
            }
            else
            {

            }
        }

        /// <summary>
        /// Appends _neu to the category key, so btn_Gewerk becomes btn_Gewerk_neu, marks the action
        /// as new and loads that category's page into the frame. With an empty key the result is
        /// just _neu, no page is picked and only the grids switch.
        /// </summary>
        private void btn_auswahl_Neu_Click(object sender, RoutedEventArgs e)
        {
            menue += "_neu";
            CL_OBMENO_Pilot_Global.m_bNeu = true;

            neu_detail();

            switch (menue)
            {
                case "btn_Baustelle_neu":
                    frame_auswahl.Source = m_Uri_Baustelle;
                    break;
                case "btn_Rover_neu":
                    frame_auswahl.Source = m_Uri_Rover;
                    break;
                case "btn_Stab_neu":
                    frame_auswahl.Source = m_Uri_Stab;
                    break;
                case "btn_Gewerk_neu":
                    frame_auswahl.Source = m_Uri_Gewerk;
                    break;
            }
            grid_auwahl.Visibility = Visibility.Hidden;
            Grid_Details.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Works like the Neu action but with the _detail suffix and m_bNeu set to false. For
        /// Baustelle and Gewerk, the staged object's file names are refreshed from its folder right
        /// after the page source is set.
        /// </summary>
        private void btn_auswahl_Detail_Click(object sender, RoutedEventArgs e)
        {
            menue += "_detail";
            CL_OBMENO_Pilot_Global.m_bNeu = false;

            neu_detail();

            switch (menue)
            {
                case "btn_Baustelle_detail":
                    frame_auswahl.Source = m_Uri_Baustelle;
                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path);

                    break;
                case "btn_Rover_detail":
                    frame_auswahl.Source = m_Uri_Rover;

                    break;
                case "btn_Stab_detail":
                    frame_auswahl.Source = m_Uri_Stab;
                    break;

                case "btn_Gewerk_detail":
                    frame_auswahl.Source = m_Uri_Gewerk;
                    CL_OBMENO_Pilot_Global.m_clTmpGewerk.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path);

                    break;
            }
            Grid_Details.Visibility = Visibility.Visible;
            grid_auwahl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Imports a zip into the active category. The file name must start with the category
        /// prefix. The target name, taken from SaveAs or from the file name without prefix and
        /// .zip, must not exist yet. The zip is then unpacked to m_csTemp and copied or rewritten
        /// into place. Any early return skips the list refresh at the end.
        /// </summary>
        private void btn_auswahl_Import_Click(object sender, RoutedEventArgs e)
        {
            string filter = "OBMENO-Importdateien (*.zip)|*.zip";

            if (string.IsNullOrEmpty(m_WorkingDir))
                m_WorkingDir = CL_OBMENO_Pilot_Global.m_csPilotData;

            OBMENO_Explorer_WPF.Transfer trans = new Transfer("Import", OBMENO_Explorer_WPF.DriveType.Local, "", m_WorkingDir);
            trans.LoadSave = OBMENO_Explorer_WPF.DialogType.LOAD;
            trans.Filter = filter;
            trans.DefaultExt = ".zip";
            trans.ShowDialog();

            // The working folder is updated from the dialog even when it was cancelled.
            if (string.IsNullOrEmpty(trans.FileDirectory))
                m_WorkingDir = trans.FileComplete;
            else
                m_WorkingDir = trans.FileDirectory;

            if (trans.DialogResult.Value)
            {
                BrilaZa_Tools.StartSplash();

                string zipPath = trans.FileName;
                string saveAs = string.Empty;

                // A SaveAs ending in .zip is trimmed, so Site.zip becomes Site.
                if (Path.GetExtension(trans.SaveAs) == ".zip")
                {
                    saveAs = trans.SaveAs.Replace(".zip", string.Empty);
                }
                else
                {
                    saveAs = trans.SaveAs;
                }

                string identifier = string.Empty;
                string saveDir = string.Empty;

                // The first pass only checks the prefix of the chosen file name. For example,
                // Gewerk_A.zip is accepted in the Gewerk list, while Rover_A.zip is rejected there
                // with a warning.
                switch (menue)
                {
                    case "btn_Baustelle":
                        identifier = "Baustelle_";

                        if (!trans.FileName.StartsWith(identifier))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, App.Translate("MSG_NoSiteDefFile", "Bei der Datei handelt es sich um keine Baustelle. Bitte andere Datei auswählen oder richtig importieren."), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        break;
                    case "btn_Gewerk":
                        identifier = "Gewerk_";

                        if (!trans.FileName.StartsWith(identifier))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, App.Translate("MSG_NoCraftDefFile", "Bei der Datei handelt es sich um kein Gewerk. Bitte andere Datei auswählen oder richtig importieren."), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        break;
                    case "btn_Rover":
                        identifier = "Rover_";

                        if (!trans.FileName.StartsWith(identifier))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, App.Translate("MSG_NoRoverDefFile", "Bei der Datei handelt es sich um keinen Rover. Bitte andere Datei auswählen oder richtig importieren."), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        break;
                    case "btn_Stab":
                        identifier = "Stab_";

                        if (!trans.FileName.StartsWith(identifier))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, App.Translate("MSG_NoRodDefFile", "Bei der Datei handelt es sich um keinen Stab. Bitte andere Datei auswählen oder richtig importieren."), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        break;

                }

                // The second pass works out the target name and folder. For Rover, FileName
                // Rover_R1.zip with an empty SaveAs gives zipPath R1.zip and saveAs R1, so the
                // target is R1 under Rover.DefaultPath. An existing folder of that name stops the
                // import with a warning, and a missing source file ends it silently.
                identifier = string.Empty;

                switch (menue)
                {
                    case "btn_Baustelle":
                        identifier = "Baustelle_";

                        zipPath = trans.FileName.Replace(identifier, string.Empty);

                        if (string.IsNullOrEmpty(saveAs)) saveAs = zipPath.Replace(".zip", string.Empty);
                        else saveAs = saveAs.Replace(identifier, string.Empty);

                        if (Directory.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.DefaultPath, saveAs)))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "Die Baustelle existiert bereits \n\n Bitte anderen Baustellenname eingeben")), App.Translate("Glossar_Baustelle", "Fehler")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        else if (File.Exists(trans.FileComplete))
                        {
                            saveDir = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.DefaultPath, saveAs);
                        }
                        else
                        {
                            BrilaZa_Tools.StopSplash();
                            return;
                        }
                        break;
                    case "btn_Gewerk":
                        identifier = "Gewerk_";

                        zipPath = trans.FileName.Replace(identifier, string.Empty);

                        if (string.IsNullOrEmpty(saveAs)) saveAs = zipPath.Replace(".zip", string.Empty);
                        else saveAs = saveAs.Replace(identifier, string.Empty);

                        if (Directory.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, saveAs)))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "Das Gewerk existiert bereits \n\n Bitte anderen Gewerkname eingeben")), App.Translate("Glossar_Gewerk", "Fehler")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        else if (File.Exists(trans.FileComplete))
                        {
                            saveDir = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, saveAs);
                        }
                        else
                        {
                            BrilaZa_Tools.StopSplash();
                            return;
                        }

                        break;
                    case "btn_Rover":
                        identifier = "Rover_";

                        zipPath = trans.FileName.Replace(identifier, string.Empty);

                        if (string.IsNullOrEmpty(saveAs)) saveAs = zipPath.Replace(".zip", string.Empty);
                        else saveAs = saveAs.Replace(identifier, string.Empty);

                        if (Directory.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, saveAs)))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "Der Rover existiert bereits \n\n Bitte anderen Rovernamen eingeben")), App.Translate("Glossar_Rover", "Fehler")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        else if (File.Exists(trans.FileComplete))
                        {
                            saveDir = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.DefaultPath, saveAs);
                        }
                        else
                        {
                            BrilaZa_Tools.StopSplash();
                            return;
                        }
                        break;
                    case "btn_Stab":
                        identifier = "Stab_";

                        zipPath = trans.FileName.Replace(identifier, string.Empty);

                        if (string.IsNullOrEmpty(saveAs)) saveAs = zipPath.Replace(".zip", string.Empty);
                        else saveAs = saveAs.Replace(identifier, string.Empty);

                        // Stab entries are files, so the clash check looks for saveAs plus .xml
                        // instead of a folder.
                        if (File.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, saveAs + ".xml")))
                        {
                            using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "Der Stab existiert bereits \n\n Bitte anderen Stabnamen eingeben")), App.Translate("Glossar_Stab", "Fehler")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mmb.ShowDialog();
                                BrilaZa_Tools.StopSplash();
                                return;
                            }
                        }
                        else if (File.Exists(trans.FileComplete))
                        {
                            saveDir = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, saveAs);
                        }
                        else
                        {
                            BrilaZa_Tools.StopSplash();
                            return;
                        }
                        break;
                }

                try
                {
                    // m_csTemp is emptied before unpacking, so the directory search below finds
                    // only the content of this zip.
                    if (Directory.Exists(Handling.m_csTemp))
                        Directory.Delete(Handling.m_csTemp, true);
                    CL_ZipUtils.UnZipFiles(trans.FileComplete, Handling.m_csTemp, string.Empty, false);

                    string unzipDir = string.Empty;
                    // Uses a directory directly under m_csTemp as the unpacked root, found by
                    // comparing its parent's path string. If several match, the last one
                    // enumerated wins. If none match, unzipDir stays empty, and for Stab and Rover
                    // the GetFiles call on it throws into the catch.
                    foreach (string p in Directory.GetDirectories(Handling.m_csTemp))
                    {
                        if (Directory.GetParent(p).ToString() == Handling.m_csTemp)
                            unzipDir = p;
                    }

                    string xmlPath = string.Empty;

                    switch (menue)
                    {
                        case "btn_Stab":

                            // Stab files always go to the staged Stab's DefaultPath, replacing the
                            // saveDir worked out above. The last .xml found is renamed to saveAs,
                            // stamped in Created and written as saveAs.xml.
                            saveDir = CL_OBMENO_Pilot_Global.m_clTmpStab.DefaultPath;

                            if (!Directory.Exists(saveDir))
                                Directory.CreateDirectory(saveDir);

                            foreach (string p in Directory.GetFiles(unzipDir))
                            {
                                if (p.EndsWith(".xml"))
                                    xmlPath = p;
                            }
                            try
                            {
                                CL_Stab tmp_CL_Stab = Cl_XmlSerDeser<CL_Stab>.DeserializeXMLFile(xmlPath);
                                tmp_CL_Stab.Name = saveAs;
                                tmp_CL_Stab.Created = DateTime.Now;
                                Cl_XmlSerDeser<CL_Stab>.SerializeXmlFile(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpStab.DefaultPath, saveAs + ".xml"), tmp_CL_Stab);
                            }
                            catch
                            { throw; }
                            break;

                        case "btn_Rover":

                            // A Rover import writes a new Rover.xml into the target folder, with
                            // Name set to saveAs and Path set to that folder. The btn_Rover commit
                            // later reads this file from the folder.
                            if (!Directory.Exists(saveDir))
                                Directory.CreateDirectory(saveDir);

                            foreach (string p in Directory.GetFiles(unzipDir))
                            {
                                if (p.EndsWith(".xml"))
                                    xmlPath = p;
                            }
                            try
                            {
                                CL_Rover tmp_CL_Rover = Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(xmlPath);
                                tmp_CL_Rover.Name = saveAs;
                                tmp_CL_Rover.Path = saveDir;
                                tmp_CL_Rover.Changed = DateTime.Now;
                                Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(Path.Combine(saveDir, "Rover" + ".xml"), tmp_CL_Rover);
                            }
                            catch
                            { throw; }
                            break;

                        case "btn_Baustelle":
                            // A Baustelle is copied whole. Then its top-level CheckPoints.xml and
                            // the PointsAndLines.xml in each second-level subdirectory get a
                            // FullFileName that matches where they now lie.
                            Handling.DirectoryCopy(unzipDir, saveDir, true);

                            Import_Update_CheckPoints_FullFileName(saveDir);

                            string[] directories = Directory.GetDirectories(saveDir);

                            for (int i = 0; i < directories.Length; i++)
                            {
                                string directory = directories[i];
                                foreach (string pal in Directory.GetDirectories(directory))
                                {
                                    Import_Update_PaL_FullFileName(pal);
                                }
                            }
                            break;

                        case "btn_Gewerk":
                            // Only the top level of the copied Gewerk is scanned for
                            // PointsAndLines.xml.
                            Handling.DirectoryCopy(unzipDir, saveDir, true);

                            Import_Update_PaL_FullFileName(saveDir);
                            break;

                        default:
                            Handling.DirectoryCopy(unzipDir, saveDir, true);
                            break;
                    }

                    // The temp folder is removed only on success. After a failure it stays until a
                    // later import empties it.
                    Directory.Delete(Handling.m_csTemp, true);
                    BrilaZa_Tools.StopSplash();
                }
                catch
                {
                    BrilaZa_Tools.StopSplash();
                    using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                    new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Der Import war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support.")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        mmb.ShowDialog();
                        BrilaZa_Tools.StopSplash();
                        return;
                    }
                }
            }

            // Rebuilds the current category list so an imported entry shows up. This runs after a
            // successful import and after a cancelled dialog.
            btn_Menue_Click(null, e);
        }

        /// <summary>
        /// Packs the selected entry into a zip whose name carries the category prefix, placed in a
        /// category subfolder of the chosen location. The entry is first staged under m_csTemp. Its
        /// stored full paths are rewritten to point into the local default folders under the export
        /// name. The staged folder is then zipped and removed.
        /// </summary>
        private void btn_auswahl_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filter = "OBMENO-Exportdateien (*.zip)|*.zip";

                if (string.IsNullOrEmpty(m_WorkingDir))
                    m_WorkingDir = CL_OBMENO_Pilot_Global.m_csPilotData;

                OBMENO_Explorer_WPF.Transfer trans = new Transfer("Export", OBMENO_Explorer_WPF.DriveType.Local, m_AuswahlSelekt, m_WorkingDir);
                trans.LoadSave = OBMENO_Explorer_WPF.DialogType.SAVE;
                trans.SaveAs = m_AuswahlSelekt;
                trans.Filter = filter;
                trans.DefaultExt = ".zip";
                trans.ShowDialog();

                if (trans.DialogResult.Value)
                {
                    if (string.IsNullOrEmpty(trans.FileDirectory))
                        m_WorkingDir = trans.FileComplete;
                    else
                        m_WorkingDir = trans.FileDirectory;

                    string output = string.Empty;

                    // If the complete path from the dialog names an existing file, a warning is
                    // shown and the dialog reopens through a recursive call to this handler. The
                    // outer call returns once the inner one is done.
                    if (File.Exists(trans.FileComplete))
                    {
                        using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                        new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(string.Format(App.Translate("WARN_ExistiertSchon", "{0} existiert bereits. | |Bitte anderen Dateinamen eingeben"), App.Translate("Glossar_Datei", "Datei"))), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                        {
                            mmb.ShowDialog();
                        }
                        btn_auswahl_Export_Click(this, e);
                        BrilaZa_Tools.StopSplash();
                        return;
                    }

                    string tempOutputDir = string.Empty;
                    string saveAs = string.Empty;

                    BrilaZa_Tools.StartSplash();
                    switch (menue)
                    {
                        case "btn_Baustelle":
                            // For SaveAs S1 the output is the chosen path, then a Baustelle
                            // folder, then Baustelle_S1, and .zip is added after the switch.
                            output = Path.Combine(trans.FileComplete, @"Baustelle", @"Baustelle_" + trans.SaveAs);
                            saveAs = trans.SaveAs;


                            Handling.DirectoryCopy(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, Path.Combine(Handling.m_csTemp, saveAs), true);
                            // The staged CheckPoints.xml gets the path it would have under
                            // Baustelle.DefaultPath with the export name. Import later overwrites
                            // this with the real location.
                            Export_Update_CheckPoints_FullFileName(Path.Combine(Handling.m_csTemp, saveAs, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Default_CheckPoints), Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.DefaultPath, saveAs, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Default_CheckPoints));

                            // A blank Gewerk is created only to supply the default PointsAndLines
                            // file name used below.
                            CL_Gewerk tmpGewerk = new CL_Gewerk();

                            string[] directories = Directory.GetDirectories(Path.Combine(Handling.m_csTemp, saveAs));
                            for (int i = 0; i < directories.Length; i++)
                            {
                                string directory = directories[i];
                                foreach (string pal in Directory.GetDirectories(directory))
                                {
                                    // Each PointsAndLines.xml two levels down gets its matching
                                    // path under Baustelle.DefaultPath. The path is built by
                                    // swapping the temp prefix for DefaultPath, and any doubled
                                    // backslash is collapsed into one.
                                    Export_Update_PaL_FullFileName(Path.Combine(pal, tmpGewerk.Default_PointAndLines), Path.Combine(pal.Replace(Handling.m_csTemp, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.DefaultPath).Replace("\\\\", "\\"), tmpGewerk.Default_PointAndLines));
                                }
                            }
                            break;

                        case "btn_Gewerk":
                            output = Path.Combine(trans.FileComplete, @"Gewerk", @"Gewerk_" + trans.SaveAs);
                            saveAs = trans.SaveAs;

                            // The whole Gewerk folder is staged, and its top-level
                            // PointsAndLines.xml is pointed at the export name under
                            // Gewerk.DefaultPath.
                            Handling.DirectoryCopy(CL_OBMENO_Pilot_Global.m_clTmpGewerk.GewerkPath, Path.Combine(Handling.m_csTemp, saveAs), true);
                            Export_Update_PaL_FullFileName(Path.Combine(Handling.m_csTemp, saveAs, CL_OBMENO_Pilot_Global.m_clTmpGewerk.Default_PointAndLines), Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpGewerk.DefaultPath, saveAs, CL_OBMENO_Pilot_Global.m_clTmpGewerk.Default_PointAndLines));
                            break;

                        case "btn_Rover":
                            output = Path.Combine(trans.FileComplete, @"Rover", @"Rover_" + trans.SaveAs);
                            saveAs = trans.SaveAs;

                            Directory.CreateDirectory(Path.Combine(Handling.m_csTemp, saveAs));

                            try
                            {
                                // A Rover is exported as one newly written Rover.xml. Its Name is
                                // the export name and its Path is that name under
                                // Rover.DefaultPath.
                                CL_Rover tmp_CL_Rover = Cl_XmlSerDeser<CL_Rover>.DeserializeXMLFile(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpRover.Path, "Rover.xml"));
                                tmp_CL_Rover.Name = trans.SaveAs;
                                tmp_CL_Rover.Path = Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpRover.DefaultPath, trans.SaveAs);
                                tmp_CL_Rover.Changed = DateTime.Now;
                                Cl_XmlSerDeser<CL_Rover>.SerializeXmlFile(Path.Combine(Handling.m_csTemp, saveAs, "Rover" + ".xml"), tmp_CL_Rover);
                            }
                            catch
                            { throw; }
                            break;

                        case "btn_Stab":
                            output = Path.Combine(trans.FileComplete, @"Stab", @"Stab_" + trans.SaveAs);
                            saveAs = trans.SaveAs;

                            Directory.CreateDirectory(Path.Combine(Handling.m_csTemp, saveAs));

                            try
                            {
                                // The Stab file is written again under its export name inside the
                                // temp folder saveAs, which is the folder that gets zipped.
                                CL_Stab tmp_CL_Stab = Cl_XmlSerDeser<CL_Stab>.DeserializeXMLFile(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpStab.Path));
                                tmp_CL_Stab.Name = trans.SaveAs;
                                tmp_CL_Stab.Changed = DateTime.Now;
                                Cl_XmlSerDeser<CL_Stab>.SerializeXmlFile(Path.Combine(Handling.m_csTemp, trans.SaveAs, tmp_CL_Stab.Name + ".xml"), tmp_CL_Stab);
                            }
                            catch
                            { throw; }
                            break;
                        default:
                            break;
                    }

                    output += ".zip";

                    // The folder part of output is everything before the last backslash. It is
                    // created if missing. If it already exists and holds a file with the same
                    // name, the export stops with an info box.
                    if (!Directory.Exists(output.Substring(0, output.LastIndexOf("\\"))))
                        Directory.CreateDirectory(output.Substring(0, output.LastIndexOf("\\")));
                    else if (File.Exists(output))
                    {
                        using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                            new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "{0} existiert schon.| Bitte anderen Namen wählen.")), App.Translate("Glossar_Datei", "Datei")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                        {
                            if (mmb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                mmb.Dispose();
                            }
                            BrilaZa_Tools.StopSplash();
                            return;
                        }
                    }

                    // Zips the staged folder, then removes the whole temp folder before the
                    // success box shows the final path.
                    CL_ZipUtils.ZipFiles(Path.Combine(Handling.m_csTemp, saveAs), output, string.Empty);

                    Directory.Delete(Handling.m_csTemp, true);

                    BrilaZa_Tools.StopSplash();
                    using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                    new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(string.Format(App.Translate("INFO_ActionErfolgreichAbgeschlossen", "{0} erforlgreich abgeschlossen."), App.Translate("Glossar_Export", "Export")) + "|" + App.Translate("", "Ablagepfad") + ":|" + output), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        if (mmb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            mmb.Dispose();
                        }
                    }
                }
            }
            catch
            {
                // Any failure ends here with a generic warning, including a missing Rover.xml or
                // Stab file rethrown above. The temp folder is then left in place.
                using (OBMENOMessageBoxen.ObmenoMessageBox mmb =
                new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Die Aktion war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    if (mmb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        mmb.Dispose();
                    }
                }
            }
            BrilaZa_Tools.StopSplash();
        }

        /// <summary>
        /// After an OK/Cancel prompt, moves the selected entry from the current tree to the deleted
        /// tree by replacing current with deleted in its path; nothing is removed. If the target
        /// already exists, a timestamp in yyyy-MM-dd_HH-mm-ss form is appended. Errors are only
        /// logged.
        /// </summary>
        private void btn_auswahl_Loeschen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (OBMENOMessageBoxen.ObmenoMessageBox mmb = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OKCANCEL, "Soll das ausgewählte Element gelöscht werden? ", new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    if (mmb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        mmb.Dispose();
                    }
                    // Only an explicit Cancel stops the delete. Any other dialog result goes on
                    // with the move.
                    if (mmb.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }

                }

                switch (menue)
                {
                    case "btn_Baustelle":
                        // Deleting the committed Baustelle also clears the committed Gewerk and
                        // sets the label from the blank Baustelle.
                        if (CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name == CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name)
                        {
                            CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle = new CL_Baustelle();
                            CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk = new CL_Gewerk();
                            lbl_Baustelle.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name;
                        }

                        // The deleted root for this category is created first, because
                        // Directory.Move needs the destination's parent to exist.
                        if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.DefaultPath.Replace("current", "deleted")))
                        {
                            Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.DefaultPath.Replace("current", "deleted"));
                        }

                        if (Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path.Replace("current", "deleted"))) ////wenn eins vorhanden dann umbenennen
                        {
                            // For a folder X under current, when X already exists under deleted,
                            // the move goes to X followed by the timestamp under deleted. The
                            // replacement runs after the timestamp is appended and affects each
                            // occurrence of current in the path.
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path, (CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")).Replace("current", "deleted"));
                        }
                        else
                        {
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path.Replace("current", "deleted"));
                        }

                        // The list is rebuilt for the same category so the moved entry no longer
                        // appears.
                        btn_Menue_Click(null, e);

                        break;

                    case "btn_Rover":
                        if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpRover.DefaultPath.Replace("current", "deleted")))
                        {
                            Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clTmpRover.DefaultPath.Replace("current", "deleted"));
                        }

                        if (Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpRover.Path.Replace("current", "deleted")))
                        {
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpRover.Path, (CL_OBMENO_Pilot_Global.m_clTmpRover.Path + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")).Replace("current", "deleted"));
                        }
                        else
                        {
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpRover.Path, CL_OBMENO_Pilot_Global.m_clTmpRover.Path.Replace("current", "deleted"));
                        }

                        btn_Menue_Click(null, e);
                        break;

                    case "btn_Stab":
                        if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpStab.DefaultPath.Replace("current", "deleted")))
                        {
                            Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clTmpStab.DefaultPath.Replace("current", "deleted"));
                        }

                        if (File.Exists(CL_OBMENO_Pilot_Global.m_clTmpStab.Path.Replace("current", "deleted")))
                        {
                            // For a Stab file the timestamp goes before the extension. The new
                            // name is the path up to its last dot with current replaced, then the
                            // timestamp, then .xml.
                            File.Move(CL_OBMENO_Pilot_Global.m_clTmpStab.Path, CL_OBMENO_Pilot_Global.m_clTmpStab.Path.Substring(0, CL_OBMENO_Pilot_Global.m_clTmpStab.Path.LastIndexOf(".")).Replace("current", "deleted") + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".xml");
                        }
                        else
                        {
                            File.Move(CL_OBMENO_Pilot_Global.m_clTmpStab.Path, CL_OBMENO_Pilot_Global.m_clTmpStab.Path.Replace("current", "deleted"));
                        }

                        btn_Menue_Click(null, e);

                        break;

                    case "btn_Gewerk":
                        if (!Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpGewerk.DefaultPath.Replace("current", "deleted")))
                        {
                            Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clTmpGewerk.DefaultPath.Replace("current", "deleted"));
                        }

                        if (Directory.Exists(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path.Replace("current", "deleted"))) ////wenn eins vorhanden dann umbenennen
                        {
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path, (CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")).Replace("current", "deleted"));
                        }
                        else
                        {
                            Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path, CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path.Replace("current", "deleted"));
                        }

                        btn_Menue_Click(null, e);
                        break;
                }

                Logger.writeToLogFile("Löschen erfolgreich");
            }
            catch (Exception ex)
            {
                // The exception text is written to the log, and no message is shown to the user.
                Logger.writeToLogFile("Löschen fehlgeschlagen: " + ex);
            }

            // The overview and detail grids are hidden afterwards. After a successful move this
            // leaves the category list visible as btn_Menue_Click set it.
            grid_Uebersicht.Visibility = Visibility.Hidden;
            Grid_Details.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Overview state: the parent's flag is shown, only the summary grid is visible, back is
        /// hidden and Konfig is offered.
        /// </summary>
        private void uebersicht()
        {
            m_clParentPage.ShowFlag();
            grid_Uebersicht.Visibility = Visibility.Visible;
            grid_auwahl.Visibility = Visibility.Hidden;
            Grid_Details.Visibility = Visibility.Hidden;

            btn_Zurück.Visibility = Visibility.Hidden;
            btn_Konfig.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// List state: the selection grid and its action buttons are shown, back replaces Konfig,
        /// and the four category buttons are enabled again after neu_detail locked them.
        /// </summary>
        private void auswahl()
        {
            if (BrilaZa_Main.Benutzer > 0)
            {

            }
            else
            {
            }

            grid_Uebersicht.Visibility = Visibility.Hidden;
            grid_auwahl.Visibility = Visibility.Visible;
            grid_auwahl_button.Visibility = Visibility.Visible;
            Grid_Details.Visibility = Visibility.Hidden;
            btn_Zurück.Visibility = Visibility.Visible;
            btn_Konfig.Visibility = Visibility.Hidden;
            MenuEnable(true);
        }

        /// <summary>
        /// Edit state: only the detail frame is visible, and the category buttons are disabled so
        /// the state key cannot change while a page is open.
        /// </summary>
        private void neu_detail()
        {
            grid_Uebersicht.Visibility = Visibility.Hidden;
            grid_auwahl.Visibility = Visibility.Hidden;
            Grid_Details.Visibility = Visibility.Visible;
            btn_Zurück.Visibility = Visibility.Visible;
            btn_Konfig.Visibility = Visibility.Hidden;
            MenuEnable(false);
        }

        /// <summary>
        /// Turns all four category buttons on or off together. auswahl calls it with true and
        /// neu_detail with false.
        /// </summary>
        internal void MenuEnable(bool IsEnable)
        {
            btn_Baustelle.IsEnabled = IsEnable;
            btn_Gewerk.IsEnabled = IsEnable;
            btn_Rover.IsEnabled = IsEnable;
            btn_Stab.IsEnabled = IsEnable;
        }

        /// <summary>
        /// Fills a list box with one item per subdirectory of _path, with the folder name as
        /// Content and the full path as Tag. The item named selectedElement is preselected and
        /// scrolled into view, an item named ignoreElement is left out, and the first item is
        /// chosen if nothing else is selected. Any exception, such as a missing folder or a null
        /// selectedElement, leaves the list cleared or only partly filled.
        /// </summary>
        public static void dir(string _path, string selectedElement, string ignoreElement, ListBox LV)
        {
            try
            {
                LV.Items.Clear();
                foreach (var item in Directory.GetDirectories(_path))
                {
                    System.Windows.Controls.ListBoxItem dirItems = new System.Windows.Controls.ListBoxItem();
                    dirItems.Content = Path.GetFileName(item);
                    dirItems.Tag = item;
                    if (dirItems.Content.ToString() == selectedElement.ToString())
                    {
                        dirItems.IsSelected = true;
                    }
                    // The ignored item can still have IsSelected set, but it is never added, so it
                    // cannot become the selection.
                    if (dirItems.Content.ToString() != ignoreElement)
                        LV.Items.Add(dirItems);

                    if (dirItems.IsSelected)
                        LV.ScrollIntoView(dirItems);
                }
                if (LV.SelectedIndex == -1)
                    LV.SelectedIndex = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// File version of dir for Stab entries, always filling listBox_Auswahl. Only files whose
        /// extension is exactly .xml, compared as a case-sensitive string, are listed. Each shows
        /// its name without extension and keeps the full file path as Tag, and there is no ignore
        /// parameter.
        /// </summary>
        private void dir_xml(string _path, string selectedElement)
        {
            try
            {
                listBox_Auswahl.Items.Clear();
                foreach (var item in Directory.GetFiles(_path))
                {
                    if (Path.GetExtension(item) == ".xml")
                    {

                        System.Windows.Controls.ListBoxItem dirItems = new System.Windows.Controls.ListBoxItem();
                        dirItems.Content = Path.GetFileNameWithoutExtension(item);
                        dirItems.Tag = item;
                        if (dirItems.Content.ToString() == selectedElement.ToString())
                        {
                            dirItems.IsSelected = true;
                        }

                        listBox_Auswahl.Items.Add(dirItems);

                        if (dirItems.IsSelected)
                            listBox_Auswahl.ScrollIntoView(dirItems);
                    }
                }
                if (listBox_Auswahl.SelectedIndex == -1)
                    listBox_Auswahl.SelectedIndex = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the chosen item into the staged object of the active category. Clear runs first,
        /// then Name comes from Content and Path from Tag, which is a folder for three categories
        /// and an xml file for Stab. It also fires for selections made by dir and dir_xml, so
        /// opening a list already stages the preselected entry.
        /// </summary>
        private void listBox_Auswahl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (listBox != null)
            {
                System.Windows.Controls.ListBoxItem selectedItem = (System.Windows.Controls.ListBoxItem)listBox.SelectedItem;
                // A change to no selection, as when the list is cleared, leaves the staged object
                // as it is.
                if (listBox_Auswahl.SelectedItem != null)
                {
                    switch (menue)
                    {
                        case "btn_Baustelle":
                            CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Clear();
                            CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name = selectedItem.Content.ToString();
                            CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Path = selectedItem.Tag.ToString();
                            break;
                        case "btn_Rover":
                            CL_OBMENO_Pilot_Global.m_clTmpRover.Clear();
                            CL_OBMENO_Pilot_Global.m_clTmpRover.Name = selectedItem.Content.ToString();
                            CL_OBMENO_Pilot_Global.m_clTmpRover.Path = selectedItem.Tag.ToString();
                            break;
                        case "btn_Stab":
                            CL_OBMENO_Pilot_Global.m_clTmpStab.Clear();

                            CL_OBMENO_Pilot_Global.m_clTmpStab.Name = selectedItem.Content.ToString();
                            CL_OBMENO_Pilot_Global.m_clTmpStab.Path = selectedItem.Tag.ToString();
                            break;
                        case "btn_Gewerk":
                            CL_OBMENO_Pilot_Global.m_clTmpGewerk.Clear();

                            CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name = selectedItem.Content.ToString();
                            CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path = selectedItem.Tag.ToString();
                            break;
                    }
                    // Remembered as the default export name.
                    m_AuswahlSelekt = selectedItem.Content.ToString();
                }
            }
        }


        /// <summary>
        /// Scans only the top level of GewerkDirectory for a file named exactly PointsAndLines.xml
        /// and sets its FullFileName to the file's own current path. A file that cannot be read or
        /// written is skipped silently. The folder itself must exist, or GetFiles throws into the
        /// caller's catch.
        /// </summary>
        private void Import_Update_PaL_FullFileName(string GewerkDirectory)
        {
            foreach (string file in Directory.GetFiles(GewerkDirectory))
            {
                if (Path.GetFileName(file) == "PointsAndLines.xml")
                {
                    try
                    {
                        CL_obmenoPointsAndLines tmp_PaL = obmeno.Util.Cl_XmlSerDeser<CL_obmenoPointsAndLines>.DeserializeXMLFile(file);

                        tmp_PaL.FullFileName = file;
                        obmeno.Util.Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(file, tmp_PaL);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same rewrite as Import_Update_PaL_FullFileName, but for a top-level CheckPoints.xml in a
        /// Baustelle folder.
        /// </summary>
        private void Import_Update_CheckPoints_FullFileName(string BaustellenDirectory)
        {
            foreach (string file in Directory.GetFiles(BaustellenDirectory))
            {
                if (Path.GetFileName(file) == "CheckPoints.xml")
                {
                    try
                    {
                        obmeno.CL_obmenoCheckPoints tmp_CheckPoints = obmeno.Util.Cl_XmlSerDeser<obmeno.CL_obmenoCheckPoints>.DeserializeXMLFile(file);
                        tmp_CheckPoints.FullFileName = file;
                        obmeno.Util.Cl_XmlSerDeser<obmeno.CL_obmenoCheckPoints>.SerializeXmlFile(file, tmp_CheckPoints);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Sets FullFileName in the staged file at OutputFilePath to the given path. A missing or
        /// unreadable file is ignored, so an entry without PointsAndLines.xml still exports.
        /// </summary>
        private void Export_Update_PaL_FullFileName(string OutputFilePath, string PaL_FullFileName)
        {
            try
            {
                CL_obmenoPointsAndLines tmp_PaL = Cl_XmlSerDeser<CL_obmenoPointsAndLines>.DeserializeXMLFile(OutputFilePath);
                tmp_PaL.FullFileName = PaL_FullFileName;
                Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(OutputFilePath, tmp_PaL);
            }
            catch
            {
            }
        }

        /// <summary>
        /// CheckPoints version of Export_Update_PaL_FullFileName. A missing staged CheckPoints.xml
        /// is likewise ignored.
        /// </summary>
        private void Export_Update_CheckPoints_FullFileName(string OutputFilePath, string CheckPoints_FullFileName)
        {
            try
            {
                obmeno.CL_obmenoCheckPoints tmp_CheckPoints = Cl_XmlSerDeser<obmeno.CL_obmenoCheckPoints>.DeserializeXMLFile(OutputFilePath);
                tmp_CheckPoints.FullFileName = CheckPoints_FullFileName;
                Cl_XmlSerDeser<obmeno.CL_obmenoCheckPoints>.SerializeXmlFile(OutputFilePath, tmp_CheckPoints);
            }
            catch
            {
            }
        }

        private void EventTranslate(object sender, EventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// Replaces each button caption through App.Translate with a fixed key, passing the caption
        /// now shown as the second argument. It runs from the constructor and again on every
        /// BrilaZa_Main.TranslateEvent.
        /// </summary>
        private void Translate()
        {
            btn_Baustelle.Content = App.Translate("BUT_Baustelle", btn_Baustelle.Content.ToString());
            btn_Gewerk.Content = App.Translate("BUT_Gewerk", btn_Gewerk.Content.ToString());
            btn_Rover.Content = App.Translate("BUT_Rover", btn_Rover.Content.ToString());
            btn_Stab.Content = App.Translate("BUT_Stab", btn_Stab.Content.ToString());
            btn_Konfig.Content = App.Translate("Glossar_Konfig", btn_Konfig.Content.ToString());
            btn_auswahl_Loeschen.Content = App.Translate("Glossar_Löschen", btn_auswahl_Loeschen.Content.ToString());
            btn_auswahl_Detail.Content = App.Translate("Glossar_Detail", btn_auswahl_Detail.Content.ToString());
            btn_auswahl_Neu.Content = App.Translate("Glossar_Neu", btn_auswahl_Neu.Content.ToString());

            btn_auswahl_Import.Content = App.Translate("Glossar_Import", btn_auswahl_Import.Content.ToString());
            btn_auswahl_Export.Content = App.Translate("Glossar_Export", btn_auswahl_Export.Content.ToString());
        }
    }
}
