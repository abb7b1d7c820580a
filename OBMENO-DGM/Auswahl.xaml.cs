namespace obmeno.DGM
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using obmeno.PaL;

    /// <summary>
    /// Page for selecting a DGM of the Gewerk: extend it, show it, use it (OK), or start a new one
    /// </summary>
    public partial class Auswahl : Page
    {
        #region Private fields
        /// <summary>
        /// Parent window. Close writes the chosen entry into it and ends the dialog there.
        /// </summary>
        private OBMENO_DGM_Window m_clParentPage = null;

        /// <summary>
        /// DGM entry of the list: key in the DGM list (-1 = file only), name and file
        /// </summary>
        private class CL_Eintrag
        {
            /// <summary>
            /// Index in the parent's DGM list, or -1 when the file lies in the DGM folder but has
            /// no list entry. Erweitern is enabled only for keys of 0 or more.
            /// </summary>
            public int Key { get; set; }
            public string Name { get; set; }
            public string FilePath { get; set; }
        }
        #endregion

        /// <summary>
        /// Constructor of Auswahl (OBMENO-GEO Version 1: same page)
        /// </summary>
        public Auswahl(bool BRILAZA_Version1, OBMENO_DGM_Window clParentPage, string csGewerk_Path, bool ShowOK)
            : this(clParentPage, csGewerk_Path, ShowOK)
        {
        }

        /// <summary>
        /// Constructor of Auswahl: lists the DGM entries and the files of the Gewerk's DGM folder
        /// </summary>
        /// <param name="clParentPage">Parent window, gets the result</param>
        /// <param name="csGewerk_Path">Path to Gewerk (the DGM files *.dg1 lie in its folder "DGM")</param>
        /// <param name="ShowOK">Shows the OK-Button</param>
        public Auswahl(OBMENO_DGM_Window clParentPage, string csGewerk_Path, bool ShowOK)
        {
            InitializeComponent();

            m_clParentPage = clParentPage;
            btn_OK.Visibility = ShowOK ? Visibility.Visible : Visibility.Collapsed;

            btn_Neu.Content = OBMENO_DGM_Window.Translate("ID_Button_New", "Neu");
            btn_Erweitern.Content = OBMENO_DGM_Window.Translate("ID_Button_Extend", "Erweitern");
            btn_Anzeigen.Content = OBMENO_DGM_Window.Translate("ID_Button_Show", "Anzeigen");
            btn_OK.Content = OBMENO_DGM_Window.Translate("ID_Button_OK", "OK");
            btn_Abbrechen.Content = OBMENO_DGM_Window.Translate("ID_Button_Cancel", "Abbrechen");

            // Without a DGM folder only the entries of the DGM list are shown. Only *.dg1 files
            // lying directly in the folder are listed.
            string csDgmPath = Path.Combine(csGewerk_Path, "DGM");
            List<string> csFiles = Directory.Exists(csDgmPath) ? Directory.GetFiles(csDgmPath, "*.dg1").ToList() : new List<string>();

            foreach (KeyValuePair<int, CL_obmenoDgm> clDgm in m_clParentPage.m_clDGM)
            {
                // The file name comes from the entry's Description, e.g. Description "Nord" gives
                // <Gewerk>\DGM\Nord.dg1. Removing it from the file list keeps that file from
                // showing up a second time as a file-only entry. Remove compares the strings
                // exactly.
                string csFile = Path.Combine(csDgmPath, clDgm.Value.Attributes.Description + ".dg1");
                csFiles.Remove(csFile);
                lb_DGM.Items.Add(new CL_Eintrag { Key = clDgm.Key, Name = clDgm.Value.Attributes.Description, FilePath = csFile });
            }
            // Files left over have no entry in the DGM list, so they get key -1.
            foreach (string csFile in csFiles)
                lb_DGM.Items.Add(new CL_Eintrag { Key = -1, Name = Path.GetFileNameWithoutExtension(csFile), FilePath = csFile });
        }

        /// <summary>
        /// Ends the dialog with the selected DGM
        /// </summary>
        private void Close(OBMENO_DGM_Window.eDialogResult eResult)
        {
            // Expects a selected entry. The buttons that call this are enabled by
            // lb_DGM_SelectionChanged only while an entry is selected.
            CL_Eintrag clEintrag = (CL_Eintrag)lb_DGM.SelectedItem;
            m_clParentPage.Selected_DGM_Index = clEintrag.Key;
            m_clParentPage.SelectedPath = clEintrag.FilePath;
            m_clParentPage.Close(eResult);
        }

        #region Buttons
        private void lb_DGM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CL_Eintrag clEintrag = (CL_Eintrag)lb_DGM.SelectedItem;
            // Anzeigen and OK need the file on disk. An entry whose derived file is missing can
            // still be extended.
            bool bFile = clEintrag != null && File.Exists(clEintrag.FilePath);

            btn_Erweitern.IsEnabled = clEintrag != null && clEintrag.Key >= 0;
            btn_Anzeigen.IsEnabled = bFile;
            btn_OK.IsEnabled = bFile;
        }

        private void btn_Neu_Click(object sender, RoutedEventArgs e)
        {
            // New and Cancel leave Selected_DGM_Index and SelectedPath at the values they have.
            m_clParentPage.Close(OBMENO_DGM_Window.eDialogResult.New);
        }

        private void btn_Erweitern_Click(object sender, RoutedEventArgs e)
        {
            Close(OBMENO_DGM_Window.eDialogResult.Extend);
        }

        private void btn_Anzeigen_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.Navigate_Viewer(((CL_Eintrag)lb_DGM.SelectedItem).FilePath);
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            Close(OBMENO_DGM_Window.eDialogResult.OK);
        }

        private void btn_Abbrechen_Click(object sender, RoutedEventArgs e)
        {
            m_clParentPage.Close(OBMENO_DGM_Window.eDialogResult.Cancel);
        }
        #endregion
    }
}
