// Stand-in for the maker's localisation program (OBMENO_LocTabu): the height reference panel, a plain WPF page. The
// desired height is typed (or taken from a height fixed point the program hands over with SetPoint), the program feeds
// the measured heights (MeasurementAdd) after MeasurementStart; the panel averages them (at most 10 a measurement) and
// the height shift is VTranslation = desired height - mean. "Fertig" ends the panel with DialogFinished(true),
// "Abbrechen" with DialogFinished(false). Its callbacks are public delegate fields: the program assigns them with = and
// adds them with +=.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;
using obmeno.PaL;

namespace OBMENO_LocTabu
{
    #region ==========Enums und Delegates==========

    /// <summary> Anweisung des Panels an den Benutzer </summary>
    public enum eInstruction { NoInstruktion, Messungtarten, Messung, MessungfertigTachy }

    public delegate void HeightInputFinished_delegate(bool bOkay);
    public delegate void DialogFinished_delegate(bool bOkay);

    #endregion

    /// <summary> Panel Höhenbezug: Sollhöhe eingeben, Höhe messen, Mittel und Verschiebung </summary>
    public class DialogPanelLocTabuMeasurement : Page
    {
        #region ==========Members==========

        /// <summary> Höchstzahl der Höhen einer Messung </summary>
        private const int m_nMesswerte = 10;

        /// <summary> Die Sollhöhe ist eingegeben (true) oder verworfen </summary>
        public HeightInputFinished_delegate HeightInputFinished;
        /// <summary> Das Panel ist fertig (true) oder abgebrochen </summary>
        public DialogFinished_delegate DialogFinished;
        /// <summary> Der Benutzer soll den Höhenfestpunkt im Plan wählen </summary>
        public Action StartPointToSelect;
        /// <summary> Anweisung für den Benutzer </summary>
        public Action<eInstruction> Instruction;

        private readonly TextBox m_txtSollhöhe = new TextBox { FontSize = 22, Margin = new Thickness(5) };
        private readonly TextBlock m_lblStand = new TextBlock { FontSize = 18, Margin = new Thickness(5), TextWrapping = TextWrapping.Wrap };
        private readonly Button m_btnPunkt;
        private readonly List<double> m_liHöhen = new List<double>();
        private double m_dSollhöhe = double.NaN;

        #endregion

        #region ==========Initialization==========

        /// <summary> Panel mit deutschen Texten </summary>
        public DialogPanelLocTabuMeasurement(eAldenorLanguage eSprache)
        {
            StackPanel pnlInhalt = new StackPanel { Margin = new Thickness(5) };
            pnlInhalt.Children.Add(new TextBlock { Text = "Höhenbezug: Sollhöhe", FontSize = 22, Margin = new Thickness(5) });
            pnlInhalt.Children.Add(m_txtSollhöhe);
            Taste(pnlInhalt, "Sollhöhe übernehmen").Click += (s, e) => Sollhöhe_Setzen(double.TryParse(m_txtSollhöhe.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double dHöhe) ? dHöhe : double.NaN);
            m_btnPunkt = Taste(pnlInhalt, "Höhenfestpunkt wählen");
            m_btnPunkt.Click += (s, e) => StartPointToSelect?.Invoke();
            pnlInhalt.Children.Add(m_lblStand);
            Taste(pnlInhalt, "Fertig").Click += (s, e) => Fertig();
            Taste(pnlInhalt, "Abbrechen").Click += (s, e) => { MeasurementRunning = false; DialogFinished?.Invoke(false); };
            Content = pnlInhalt;
            Loaded += (s, e) => m_btnPunkt.Visibility = StartPointToSelect == null ? Visibility.Collapsed : Visibility.Visible;
            Anzeigen();
        }

        #endregion

        #region ==========Properties==========

