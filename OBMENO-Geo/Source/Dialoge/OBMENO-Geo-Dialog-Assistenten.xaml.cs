/*
 * Offers a small chooser window from which the user starts one of the parent page's assistants
 * through the parent's main menu. The window hides itself before handing over to the assistant
 * command. The constructor translates the header and button captions and keeps the parent page. It
 * then reads file version information for two libraries under the parent's startup path into
 * fields. The Baugrube button first checks whether it is flagged as disabled-with-click; if so, it
 * shows a licence warning instead of launching. Cancel and the picture element both close the
 * window with a false dialog result.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;

using OBMENOTastatur;


namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Assistenten.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Assistenten : Window
    {
        #region Eigene .Net DLL Module
        private FileVersionInfo Fvi_Volumen;
        private FileVersionInfo Fvi_Baugrube;
        #endregion

        #region Parent Zeiger
        /// <summary>
        /// Set once in the constructor; later steps use it for m_csStartupPath and m_clMainMenu, so
        /// it must be assigned before the version lookups below.
        /// </summary>
        private BrilaZa_Arbeiten m_clParentPage = null;								// Zeiger auf das Parent rufende FenstergetInfo_Thingl
        #endregion 

        #region Define
        string csVersion_Volumenassisten = String.Empty;
        string csVersion_Baugrubenassisten = String.Empty;
        #endregion

        public BrilaZa_Dialog_Assistenten(BrilaZa_Arbeiten clParentPage)
        {
            InitializeComponent();
            // Runs after InitializeComponent because Translate reads the captions loaded from XAML
            // and uses them as fallback text.
            Translate();

            m_clParentPage = clParentPage;

            // GetVersionInfo throws FileNotFoundException when the library is missing from the
            // startup folder, so the window cannot be constructed without both files.
            Fvi_Volumen = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(m_clParentPage.m_csStartupPath, "OBMENO-Volumen.dll"));
            Fvi_Baugrube = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(m_clParentPage.m_csStartupPath, "OBMENO-Baugrube.dll"));

            // FileVersion is null when a file carries no version resource, so these strings can
            // end up null rather than empty.
            csVersion_Volumenassisten = Fvi_Volumen.FileVersion;
            csVersion_Baugrubenassisten = Fvi_Baugrube.FileVersion;

        }

        #region Controlls
        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btn_Volumen_Click(object sender, RoutedEventArgs e)
        {
            // Hide keeps the window object alive instead of closing it and leaves DialogResult
            // unset before the assistant command runs.
            this.Hide();
            m_clParentPage.m_clMainMenu.Command_Volumen();
        }

        private void btn_Baugrube_Click(object sender, RoutedEventArgs e)
        {
            // A button marked disable-with-click still receives clicks, so the licence state is
            // checked here and the assistant is not started in that case.
            if (obmeno.WPF.OBMENO_Button.obmenoButtonExtension.GetIsDisableWithClick(btn_Baugrube))
            {
                // The using block disposes the message box after its modal ShowDialog returns; it
                // is placed at (0,0) with a fixed 720 by 560 size and uses the configured country
                // code.
                using (OBMENOMessageBoxen.ObmenoMessageBox message = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warnung,
                                                                                                OBMENOMessageBoxen.ButLayout.OK,
                                                                                                App.Translate("MSG_invalidLicense", "Ungültige Lizenz. \n \nBitte setzen sie sich mit OBMENO in Verbindung"),
                                                                                                new System.Drawing.Point(0, 0),
                                                                                                new System.Drawing.Size(720, 560),
                                                                                                BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    message.ShowDialog();
                }
            }
            else
            {
                this.Hide();
                m_clParentPage.m_clMainMenu.Command_Baugrube();
            }
        }

        private void btn_Bauhelfer_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion

        #region Methods
        #region Translate
        private void Translate()
        {
            // Each caption is looked up by key, with the control's current text passed as the
            // fallback.
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelAssistenten", lbl_Kopf.Content.ToString());
            btn_Volumen.Content = App.Translate("Glossar_Volumen", btn_Volumen.Content.ToString());
            btn_Baugrube.Content = App.Translate("Glossar_Baugrube", btn_Baugrube.Content.ToString());
            btn_Bauhelfer.Content = App.Translate("Glossar_Bauhelfer", btn_Bauhelfer.Content.ToString());

        }

        #endregion
        #endregion
    }
}
