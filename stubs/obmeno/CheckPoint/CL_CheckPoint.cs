// Stand-in for the maker's check point library (obmeno.CheckPoint): measuring a check point of the Baustelle against
// its stored position. Issue 13 does this job; until then the members throw.
using System;
using obmeno.PaL;

namespace obmeno.CheckPoint
{
    /// <summary> Messung eines Prüfpunkts </summary>
    public class CL_CheckPoint
    {
        /// <summary> Die Prüfpunktmessung wurde abgebrochen </summary>
        public bool m_bCancel;

        /// <summary> Der im Plan gewählte Prüfpunkt </summary>
        public void SetPoint(CL_obmenoPoint clPoint)
        {
            throw new NotImplementedException("issue 13: check points");
        }

        /// <summary> Die Messung am Prüfpunkt: gemessener Punkt, Ortszeit und GPS-Zeit (UTC) </summary>
        public void SetMeassureData(CL_obmenoPoint clPoint, DateTime dtZeit, DateTime dtGpsZeit)
        {
            throw new NotImplementedException("issue 13: check points");
        }
    }
}
