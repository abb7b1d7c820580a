// Stand-in for the maker's OBMENOTastatur library: the common part of its on-screen keyboards, a plain WinForms form
// with a grid of key buttons editing a working copy of the given TextBox; OK writes it back, Cancel leaves it.
using System.Drawing;
using System.Windows.Forms;

namespace OBMENOTastatur
{
    /// <summary> Bildschirmtastatur: Tastenreihen, Rücktaste, OK und Abbrechen über einer Anzeige der Eingabe </summary>
    public abstract class CL_Tastatur : Form
    {
        #region ==========Members==========

        private const int m_nTaste = 64;

        private readonly TextBox m_clZiel;
        private readonly Label m_lblAnzeige;
        private string m_csEingabe;

        #endregion

        #region ==========Initialization==========

        /// <summary> Baut die Tasten auf; jedes Zeichen einer Reihe ist eine Taste, die es an die Eingabe anhängt </summary>
        protected CL_Tastatur(TextBox clZiel, string[] acsReihen, string csLänderCode, bool bLeer)
        {
            bool bDeutsch = csLänderCode != null && csLänderCode.ToUpperInvariant().StartsWith("DE");
            int nSpalten = 3;
            foreach (string csReihe in acsReihen)
                nSpalten = System.Math.Max(nSpalten, csReihe.Length);

            m_clZiel = clZiel;
            m_csEingabe = bLeer ? string.Empty : clZiel.Text;

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(nSpalten * m_nTaste, (acsReihen.Length + 2) * m_nTaste);

            m_lblAnzeige = new Label { Text = m_csEingabe, Bounds = new Rectangle(0, 0, nSpalten * m_nTaste, m_nTaste), BorderStyle = BorderStyle.Fixed3D, Font = new Font(this.Font.FontFamily, 18f), TextAlign = ContentAlignment.MiddleLeft };
            this.Controls.Add(m_lblAnzeige);

            for (int nReihe = 0; nReihe < acsReihen.Length; nReihe++)
                for (int nSpalte = 0; nSpalte < acsReihen[nReihe].Length; nSpalte++)
                {
                    string csZeichen = acsReihen[nReihe][nSpalte].ToString();
                    NeueTaste(csZeichen == " " ? (bDeutsch ? "Leer" : "Space") : csZeichen, nSpalte, nReihe + 1, 1).Click += (s, e) => Anzeigen(m_csEingabe + csZeichen);
                }

            int nUnten = acsReihen.Length + 1;
            NeueTaste("←", 0, nUnten, 1).Click += (s, e) => Anzeigen(m_csEingabe.Length > 0 ? m_csEingabe.Substring(0, m_csEingabe.Length - 1) : m_csEingabe);
            Button btnOK = NeueTaste("OK", 1, nUnten, (nSpalten - 1) / 2);
            btnOK.Click += (s, e) => m_clZiel.Text = m_csEingabe;
            btnOK.DialogResult = DialogResult.OK;
            Button btnAbbrechen = NeueTaste(bDeutsch ? "Abbrechen" : "Cancel", 1 + (nSpalten - 1) / 2, nUnten, nSpalten - 1 - (nSpalten - 1) / 2);
            btnAbbrechen.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOK;
            this.CancelButton = btnAbbrechen;
        }

        #endregion

        #region ==========Functions==========

        /// <summary> Legt eine Taste an Spalte/Reihe an, nBreite Tasten breit </summary>
        private Button NeueTaste(string csText, int nSpalte, int nReihe, int nBreite)
        {
            Button btnTaste = new Button { Text = csText, Bounds = new Rectangle(nSpalte * m_nTaste, nReihe * m_nTaste, nBreite * m_nTaste, m_nTaste), Font = new Font(this.Font.FontFamily, 14f) };
            this.Controls.Add(btnTaste);
            return btnTaste;
        }

        /// <summary> Übernimmt die bearbeitete Eingabe und zeigt sie an </summary>
        private void Anzeigen(string csEingabe)
        {
            m_csEingabe = csEingabe;
            m_lblAnzeige.Text = csEingabe;
        }

        #endregion
    }
}
