/*
 * Tests for the selected figure on its own, without the rover: which copies and markers it draws
 * on selection, the signed distance, the reference point and the height difference to a line or a
 * point, the effect of horizontal and vertical offsets, and the rubber band. Each test selects on
 * a fresh plan through Waehle, which sets the polyline and offsets before selecting, so the values
 * apply from the first calculation on.
 */
using System.Drawing;
using System.Linq;
using gtc.GEO;
using MiviTro.Professional.vdFigures;
using obmeno.SelectedObjects;
using Xunit;

namespace Rover.Tests
{
    public class SelectedFigureTests
    {
        private readonly Plan m_clPlan = new Plan();

        /// <summary>
        /// Wählt wie die Arbeitsseite: Polylinie in den Offset-Parametern, dann die Figur
        /// </summary>
        private CL_SelectedFigure Waehle(MiviTro.Professional.vdObjects.vdHandle vdHandle, double dHoriz = 0, double dVert = 0)
        {
            // The document must be set before selection, because the copies are drawn into it.
            CL_SelectedFigure clFigur = new CL_SelectedFigure { VD_Document = m_clPlan.Dokument };
            clFigur.OffsetParameter.m_clPoly = Plan.AchsPunkte();
            clFigur.OffsetParameter.m_dHorizDist = dHoriz;
            clFigur.OffsetParameter.m_dVertDist = dVert;
            clFigur.Set_SelectedFigure(vdHandle);
            return clFigur;
        }

        private static void Gleich(double dX, double dY, double dZ, Point3D clPunkt)
        {
            Assert.Equal(dX, clPunkt.X, 3);
            Assert.Equal(dY, clPunkt.Y, 3);
            Assert.Equal(dZ, clPunkt.Z, 3);
        }

        [Fact]
        public void Linie_waehlen_zeichnet_Kopie_auf_Layer_OBMENO_Pilot_4()
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Achse);

