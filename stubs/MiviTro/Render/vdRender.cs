// Stand-in for the VectorDraw engine (MiviTro): the render settings of MiviTro.Render (nothing is rendered) and the
// circles drawn into the display only (not into the drawing), which the next Redraw takes away.
using System.Collections.Generic;
using MiviTro.Geometry;
using MiviTro.Professional.vdFigures;

namespace MiviTro.Render
{
    /// <summary>
    /// Darstellung eines Layouts
    /// </summary>
    public class vdRender
    {
        /// <summary>
        /// Darstellungsart
        /// </summary>
        public enum Mode
        {
            Wire2d = 0,
            Wire3d = 1,
            Render = 2
        }

        /// <summary>
        /// Qualität der Liniendarstellung
        /// </summary>
        public enum RenderingQualityMode
        {
            Default = 0,
            HighQuality = 1
        }

        internal vdRender(vdRenderGlobalProperties _vdProperties)
        {
            GlobalProperties = _vdProperties;
        }

        /// <summary>
        /// Einstellungen, die für alle Layouts des Dokuments gelten
        /// </summary>
        public vdRenderGlobalProperties GlobalProperties { get; }

        /// <summary>
        /// Kreise, die nur in der Anzeige stehen (keine Objekte der Zeichnung); das nächste Neuzeichnen nimmt sie weg
        /// </summary>
        public List<vdCircle> AnzeigeKreise { get; } = new List<vdCircle>();

        /// <summary>
        /// Zeichnet einen Kreis nur in die Anzeige (bis zum nächsten Neuzeichnen)
        /// </summary>
        public void DrawCircle(gPoint _vdMitte, double _dRadius)
        {
            AnzeigeKreise.Add(new vdCircle { Center = _vdMitte, Radius = _dRadius });
        }
    }

    /// <summary>
    /// Darstellungseinstellungen des Dokuments
    /// </summary>
    public class vdRenderGlobalProperties
    {
        public int PickSize = 5;                // Fangbereich in Pixel
        public vdRender.RenderingQualityMode LineDrawQualityMode;
    }
}
