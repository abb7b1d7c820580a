// Stand-in for the maker's obmeno library (CL_obmenoCheckPoints): the check points of a Baustelle, stored as
// CheckPoints.xml in the Baustelle folder: each measurement of a check point with its stored (Soll) and measured (Ist)
// position and their differences. What else the file holds is passed on unchanged.
using System;
using System.Collections.Generic;

namespace obmeno
{
    public class CL_obmenoCheckPoints
    {
        /// <summary> Pfad der Datei, aus der gelesen und in die gespeichert wird </summary>
        public string FullFileName { get; set; } = string.Empty;

        /// <summary> Die Messungen der Prüfpunkte </summary>
        public List<CL_obmenoCheckPoint> CheckPoints { get; set; } = new List<CL_obmenoCheckPoint>();

        /// <summary> Der übrige Inhalt der Datei, unverändert weitergegeben </summary>
        [System.Xml.Serialization.XmlAnyElement]
        public System.Xml.XmlElement[] Inhalt { get; set; }
    }

    /// <summary> Eine Prüfpunktmessung: Punktnummer, Soll, Ist, Abweichungen (Ist - Soll), Zeiten, Gerät und Genauigkeit </summary>
    public class CL_obmenoCheckPoint
    {
        public string PointNo { get; set; } = string.Empty;
        public double SollX { get; set; }
        public double SollY { get; set; }
        public double SollZ { get; set; }
        public double IstX { get; set; }
        public double IstY { get; set; }
        public double IstZ { get; set; }
        /// <summary> Abweichung in der Lage (waagrechter Abstand) </summary>
        public double DeltaLage { get; set; }
        /// <summary> Abweichung in der Höhe </summary>
        public double DeltaHoehe { get; set; }
        public DateTime Zeit { get; set; }
        /// <summary> GPS-Zeit (UTC) der Position </summary>
        public DateTime GpsZeit { get; set; }
        public string DeviceInfo { get; set; } = string.Empty;
        public string Precision { get; set; } = string.Empty;
    }
}
