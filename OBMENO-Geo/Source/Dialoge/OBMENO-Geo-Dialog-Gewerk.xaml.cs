/*
 * Lets the user pick a Gewerk from a list box and, on OK, writes the choice into the global user
 * configuration. Each selection builds a fresh temporary CL_Gewerk in
 * CL_OBMENO_Pilot_Global.m_clTmpGewerk from the item's Content and Tag. btn_OK_Click compares that
 * object with the configured one and only on a difference copies, timestamps and saves it. Cancel,
 * the logo and an unchanged choice all end with DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Dialog_Gewerk.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Gewerk : Window
    {
        /// <summary>
        /// Stored by the parameterised constructor; the parameterless one leaves it null and also
        /// skips Translate and filling the list.
        /// </summary>
        public BrilaZa_Arbeiten     m_clParentPage = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BrilaZa_Dialog_Gewerk()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public BrilaZa_Dialog_Gewerk(BrilaZa_Arbeiten clParentPage)
        {
            // InitializeComponent must run first, since Translate and the list filling read and
            // write the controls it creates.
            InitializeComponent();
            Translate();

            m_clParentPage = clParentPage;

			// Hands LV_Gewerk to BrilaZa_Start.dir together with the configured default path and
			// the current Gewerk name, before the window is shown.
			BrilaZa_Start.dir(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DefaultPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name, string.Empty, LV_Gewerk);
        }
        private void btn_Cancel_Click( object sender, RoutedEventArgs e )
        {
            this.DialogResult = false;
        }
        private void btn_OK_Click( object sender, RoutedEventArgs e )
        {
			// Only a name different from the configured one counts as a change; picking the
			// current entry again closes with false and saves nothing.
			if (CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name != CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name)
            {
                // Set before the save work, but the handler still runs to its end, so the
                // configuration is written within this same click.
                this.DialogResult = true;

                // An empty temporary name still returns true but skips the update and the save.
                if (CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name != string.Empty)
                {
                    BrilaZa_Tools.StartSplash();

					CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name = CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name;
					// Runs before Copy, so whatever it loads into the temporary object from its
					// Path is present when that object is copied into the configuration.
					CL_OBMENO_Pilot_Global.m_clTmpGewerk.GetFilenamesFromDirectory(CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path);
					CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Copy(CL_OBMENO_Pilot_Global.m_clTmpGewerk);
					// Set after Copy, so the stored timestamp is always the moment of this save.
					CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Created = DateTime.Now;

                    // Persists the change; without it the new Gewerk would exist only in memory.
                    CL_OBMENO_Pilot_Global.m_clUserConfig.Save();
                }
            }
            else
            {
                this.DialogResult = false;
            }
        }
        /// <summary>
        /// Event; der ListBox;
        /// </summary>
        private void LV_Gewerk_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            ListBox                 lv      = (ListBox   )sender;

            if (lv != null)
            {
                ListBoxItem         lvi     = (ListBoxItem)lv.SelectedItem;

				if (LV_Gewerk.SelectedItem != null)
				{
					// A new object per selection, so nothing from an earlier choice carries over.
					CL_OBMENO_Pilot_Global.m_clTmpGewerk = new CL_Gewerk();
					// Content supplies the shown name and Tag the path; every item is expected to
					// have both set.
					CL_OBMENO_Pilot_Global.m_clTmpGewerk.Name = lvi.Content.ToString();
					CL_OBMENO_Pilot_Global.m_clTmpGewerk.Path = lvi.Tag.ToString();
				}
            }
        }
        private void picOBMENO_MouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            this.DialogResult = false;
            Close();
        }
        /// <summary>
        /// Fenster bewegen!
        /// </summary>
        private void lbl_Kopf_MouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            this.DragMove();
        }
        private void Translate()
        {
            // Each call passes the resource key together with the text defined in XAML.
            lbl_Kopf    .Content    = App.Translate( "BrilaZa_Label_Gewerkauswahl", lbl_Kopf.Content.ToString() );
            btn_OK      .Content    = App.Translate( "Glossar_OK"                 , btn_OK.Content.ToString() );
        }
    }
}
