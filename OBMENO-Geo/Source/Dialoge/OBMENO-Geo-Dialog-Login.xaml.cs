/*
 * Logs in at one of three levels and stores the result in BrilaZa_Main.Benutzer: 0 user, 1 expert,
 * 2 administrator. On load the radio buttons reflect the current level. The password is typed on
 * an on-screen keyboard and kept in a field, and the login button checks the chosen level against
 * it. Success colours the field green and closes with true; failure colours it red, drops the
 * level to 0 and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Dialog_Login.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Login : Window
    {
        /// <summary>
        /// Set only by txt_passwort_Click; the button itself only ever shows asterisks.
        /// </summary>
        private string passwort = string.Empty;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BrilaZa_Dialog_Login()
        {
            InitializeComponent();
            Translate();
        }

        private void btn_Cancel_Loaded( object sender, RoutedEventArgs e )
        {
            // Values other than 0, 1 or 2 leave the radio buttons as defined in XAML.
            switch( BrilaZa_Main.Benutzer )
            {
                case 0: rbtn_benutzer.IsChecked = true; rbtn_experte.IsChecked = false; rbtn_admin.IsChecked = false; break;
                case 1: rbtn_benutzer.IsChecked = false; rbtn_experte.IsChecked = true; rbtn_admin.IsChecked = false; break;
                case 2: rbtn_benutzer.IsChecked = false; rbtn_experte.IsChecked = false; rbtn_admin.IsChecked = true; break;
            }
        }
        private void btn_Login_Click( object sender, RoutedEventArgs e )
        {
            // Administrator and expert each require the password to equal a fixed string; the user
            // level requires none.
            if (this.rbtn_admin.IsChecked == true && this.passwort == "<PASSWORD>")
            {
                BrilaZa_Main.Benutzer = 2;
                
				this.txt_passwort.Background = Brushes.Green;

				this.DialogResult = true;
            }
            else if (this.rbtn_experte.IsChecked == true && this.passwort == "<PASSWORD>")
            {
                BrilaZa_Main.Benutzer = 1;

				this.txt_passwort.Background = Brushes.Green;

				this.DialogResult = true;
            }
            else if (this.rbtn_benutzer.IsChecked == true)
            {
                BrilaZa_Main.Benutzer = 0;

				this.txt_passwort.Background = Brushes.Green;

				this.DialogResult = true;
            }
			else
			{
				// A failed attempt lowers the level, e.g. with Benutzer at 2 a wrong administrator
				// password leaves 0 behind, even if the dialog is then cancelled.
				BrilaZa_Main.Benutzer = 0;

				this.txt_passwort.Background = Brushes.Red;
			}
        }
        private void btn_Cancel_Click( object sender, RoutedEventArgs e )
        {
			// Closes without setting DialogResult, so Benutzer keeps whatever the last login
			// attempt left.
			this.Close();
        }
        private void txt_passwort_Click( object sender, RoutedEventArgs e ) 
        {
            // The WinForms TextBox is only an input buffer for the keyboard dialog, which also
            // gets the configured country code; both are disposed when the block ends.
            using (System.Windows.Forms.TextBox    tb  = new System.Windows.Forms.TextBox())
            using (OBMENOTastatur.TastaturAlpha dlg = new OBMENOTastatur.TastaturAlpha(tb, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                dlg.ShowDialog();

                // Cancelling the keyboard keeps the previous password.
                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Blank or whitespace input is ignored, so an already entered password cannot
                    // be cleared this way.
                    if (!String.IsNullOrWhiteSpace(tb.Text))
                    {
                        this.passwort              = tb.Text;
                        // Always six asterisks, whatever the password's length.
                        this.txt_passwort.Content = "******";
                    }
                }
            }
        }
        private void picOBMENO_MouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            this.DialogResult = false;
			this.Close();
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
			lbl_Kopf     .Content = App.Translate( "BrilaZa_Label_Login", lbl_Kopf.Content.ToString() );
			lbl_Benutzer .Content = App.Translate( "Glossar_Benutzer"    , lbl_Benutzer.Content.ToString() );
			lbl_Passwort .Content = App.Translate( "Glossar_Passwort"    , lbl_Passwort.Content.ToString() );
			rbtn_admin   .Content = App.Translate( "Glossar_Administrator" , rbtn_admin.Content.ToString() );
			rbtn_experte .Content = App.Translate( "Glossar_Experte"      , rbtn_experte.Content.ToString() );
			rbtn_benutzer.Content = App.Translate( "Glossar_Benutzer"     , rbtn_benutzer.Content.ToString() );
            btn_Login    .Content = App.Translate( "Glossar_Login"        , btn_Login.Content.ToString() );
        }
    }
}
