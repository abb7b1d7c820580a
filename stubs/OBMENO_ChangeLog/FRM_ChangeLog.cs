// Stand-in for the maker's change log program OBMENO_ChangeLog: a plain WinForms form listing the program's change
// log from the text file ChangeLog.txt beside the program, if there is one.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OBMENO_ChangeLog
{
    /// <summary> Änderungsprotokoll des Programms </summary>
    public class FRM_ChangeLog : Form
    {
        /// <summary> Zeigt ChangeLog.txt aus dem Programmordner; die Texte folgen dem Ländercode (DE: deutsch) </summary>
        public FRM_ChangeLog(string csLänderCode)
        {
            bool bDeutsch = csLänderCode != null && csLänderCode.ToUpperInvariant().StartsWith("DE");
            string csDatei = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChangeLog.txt");

            this.Text = bDeutsch ? "Änderungsprotokoll" : "Change log";
            this.ClientSize = new Size(720, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Font = new Font(this.Font.FontFamily, 12f),
                Text = File.Exists(csDatei) ? File.ReadAllText(csDatei) : (bDeutsch ? "Kein Änderungsprotokoll vorhanden." : "No change log available.")
            });
        }
    }
}
