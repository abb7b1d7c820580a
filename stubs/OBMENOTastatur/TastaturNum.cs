// Stand-in for the maker's OBMENOTastatur library (TastaturNum): on-screen number pad (digits, '.', '-').
using System.Windows.Forms;

namespace OBMENOTastatur
{
    /// <summary> Numerische Bildschirmtastatur für die übergebene TextBox </summary>
    public class TastaturNum : CL_Tastatur
    {
        public TastaturNum(TextBox clZiel)
            : this(clZiel, true)
        {
        }

        /// <summary> bVorzeichen: mit Minustaste </summary>
        public TastaturNum(TextBox clZiel, bool bVorzeichen)
            : this(clZiel, bVorzeichen, false, false, "DE")
        {
        }

        private TastaturNum(TextBox clZiel, bool bVorzeichen, bool bGanzzahl, bool bLeer, string csLänderCode)
            : base(clZiel, new[] { "789", "456", "123", "0" + (bGanzzahl ? "" : ".") + (bVorzeichen ? "-" : "") }, csLänderCode, bLeer)
        {
        }

        /// <summary> Zeigt die Tastatur modal; bGanzzahl: ohne Dezimalpunkt, bLeer: Eingabe beginnt leer statt mit dem Text </summary>
        public static DialogResult Eingabe(TextBox clZiel, bool bVorzeichen, bool bGanzzahl, bool bLeer, string csLänderCode)
        {
            using (TastaturNum clTastatur = new TastaturNum(clZiel, bVorzeichen, bGanzzahl, bLeer, csLänderCode))
            {
                return clTastatur.ShowDialog();
            }
        }
    }
}
