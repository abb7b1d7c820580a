// Stand-in for the maker's excavation assistant OBMENO_Baugrube: a plain WinForms form whose buttons raise the events
// the work page handles (record points, pick the cut line, height reference, excavator on/off, delete point) and that
// lists the points the page hands back. The excavation calculation of the maker's assistant is not part of the stand-in.
using System;
using System.Drawing;
using System.Windows.Forms;
using gtc.GEO;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using obmeno.PaL;

namespace OBMENO_Baugrube
{
    /// <summary> Baugrubenassistent </summary>
    public class FRM_Baugrube : Form
    {
        #region ==========Members==========

        private readonly ListBox m_lstPunkte = new ListBox { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericSansSerif, 12f) };
        private readonly Label m_lblHoehenbezug = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 12f) };
        private readonly CheckBox m_chkHoehenbezug;
        private readonly bool m_bDeutsch;

        #endregion

        #region ==========Events==========

        public event EventHandler PunktAufnehmenStart;
        public event EventHandler PunktAufnehmenEnde;
        public event EventHandler DGMWaehlen;
        public event EventHandler EinstichStart;
        public event EventHandler EinstichStop;
        public event EventHandler HoehenbezugStart;
        public event EventHandler HoehenbezugEnde;
        public event EventHandler BaggerAus;
        public event EventHandler BaggerEin;
        public event EventHandler PunktLoeschen;

        #endregion

        #region ==========Initialization==========

        /// <summary> Assistent für Baustelle und Gewerk; die Texte folgen dem Ländercode (DE: deutsch) </summary>
        public FRM_Baugrube(string csBaustelle, string csGewerk, string csLaendercode)
        {
            m_bDeutsch = csLaendercode != null && csLaendercode.ToUpperInvariant().StartsWith("DE");
            this.Text = "OBMENO Baugrube - " + csBaustelle + " / " + csGewerk;
            this.ClientSize = new Size(440, 560);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;

            FlowLayoutPanel pnlTasten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 260 };
            Schalter(pnlTasten, m_bDeutsch ? "Punkte aufnehmen" : "Record points", () => PunktAufnehmenStart, () => PunktAufnehmenEnde);
            Schalter(pnlTasten, m_bDeutsch ? "Einstich" : "Cut line", () => EinstichStart, () => EinstichStop);
            m_chkHoehenbezug = Schalter(pnlTasten, m_bDeutsch ? "Höhenbezug" : "Height reference", () => HoehenbezugStart, () => HoehenbezugEnde);
            Schalter(pnlTasten, m_bDeutsch ? "Bagger" : "Excavator", () => BaggerEin, () => BaggerAus);
            Taste(pnlTasten, m_bDeutsch ? "DGM wählen" : "Choose DTM").Click += (s, e) => DGMWaehlen?.Invoke(this, EventArgs.Empty);
            Taste(pnlTasten, m_bDeutsch ? "Punkt löschen" : "Delete point").Click += (s, e) =>
            {
                if (m_lstPunkte.Items.Count > 0)
                    m_lstPunkte.Items.RemoveAt(m_lstPunkte.Items.Count - 1);
                PunktLoeschen?.Invoke(this, EventArgs.Empty);
            };

            this.Controls.Add(m_lstPunkte);
            this.Controls.Add(m_lblHoehenbezug);
            this.Controls.Add(pnlTasten);
            Hoehenbezug = 0.0;
        }

        #endregion

        #region ==========Properties==========

        /// <summary> Höhen mit Lokalisierung </summary>
        public bool MitLokalisierung { get; set; }

        /// <summary> Plan der Baugrube </summary>
        public vdDocument Plan { get; set; }

        /// <summary> Punkte und Linien des Gewerks </summary>
        public CL_obmenoPointsAndLines PointsAndLines { get; set; }

        /// <summary> gewählte Einstichlinie </summary>
        public vdLine AuswahlStrahl { get; set; }

        /// <summary> Höhenbezug (Höhenverschiebung), wird angezeigt </summary>
        public double Hoehenbezug
        {
            set
            {
                m_lblHoehenbezug.Text = (m_bDeutsch ? "Höhenbezug: " : "Height reference: ") + value.ToString("F3");
            }
        }

        #endregion

        #region ==========Functions==========

        /// <summary> Höhenbezugsmessung abgebrochen: Schalter zurücksetzen, ohne HoehenbezugEnde auszulösen </summary>
        public void HoehenbezugAbbruch()
        {
            m_chkHoehenbezug.Checked = false;
        }

        /// <summary> Fügt einen aufgenommenen (gemessenen oder gewählten) Punkt der Liste hinzu </summary>
        public void PunktHinzufuegen(Point3D clPunkt, bool bGemessen)
        {
            m_lstPunkte.Items.Add(string.Format("{0:F3}  {1:F3}  {2:F3}  {3}", clPunkt.X, clPunkt.Y, clPunkt.Z, bGemessen ? (m_bDeutsch ? "gemessen" : "measured") : (m_bDeutsch ? "gewählt" : "picked")));
        }

        /// <summary> Ein-/Aus-Schalter: ein Klick, der einschaltet, löst das Ereignis aus fEin aus, einer, der ausschaltet, das aus fAus </summary>
        private CheckBox Schalter(FlowLayoutPanel pnlTasten, string csText, Func<EventHandler> fEin, Func<EventHandler> fAus)
        {
            CheckBox chkSchalter = new CheckBox { Text = csText, Appearance = Appearance.Button, Size = new Size(200, 50), TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 12f) };
            chkSchalter.Click += (s, e) => (chkSchalter.Checked ? fEin() : fAus())?.Invoke(this, EventArgs.Empty);
            pnlTasten.Controls.Add(chkSchalter);
            return chkSchalter;
        }

        private Button Taste(FlowLayoutPanel pnlTasten, string csText)
        {
            Button btnTaste = new Button { Text = csText, Size = new Size(200, 50), Font = new Font(FontFamily.GenericSansSerif, 12f) };
            pnlTasten.Controls.Add(btnTaste);
            return btnTaste;
        }

        #endregion
    }
}
