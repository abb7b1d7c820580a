using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using gtc.DGM_VD;
using gtc.VDRAW;
using obmeno.DGM;
using obmeno.WPF.OBMENO_Button;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Geländemodelle (DGM)
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Aktives DGM

        /// <summary>
        /// Macht DGM1, DGM2, die Ebene (das gezeigte oder definierte DGM) oder keines zur Höhenreferenz des Rovers
        /// (Auf-/Abtrag). DGM1 und DGM2 sind die erste und zweite DGM-Datei des Gewerks (nach Namen); sie werden beim
        /// ersten Wählen geladen und gezeichnet. Fehlt die Datei, bleibt der Button aus.
        /// </summary>
        internal void SetAktDGM(eDgm eAktDgm)
        {
            switch (eAktDgm)
            {
                case eDgm.Dgm1:
                    // A missing file leaves the field null, so the next selection tries to load it
                    // again.
                    if (m_clGtcDGM_VD_1 == null) m_clGtcDGM_VD_1 = LoadDGM(0, m_csLayerDGM1, System.Drawing.Color.Green);
                    m_clGtcDGM_VD_Akt = m_clGtcDGM_VD_1;
                    if (m_clGtcDGM_VD_Akt == null) m_clMainMenu.btn_DGM1.SetIsActive(false);
                    break;
                case eDgm.Dgm2:
                    if (m_clGtcDGM_VD_2 == null) m_clGtcDGM_VD_2 = LoadDGM(1, m_csLayerDGM2, System.Drawing.Color.Blue);
                    m_clGtcDGM_VD_Akt = m_clGtcDGM_VD_2;
                    if (m_clGtcDGM_VD_Akt == null) m_clMainMenu.btn_DGM2.SetIsActive(false);
                    break;
                case eDgm.Plane:
                    m_clGtcDGM_VD_Akt = m_clGtcDGM_VD_3;
                    break;
                default:
                    m_clGtcDGM_VD_Akt = null;
                    break;
            }
            // The rover also receives null when no DGM is chosen or loading failed.
            m_clRover.Set_DGM(m_clGtcDGM_VD_Akt);
        }

        /// <summary>
        /// Lädt die DGM-Datei mit dem Index (nach Namen) aus dem DGM-Ordner des Gewerks und zeichnet sie als Netz
        /// </summary>
        /// <returns>das DGM, null wenn es die Datei nicht gibt</returns>
        private CL_gtcDGM_VDRAW LoadDGM(int nIndex, string csLayer, System.Drawing.Color clFarbe)
        {
            string csDgmPath = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path;
            // Files are ordered by full path. A missing folder gives an empty list, so every index
            // returns null.
            string[] csDateien = Directory.Exists(csDgmPath) ? Directory.GetFiles(csDgmPath, "*.dg1").OrderBy(cs => cs).ToArray() : new string[0];
            return nIndex < csDateien.Length ? DGM_Zeichnen(csDateien[nIndex], csLayer, clFarbe) : null;
        }

        /// <summary> Lädt die DGM-Datei und zeichnet sie als Netz auf den Layer (eingefroren) </summary>
        private CL_gtcDGM_VDRAW DGM_Zeichnen(string csDatei, string csLayer, System.Drawing.Color clFarbe)
        {
            CL_gtcDGM_VDRAW clDgm = new CL_gtcDGM_VDRAW(m_clDgmApp, m_vdDokument);
            clDgm.LoadKomplett(csDatei);
            clDgm.DrawAsPNetz(clFarbe, 125, csLayer);
            CL_gtcVDRAW.LayerFreeze(csLayer, true, m_vdDokument);
            return clDgm;
        }

        /// <summary>
        /// Zeigt die DGM-Datei als Ebene (DGM 3, an Stelle der bisherigen) und macht sie zur Höhenreferenz, wie das
        /// Anzeigen im DGM-Dialog
        /// </summary>
        internal void SetEbene(string csDatei)
        {
            // The previous plane's entities are removed first, so only one plane stays drawn on
            // this layer.
            CL_gtcVDRAW.DeleteAllEntitiesOfLayer(m_csLayerDGM3, m_vdDokument);
            m_clGtcDGM_VD_3 = DGM_Zeichnen(csDatei, m_csLayerDGM3, CL_OBMENO_Pilot_Global.m_clUserConfig.Color_DGM_3.GetColor);
            SetAktDGM(eDgm.Plane);
            m_clMainMenu.btn_DgmEbene.SetIsActive(true);
            m_clMainMenu.btn_DGM1.SetIsActive(false);
            m_clMainMenu.btn_DGM2.SetIsActive(false);
            m_clMainMenu.txt_btn_DgmNeu.Text = Path.GetFileNameWithoutExtension(csDatei);
            UpdateValues();
        }

        #endregion

        #region Neues DGM aufnehmen

        /// <summary>
        /// Aktionen der Seitenleiste "Neues DGM": Punkt messen (im Punktmenü) und Punkt wählen (gespeicherte Punkte)
        /// beginnen die Aufnahme eines neuen DGM; "DGM speichern" speichert es (Command_DGM_Save), Abbrechen bricht das
        /// Wählen ab, Schließen kehrt zum Hauptmenü zurück (eine begonnene Aufnahme läuft dort weiter).
        /// </summary>
        private void Event_Sidebar_Ebene(object sender, DoAktion e)
        {
            switch (e.Aktion)
            {
                case eDoAktion.PointMessure:
                    DGM_NeuAufnehmen();
                    Navigate_Menu_Punkt();
                    m_clPunktMenu.btn_Undo.Visibility = Visibility.Visible;
                    break;

                case eDoAktion.PointSelect:
                    DGM_NeuAufnehmen();
                    // Cleared first so that a cancelled selection leaves null instead of an
                    // earlier point.
                    clOBMENOPoint = null;
                    m_bActionIsCanceled = false;
                    m_eSelectionMode = eSelectionMode.SchiefeEbene_Point;
                    Command_SelectFigure();
                    // Reset after the blocking selection so later picks are not treated as plane
                    // points.
                    m_eSelectionMode = eSelectionMode.None;
                    // The key is added only if a point was picked, it is still among the stored
                    // points, and it doesn't already carry the key. This avoids duplicates and
                    // saves only on a change.
                    if (clOBMENOPoint != null && m_clPointsAndLines.Points.PointEntries.ContainsValue(clOBMENOPoint) && !clOBMENOPoint.KeysOfDedicatedDgms.Contains(m_nAktDgmKey))
                    {
                        clOBMENOPoint.KeysOfDedicatedDgms.Add(m_nAktDgmKey);
                        m_clPointsAndLines.Save();
                    }
                    break;

                case eDoAktion.DGM:
                    // Saves only while a recording is running, as shown by the plane button being
                    // selected.
                    if (m_clMainMenu.btn_DgmEbene.GetIsSelected()) Command_DGM_Save();
                    Navigate_Menu();
                    break;

                case eDoAktion.CancelAktion:
                    m_bActionIsCanceled = true;
                    m_vdDokument.CommandAction.Cancel1();
                    break;

                case eDoAktion.Close:
                    Navigate_Menu();
                    break;
            }
        }

        /// <summary>
        /// Beginnt die Aufnahme eines neuen DGM-Eintrags, wenn noch keine läuft, unter einem Schlüssel, den weder ein
        /// Eintrag noch ein Punkt oder eine Linie trägt (auch keine nicht gespeicherte Aufnahme). Rückgängig
        /// (Command_Undo) bricht sie ab.
        /// </summary>
        private void DGM_NeuAufnehmen()
        {
            // While the plane button is selected, nothing is started and m_nAktDgmKey keeps the
            // key of the running recording.
            if (m_clMainMenu.btn_DgmEbene.GetIsSelected()) return;

            // The new key is one above the largest key used by any DGM entry or dedicated to any
            // point or line, so it never repeats one. With no keys at all it is -1 + 1 = 0; with
            // entries 0 and 3 and a point carrying 5 it becomes 6.
            m_nAktDgmKey = m_clPointsAndLines.DGMs.DgmEntries.Keys
                .Concat(m_clPointsAndLines.Points.PointEntries.Values.SelectMany(clPoint => clPoint.KeysOfDedicatedDgms))
                .Concat(m_clPointsAndLines.Lines.LineEntries.Values.SelectMany(clLine => clLine.KeysOfDedicatedDgms))
                .DefaultIfEmpty(-1).Max() + 1;
            Command_DGM_aufnehmen(true);
            m_bActionCanBeCanceled = true;
        }

        #endregion
    }
}
