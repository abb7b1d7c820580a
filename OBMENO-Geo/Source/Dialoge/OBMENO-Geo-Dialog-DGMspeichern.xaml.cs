/*
 * Lets the user choose a name under which a DGM is saved. Clicking the name label opens an
 * on-screen keyboard, and a non-blank entry is only accepted if no matching ".dg1" file exists yet
 * in the configured DGM folder. OK copies the label text into the public DGM_Name field and closes
 * with DialogResult true; the cancel paths set it to false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using gtc;
using aldenor.Tools;
using OBMENOMessageBoxen;
using OBMENOTastatur;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_DGMspeichern.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_DGMspeichern : Window
    {
        public BrilaZa_Arbeiten m_clParentPage = null;
        public string DGM_Name = string.Empty;

        public BrilaZa_Dialog_DGMspeichern(BrilaZa_Arbeiten clParentPage)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because Translate reads the XAML texts as
            // fallback values.
            Translate();
            m_clParentPage = clParentPage;
           
            // DGM_Name still holds its initial empty string here, so the label starts empty;
            // assigning the field later does not update the label.
            txt_Name.Content = DGM_Name;
        }

        /// <summary>
        /// Fragt den Namen ab
        /// </summary>
        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {                  
            // The WinForms TextBox only serves as the buffer that the keyboard dialog edits; its
            // Text is read once that dialog has closed.
            System.Windows.Forms.TextBox tb = new System.Windows.Forms.TextBox();
            tb.Text = txt_Name.Content.ToString() ;

            using (TastaturAlpha frmTA = new TastaturAlpha(tb, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                frmTA.ShowDialog();

                if (frmTA.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(tb.Text))
                    {
                        // For example, the entry "Feld1" checks for DGM_Path\Feld1.dg1. A blank
                        // entry or a keyboard closed without OK leaves the label unchanged.
                        if  (!System.IO.File.Exists(System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path, tb.Text + ".dg1")))
                            txt_Name.Content = tb.Text;
                        else
                        {
                            using (ObmenoMessageBox mb = new ObmenoMessageBox(MsgTitle.TITLE_Warnung, ButLayout.BUT_OK,
                                                        string.Format(App.Translate("WARN_ExistiertSchon", "{0} existiert schon.| Bitte anderen Namen wählen.").DefLinesCrLf(), App.Translate("Glossar_DGM", "DGM")),
                                                                new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560),
                                                                    CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            {
                                mb.ShowDialog();
                                // Reopens the keyboard by calling this handler again, starting
                                // from the unchanged label text. Each further rejected name adds
                                // another nested call.
                                txt_Name_Click(sender, e);
                            }
                        }  
                    }
                }
            }
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txt_Name.Content.ToString()))
            {
                using (ObmenoMessageBox mb = new ObmenoMessageBox(MsgTitle.TITLE_Warnung, ButLayout.BUT_OKCancel,
                                                    App.Translate("MSG_NichtSpeichern", "Ohne zu speichern beenden"),
                                                            new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560),
                                                                CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    mb.ShowDialog();

                    // Only Cancel aborts. After OK the dialog still closes with DialogResult true
                    // and an empty DGM_Name.
                    if (mb.DialogResult.ToString() == "Cancel")
                    {
                        return;
                    }
                }
                   
            }

            DGM_Name = txt_Name.Content.ToString();

            this.DialogResult = true;
            this.Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window shown with ShowDialog already closes it, so
            // no Close call is needed here.
            this.DialogResult = false;
        }

        private void picOBMENO_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Das Fenster kann auch über die Titelleiste verschoben werden.
        /// Voraussetzung: "WindowStyle="None""  in der XAML
        /// </summary>
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        /// <summary>
        /// Übersetzt alle Texte des Dialogs
        /// </summary>
        void Translate()
        {
            // The current XAML content is passed as the default text, so it stays visible if no
            // translation exists for the key.
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelDgmName", lbl_Kopf.Content.ToString());
            btn_OK.Content = App.Translate("Glossar_OK", btn_OK.Content.ToString());
        }
    }
}
