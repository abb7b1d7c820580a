/*
 * Sets the defaults for a polygon offset and its display: no source polygon yet and zero
 * horizontal and vertical distance, which the selected-figure classes read as "draw no offset
 * copy".
 */
using gtc.VDRAW;
using gtc.GEO;

namespace obmeno.SelectedObjects
{
    public class CL_PolyOffsetParameter : CL_gtcPolyOffsetParameter
    {
        public CL_PolyOffsetParameter()
        {
            m_csLayer = "0";
            m_bDoLinksVomPolygon = true;
            m_dStep = 5.0;
            m_eAusduennen = CL_gtcPolyOffsetParameter.eAusduennen.keinAusduennen;
            m_dMaxWkl = 0.500;
            m_dToleranz = 0.00001;
            // Set_SelectedFigure_Line fills this from the selected entity, but only when an offset
            // distance is nonzero.
            m_clPoly = null;
            m_bGeneralisieren = false;
            m_dGeneralisierungsRadius = 0.010;

            m_nColorIndex = 159;
            m_dPenWidth = 0.100;
            m_csLineStyle = "DOT2";
            m_dLineScale = 1.5;
            m_bAutoHighlight = false;

            // When both are 0.0, the line and point helpers return the unshifted figure and delete
            // any offset entity.
            m_dHorizDist = 0.0;
            m_dVertDist = 0.0;
        }
    }
}
