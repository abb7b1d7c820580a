using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite, Absteckung: Koordinatenfenster mit Ist (Rover) und Soll (Punkt der gewählten Figur)
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Koordinaten

        /// <summary> Koordinatenfenster; es übernimmt die Ist- oder Sollwerte der Fußzeile </summary>
        private BrilaZa_Dialog_Koordinaten m_dlgKoordinaten;

        /// <summary>
        /// Klick auf die Ist- oder Sollwerte der Fußzeile: zeigt sie im Koordinatenfenster; ein Klick auf die Werte, die es
        /// schon zeigt, schließt es
        /// </summary>
        private void lbl_Koordinaten_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on any of the three Ist labels means Ist. Every other label means Soll.
            bool bIst = sender == lbl_IST_X || sender == lbl_IST_Y || sender == lbl_IST_Z;
            if (m_dlgKoordinaten == null)
            {
                // Created on the first click only. Owner ties the window to the main window, and
                // Unloaded closes it when the page is left.
                m_dlgKoordinaten = new BrilaZa_Dialog_Koordinaten(this) { Owner = Window.GetWindow(this) };
                Unloaded += Koordinaten_Schließen;
            }

            // A click on the side already shown hides the window. A click on the other side
            // switches the shown values and leaves it open.
            if (m_dlgKoordinaten.IsVisible && m_dlgKoordinaten.IsIst == bIst)
            {
                m_dlgKoordinaten.Hide();
                return;
            }
            m_dlgKoordinaten.IsIst = bIst;
            m_dlgKoordinaten.Show();
        }

        /// <summary> Die Seite wird verlassen: das Koordinatenfenster schließen </summary>
        private void Koordinaten_Schließen(object sender, RoutedEventArgs e)
        {
            // Detached, and the field cleared, so the next click creates a new window and attaches
            // the handler once again.
            Unloaded -= Koordinaten_Schließen;
            m_dlgKoordinaten.Close();
            m_dlgKoordinaten = null;
        }

        #endregion
    }
}
