/*
 * Provides a window for picking a point or line in the drawing and for viewing, editing, adopting
 * or deleting its attributes and coordinates. Once the window has rendered, Select_PointOrLine
 * runs a blocking loop. Each pass asks m_clPointsAndLines for a pick, clears the form with
 * SetEmptySelectState, and hands the result to one of four SetItem overloads. The overload is
 * chosen by whether the element is an OBMENO object or a plain drawing figure, and whether it is a
 * point or a line. The SetItem overloads store the picked object in fields that the button
 * handlers read later; for lines, m_Line_index picks the current vertex and m_clCenter holds the
 * marker position drawn by DrawCurrentPointOfLine. The keyboard handlers change only the displayed
 * text and mark btn_Adopt; UpdatePoint or UpdateLine then write the values back and save. Beenden
 * and Window_Closing set m_bCancel, which ends the selection loop, and both remove highlighting.
 */
using gtc;
using gtc.GEO;
using gtc.VDRAW;
using obmeno.PaL;
using obmeno.PaL.VDTools;
using obmeno.Receiver;
using obmeno.WPF.OBMENO_Button;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using OBMENOMessageBoxen;
using obmeno.Util;
using MiviTro.Geometry;
using System.Linq;
using System.Windows.Forms;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Editor.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Editor
    {
        #region Globale Variablen

        /// <summary>
        /// Parent page that supplies the drawing document, the point and line managers, the number
        /// culture and the selection flags shared with this window.
        /// </summary>
        private BrilaZa_Arbeiten m_clParentPage = null;
        /// <summary>
        /// True while the inner pick loop of Select_PointOrLine is waiting for a figure;
        /// Window_Closing and Beenden use it to decide whether the pending document command must be
        /// cancelled with Cancel1.
        /// </summary>
        private bool m_bSelectModeOn = false;
        /// <summary>
        /// Ends both loops in Select_PointOrLine; only Beenden and Window_Closing set it to true,
        /// and Select_PointOrLine resets it on entry.
        /// </summary>
        private bool m_bCancel = false;
        /// <summary>
        /// Set by Window_Closing so that BringToFront, called at the end of each pick, does not
        /// show the window again after it was closed.
        /// </summary>
        private bool m_bWindowClosed = false;
        /// <summary>
        /// Current OBMENO point; SetEmptySelectState clears this and the next three fields before
        /// each new pick is stored, and the button handlers pick their branch by which one is
        /// non-null.
        /// </summary>
        private CL_obmenoPoint m_OBMENOPoint = null;
        private CL_obmenoLine m_OBMENOLine = null;
        /// <summary>
        /// Plain drawing point picked from a non-OBMENO figure; it can only be viewed, not edited.
        /// </summary>
        private Point3D m_Point = null;
        /// <summary>
        /// Plain drawing polyline picked from a non-OBMENO figure; SetCurrentPointOfLine and the
        /// plus/minus buttons read it whenever m_OBMENOLine is null.
        /// </summary>
        private PolyLine3D m_Polyline = null;
        /// <summary>
        /// Zero-based index of the current vertex of the selected line; the label shows it plus
        /// one, and the plus and minus buttons wrap it around the ends of the polyline.
        /// </summary>
        internal int m_Line_index = 0;
        /// <summary>
        /// Reference taken from the parent in the constructor; it performs picking, saving,
        /// removing and updating of dependent DGMs.
        /// </summary>
        private CL_obmenoPointsAndLines m_clPointsAndLines = null;
        /// <summary>
        /// Keeps the register of used point numbers; UpdatePoint, btn_delete_Click and
        /// txt_Punktnummer_Click keep it in step with the edited points.
        /// </summary>
        internal CL_obmenoPointManager m_obmenoPointManager = null;
        internal CL_obmenoLineManager m_obmenoLineManager = null;
        private vdDocument m_clVdDocument = null;
        /// <summary>
        /// Position of the marker for the current line vertex; null means no marker is drawn, and
        /// Point_selected, DXF_selected and btn_alle_Click set it to null on purpose.
        /// </summary>
        public gPoint m_clCenter = null;
        /// <summary>
        /// Drawing figure looked up from the handle of a non-OBMENO pick; its layer name fills the
        /// layer field.
        /// </summary>
        vdFigure m_selFigure = null;
        /// <summary>
        /// Handle of the figure returned by the latest pick; m_oldVdHandleFigure keeps the one
        /// before it so its highlighting can be removed.
        /// </summary>
        vdHandle m_VdHandleFigure = null;
        vdHandle m_oldVdHandleFigure = null;
        /// <summary>
        /// Attachment file paths queued by txt_Anhang_Click when an attachment was cleared;
        /// AnhangToDeleted processes and empties the list when btn_Adopt is pressed.
        /// </summary>
        List<string> LiToDel = new List<string>();

        #endregion

        #region Konstruktor

        /// <summary>
        /// Instanziert ein neues Objekt von BrilaZa_Dialog_Editor.
        /// </summary>
        public BrilaZa_Dialog_Editor(BrilaZa_Arbeiten clParentPage)
        {
            // InitializeComponent must run before Translate, because Translate reads the XAML
            // texts of the controls as fallback captions.
            InitializeComponent();
            Translate();

            // The document and the managers are copied from the parent, so this window and the
            // parent work on the same objects.
            m_clParentPage = clParentPage;
            m_clVdDocument = clParentPage.m_vdDokument;
            m_clPointsAndLines = clParentPage.m_clPointsAndLines;
            m_obmenoPointManager = clParentPage.m_obmenoPointManager;
            m_obmenoLineManager = clParentPage.m_obmenoLineManager;

            // Places the window at a fixed offset from the top-left corner of the screen.
            this.Top = 20;
            this.Left = 20;
        }

        #endregion

        #region Controls aktivieren/deaktivieren (auch beim Elementewechseln)

        /// <summary>
        /// Setzt die Controls, je nachdem ob ein OBMENO- oder DXF-Element ausgewählt wird.
        /// </summary>
        /// <param name="Status">Status</param>
        internal void OBMENOElement_selected(bool Status)
        {
            // With Status true, enables editing for an OBMENO element; with Status false,
            // DXF_selected uses it to lock everything. The point-number field is left to the
            // callers.
            txt_X.IsEnabled = Status;
            txt_Y.IsEnabled = Status;
            txt_Z.IsEnabled = Status;
            txt_Beschreibung.IsEnabled = Status;
            txt_Code.IsEnabled = Status;
            txt_Layer.IsEnabled = Status;
            txt_Anhang.IsEnabled = Status;

            btn_delete.IsEnabled = Status;
            btn_Adopt.IsEnabled = Status;

            btn_New.IsEnabled = Status;

            // Collapses the selection hint row; SetEmptySelectState sets it back to a height of 60
            // while nothing is selected.
            Grid_Auswahl.Height = new GridLength(0);
        }

        /// <summary>
        /// For non-OBMENO elements every editing field and the delete and adopt buttons stay
        /// disabled whatever Status is; only btn_New follows Status.
        /// </summary>
        internal void DXFElement_selected(bool Status)
        {
            txt_X.IsEnabled = false;
            txt_Y.IsEnabled = false;
            txt_Z.IsEnabled = false;
            txt_Beschreibung.IsEnabled = false;
            txt_Code.IsEnabled = false;
            txt_Layer.IsEnabled = false;
            txt_Anhang.IsEnabled = false;
            txt_Punktnummer.IsEnabled = false;

            btn_delete.IsEnabled = false;
            btn_Adopt.IsEnabled = false;

            btn_New.IsEnabled = Status;

            Grid_Auswahl.Height = new GridLength(0);
        }

        /// <summary>
        /// Switches the form to point mode. Points have no vertex marker, so m_clCenter is cleared,
        /// and passing false to SetSpecialLineButtons hides the vertex navigation controls.
        /// </summary>
        private void Point_selected(bool IsOBMENOPoint)
        {
            if (IsOBMENOPoint) OBMENOElement_selected(true);
            else DXFElement_selected(true);

            m_clCenter = null;
            // Only OBMENO points have an editable point number.
            txt_Punktnummer.IsEnabled = IsOBMENOPoint;

            SetSpecialLineButtons(false, IsOBMENOPoint);
        }

        /// <summary>
        /// Switches the form to line mode; lines never have a point number, so that field stays
        /// disabled.
        /// </summary>
        private void Line_selected(bool IsOBMENOLine)
        {
            if (IsOBMENOLine) OBMENOElement_selected(true);
            else DXFElement_selected(true);

            txt_Punktnummer.IsEnabled = false;

            // Shows the vertex navigation controls; for OBMENO lines it also sets the area, closed
            // and delete captions from m_OBMENOLine, which must already be set.
            SetSpecialLineButtons(true, IsOBMENOLine);
        }

        /// <summary>
        /// Locks every field and drops the vertex marker without choosing point or line mode.
        /// </summary>
        private void DXF_selected()
        {
            OBMENOElement_selected(false);
            m_clCenter = null;
            txt_Punktnummer.IsEnabled = false;
        }

        #endregion

        #region Punkt oder Linie auswählen

        /// <summary>
        /// Gibt die Anzahl und Nummer des aktuellen Punktes eines Linienzuges aus.
        /// </summary>
        internal void DrawCurrentPointOfLine()
        {
            // Nothing is drawn while no vertex is current, for example for points or in whole-line
            // mode.
            if (m_clCenter == null) return;

            // While btn_alle is active the whole line is edited, so no single vertex is marked.
            if (!obmenoButtonExtension.GetIsActive(btn_alle))
            {
                if (m_OBMENOLine != null)
                {
                    Point3D point3D = new Point3D( // schauen, ob der Point noch gültig ist, vom draufmachen an der Linie..   e.g. Point x=535.6277401114044 y=-6249.750679029607 z=104.18299999997792
                                           m_clCenter.x,
                                           m_clCenter.y,
                                           m_clCenter.z);

                    // When the stored marker position matches the current vertex according to
                    // IDENT_3D, the exact vertex coordinates are copied back into m_clCenter
                    // before drawing.
                    if (m_OBMENOLine.Polyline[m_Line_index].IDENT_3D(point3D))
                    {
                        m_clCenter.x = m_OBMENOLine.Polyline[m_Line_index].X;
                        m_clCenter.y = m_OBMENOLine.Polyline[m_Line_index].Y;
                        m_clCenter.z = m_OBMENOLine.Polyline[m_Line_index].Z;
                    }
                }
                // A failure while drawing the circle is only logged, so a broken marker does not
                // interrupt the selection loop.
                try
                {
                    CL_obmenoVDRAW.GrDrawCircle(m_clVdDocument, m_clCenter);
                }
                catch (Exception ex)
                {
                    // The inner exception message is added to the log entry only when it exists
                    // and is not empty.
                    var _innerExMessage = ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message)
                                        ? ex.InnerException.Message
                                        : "";
                    Logger.writeToLogFile("Exception caught: " + ex.Message + "\n" + _innerExMessage + "\n" + ex.TargetSite.ToString() + Environment.StackTrace);
                }
            }
        }


        /// <summary>
        /// Shows the vertex at m_Line_index of the selected line and moves the marker there.
        /// m_Line_index must lie within the polyline, and the callers wrap or clamp it before
        /// calling.
        /// </summary>
        private void SetCurrentPointOfLine()
        {
            if (m_OBMENOLine != null)
            {
				// The label is one-based: index 0 shows "1". Coordinates use F2 with the parent's
				// culture, so 535.6277 is shown as 535.63 with that culture's decimal separator.
				lbl_LinePointNr.Content = (m_Line_index + 1).ToString();
				txt_X.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOLine.Polyline[m_Line_index].X);
				txt_Y.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOLine.Polyline[m_Line_index].Y);
				txt_Z.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOLine.Polyline[m_Line_index].Z);

				// visualisation
				if (m_clCenter == null)
					m_clCenter = new gPoint(m_OBMENOLine.Polyline[m_Line_index].X, m_OBMENOLine.Polyline[m_Line_index].Y, m_OBMENOLine.Polyline[m_Line_index].Z);
				else
					m_clCenter.SetValue(m_OBMENOLine.Polyline[m_Line_index].X, m_OBMENOLine.Polyline[m_Line_index].Y, m_OBMENOLine.Polyline[m_Line_index].Z);
			}
            else
            {
				// Same display for a plain drawing polyline, used whenever m_OBMENOLine is null.
				lbl_LinePointNr.Content = (m_Line_index + 1).ToString();
				txt_X.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Polyline[m_Line_index].X);
				txt_Y.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Polyline[m_Line_index].Y);
				txt_Z.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Polyline[m_Line_index].Z);

				// visualisation
				if (m_clCenter == null)
					m_clCenter = new gPoint(m_Polyline[m_Line_index].X, m_Polyline[m_Line_index].Y, m_Polyline[m_Line_index].Z);
				else
					m_clCenter.SetValue(m_Polyline[m_Line_index].X, m_Polyline[m_Line_index].Y, m_Polyline[m_Line_index].Z);
			}
				// Draws the marker at the vertex just shown, unless whole-line mode is active.
				DrawCurrentPointOfLine();
            
        }

        /// <summary>
        /// Setzt die Private Variable m_OBMENOPoint und schreibt dessen Attribute in die entsprechende Felder.
        /// </summary>
        internal void SetItem(CL_obmenoPoint clOBMENOPoint)
        {
            // A null point is ignored, and the form and the previous selection stay unchanged.
            if (clOBMENOPoint == null) return;
            m_OBMENOPoint = clOBMENOPoint;

            // Called before the fields are filled, because Point_selected enables them and the
            // read-only check below may disable them again.
            Point_selected(true);

            // The leading asterisk marks a point that has dedicated DGMs, whose keys UpdatePoint
            // and btn_delete_Click use to refresh those DGMs.
            txt_Typ.Content = (m_OBMENOPoint.KeysOfDedicatedDgms.Count > 0) ? "*Point" : "Point";
            txt_Punktnummer.Content = m_OBMENOPoint.Attributes.PointNo;
            txt_Beschreibung.Content = m_OBMENOPoint.Attributes.Description;
            txt_Code.Content = m_OBMENOPoint.Attributes.Code;
            txt_Layer.Content = m_OBMENOPoint.Attributes.Layername;
            txt_Anhang.Content = m_OBMENOPoint.Attributes.Attachment;
            txt_X.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOPoint.obmenoPoint.X);
            txt_Y.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOPoint.obmenoPoint.Y);
            txt_Z.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_OBMENOPoint.obmenoPoint.Z);

            btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");

            // Points coded Reference or StakeOut, or described as OBMENO-DGM, are shown read-only:
            // adopt, delete and every text field are disabled.
            if (m_OBMENOPoint.Attributes.Code == "Reference" || m_OBMENOPoint.Attributes.Code == "StakeOut" || m_OBMENOPoint.Attributes.Description == "OBMENO-DGM")
            {
                btn_Adopt.IsEnabled = false;
                btn_delete.IsEnabled = false;
                Txt_IsEnable(false);
            }
        }

        /// <summary>
        /// Setzt die Private Variable m_OBMENOLine und schreibt dessen Attribute in die entsprechende Felder.
        /// </summary>
        internal void SetItem(CL_obmenoLine clOBMENOLine)
        {
            // A null line is ignored and the previous selection is kept.
            if (clOBMENOLine == null) return;
            m_OBMENOLine = clOBMENOLine;

            // m_OBMENOLine must be assigned before this call, because SetSpecialLineButtons reads
            // its vertex count and area flag.
            Line_selected(true);

            txt_Typ.Content = (clOBMENOLine.KeysOfDedicatedDgms.Count > 0) ? "*Linie" : "Linie";
            txt_Beschreibung.Content = m_OBMENOLine.Attributes.Description;
            txt_Code.Content = m_OBMENOLine.Attributes.Code;
            txt_Layer.Content = m_OBMENOLine.Attributes.Layername;
            txt_Anhang.Content = m_OBMENOLine.Attributes.Attachment;

            // Each new line starts at its first vertex.
            m_Line_index = 0;

            // The area and closed toggle buttons mirror the line's stored flags.
            obmenoButtonExtension.SetIsSelected(btn_Flaeche, m_OBMENOLine.Attributes.IsArea);
            obmenoButtonExtension.SetIsSelected(btn_Geschlossen, m_OBMENOLine.Attributes.Closed);
            SetCurrentPointOfLine();
        }

        /// <summary>
        /// Setzt die Private Variable m_Point und schreibt dessen Attribute in die entsprechende Felder.
        /// </summary>
        internal void SetItem(Point3D clPoint, vdHandle VdHandleFigure)
        {
            // A null point is ignored; otherwise the drawing point is shown read-only.
            if (clPoint == null) return;
            m_Point = clPoint;

            Point_selected(false);

            // Looks up the picked figure only to show its layer; if the lookup returns null, the
            // layer field stays empty.
            m_selFigure = (vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(VdHandleFigure, typeof(vdFigure));

            txt_Typ.Content = "Point";
            txt_Punktnummer.Content = string.Empty;
            txt_Beschreibung.Content = string.Empty;
            txt_Code.Content = string.Empty;
            txt_Layer.Content = m_selFigure != null ? m_selFigure.Layer.Name : string.Empty;
            txt_Anhang.Content = string.Empty;
            txt_X.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Point.X);
            txt_Y.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Point.Y);
            txt_Z.Content = string.Format(m_clParentPage.cultInfo, "{0:F2}", m_Point.Z);

            btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
        }

        /// <summary>
        /// Setzt die Private Variable m_Polyline und schreibt dessen Attribute in die entsprechende Felder.
        /// </summary>
        internal void SetItem(PolyLine3D clLine, vdHandle VdHandleFigure)
        {
            // A null line is ignored.
            if (clLine == null) return;
            // Lines on the layer "OBMENO-Maschine" are not shown; the call returns before any
            // field or selection changes.
            if ("OBMENO-Maschine" == ((vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(VdHandleFigure, typeof(vdFigure))).Layer.Name) return;

            // Clearing m_OBMENOLine sends SetCurrentPointOfLine and the plus/minus buttons to the
            // m_Polyline branch.
            m_OBMENOLine = null;
            m_Polyline = clLine;

            Line_selected(false);

            m_selFigure = (vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(VdHandleFigure, typeof(vdFigure));
            // Re-enables btn_New after Line_selected, even though the element itself cannot be
            // edited.
            btn_New.IsEnabled = true;
            txt_Typ.Content = "Linie";
            txt_Beschreibung.Content = string.Empty;
            txt_Code.Content = string.Empty;
            txt_Layer.Content = m_selFigure != null ? m_selFigure.Layer.Name : string.Empty;
            txt_Anhang.Content = string.Empty;
            // These fields are filled from vertex 1 here; SetCurrentPointOfLine below rewrites all
            // three from vertex m_Line_index.
            txt_X.Content = m_selFigure != null ? clLine[1].X.ToString("F2") : string.Empty;
            txt_Y.Content = m_selFigure != null ? clLine[1].Y.ToString("F2") : string.Empty;
            txt_Z.Content = m_selFigure != null ? clLine[1].Z.ToString("F2") : string.Empty;

            m_Line_index = 0;
            SetCurrentPointOfLine();
        }

        /// <summary>
        /// Setzt die Buttons Fläche, Linie schließen, Alle Punkte löschen und die Labels, Plus, Minus, Punktnummer auf Sichtbar.
        /// </summary>
        private void SetSpecialLineButtons(bool bOn, bool IsOBMENOLine)
        {
            // With bOn true, shows the vertex label and the all, minus and plus buttons for line
            // mode; with false, hides them for points and for the empty state.
            lbl_LinePointNr.Visibility = bOn ? Visibility.Visible : Visibility.Hidden;
            btn_alle.Visibility = bOn ? Visibility.Visible : Visibility.Hidden;
            btn_minus.Visibility = bOn ? Visibility.Visible : Visibility.Hidden;
            btn_plus.Visibility = bOn ? Visibility.Visible : Visibility.Hidden;

            // The && checks stop at bOn when it is false, so m_OBMENOLine is not read then; this
            // is why SetEmptySelectState and Point_selected may pass true with no line selected.
            if (IsOBMENOLine)
            {
                // The area and closed buttons and per-vertex deletion need more than two vertices.
                // With 3 vertices delete removes a point; with 2 it removes the whole line. An
                // area cannot be toggled closed.
                btn_Flaeche.Visibility = (bOn && m_OBMENOLine.Polyline.Count > 2) ? Visibility.Visible : Visibility.Hidden;
                btn_Geschlossen.Visibility = (bOn && m_OBMENOLine.Polyline.Count > 2 && !m_OBMENOLine.Attributes.IsArea) ? Visibility.Visible : Visibility.Hidden;
                btn_delete.Content = (bOn && m_OBMENOLine.Polyline.Count > 2) ? App.Translate("Glossar_PunktLöschen", "Punkt löschen") : App.Translate("Glossar_LinieLöschen", "Linienzug löschen");
            }
            else
            {
                // Plain drawing lines can only be browsed vertex by vertex, so the whole-line,
                // area and closed buttons stay hidden.
                btn_alle.Visibility = Visibility.Hidden;
                btn_Flaeche.Visibility = Visibility.Hidden;
                btn_Geschlossen.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Setzt alle Felder zurück, die Buttons ein- bzw. ausschalten und vorhandene Markerung zurücksetzen.
        /// </summary>
        private void SetEmptySelectState()
        {
            // Clears every field, resets the adopt mark and whole-line mode, and locks all
            // buttons. It then drops every selected object and the marker, and redraws so the
            // marker disappears.
            txt_X.Content = string.Empty;
            txt_Y.Content = string.Empty;
            txt_Z.Content = string.Empty;
            txt_Beschreibung.Content = string.Empty;
            txt_Code.Content = string.Empty;
            txt_Layer.Content = string.Empty;
            txt_Punktnummer.Content = string.Empty;
            txt_Typ.Content = string.Empty;
            txt_Anhang.Content = string.Empty;

            Txt_IsEnable(false);

            obmenoButtonExtension.SetIsSelect(btn_Adopt, false);
            obmenoButtonExtension.SetIsActive(btn_alle, false);

            btn_delete.IsEnabled = false;
            btn_Adopt.IsEnabled = false;
            btn_New.IsEnabled = false;

            // Hides the line controls; passing true is harmless because bOn false keeps
            // m_OBMENOLine from being read.
            SetSpecialLineButtons(false, true);

            // Shows the selection hint row again while nothing is selected.
            Grid_Auswahl.Height = new GridLength(60);

            m_OBMENOLine = null;
            m_OBMENOPoint = null;
            m_Point = null;
            m_Polyline = null;

            m_clCenter = null;
            m_clVdDocument.Redraw(true);
        }

        /// <summary>
        /// Enables or disables every text field at once, including type and point number, which
        /// OBMENOElement_selected leaves alone.
        /// </summary>
        private void Txt_IsEnable(bool IsEnable)
        {
            txt_X.IsEnabled = IsEnable;
            txt_Y.IsEnabled = IsEnable;
            txt_Z.IsEnabled = IsEnable;

            txt_Beschreibung.IsEnabled = IsEnable;
            txt_Code.IsEnabled = IsEnable;
            txt_Layer.IsEnabled = IsEnable;
            txt_Punktnummer.IsEnabled = IsEnable;
            txt_Typ.IsEnabled = IsEnable;
            txt_Anhang.IsEnabled = IsEnable;
        }

        #endregion

        #region Standard: Form hat keinen Fokus

        /// <summary>
        /// Runs the editor's pick loop on the calling thread until m_bCancel or the parent's
        /// m_bBacktoStart is set; Window_ContentRendered calls it as its last step.
        /// </summary>
        internal void Select_PointOrLine()
        {
            m_VdHandleFigure = null;
            m_oldVdHandleFigure = null;
            m_bCancel = false;
            // Sets the parent's m_bMouseEventOff for the editing session; Beenden sets it back to
            // false.
            m_clParentPage.m_bMouseEventOff = true;

            while (!m_bCancel && !m_clParentPage.m_bBacktoStart)
            {

                CL_obmenoPoint clOBMENOPoint = null;
                CL_obmenoLine clOBMENOLine = null;
                Point3D clPoint = null;
                PolyLine3D clPolyline = null;
                bool bIsOBMENO = false;
                bool bNoFigureSelected = false;

                //Der Kommand-Datensatz wird beendet, um das Selektieren
                //zu ermöglichen
                m_clParentPage.m_vdDokument.CommandAction.Cancel();
                // These flags are filled by the pick call through its out parameters.
                bool bIsPoint = false;
                bool bSelectError = false;
                // Keeps asking for a pick until a figure is accepted (bSelectError), nothing is
                // picked, or the session is cancelled.
                while (!(m_clParentPage.m_bBacktoStart || m_bCancel || bSelectError || bNoFigureSelected))
                {
                        m_bSelectModeOn = true;
                        // The previous handle is kept so its highlighting can be removed once a
                        // new figure is picked.
                        if (m_VdHandleFigure != null) m_oldVdHandleFigure = m_VdHandleFigure;
                        m_VdHandleFigure =
                            m_clPointsAndLines.Select_PointOrLine(m_clParentPage.m_vdDokument, "Punkt oder Linie wählen", m_clParentPage.m_clFixAndStakeOutPoints, out clOBMENOPoint, out clOBMENOLine, out bIsOBMENO, out bIsPoint, out clPoint, out clPolyline, out bNoFigureSelected);

                        // Figures on layers whose name starts with "OBMENO-Maschine" are
                        // unhighlighted and discarded, and the flags are reset so the inner loop
                        // asks again.
                        if (m_VdHandleFigure != null && ((vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(m_VdHandleFigure, typeof(vdFigure))).Layer.Name.StartsWith("OBMENO-Maschine"))
                        {
                                CL_gtcVDRAW.HighLightEntity(m_clParentPage.m_vdDokument, m_VdHandleFigure, false);
                                m_clParentPage.m_vdDokument.Redraw(true);

                                bNoFigureSelected = false;
                                bSelectError = false;
                                m_VdHandleFigure = null;
                        }
                        else
                        {
                                // Any other picked figure sets bSelectError, which is what ends
                                // the inner loop on a successful pick.
                                if (m_VdHandleFigure != null) bSelectError = true;
                                // Removes highlighting from the previously picked figure, but not
                                // once the session is being cancelled.
                                if (m_oldVdHandleFigure != null && !m_bCancel) CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_oldVdHandleFigure, false);
                        }
                    }

                // The form is emptied before the new pick is stored, so no values from the
                // previous element remain.
                SetEmptySelectState();

                // Routes the pick to the matching SetItem overload by the two flags returned from
                // the pick call.
                if (bIsOBMENO)
                {
                    if (bIsPoint) SetItem(clOBMENOPoint);
                    else SetItem(clOBMENOLine);
                }
                else
                {
                    if (bIsPoint) SetItem(clPoint, m_VdHandleFigure);
                    else SetItem(clPolyline, m_VdHandleFigure);
                }

                // Brings the editor back in front of the drawing after each pick, and clears the
                // select-mode flag for this pass.
                BringToFront();
                m_bSelectModeOn = false;
            }
        }

        #endregion

        #region Standard: Fenster Events

        /// <summary>
        /// Has no body.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) { }

        /// <summary>
        /// Bring this window to the front.
        /// </summary>
        private void BringToFront()
        {
            // Does nothing once Window_Closing has run, so a pick that finishes after closing
            // cannot reopen the window.
            if (m_bWindowClosed) return;

            if (!IsVisible) Show();

            Activate();
            // Topmost is set to false and then true again so the window is placed above the others
            // once more.
            Topmost = false;
            Topmost = true;

            this.Focus();
        }

        /// <summary>
        /// If the parent already holds a picked figure, that element is shown first; the pick loop
        /// then starts, and this handler does not return until the loop ends.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            BringIntoView();
            if (m_clParentPage.m_vdHndlPickedFigure != null)
            {
                vdHandle vdHndlFigure = m_clParentPage.m_vdHndlPickedFigure;
                // If both a point and a line are set on the parent, the line is written last, so
                // its values are the ones shown.
                if (m_clParentPage.bIsOBMENO)
                {
                    if (m_clParentPage.clOBMENOPoint != null) SetItem(m_clParentPage.clOBMENOPoint);
                    if (m_clParentPage.clOBMENOLine != null) SetItem(m_clParentPage.clOBMENOLine);
                }
                else
                {
                    if (m_clParentPage.clPoint != null) SetItem(m_clParentPage.clPoint, vdHndlFigure);
                    if (m_clParentPage.clPolyline != null) SetItem(m_clParentPage.clPolyline, vdHndlFigure);
                }
            }
            Select_PointOrLine();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A pick still waiting in the document is cancelled so the inner loop of
            // Select_PointOrLine can return.
            if (m_bSelectModeOn)
            {
                m_clParentPage.m_vdDokument.CommandAction.Cancel1();
            }
            // m_bCancel stops the pick loop, and m_bWindowClosed keeps BringToFront from reopening
            // the window.
            m_bWindowClosed = true;
            m_bCancel = true;

            // Removes highlighting from the selected OBMENO element and redraws the document.
            if (m_OBMENOPoint != null) CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_OBMENOPoint.Attributes.VdrawHandle, false);
            if (m_OBMENOLine != null) CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_OBMENOLine.Attributes.VdrawHandle, false);
            m_clVdDocument.Redraw(true);
        }

        private void btn_Beenden_Click(object sender, EventArgs e)
        {
            Beenden();
        }

        /// <summary>
        /// Ends the editor: re-enables the main menu, clears the editor button and the mouse flag,
        /// cancels a pending pick, removes highlighting, empties the form and closes the window.
        /// </summary>
        public void Beenden()
        {
            m_clParentPage.m_clMainMenu.ButtonIsEnable(true);
            obmenoButtonExtension.SetIsSelected(m_clParentPage.m_clMainMenu.btn_Editor, false);
            m_clParentPage.m_bMouseEventOff = false;
            // m_bCancel is set before the pending pick is cancelled, so the loop exits when the
            // pick call returns instead of asking again.
            m_bCancel = true;
            if (m_bSelectModeOn)
            {
                m_clParentPage.m_vdDokument.CommandAction.Cancel1();
            }
            // The body sets both handles to null, so it runs at most once; it removes highlighting
            // from the current and the previous figure.
            while (m_VdHandleFigure != null || m_oldVdHandleFigure != null)
            {
                CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_oldVdHandleFigure, false);
                CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_VdHandleFigure, false);
                m_VdHandleFigure = null;
                m_oldVdHandleFigure = null;
                System.Threading.Thread.Sleep(5);
            }

            // The form is cleared before Close, and Close then runs Window_Closing.
            SetEmptySelectState();
            Close();
        }

        /// <summary>
        /// Has no body; btn_delete_Click calls it after a point or a whole line has been deleted.
        /// </summary>
        private void btn_New_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Daten abgleichen (DXF, BDE)

        /// <summary>
        /// Parses the coordinate fields with the parent's NumForm and cultInfo. In whole-line mode
        /// only Z is parsed, so X and Y keep the defaults of the new Point3D. It returns false
        /// after showing a message.
        /// </summary>
        private bool GetCurrentCoordinates(out Point3D clNewPoint, out bool bOnlyZ)
        {
            clNewPoint = new Point3D();
            bOnlyZ = obmenoButtonExtension.GetIsActive(btn_alle);
            bool bError = false;
            string strError = string.Empty;
            double d;

            // Parsing stops at the first field that fails, and only that axis is reported; for
            // example, "abc" in X gives "X-Wert kann nicht konvertiert werden!".
            if (!bOnlyZ)
            {
                if (double.TryParse(txt_X.Content.ToString().Trim(), m_clParentPage.NumForm, m_clParentPage.cultInfo, out d)) clNewPoint.X = d;
                else
                {
                    bError = true;
                    strError = "X-Wert";
                }
                if (!bError)
                {
                    if (double.TryParse(txt_Y.Content.ToString().Trim(), m_clParentPage.NumForm, m_clParentPage.cultInfo, out d)) clNewPoint.Y = d;
                    else
                    {
                        bError = true;
                        strError = "Y-Wert";
                    }
                }
            }
            // Z is always required. In whole-line mode the Z field starts empty, so the user must
            // enter a value before adopting, or the Z-Wert message appears.
            if (!bError)
            {
                if (double.TryParse(txt_Z.Content.ToString().Trim(), m_clParentPage.NumForm, m_clParentPage.cultInfo, out d)) clNewPoint.Z = d;
                else
                {
                    bError = true;
                    strError = "Z-Wert";
                }
            }
            if (bError)
            {
                strError += " kann nicht konvertiert werden!";
                using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Information, ButLayout.Ok, strError, new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    msgBox.ShowDialog();
                }
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Writes the edited point back. Trimmed field texts are compared with the stored
        /// attributes and the coordinates are compared through IDENT_3D; the point is saved only if
        /// something differs.
        /// </summary>
        private void UpdatePoint()
        {
            bool bAnyChanges = false;
            bool bPointNoChanged = false;

            string strPointNo = txt_Punktnummer.Content.ToString().Trim();
            string strDescription = txt_Beschreibung.Content.ToString().Trim();
            string strCode = txt_Code.Content.ToString().Trim();
            string strLayername = txt_Layer.Content.ToString().Trim();
            string strAttachment = txt_Anhang.Content.ToString().Trim();

            // A changed point number is tracked on its own, because the point manager's number
            // register must be updated as well.
            if (strPointNo.CompareTo(m_OBMENOPoint.Attributes.PointNo) != 0)
            {
                bAnyChanges = true;
                bPointNoChanged = true;
            }
            bAnyChanges |= strCode.CompareTo(m_OBMENOPoint.Attributes.Code) != 0;
            bAnyChanges |= strDescription.CompareTo(m_OBMENOPoint.Attributes.Description) != 0;
            bAnyChanges |= strLayername.CompareTo(m_OBMENOPoint.Attributes.Layername) != 0;
            bAnyChanges |= strAttachment.CompareTo(m_OBMENOPoint.Attributes.Attachment) != 0;

            Point3D newPoint;
            bool bOnlyZ;
            // If a coordinate cannot be parsed, the whole update is dropped, including any
            // attribute changes.
            if (!GetCurrentCoordinates(out newPoint, out bOnlyZ)) return;

            if (!newPoint.IDENT_3D(m_OBMENOPoint.obmenoPoint))
            {
                bAnyChanges = true;
                // New coordinates are applied to the point and the document at once, before the
                // attributes are written.
                m_OBMENOPoint.Update(newPoint, m_clParentPage.m_vdDokument);
            }

            if (bAnyChanges)
            {
                if (bPointNoChanged)
                {
                    // The old number is removed before UpdatePointNo, because RemovePointNo is
                    // given the number still held in the attributes.
                    m_obmenoPointManager.RemovePointNo(m_OBMENOPoint.Attributes.PointNo);
                    m_obmenoPointManager.AddPointNo(strPointNo);
                    m_OBMENOPoint.Attributes.UpdatePointNo(strPointNo);
                }

                m_OBMENOPoint.Attributes.Update(strCode, strDescription, strLayername);
                m_OBMENOPoint.Attributes.UpdateAttachment(strAttachment);

                if (m_OBMENOPoint != null)
                {
                    // DGMs built from this point are recalculated so they follow the edited point.
                    if (m_OBMENOPoint.KeysOfDedicatedDgms.Count > 0)
                        m_clPointsAndLines.UpdateDGMs(m_clVdDocument, m_clParentPage.m_clDgmApp, m_OBMENOPoint.KeysOfDedicatedDgms, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path, CL_OBMENO_Pilot_Global.m_clPointSymbols);
                }

                // The symbol's relative path is looked up from the point's symbol and passed on to
                // UpdateAndSave.
                string strLayerPathRel = CL_OBMENO_Pilot_Global.m_clPointSymbols.GetItem_Symbol(m_OBMENOPoint.Attributes.Symbol).PathRelative_Symbol;

                m_clPointsAndLines.UpdateAndSave(m_OBMENOPoint, m_clVdDocument, strLayerPathRel, "OBMENO-Geo", "PointsAndLines"); //APPLICATION
            }
        }

        /// <summary>
        /// Writes the edited line back. It does nothing unless btn_Adopt was marked by one of the
        /// edit handlers.
        /// </summary>
        private void UpdateLine()
        {
            if (!obmenoButtonExtension.GetIsSelect(btn_Adopt)) return;

            bool bAnyChanges = false;

            string strLineDescription = txt_Beschreibung.Content.ToString();
            string strLineCode = txt_Code.Content.ToString().Trim();
            string strLineLayername = txt_Layer.Content.ToString().Trim();
            string strLineAttachment = txt_Anhang.Content.ToString().Trim();

            bAnyChanges |= strLineCode.CompareTo(m_OBMENOLine.Attributes.Code) != 0;
            bAnyChanges |= strLineDescription.CompareTo(m_OBMENOLine.Attributes.Description) != 0;
            bAnyChanges |= strLineLayername.CompareTo(m_OBMENOLine.Attributes.Layername) != 0;
            bAnyChanges |= strLineAttachment.CompareTo(m_OBMENOLine.Attributes.Attachment) != 0;

            Point3D newPoint;
            bool bOnlyZ;
            // A coordinate parse failure aborts the update before any attribute is written.
            if (!GetCurrentCoordinates(out newPoint, out bOnlyZ)) return;

            if (bAnyChanges)
            {
                m_OBMENOLine.Attributes.Update(strLineCode, strLineDescription, strLineLayername);
                m_OBMENOLine.Attributes.UpdateAttachment(strLineAttachment);
            }

            // In whole-line mode the entered Z is applied to the whole line through
            // Update_Z_Value; otherwise only the current vertex is replaced, and only if it
            // differs from the entered point.
            if (bOnlyZ)
                m_OBMENOLine.Update_Z_Value(newPoint.Z);
            else if (!newPoint.IDENT_3D(m_OBMENOLine.Polyline[m_Line_index]))
            {
                bAnyChanges = true;
                m_OBMENOLine.UpdatePoint(newPoint, m_Line_index);
            }

            // The line symbol is looked up by code, width, symbol, layer and colour after the
            // attributes are updated, so the saved drawing uses the new values.
            CL_obmenoLineSymbol LineSymbol = CL_OBMENO_Pilot_Global.m_clLineSymbols.GetItem_Symbol(m_OBMENOLine.Attributes.Code, m_OBMENOLine.Attributes.Width, m_OBMENOLine.Attributes.Symbol, m_OBMENOLine.Attributes.Layername, m_OBMENOLine.Attributes.gtcColor.Argb);

            m_OBMENOLine.UpdateLineDescription(m_clVdDocument);

            // DGMs built from this line are recalculated before the line is saved.
            if (m_OBMENOLine.KeysOfDedicatedDgms.Count > 0) m_clPointsAndLines.UpdateDGMs(m_clVdDocument, m_clParentPage.m_clDgmApp, m_OBMENOLine.KeysOfDedicatedDgms, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path, CL_OBMENO_Pilot_Global.m_clPointSymbols);

            m_clPointsAndLines.UpdateAndSave(m_OBMENOLine, m_clVdDocument, LineSymbol, "OBMENO-Geo", "PointsAndLines"); //APPLICATION

            // Shows the description as stored after the update.
            txt_Beschreibung.Content = m_OBMENOLine.Attributes.Description;
        }

        /// <summary>
        /// Passes each queued attachment path to CurrentToDeleted, then empties the list so no path
        /// is handled twice.
        /// </summary>
        private void AnhangToDeleted()
        {
            foreach (var item in LiToDel)
            {
                BrilaZa_Tools.Dateihandling.CurrentToDeleted(item);
            }
            LiToDel.Clear();
        }

        #endregion

        #region Buttons im Rahmen 'Daten aktualisieren'

        /// <summary>
        /// A selected point takes precedence over a selected line; for plain drawing elements
        /// nothing is updated, and only the queued attachments and the adopt mark are handled.
        /// </summary>
        private void btn_Adopt_Click(object sender, RoutedEventArgs e)
        {
            if (m_OBMENOPoint != null) UpdatePoint();
            else if (m_OBMENOLine != null) UpdateLine();
            if (LiToDel.Count > 0)
                AnhangToDeleted(); //löscht datein vom anhang wenn im editor nicht ein neuer entstanden ist sondern gezielt der anhang entfernt wurde
            // Clears the adopt mark, which UpdateLine checks before doing anything.
            obmenoButtonExtension.SetIsSelect(btn_Adopt, false);
        }

        #endregion

        #region Buttons im Rahmen 'Punkt/Linie selektiert'

        /// <summary>
        /// The current caption of btn_delete decides what is deleted: the whole line or the single
        /// current vertex or point. SetSpecialLineButtons, the navigation buttons and
        /// btn_alle_Click set that caption.
        /// </summary>
        private void btn_delete_Click(object sender, RoutedEventArgs e)
        {
            string strText = string.Empty;
            if (btn_delete.Content.ToString() == App.Translate("Glossar_LinieLöschen", "Linienzug löschen"))
                strText = App.Translate("QU_LinieLöschenLang", "Soll der ausgewählte Liniezug gelöscht werden?");
            else
                strText = App.Translate("QU_PunktLöschenLang", "Soll der ausgewählte Punkt gelöscht werden?");
            using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Information, ButLayout.OkAbort, strText, new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                // Choosing Cancel in the confirmation leaves everything unchanged.
                msgBox.ShowDialog();
                if (msgBox.DialogResult == System.Windows.Forms.DialogResult.Cancel) return;
            }

            bool bDeleted = false;
            if (m_OBMENOPoint != null)
            {
                // The point number is released in the manager before the point is removed and
                // saved.
                m_obmenoPointManager.RemovePointNo(m_OBMENOPoint);
                m_clPointsAndLines.RemoveAndSave(m_OBMENOPoint, m_clVdDocument);

                if (m_OBMENOPoint.KeysOfDedicatedDgms.Count > 0)
                    m_clPointsAndLines.UpdateDGMs(m_clVdDocument, m_clParentPage.m_clDgmApp, m_OBMENOPoint.KeysOfDedicatedDgms, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path, CL_OBMENO_Pilot_Global.m_clPointSymbols);

                // If the deleted point is the figure the parent has picked, the parent's selection
                // is cleared.
                if (m_clParentPage.m_vdHndlPickedFigure != null && m_clParentPage.bIsOBMENO)
                {
                    if (m_OBMENOPoint.Attributes.VdrawHandle == m_clParentPage.m_vdHndlPickedFigure) //hier schauen, ob ein stakeout-Figur gelöscht wird'
                        m_clParentPage.Command_DeSelectFigure();
                }
                bDeleted = true;
            }
            else if (m_OBMENOLine != null)
            {
                // Removing the marker position prevents it from being drawn at a vertex that no
                // longer exists.
                m_clCenter = null;
                if (btn_delete.Content.ToString() == App.Translate("Glossar_LinieLöschen", "Linienzug löschen"))
                {
                    m_obmenoLineManager.RemovePointNo(m_OBMENOLine);
                    m_clPointsAndLines.RemoveAndSave(m_OBMENOLine, m_clVdDocument);
                    bDeleted = true;

                    // RemoveHighlighting
                    CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_VdHandleFigure, false);
                    CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_oldVdHandleFigure, false);

                    if (m_clParentPage.m_vdHndlPickedFigure != null && m_clParentPage.bIsOBMENO)
                    {
                        if (m_OBMENOLine.Attributes.VdrawHandle == m_clParentPage.m_vdHndlPickedFigure) //hier schauen, ob ein stakeout-Figur gelöscht wird'
                            m_clParentPage.Command_DeSelectFigure();
                    }
                }
                else
                {
                    // Removes only the current vertex and saves the line with the symbol found by
                    // its code.
                    m_OBMENOLine.RemovePoint(m_Line_index, m_clVdDocument);

                    CL_obmenoLineSymbol LineSymbol = CL_OBMENO_Pilot_Global.m_clLineSymbols.GetItem(m_OBMENOLine.Attributes.Code);

                    m_clPointsAndLines.UpdateAndSave(m_OBMENOLine, m_clVdDocument, LineSymbol, "OBMENO-Geo", "PointsAndLines"); //APPLICATION

                    // Keeps the index in range after the last vertex was removed: with 4 vertices
                    // and index 3, the count drops to 3 and the index becomes 2.
                    if (m_Line_index >= m_OBMENOLine.Polyline.Count) m_Line_index--;

                    SetCurrentPointOfLine();
                    // At two or fewer vertices, vertex deletion is no longer offered; area and
                    // closed are disabled and the next delete removes the whole line.
                    if (m_OBMENOLine.Polyline.Count <= 2)
                    {
                        btn_Flaeche.IsEnabled = false;
                        btn_Geschlossen.IsEnabled = false;
                        btn_delete.Content = App.Translate("Glossar_LinieLöschen", "Linienzug löschen");
                    }
                    txt_Beschreibung.Content = m_OBMENOLine.Attributes.Description;

                    // RemoveHighlighting
                    CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_VdHandleFigure, false);
                    CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_oldVdHandleFigure, false);
                    // If the parent has any selected figure, its offset polyline and picked handle
                    // are switched to the edited line.
                    if (m_clParentPage.m_eSelectedFigure != BrilaZa_Arbeiten.eFigureType.None)
                    {
                        m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_clPoly = m_OBMENOLine.Polyline;

                        m_clParentPage.m_vdHndlPickedFigure = m_OBMENOLine.Attributes.VdrawHandle;
                        m_clParentPage.m_clRover.Set_Selected_Figure(m_OBMENOLine.Attributes.VdrawHandle);
                    }

                    // The edited line becomes the current highlighted figure again.
                    m_VdHandleFigure = m_OBMENOLine.Attributes.VdrawHandle;
                    CL_gtcVDRAW.HighLightEntity(m_clVdDocument, m_VdHandleFigure, true);
                }
                // For both kinds of line deletion, dependent DGMs are recalculated and the data is
                // saved again.
                if (m_OBMENOLine.KeysOfDedicatedDgms.Count > 0)
                {
                    m_clPointsAndLines.UpdateDGMs(m_clVdDocument, m_clParentPage.m_clDgmApp, m_OBMENOLine.KeysOfDedicatedDgms, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path, CL_OBMENO_Pilot_Global.m_clPointSymbols);
                    m_clPointsAndLines.Save();
                }
            }

            // Only a deleted point or a deleted whole line ends the selection; removing a vertex
            // keeps the line selected.
            if (bDeleted)
            {
                m_OBMENOPoint = null;
                m_OBMENOLine = null;
                SetEmptySelectState();
                btn_New_Click(this, e);
            }
        }

        /// <summary>
        /// Toggles the line between area and plain line, saves, and then runs SetItem again, which
        /// resets the current vertex to the first one and refreshes all fields.
        /// </summary>
        private void btn_Flaeche_Click(object sender, RoutedEventArgs e)
        {
            if (!m_OBMENOLine.Attributes.IsArea)
            {
                m_OBMENOLine.ChangeToArea(m_clVdDocument);
                m_clPointsAndLines.Save();
            }
            else
            {
                m_OBMENOLine.TurnOffArea(m_clVdDocument);
                m_clPointsAndLines.Save();
            }
            // Areas cannot be toggled closed, so the closed button is hidden while the line is an
            // area.
            btn_Geschlossen.Visibility = (m_OBMENOLine.Attributes.IsArea) ? Visibility.Hidden : Visibility.Visible;
            txt_Beschreibung.Content = m_OBMENOLine.Attributes.Description;
            obmenoButtonExtension.SetIsSelected(btn_Flaeche, m_OBMENOLine.Attributes.IsArea);
            obmenoButtonExtension.SetIsSelected(btn_Geschlossen, m_OBMENOLine.Attributes.Closed);
            SetItem(m_OBMENOLine);
        }

        /// <summary>
        /// Toggles whether the line is closed through LineClose, saves, and updates the description
        /// and the toggle state.
        /// </summary>
        private void btn_Geschlossen_Click(object sender, RoutedEventArgs e)
        {
            if (!m_OBMENOLine.Attributes.Closed)
            {
                m_OBMENOLine.LineClose(m_clVdDocument, true);
                m_clPointsAndLines.Save();
            }
            else
            {
                m_OBMENOLine.LineClose(m_clVdDocument, false);
                m_clPointsAndLines.Save();
            }
            txt_Beschreibung.Content = m_OBMENOLine.Attributes.Description;
            obmenoButtonExtension.SetIsSelected(btn_Geschlossen, m_OBMENOLine.Attributes.Closed);
        }

        /// <summary>
        /// Moves to the next vertex and wraps past the end: with 5 vertices, index 4 becomes 0.
        /// </summary>
        private void btn_plus_Click(object sender, RoutedEventArgs e)
        {
            if (m_OBMENOLine != null)
            {
                // Vertex deletion is offered only for lines with more than two vertices; X and Y
                // are enabled again after whole-line mode disabled them.
                if (m_OBMENOLine.Polyline.Count > 2) btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
                m_Line_index++;
                if (m_Line_index >= m_OBMENOLine.Polyline.Count) m_Line_index = 0;
                txt_X.IsEnabled = true;
                txt_Y.IsEnabled = true;
            }
            else
            {
                // For a plain drawing polyline only the index and the caption change; its fields
                // stay locked.
                btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
                m_Line_index++;
                if (m_Line_index >= m_Polyline.Count) m_Line_index = 0;
            }
            // Leaves whole-line mode before showing the vertex.
            obmenoButtonExtension.SetIsActive(btn_alle, false);
            SetCurrentPointOfLine();
        }

        /// <summary>
        /// Moves to the previous vertex and wraps below the start: index 0 becomes Count - 1.
        /// </summary>
        private void btn_minus_Click(object sender, RoutedEventArgs e)
        {
            if (m_OBMENOLine != null)
            {
                if (m_OBMENOLine.Polyline.Count > 2) btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
                m_Line_index--;
                if (m_Line_index < 0) m_Line_index = m_OBMENOLine.Polyline.Count - 1;
                txt_X.IsEnabled = true;
                txt_Y.IsEnabled = true;
            }
            else
            {
                btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
                m_Line_index--;
                if (m_Line_index < 0) m_Line_index = m_Polyline.Count - 1;
            }
            obmenoButtonExtension.SetIsActive(btn_alle, false);
            SetCurrentPointOfLine();
        }

        /// <summary>
        /// Toggles whole-line mode. Turning it on clears the coordinates, disables X and Y so only
        /// Z can be entered, makes delete remove the whole line, and removes the marker.
        /// </summary>
        private void btn_alle_Click(object sender, RoutedEventArgs e)
        {
            if (!obmenoButtonExtension.GetIsActive(btn_alle))
            {
                lbl_LinePointNr.Content = string.Empty;
                txt_X.Content = string.Empty;
                txt_Y.Content = string.Empty;
                txt_Z.Content = string.Empty;
                txt_X.IsEnabled = false;
                txt_Y.IsEnabled = false;
                btn_delete.Content = App.Translate("Glossar_LinieLöschen", "Linienzug löschen");
                m_clCenter = null;
                obmenoButtonExtension.SetIsActive(btn_alle, true);
                m_clVdDocument.Redraw(true);
            }
            else
            {
                btn_delete.Content = App.Translate("Glossar_PunktLöschen", "Punkt löschen");
                // Turning it off clamps the index into range before showing the vertex. This
                // branch uses m_OBMENOLine, since the button is hidden for plain drawing lines.
                if (m_Line_index < 0) m_Line_index = m_OBMENOLine.Polyline.Count - 1;
                if (m_Line_index >= m_OBMENOLine.Polyline.Count) m_Line_index = 0;
                txt_X.IsEnabled = true;
                txt_Y.IsEnabled = true;
                obmenoButtonExtension.SetIsActive(btn_alle, false);
                SetCurrentPointOfLine();
            }
        }

        #endregion

        #region Texteingabe-Controls

        /// <summary>
        /// The on-screen keyboard edits a WinForms TextBox copy; the form field changes only on OK.
        /// </summary>
        private void txt_Punktnummer_Click(object sender, RoutedEventArgs e)
        {
            TextBox clTextBox = new TextBox();
            clTextBox.Text = txt_Punktnummer.Content.ToString();
            using (OBMENOTastatur.TastaturAlpha clTastatur = new OBMENOTastatur.TastaturAlpha(clTextBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clTastatur.ShowDialog();
                if (clTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The entered number is accepted if it equals the point's current number or is
                    // not yet in the point manager; otherwise a warning is shown and the field
                    // keeps its value.
                    if (clTextBox.Text.Trim() == m_OBMENOPoint.Attributes.PointNo || !m_obmenoPointManager.Contains(clTextBox.Text.Trim()))
                    {
                        // The adopt mark is set only when the untrimmed entry differs from the
                        // shown number.
                        if (clTextBox.Text != txt_Punktnummer.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
                        txt_Punktnummer.Content = clTextBox.Text.Trim();
                    }
                    else
                    {
                        using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Information, ButLayout.Ok, App.Translate("WARN_PunktnummerExistiertSchon", "Punktnummer existiert bereits!"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                        {
                            msgBox.ShowDialog();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user edit the description without its last two space-separated words, which are
        /// kept as a suffix and appended again afterwards.
        /// </summary>
        private void txt_Beschreibung_Click(object sender, RoutedEventArgs e)
        {
            string text = txt_Beschreibung.Content.ToString();
            string Text = string.Empty;
            string Text2 = string.Empty;
            // Example: "Mauer Nord 12.5 m" gives the editable part "Mauer Nord" and the suffix "
            // 12.5 m"; with a single space, "Mauer Nord" gives "Mauer" and " Nord". Text without
            // spaces, or "aus OBMENO-Navi aufgenommen", is edited as a whole.
            int pos = text.LastIndexOf(" ");
            if (pos >= 0 && text != "aus OBMENO-Navi aufgenommen")
            {
                Text = text.Substring(0, pos);
                int posLeer = Text.LastIndexOf(" ");
                if (posLeer >= 0)
                    Text = Text.Substring(0, posLeer);

                Text2 = text.Substring(Text.Length);
            }
            else
            {
                Text = text;
            }

            TextBox clTextBox = new TextBox();
            clTextBox.Text = Text;
            using (OBMENOTastatur.TastaturAlpha clTastatur = new OBMENOTastatur.TastaturAlpha(clTextBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                clTastatur.ShowDialog();
                if (clTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (clTextBox.Text != txt_Beschreibung.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);

                    // The edited part is joined with the suffix that was split off before.
                    txt_Beschreibung.Content = clTextBox.Text + Text2;
                }
            }
        }

        /// <summary>
        /// When the parent's Command_Layer reports true, the parent's m_currentLayer is shown and
        /// the adopt mark is set.
        /// </summary>
        private void txt_Layer_Click(object sender, RoutedEventArgs e)
        {
            if (m_clParentPage.Command_Layer(true))
            {
                txt_Layer.Content = m_clParentPage.m_currentLayer;
                obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
            }
        }

        /// <summary>
        /// The code dialog is opened with true for a point and false for a line.
        /// </summary>
        private void txt_Code_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Dialog_Code clDlg = null;
            if (m_OBMENOPoint != null)
                clDlg = new BrilaZa_Dialog_Code(m_clParentPage, true);
            else
                clDlg = new BrilaZa_Dialog_Code(m_clParentPage, false);

            // ShowDialog returns a nullable bool; only an explicit true applies the chosen code.
            if (clDlg.ShowDialog().Value)
            {
                if (clDlg.m_csSelectedCode != txt_Code.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);

                txt_Code.Content = clDlg.m_csSelectedCode;
            }
        }

        /// <summary>
        /// Commas are turned into dots before editing, so "535,63" is offered as "535.63"; the
        /// keyboard's result is written back unchanged.
        /// </summary>
        private void txt_X_Click(object sender, RoutedEventArgs e)
        {
            TextBox clTextBox = new TextBox();
            clTextBox.Text = txt_X.Content.ToString().Replace(",", ".");
            using (OBMENOTastatur.TastaturNum clTastatur = new OBMENOTastatur.TastaturNum(clTextBox))
            {
                clTastatur.ShowDialog();
                if (clTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    clTextBox.Text = clTextBox.Text;
                    // The adopt mark is set only when the entered text differs from the shown
                    // text; Y and Z below follow the same steps.
                    if (clTextBox.Text != txt_X.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
                    txt_X.Content = clTextBox.Text;
                }
            }
        }

        private void txt_Y_Click(object sender, RoutedEventArgs e)
        {
            TextBox clTextBox = new TextBox();
            clTextBox.Text = txt_Y.Content.ToString().Replace(",", ".");
            using (OBMENOTastatur.TastaturNum clTastatur = new OBMENOTastatur.TastaturNum(clTextBox))
            {
                clTastatur.ShowDialog();
                if (clTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    clTextBox.Text = clTextBox.Text;
                    if (clTextBox.Text != txt_Y.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
                    txt_Y.Content = clTextBox.Text;
                }
            }
        }

        private void txt_Z_Click(object sender, RoutedEventArgs e)
        {
            TextBox clTextBox = new TextBox();
            clTextBox.Text = txt_Z.Content.ToString().Replace(",", ".");
            using (OBMENOTastatur.TastaturNum clTastatur = new OBMENOTastatur.TastaturNum(clTextBox))
            {
                clTastatur.ShowDialog();
                if (clTastatur.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    clTextBox.Text = clTextBox.Text;
                    if (clTextBox.Text != txt_Z.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
                    txt_Z.Content = clTextBox.Text;
                }
            }
        }

        /// <summary>
        /// The editor is hidden while the attachment dialog is open and shown again afterwards.
        /// </summary>
        private void txt_Anhang_Click(object sender, RoutedEventArgs e)
        {
            BrilaZa_Dialog_Anlage clBrilaZa_Dialog_Anlage = new BrilaZa_Dialog_Anlage(m_clParentPage, txt_Anhang.Content.ToString());

            this.Visibility = Visibility.Hidden;
            clBrilaZa_Dialog_Anlage.Topmost = true;

            clBrilaZa_Dialog_Anlage.ShowDialog();
            clBrilaZa_Dialog_Anlage.BringIntoView();
            this.Visibility = Visibility.Visible;

            // A null m_FilePath means no choice was made, and the field stays unchanged.
            if (clBrilaZa_Dialog_Anlage.m_FilePath != null)
            {
                // Attachments are shown relative to Medien_Path: Medien_Path + "\foto1.jpg" is
                // shown as "foto1.jpg".
                if (clBrilaZa_Dialog_Anlage.m_FilePath.Replace(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path + "\\", string.Empty) != txt_Anhang.Content.ToString()) obmenoButtonExtension.SetIsSelect(btn_Adopt, true);
                txt_Anhang.Content = clBrilaZa_Dialog_Anlage.m_FilePath.Replace(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path + "\\", string.Empty);

                // An empty result means the attachment was removed; its file path is queued so
                // AnhangToDeleted handles it when the change is adopted.
                if (string.IsNullOrEmpty(txt_Anhang.Content.ToString()))
                {
                    LiToDel.Add(clBrilaZa_Dialog_Anlage.m_csFilePathToMove);
                }
            }
        }

        #endregion

        #region Sonstiges

        /// <summary>
        /// Clicking the logo ends the editor the same way as the quit button.
        /// </summary>
        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btn_Beenden_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// The window can be dragged by its header.
        /// </summary>
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// übersetzung
        /// </summary>
        private void Translate()
        {
            // Each control's XAML text is passed as the fallback, so a missing translation keeps
            // the original caption; labels get a trailing colon.
            lbl_Kopf.Content = App.Translate("BrilaZa_Label_Bearbeiten", lbl_Kopf.Content.ToString());
            lbl_Auswählen.Text = App.Translate("Glossar_ElementAuswählen", lbl_Auswählen.Text) + ":";
            lbl_Typ.Text = App.Translate("Glossar_Typ", lbl_Typ.Text);
            lbl_Punktnummer.Text = App.Translate("Glossar_Punktnummer", lbl_Punktnummer.Text) + ":";
            lbl_Beschreibung.Text = App.Translate("Glossar_Beschreibung", lbl_Beschreibung.Text) + ":";
            lbl_Code.Text = App.Translate("Glossar_Code", lbl_Code.Text) + ":";
            lbl_Layer.Text = App.Translate("Glossar_Layer", lbl_Layer.Text) + ":";
            lbl_Anhang.Text = App.Translate("Glossar_Anhang", lbl_Anhang.Text) + ":";

            btn_alle.Content = App.Translate("Glossar_Alle", btn_alle.Content.ToString());
            // btn_Geschlossen takes btn_Schließen's content as its fallback caption.
            btn_Geschlossen.Content = App.Translate("Glossar_LinieSchliessen", btn_Schließen.Content.ToString());
            btn_Flaeche.Content = App.Translate("Glossar_Flaeche", btn_Flaeche.Content.ToString());
            btn_Adopt.Content = App.Translate("FRM_SensorConfig_BUT_AcceptMessung", btn_Adopt.Content.ToString());
        }

        #endregion
    }
}
