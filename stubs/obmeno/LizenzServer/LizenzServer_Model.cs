// Stand-in for the maker's licence server client (obmeno.LizenzServer). No licence server is reachable here:
// every check is refused.
using System;
using aldenor.Language;

namespace obmeno.LizenzServer.Model
{
    public enum eProgram { BrilaZa, BrilaZa_Menue, Locator }

    public enum eParentAssembly { BrilaZa, OBMENO_Pilot }

    public class LizenzServer_Model
    {
        public static LizenzServer_Model Instance { get; } = new LizenzServer_Model();

        /// <summary> Prüft die Lizenz des Programms beim Lizenzserver: immer abgelehnt </summary>
        public bool Check_Lizenz(eProgram eProgramm, Version clVersion, eAldenorLanguage eSprache, eParentAssembly eParent)
        {
            return false;
        }
    }
}
