using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using gtc.GEO;

namespace BrilaZa
{
    /// <summary>
    /// Ebene aus gemessenen Punkten definieren: jeder "Punkt messen" nimmt die Bodenposition des Rovers; die Ebene
    /// gleicht die Punkte aus (gtc.GEO.Ebene: ab drei Punkten nicht auf einer Geraden geneigt, sonst waagrecht).
    /// Sie wird als DGM-Datei (Quadrat der Seitenlänge nWert um die Punkte) im Ordner Ebene des Gewerks gespeichert
    /// und als Ebene gezeigt und zur Höhenreferenz.
    /// </summary>
    public partial class BrilaZa_Dialog_EbeneDefinieren : Window
    {
        /// <summary>
        /// Parent page; its rover supplies the ground position for every measured point, and it
        /// receives the finished plane file.
        /// </summary>
        private BrilaZa_Arbeiten m_clParentPage;
        private double m_dSeite;
        private PolyLine3D m_clPunkte = new PolyLine3D();

        /// <param name="nWert">Seitenlänge der Ebene [m]</param>
        public BrilaZa_Dialog_EbeneDefinieren(BrilaZa_Arbeiten clParentPage, int nWert)
        {
            InitializeComponent();
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelEbeneDefinieren", lbl_Kopf.Content.ToString());
            m_clParentPage = clParentPage;
            m_dSeite = nWert;
        }

        private void btn_Messen_Click(object sender, RoutedEventArgs e)
        {
            Point3D clPunkt = m_clParentPage.m_clRover.Ground_Pos;
            m_clPunkte.Add(clPunkt);
            lb_Punkte.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1:F3}  {2:F3}  {3:F3}", m_clPunkte.Count, clPunkt.X, clPunkt.Y, clPunkt.Z));
            // OK stays disabled until at least one point exists, because the Average calls in
            // btn_OK_Click throw on an empty point list.
            btn_OK.IsEnabled = true;
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            //-- Ausgleichende Ebene durch die Punkte
            Ebene clEbene = new Ebene(m_clPunkte);
            // The square is centred on the mean X/Y of the points. For example, (0,0), (4,0) and
            // (0,2) give a centre of (1.333, 0.667).
            double dMx = m_clPunkte.Average(p => p.X), dMy = m_clPunkte.Average(p => p.Y);

            //-- Quadrat um den Schwerpunkt: vier Punkte, zwei Dreiecke
            double dH = m_dSeite / 2;
            List<string> csZeilen = new List<string>();
            // Corners go counterclockwise from lower left. With side 10 and centre (100,200), X
            // runs 95..105 and Y runs 195..205. Each corner takes its height from the plane.
            foreach (double[] dEcke in new[] { new[] { dMx - dH, dMy - dH }, new[] { dMx + dH, dMy - dH }, new[] { dMx + dH, dMy + dH }, new[] { dMx - dH, dMy + dH } })
                csZeilen.Add(string.Format(CultureInfo.InvariantCulture, "P {0:R} {1:R} {2:R}", dEcke[0], dEcke[1], clEbene.Height(dEcke[0], dEcke[1])));
            // Triangle indices refer to the P lines in the order written, so the corner order
            // above must not change. The two triangles share the diagonal from 0 to 2.
            csZeilen.Add("D 0 1 2");
            csZeilen.Add("D 0 2 3");

            string csPath = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Ebene_Path;
            Directory.CreateDirectory(csPath);
            // The name is unique only to the second. WriteAllLines overwrites a file saved within
            // the same second.
            string csDatei = Path.Combine(csPath, "Ebene_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".dg1");
            File.WriteAllLines(csDatei, csZeilen);

            m_clParentPage.SetEbene(csDatei);
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
