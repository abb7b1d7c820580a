// Stand-in for the maker's coordinate transformation OBMENO_Transformation: WGS84 <-> local coordinates as UTM (ProjNET)
// plus a height shift. X = east, Y = north, Z = ellipsoidal height + VTranslation. The localisation of a Baustelle is a
// plain text file (Typ, Zone, Nord, VTranslation a line each, "Name=Wert") that Initialize writes and Load reads.
// Without one the zone is taken from the first position. The LocTabu types and the geoid height systems are issue 13.
using System;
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

        /// <summary> UTM-Zone; 0: noch keine, sie folgt aus der ersten Position </summary>
        private int m_nZone;
        private bool m_bNord;
        private double m_dVTranslation;
        private ICoordinateTransformation m_clZuUTM;
        private ICoordinateTransformation m_clZuWGS84;

        #endregion

        #region ==========Functions==========

        /// <summary>
        /// Legt die Lokalisierung fest und schreibt sie in die Datei csBaustelle + ".utm" (Baustellenordner\Name); csBaustelle ist
        /// danach der Dateipfad. nZone 0: Zone aus clWGS84; dVTranslation: Höhe lokal - ellipsoidische Höhe; dStdDev wird nicht gebraucht.
        /// </summary>
        public void Initialize(eLocType eType, int nZone, double dVTranslation, double dStdDev, sWGS84 clWGS84, ref string csBaustelle, eAngleFormat eFormat, eHeightMode eHeight)
        {
            if (eType != eLocType.UTM) throw new NotImplementedException("issue 13: localisation " + eType);
            if (eHeight != eHeightMode.Relative && eHeight != eHeightMode.Ellipsoidic) throw new NotImplementedException("issue 13: height system " + eHeight);

            Setzen(nZone == 0 ? Zone(clWGS84.Latitude, clWGS84.Longitude) : nZone, clWGS84.Latitude >= 0, dVTranslation);

            string csDatei = csBaustelle + ".utm";
            File.WriteAllLines(csDatei, new[]
            {
                "Typ=" + eType,
                "Zone=" + m_nZone.ToString(CultureInfo.InvariantCulture),
                "Nord=" + m_bNord,
                "VTranslation=" + m_dVTranslation.ToString("R", CultureInfo.InvariantCulture),
            });
            csBaustelle = csDatei;
        }

        /// <summary> Liest die Lokalisierung einer Baustelle; false, wenn die Datei keine des Stand-ins ist </summary>
        public bool Load(string csFile)
        {
            if (!File.Exists(csFile)) return false;
            var clWerte = File.ReadAllLines(csFile).Select(z => z.Split(new[] { '=' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0].Trim(), a => a[1].Trim());

            if (!clWerte.TryGetValue("Typ", out string csTyp) || csTyp != eLocType.UTM.ToString()
                || !clWerte.TryGetValue("Zone", out string csZone) || !int.TryParse(csZone, NumberStyles.Integer, CultureInfo.InvariantCulture, out int nZone) || nZone < 1 || nZone > 60
                || !clWerte.TryGetValue("Nord", out string csNord) || !bool.TryParse(csNord, out bool bNord)
                || !clWerte.TryGetValue("VTranslation", out string csV) || !double.TryParse(csV, NumberStyles.Float, CultureInfo.InvariantCulture, out double dV))
                return false;

            Setzen(nZone, bNord, dV);
            return true;
        }

        /// <summary> WGS84 nach lokal; ohne Lokalisierung legt die erste gültige Position die Zone fest </summary>
        public sLocal WGS84ToLocal(sWGS84 clWGS84)
        {
            if (double.IsNaN(clWGS84.Latitude) || double.IsNaN(clWGS84.Longitude)) return new sLocal { X = double.NaN, Y = double.NaN, Z = double.NaN };
            if (m_nZone == 0) Setzen(Zone(clWGS84.Latitude, clWGS84.Longitude), clWGS84.Latitude >= 0, m_dVTranslation);

            double dX = clWGS84.Longitude, dY = clWGS84.Latitude;
            m_clZuUTM.MathTransform.Transform(ref dX, ref dY);
            return new sLocal { X = dX, Y = dY, Z = clWGS84.Altitude + m_dVTranslation };
        }

        /// <summary> Lokal nach WGS84; ohne Lokalisierung und Position ist die Lage unbekannt (NaN) </summary>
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

        private void Setzen(int nZone, bool bNord, double dVTranslation)
        {
            m_nZone = nZone;
            m_bNord = bNord;
            m_dVTranslation = dVTranslation;

            ProjectedCoordinateSystem clUTM = ProjectedCoordinateSystem.WGS84_UTM(nZone, bNord);
            CoordinateTransformationFactory clFabrik = new CoordinateTransformationFactory();
            m_clZuUTM = clFabrik.CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, clUTM);
            m_clZuWGS84 = clFabrik.CreateFromCoordinateSystems(clUTM, GeographicCoordinateSystem.WGS84);
        }

        /// <summary> UTM-Zone der Position (mit der Ausnahme für Südnorwegen) </summary>
        private static int Zone(double dLat, double dLon)
        {
            if (dLat >= 56 && dLat < 64 && dLon >= 3 && dLon < 12) return 32;
            return (int)Math.Floor((dLon + 180) / 6) % 60 + 1;
        }

        #endregion
    }
}
