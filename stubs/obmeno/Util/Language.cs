// Stand-in for the maker's obmeno.Util library (Language): the country code of the keyboards and message boxes for a
// language of the aldenor library.
using aldenor.Language;

namespace obmeno.Util
{
    public static class Language
    {
        /// <summary> Ländercode zur Sprache ("DE", "EN"), wie ihn Tastaturen und Meldungen erwarten </summary>
        public static string FromWielandToHermann(eAldenorLanguage eSprache)
        {
            return eSprache.ToString();
        }
    }
}
