// Stand-in for the maker's local licence library OBMENOLizenz. There is no licence here: every product is refused,
// whatever the version, setting or date.
using System.Windows.Forms;

namespace OBMENOLizenz
{
    public enum LizenzProdukte { BrilaZa, GLOK, Baugrubenabwicklung }

    public enum LizenzStatus { Ok, Wartend, NichtOK, Demo }

    public static class Lizenz
    {
        /// <summary> Status der lokalen Lizenz: ohne Lizenzdatei immer NichtOK </summary>
        public static LizenzStatus WelcheLizenz(LizenzProdukte eProdukt, string csVersion)
        {
            return LizenzStatus.NichtOK;
        }

        /// <summary> Zeigt den Lizenzstatus des Produkts an </summary>
        public static void LizenzAnzeigen(LizenzProdukte eProdukt, string csVersion)
        {
            MessageBox.Show(eProdukt + " " + csVersion + ": keine gültige Lizenz (" + WelcheLizenz(eProdukt, csVersion) + ")", "OBMENO Lizenz");
        }

        /// <summary> Zeigt die Lizenzinformation des Produkts an </summary>
        public static void LizenzInfo(LizenzProdukte eProdukt, string csVersion, string csLänderCode)
        {
            LizenzAnzeigen(eProdukt, csVersion);
        }
    }
}
