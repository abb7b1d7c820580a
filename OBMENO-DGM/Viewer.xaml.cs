/*
 * Shows a terrain model file in a MiviTro drawing control hosted inside the parent dialog's frame.
 * The constructor only stores the parent and the file path; the file is opened, set up and drawn
 * when the host frame fires Loaded. The toolbar buttons then act on the shared vdDocument: zoom,
 * top view, pan, orbit and render mode. Cancel returns the parent window to its selection page.
 */
namespace obmeno.DGM
{
    using obmeno.PaL;
    using obmeno.WPF.OBMENO_Button;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using MiviTro.Professional.vdObjects;
    using MiviTro.Professional.Control;
    using MiviTro.Professional.Constants;
    using MiviTro.Professional.ActionUtilities;
    using System.Windows.Interop;
    using MiviTro.Geometry;
    using CL_aldenorDGM_App = gtc.DGM.CL_gtcDGM_App;
    using CL_aldenorDGM_VDRAW = gtc.DGM_VD.CL_gtcDGM_VDRAW;

    /// <summary>
    /// UserControl for Viewing DGM-File
    /// </summary>
    public partial class Viewer : UserControl 
    {
        #region Private fields
        /// <summary>
        /// Path of the file to show; set once in the constructor and opened in
        /// Frame_MiviTro_Loaded.
        /// </summary>
        private string m_csFilePath = string.Empty;
        /// <summary>
        /// Owning dialog, used to navigate back to the selection page and to size the drawing area
        /// from its frame.
        /// </summary>
        internal OBMENO_DGM_Window m_clParentPage = null;
        private CL_aldenorDGM_VDRAW m_clAldenorDGM_VD = null;
        CL_aldenorDGM_App m_clDgmApp = new CL_aldenorDGM_App();
        #endregion

        #region Public fields
        /// <summary>
        /// MiviTro main base control.
        /// </summary>
        public MiviTroBaseControl m_vdBaseControl = new MiviTroBaseControl();

        /// <summary>
        /// MiviTro document object.
        /// </summary>
        internal vdDocument m_vdDokument = null;

        /// <summary>
        /// Orbit keeps issuing the rotate command while this is true; Cancel and a second Orbit
        /// click set it back to false.
        /// </summary>
        private bool m_bOrbit_ON = false;
        #endregion

        /// <summary>
        /// Constructor of the Viewer
        /// </summary>
        /// <param name="clParentPage">Parent page, to check at the end</param>
        public Viewer(OBMENO_DGM_Window clParentPage, string csDGM_FilePath)
        {
            InitializeComponent();

            // No drawing work happens here; the MiviTro control is set up once the host frame has
            // loaded.
            m_clParentPage = clParentPage;

            m_csFilePath = csDGM_FilePath;
        }

        /// <summary>
        /// Initialize MiviTro by adding its control to the host.
        /// </summary>
        private void Frame_MiviTro_Loaded(object sender, RoutedEventArgs e)
        {
            // The MiviTro control becomes the host's child before its ActiveDocument is read and
            // the file is opened.
            Frame_VD.Child = m_vdBaseControl;

            m_vdDokument = m_vdBaseControl.ActiveDocument;
            m_vdBaseControl.ActiveDocument.Open(m_csFilePath);
            m_vdBaseControl.ActiveDocument.Palette.Background = System.Drawing.Color.White;

            //Zoom E = Extension
            m_vdDokument.CommandAction.Zoom("E", 0, 0);
            // Sets the pick size used when picking objects in the drawing to 20.
            m_vdDokument.ActiveLayOut.Render.GlobalProperties.PickSize = 20;
            vdDocument.MouseLogic = vdDocument.MouseLogicEnum.PRESSTYPE;

            m_vdDokument.Open(m_csFilePath);
            m_vdDokument.ActiveLayOut.UCS("WORLD");
            m_vdDokument.CommandAction.View3D("TOP");
            m_vdDokument.ActiveLayOut.ZoomExtents();

            // Resets the view offset to a default point after the zoom to extents above.
            m_vdDokument.ActionLayout.World2ViewMatrix.Offset = new gPoint();
            m_vdDokument.InsUnits = vdDocument.InsUnitsEnum.Milimeter;
            m_vdDokument.GlobalRenderProperties.LineDrawQualityMode = MiviTro.Render.vdRender.RenderingQualityMode.HighQuality;
            m_vdDokument.ActiveLayOut = m_vdDokument.Model;
            m_vdDokument.Angdir = VdConstAngDir.Clockwise;
            // Angles are shown as decimals with two digits and no leading zero.
            m_vdDokument.aunits = new AUnits(AUnits.AUnitType.UT_Decimal, 2, AUnits.AZeroSuppression.AS_RemoveLeading);
            m_vdDokument.Palette.Background = System.Drawing.Color.White;
            m_vdDokument.EnableAutoGripOn = false;

            // The view starts as a wireframe, which matches the render mode button being not
            // selected.
            m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Wire3d;

            // The terrain helper shares this document, so what DrawAsPNetz draws lands in the same
            // drawing, passing gray and the label OBMENO_Pilot_DGM.
            m_clAldenorDGM_VD = new CL_aldenorDGM_VDRAW(m_clDgmApp, m_vdDokument);
            m_clAldenorDGM_VD.LoadKomplett(m_csFilePath, false);
            m_clAldenorDGM_VD.DrawAsPNetz(System.Drawing.Color.Gray, 125, "OBMENO_Pilot_DGM");

            // Zooms again after drawing so the extents include the newly drawn model.
            m_vdDokument.ActiveLayOut.ZoomExtents();
            m_vdDokument.CommandAction.View3D("VTOP");
            m_vdDokument.CommandAction.Zoom("E", 0, 0);
        }

