// Stand-in for the maker's GNSS receiver library (obmeno.Receiver.GNSS.RegEx.Parser): the receiver's position data.
// CL_GNSS takes the lines of the receiver link (obmeno.COM_TCP.Connection) and parses the NMEA sentences GGA (position,
// fix quality, time) and GST (standard deviations) of any talker ($GPGGA, $GNGGA ...); a checksum, where present, is
// checked; other and bad lines are ignored. GMP (the receiver's map projection) is not parsed: only its null value is used.
using System;
using System.Globalization;
using obmeno.COM_TCP;

namespace obmeno.Receiver.GNSS.RegEx.Parser
{
    #region ==========Enums==========

    /// <summary> Art der Position: die Qualität der Lösung im GGA-Satz (die übrigen Werte, z. B. 1 GPS, 2 DGPS, bleiben ohne Namen) </summary>
    public enum e_POSITION_TYPE { Invalid = 0, RTKfixed = 4, RTKfloat = 5 }

    #endregion

    #region ==========Daten==========

    /// <summary> GGA-Satz: Position und Art der Lösung </summary>
    public class GGA
    {
        /// <summary> Breite in Dezimalgrad (Süd negativ) </summary>
        public double Latitude_Decimal { get; }
        /// <summary> Länge in Dezimalgrad (West negativ) </summary>
        public double Longitude_Decimal { get; }
        /// <summary> Ellipsoidische Höhe: Höhe über dem Geoid (MSL) + Geoidundulation des Satzes </summary>
        public double Altitude { get; }
        public e_POSITION_TYPE PositionType { get; }
        /// <summary> UTC-Zeit der Position (mit dem heutigen Datum) </summary>
        public DateTime Dt { get; }

        public GGA(double dLatitude, double dLongitude, double dAltitude, e_POSITION_TYPE ePositionType, DateTime dtUtc)
        {
            Latitude_Decimal = dLatitude;
            Longitude_Decimal = dLongitude;
            Altitude = dAltitude;
            PositionType = ePositionType;
            Dt = dtUtc;
        }
    }

    /// <summary> GST-Satz: Standardabweichungen der Position in m </summary>
    public class GST
    {
        /// <summary> Lage: Wurzel aus sdev Breite² + sdev Länge² </summary>
        public double sdev_horizontal { get; }
        /// <summary> Höhe </summary>
        public double sdev_vertical { get; }

        public GST(double dHorizontal, double dVertical)
        {
            sdev_horizontal = dHorizontal;
            sdev_vertical = dVertical;
        }
    }

    /// <summary> GMP-Satz (Koordinaten in der Kartenprojektion des Empfängers): der Stand-in liest ihn nicht </summary>
    public class GMP { }

    public class GGA_EventArgs : EventArgs
    {
        public GGA GGA { get; }

        public GGA_EventArgs(GGA clGGA)
        {
            GGA = clGGA;
        }
    }

    public class GST_EventArgs : EventArgs
    {
        public GST GST { get; }

        public GST_EventArgs(GST clGST)
        {
            GST = clGST;
        }
    }

    #endregion

    /// <summary> Liest die NMEA-Sätze GGA und GST aus der Verbindung zum Empfänger </summary>
    public class CL_GNSS
    {
        #region ==========Members==========

        /// <summary> Noch nichts empfangen </summary>
        public static readonly GGA nullGGA = new GGA(double.NaN, double.NaN, double.NaN, e_POSITION_TYPE.Invalid, DateTime.MinValue);
        public static readonly GMP nullGMP = new GMP();
        public static readonly GST nullGST = new GST(double.NaN, double.NaN);

        /// <summary> Neue Position (im Thread dessen, der die Verbindung geöffnet hat) </summary>
        public event EventHandler<GGA_EventArgs> OnGGA;
        /// <summary> Neue Standardabweichungen (im Thread dessen, der die Verbindung geöffnet hat) </summary>
        public event EventHandler<GST_EventArgs> OnGST;

        #endregion

        #region ==========Initialization==========

