// Stand-in for the maker's gtc library (gtc.VDRAW; newer name CL_aldenorPolyOffsetParameter): the settings of a
// parallel (offset) polyline, and the XData type.
using gtc.GEO;

namespace gtc.VDRAW
{
    /// <summary>
    /// Parameter für das Erstellen einer Parallelen zu einer Polylinie
    /// </summary>
    public class CL_gtcPolyOffsetParameter
    {
        /// <summary>
        /// Ausdünnen der Stützpunkte
        /// </summary>
        public enum eAusduennen
        {
            keinAusduennen = 0
        }

        public string m_csLayer;
        public bool m_bDoLinksVomPolygon;           // true = Parallele links der Polylinie (in ihrer Richtung)
        public double m_dStep;
        public eAusduennen m_eAusduennen;
        public double m_dMaxWkl;
        public double m_dToleranz;
        public PolyLine3D m_clPoly;                 // Polylinie, zu der die Parallele erstellt wird
        public bool m_bGeneralisieren;
        public double m_dGeneralisierungsRadius;

        public int m_nColorIndex;
        public double m_dPenWidth;
        public string m_csLineStyle;
        public double m_dLineScale;
        public bool m_bAutoHighlight;

        public double m_dHorizDist;                 // horizontaler Abstand der Parallelen in [m]
        public double m_dVertDist;                  // Anhebung der Parallelen in [m]
    }

    /// <summary>
    /// Zusatzdaten (XData) zu einem Zeichnungsobjekt
    /// </summary>
    public class CL_gtcXData
    {
    }
}
