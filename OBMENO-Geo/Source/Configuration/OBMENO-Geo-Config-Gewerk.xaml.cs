/*
 * Lets the user enter the name of a Gewerk on the on-screen keyboard. When BrilaZa_Start raises
 * Gewerk_anlegen or Gewerk_ändern, it creates that folder under Gewerk.DefaultPath or renames the
 * folder of m_clTmpGewerk to it. The handlers are attached only while the control is visible. Both
 * handlers write the new Name and Path back into the shared CL_OBMENO_Pilot_Global.m_clTmpGewerk,
 * whose Path the rename also reads as its source folder.
 */
using System;
using System.Windows;
using System.IO;

using aldenor.Tools;
using OBMENOTastatur;
using OBMENOMessageBoxen;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Config_Gewerk.xaml: Gewerk anlegen (Ordner unter &lt;Baustelle&gt;\Gewerk) oder umbenennen
    /// </summary>
    public partial class BrilaZa_Config_Gewerk : System.Windows.Controls.UserControl
    {
        // Membervariable ---------------------------------------------------------
        private bool _bNeu = false;

        public BrilaZa_Config_Gewerk()
        {
            this.InitializeComponent();
            this.Translation();
        }

        /// <summary>
        /// The name is edited as a copy in a WinForms TextBox, and a blank entry or a cancel keeps
        /// the old name. A name whose folder already exists, including the current name of a Gewerk
        /// being renamed, shows a warning and reopens the keyboard by calling itself again. This
        /// repeats until a free name is entered or the user cancels.
        /// </summary>
        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.TextBox clTextBox = new System.Windows.Forms.TextBox();
            clTextBox.Text = txt_Name.Content.ToString();

            using (TastaturAlpha clTastaturAlpha = new TastaturAlpha(clTextBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clTastaturAlpha.ShowDialog();

                if (clTastaturAlpha.DialogResult == System.Windows.Forms.DialogResult.OK && !String.IsNullOrWhiteSpace(clTextBox.Text))
                {
                    if (!Directory.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, clTextBox.Text)))
                    {
                        txt_Name.Content = clTextBox.Text;
                    }
                    else
                    {
                        this.Meldung(String.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")), App.Translate("Glossar_Gewerk", "Gewerk")));
                        this.txt_Name_Click(this, e);
                    }
                }
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Read from the global flag on every visibility change, so the flag must be set before
            // the control is shown.
            _bNeu = CL_OBMENO_Pilot_Global.m_bNeu;

            if ((bool)e.NewValue == true)
            {
                // Pairs with the removal below, so a hidden control does not react to the Start
                // page's events.
                BrilaZa_Start.Gewerk_anlegen += Gewerk_Neu;
                BrilaZa_Start.Gewerk_ändern += Gewerk_ändern;

                txt_Name.Content = _bNeu ? String.Empty : CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name;
            }
            else
            {
                BrilaZa_Start.Gewerk_anlegen -= Gewerk_Neu;
                BrilaZa_Start.Gewerk_ändern -= Gewerk_ändern;
            }
        }

        private void Gewerk_Neu(object sender, EventArgs e)
        {
            string path = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, txt_Name.Content.ToString());

            // The folder is checked again at creation time. An empty name or an existing folder
            // both end in the warning and leave m_clTmpGewerk unchanged.
            if (!String.IsNullOrEmpty(txt_Name.Content.ToString()) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name = txt_Name.Content.ToString();
                CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path = path;
            }
            else
            {
                this.Meldung(CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Anlegen nicht möglich. Versuchen sie es bitte erneut")));
            }
        }

        private void Gewerk_ändern(object sender, EventArgs e)
        {
            string path = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, txt_Name.Content.ToString());

            // An empty name or an unchanged path does nothing and shows no message. Paths are
            // compared as plain strings, so a change only in letter case counts as a rename.
            if (!String.IsNullOrEmpty(txt_Name.Content.ToString()) && path != CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path)
            {
                Directory.Move(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path, path);
                CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name = txt_Name.Content.ToString();
                CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path = path;
            }
        }

        private void Meldung(string csText)
        {
            using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.Ok, csText, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clMessageBox.ShowDialog();
            }
        }

        private void Translation()
        {
            lbl_Name.Content = App.Translate("Glossar_Name", lbl_Name.Content.ToString());
        }
    }
}
