// Stand-in for the maker's OBMENOTastatur library (TastaturAlpha): on-screen keyboard with digits, letters, '-', '.' and space.
using System.Windows.Forms;

namespace OBMENOTastatur
{
    /// <summary> Alphanumerische Bildschirmtastatur für die übergebene TextBox </summary>
    public class TastaturAlpha : CL_Tastatur
    {
        private static readonly string[] m_acsReihen = { "1234567890", "QWERTZUIOP", "ASDFGHJKL-", "YXCVBNM. " };

        public TastaturAlpha(TextBox clZiel, string csLänderCode)
            : base(clZiel, m_acsReihen, csLänderCode, false)
        {
        }
    }
}
