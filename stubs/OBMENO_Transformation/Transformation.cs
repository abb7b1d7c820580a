// Stand-in for the maker's coordinate transformation OBMENO_Transformation: WGS84 <-> local coordinates as a transverse
// Mercator projection of WGS84 (ProjNET) plus a height shift. X = east, Y = north, Z = ellipsoidal height + VTranslation.
// The localisation types: UTM (zone, scale 0.9996), LocTabuMetric (the UTM zone's meridian, scale 1), LocTabuMetricGK3Deg
// (3-degree Gauss-Krüger strip on the UTM zone's meridian, scale 1), LocTabuMetricNoZone (meridian through the first
// position, scale 1, no false easting). No geoid model is served: the height systems HN2016 and SuperPosition take the
// geoid undulation as 0, so every height system gives ellipsoidal height + VTranslation. The localisation of a Baustelle
// is a plain text file, "Name=Wert" a line: Typ, Zone, Nord, VTranslation, and optionally Meridian (degrees; default
// the zone's) and Hoehe (height system; default Relative). Initialize writes it, Load reads it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace OBMENO_Transformation
{
    #region ==========Enums und Typen==========

    public enum eLocType { UTM, LocTabuMetric, LocTabuMetricGK3Deg, LocTabuMetricNoZone }

    public enum eHeightMode { Relative, Ellipsoidic, HN2016, SuperPosition }

    /// <summary> Winkelformat der WGS84-Koordinaten: Dezimalgrad </summary>
    public enum eAngleFormat { DegreeFraction }

    /// <summary> WGS84-Koordinaten in Dezimalgrad, ellipsoidische Höhe in m </summary>
    public struct sWGS84
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
    }

    /// <summary> Lokale Koordinaten: X Ost, Y Nord, Z Höhe in m </summary>
    public struct sLocal
    {
        public double X;
        public double Y;
        public double Z;
    }

    #endregion

    /// <summary> Transformation WGS84 - lokal nach der Lokalisierung der Baustelle </summary>
    public class Transformation
    {
        #region ==========Members==========

        private static readonly CultureInfo m_clKultur = CultureInfo.InvariantCulture;

        private eLocType m_eTyp;
        private eHeightMode m_eHoehe;
        /// <summary> UTM-Zone; 0: noch keine Lokalisierung </summary>
        private int m_nZone;
        private bool m_bNord;
        private double m_dMeridian;
        private double m_dVTranslation;
        private ICoordinateTransformation m_clZuLokal;
        private ICoordinateTransformation m_clZuWGS84;

        #endregion

        #region ==========Properties==========

        /// <summary> Datei der Lokalisierung, die Initialize geschrieben oder Load gelesen hat; null: keine </summary>
        public string Datei { get; private set; }

        #endregion

        #region ==========Functions==========

        /// <summary>
        /// Legt die Lokalisierung fest und schreibt sie in die Datei csBaustelle + ".utm" (Baustellenordner\Name); csBaustelle ist
        /// danach der Dateipfad. dVTranslation: Höhe lokal - ellipsoidische Höhe; dStdDev wird nicht gebraucht.
        /// </summary>
        public void Initialize(eLocType eType, int nZone, double dVTranslation, double dStdDev, sWGS84 clWGS84, ref string csBaustelle, eAngleFormat eFormat, eHeightMode eHeight)
        {
            double dMeridian = eType == eLocType.LocTabuMetricNoZone ? clWGS84.Longitude : 6 * nZone - 183;
            Setzen(eType, nZone, clWGS84.Latitude >= 0, dMeridian, dVTranslation, eHeight);

            string csDatei = csBaustelle + ".utm";
            File.WriteAllLines(csDatei, new[]
            {
                "Typ=" + m_eTyp,
                "Zone=" + m_nZone.ToString(m_clKultur),
                "Nord=" + m_bNord,
                "Meridian=" + m_dMeridian.ToString("R", m_clKultur),
                "VTranslation=" + m_dVTranslation.ToString("R", m_clKultur),
                "Hoehe=" + m_eHoehe,
            });
            csBaustelle = Datei = csDatei;
        }

        /// <summary> Liest die Lokalisierung einer Baustelle; false, wenn die Datei keine des Stand-ins ist </summary>
        public bool Load(string csFile)
        {
            if (!File.Exists(csFile)) return false;
            Dictionary<string, string> clWerte = File.ReadAllLines(csFile).Select(z => z.Split(new[] { '=' }, 2)).Where(a => a.Length == 2)
                .GroupBy(a => a[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim());

            if (!clWerte.TryGetValue("Typ", out string csTyp) || !Enum.TryParse(csTyp, out eLocType eTyp)
                || !clWerte.TryGetValue("Zone", out string csZone) || !int.TryParse(csZone, NumberStyles.Integer, m_clKultur, out int nZone) || nZone < 1 || nZone > 60
                || !clWerte.TryGetValue("Nord", out string csNord) || !bool.TryParse(csNord, out bool bNord)
                || !clWerte.TryGetValue("VTranslation", out string csV) || !double.TryParse(csV, NumberStyles.Float, m_clKultur, out double dV))
                return false;

            double dMeridian = 6 * nZone - 183;
            if (clWerte.TryGetValue("Meridian", out string csMeridian) && !double.TryParse(csMeridian, NumberStyles.Float, m_clKultur, out dMeridian)) return false;
            eHeightMode eHoehe = eHeightMode.Relative;
            if (clWerte.TryGetValue("Hoehe", out string csHoehe) && !Enum.TryParse(csHoehe, out eHoehe)) return false;

            Setzen(eTyp, nZone, bNord, dMeridian, dV, eHoehe);
            Datei = csFile;
            return true;
        }

        /// <summary> WGS84 nach lokal (nach Initialize oder Load) </summary>
        public sLocal WGS84ToLocal(sWGS84 clWGS84)
        {
            if (double.IsNaN(clWGS84.Latitude) || double.IsNaN(clWGS84.Longitude)) return new sLocal { X = double.NaN, Y = double.NaN, Z = double.NaN };
            double dX = clWGS84.Longitude, dY = clWGS84.Latitude;
            m_clZuLokal.MathTransform.Transform(ref dX, ref dY);
            return new sLocal { X = dX, Y = dY, Z = clWGS84.Altitude + m_dVTranslation };
        }

        /// <summary> Lokal nach WGS84; ohne Lokalisierung ist die Lage unbekannt (NaN) </summary>
        public sWGS84 LocalToWGS84(sLocal clLocal)
        {
            double dLon = double.NaN, dLat = double.NaN;
            if (m_nZone != 0)
            {
                dLon = clLocal.X;
                dLat = clLocal.Y;
                m_clZuWGS84.MathTransform.Transform(ref dLon, ref dLat);
            }
            return new sWGS84 { Latitude = dLat, Longitude = dLon, Altitude = clLocal.Z - m_dVTranslation };
        }

        /// <summary> Transversale Mercatorprojektion des Typs: Mittelmeridian, Maßstab, Ost- und Nordwert des Ursprungs </summary>
        private void Setzen(eLocType eTyp, int nZone, bool bNord, double dMeridian, double dVTranslation, eHeightMode eHoehe)
        {
            m_eTyp = eTyp;
            m_nZone = nZone;
            m_bNord = bNord;
            m_dMeridian = dMeridian;
            m_dVTranslation = dVTranslation;
            m_eHoehe = eHoehe;

            double dMaßstab = 1.0, dOst = 500000.0, dNord = bNord ? 0.0 : 10000000.0;
            switch (eTyp)
            {
                case eLocType.UTM: dMaßstab = 0.9996; break;
                case eLocType.LocTabuMetricGK3Deg: dOst = Math.Round(dMeridian / 3) * 1000000.0 + 500000.0; dNord = 0.0; break;
                case eLocType.LocTabuMetricNoZone: dOst = 0.0; dNord = 0.0; break;
            }

            CoordinateSystemFactory clSysteme = new CoordinateSystemFactory();
            IProjection clProjektion = clSysteme.CreateProjection("Transverse Mercator", "Transverse_Mercator", new List<ProjectionParameter>
            {
                new ProjectionParameter("latitude_of_origin", 0.0),
                new ProjectionParameter("central_meridian", dMeridian),
                new ProjectionParameter("scale_factor", dMaßstab),
                new ProjectionParameter("false_easting", dOst),
                new ProjectionParameter("false_northing", dNord),
            });
            ProjectedCoordinateSystem clLokal = clSysteme.CreateProjectedCoordinateSystem("Lokal " + eTyp, GeographicCoordinateSystem.WGS84, clProjektion,
                LinearUnit.Metre, new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));

            CoordinateTransformationFactory clFabrik = new CoordinateTransformationFactory();
            m_clZuLokal = clFabrik.CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, clLokal);
            m_clZuWGS84 = clFabrik.CreateFromCoordinateSystems(clLokal, GeographicCoordinateSystem.WGS84);
        }

        #endregion
    }
}
