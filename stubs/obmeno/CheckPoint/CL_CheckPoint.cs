// Stand-in for the maker's check point library (obmeno.CheckPoint): measuring a check point of the Baustelle against
// its stored position. The point chosen in the plan is the target; the measurement shows the differences (WinForms
// message) and, when the user keeps it, is added to the Baustelle's CheckPoints.xml; when the user discards it (or no
// point was chosen) m_bCancel is set and nothing is stored.
using System;
using System.IO;
using System.Windows.Forms;
using obmeno.PaL;
using obmeno.Util;

namespace obmeno.CheckPoint
{
    /// <summary> Messung eines Prüfpunkts </summary>
    public class CL_CheckPoint
    {
        /// <summary> Die Prüfpunktmessung wurde abgebrochen </summary>
        public bool m_bCancel;

        private readonly string m_csDatei;
        private CL_obmenoPoint m_clSoll;

        /// <summary> Prüfpunkte der Datei csDatei (CheckPoints.xml der Baustelle) </summary>
        public CL_CheckPoint(string csDatei)
        {
            m_csDatei = csDatei;
        }

        /// <summary> Der im Plan gewählte Prüfpunkt </summary>
        public void SetPoint(CL_obmenoPoint clPoint)
        {
            m_clSoll = clPoint;
        }

        /// <summary> Die Messung am Prüfpunkt: gemessener Punkt, Ortszeit und GPS-Zeit (UTC); behalten wird sie gespeichert, sonst m_bCancel </summary>
        public void SetMeassureData(CL_obmenoPoint clPoint, DateTime dtZeit, DateTime dtGpsZeit)
        {
            m_bCancel = true;
            if (m_clSoll == null)
            {
                MessageBox.Show("Zuerst den Prüfpunkt im Plan wählen.", "Prüfpunkt");
                return;
            }

            CL_obmenoCheckPoint clMessung = new CL_obmenoCheckPoint
            {
                PointNo = m_clSoll.Attributes.PointNo,
                SollX = m_clSoll.obmenoPoint.X, SollY = m_clSoll.obmenoPoint.Y, SollZ = m_clSoll.obmenoPoint.Z,
                IstX = clPoint.obmenoPoint.X, IstY = clPoint.obmenoPoint.Y, IstZ = clPoint.obmenoPoint.Z,
                Zeit = dtZeit, GpsZeit = dtGpsZeit,
                DeviceInfo = clPoint.Attributes.DeviceInfo, Precision = clPoint.Attributes.Precision,
            };
            clMessung.DeltaLage = Math.Sqrt(Math.Pow(clMessung.IstX - clMessung.SollX, 2) + Math.Pow(clMessung.IstY - clMessung.SollY, 2));
            clMessung.DeltaHoehe = clMessung.IstZ - clMessung.SollZ;

            string csText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Prüfpunkt {0}\nAbweichung Lage {1:F3} m, Höhe {2:F3} m\n{3}\n\nMessung speichern?",
                clMessung.PointNo, clMessung.DeltaLage, clMessung.DeltaHoehe, clMessung.Precision);
            if (MessageBox.Show(csText, "Prüfpunkt", MessageBoxButtons.YesNo) != DialogResult.Yes) return;

            CL_obmenoCheckPoints clPrüfpunkte = File.Exists(m_csDatei) && new FileInfo(m_csDatei).Length > 0
                ? Cl_XmlSerDeser<CL_obmenoCheckPoints>.DeserializeXMLFile(m_csDatei) : new CL_obmenoCheckPoints();
            clPrüfpunkte.FullFileName = m_csDatei;
            clPrüfpunkte.CheckPoints.Add(clMessung);
            Cl_XmlSerDeser<CL_obmenoCheckPoints>.SerializeXmlFile(m_csDatei, clPrüfpunkte);
            m_bCancel = false;
        }
    }
}
