/*
 * Lets the user view and edit a single description text with an on-screen keyboard and returns it
 * in the public Beschreibung field. The constructor shows the passed text in txt_Beschreibung.
 * Clicking that control copies the text into a Windows Forms TextBox, which the TastaturAlpha
 * keyboard then edits. OK copies the shown text into Beschreibung. Cancel and the picture element
 * reset it to empty.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;


using OBMENOTastatur;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Beschreibung.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Beschreibung : Window
    {
        public BrilaZa_Arbeiten m_clParentPage = null;
        /// <summary>
        /// Filled only when the dialog ends; the caller reads it after ShowDialog returns.
        /// </summary>
        public string Beschreibung = String.Empty;

        #region Mech

        public BrilaZa_Dialog_Beschreibung(BrilaZa_Arbeiten clParentPage, string Text)
        {
            InitializeComponent();
            Translate();

            m_clParentPage = clParentPage;
            txt_Beschreibung.Content = Text;
        }
        #endregion Mech
        #region Button
        private void txt_Beschreibung_Click(object sender, RoutedEventArgs e)
        {
            // The keyboard edits a Windows Forms TextBox, so a throwaway instance serves as the
            // edit buffer for the WPF control's text.
            System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();

            txt.Text = txt_Beschreibung.Content.ToString();

            using (TastaturAlpha alpha = new TastaturAlpha(txt, BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                alpha.ShowDialog();

                if (alpha.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // An empty or whitespace-only result is ignored, and the previous description
                    // stays visible.
                    if (!String.IsNullOrWhiteSpace(txt.Text))
                    {
                        txt_Beschreibung.Content = txt.Text;
                    }
                }
            }
        }
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Copies the text as shown, including the unchanged constructor text if the keyboard
            // was never used.
            Beschreibung = txt_Beschreibung.Content.ToString();
            DialogResult = true;
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Beschreibung = String.Empty;
            DialogResult = false;
        }
        #endregion
        #region Controlls
        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Beschreibung = String.Empty;
            DialogResult = false;
            Close();
        }
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
        #region Methods
        #region Translate
        private void Translate()
        {
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelBeschreibung", lbl_Kopf.Content.ToString());
        }

        #endregion
        #endregion
    }
}
