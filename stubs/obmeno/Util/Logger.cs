// Stand-in for the maker's obmeno.Util library (Logger): appends time-stamped lines to a log file.
using System;
using System.IO;

namespace obmeno.Util
{
    /// <summary> Schreibt Meldungen mit Zeitstempel in die Logdatei </summary>
    public static class Logger
    {
        /// <summary> Pfad der Logdatei </summary>
        public static string LogFile { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "OBMENO.log");

        public static void writeToLogFile(string csMessage)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + csMessage + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
