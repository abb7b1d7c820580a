// Stand-in for the maker's obmeno.Util library (Logger): appends time-stamped lines to a log file, which stays open
// until logClose.
using System;
using System.IO;

namespace obmeno.Util
{
    /// <summary> Schreibt Meldungen mit Zeitstempel in die Logdatei </summary>
    public static class Logger
    {
        private static readonly object m_clSperre = new object();
        private static StreamWriter m_clWriter;
        /// <summary> Pfad der Logdatei </summary>
        private static readonly string m_csLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "OBMENO.log");

        public static void writeToLogFile(string csMessage)
        {
            lock (m_clSperre)
            {
                try
                {
                    if (m_clWriter == null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(m_csLogFile));
                        m_clWriter = new StreamWriter(m_csLogFile, true) { AutoFlush = true };
                    }
                    m_clWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + csMessage);
                }
                catch
                {
                }
            }
        }

        /// <summary> Schließt die Logdatei (z.B. bevor ein anderes Programm sie liest); die nächste Meldung öffnet sie wieder </summary>
        public static void logClose()
        {
            lock (m_clSperre)
            {
                if (m_clWriter != null)
                    m_clWriter.Dispose();
                m_clWriter = null;
            }
        }
    }
}
