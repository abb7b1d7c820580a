using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MiviTro.Actions;
using MiviTro.Serialize;
using MiviTro.Professional.vdCollections;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdPrimaryObjects;
using System.IO.Ports;
using OBMENO_Eiermann;
using System.Windows.Interop;
using OBMENO_Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using GTC_Kernel_01.Global_Variable;
using GTC_Kernel_01.ProgrammInterna;
using GTC_Kernel_01.GNSS_Receiver;
using GTC_Kernel_01.Tools;
using GTC_Kernel_01.MapProjection;
using GTC_Kernel_01.Language;
using GTC_Kernel_01.ESRI;
using GTC_Kernel_01.Messages;
using GTC_Kernel_01.OBMENO_Language;
using GTC_Kernel_01.Metric;
using GTC_Kernel_01.My_Network_01;
using GTC_Kernel_01.CrossRefSystem;
using System.Management;
using GTC_Kernel_01.KalmanFilter;
using System.Windows.Media.Animation;
using GTC_Kernel_01.DGM;
using GRIP_VD_.AufmassDGM;
using MiviTro.Professional.vdObjects;
using System.Windows.Forms.Integration;
using GTC_Kernel_01.Tools.CSVReaderTool;
using GTC_Kernel_01.Messages.OBMENO_WPF;
using RTK_ZuFu;
using OBMENO_WPF;
using GTC_Kernel_01.vdCollections_BIM360;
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
        public static Slope_Data nullSlope_Data = new Slope_Data() { UTC = DateTime.Now, Latitude = double.NaN, Longitude = double.NaN, Alitude = double.NaN, TiltLatitude = double.NaN, TiltLongitude = double.NaN, TiltAltitide = double.NaN, InitStatus = -1 };

        #endregion struct

    }//Ende class BrilaZa_Arbeiten
}//Ende namespace
