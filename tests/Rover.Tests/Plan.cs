/*
 * Builds the small drawing shared by the rover and selection tests: an axis polyline, a point
 * block and, on request, a terrain model file. Helper files are written into one fixed temporary
 * folder and overwritten on each call.
 */
using System.IO;
using System.Linq;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;
using obmeno.PaL.VDTools;

// Cl_Rover ist ein Singleton und die Tests teilen den Dateiordner: nacheinander ausführen
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rover.Tests
{
    /// <summary>
    /// Plan der Tests: Achse (0,0,100) - (20,0,101) - (20,20,103) und ein Punktsymbol bei (5,10,100.5);
    /// DGM: Ebene Z = 100 + 0.05 X + 0.05 Y über 0..30 x 0..30.
    /// </summary>
    internal class Plan
    {
        public readonly vdDocument Dokument = new vdDocument();
        public readonly vdHandle Achse, Punkt;
        /// <summary>
        /// Shared by all test classes, which is one reason the assembly turns off parallel test
        /// runs.
        /// </summary>
        public static readonly string Ordner = Path.Combine(Path.GetTempPath(), "Rover.Tests");

        public Plan()
        {
            // The axis is copied onto layer "Achsen"; its handle is what the tests select as a
            // line.
            Achse = CL_obmenoVDRAW.CopyPoly3D(Dokument, AchsPunkte(), "Achsen", 0.05, "CONTINUOUS", 1.0, 7);
            // An empty block file is enough to get an insert whose insertion point (5, 10, 100.5)
            // serves as the point figure.
            Punkt = CL_gtcVDRAW.BlockInsert_HDL(Dokument, Datei("Punkt.dwg", ""), new Point3D(5, 10, 100.5), 1.0, 0.0, "Punkte", null);
        }

        public static PolyLine3D AchsPunkte()
        {
            return new PolyLine3D { new Point3D(0, 0, 100), new Point3D(20, 0, 101), new Point3D(20, 20, 103) };
        }

        public static string Datei(string csName, string csInhalt)
        {
            Directory.CreateDirectory(Ordner);
            string csPfad = Path.Combine(Ordner, csName);
            File.WriteAllText(csPfad, csInhalt);
            return csPfad;
        }

        /// <summary>
        /// The four corners lie on the plane Z = 100 + 0.05 X + 0.05 Y, for example (30, 30) gives
        /// 103; the two D lines split the square into triangles by point index.
        /// </summary>
        public static string DGM()
        {
            return Datei("Gelaende.dgm", "P 0 0 100\nP 30 0 101.5\nP 30 30 103\nP 0 30 101.5\nD 0 1 2\nD 0 2 3\n");
        }

        /// <summary>
        /// Filters the model entities by type and exact layer name, so figures on other layers do
        /// not count.
        /// </summary>
        public T[] Auf<T>(string csLayer) where T : vdFigure
        {
            return Dokument.Model.Entities.OfType<T>().Where(f => f.Layer.Name == csLayer).ToArray();
        }
    }
}
