// Stand-in for the VectorDraw engine (MiviTro): the actions that wait for the user (MiviTro.Professional.ActionUtilities).
// The real engine runs a message loop until the user acts. The stand-in has no interactive actions: each lets the user
// interface run briefly (pending messages are processed, so the page's buttons work) and then ends as cancelled. Loops
// that repeat a pick until something is picked therefore stay responsive and end through the page's own cancel paths.
using System.Threading;
using System.Windows.Forms;
using MiviTro.Actions;
using MiviTro.Geometry;

namespace MiviTro.Professional.ActionUtilities
{
    /// <summary>
    /// Benutzeraktionen im Dokument (Punkt zeigen, Verschieben des Ausschnitts)
    /// </summary>
    public class vdActionUtility
    {
        /// <summary> Wartezeit je Aktion in [ms] </summary>
        private const int m_nWartezeit = 50;

        /// <summary>
        /// Verschieben des Bildausschnitts mit der Maus; im Stand-in nach kurzem Warten abgebrochen
        /// </summary>
        public StatusCode getUserPan()
        {
            return Warten();
        }

        /// <summary>
        /// Punkt vom Benutzer zeigen lassen; im Stand-in nach kurzem Warten abgebrochen
        /// </summary>
        /// <param name="_vdPoint">gezeigter Punkt (Weltkoordinaten), null bei Abbruch</param>
        public StatusCode getUserPoint(out gPoint _vdPoint)
        {
            _vdPoint = null;
            return Warten();
        }

        /// <summary>
        /// Lässt die Oberfläche kurz laufen (wartende Nachrichten werden verarbeitet) und endet als abgebrochen
        /// </summary>
        internal static StatusCode Warten()
        {
            Thread.Sleep(m_nWartezeit);
            Application.DoEvents();
            return StatusCode.Cancel;
        }
    }
}
