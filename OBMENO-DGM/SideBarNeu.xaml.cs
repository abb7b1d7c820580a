namespace obmeno.DGM
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using aldenor.Language;
    using gtc.DGM;
    using gtc.GEO;
    using MiviTro.Professional.vdObjects;
    using obmeno.PaL;
    using obmeno.PaL.extensions;

    /// <summary>
    /// Side bar for recording a new DGM: its buttons ask the host program for the actions,
    /// the host records and saves the DGM and hands picked points back (SetPoint)
    /// </summary>
    public partial class SideBarNeu : Page
    {
        /// <summary>
        /// Action requested from the host program
        /// </summary>
        public event EventHandler<DoAktion> Event_DoAktion;

        /// <summary>
        /// Constructor of SideBarNeu; the Gewerk, its DGM list, the DGM application and the document stay with the host,
        /// which records the DGM
        /// </summary>
        /// <param name="eSprache">Language of the texts</param>
        public SideBarNeu(string csGewerk_Path, SerializableDictionary<int, CL_obmenoDgm> clDGM, bool IsNavi, CL_gtcDGM_App clDgmApp, vdDocument vdDokument, eAldenorLanguage eSprache)
        {
            InitializeComponent();

            // Sets the shared static language settings of OBMENO_DGM_Window, so Translate works
            // here without that window. This replaces whatever a window set before.
            OBMENO_DGM_Window.m_cl_aldenorLanguageSettings = Translation.Instance.Init("DGM", OBMENO_DGM.Properties.Resources.aldenorOBMENO_Resources_DGM, eSprache);

            lbl_Titel.Content = OBMENO_DGM_Window.Translate("ID_Title_New", "Neues DGM");
            btn_PointMessure.Content = OBMENO_DGM_Window.Translate("ID_Button_PointMessure", "Punkt messen");
            btn_PointSelect.Content = OBMENO_DGM_Window.Translate("ID_Button_PointSelect", "Punkt wählen");
            btn_DGM.Content = OBMENO_DGM_Window.Translate("ID_Button_Save", "DGM speichern");
            btn_CancelAktion.Content = OBMENO_DGM_Window.Translate("ID_Button_Cancel", "Abbrechen");
            btn_Close.Content = OBMENO_DGM_Window.Translate("ID_Button_Close", "Schließen");
        }

        /// <summary>
        /// Shows a point the host picked for the DGM
        /// </summary>
        public void SetPoint(Point3D clPoint)
        {
            // Entries are numbered from 1, with three decimals and invariant formatting, e.g. "1:
            // 12.345  6.000  0.500".
            lb_Punkte.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1:F3}  {2:F3}  {3:F3}", lb_Punkte.Items.Count + 1, clPoint.X, clPoint.Y, clPoint.Z));
        }

        private void btn_Aktion_Click(object sender, RoutedEventArgs e)
        {
            // Each action button's Tag must hold the name of an eDoAktion value. Other text makes
            // Enum.Parse throw. Without subscribers nothing happens.
            Event_DoAktion?.Invoke(this, new DoAktion((eDoAktion)Enum.Parse(typeof(eDoAktion), (string)((Button)sender).Tag)));
        }
    }
}
