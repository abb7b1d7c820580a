// Stand-in for the maker's OBMENOMessageBoxen library: a plain WinForms message box showing a title, the text and
// the buttons of a layout; the clicked button's DialogResult is what ShowDialog returns.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OBMENOMessageBoxen
{
    #region ==========Enums==========

    /// <summary> Titel der Meldung; die Schreibweisen der Aufrufer mit gleicher Bedeutung haben denselben Wert </summary>
    public enum MsgTitle
    {
        Info = 0, Information = 0, Hinweis = 0, MsgHint = 0,
        Warning = 1, Warnung = 1, TITLE_Warnung = 1,
        Fehler = 2, ERROR = 2, Exception = 2,
        Question = 3
    }

    /// <summary> Tastenbelegung der Meldung; die Schreibweisen der Aufrufer mit gleicher Bedeutung haben denselben Wert </summary>
    public enum ButLayout
    {
        OK = 0, Ok = 0, Okay = 0, BUT_OK = 0,
        OKCANCEL = 1, OkCancel = 1, BUT_OKCancel = 1, OkAbort = 1,
        /// <summary> Hinweis mit OK, der sich nach einigen Sekunden selbst schließt </summary>
        AUTO = 2
    }

    #endregion

    /// <summary> Meldungsfenster: Titel, Text und die Tasten des Layouts; die gedrückte Taste setzt DialogResult </summary>
    public class ObmenoMessageBox : Form
    {
        #region ==========Members==========

        private const int m_nTastenBreite = 160;
        private const int m_nTastenHöhe = 60;
        private const int m_nAutoZeit = 3000;

        private Timer m_clAutoTimer;

        #endregion

        #region ==========Initialization==========

        /// <summary> Erzeugt die Meldung an Position und in Größe; die Tastentexte folgen dem Ländercode (DE: deutsch) </summary>
        public ObmenoMessageBox(MsgTitle eTitle, ButLayout eLayout, string csText, Point clLocation, Size clSize, string csLänderCode)
        {
            bool bDeutsch = csLänderCode != null && csLänderCode.ToUpperInvariant().StartsWith("DE");

            this.Text = TitelText(eTitle, bDeutsch);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = clLocation;
            this.ClientSize = clSize;
            this.ControlBox = false;
            this.ShowInTaskbar = false;

            Label lblTitel = new Label { Text = this.Text, Dock = DockStyle.Top, Height = 50, Font = new Font(this.Font.FontFamily, 18f, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            Label lblText = new Label { Text = csText, Dock = DockStyle.Fill, Font = new Font(this.Font.FontFamily, 14f), TextAlign = ContentAlignment.MiddleCenter };
            FlowLayoutPanel pnlTasten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = m_nTastenHöhe + 20, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(10) };

            if (eLayout == ButLayout.OKCANCEL)
                this.CancelButton = NeueTaste(pnlTasten, bDeutsch ? "Abbrechen" : "Cancel", DialogResult.Cancel);
            this.AcceptButton = NeueTaste(pnlTasten, "OK", DialogResult.OK);

            if (eLayout == ButLayout.AUTO)
            {
                m_clAutoTimer = new Timer { Interval = m_nAutoZeit };
                m_clAutoTimer.Tick += (s, e) => { m_clAutoTimer.Stop(); this.DialogResult = DialogResult.OK; };
                this.Shown += (s, e) => m_clAutoTimer.Start();
            }

            this.Controls.Add(lblText);
            this.Controls.Add(lblTitel);
            this.Controls.Add(pnlTasten);
        }

        #endregion

        #region ==========Functions==========

        /// <summary> Titeltext zur Titelart </summary>
        private static string TitelText(MsgTitle eTitle, bool bDeutsch)
        {
            switch (eTitle)
            {
                case MsgTitle.Warning: return bDeutsch ? "Warnung" : "Warning";
                case MsgTitle.Fehler: return bDeutsch ? "Fehler" : "Error";
                case MsgTitle.Question: return bDeutsch ? "Frage" : "Question";
                default: return bDeutsch ? "Hinweis" : "Information";
            }
        }

        /// <summary> Legt eine Taste an, die beim Klick DialogResult setzt und so das Fenster schließt </summary>
        private Button NeueTaste(FlowLayoutPanel pnlTasten, string csText, DialogResult eResult)
        {
            Button btnTaste = new Button { Text = csText, DialogResult = eResult, Size = new Size(m_nTastenBreite, m_nTastenHöhe) };
            pnlTasten.Controls.Add(btnTaste);
            return btnTaste;
        }

        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && m_clAutoTimer != null)
                m_clAutoTimer.Dispose();
            base.Dispose(bDisposing);
        }

        #endregion
    }
}
