// Stand-in for the maker's gtc / aldenor library (aldenor.Tools.CL_aldenorString): string helpers for message texts.
// The older name gtc.Tools.CL_gtcString is this class (callers: `using CL_gtcString = aldenor.Tools.CL_aldenorString;`).
using System;

namespace aldenor.Tools
{
    public static class CL_aldenorString
    {
        /// <summary> Macht aus jedem "|" einer Meldung einen Zeilenumbruch (CR LF; auch als Erweiterung "...".DefLinesCrLf()) </summary>
        public static string DefLinesCrLf(this string csText)
        {
            return csText.Replace("|", Environment.NewLine);
        }

        /// <summary> Macht aus jedem "|" eines Beschriftungstextes einen Zeilenumbruch (LF) </summary>
        public static string DefLines(string csText)
        {
            return csText.Replace("|", "\n");
        }
    }
}
