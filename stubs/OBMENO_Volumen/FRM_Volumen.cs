// Stand-in for the maker's volume assistant OBMENO_Volumen: a plain WinForms form listing the terrain model files it
// is given; its buttons raise the events with which the work page captures the outline (Umring), and it shows the
// outline handed back (points and area). The volume calculation of the maker's assistant is not part of the stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using gtc.GEO;
using MiviTro.Professional.vdObjects;

namespace OBMENO_Volumen
{
    public class FRM_Volumen : Form
    {
        #region ==========Members==========

        private readonly ListBox m_lstDGM = new ListBox { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericSansSerif, 12f) };
        private readonly Label m_lblUmring = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 12f) };
        private readonly FlowLayoutPanel m_pnlTasten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 140, FlowDirection = FlowDirection.LeftToRight };

        #endregion

        #region ==========Events==========

        /// <summary> Umring erfassen beginnen </summary>
        public event EventHandler Umring_Start_Click;
        /// <summary> Umring erfassen beenden; danach setzt der Aufrufer UmringPolyLinie3D </summary>
        public event EventHandler Umring_Stop_Click;
        /// <summary> erfassten Umring löschen </summary>
        public event EventHandler Umring_Loeschen_Click;

        #endregion

        #region ==========Initialization==========

        public FRM_Volumen()
        {
            this.Text = "OBMENO Volumen";
            this.ClientSize = new Size(420, 480);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Controls.Add(m_lstDGM);
            this.Controls.Add(m_lblUmring);
            this.Controls.Add(m_pnlTasten);
            TastenAnlegen("DE");
        }

        #endregion

        #region ==========Properties==========

        /// <summary> Ländercode der Texte (DE: deutsch) </summary>
        public string Laendercode
        {
            set { TastenAnlegen(value); }
        }

        /// <summary> Umring beim Schließen löschen </summary>
        public bool UmringLoeschen { get; set; }

        /// <summary> DGM aus dem Plan laden statt aus den Dateien </summary>
        public bool DGMausPlanLaden { get; set; }

        /// <summary> eigene Lizenz prüfen </summary>
        public bool LizenzPruefen { get; set; }

        /// <summary> Plan, in dem der Umring erfasst wird </summary>
        public vdDocument Plan { get; set; }

        /// <summary> DGM- und Ebenendateien, die zur Wahl stehen </summary>
        public List<string> DGMDateiListe
        {
            set
            {
                m_lstDGM.Items.Clear();
                foreach (string csDatei in value)
                    m_lstDGM.Items.Add(System.IO.Path.GetFileName(csDatei));
            }
        }

        /// <summary> erfasster Umring; angezeigt mit Punktzahl und Fläche </summary>
        public PolyLine3D UmringPolyLinie3D
        {
            set
            {
                double dFläche = 0.0;
                for (int i = 0; value != null && i < value.Count; i++)
                    dFläche += value[i].X * value[(i + 1) % value.Count].Y - value[(i + 1) % value.Count].X * value[i].Y;
                m_lblUmring.Text = value == null ? string.Empty : string.Format("Umring: {0} Punkte, {1:F2} m²", value.Count, Math.Abs(dFläche) / 2);
            }
        }

        #endregion

        #region ==========Functions==========

        /// <summary> Legt die Tasten in der Sprache des Ländercodes an </summary>
        private void TastenAnlegen(string csLaendercode)
        {
            bool bDeutsch = csLaendercode != null && csLaendercode.ToUpperInvariant().StartsWith("DE");
            m_pnlTasten.Controls.Clear();
            NeueTaste(bDeutsch ? "Umring Start" : "Outline start").Click += (s, e) => Umring_Start_Click?.Invoke(this, EventArgs.Empty);
            NeueTaste(bDeutsch ? "Umring Stop" : "Outline stop").Click += (s, e) => Umring_Stop_Click?.Invoke(this, EventArgs.Empty);
            NeueTaste(bDeutsch ? "Umring löschen" : "Delete outline").Click += (s, e) => { UmringPolyLinie3D = null; Umring_Loeschen_Click?.Invoke(this, EventArgs.Empty); };
        }

        private Button NeueTaste(string csText)
        {
            Button btnTaste = new Button { Text = csText, Size = new Size(200, 60), Font = new Font(FontFamily.GenericSansSerif, 12f) };
            m_pnlTasten.Controls.Add(btnTaste);
            return btnTaste;
        }

        #endregion
    }
}
