using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BrilaZa
{
    /// <summary>
    /// Hilfen von OBMENO-Geo: Wartefenster (Splash) und Dateihandling
    /// </summary>
    public class BrilaZa_Tools
    {
        #region Splash
        /// <summary>
        /// Created once and only ever hidden, never closed, because a closed WPF Window cannot be
        /// shown again.
        /// </summary>
        private static Window m_wndSplash;

        /// <summary> Zeigt das Wartefenster, bis StopSplash gerufen wird </summary>
        public static void StartSplash()
        {
            if (m_wndSplash == null)
            {
                m_wndSplash = new Window
                {
                    Content = new TextBlock { Text = App.Translate("MSG_BitteWarten", "Bitte warten ..."), FontSize = 28, Margin = new Thickness(40) },
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStyle = WindowStyle.None,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    ShowInTaskbar = false,
                    Topmost = true
                };
            }
            // Repeated StartSplash calls still show a single window.
            m_wndSplash.Show();
        }

        public static void StopSplash()
        {
            // Does nothing before the first StartSplash.
            m_wndSplash?.Hide();
        }
        #endregion

        #region Messbutton
        /// <summary> Bilder des Messbuttons: Position genau genug (grün), fast (orange), nicht (rot) </summary>
        public static ImageSource MessButtonGreen => Bild("Messen_Gruen.png");
        public static ImageSource MessButtonOrange => Bild("Messen_Orange.png");
        public static ImageSource MessButtonRed => Bild("Messen_Rot.png");

        private static ImageSource Bild(string csName)
        {
            // Each property access loads a new BitmapImage from the application resources.
            return new BitmapImage(new Uri("pack://application:,,,/Images/Buttons/" + csName));
        }
        #endregion

        /// <summary> Meldet die unterbrochene Verbindung zum Empfänger; true: neu verbinden, false: ohne Empfänger weiter </summary>
        public static bool Verbindung_unterbrochen(string csMeldung)
        {
            using (OBMENOMessageBoxen.ObmenoMessageBox md = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Warning, OBMENOMessageBoxen.ButLayout.OkCancel, csMeldung, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                // Only OK means reconnect. Cancel or closing the box returns false.
                return md.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
        }

        #region Bluetooth
        /// <summary> Ein serieller Anschluss (auch über Bluetooth) mit seinem Gerätenamen </summary>
        public class BTDevice
        {
            public string Port { get; set; }
            public string Port_Name { get; set; }
        }

        public static class Bluetooth
        {
            /// <summary> Die seriellen Anschlüsse des Rechners (Bluetooth-Geräte eingeschlossen) mit ihren Gerätenamen </summary>
            public static List<BTDevice> GetBTDeviceList()
            {
                List<BTDevice> liDevices = new List<BTDevice>();
                using (ManagementObjectSearcher clSearcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%)'"))
                using (ManagementObjectCollection clDevices = clSearcher.Get())
                {
                    foreach (ManagementBaseObject clDevice in clDevices)
                    using (clDevice)
                    {
                        string csCaption = clDevice["Caption"].ToString();
                        // The port is taken from the last "(COM". For example, "Serial over
                        // Bluetooth link (COM5)" gives Port "COM5".
                        int nStart = csCaption.LastIndexOf("(COM");
                        liDevices.Add(new BTDevice { Port = csCaption.Substring(nStart + 1).TrimEnd(')'), Port_Name = csCaption });
                    }
                }
                return liDevices;
            }
        }
        #endregion

        /// <summary>
        /// Dateien und Ordner kopieren, temporärer Ordner für Import und Export
        /// </summary>
        public class Dateihandling
        {
            /// <summary> Temporärer Ordner (ohne abschließendes Trennzeichen) </summary>
            public string m_csTemp => Path.Combine(Path.GetDirectoryName(CL_OBMENO_Pilot_Global.m_csPilotData), "OBMENO-Geo", "Temp");

            /// <summary> Kopiert den Ordner csSource nach csDest (angelegt), mit Unterordnern wenn bCopySubDirs </summary>
            public void DirectoryCopy(string csSource, string csDest, bool bCopySubDirs)
            {
                // Creates the target folder if it is missing. Files already in it are overwritten.
                Directory.CreateDirectory(csDest);
                foreach (string csFile in Directory.GetFiles(csSource))
                    File.Copy(csFile, Path.Combine(csDest, Path.GetFileName(csFile)), true);

                // Each subfolder is copied recursively with all its own subfolders.
                if (bCopySubDirs)
                    foreach (string csDir in Directory.GetDirectories(csSource))
                        DirectoryCopy(csDir, Path.Combine(csDest, Path.GetFileName(csDir)), true);
            }

            /// <summary> Kopiert die Datei csSource unter dem Namen csName in den Ordner csDirectory </summary>
            public void Copy(string csSource, string csDirectory, string csName)
            {
                File.Copy(csSource, Path.Combine(csDirectory, csName), true);
            }

            /// <summary> Ersetzt im Baustellenordner die Festpunktdatei (*.koo) oder die Lokalisierung durch csNewFile (ist csNewFile diese Datei selbst, bleibt sie) </summary>
            public void Modify(string csDirectory, string csNewFile)
            {
                CL_Baustelle clBaustelle = new CL_Baustelle();
                clBaustelle.GetFilenamesFromDirectory(csDirectory);
                // Only ".koo" in any case, e.g. "NEU.KOO", replaces the Festpunkte. Any other
                // extension, e.g. "Neu.utm", replaces the Lokalisierung.
                string csOld = Path.GetExtension(csNewFile).ToLowerInvariant() == ".koo" ? clBaustelle.Festpunkte : clBaustelle.Lokalisierung;
                // Full paths are compared ignoring case, so the same file given relatively or in
                // other case is left untouched.
                if (!string.IsNullOrEmpty(csOld) && string.Equals(Path.GetFullPath(Path.Combine(csDirectory, csOld)), Path.GetFullPath(csNewFile), StringComparison.OrdinalIgnoreCase))
                    return;
                // With no old file, the new one is only copied, e.g. "Alt.koo" present: deleted,
                // then "Neu.koo" copied in.
                if (!string.IsNullOrEmpty(csOld))
                    Clear(Path.Combine(csDirectory, csOld));
                Copy(csNewFile, csDirectory, Path.GetFileName(csNewFile));
            }

            /// <summary> Löscht die Datei </summary>
            public void Clear(string csFile)
            {
                File.Delete(csFile);
            }

            /// <summary> Verschiebt eine Datei oder einen Ordner aus dem Datenordner "current" an dieselbe Stelle unter "deleted"; ist das Ziel schon da, mit Zeitstempel </summary>
            public static void CurrentToDeleted(string csPath)
            {
                // csPath must lie under m_csPilotData. Its remainder is placed under the sibling
                // "deleted", e.g. C:\obmeno-pilot-data\current\Baustelle\A becomes
                // C:\obmeno-pilot-data\deleted\Baustelle\A.
                string csDeleted = Path.Combine(Path.GetDirectoryName(CL_OBMENO_Pilot_Global.m_csPilotData), "deleted") + csPath.Substring(CL_OBMENO_Pilot_Global.m_csPilotData.Length);
                // The timestamp goes before the extension: "Alt.koo" becomes "Alt" +
                // yyyy-MM-dd_HH-mm-ss + ".koo".
                if (File.Exists(csDeleted) || Directory.Exists(csDeleted))
                    csDeleted = Path.Combine(Path.GetDirectoryName(csDeleted), Path.GetFileNameWithoutExtension(csDeleted) + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + Path.GetExtension(csDeleted));
                // Creates missing parent folders of the target before the move.
                Directory.CreateDirectory(Path.GetDirectoryName(csDeleted));

                if (Directory.Exists(csPath))
                    Directory.Move(csPath, csDeleted);
                else
                    File.Move(csPath, csDeleted);
            }
        }
    }
}