        public CL_GNSS(Connection clConnection)
        {
            clConnection.OnZeile += Connection_OnZeile;
        }

        #endregion

        #region ==========Functions==========

        private void Connection_OnZeile(object sender, string csZeile)
        {
            string[] arFeld = Felder(csZeile);
            if (arFeld == null || arFeld[0].Length != 5) return;

            GGA clGGA = null;
            GST clGST = null;
            try
            {
                switch (arFeld[0].Substring(2))
                {
                    case "GGA":
                        if (arFeld.Length < 12) return;
                        double dUndulation = arFeld[11].Length == 0 ? 0.0 : Zahl(arFeld[11]);
                        clGGA = new GGA(Grad(arFeld[2], arFeld[3], 'S'), Grad(arFeld[4], arFeld[5], 'W'), Zahl(arFeld[9]) + dUndulation,
                            arFeld[6].Length == 0 ? e_POSITION_TYPE.Invalid : (e_POSITION_TYPE)int.Parse(arFeld[6], CultureInfo.InvariantCulture), Zeit(arFeld[1]));
                        break;
                    case "GST":
                        if (arFeld.Length < 9) return;
                        double dBreite = Zahl(arFeld[6]), dLänge = Zahl(arFeld[7]);
                        clGST = new GST(Math.Sqrt(dBreite * dBreite + dLänge * dLänge), Zahl(arFeld[8]));
                        break;
                }
            }
            catch (FormatException)
            {
                return;
            }

            if (clGGA != null) OnGGA?.Invoke(this, new GGA_EventArgs(clGGA));
            if (clGST != null) OnGST?.Invoke(this, new GST_EventArgs(clGST));
        }

        /// <summary> Die Felder eines NMEA-Satzes ($Adresse,...[*Prüfsumme]), null wenn er keiner ist oder die Prüfsumme nicht stimmt </summary>
        private static string[] Felder(string csZeile)
        {
            csZeile = csZeile.Trim();
            if (!csZeile.StartsWith("$")) return null;

            int nStern = csZeile.IndexOf('*');
            if (nStern >= 0)
            {
                int nSumme = 0;
                for (int i = 1; i < nStern; i++) nSumme ^= csZeile[i];
                if (!int.TryParse(csZeile.Substring(nStern + 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int nSoll) || nSoll != nSumme) return null;
                csZeile = csZeile.Substring(0, nStern);
            }
            return csZeile.Substring(1).Split(',');
        }

        /// <summary> Zahl des Satzes; ein leeres Feld ist NaN </summary>
        private static double Zahl(string csFeld)
        {
            return csFeld.Length == 0 ? double.NaN : double.Parse(csFeld, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary> (d)ddmm.mmmm und Halbkugel in Dezimalgrad; die Halbkugel cNegativ (S, W) ist negativ </summary>
        private static double Grad(string csWert, string csHalbkugel, char cNegativ)
        {
            double dWert = Zahl(csWert);
            double dGrad = Math.Floor(dWert / 100);
            dGrad += (dWert - dGrad * 100) / 60;
            return csHalbkugel == cNegativ.ToString() ? -dGrad : dGrad;
        }

        /// <summary> hhmmss.ss in UTC mit dem heutigen Datum (kurz nach Mitternacht: eine Zeit von gestern mit gestrigem Datum); leer: MinValue </summary>
        private static DateTime Zeit(string csZeit)
        {
            if (csZeit.Length == 0) return DateTime.MinValue;
            if (csZeit.Length < 6) throw new FormatException();
            DateTime dtZeit = DateTime.UtcNow.Date
                .AddHours(int.Parse(csZeit.Substring(0, 2), CultureInfo.InvariantCulture))
                .AddMinutes(int.Parse(csZeit.Substring(2, 2), CultureInfo.InvariantCulture))
                .AddSeconds(double.Parse(csZeit.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture));
            return dtZeit > DateTime.UtcNow.AddHours(12) ? dtZeit.AddDays(-1) : dtZeit;
        }

        #endregion
    }
}