        private void btn_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            m_bOrbit_ON = false;
            // The parent reuses its selection page but builds a new Viewer on every file, so this
            // instance is not shown again.
            m_clParentPage.Navigate_Auswahl();
        }

        private void btn_Orbit_Click(object sender, RoutedEventArgs e)
        {
            // A second click turns orbit off; turning it on deselects Move so at most one of the
            // two buttons is marked.
            if (obmenoButtonExtension.GetIsSelected(btn_Orbit))
            {
                obmenoButtonExtension.SetIsSelected(btn_Orbit, false);
                m_bOrbit_ON = false;
                m_vdDokument.CommandAction.Cancel1();
            }
            else
            {
                obmenoButtonExtension.SetIsSelected(btn_Orbit, true);
                obmenoButtonExtension.SetIsSelected(btn_Move, false);
                m_bOrbit_ON = true;
                Orbit();
            }
        }

        void Orbit()
        {
            // Repeats the rotate view command until m_bOrbit_ON becomes false, then cancels the
            // active command.
            while (m_bOrbit_ON)
            {
                m_vdDokument.CommandAction.View3D("VROT");
            }
            m_vdDokument.CommandAction.Cancel1();
        }

        private void btn_Top_Click(object sender, RoutedEventArgs e)
        {
           m_vdDokument.CommandAction.View3D("VTOP");
        }

        private void btn_ZoomAll_Click(object sender, RoutedEventArgs e)
        {
            m_vdDokument.CommandAction.Zoom("E", 0, 0);
        }

        private void btn_Move_Click(object sender, RoutedEventArgs e)
        {
            // Toggles pan mode; turning it on deselects Orbit, turning it off cancels the running
            // command.
            if (obmenoButtonExtension.GetIsSelected(btn_Move))
            {
                obmenoButtonExtension.SetIsSelected(btn_Move, false);
                m_vdDokument.CommandAction.Cancel1();
            }
            else
            {
                obmenoButtonExtension.SetIsSelected(btn_Move, true);
                obmenoButtonExtension.SetIsSelected(btn_Orbit, false);
                m_vdDokument.ActionUtility.getUserPan();
            }
        }

        private void btn_Minus_Click(object sender, RoutedEventArgs e)
        {
            // Scales the view by 0.75; Plus scales by 1.25, so one of each gives 0.75 × 1.25 =
            // 0.9375, not the starting zoom.
            m_vdDokument.CommandAction.Zoom("S", 0.75, 0);
        }

        private void btn_Plus_Click(object sender, RoutedEventArgs e)
        {
            m_vdDokument.CommandAction.Zoom("S", 1.25, 0);
        }

        private void btn_RenderMode_Click(object sender, RoutedEventArgs e)
        {
            // The button's selected state tracks the mode: selected means Render, not selected
            // means Wire3d.
            if (obmenoButtonExtension.GetIsSelected(btn_RenderMode))
            {
                m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Wire3d;
                obmenoButtonExtension.SetIsSelected(btn_RenderMode, false);
            }
            else
            {
                m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Render;
                obmenoButtonExtension.SetIsSelected(btn_RenderMode, true);
            }

            // Redraws so the new render mode shows at once.
            m_vdDokument.Redraw(true);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only resizes once loaded; a frame of 800 wide and 600 high gives a drawing border of
            // 788 by 530.
            if (this.IsLoaded == true)
            {
                Border_VD.Height = m_clParentPage.Frame_Anzeige.ActualHeight - 70;
                Border_VD.Width = m_clParentPage.Frame_Anzeige.ActualWidth - 12;
            }
        }
    }
}