        /// <summary> Sollhöhe; NaN, solange keine eingegeben ist </summary>
        public double HeightDesired => m_dSollhöhe;
        /// <summary> Mittel der gemessenen Höhen; NaN ohne Messung </summary>
        public double Mean => m_liHöhen.Count > 0 ? m_liHöhen.Average() : double.NaN;
        /// <summary> Standardabweichung der gemessenen Höhen (0 bei einer) </summary>
        public double StdDev => m_liHöhen.Count > 1 ? Math.Sqrt(m_liHöhen.Sum(d => (d - Mean) * (d - Mean)) / (m_liHöhen.Count - 1)) : 0.0;
        /// <summary> Höhenverschiebung: Sollhöhe - Mittel </summary>
        public double VTranslation => HeightDesired - Mean;
        /// <summary> Eine Messung nimmt Höhen an </summary>
        public bool MeasurementRunning { get; private set; }

        #endregion

        #region ==========Functions==========

        /// <summary> Beginnt den Höhenbezug: das Panel ist leer, der Benutzer wählt den Höhenfestpunkt; false ohne Rückmeldungen an das Programm </summary>
        public bool StartHöhenbezug()
        {
            Clear();
            if (HeightInputFinished == null || DialogFinished == null) return false;
            Instruction?.Invoke(eInstruction.Messungtarten);
            return true;
        }

        /// <summary> Startet die Messung, wenn die Sollhöhe steht; nHeight: verfügbare Höhe des Panels </summary>
        public void MeasurementStart(int nHeight)
        {
            if (nHeight > 0) Height = nHeight;
            if (double.IsNaN(m_dSollhöhe)) return;
            m_liHöhen.Clear();
            MeasurementRunning = true;
            Instruction?.Invoke(eInstruction.MessungfertigTachy);
            Anzeigen();
        }

        /// <summary> Eine gemessene Höhe; nach der Höchstzahl endet die Messung </summary>
        public void MeasurementAdd(double dHöhe)
        {
            if (!MeasurementRunning || double.IsNaN(dHöhe)) return;
            m_liHöhen.Add(dHöhe);
            if (m_liHöhen.Count >= m_nMesswerte)
            {
                MeasurementRunning = false;
                Instruction?.Invoke(eInstruction.NoInstruktion);
            }
            Anzeigen();
        }

        /// <summary> Der gewählte Höhenfestpunkt gibt die Sollhöhe; false, wenn er keine hat </summary>
        public bool SetPoint(CL_obmenoPoint clPoint)
        {
            if (clPoint == null || double.IsNaN(clPoint.obmenoPoint.Z)) return false;
            m_txtSollhöhe.Text = clPoint.obmenoPoint.Z.ToString("F3", CultureInfo.InvariantCulture);
            Sollhöhe_Setzen(clPoint.obmenoPoint.Z);
            return true;
        }

        public void Clear()
        {
            m_dSollhöhe = double.NaN;
            m_liHöhen.Clear();
            MeasurementRunning = false;
            m_txtSollhöhe.Text = string.Empty;
            Anzeigen();
        }

        private void Sollhöhe_Setzen(double dHöhe)
        {
            m_dSollhöhe = dHöhe;
            bool bOkay = !double.IsNaN(dHöhe);
            HeightInputFinished?.Invoke(bOkay);
            if (bOkay) Instruction?.Invoke(eInstruction.Messung);
            Anzeigen();
        }

        /// <summary> Fertig, wenn Sollhöhe und mindestens eine Höhe da sind </summary>
        private void Fertig()
        {
            if (double.IsNaN(m_dSollhöhe) || m_liHöhen.Count == 0)
            {
                m_lblStand.Text = "Erst die Sollhöhe eingeben und messen.";
                return;
            }
            MeasurementRunning = false;
            DialogFinished?.Invoke(true);
        }

        private void Anzeigen()
        {
            m_lblStand.Text = m_liHöhen.Count == 0 ? (MeasurementRunning ? "Messung läuft ..." : "Keine Höhe gemessen.")
                : string.Format(CultureInfo.InvariantCulture, "{0} Höhen{1}\nMittel {2:F3} m, s = {3:F3} m\nVerschiebung {4:F3} m", m_liHöhen.Count, MeasurementRunning ? " (Messung läuft)" : "", Mean, StdDev, VTranslation);
        }

        private static Button Taste(Panel pnlInhalt, string csText)
        {
            Button btnTaste = new Button { Content = csText, Height = 60, Margin = new Thickness(5), FontSize = 20 };
            pnlInhalt.Children.Add(btnTaste);
            return btnTaste;
        }

        #endregion
    }
}
