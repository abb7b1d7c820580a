// Stand-in for the VectorDraw engine (MiviTro): the engine's WinForms control (MiviTro.Professional.Control) that a
// WindowsFormsHost holds. It draws nothing; it hands the mouse on as the engine's vdMouse... events and tells the
// document's layout its display size, so that a pixel converts to world coordinates (vdDocument.CursorPosCCS). A left
// click ends a pick of the document (its world point), ESC cancels it.
using System;
using System.Windows.Forms;
using MiviTro.Professional.vdObjects;

namespace MiviTro.Professional.Control
{
    /// <summary>
    /// Maus-Ereignisse des Steuerelements; cancel = true: das Steuerelement behandelt die Maus nicht weiter
    /// </summary>
    public delegate void MouseDownEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseUpEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseMoveEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseClickEventHandler(MouseEventArgs e, ref bool cancel);

    /// <summary>
    /// Steuerelement mit dem angezeigten Dokument
    /// </summary>
    public class MiviTroBaseControl : System.Windows.Forms.Control
    {
        public event MouseDownEventHandler vdMouseDown;
        public event MouseUpEventHandler vdMouseUp;
        public event MouseMoveEventHandler vdMouseMove;
        public event MouseClickEventHandler vdMouseClick;

        public vdDocument ActiveDocument { get; } = new vdDocument();

        public MiviTroBaseControl()
        {
            ActiveDocument.ActionUtility.m_vdControl = this;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool bCancel = false;
            vdMouseDown?.Invoke(e, ref bCancel);
            if (!bCancel) base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool bCancel = false;
            vdMouseUp?.Invoke(e, ref bCancel);
            if (bCancel) return;
            if (e.Button == MouseButtons.Left) ActiveDocument.ActionUtility.Klick(ActiveDocument.CursorPosCCS(e.Location));
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool bCancel = false;
            vdMouseMove?.Invoke(e, ref bCancel);
            if (!bCancel) base.OnMouseMove(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            bool bCancel = false;
            vdMouseClick?.Invoke(e, ref bCancel);
            if (!bCancel) base.OnMouseClick(e);
        }

        /// <summary>
        /// ESC bricht die laufende Aktion ab
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) ActiveDocument.ActionUtility.Abbrechen();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Die Anzeigegröße des Layouts folgt der Größe des Steuerelements
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ActiveDocument.Model.DisplayWidth = ClientSize.Width;
            ActiveDocument.Model.DisplayHeight = ClientSize.Height;
            base.OnResize(e);
        }
    }
}
