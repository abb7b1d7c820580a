// Stand-in for the maker's gtc / aldenor library (aldenor.Language): the translation table of a module.
// Table form (as the program's Sprache file): lines "key;DE;EN"; the first line names the languages ("Key;DE;EN").
using System;
using System.Collections.Generic;

namespace aldenor.Language
{
    /// <summary>
    /// Übersetzungen eines Moduls in der eingestellten Sprache
    /// </summary>
    public class CL_aldenorLanguageSettings
    {
        private Dictionary<string, string> m_dicTexte = new Dictionary<string, string>();

        /// <summary> Eingestellte Sprache </summary>
        public eAldenorLanguage AktLanguage { get; private set; }

        /// <summary> Text zum Schlüssel; fehlt er, der Vorgabetext </summary>
        public string Translate(string csKey, string csDefault)
        {
            return m_dicTexte.TryGetValue(csKey, out string csText) ? csText : csDefault;
        }

        internal void Laden(string csTabelle, eAldenorLanguage eSprache)
        {
            AktLanguage = eSprache;
            m_dicTexte.Clear();
            string[] csZeilen = csTabelle.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            int nSpalte = Array.IndexOf(csZeilen[0].Split(';'), eSprache.ToString());
            foreach (string csZeile in csZeilen)
            {
                string[] csSpalten = csZeile.Split(';');
                if (nSpalte > 0 && nSpalte < csSpalten.Length && csSpalten[nSpalte].Length > 0)
                    m_dicTexte[csSpalten[0]] = csSpalten[nSpalte];
            }
        }
    }

    /// <summary>
    /// Lädt die Übersetzungstabelle eines Moduls
    /// </summary>
    public interface ITranslation
    {
        /// <param name="csModul">Name des Moduls (nur zur Kennzeichnung)</param>
        /// <param name="csTabelle">Übersetzungstabelle (Text, z.B. eine Ressource des Moduls)</param>
        CL_aldenorLanguageSettings Init(string csModul, string csTabelle, eAldenorLanguage eSprache);
    }

    public class Translation : ITranslation
    {
        public static ITranslation Instance { get; } = new Translation();

        public CL_aldenorLanguageSettings Init(string csModul, string csTabelle, eAldenorLanguage eSprache)
        {
            CL_aldenorLanguageSettings clSettings = new CL_aldenorLanguageSettings();
            clSettings.Laden(csTabelle, eSprache);
            return clSettings;
        }
    }
}
