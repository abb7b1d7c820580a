using System.IO;
using System.Windows.Controls;
using obmeno.LocTabu;
using obmeno.Receiver.GNSS.RegEx.Parser;
using OBMENO_Transformation;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Lokalisierung der Baustelle und Höhenbezug
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region Lokalisierung

        /// <summary>
        /// Position, solange die Baustelle keine Lokalisierung hat: einmal die Wahl (Command_NoLoc); beim Höhenbezug gehen die
        /// gemessenen Höhen (ellipsoidisch, am Boden) an das Panel. Ist die Wahl getroffen, wird die Lokalisierung angelegt (ohne
        /// Höhenbezug mit der Höhenverschiebung 0; mit Höhenbezug hat Höhenbezug_DialogFinished sie angelegt) und als Lokalisierung
        /// der Baustelle benutzt. true, wenn die Seite sie nun benutzt.
        /// </summary>
        private bool Lokalisierung_Position(GGA clGGA)
        {
            if (!m_bNoLocAktiv) Command_NoLoc(clGGA.Latitude_Decimal, clGGA.Longitude_Decimal);
            // Nothing is created while there is no choice frame, the choice is still open, or the
            // chosen mode is Transformation.
            if (m_clFrame_NoLoc == null || m_bNoLocAktiv || m_clFrame_NoLoc.LocMode == eKoordinatsystem.Transformation) return false;
            if (m_eMeasurementMode == eMeasurementMode.LocTabu_Höhenbezug)
            {
                // The panel gets the ground's ellipsoidal height: antenna height minus antenna
                // phase centre minus rod length, e.g. 312.45 - 0.10 - 2.00 = 310.35.
                if (m_clFrame_Tabu.MeasurementRunning) m_clFrame_Tabu.MeasurementAdd(clGGA.Altitude - m_clRover.APC - m_clRover.RodLenght);
                return false;
            }

            CL_Baustelle clBaustelle = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle;
            if (m_clTranformation.Datei == null)
            {
                string csDatei = Path.Combine(clBaustelle.Path, clBaustelle.Name);
                // Without a height reference the height shift and its deviation are 0.0, and the
                // current fix is the origin.
                m_clTranformation.Initialize(ToCreatedLocTyp, m_clFrame_NoLoc.Zone, 0.0, 0.0,
                    new sWGS84 { Latitude = clGGA.Latitude_Decimal, Longitude = clGGA.Longitude_Decimal, Altitude = clGGA.Altitude }, ref csDatei,
                    eAngleFormat.DegreeFraction, ToCreatedHeightMode);
            }
            // Only the file name is stored on the site.
            clBaustelle.Lokalisierung = Path.GetFileName(m_clTranformation.Datei);
            ListBox_Messzeit.IsEnabled = true;
            m_bLokalisierung = true;
            return true;
        }

        /// <summary> Höhenbezug des Baugrubenassistenten: während seiner Messung geht die Bodenhöhe des Rovers an das Panel </summary>
        private void Höhenbezug_Baugrube_Position()
        {
            if (m_eMeasurementMode == eMeasurementMode.Baugrube_Höhenbezug && m_clMainMenu?.m_clHöhenbezugDialog != null && m_clMainMenu.m_clHöhenbezugDialog.MeasurementRunning)
                m_clMainMenu.m_clHöhenbezugDialog.MeasurementAdd(m_clRover.Ground_Pos.Z);
        }

        #endregion
    }
}
