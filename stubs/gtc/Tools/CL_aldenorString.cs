// Stand-in for the maker's gtc / aldenor library (aldenor.Tools.CL_aldenorString): string helpers for message texts.
using System;

namespace aldenor.Tools
{
    public static class CL_aldenorString
    {
        /// <summary> Macht aus jedem "|" einer Meldung einen Zeilenumbruch </summary>
        public static string DefLinesCrLf(string csText)
        {
            return csText.Replace("|", Environment.NewLine);
        }
    }
}
