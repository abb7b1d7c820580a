using System;
using System.IO;
using aldenor.Language;
using obmeno.Util;

namespace BrilaZa
{
    /// <summary>
    /// Globale Daten von OBMENO-Geo: die Benutzerkonfiguration und die gerade bearbeiteten Elemente
    /// </summary>
    public static class CL_OBMENO_Pilot_Global
    {
        /// <summary> Datenverzeichnis der aktuellen Daten; gelöschte Elemente liegen unter "deleted" statt "current" </summary>
        public static string m_csPilotData = @"C:\obmeno-pilot-data\current";

        public static CL_OBMENO_Pilot_UserConfig m_clUserConfig = new CL_OBMENO_Pilot_UserConfig();

        public static CL_Baustelle m_clTmpBaustelle { get; set; } = new CL_Baustelle();
        public static CL_Gewerk m_clTmpGewerk { get; set; } = new CL_Gewerk();
        public static CL_Rover m_clTmpRover { get; set; } = new CL_Rover();
        public static CL_Stab m_clTmpStab { get; set; } = new CL_Stab();

        /// <summary> Punkt- und Liniensymbole, geladen mit dem Gewerk </summary>
        public static obmeno.PaL.CL_obmenoPointSymbols m_clPointSymbols { get; set; }
        public static obmeno.PaL.CL_obmenoLineSymbols m_clLineSymbols { get; set; }

        /// <summary> Codes des Benutzers und ihre Datei (eine Zeile je Code) </summary>
        public static obmeno.PaL.CL_obmenoCodes m_clCodes { get; set; }
        /// <summary>
        /// With the default data folder this is C:\obmeno-pilot-data\current\Codes.txt.
        /// </summary>
        public static string m_csUserCodeFile => Path.Combine(m_csPilotData, "Codes.txt");

        /// <summary> Konfigurationsseite legt ein neues Element an (true) oder ändert das ausgewählte (false) </summary>
        public static bool m_bNeu = false;
    }

    /// <summary>
    /// Benutzerkonfiguration: ausgewählte Baustelle, Gewerk, Rover und Stab, Sprache und Lizenzart
    /// </summary>
    public class CL_OBMENO_Pilot_UserConfig
    {
        public CL_Baustelle Baustelle { get; set; } = new CL_Baustelle();
        public CL_Gewerk Gewerk { get; set; } = new CL_Gewerk();
        public CL_Rover Rover { get; set; } = new CL_Rover();
        public CL_Stab Stab { get; set; } = new CL_Stab();
        public DateTime Created { get; set; }
        /// <summary>
        /// LänderCode is the enum name of this value, e.g. "DE".
        /// </summary>
        public eAldenorLanguage eLanguage { get; set; } = eAldenorLanguage.DE;
        /// <summary> Lizenz über den Lizenzserver statt lokal prüfen </summary>
        public bool LizenzServer { get; set; }
        /// <summary> Geforderte Genauigkeit der Position [m] </summary>
        public double Precision { get; set; } = 0.03;

        /// <summary> Lokalisierungsprogramm, gestartet für eine Baustelle ohne Lokalisierung </summary>
        public string LokalisierungsFilePath { get; set; } = string.Empty;
        /// <summary> Farbe der als Ebene gezeigten DGM </summary>
        public CL_Farbe Color_DGM_3 { get; set; } = new CL_Farbe { Argb = System.Drawing.Color.Gray.ToArgb() };

        /// <summary> Ländercode der Sprache für Meldungen und Tastaturen </summary>
        public string LänderCode => eLanguage.ToString();

        /// <summary> Ort der Benutzerkonfiguration </summary>
        public string DefaultPath => Path.Combine(CL_OBMENO_Pilot_Global.m_csPilotData, "UserConfig.xml");

        /// <summary> Schreibt die Benutzerkonfiguration; ein Fehler steht danach in csErrorMsg </summary>
        public bool SerializeXML(string csPath, ref string csErrorMsg)
        {
            try
            {
                // Creates the folder of csPath if missing before writing.
                Directory.CreateDirectory(Path.GetDirectoryName(csPath));
                Cl_XmlSerDeser<CL_OBMENO_Pilot_UserConfig>.SerializeXmlFile(csPath, this);
                return true;
            }
            catch (Exception ex)
            {
                // csErrorMsg is only changed on failure.
                csErrorMsg = ex.Message;
                return false;
            }
        }

        /// <summary> Schreibt die Benutzerkonfiguration nach DefaultPath; ein Fehler wird dem Benutzer gemeldet </summary>
        public void Save()
        {
            string csErrorMsg = string.Empty;
            // The box shows the exception message. Errors caught in SerializeXML do not escape
            // Save.
            if (!SerializeXML(DefaultPath, ref csErrorMsg))
                using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OK, csErrorMsg, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    md.ShowDialog();
        }

        /// <summary> Liest die Benutzerkonfiguration; fehlt sie, gilt eine neue </summary>
        public static CL_OBMENO_Pilot_UserConfig DeserializeXML(string csPath)
        {
            // A missing file gives default values, e.g. Precision 0.03 m.
            return File.Exists(csPath) ? Cl_XmlSerDeser<CL_OBMENO_Pilot_UserConfig>.DeserializeXMLFile(csPath) : new CL_OBMENO_Pilot_UserConfig();
        }
    }

    /// <summary> Eine Farbe der Benutzerkonfiguration (als ARGB gespeichert) </summary>
    public class CL_Farbe
    {
        public int Argb { get; set; }
        /// <summary>
        /// XmlIgnore leaves the computed Color out of the XML. Only Argb is stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color GetColor => System.Drawing.Color.FromArgb(Argb);
    }
}
