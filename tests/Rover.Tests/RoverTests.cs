/*
 * Tests for the rover singleton: how a GNSS position becomes a ground position, which blocks,
 * lines and markers it draws into the document, and how distances, height differences and the
 * reference point follow the selected figure, its offset and the terrain model. The constructor
 * re-initializes the shared instance with a new plan before each test, so state left by an earlier
 * test is reset. The helpers mirror the application's order: set the polyline in the offset
 * parameters, then select the figure, then feed measurements through DataChange.
 */
using System.Linq;
using gtc.DGM;
using gtc.DGM_VD;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdFigures;
using obmeno.Rover;
using obmeno.SelectedObjects;
using Xunit;

namespace Rover.Tests
{
    /// <summary>
    /// Jeder Test initialisiert den Rover mit einem neuen Plan (APC 0.10 m, Stab 2.00 m)
    /// </summary>
    public class RoverTests
    {
        /// <summary>
        /// The expected layer of everything the rover itself draws: blocks, the rod line and the
        /// terrain marker circle.
        /// </summary>
        private const string csRoverLayer = "OBMENO-Maschine-Rover";
        private readonly Plan m_clPlan = new Plan();
        /// <summary>
        /// The same instance serves every test, so only the Initialize in the constructor separates
        /// them.
        /// </summary>
        private readonly Cl_Rover m_clRover = Cl_Rover.Instance;

        public RoverTests()
        {
            // APC 0.10 m and rod 2.00 m mean a GNSS height of 102.8 gives a ground height of 102.8
            // - 0.1 - 2.0 = 100.7.
            m_clRover.Initialize(0.10, 2.00, m_clPlan.Dokument, Plan.Datei("Rover_Normal.dwg", ""), Plan.Datei("Rover_Ground.dwg", ""), Plan.Datei("Rover_Tilt.dwg", ""));
        }

        /// <summary>
        /// The polyline must sit in the offset parameters before the figure is selected, as the
        /// work page does it.
        /// </summary>
        private void WaehleAchse()
        {
            ((CL_gtcPolyOffsetParameter)m_clRover.SelectedFigure.OffsetParameter).m_clPoly = Plan.AchsPunkte();
            m_clRover.Set_Selected_Figure(m_clPlan.Achse);
        }

        /// <summary>
        /// Normal mode: only the GNSS point is passed; the WGS84 point is left at its default.
        /// </summary>
        private void Messen(double dX, double dY, double dZ)
        {
            m_clRover.DataChange(new Point3D(dX, dY, dZ), new WGS84Point());
        }

        private void SetzeDGM()
        {
            CL_gtcDGM_VDRAW clDGM = new CL_gtcDGM_VDRAW(new CL_gtcDGM_App(), m_clPlan.Dokument);
            Assert.True(clDGM.LoadKomplett(Plan.DGM()));
            m_clRover.Set_DGM(clDGM);
        }

        private string[] Bloecke()
        {
            return m_clPlan.Auf<vdInsert>(csRoverLayer).Select(i => i.Block.Name).ToArray();
        }

        [Fact]
        public void Initialize_setzt_zurueck_auch_mit_neuem_Dokument()
        {
            WaehleAchse();
            m_clRover.Set_Offset(1.0, 0.5);
            SetzeDGM();
            Messen(10, 3, 102.8);

            Plan clNeu = new Plan();
            // Initialize with a different document must reset the ground position, terrain model,
            // selection and offset, and remove the rover blocks from the old document.
            m_clRover.Initialize(0.2, 1.5, clNeu.Dokument, Plan.Datei("Rover_Normal.dwg", ""));
            Assert.Equal(new Point3D(), m_clRover.Ground_Pos);
            Assert.Equal(0.2, m_clRover.APC);
            Assert.Equal(1.5, m_clRover.RodLenght);
            Assert.Null(m_clRover.DGM);
            Assert.Equal(eSelectedFigure.None, m_clRover.SelectedFigure.SelectedFigure);
            Assert.Equal(0.0, m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist);
            Assert.Empty(m_clPlan.Auf<vdInsert>(csRoverLayer));

            // die Auswahl zeichnet in das neue Dokument
            m_clRover.Set_Selected_Figure(clNeu.Punkt);
            Assert.Single(clNeu.Auf<vdSphere>("OBMENO_Pilot_4"));
        }

