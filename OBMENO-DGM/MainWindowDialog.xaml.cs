namespace obmeno.DGM
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using obmeno.PaL;
    using System.Windows.Navigation;
    using System.Windows.Interop;
    using aldenor.Language;
    using System.Collections.Generic;
    using System.Windows.Media;
    using obmeno.Util;
    using System.Windows.Forms;
    using obmeno.PaL.extensions;

    /// <summary>
    /// Contains the Window to select Gewerk or DGM
    /// </summary>
    public partial class OBMENO_DGM_Window : Window
    {
        #region Private fields
        /// <summary>
        /// Static, so it is shared by all windows and by SideBarNeu, which replaces it when
        /// constructed. Translate uses whichever Init ran last.
        /// </summary>
        internal static CL_aldenorLanguageSettings m_cl_aldenorLanguageSettings = new CL_aldenorLanguageSettings();

        /// <summary>
        /// Path to Gewerk
        /// </summary>
        private string m_csGewerk_Path = string.Empty;

        /// <summary>
        /// Shows of OK-Button for Ausschleusen
        /// </summary>
        private bool m_bShowOK = true;

        private bool m_bIsNavi = false;

        /// <summary>
        /// UserControl for Selecting Gewerk or DGM
        /// </summary>
        internal Auswahl m_clAuswahl = null;

        /// <summary>
        /// UserControl for Viewing DGM-File
        /// </summary>
        internal Viewer m_clViewer = null;

        /// <summary>
        /// MenuIndex
        /// </summary>
        internal eMenu m_eMenu = eMenu.Auswahl;

        /// <summary>
        /// Shows dialog result
        /// </summary>
        public enum eDialogResult
        {
            /// <summary>
            /// None remains when the window is closed without going through Close(eDialogResult).
            /// </summary>
            None, Cancel, New, Extend, OK
        }

        /// <summary>
        /// Serializable Dictionary with DGM List (ProjektZeichnungen)
        /// </summary>
        internal SerializableDictionary<int, CL_obmenoDgm> m_clDGM = null;

        /// <summary>
        /// Indication, if clicked on Ok or Cancel
        /// </summary>
        public eDialogResult DialogResult = eDialogResult.None;

        /// <summary>
        /// Selected Path if clicked on Ok or Cancel
        /// </summary>
        public string SelectedPath = string.Empty;

        /// <summary>
        /// Selected DGM ID if clicked on Ok or Cancel
        /// </summary>
        public int Selected_DGM_Index = -1;



        /// <summary>
        /// Number parsing settings that do not depend on the system culture.
        /// </summary>
        internal CultureInfo cultInfo = CultureInfo.InvariantCulture;
        internal System.Globalization.NumberStyles NumForm = System.Globalization.NumberStyles.Any;

        #endregion

        internal bool m_bIsBRILAZA_Version1 = false;

        public event EventHandler<DoAktion> Event_DoAktion;
        
        /// <summary>
        /// Constructor of OBMENO_DGM_Window which contains so far the path to the seleceted DGM-File.
        /// </summary>
        /// <param name="BRILAZA_Version1">Only for OBMENO-GEO Version 1</param>
        /// <param name="csProgramm">Name of the program, to show in Display</param>
        /// <param name="csGewerk_Path">Path to Gewerk</param>
        [Obsolete("Only for OBMENO-GEO Version 1 - bool BRILAZA_Version1", false)]
        public OBMENO_DGM_Window(bool BRILAZA_Version1, string csProgramm, string csGewerk_Path, SerializableDictionary<int, CL_obmenoDgm> clDGM, bool ShowOK, bool IsNavi, eAldenorLanguage eSprache)
        {
            InitializeComponent();

            m_bIsBRILAZA_Version1 = BRILAZA_Version1;
            // Merges the style dictionary into this window and into the application's resources.
            SetStyle();

            m_csGewerk_Path = csGewerk_Path;
            m_clDGM = clDGM;
            m_bShowOK = ShowOK;

            m_bIsNavi = IsNavi;

            // Must run before Navigate_Auswahl, because the Auswahl constructor reads its button
            // texts through Translate.
            SetLanguage(eSprache);

            Navigate_Auswahl();

            // "Fehler" is only the default shown when the key is missing from the texts.
            lbl_Kopf.Content = csProgramm + " - " + Translate("ID_Title_Selection", "Fehler");
        }

        /// <summary>
        /// Constructor of OBMENO_DGM_Window which contains so far the path to the seleceted DGM-File.
        /// This is the Constructor you have to use in Program OBMENO-GEO Version 2 and above.
        /// </summary>
        /// <param name="csProgramm">Name of the program, to show in Display</param>
        /// <param name="csGewerk_Path">Path to Gewerk</param>
        public OBMENO_DGM_Window(string csProgramm, string csGewerk_Path, SerializableDictionary<int, CL_obmenoDgm> clDGM, bool ShowOK, eAldenorLanguage eSprache)
            : this(false, csProgramm, csGewerk_Path, clDGM, ShowOK, false, eSprache)
        {
        }

        /// <summary>
        /// Drag the window by its header.
        /// </summary>
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close(eDialogResult.Cancel);
        }

        private void SetStyle()
        {
            Uri clStyleUri = new Uri("pack://application:,,,/OBMENO-WPF;component/Resources/Template_OBMENO-Pilot-PAD.xaml", UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = clStyleUri });
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = clStyleUri });
        }

        private void SetLanguage(aldenor.Language.eAldenorLanguage eSprache)
        {
            m_cl_aldenorLanguageSettings = Translation.Instance.Init("DGM", OBMENO_DGM.Properties.Resources.aldenorOBMENO_Resources_DGM, eSprache);
        }

        /// <summary>
        /// Navigate to Auswahl
        /// </summary>
        internal void Navigate_Auswahl()
        {
            // The Auswahl page is created once and the same instance is navigated to again when
            // coming back from the Viewer.
            if (m_clAuswahl == null)
                if (m_bIsBRILAZA_Version1) m_clAuswahl = new obmeno.DGM.Auswahl(true, this, m_csGewerk_Path, m_bShowOK);
                else m_clAuswahl = new obmeno.DGM.Auswahl(this, m_csGewerk_Path, m_bShowOK);

            // Set before Navigate, because Frame_Anzeige_Navigated reads m_eMenu to show or hide
            // the size button.
            m_eMenu = eMenu.Auswahl;
            Frame_Anzeige.Navigate(m_clAuswahl);
        }

        /// <summary>
        /// Navigate to Viewer
        /// </summary>
        internal void Navigate_Viewer(string FilePath)
        {
            m_clViewer = new Viewer(this, FilePath); //Every time new, otherwise you have problems with the ParentPage
            // Set before Navigate for the same reason as in Navigate_Auswahl.
            m_eMenu = eMenu.Viewer;
            Frame_Anzeige.Navigate(m_clViewer);
        }

        /// <summary>
        /// Returns the input unchanged when the keyboard is cancelled or only blank text is
        /// entered.
        /// </summary>
        internal string EingabeNum(string cs)
        {
            System.Windows.Forms.TextBox clTextBox = new System.Windows.Forms.TextBox();
            clTextBox.Text = cs;

            using (OBMENOTastatur.TastaturNum clForm = new OBMENOTastatur.TastaturNum(clTextBox, true))
            {
                clForm.ShowDialog();
                if (clForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (string.IsNullOrWhiteSpace(clTextBox.Text) == false)
                    {
                        cs = clTextBox.Text;
                    }
                }
            }
            return cs;
        }

        internal string EingabeAlpha(string cs)
        {
            System.Windows.Forms.TextBox clTextBox = new System.Windows.Forms.TextBox();
            clTextBox.Text = cs;

            // Same rule as EingabeNum. The keyboard layout follows the language currently set.
            using (OBMENOTastatur.TastaturAlpha clForm = new OBMENOTastatur.TastaturAlpha(clTextBox, obmeno.Util.Language.FromWielandToHermann(m_cl_aldenorLanguageSettings.AktLanguage)))
            {
                clForm.ShowDialog();
                if (clForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (string.IsNullOrWhiteSpace(clTextBox.Text) == false)
                    {
                        cs = clTextBox.Text;
                    }
                }
            }
            return cs;
        }

        internal void Close(eDialogResult Result)
        {
            // Set before closing, so the caller reads the result after the window is closed.
            DialogResult = Result;
            this.Close();
        }

        public static string Translate(string Key, string Value)
        {
            // "Fehler" serves as the marker for a missing key, which makes the caller's default
            // apply. A translation whose text is exactly "Fehler" also yields the default.
            string cs = m_cl_aldenorLanguageSettings.Translate(Key, "Fehler");
            if (cs == "Fehler")
            {
                return Value;
            }
            else return cs;
        }

        internal enum eMenu
        {
            Auswahl, Viewer, Neu, Neu_Ebene, Neu_Ebene_Horizontal, Neu_Ebene_Horizontal_Eingeben, Neu_Ebene_Horizontal_Auswählen, Neu_Ebene_Horizontal_Aufnehmen, Neu_Ebene_Schief
        }

        #region Buttons
        private void btn_Size_Click(object sender, RoutedEventArgs e)
        {
            ImageSourceConverter clConverter = new System.Windows.Media.ImageSourceConverter();
            ImageSource clFull = (ImageSource)clConverter.ConvertFromString("pack://application:,,,/OBMENO-DGM;component/Images/Full-Size.png");
            ImageSource clReduced = (ImageSource)clConverter.ConvertFromString("pack://application:,,,/OBMENO-DGM;component/Images/Reduced-Size.png");
            
            // The size toggle acts only while the Viewer is shown.
            if (m_eMenu == eMenu.Viewer)
            {
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    Image_btn_Size.Source = clFull;

                    this.WindowState = System.Windows.WindowState.Normal;

                    // Normal size of the viewer: 612 wide, 520 high.
                    m_clViewer.Height = 520;
                    m_clViewer.Width = 612;
                }
                else
                {
                    // Maximized, the viewer takes the primary screen less 55 in height and 8 in
                    // width, e.g. 1920 x 1080 gives 1912 x 1025.
                    m_clViewer.Height = System.Windows.SystemParameters.PrimaryScreenHeight - 55;
                    m_clViewer.Width = System.Windows.SystemParameters.PrimaryScreenWidth - 8;

                    Image_btn_Size.Source = clReduced;

                    this.WindowState = System.Windows.WindowState.Maximized;
                }
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close(eDialogResult.Cancel);
        }

        private void Frame_Anzeige_Navigated(object sender, NavigationEventArgs e)
        {
            if (m_eMenu == eMenu.Viewer)
            {
                btn_Size.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden, not Collapsed, so the header keeps its layout.
                btn_Size.Visibility = System.Windows.Visibility.Hidden;

            }
        }
        #endregion
    }
}
