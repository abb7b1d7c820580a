using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MiviTro.Professional.vdCollections;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;
using System.IO.Ports;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Management;
using System.Windows.Media.Animation;
using MiviTro.Professional.vdObjects;
using System.Windows.Forms.Integration;
using System.Windows.Forms;


namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Arbeiten.xaml
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region struct

        internal enum eWorkingMode
        {
            /// <summary>
            /// The default until SetRoverAndStab reads Rover.IsSimulator; only Rover opens a
            /// receiver connection.
            /// </summary>
            Simulation = 0,
            Rover = 1,
        }

        internal enum eFigureType
        {
            None = 0,
            Point = 1,
            Line = 2,
        }

        /// <summary>
        /// Messgnenauigkeit
        /// </summary>
        internal enum eMessButtonState
        {
            /// <summary>
            /// NotVisible hides the measure button. The GGA handler recolours it only when it is
            /// not NotVisible: RTK fixed gives Green, RTK float gives Orange, anything else gives
            /// Red. A simulation click always gives Green.
            /// </summary>
            NotVisible = 0,
            Red = 1,
            Orange = 2,
            Green = 3,
        }

        /// <summary>
        /// links oder rechts vom Lichtbalken
        /// </summary>
        private enum lrDirection { left = 0, right, none };
        /// <summary>
        /// Zeigt der Balken im obere oder unteren Tal 
        /// </summary>
        private enum rhDirection { rechts = 0, hoch, none };
        /// <summary>
        /// neue Zeile, schließe Kontur über gesamte Outdoor-Karte oder nur im Plan
        /// </summary>
        internal enum eLineEnd
        {
            End = 0,
            Close,
            Area,
        }


        public struct Slope_Data
        {
            //=== letzte Daten vom Lesegerät
            public DateTime UTC;

            //=== Position in Dezimalgrad
            public double Latitude;
            public double Longitude;

            //=== Höhe in Meter HAE
            public double Alitude;

            //=== Waage in Grad
            public double TiltLatitude;
            public double TiltLongitude;
            public double TiltAltitide;
            public int InitStatus;
        }
        /// <summary>
        /// NaN marks each value as not yet received, and InitStatus -1 marks no initialisation. UTC
        /// is local time, read once when the type is initialised. This is a struct, so each
        /// assignment from it makes a copy.
        /// </summary>
        public static Slope_Data nullSlope_Data = new Slope_Data() { UTC = DateTime.Now, Latitude = double.NaN, Longitude = double.NaN, Alitude = double.NaN, TiltLatitude = double.NaN, TiltLongitude = double.NaN, TiltAltitide = double.NaN, InitStatus = -1 };

        #endregion struct

    }//Ende class BrilaZa_Arbeiten
}//Ende namespace