        [Fact]
        public void Normalmodus_Boden_ist_GNSS_minus_APC_minus_Stab()
        {
            // Ground Z is GNSS Z minus APC minus rod: 10 - 0.2 - 1.8 = 8.0; X and Y stay those of
            // the GNSS point.
            m_clRover.Set_APC(0.2);
            m_clRover.Set_RodLenght(1.8);
            Messen(1, 2, 10);

            Assert.Equal(new Point3D(1, 2, 10), m_clRover.GNSS_Pos);
            Assert.Equal(1.0, m_clRover.Ground_Pos.X);
            Assert.Equal(8.0, m_clRover.Ground_Pos.Z, 9);
            Assert.False(m_clRover.SlopeAktiv);
            Assert.Equal(new[] { "Rover_Normal" }, Bloecke());
            Assert.Equal(8.0, m_clPlan.Auf<vdInsert>(csRoverLayer)[0].InsertionPoint.z, 9);
        }

        [Fact]
        public void Pendelmodus_zeichnet_Rover_Bodenrover_und_Stab()
        {
            m_clRover.SlopeAktiv = true;
            // In tilt mode the ground point is passed in separately and used as is, not derived
            // from APC and rod.
            m_clRover.DataChange(new Point3D(1, 2, 10), new Point3D(1.5, 2, 7.9), new WGS84Point());

            Assert.Equal(new Point3D(1.5, 2, 7.9), m_clRover.Ground_Pos);
            Assert.Equal(new[] { "Rover_Tilt", "Rover_Ground" }, Bloecke());
            vdLine vdStab = Assert.Single(m_clPlan.Auf<vdLine>(csRoverLayer));
            // The rod is drawn from the GNSS point down to the ground point.
            Assert.Equal(new[] { 1.0, 10, 1.5, 7.9 }, new[] { vdStab.StartPoint.x, vdStab.StartPoint.z, vdStab.EndPoint.x, vdStab.EndPoint.z });

            // ein Stab kürzer als 0.25 m in der Lage wird nicht gezeichnet
            m_clRover.DataChange(new Point3D(1, 2, 10), new Point3D(1.1, 2, 7.9), new WGS84Point());
            Assert.Empty(m_clPlan.Auf<vdLine>(csRoverLayer));
        }

        [Fact]
        public void Rover_wird_nur_neu_gezeichnet_wenn_er_sich_bewegt()
        {
            Messen(1, 2, 10);
            vdInsert vdRover = Assert.Single(m_clPlan.Auf<vdInsert>(csRoverLayer));
            Messen(1, 2, 10);
            // An unchanged position keeps the same insert object; a move of 0.5 m replaces it.
            Assert.Same(vdRover, Assert.Single(m_clPlan.Auf<vdInsert>(csRoverLayer)));
            Messen(1, 2.5, 10);
            Assert.NotSame(vdRover, Assert.Single(m_clPlan.Auf<vdInsert>(csRoverLayer)));
        }

        [Fact]
        public void Figur_waehlen_zeichnet_Gummiband_und_loeschen_entfernt_alles()
        {
            Messen(10, 3, 102.8);
            WaehleAchse();
            vdLine vdBand = Assert.Single(m_clPlan.Auf<vdLine>("OBMENO_Pilot_RubberBand"));
            // The rubber band runs from the ground point (10, 3) to its foot on the first axis
            // segment (10, 0).
            Assert.Equal(new[] { 10.0, 3, 10, 0 }, new[] { vdBand.StartPoint.x, vdBand.StartPoint.y, vdBand.EndPoint.x, vdBand.EndPoint.y });
            // The distance is negative on the left of the axis direction. The height difference is
            // ground 100.7 minus axis height 100.5 at X = 10.
            Assert.Equal(-3.0, m_clRover.DistanceToSelectedFigure(), 9);
            Assert.Equal(0.2, m_clRover.DeltaHeight(), 9);

            m_clRover.Clear_Selected_Figure();
            Assert.Empty(m_clPlan.Auf<vdLine>("OBMENO_Pilot_RubberBand"));
            Assert.Empty(m_clPlan.Auf<vdPolyline>("OBMENO_Pilot_4"));
            // Without a selected figure the height difference is NaN, not 0.
            Assert.True(double.IsNaN(m_clRover.DeltaHeight()));
        }

        [Fact]
        public void Offset_und_Seitenwechsel_aendern_Ziel_und_Abstand()
        {
            WaehleAchse();
            // (25, 10) lies 5 m to the right of the second segment, which runs along X = 20.
            Messen(25, 10, 104.5);
            m_clRover.Set_Offset(1.0, 0.5);
            Assert.Single(m_clPlan.Auf<vdPolyline>("0"));
            Assert.Equal(6.0, m_clRover.DistanceToSelectedFigure(), 9);
            // A horizontal offset of 1.0 shifts the line to the left of the direction of travel,
            // to X = 19, so the distance grows to 25 - 19 = 6.
            Assert.Equal(19.0, m_clRover.Ref_Point().X, 9);

            // Switching sides moves the offset line to X = 21: distance 4 and the rubber band ends
            // at X = 21.
            m_clRover.ChangeSideOfSelectedFigure();
            Assert.Equal(4.0, m_clRover.DistanceToSelectedFigure(), 9);
            Assert.Equal(21.0, m_clPlan.Auf<vdLine>("OBMENO_Pilot_RubberBand")[0].EndPoint.x, 9);

            m_clRover.Clear_Offset();
            // The offset copy lies on layer "0" and is removed with the offset.
            Assert.Empty(m_clPlan.Auf<vdPolyline>("0"));
            Assert.Equal(5.0, m_clRover.DistanceToSelectedFigure(), 9);
        }