            Assert.Equal(eSelectedFigure.Line, clFigur.SelectedFigure);
            // Selecting a line draws a copy, and the selection handle then points to that copy,
            // not to the original axis.
            vdPolyline vdKopie = Assert.Single(m_clPlan.Auf<vdPolyline>("OBMENO_Pilot_4"));
            Assert.Same(vdKopie, m_clPlan.Dokument.FindFromHandle(clFigur.vdHndlSelectedFigure, typeof(vdPolyline)));
            Assert.Equal(new[] { 0.0, 20, 20 }, vdKopie.VertexList.Select(v => v.x));
            Assert.Equal(239, vdKopie.PenColor.ColorIndex);
            Assert.Equal("DOT2", vdKopie.LineType);
        }

        [Fact]
        public void Punkt_waehlen_nimmt_Einfuegepunkt_und_zeichnet_Kugel()
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Punkt);

            Assert.Equal(eSelectedFigure.Point, clFigur.SelectedFigure);
            // For a point the reference is its insertion point, whatever the rover position.
            Gleich(5, 10, 100.5, clFigur.RefPointSelectedFigure(new Point3D(8, 14, 0)));
            vdSphere vdKugel = Assert.Single(m_clPlan.Auf<vdSphere>("OBMENO_Pilot_4"));
            Assert.Equal(0.1, vdKugel.Radius);
            Assert.Equal(Color.Red, vdKugel.PenColor.SystemColor);
            // The distance to a point is horizontal: from (8, 14) to (5, 10) it is √(9 + 16) = 5.
            Assert.Equal(5.0, clFigur.DistanceToSelectedFigure(new Point3D(8, 14, 0)), 6);
        }

        [Fact]
        public void Auswahl_loeschen_entfernt_Kopien_und_gibt_NaN()
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Achse, 1.0, 0.5);
            clFigur.Clear_SelectedFigure();

            Assert.Equal(eSelectedFigure.None, clFigur.SelectedFigure);
            Assert.Empty(m_clPlan.Auf<vdPolyline>("OBMENO_Pilot_4"));
            Assert.Empty(m_clPlan.Auf<vdPolyline>("0"));
            Assert.True(double.IsNaN(clFigur.DistanceToSelectedFigure(new Point3D(10, 3, 100))));
            Assert.True(double.IsNaN(clFigur.DeltaHeightToSelectedFigure(new Point3D(10, 3, 100))));
            Assert.True(double.IsNaN(clFigur.RefPointSelectedFigure(new Point3D(10, 3, 100)).X));
        }

        [Fact]
        public void Offset_am_Punkt_hebt_Ziel_und_zeichnet_blaue_Kugel()
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Punkt, 0, 0.5);

            // A vertical offset of 0.5 raises the target to 100.5 + 0.5 = 101.0, so a rover at
            // 100.8 is 0.2 too low.
            Gleich(5, 10, 101.0, clFigur.RefPointSelectedFigure(new Point3D(8, 14, 0)));
            Assert.Equal(-0.2, clFigur.DeltaHeightToSelectedFigure(new Point3D(8, 14, 100.8)), 6);
            // The red sphere marks the point itself; the blue one marks the offset target.
            Assert.Equal(new[] { Color.Red, Color.Blue }, m_clPlan.Auf<vdSphere>("OBMENO_Pilot_4").Select(k => k.PenColor.SystemColor));

            // The offset is read on each call, so changing it after selection takes effect without
            // selecting again.
            clFigur.OffsetParameter.m_dVertDist = 0;
            Gleich(5, 10, 100.5, clFigur.RefPointSelectedFigure(new Point3D(8, 14, 0)));
        }

        [Fact]
        public void Offset_an_der_Linie_entsteht_aus_der_gewaehlten_Linie()
        {
            CL_SelectedFigure clFigur = new CL_SelectedFigure { VD_Document = m_clPlan.Dokument };
            clFigur.OffsetParameter.m_dHorizDist = 1.0;
            // With no polyline set, the offset line is built from the selected line itself.
            clFigur.Set_SelectedFigure(m_clPlan.Achse);

            Assert.Single(m_clPlan.Auf<vdPolyline>("0"));
            // The offset line lies 1 m to the left, at Y = 1, so (10, 3) is 2 m further left: -2.
            Assert.Equal(-2.0, clFigur.DistanceToSelectedFigure(new Point3D(10, 3, 100)), 3);
        }

        [Theory]
        [InlineData(10, 3, -3.0, 10, 0, 100.5)]     // Lotfußpunkt auf der Strecke, links
        [InlineData(23, -2, 3.606, 20, 0, 101.0)]   // Stützpunkt im toten Winkel, rechts
        [InlineData(20, 24, 4.0, 20, 20, 103.0)]    // hinter dem Endpunkt
        [InlineData(-1, 5, -5.099, 0, 0, 100.0)]    // Anfangspunkt näher als der Lotfußpunkt auf der 2. Strecke
        [InlineData(25, 10, 5.0, 20, 10, 102.0)]    // 2. Strecke, rechts; Z interpoliert
        public void Abstand_mit_Vorzeichen_und_Referenzpunkt(double dX, double dY, double dAbstand, double dRefX, double dRefY, double dRefZ)
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Achse);
            Point3D clRover = new Point3D(dX, dY, 101.2);

            Assert.Equal(dAbstand, clFigur.DistanceToSelectedFigure(clRover), 3);
            Gleich(dRefX, dRefY, dRefZ, clFigur.RefPointSelectedFigure(clRover));
            // The height difference is the rover's Z minus the reference Z.
            Assert.Equal(101.2 - dRefZ, clFigur.DeltaHeightToSelectedFigure(clRover), 6);
        }

        [Fact]
        public void Gummiband_wird_gezeichnet_nachgefuehrt_und_geloescht()
        {
            CL_SelectedFigure clFigur = Waehle(m_clPlan.Achse);
            clFigur.DrawRubberband(new Point3D(10, 3, 100), new Point3D(10, 0, 100.5));
            clFigur.DrawRubberband(new Point3D(12, 4, 100), new Point3D(12, 0, 100.6));

            vdLine vdBand = Assert.Single(m_clPlan.Auf<vdLine>("OBMENO_Pilot_RubberBand"));
            // A second call moves the one existing band instead of adding another.
            Assert.Equal(new[] { 12.0, 4, 12, 0 }, new[] { vdBand.StartPoint.x, vdBand.StartPoint.y, vdBand.EndPoint.x, vdBand.EndPoint.y });
            Assert.Equal(Color.Red, vdBand.PenColor.SystemColor);

            clFigur.OffsetParameter.m_dHorizDist = 1.0;
            clFigur.DrawRubberband(new Point3D(12, 4, 100), new Point3D(12, 1, 100.6));
            // With a horizontal offset the same line object turns blue.
            Assert.Equal(Color.Blue, vdBand.PenColor.SystemColor);

            clFigur.DeleteRubberband();
            Assert.Empty(m_clPlan.Auf<vdLine>("OBMENO_Pilot_RubberBand"));
        }
    }
}
