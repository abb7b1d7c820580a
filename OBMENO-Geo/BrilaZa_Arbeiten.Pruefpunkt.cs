using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using obmeno.CheckPoint;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Prüfpunkte
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Prüfpunkt

        /// <summary>
        /// Prüfpunkt messen (Hauptmenü "Prüfpunkt"): den Prüfpunkt im Plan wählen und mit RTK fixed messen (Messtaste); die Messung
        /// kommt in CheckPoints.xml der Baustelle. Ein zweiter Klick beendet den Prüfpunktmodus.
        /// </summary>
        internal void Command_Prüfpunkt()
        {
            // A second call while check point mode is active ends the mode instead of starting it
            // again, so the same menu entry switches the mode on and off.
            if (m_eMeasurementMode == eMeasurementMode.CheckPoint)
            {
                Check_CheckPointClosing(this, EventArgs.Empty);
                return;
            }
            // Any other running measurement mode makes the command do nothing; check point mode
            // starts only from no mode.
            if (m_eMeasurementMode != eMeasurementMode.None) return;

            CL_Baustelle clBaustelle = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle;
            // The check point file lies in the site folder, not in the trade folder, so all trades
            // of a site write to the same file.
            m_clPrüfpunkt = new CL_CheckPoint(Path.Combine(clBaustelle.BaustellenPath, clBaustelle.Default_CheckPoints));
            m_eMeasurementMode = eMeasurementMode.CheckPoint;
            SetMessureBTNState(eMessButtonState.Red);
            SetAnweisung(App.Translate("REQ_PruefpunktMessen", "Prüfpunkt im Plan wählen und mit RTK fixed messen"), Brushes.Green);

            // The old selection is cleared first, so the user has to pick the check point afresh.
            Command_DeSelectFigure();
            Command_SelectFigure();
        }

        /// <summary> Die Prüfpunktmessung ist gespeichert oder der Modus beendet: zurück zum normalen Arbeiten </summary>
        private void Check_CheckPointClosing(object sender, EventArgs e)
        {
            // Also called directly from Command_Prüfpunkt; sender and e are not read.
            m_clPrüfpunkt = null;
            m_eMeasurementMode = eMeasurementMode.None;
            SetMessureBTNState(eMessButtonState.NotVisible);
            ClearAnweisung();
            Command_DeSelectFigure();
        }

        #endregion
    }
}