        [Fact]
        public void DGM_Hoehe_Referenzpunkt_und_Lage_auf_dem_Modell()
        {
            SetzeDGM();
            WaehleAchse();
            m_clRover.Set_Offset(0, 0.1);

            // Terrain height at (10, 3) is 100 + 0.5 + 0.15 = 100.65.
            Messen(10, 3, 102.8);                                       // auf dem DGM: Z = 100.65
            Assert.True(m_clRover.RoverIsOnDGM);
            Assert.Equal(100.7 - 100.65 - 0.1, m_clRover.DeltaHeight(), 9);
            Point3D clRef = m_clRover.Ref_Point();
            // With a terrain model, X and Y are the foot on the axis, but Z is the terrain height
            // plus the vertical offset: 100.65 + 0.1 = 100.75.
            Assert.Equal(new[] { 10.0, 0, 100.75 }, new[] { clRef.X, clRef.Y, clRef.Z }.Select(d => System.Math.Round(d, 9)));
            // The circle on the rover layer marks that the rover stands on the terrain model.
            Assert.Single(m_clPlan.Auf<vdCircle>(csRoverLayer));

            Messen(40, 5, 103.0);                                       // neben dem DGM
            Assert.False(m_clRover.RoverIsOnDGM);
            Assert.True(double.IsNaN(m_clRover.DeltaHeight()));
            // Off the model, Z falls back to the axis height at the foot point (20, 5), which is
            // 101.5 on the second segment, plus 0.1.
            Assert.Equal(101.6, m_clRover.Ref_Point().Z, 9);            // Achse bei (20,5) + 0.1
            Assert.Empty(m_clPlan.Auf<vdCircle>(csRoverLayer));

            m_clRover.Clear_Selected_Figure();
            Messen(10, 3, 102.8);
            clRef = m_clRover.Ref_Point();
            // Without a figure X has no foot point and is NaN, but Z still comes from the terrain
            // model.
            Assert.True(double.IsNaN(clRef.X));
            Assert.Equal(100.75, clRef.Z, 9);
        }

        [Fact]
        public void Rover_einfuegen_loeschen_und_aktualisieren()
        {
            SetzeDGM();
            Messen(10, 3, 102.8);
            // Removes every figure on the rover layer, including the terrain marker.
            m_clRover.Delete_Rover();
            Assert.Empty(m_clPlan.Auf<MiviTro.Professional.vdPrimaries.vdFigure>(csRoverLayer));

            m_clRover.Insert_Rover();
            Assert.Equal(new[] { "Rover_Normal" }, Bloecke());
            Assert.Single(m_clPlan.Auf<vdCircle>(csRoverLayer));

            m_clRover.Update_Rover();
            // After an update the rover layer holds two figures, the normal block and the terrain
            // circle.
            Assert.Equal(2, m_clPlan.Auf<MiviTro.Professional.vdPrimaries.vdFigure>(csRoverLayer).Length);

            // fehlende Block-Datei: kein Rover, kein Fehler
            m_clRover.Initialize(0.1, 2.0, m_clPlan.Dokument, Plan.Ordner + "/fehlt.dwg");
            Messen(10, 3, 102.8);
            Assert.Empty(Bloecke());
        }

        [Fact]
        public void AutoZoomCenter_zentriert_wenn_der_Rover_den_Ausschnitt_verlaesst()
        {
            var vdLayout = m_clPlan.Dokument.ActiveLayOut;
            // The first position leaves the view centre at (0, 0).
            Messen(30, 20, 102);                                        // innerhalb 56.7 x 40 um (0,0)
            Assert.Equal(0.0, vdLayout.ViewCenter.x);

            // Once the rover is outside the view, the view is centred on its position.
            Messen(70, 0, 102);
            Assert.Equal(new[] { 70.0, 0 }, new[] { vdLayout.ViewCenter.x, vdLayout.ViewCenter.y });

            // With auto zoom off the view stays where it was.
            m_clRover.AutoZoomToCenter = false;
            Messen(200, 0, 102);
            Assert.Equal(70.0, vdLayout.ViewCenter.x);
        }
    }
}
