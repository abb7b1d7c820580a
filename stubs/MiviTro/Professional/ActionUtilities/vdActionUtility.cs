// Stand-in for the VectorDraw engine (MiviTro): the actions that wait for the user (MiviTro.Professional.ActionUtilities).
// The stand-in has no interactive actions: each returns at once as cancelled.
using MiviTro.Actions;
using MiviTro.Geometry;

namespace MiviTro.Professional.ActionUtilities
{
    /// <summary>
    /// Benutzeraktionen im Dokument (Punkt zeigen, Verschieben des Ausschnitts)
    /// </summary>
    public class vdActionUtility
    {
        /// <summary>
        /// Verschieben des Bildausschnitts mit der Maus; im Stand-in sofort abgebrochen
        /// </summary>
        public StatusCode getUserPan()
        {
            return StatusCode.Cancel;
        }

        /// <summary>
        /// Punkt vom Benutzer zeigen lassen; im Stand-in sofort abgebrochen
        /// </summary>
        /// <param name="_vdPoint">gezeigter Punkt (Weltkoordinaten), null bei Abbruch</param>
        public StatusCode getUserPoint(out gPoint _vdPoint)
        {
            _vdPoint = null;
            return StatusCode.Cancel;
        }
    }
}
