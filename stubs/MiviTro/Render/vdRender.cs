// Stand-in for the VectorDraw engine (MiviTro): the render settings of MiviTro.Render (nothing is rendered).
using MiviTro.Geometry;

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
        /// Zeichnet einen Kreis nur in die Anzeige, nicht in die Zeichnung (der Stand-in zeichnet nicht)
        /// </summary>
        public void DrawCircle(gPoint _vdMitte, double _dRadius)
        {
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
