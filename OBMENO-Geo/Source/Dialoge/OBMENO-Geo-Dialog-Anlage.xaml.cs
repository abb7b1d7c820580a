/*
 * Modal window for adding a media attachment to a BrilaZa_Arbeiten page, or for opening or
 * removing an existing one. When given a file name it opens in view mode, with open and delete
 * enabled and the three source buttons disabled. With a null or empty name it opens in add mode,
 * offering camera, microphone and file-explorer sources. Every successful action sets DialogResult
 * to true and leaves its result in internal fields. m_FilePath holds the new full path; on delete
 * it is emptied and the old path moves to m_csFilePathToMove, so the caller must read both after
 * ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using OBMENO_Explorer_WPF;

using OBMENOMessageBoxen;
using System.IO;
using System.Drawing.Imaging;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für Dialog_Anlage.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Anlage : Window
    {
        /// <summary>
        /// Passed on to the camera and audio dialogs.
        /// </summary>
        internal BrilaZa_Arbeiten m_clParentPage = null;

        /// <summary>
        /// Full path of the attachment under Gewerk.Medien_Path. It is null in add mode until a
        /// source succeeds.
        /// </summary>
        internal string m_FilePath = null;
        internal string m_File = null;

        // 4704 Button Anhang löschen
        internal string m_csFilePathToMove = string.Empty;

        public BrilaZa_Dialog_Anlage(BrilaZa_Arbeiten clParentPage, string File)
        {
            InitializeComponent();
            this.Translate();
            m_clParentPage = clParentPage;

            // 4702 Einbinden einer Datei
            if (!String.IsNullOrEmpty(File))
            {
                m_File = File;
                // The stored attachment name is taken to be relative to the current Gewerk media
                // folder.
                m_FilePath = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, m_File);

                btn_Open.IsEnabled = true;
                btn_Löschen.IsEnabled = true;
                btn_Cam.IsEnabled = false;
                btn_Explorer.IsEnabled = false;
                btn_Mic.IsEnabled = false;
            }
            else
            {
                btn_Open.IsEnabled = false;
                btn_Löschen.IsEnabled = false;
                btn_Cam.IsEnabled = true;
                btn_Explorer.IsEnabled = true;
                btn_Mic.IsEnabled = true;
            }
        }

        private void btn_Cam_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Dialog_WebCam clDialogWebCam = new BrilaZa_Dialog_WebCam(m_clParentPage);
            // Topmost is turned off while the child dialog runs so this window does not cover it,
            // then turned back on.
            this.Topmost = false;
            clDialogWebCam.ShowDialog();
            this.Topmost = true;

            if (clDialogWebCam.DialogResult == true)
            {
                m_FilePath = clDialogWebCam.m_FilePath;
                // Setting DialogResult closes this window and hands m_FilePath back to the caller.
                this.DialogResult = true;
            }
        }

        private void btn_Mic_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Dialog_Audio clDialogAudio = new BrilaZa_Dialog_Audio(m_clParentPage);
            this.Topmost = false;
            clDialogAudio.ShowDialog();
            this.Topmost = true;

            if (clDialogAudio.DialogResult == true)
            {
                m_FilePath = clDialogAudio.m_FilePath;
                this.DialogResult = true;
            }
        }

        private void btn_Explorer_Click(object sender, RoutedEventArgs e)
        {
            string strFileFilter = "Alle Dateien (*.*)|.*";

            Transfer clExplorer = new Transfer();

            clExplorer.LoadSave = DialogType.Load;
            clExplorer.Title = "OBMENO-Geo Anlage auswählen";
            clExplorer.AddExtension = true;
            clExplorer.FileName = "";
            clExplorer.Filter = strFileFilter;
            clExplorer.PreviewWindow = false;

            this.Topmost = false;
            clExplorer.ShowDialog();
            this.Topmost = true;

            if (clExplorer.DialogResult == true)
            {
                string strFileName = String.Empty;
                // Spaces in the chosen name become underscores before the name-clash check and the
                // copy.
                string strFileNamePath = clExplorer.FileName.Replace(" ", "_");
                //Falls es eine gleichnamige Datei gibt, wird ein Zeitstempel an den Namen angebracht
                if (System.IO.File.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, strFileNamePath)))
                {
                    string strDateiendung = System.IO.Path.GetExtension(strFileNamePath);
                    string strDatei = System.IO.Path.GetFileNameWithoutExtension(strFileNamePath);
                    // On a clash, a timestamp is inserted before the extension; for example, Foto
                    // 1.jpg becomes Foto_1_yyyy-MM-dd_HH-mm-ss.jpg with the current time filled
                    // in.
                    strFileName = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, strDatei + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + strDateiendung);
                }
                else
                    strFileName = System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, strFileNamePath);

                // The source file is copied, not moved. File.Copy without overwrite throws if the
                // target name already exists.
                System.IO.File.Copy(clExplorer.FileComplete, strFileName);

                m_FilePath = strFileName;
                this.DialogResult = true;
            }
        }

        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the picture cancels the dialog in the same way as btn_zurück.
            this.DialogResult = false;
            this.Close();
        }

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The header label acts as the drag handle for the window.
            this.DragMove();
        }


        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            // In add mode, before a source was chosen, there is nothing to show.
            if (String.IsNullOrEmpty(m_FilePath)) return;

            BrilaZa_Dialog_Medien_Anzeige clMedienAnzeige = new BrilaZa_Dialog_Medien_Anzeige(m_FilePath);
            this.Topmost = false;
            clMedienAnzeige.ShowDialog();
            this.Topmost = true;
        }

        private void btn_zurück_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        // 4704 Button Anhang löschen
        private void btn_Löschen_Click(object sender, RoutedEventArgs e)
        {
            // Deletes no file here. On OK it only moves the path into m_csFilePathToMove and
            // empties m_FilePath, leaving the removal to the caller.
            using (ObmenoMessageBox clMessageBox = new ObmenoMessageBox
                                                  (MsgTitle.Question,
                                                   ButLayout.OkCancel,
                                                   App.Translate("MSG_AnhangLöschen", "Soll der Anhang wirklich gelöscht werden"),
                                                   new System.Drawing.Point(0, 0),
                                                   new System.Drawing.Size(720, 560),
                                                   CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clMessageBox.ShowDialog();

                if (clMessageBox.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    m_csFilePathToMove = m_FilePath;
                    m_FilePath = "";
                    this.DialogResult = true;
                }
            }
        }
        //------------------------------ MISC ------------------------------

        private void Translate()
        {
            // Translation keys fall back to the XAML text when no translation is found.
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelAttachment", lbl_Kopf.Content.ToString());
            btn_Open.Content = App.Translate("Glossar_Anhang_öffnen", btn_Open.Content.ToString());
            btn_Löschen.Content = App.Translate("Glossar_Löschen", btn_Löschen.Content.ToString());
        }

    }
}
