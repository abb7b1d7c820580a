// Stand-in for the VectorDraw engine (MiviTro): the actions that wait for the user (MiviTro.Professional.ActionUtilities).
// The real engine runs a message loop until the user acts. A pick (getUserPoint) does the same: the user interface runs
// (pending messages are processed) until the user clicks with the left button in the control that shows the document
// (its world point), or until the action is cancelled: CommandAction.Cancel()/Cancel1(), ESC in the control, or the
// control is no longer shown. Pan and orbit are not interactive here: they let the user interface run briefly and end
// as cancelled.
using System.Threading;
using System.Windows.Forms;
using MiviTro.Actions;
using MiviTro.Geometry;
using MiviTro.Professional.Control;

namespace MiviTro.Professional.ActionUtilities
{
    /// <summary>
    /// Benutzeraktionen im Dokument (Punkt zeigen, Verschieben des Ausschnitts)
    /// </summary>
    public class vdActionUtility
    {
        /// <summary> Wartezeit je Durchlauf in [ms] </summary>
        private const int m_nWartezeit = 50;

        /// <summary> Steuerelement, das das Dokument zeigt (null: das Dokument wird nicht gezeigt) </summary>
        internal MiviTroBaseControl m_vdControl;

        /// <summary> Nummer der zuletzt begonnenen Aktion und der zuletzt abgebrochenen (alle bis zu ihr enden) </summary>
        private int m_nAktion, m_nAbgebrochen;

        /// <summary> Weltpunkt des Klicks, auf den die laufende Aktion wartet </summary>
        private gPoint m_vdKlick;

        /// <summary>
        /// Verschieben des Bildausschnitts mit der Maus; im Stand-in nach kurzem Warten abgebrochen
        /// </summary>
        public StatusCode getUserPan()
        {
            return Warten();
        }

        /// <summary>
        /// Punkt vom Benutzer zeigen lassen: wartet auf einen Klick mit der linken Maustaste in das Steuerelement
        /// </summary>
        /// <param name="_vdPoint">gezeigter Punkt (Weltkoordinaten), null bei Abbruch</param>
        /// <returns>Cancel bei Abbruch (Cancel/Cancel1, ESC) oder wenn das Steuerelement nicht mehr gezeigt wird</returns>
        public StatusCode getUserPoint(out gPoint _vdPoint)
        {
            int nAktion = ++m_nAktion;
            m_vdKlick = null;
            while (m_vdKlick == null && m_nAbgebrochen < nAktion && m_vdControl != null && m_vdControl.CanFocus)
                Warten();
            _vdPoint = m_nAbgebrochen < nAktion ? m_vdKlick : null;
            m_vdKlick = null;
            return _vdPoint != null ? StatusCode.Success : StatusCode.Cancel;
        }

        /// <summary>
        /// Klick des Benutzers in das Steuerelement (Weltkoordinaten)
        /// </summary>
        internal void Klick(gPoint _vdPoint)
        {
            m_vdKlick = _vdPoint;
        }

        /// <summary>
        /// Bricht die laufenden Aktionen ab; eine danach begonnene wartet auf ihren eigenen Klick
        /// </summary>
        internal void Abbrechen()
        {
            m_nAbgebrochen = m_nAktion;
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
