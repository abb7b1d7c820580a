// Stand-in for the maker's localisation program (obmeno.LocTabu): the choice of the coordinate and height system for a
// Baustelle without localisation (FRM_NoLo_2022) and the UTM zone of a position (KarneyVeness). Issue 13 does the
// choice; until then the window throws. The zone is real.
using System;
using System.Windows;
using aldenor.Language;

namespace obmeno.LocTabu
{
    #region ==========Enums==========

    /// <summary> Koordinatensystem der Lokalisierung </summary>
    public enum eKoordinatsystem { Transformation, UTM, QuellFlaeche, QuellMassstab }

    /// <summary> Höhensystem der Lokalisierung </summary>
    public enum eHöhensystem { Referenzabhängig, Ellipsoidisch, Geoid, Überlagerung }

    #endregion

    /// <summary> Auswahl von Koordinaten- und Höhensystem, wenn die Baustelle keine Lokalisierung hat </summary>
    public class FRM_NoLo_2022 : Window
    {
        private const string m_csIssue = "issue 13: localisation choice (FRM_NoLo_2022)";

        public FRM_NoLo_2022(string csProgramm, eAldenorLanguage eSprache)
        {
            throw new NotImplementedException(m_csIssue);
        }

        /// <summary> Vorgeschlagene UTM-Zone </summary>
        public int SetZone { set => throw new NotImplementedException(m_csIssue); }
        /// <summary> Gewählte UTM-Zone </summary>
        public int Zone => throw new NotImplementedException(m_csIssue);
        public bool ShowZone => throw new NotImplementedException(m_csIssue);
        public eKoordinatsystem LocMode => throw new NotImplementedException(m_csIssue);
        public eHöhensystem HeightMode => throw new NotImplementedException(m_csIssue);
    }

    /// <summary> UTM nach Karney und Veness </summary>
    public static class KarneyVeness
    {
        /// <summary> UTM-Zone (1 bis 60) der Position in Dezimalgrad, mit der Ausnahme für Südnorwegen </summary>
        public static int GetZoneKV(double dLat, double dLon)
        {
            if (dLat >= 56 && dLat < 64 && dLon >= 3 && dLon < 12) return 32;
            return (int)Math.Floor((dLon + 180) / 6) % 60 + 1;
        }
    }
}
