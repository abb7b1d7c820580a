global using App = OBMENO_Pilot.App;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using aldenor.Language;
using BrilaZa;

namespace OBMENO_Pilot
{
    /// <summary>
    /// OBMENO-Geo: liest die Benutzerkonfiguration und die Übersetzungstabelle und zeigt das Hauptfenster
    /// </summary>
    public partial class App : Application
    {
        /// <summary> Übersetzungstabelle, die mit dem Programm ausgeliefert wird: Schlüssel, dann ein Text je Sprache </summary>
        internal static string m_csTranslationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sprache", "OBMENO-Geo_Sprache.txt");

        private static Dictionary<string, string> m_dicTranslation = new Dictionary<string, string>();

        /// <summary> Sprache des Programms, wie sie die Bibliotheken erwarten </summary>
        public static eAldenorLanguage m_eAldenorLanguage => CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            CL_OBMENO_Pilot_Global.m_clUserConfig = CL_OBMENO_Pilot_UserConfig.DeserializeXML(CL_OBMENO_Pilot_Global.m_clUserConfig.DefaultPath);
            LoadTranslation();

            BrilaZa_Main clMain = new BrilaZa_Main();
            MainWindow = clMain;
            clMain.Show();
        }

        /// <summary> Lädt die Texte der eingestellten Sprache: Zeilen "Schlüssel;DE;EN", die erste Zeile nennt die Sprachen </summary>
        internal static void LoadTranslation()
        {
            m_dicTranslation.Clear();
            if (!File.Exists(m_csTranslationFile))
                return;

            string[] csLines = File.ReadAllLines(m_csTranslationFile);
            int nColumn = Array.IndexOf(csLines[0].Split(';'), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
            foreach (string csLine in csLines)
            {
                string[] csColumns = csLine.Split(';');
                if (nColumn > 0 && nColumn < csColumns.Length && csColumns[nColumn].Length > 0)
                    m_dicTranslation[csColumns[0]] = csColumns[nColumn];
            }
        }

        /// <summary> Text zum Schlüssel in der eingestellten Sprache; fehlt er, der Vorgabetext </summary>
        public static string Translate(string csKey, string csDefault)
        {
            return m_dicTranslation.TryGetValue(csKey, out string csText) ? csText : csDefault;
        }
    }
}
