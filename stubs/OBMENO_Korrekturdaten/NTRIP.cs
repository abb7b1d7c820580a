// Stand-in for the maker's correction data program OBMENO_Korrekturdaten (NTRIP client): a plain WinForms dialog that
// edits the NTRIP caster settings (caster, port, mountpoint, user, password) for the receiver link it is given and
// keeps them in a text file per program in %APPDATA%\OBMENO_Korrekturdaten. It makes no network connection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace OBMENO_Korrekturdaten
{
    public static class Kommunikation
    {
        /// <summary> Verbindung zum Empfänger, über die die Korrekturdaten gehen </summary>
        public enum Verbindungsart { RS232, IP }
    }

    /// <summary> Einstellungen des NTRIP-Korrekturdatendienstes </summary>
    public static class NTRIP
    {
        private static readonly string[] m_arcsFelder = { "Caster", "Port", "Mountpoint", "Benutzer", "Passwort" };
        private static readonly string[] m_arcsFelderEN = { "Caster", "Port", "Mountpoint", "User", "Password" };

        /// <summary> Einstellungen für die Empfängerverbindung eArt über csComOderIp bearbeiten </summary>
        public static void Parameter(string csProgramm, Point clLocation, string csLänderCode, Kommunikation.Verbindungsart eArt, string csComOderIp)
        {
            Bearbeiten(csProgramm, clLocation, csLänderCode, eArt + " " + csComOderIp);
        }

        /// <summary> Einstellungen ohne Empfängerverbindung bearbeiten </summary>
        public static void Parameter(string csProgramm, Point clLocation, string csLänderCode)
        {
            Bearbeiten(csProgramm, clLocation, csLänderCode, "-");
        }

        /// <summary> Zeigt die gespeicherten Werte; OK schreibt sie mit der Empfängerverbindung in die Datei zurück </summary>
        private static void Bearbeiten(string csProgramm, Point clLocation, string csLänderCode, string csVerbindung)
        {
            bool bDeutsch = csLänderCode != null && csLänderCode.ToUpperInvariant().StartsWith("DE");
            string csDatei = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OBMENO_Korrekturdaten", "NTRIP_" + csProgramm + ".txt");
            Dictionary<string, string> dicWerte = File.Exists(csDatei)
                ? File.ReadAllLines(csDatei).Where(z => z.Contains("=")).ToDictionary(z => z.Substring(0, z.IndexOf('=')), z => z.Substring(z.IndexOf('=') + 1))
                : new Dictionary<string, string> { { "Port", "2101" } };

            using (Form frmNTRIP = new Form { Text = "NTRIP " + csProgramm, StartPosition = FormStartPosition.Manual, Location = clLocation, ClientSize = new Size(480, 330), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                TableLayoutPanel pnlFelder = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
                pnlFelder.Controls.Add(new Label { Text = bDeutsch ? "Empfänger" : "Receiver", AutoSize = true });
                pnlFelder.Controls.Add(new Label { Text = csVerbindung, AutoSize = true });
                Dictionary<string, TextBox> dicFelder = new Dictionary<string, TextBox>();
                for (int i = 0; i < m_arcsFelder.Length; i++)
                {
                    string csFeld = m_arcsFelder[i];
                    dicWerte.TryGetValue(csFeld, out string csWert);
                    pnlFelder.Controls.Add(new Label { Text = bDeutsch ? csFeld : m_arcsFelderEN[i], AutoSize = true });
                    dicFelder[csFeld] = new TextBox { Text = csWert ?? string.Empty, Width = 300, PasswordChar = csFeld == "Passwort" ? '*' : '\0' };
                    pnlFelder.Controls.Add(dicFelder[csFeld]);
                }
                Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(140, 50) };
                Button btnAbbrechen = new Button { Text = bDeutsch ? "Abbrechen" : "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(140, 50) };
                pnlFelder.Controls.Add(btnOK);
                pnlFelder.Controls.Add(btnAbbrechen);
                frmNTRIP.Controls.Add(pnlFelder);
                frmNTRIP.AcceptButton = btnOK;
                frmNTRIP.CancelButton = btnAbbrechen;

                if (frmNTRIP.ShowDialog() != DialogResult.OK) return;
                Directory.CreateDirectory(Path.GetDirectoryName(csDatei));
                File.WriteAllLines(csDatei, new[] { "Empfaenger=" + csVerbindung }.Concat(m_arcsFelder.Select(f => f + "=" + dicFelder[f].Text.Trim())));
            }
        }
    }
}
