// Stand-in for the maker's localisation program (obmeno.LocTabu): the choice of the coordinate and height system for a
// Baustelle without localisation (FRM_NoLo_2022, a plain WPF window: coordinate system, UTM zone, with or without zone,
// height system; OK or cancel) and the UTM zone of a position (KarneyVeness).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;

namespace obmeno.LocTabu
{
    #region ==========Enums==========

    /// <summary> Koordinatensystem der Lokalisierung </summary>
    public enum eKoordinatsystem { Transformation, UTM, QuellFlaeche, QuellMassstab }

    /// <summary> Höhensystem der Lokalisierung </summary>
    public enum eHöhensystem { Referenzabhängig, Ellipsoidisch, Geoid, Überlagerung }

    #endregion

    /// <summary> Auswahl von Koordinaten- und Höhensystem, wenn die Baustelle keine Lokalisierung hat </summary>
    public class FRM_NoLo_2022 : Window
    {
        #region ==========Members==========

        private readonly RadioButton[] m_rbKoordinaten;
        private readonly RadioButton[] m_rbHöhen;
        private readonly TextBox m_txtZone = new TextBox { Width = 80, FontSize = 20 };
        private readonly CheckBox m_chkZone = new CheckBox { Content = "mit Zone (Quellmaßstab)", IsChecked = true, FontSize = 20, Margin = new Thickness(5) };
        private int m_nZone;

        #endregion

        #region ==========Initialization==========

        /// <summary> Fenster für das Programm csProgramm; die Texte sind deutsch </summary>
        public FRM_NoLo_2022(string csProgramm, eAldenorLanguage eSprache)
        {
            Title = csProgramm + " - Lokalisierung";
            Width = 520;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            StackPanel pnlInhalt = new StackPanel { Margin = new Thickness(10) };
            pnlInhalt.Children.Add(new TextBlock { Text = "Die Baustelle hat keine Lokalisierung. Koordinatensystem:", FontSize = 20, TextWrapping = TextWrapping.Wrap });
            m_rbKoordinaten = Auswahl(pnlInhalt, "Koordinaten", 1, "Transformation (Lokalisierungsprogramm)", "UTM", "Quellfläche", "Quellmaßstab");
            StackPanel pnlZone = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(5) };
            pnlZone.Children.Add(new TextBlock { Text = "Zone: ", FontSize = 20 });
            pnlZone.Children.Add(m_txtZone);
            pnlInhalt.Children.Add(pnlZone);
            pnlInhalt.Children.Add(m_chkZone);
            pnlInhalt.Children.Add(new TextBlock { Text = "Höhensystem:", FontSize = 20 });
            m_rbHöhen = Auswahl(pnlInhalt, "Hoehen", 0, "Referenzabhängig (Höhenbezug messen)", "Ellipsoidisch", "Geoid", "Überlagerung");

            StackPanel pnlTasten = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button btnOK = new Button { Content = "OK", Width = 140, Height = 60, Margin = new Thickness(5), FontSize = 20, IsDefault = true };
            btnOK.Click += (s, e) => DialogResult = true;
            Button btnAbbrechen = new Button { Content = "Abbrechen", Width = 140, Height = 60, Margin = new Thickness(5), FontSize = 20, IsCancel = true };
            pnlTasten.Children.Add(btnOK);
            pnlTasten.Children.Add(btnAbbrechen);
            pnlInhalt.Children.Add(pnlTasten);
            Content = pnlInhalt;
        }

        #endregion

        #region ==========Properties==========

        /// <summary> Vorgeschlagene UTM-Zone </summary>
        public int SetZone
        {
            set
            {
                m_nZone = value;
                m_txtZone.Text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary> Gewählte UTM-Zone (1 bis 60); eine ungültige Eingabe gibt die vorgeschlagene </summary>
        public int Zone => int.TryParse(m_txtZone.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int nZone) && nZone >= 1 && nZone <= 60 ? nZone : m_nZone;

        /// <summary> Quellmaßstab mit Zone (Gauß-Krüger-Streifen) oder ohne </summary>
        public bool ShowZone => m_chkZone.IsChecked == true;

        public eKoordinatsystem LocMode => (eKoordinatsystem)Gewählt(m_rbKoordinaten);

        public eHöhensystem HeightMode => (eHöhensystem)Gewählt(m_rbHöhen);

        #endregion

        #region ==========Functions==========

        /// <summary> Optionsfelder einer Gruppe, nVorgabe gewählt; ihre Reihenfolge ist die des Enums </summary>
        private static RadioButton[] Auswahl(Panel pnlInhalt, string csGruppe, int nVorgabe, params string[] csTexte)
        {
            RadioButton[] rbFelder = new RadioButton[csTexte.Length];
            for (int i = 0; i < csTexte.Length; i++)
            {
                rbFelder[i] = new RadioButton { Content = csTexte[i], GroupName = csGruppe, IsChecked = i == nVorgabe, FontSize = 20, Margin = new Thickness(5) };
                pnlInhalt.Children.Add(rbFelder[i]);
            }
            return rbFelder;
        }

        private static int Gewählt(RadioButton[] rbFelder)
        {
            return Array.FindIndex(rbFelder, rb => rb.IsChecked == true);
        }

        #endregion
    }

    /// <summary> UTM nach Karney und Veness </summary>
    public static class KarneyVeness
    {
        /// <summary> UTM-Zone (1 bis 60) der Position in Dezimalgrad, mit der Ausnahme für Südnorwegen </summary>
        public static int GetZoneKV(double dLat, double dLon)
        {
            if (dLat >= 56 && dLat < 64 && dLon >= 3 && dLon < 12) return 32;
            return (int)Math.Floor((dLon + 180) / 6) % 60 + 1;
        }
    }
}
