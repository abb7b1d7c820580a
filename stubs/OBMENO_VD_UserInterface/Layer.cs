// Stand-in for the maker's OBMENO_VD_UserInterface library (Layer): a plain WinForms dialog listing the layers of a
// MiviTro document with their states (visible, locked). OK writes the states to the document, takes the selected
// layer (and makes it the active one when SpalteAktiv is on) and can create a layer. The saved states: gespeicherteLayer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace OBMENO_VD_UserInterface
{
    /// <summary> Layerdialog </summary>
    public class Layer : Form
    {
        #region ==========Members==========

        private readonly vdDocument m_vdDoc;
        private readonly bool m_bNurLesen;
        private readonly bool m_bDeutsch;
        private readonly DataGridView m_dgvLayer;
        private readonly CheckBox m_chkSchraffur;
        private readonly FlowLayoutPanel m_pnlNeuerLayer;
        private readonly TextBox m_txtNeuerLayer;

        #endregion

        #region ==========Initialization==========

        /// <summary> Dialog für die Layer des Dokuments; bNurLesen: nur anzeigen, OK ändert nichts; Texte nach Ländercode (DE: deutsch) </summary>
        public Layer(vdDocument vdDoc, bool bNurLesen, string csLaendercode)
        {
            m_vdDoc = vdDoc;
            m_bNurLesen = bNurLesen;
            m_bDeutsch = csLaendercode != null && csLaendercode.ToUpperInvariant().StartsWith("DE");

            this.Text = "Layer";
            this.ClientSize = new Size(560, 600);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            Font clSchrift = new Font(FontFamily.GenericSansSerif, 14f);

            m_dgvLayer = new DataGridView
            {
                Dock = DockStyle.Fill, Font = clSchrift, RowTemplate = { Height = 44 }, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, ReadOnly = bNurLesen,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            m_dgvLayer.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Name", ReadOnly = true, FillWeight = 300 });
            m_dgvLayer.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Sichtbar", HeaderText = m_bDeutsch ? "Sichtbar" : "Visible" });
            m_dgvLayer.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Gesperrt", HeaderText = m_bDeutsch ? "Gesperrt" : "Locked" });

            m_chkSchraffur = new CheckBox { Text = m_bDeutsch ? "Schraffuren" : "Hatches", AutoSize = true, Font = clSchrift };
            m_txtNeuerLayer = new TextBox { Width = 260, Font = clSchrift };
            m_pnlNeuerLayer = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 56, Visible = false };
            m_pnlNeuerLayer.Controls.Add(m_txtNeuerLayer);
            NeueTaste(m_pnlNeuerLayer, m_bDeutsch ? "Layer anlegen" : "New layer", DialogResult.None).Click += (s, e) => LayerAnlegen(m_txtNeuerLayer.Text.Trim());

            FlowLayoutPanel pnlTasten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 76, FlowDirection = FlowDirection.RightToLeft };
            this.CancelButton = NeueTaste(pnlTasten, m_bDeutsch ? "Abbrechen" : "Cancel", DialogResult.Cancel);
            NeueTaste(pnlTasten, "OK", DialogResult.None).Click += (s, e) => Uebernehmen();
            pnlTasten.Controls.Add(m_chkSchraffur);

            this.Controls.Add(m_dgvLayer);
            this.Controls.Add(m_pnlNeuerLayer);
            this.Controls.Add(pnlTasten);
        }

        #endregion

        #region ==========Properties==========

        /// <summary> Layerzustände; nach dem Schließen die des Dokuments </summary>
        public gespeicherteLayer gespeicherteLayer { get; set; }

        /// <summary> Layer mit diesen Namen werden nicht angezeigt </summary>
        public List<string> LayerUnsichtbar { get; } = new List<string>();

        /// <summary> Der bei OK ausgewählte Layer </summary>
        public vdLayer AusgewaehlterLayer { get; private set; }

        /// <summary> nur die Namen, keine Zustandsspalten </summary>
        public bool NurNameAnzeigen { get; set; }

        /// <summary> Eingabe zum Anlegen eines Layers zeigen </summary>
        public bool ButtonLayerAnlegenAnzeigen { get; set; }

        /// <summary> OK macht den ausgewählten Layer zum aktiven </summary>
        public bool SpalteAktiv { get; set; } = true;

        public bool SpalteSichtbar { get; set; } = true;
        public bool SpalteGesperrt { get; set; } = true;

        /// <summary> OBMENO-Layerdarstellung (der Stand-in zeigt alle Layer gleich) </summary>
        public bool OBMENOLayer { get; set; }

        /// <summary> Layergruppen (der Stand-in kennt keine Gruppen) </summary>
        public bool ButtonGruppenAnzeigen { get; set; }

        /// <summary> Spalte Linienfarbe (der Stand-in bietet sie nicht) </summary>
        public bool SpalteLinieFarbe { get; set; }

        /// <summary> Spalte Löschen (der Stand-in bietet sie nicht) </summary>
        public bool SpalteLoeschen { get; set; }

        /// <summary> Schraffuren anzeigen </summary>
        public bool SchraffurAn
        {
            get { return m_chkSchraffur.Checked; }
            set { m_chkSchraffur.Checked = value; }
        }

        #endregion

        #region ==========Functions==========

        /// <summary> Füllt die Liste mit den Layern des Dokuments </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_dgvLayer.Columns["Sichtbar"].Visible = SpalteSichtbar && !NurNameAnzeigen;
            m_dgvLayer.Columns["Gesperrt"].Visible = SpalteGesperrt && !NurNameAnzeigen;
            m_pnlNeuerLayer.Visible = ButtonLayerAnlegenAnzeigen && !m_bNurLesen;
            foreach (vdLayer vdLay in m_vdDoc.Layers)
                if (!LayerUnsichtbar.Contains(vdLay.Name))
                    ZeileAnlegen(vdLay);
        }

        /// <summary> Zeile für den Layer; der aktive Layer des Dokuments ist ausgewählt </summary>
        private void ZeileAnlegen(vdLayer vdLay)
        {
            DataGridViewRow clZeile = m_dgvLayer.Rows[m_dgvLayer.Rows.Add(vdLay.Name, vdLay.On, vdLay.Lock)];
            clZeile.Tag = vdLay;
            if (vdLay == m_vdDoc.ActiveLayer)
                m_dgvLayer.CurrentCell = clZeile.Cells[0];
        }

        /// <summary> Legt einen Layer mit dem Namen an (falls es ihn noch nicht gibt) und wählt ihn aus </summary>
        private void LayerAnlegen(string csName)
        {
            if (csName.Length == 0 || m_vdDoc.Layers.FindName(csName) != null)
                return;
            ZeileAnlegen(m_vdDoc.Layers.Add(csName));
            m_dgvLayer.CurrentCell = m_dgvLayer.Rows[m_dgvLayer.Rows.Count - 1].Cells[0];
            m_txtNeuerLayer.Clear();
        }

        /// <summary> OK: Zustände in das Dokument schreiben, ausgewählten Layer merken und ggf. aktiv setzen, dann schließen </summary>
        private void Uebernehmen()
        {
            m_dgvLayer.EndEdit();
            AusgewaehlterLayer = m_dgvLayer.CurrentRow == null ? null : (vdLayer)m_dgvLayer.CurrentRow.Tag;
            if (!m_bNurLesen)
            {
                foreach (DataGridViewRow clZeile in m_dgvLayer.Rows)
                {
                    vdLayer vdLay = (vdLayer)clZeile.Tag;
                    vdLay.On = (bool)clZeile.Cells["Sichtbar"].Value;
                    vdLay.Lock = (bool)clZeile.Cells["Gesperrt"].Value;
                }
                if (SpalteAktiv && AusgewaehlterLayer != null)
                    m_vdDoc.SetActiveLayer(AusgewaehlterLayer);
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary> Nach dem Schließen (OK oder Abbrechen) gelten die Zustände des Dokuments </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            gespeicherteLayer = OBMENO_VD_UserInterface.gespeicherteLayer.AusDokument(m_vdDoc);
            base.OnFormClosed(e);
        }

        private Button NeueTaste(FlowLayoutPanel pnlTasten, string csText, DialogResult eResult)
        {
            Button btnTaste = new Button { Text = csText, DialogResult = eResult, Size = new Size(170, 56), Font = new Font(FontFamily.GenericSansSerif, 14f) };
            pnlTasten.Controls.Add(btnTaste);
            return btnTaste;
        }

        #endregion
    }
}
