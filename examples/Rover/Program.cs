// Example: the rover (004) and the selected figure (005) on the VectorDraw stand-in, driven as the work page does.
using System;
using System.Globalization;
using System.IO;
using gtc.DGM;
using gtc.DGM_VD;
using gtc.GEO;
using gtc.VDRAW;
using MiviTro.Professional.vdObjects;
using obmeno.PaL.VDTools;
using obmeno.Rover;

namespace obmeno.Beispiel
{
    internal static class Program
    {
        /// <summary>
        /// Invariant culture keeps the decimal point as '.' in every printed value, whatever the
        /// machine's regional settings are.
        /// </summary>
        private static readonly CultureInfo m_clKultur = CultureInfo.InvariantCulture;

        private static void Main()
        {
            // The DWG symbols and the terrain model are read from a Daten folder next to the
            // executable.
            string csDaten = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Daten");

            // Plan: eine 3D-Achse und ein Punktsymbol
            vdDocument vdDokument = new vdDocument();
            // Two 20 m legs: the first runs along X at Y 0 and the second along Y at X 20, with Z
            // rising from 100 to 103.
            PolyLine3D clAchse = new PolyLine3D { new Point3D(0, 0, 100.0), new Point3D(20, 0, 101.0), new Point3D(20, 20, 103.0) };
            vdHandle vdAchse = CL_obmenoVDRAW.CopyPoly3D(vdDokument, clAchse, "Achsen", 0.05, "CONTINUOUS", 1.0, 7);
            vdHandle vdPunkt = CL_gtcVDRAW.BlockInsert_HDL(vdDokument, Path.Combine(csDaten, "Punkt.dwg"), new Point3D(5, 10, 100.5), 1.0, 0.0, "Punkte", null);

            // Rover: APC 0.10 m, Stab 2.00 m
            Cl_Rover clRover = Cl_Rover.Instance;
            clRover.Initialize(0.10, 2.00, vdDokument, Path.Combine(csDaten, "Rover_Normal.dwg"), Path.Combine(csDaten, "Rover_Ground.dwg"), Path.Combine(csDaten, "Rover_Tilt.dwg"));

            Console.WriteLine("Achse (0,0,100) - (20,0,101) - (20,20,103) gewählt, APC 0.10 m, Stab 2.00 m");
            ((CL_gtcPolyOffsetParameter)clRover.SelectedFigure.OffsetParameter).m_clPoly = clAchse;
            // The line before this hands clAchse to the selected figure's offset parameter, so the
            // polyline is set before the axis handle is selected.
            clRover.Set_Selected_Figure(vdAchse);
            // Three test positions: (10,3) lies 3 m beside the first leg, (23,-2) is outside the
            // corner, and (25,10) lies 5 m beside the second leg.
            Messen(clRover, 10, 3, 102.8);
            Messen(clRover, 23, -2, 103.0);
            Messen(clRover, 25, 10, 104.5);

            Console.WriteLine("Offset 1.00 m links, 0.50 m hoch");
            clRover.Set_Offset(1.0, 0.5);
            // The same position as the previous measurement, so its output compares directly with
            // the one taken before the offset.
            Messen(clRover, 25, 10, 104.5);
            Console.WriteLine("Seite gewechselt");
            clRover.ChangeSideOfSelectedFigure();
            Messen(clRover, 25, 10, 104.5);
            // The offset is cleared before the point symbol is selected, so it does not carry
            // over.
            clRover.Clear_Offset();

            Console.WriteLine("Punktsymbol (5,10,100.5) gewählt");
            clRover.Set_Selected_Figure(vdPunkt);
            Messen(clRover, 8, 14, 102.9);

            Console.WriteLine("DGM Gelaende.dgm gesetzt, Achse gewählt");
            CL_gtcDGM_VDRAW clDGM = new CL_gtcDGM_VDRAW(new CL_gtcDGM_App(), vdDokument);
            clDGM.LoadKomplett(Path.Combine(csDaten, "Gelaende.dgm"));
            // The terrain model is loaded and drawn into the same document before it is given to
            // the rover.
            clDGM.DrawAsPNetz(System.Drawing.Color.Gray, 125, "OBMENO_Pilot_DGM");
            clRover.Set_DGM(clDGM);
            clRover.Set_Selected_Figure(vdAchse);
            Messen(clRover, 10, 3, 102.8);
            // X 40 lies 20 m past the end of the axis in X.
            Messen(clRover, 40, 5, 103.0);

            Console.WriteLine("kein DGM, keine Figur gewählt");
            clRover.Set_DGM(null);
            clRover.Clear_Selected_Figure();
            Messen(clRover, 10, 3, 102.8);
        }

        /// <summary>
        /// Neue GNSS-Position an den Rover geben und die Absteckwerte ausgeben
        /// </summary>
        private static void Messen(Cl_Rover _clRover, double _dX, double _dY, double _dZ)
        {
            // Only the local position varies; the WGS84 argument is always a default-constructed
            // point.
            _clRover.DataChange(new Point3D(_dX, _dY, _dZ), new WGS84Point());
            Point3D clRef = _clRover.Ref_Point();
            // Inputs are printed with two decimals and results with three.
            Console.WriteLine(string.Format(m_clKultur,
                "  GNSS ({0:F2}, {1:F2}, {2:F2})  Boden Z {3:F3}  auf DGM {4}  Abstand {5:F3}  dH {6:F3}  Ref ({7:F3}, {8:F3}, {9:F3})",
                _dX, _dY, _dZ, _clRover.Ground_Pos.Z, _clRover.RoverIsOnDGM, _clRover.DistanceToSelectedFigure(), _clRover.DeltaHeight(), clRef.X, clRef.Y, clRef.Z));
        }
    }
}
