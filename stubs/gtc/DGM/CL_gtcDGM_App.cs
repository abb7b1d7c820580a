// Stand-in for the maker's gtc library (gtc.DGM; newer name aldenor.DGM.CL_aldenorDGM_App): the terrain-model
// application context handed to CL_gtcDGM_VDRAW.
namespace gtc.DGM
{
    /// <summary>
    /// Anwendungs-Kontext der DGM-Funktionen (Einstellungen des DGM-Moduls)
    /// </summary>
    public class CL_gtcDGM_App
    {
    }
}
