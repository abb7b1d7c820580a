/*
 * Lets the user name a Baustelle and pick a Lokalisierung file and a Festpunkte file, then creates
 * or updates the matching folder on disk when BrilaZa_Start raises its events. While the control
 * is visible, it attaches Baustelle_Neu, Baustelle_Detail and Baustelle_ändern to the static
 * events Baustelle_anlegen, Details and Baustelle_ändern, and it detaches them when hidden. The
 * two file pickers keep the full source path in a private field, show only the file name in the
 * label and set a change flag. The event handlers read those fields and labels to copy or replace
 * files through m_Dateihandling. Every Festpunkte file is run through ConvertCsvtoKoo into a
 * temporary folder first, so the name handed on ends in .koo.
 * CL_OBMENO_Pilot_Global.m_clTmpBaustelle supplies the existing name, folder and file names when
 * an existing Baustelle is edited.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Forms;
using System.IO;

using obmeno.PaL;
using CL_gtcString = aldenor.Tools.CL_aldenorString;
using gtc.DGM;

using OBMENOTastatur;
using OBMENOMessageBoxen;
using OBMENO_Explorer_WPF;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Config_Baustelle.xaml
    /// </summary>
    public partial class BrilaZa_Config_Baustelle : System.Windows.Controls.UserControl
    {
        internal CL_gtcDGM_App m_clDGMApp = new CL_gtcDGM_App();

        // Membervariable ---------------------------------------------------------
        private bool _bNeu = false;
        /// <summary>
        /// Set only by a confirmed Lokalisierung selection and reset each time the control becomes
        /// visible. Baustelle_ändern acts on the file only while it is set, and clears it after
        /// handling.
        /// </summary>
        private bool _bLokalisierung_change = false;
        /// <summary>
        /// Same role as _bLokalisierung_change, for the Festpunkte file.
        /// </summary>
        private bool _bFestpunkte_change = false;

        /// <summary>
        /// Full source path (FileComplete) of the chosen Lokalisierung file; the label holds only
        /// the bare file name, which becomes the target name when copying.
        /// </summary>
        private string _csLokalisierung_path = string.Empty;
        /// <summary>
        /// Full source path of the chosen Festpunkte file; it is the input to ConvertCsvtoKoo, not
        /// the file that ends up in the Baustelle folder.
        /// </summary>
        private string _csFestpunkte_path = string.Empty;

        // Klassenvariable --------------------------------------------------------
        private BrilaZa_Tools.Dateihandling m_Dateihandling = new BrilaZa_Tools.Dateihandling();

        public BrilaZa_Config_Baustelle()
        {
            // Translation must run after InitializeComponent because it reads the XAML label texts
            // as fallback values.
            this.InitializeComponent();
            this.Translation();
        }

        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            // The on-screen keyboard works on a WinForms TextBox, so one is created and seeded
            // with the current label text to carry the input in and out.
            System.Windows.Forms.TextBox clTextBox = new System.Windows.Forms.TextBox();
            clTextBox.Text = txt_Name.Content.ToString();

            using (TastaturAlpha clTastaturAlpha = new TastaturAlpha(clTextBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clTastaturAlpha.ShowDialog();

                if (clTastaturAlpha.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Empty or whitespace-only input after OK leaves the label as it was.
                    if (!String.IsNullOrWhiteSpace(clTextBox.Text))
                    {
                        // The name is used as a folder name under m_clTmpBaustelle.DefaultPath; an
                        // existing folder of that name counts as an existing Baustelle.
                        string path = Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.DefaultPath, clTextBox.Text);

                        if (!Directory.Exists(path))
                        {
                            txt_Name.Content = clTextBox.Text;
                        }
                        else
                        {
                            using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox
                                (MsgTitle.Warning,
                                 ButLayout.Ok,
                                 String.Format(CL_gtcString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")), App.Translate("Glossar_Baustelle", "Baustelle")),
                                 new System.Drawing.Point(0, 0),
                                 new System.Drawing.Size(720, 560),
                                 CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                clMessageBox.ShowDialog();

                                // The rejected name is shown and the keyboard reopens through a
                                // recursive call, so the user keeps being asked until they enter a
                                // name with no folder, enter blank text, or cancel.
                                txt_Name.Content = clTextBox.Text;
                                this.txt_Name_Click(this, e);
                            }
                        }
                    }
                }
                else
                {
                    // Cancelling the keyboard clears the name, even one entered earlier.
                    txt_Name.Content = String.Empty;
                }
            }

        }

        private void txt_Festpunkte_Click(object sender, RoutedEventArgs e)
        {
            string strFileFilter = "Festpunkt Dateien (*.koo *.csv *.txt)|*.koo *.csv *.txt" +
                "|" + "Alle Dateien (*.*)|*.*";

            Transfer clExplorer = new Transfer();

            clExplorer.LoadSave = DialogType.Load;
            clExplorer.Title = "OBMENO-Geo Festpunktdatei laden";
            clExplorer.AddExtension = true;
            clExplorer.DefaultExt = String.Empty;
            clExplorer.InitialDirectory = BrilaZa_Start.m_WorkingDir;
            clExplorer.FileName = "";
            clExplorer.Filter = strFileFilter;
            clExplorer.PreviewWindow = false;

            clExplorer.ShowDialog();

            // State changes only on a confirmed selection; the chosen directory also becomes the
            // start folder for the next picker, shared through BrilaZa_Start.m_WorkingDir.
            if (clExplorer.DialogResult == true)
            {
                _csFestpunkte_path = clExplorer.FileComplete;

                txt_Festpunkte.Content = clExplorer.FileName;
                BrilaZa_Start.m_WorkingDir = clExplorer.FileDirectory;

                _bFestpunkte_change = true;
            }

            // Runs even after a cancel, so the delete button always matches the label.
            this.CheckForBtnDelet();
        }

        private void txt_Lokalisierung_Click(object sender, EventArgs e)
        {
            string strFileFilter = "OBMENO-Lokalisierungsdatei (*.loc *.utm .loc_trans)|*.loc *.utm *.loc_trans";

            Transfer clExplorer = new Transfer();

            clExplorer.LoadSave = DialogType.Load;
            clExplorer.Title = "OBMENO-Geo Lokalisierung laden";
            clExplorer.AddExtension = true;
            // Unlike the Festpunkte picker, this one sets .loc as the default extension.
            clExplorer.DefaultExt = ".loc";
            clExplorer.InitialDirectory = BrilaZa_Start.m_WorkingDir;
            clExplorer.FileName = String.Empty;
            clExplorer.Filter = strFileFilter;
            clExplorer.PreviewWindow = false;

            clExplorer.ShowDialog();

            if (clExplorer.DialogResult == true)
            {
                _csLokalisierung_path = clExplorer.FileComplete;

                txt_Lokalisierung.Content = clExplorer.FileName;
                BrilaZa_Start.m_WorkingDir = clExplorer.FileDirectory;

                _bLokalisierung_change = true;
            }

            this.CheckForBtnDelet();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
           
            // m_bNeu is read on every visibility change, so the caller must set it before showing
            // the control.
            _bNeu = CL_OBMENO_Pilot_Global.m_bNeu;

            if ((bool)e.NewValue == true)
            {
                // Attaching on show and detaching on hide keeps the handlers from being added
                // twice across repeated show/hide cycles.
                BrilaZa_Start.Baustelle_anlegen += Baustelle_Neu;
                BrilaZa_Start.Details += Baustelle_Detail;
                BrilaZa_Start.Baustelle_ändern += Baustelle_ändern;

                // Clearing both flags makes Baustelle_ändern ignore selections made during an
                // earlier visible period.
                _bLokalisierung_change = false;
                _bFestpunkte_change = false;

                if (!_bNeu)
                {
                    // Editing mode locks the name: Baustelle_ändern never reads txt_Name, so a
                    // changed name would not be applied.
                    txt_Name.IsEnabled = false;

                    CL_OBMENO_Pilot_Global.m_clTmpBaustelle.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath);

                    txt_Name.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name;
                    txt_Lokalisierung.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Lokalisierung;
                    txt_Festpunkte.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Festpunkte;
                }
                else
                {
                    txt_Name.IsEnabled = true;

                    txt_Name.Content = String.Empty;
                    txt_Lokalisierung.Content = String.Empty;
                    txt_Festpunkte.Content = String.Empty;
                }
                this.CheckForBtnDelet();
            }
            else
            {
                BrilaZa_Start.Baustelle_anlegen -= Baustelle_Neu;
                BrilaZa_Start.Details -= Baustelle_Detail;
                BrilaZa_Start.Baustelle_ändern -= Baustelle_ändern;
            }
        }

        private void CheckForBtnDelet()
        {
            // Hidden rather than Collapsed keeps the buttons' layout space. A delete button is
            // shown only while its label holds a file name.
            btn_Lokalisierung_löschen.Visibility = String.IsNullOrEmpty(txt_Lokalisierung.Content.ToString()) ? Visibility.Hidden : Visibility.Visible;
            btn_Festpunkte_löschen.Visibility = String.IsNullOrEmpty(txt_Festpunkte.Content.ToString()) ? Visibility.Hidden : Visibility.Visible;
        }

        private void Baustelle_Neu(object sender, EventArgs e)
        {
            // Any exception in this handler, including from directory creation, conversion or
            // copying, ends in the same generic failure message box.
            try
            {
                //4500
                if (!String.IsNullOrEmpty(txt_Name.Content.ToString()))
                {
                    string path = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.DefaultPath, txt_Name.Content.ToString());

                    if (!Directory.Exists(path))
                    {
                        // Creating the Gewerk subfolder also creates the Baustelle folder itself.
                        Directory.CreateDirectory(Path.Combine(path,"Gewerk"));

                        if (!String.IsNullOrEmpty(txt_Lokalisierung.Content.ToString()))
                        {
                            // Copies from the stored full source path into the new folder, using
                            // the label text as the target file name.
                            this.m_Dateihandling.Copy(_csLokalisierung_path, path, txt_Lokalisierung.Content.ToString());

                        }
                        if (!String.IsNullOrEmpty(txt_Festpunkte.Content.ToString()))
                        {
                            string alt_csFestpunkte_path = "C:\\obmeno-pilot-data\\OBMENO-Geo\\Temp1";
                            // The temporary folder is created here and removed recursively after
                            // the copy, together with anything else inside it.
                            Directory.CreateDirectory(alt_csFestpunkte_path);
                            string name = Path.GetFileNameWithoutExtension(_csFestpunkte_path);
                            //falls die Endung keine .koo ist, müssen wir das umbenennen
                            name += ".koo";
                            string temp = Path.Combine(alt_csFestpunkte_path, name);

                            obmeno.PaL.CL_obmenoFixAndStakeOutPoints clDataExchange = new CL_obmenoFixAndStakeOutPoints(AppDomain.CurrentDomain.BaseDirectory);
                            // Writes the converted file into the temporary folder; the copy below
                            // then takes it from there under the .koo name.
                            clDataExchange.ConvertCsvtoKoo(_csFestpunkte_path, temp);

                            this.m_Dateihandling.Copy( temp, path, name);

                            //löschen des "alt_cs_Festpunkte_path"
                            Directory.Delete(alt_csFestpunkte_path, true);

                        }

                        // The name is stored only after the folder was created and any chosen
                        // files were copied. It is stored even when neither file was chosen.
                        CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name = txt_Name.Content.ToString();
                    }
                    else
                    {
                        using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox
                                   (MsgTitle.Warning,
                                    ButLayout.Ok,
                                    CL_gtcString.DefLinesCrLf(String.Format(App.Translate("WARN_ExistiertSchon", "{0} existiert schon. |{0} wurde nicht angelegt"), App.Translate("Glossar_Baustelle", "Baustelle"))),
                                    new System.Drawing.Point(0, 0),
                                    new System.Drawing.Size(720, 560),
                                    CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                        {
                            clMessageBox.ShowDialog();
                        }
                    }
                }
                else
                {
                    using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox
                               (MsgTitle.Warning,
                                ButLayout.Ok,
                                CL_gtcString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Anlegen nicht möglich. Versuchen sie es bitte erneut")),
                                new System.Drawing.Point(0, 0),
                                new System.Drawing.Size(720, 560),
                                CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        clMessageBox.ShowDialog();
                    }
                }
            }
            catch
            {
                using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox
                               (MsgTitle.Warning,
                                ButLayout.Ok,
                                CL_gtcString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Anlegen nicht möglich. Versuchen sie es bitte erneut")),
                                new System.Drawing.Point(0, 0),
                                new System.Drawing.Size(720, 560),
                                CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    clMessageBox.ShowDialog();
                }
            }
        }

        private void Baustelle_Detail(object sender, EventArgs e)
        {
            // Fills the labels from the shared m_clTmpBaustelle values; the change flags and
            // delete buttons are left as they are.
            txt_Name.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Name;
            txt_Festpunkte.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Festpunkte;
            txt_Lokalisierung.Content = CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Lokalisierung;
        }

        private void Baustelle_ändern(object sender, EventArgs e)
        {
            // Each file is handled only if its label is non-empty and it was chosen since the
            // control last became visible. This handler has no try/catch, so exceptions reach
            // whoever raises BrilaZa_Start.Baustelle_ändern.
            if (!String.IsNullOrEmpty(txt_Lokalisierung.Content.ToString()) && _bLokalisierung_change)
            {
                // If the Baustelle already has a Lokalisierung file, Modify is given the folder
                // and the new source path; otherwise the file is copied in under the label's name.
                if (!String.IsNullOrEmpty(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Lokalisierung))
                {
                    this.m_Dateihandling.Modify(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, _csLokalisierung_path);
                }
                else
                {
                    this.m_Dateihandling.Copy(_csLokalisierung_path, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, txt_Lokalisierung.Content.ToString());
                }
                _bLokalisierung_change = false;
            }

            if (!String.IsNullOrEmpty(txt_Festpunkte.Content.ToString()) && _bFestpunkte_change)
            {
                string alt_csFestpunkte_path = "C:\\obmeno-pilot-data\\OBMENO-Geo\\Temp1";
                Directory.CreateDirectory(alt_csFestpunkte_path);
                string name = Path.GetFileNameWithoutExtension(_csFestpunkte_path);
                //falls die Endung keine .koo ist, müssen wir das umbenennen
                name += ".koo";
                string temp = Path.Combine(alt_csFestpunkte_path, name);

                obmeno.PaL.CL_obmenoFixAndStakeOutPoints clDataExchange = new CL_obmenoFixAndStakeOutPoints(AppDomain.CurrentDomain.BaseDirectory);
                // Uses the same temporary .koo conversion as Baustelle_Neu before the file is put
                // into the Baustelle folder.
                clDataExchange.ConvertCsvtoKoo(_csFestpunkte_path, temp);

                if (!String.IsNullOrEmpty(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Festpunkte))
                {
                    this.m_Dateihandling.Modify(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath,  temp);
                }
                else
                {
                    this.m_Dateihandling.Copy(temp, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, name);
                }

                //löschen des "alt_cs_Festpunkte_path"
                Directory.Delete(alt_csFestpunkte_path, true);
 
                // Cleared only after all steps succeeded, so an exception above leaves the flag
                // set and the change is tried again on the next event.
                _bFestpunkte_change = false;
            }

        }

        private void btn_Lokalisierung_löschen_Click(object sender, RoutedEventArgs e)
        {
            // The file to clear is built from the folder and file name stored in m_clTmpBaustelle,
            // not from the label text.
            this.m_Dateihandling.Clear(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Lokalisierung));
            txt_Lokalisierung.Content = String.Empty;

            this.CheckForBtnDelet();
        }
        private void btn_Festpunkte_löschen_Click(object sender, RoutedEventArgs e)
        {
            this.m_Dateihandling.Clear(Path.Combine(CL_OBMENO_Pilot_Global.m_clTmpBaustelle.BaustellenPath, CL_OBMENO_Pilot_Global.m_clTmpBaustelle.Festpunkte));
            txt_Festpunkte.Content = String.Empty;

            this.CheckForBtnDelet();
        }

        private void Translation()
        {
            // The current XAML text is passed as the fallback when no translation is found.
            lbl_Name.Content = App.Translate("Glossar_Name", lbl_Name.Content.ToString());
            lbl_Lokaliserung.Content = App.Translate("Glossar_Lokalisierung", lbl_Lokaliserung.Content.ToString());
            lbl_Festpunkte.Content = App.Translate("Glossar_Festpunkt", lbl_Festpunkte.Content.ToString());
        }

    }
}
