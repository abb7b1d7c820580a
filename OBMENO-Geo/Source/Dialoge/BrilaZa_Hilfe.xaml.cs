/*
 * Shows a help window with one short hint for the chosen measurement mode and reports to its owner
 * through two events. One event fires when a hint was set, the other when the window was hidden.
 * SetActualTheme picks a German default text per mode, passes it with the key Hilfe_<mode> to
 * App.Translate and formats the result with Meterstab_1 and Meterstab_2, so these fields must be
 * set before the call.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BrilaZa
{
    /// <summary>
    /// Nicht modales Hilfefenster: zeigt einen kurzen Bedienungshinweis zur aktuellen Messart
    /// </summary>
    public partial class BrilaZa_Hilfe : Window
    {
        /// <summary> Es gibt einen Hinweis zur Messart (die Seite gibt ihre Hilfetaste frei) </summary>
        public event EventHandler Hilfe_on;

        /// <summary> Das Fenster wurde geschlossen </summary>
        public event EventHandler Hilfe_off;

        /// <summary> Meterstab: erstes Maß und Gesamtlänge [m] (Felder, sie werden als out übergeben) </summary>
        public double Meterstab_1 = 0.0;
        public double Meterstab_2 = 0.0;

        public BrilaZa_Hilfe()
        {
            InitializeComponent();
            lbl_Kopf.Content = App.Translate("Glossar_Hilfe", lbl_Kopf.Content.ToString());
        }

        /// <summary>
        /// Zeigt den Hinweis zur Messart
        /// </summary>
        internal void SetActualTheme(eMeasurementMode eMode)
        {
            string csText;

            switch (eMode)
            {
                case eMeasurementMode.Punkt: csText = "Punktsymbol wählen und den Punkt mit der Messtaste messen."; break;
                // Only this text uses the two placeholders. With Meterstab_1 = 0.5 and Meterstab_2
                // = 2 it reads "Maß 1 = 0.500 m, Gesamtlänge = 2.000 m", with the decimal
                // separator of the current culture.
                case eMeasurementMode.Punkt_Meterstab: csText = "Meterstab: Maß 1 = {0:F3} m, Gesamtlänge = {1:F3} m. Den Punkt mit der Messtaste messen."; break;
                case eMeasurementMode.Punkt_Einfluchten: csText = "Einfluchten: die Punkte der Flucht nacheinander messen."; break;
                case eMeasurementMode.Punkt_Versatz: csText = "Versatz: Punkt messen, er wird um das eingegebene Maß versetzt."; break;
                case eMeasurementMode.Punkt_HoeheLage: csText = "Höhe/Lage: 1. Lage messen, 2. Höhe messen."; break;
                case eMeasurementMode.Punkt_RadienMittelpunkt: csText = "Radienmittelpunkt: 3 Punkte auf dem Bogen messen."; break;
                case eMeasurementMode.Punkt_Präzisionsmessung: csText = "Präzisionsmessung: Messzeit >= 10 sec, den Stab ruhig halten."; break;
                case eMeasurementMode.Linie: csText = "Liniensymbol wählen und die Punkte der Linie nacheinander messen."; break;
                case eMeasurementMode.Linie_Versatz: csText = "Versatz: Linie messen, sie wird um das eingegebene Maß versetzt."; break;
                case eMeasurementMode.Linie_Bündel: csText = "Linienbündel: Linie im Plan wählen und die Abstände eingeben."; break;
                case eMeasurementMode.Linie_Erweitern: csText = "Linie erweitern: Linie im Plan wählen und weitere Punkte messen."; break;
                case eMeasurementMode.Linie_Verbinden: csText = "Linie verbinden: die Linien im Plan wählen."; break;
                case eMeasurementMode.Linie_Bogen: csText = "Kreis aus n Punkten: die Punkte auf dem Bogen messen."; break;
                // Any other mode gets an empty default text, yet Hilfe_on below is still raised.
                default: csText = string.Empty; break;
            }

            // The key is built from the enum name, for example Hilfe_Linie_Bogen. Texts without
            // placeholders ignore the two extra arguments.
            txt_Hilfe.Text = string.Format(App.Translate("Hilfe_" + eMode, csText), Meterstab_1, Meterstab_2);

            // Raised on every call, after the text is set.
            if (Hilfe_on != null)
                Hilfe_on(this, EventArgs.Empty);
        }

        private void btn_Schliessen_Click(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing, so the owner can show the same window again.
            Hide();

            if (Hilfe_off != null)
                Hilfe_off(this, EventArgs.Empty);
        }

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
