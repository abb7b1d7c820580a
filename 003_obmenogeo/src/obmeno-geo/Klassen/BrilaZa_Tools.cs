using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BrilaZa
{
    /// <summary>
    /// Hilfen von OBMENO-Geo: Wartefenster (Splash) und Dateihandling
    /// </summary>
    public class BrilaZa_Tools
    {
        #region Splash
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
            m_wndSplash.Show();
        }

        public static void StopSplash()
        {
            m_wndSplash?.Hide();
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
                Directory.CreateDirectory(csDest);
                foreach (string csFile in Directory.GetFiles(csSource))
                    File.Copy(csFile, Path.Combine(csDest, Path.GetFileName(csFile)), true);

                if (bCopySubDirs)
                    foreach (string csDir in Directory.GetDirectories(csSource))
                        DirectoryCopy(csDir, Path.Combine(csDest, Path.GetFileName(csDir)), true);
            }

            /// <summary> Verschiebt eine Datei oder einen Ordner von "current" nach "deleted"; ist das Ziel schon da, mit Zeitstempel </summary>
            public static void CurrentToDeleted(string csPath)
            {
                string csDeleted = csPath.Replace("current", "deleted");
                if (File.Exists(csDeleted) || Directory.Exists(csDeleted))
                    csDeleted = Path.Combine(Path.GetDirectoryName(csDeleted), Path.GetFileNameWithoutExtension(csDeleted) + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + Path.GetExtension(csDeleted));
                Directory.CreateDirectory(Path.GetDirectoryName(csDeleted));

                if (Directory.Exists(csPath))
                    Directory.Move(csPath, csDeleted);
                else
                    File.Move(csPath, csDeleted);
            }
        }
    }
}
