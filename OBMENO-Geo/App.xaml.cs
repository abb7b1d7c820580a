global using App = OBMENO_Pilot.App;

using System;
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

        /// <summary> Die Texte der eingestellten Sprache </summary>
        public static CL_aldenorLanguageSettings m_cl_gtcLanguageSettings { get; private set; } = new CL_aldenorLanguageSettings();

        /// <summary> Sprache des Programms, wie sie die Bibliotheken erwarten (gtc ist der ältere Name von aldenor) </summary>
        public static eAldenorLanguage m_eAldenorLanguage => CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage;
        public static eAldenorLanguage m_eGtcLanguage => m_eAldenorLanguage;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The user config must be read before LoadTranslation, because the language comes from
            // it.
            CL_OBMENO_Pilot_Global.m_clUserConfig = CL_OBMENO_Pilot_UserConfig.DeserializeXML(CL_OBMENO_Pilot_Global.m_clUserConfig.DefaultPath);
            LoadTranslation();

            // The main window is created after the texts are loaded, so it starts in the
            // configured language.
            BrilaZa_Main clMain = new BrilaZa_Main();
            MainWindow = clMain;
            clMain.Show();
        }

        /// <summary> Lädt die Texte der eingestellten Sprache: Zeilen "Schlüssel;DE;EN", die erste Zeile nennt die Sprachen </summary>
        internal static void LoadTranslation()
        {
            // Without the file, only the header word "Key" is passed, which holds no texts.
            m_cl_gtcLanguageSettings = Translation.Instance.Init("OBMENO-Geo", File.Exists(m_csTranslationFile) ? File.ReadAllText(m_csTranslationFile) : "Key", m_eAldenorLanguage);
        }

        /// <summary> Text zum Schlüssel in der eingestellten Sprache; fehlt er, der Vorgabetext </summary>
        public static string Translate(string csKey, string csDefault)
        {
            return m_cl_gtcLanguageSettings.Translate(csKey, csDefault);
        }

        /// <summary> Text zum Schlüssel; fehlt er, der Schlüssel </summary>
        public static string Translate(string csKey)
        {
            // When the key has no text, the key itself is shown.
            return Translate(csKey, csKey);
        }
    }
}
