/*
 * Declares view directions and model choices. eView starts at -1 for unknown, and the values after
 * Top count up from 2 to 6.
 */
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdCollections;
using MiviTro.Geometry;
using gtc.GEO;
using gtc.VDRAW;

namespace obmeno.SelectedObjects.View
{
    public enum eView
    {
        Unkown = -1,
        Start_3D = 0,
        Top = 1,
        Top_Forward,
        Lengthwise,
        Crosswise,
        LengthwiseBack,
        CrosswiseRight
    }

    public enum eDgm
    {
        None = 0,
        Dgm1 = 1,
        Dgm2 = 2,
        OwnDgm = 3,
        Plane = 4,
        Baugrube = 5,
        Schuettlage = 6
    }
}
