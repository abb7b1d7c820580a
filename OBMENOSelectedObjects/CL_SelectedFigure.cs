/*
 * Keeps the current selection in a drawing document and routes geometry queries to a line helper
 * or a point helper. Set_SelectedFigure first removes the marker entities of the previous
 * selection and stores the new original handle. It then hands the entity to CL_SelectedFigure_Line
 * when it is a 3D line object, and to CL_SelectedFigure_Point otherwise. That helper draws a
 * marker copy and, when the offset parameter has a nonzero distance, an offset copy, and writes
 * both handles back here. SelectedFigure records the active helper; the distance, reference-point
 * and height queries switch on it and yield NaN values for None. VD_Document must be set before
 * any drawing call.
 */
using System.Drawing;
using gtc.VDRAW;
using gtc.GEO;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdPrimaries;

namespace obmeno.SelectedObjects
{
	public class CL_SelectedFigure
	{
		/// <summary>
		/// Selects which helper answers the queries; Clear_SelectedFigure resets it to None and the
		/// helpers set it to Line or Point.
		/// </summary>
		private eSelectedFigure m_eType = eSelectedFigure.None;

		private MiviTro.Professional.vdObjects.vdDocument m_vdDocument;
		/// <summary>
		/// The layer names are static, so every instance shares them, and their private setters
		/// mean only this class can change them.
		/// </summary>
		private static string m_csLayerOfSelectedFigure = "OBMENO_Pilot_4";
		private static string m_csLayerOfSelectedFigureWithOffset = "OBMENO_Pilot_4Offset";
		private static string m_csLayerOfRubberband = "OBMENO_Pilot_RubberBand";
		private static string m_csLayerOfOrientationLine_LW = "OBMENO_Pilot_OrientationLine_LW";
		private static string m_csLayerOfOrientationLine_CW = "OBMENO_Pilot_OrientationLine_CW";

		/// <summary>
		/// The original belongs to the drawing and is only forgotten on clear, while the selected
		/// and offset handles point to temporary copies that are deleted.
		/// </summary>
		private MiviTro.Professional.vdObjects.vdHandle m_vdHndlOrginalFigure = null;
		private MiviTro.Professional.vdObjects.vdHandle m_vdHndlSelectedFigure = null;
		private MiviTro.Professional.vdObjects.vdHandle m_vdHndlOffsetFigure = null;
		/// <summary>
		/// The rubber band is not touched by Clear_SelectedFigure; only DeleteRubberband removes
		/// it.
		/// </summary>
		private MiviTro.Professional.vdObjects.vdHandle m_vdHndlRubberband = null;

		private CL_PolyOffsetParameter m_clOffsetParameter = new CL_PolyOffsetParameter();

		/// <summary>
		/// Both helpers are created on first use in Set_SelectedFigure and then reused for later
		/// selections.
		/// </summary>
		private CL_SelectedFigure_Point m_clSelectedFigure_Point;
		private CL_SelectedFigure_Line m_clSelectedFigure_Line;
		private CL_SelectedFigure_Parameter m_clSelectedFigure_Parameter = new CL_SelectedFigure_Parameter();

		public CL_SelectedFigure()
		{
			this.SelectedFigure = eSelectedFigure.None;
		}

		public eSelectedFigure SelectedFigure
		{
			get
			{
				return m_eType;
			}
			set
			{
				m_eType = value;
			}
		}

		public MiviTro.Professional.vdObjects.vdDocument VD_Document
		{
			get
			{
				return m_vdDocument;
			}
			set
			{
				m_vdDocument = value;
			}
		}

		public vdHandle vdHndlOrginalFigure
		{
			get
			{
				return m_vdHndlOrginalFigure;
			}
			set
			{
				m_vdHndlOrginalFigure = value;
			}
		}
		public vdHandle vdHndlSelectedFigure
		{
			get
			{
				return m_vdHndlSelectedFigure;
			}
			set
			{
				m_vdHndlSelectedFigure = value;
			}
		}
		public vdHandle vdHndlOffsetFigure
		{
			get
			{
				return m_vdHndlOffsetFigure;
			}
			set
			{
				m_vdHndlOffsetFigure = value;
			}
		}

		public CL_PolyOffsetParameter OffsetParameter
		{
			get
			{
				return m_clOffsetParameter;
			}
			set
			{
				m_clOffsetParameter = value;
			}
		}

		public static string csLayerOfSelectedFigure
		{
			get
			{
				return m_csLayerOfSelectedFigure;
			}
			private set
			{
				m_csLayerOfSelectedFigure = value;
			}
		}
		public static string csLayerOfSelectedFigureWithOffset
		{
			get
			{
				return m_csLayerOfSelectedFigureWithOffset;
			}
			private set
			{
				m_csLayerOfSelectedFigureWithOffset = value;
			}
		}
		public static string csLayerOfRubberband
		{
			get
			{
				return m_csLayerOfRubberband;
			}
			private set
			{
				m_csLayerOfRubberband = value;
			}
		}
		public static string csLayerOfOrientationLine_LW
		{
			get
			{
				return m_csLayerOfOrientationLine_LW;
			}
			private set
			{
				m_csLayerOfOrientationLine_LW = value;
			}
		}
		public static string csLayerOfOrientationLine_CW
		{
			get
			{
				return m_csLayerOfOrientationLine_CW;
			}
			private set
			{
				m_csLayerOfOrientationLine_CW = value;
			}
		}

		public CL_SelectedFigure_Point SelectedFigure_Point
		{
			get
			{
				return m_clSelectedFigure_Point;
			}
			set
			{
				m_clSelectedFigure_Point = value;
			}
		}
		public CL_SelectedFigure_Line SelectedFigure_Line
		{
			get
			{
				return m_clSelectedFigure_Line;
			}
			set
			{
				m_clSelectedFigure_Line = value;
			}
		}

		public CL_SelectedFigure_Parameter SelectedFigure_Parameter
		{
			get
			{
				return m_clSelectedFigure_Parameter;
			}
			set
			{
				m_clSelectedFigure_Parameter = value;
			}
		}

		/// <summary>
		/// The result is the current Z minus the reference Z, so a point at Z 12.5 over a reference
		/// at 10.0 gives 2.5, and a point below it gives a negative value.
		/// </summary>
		public double DeltaHeightToSelectedFigure(Point3D clAktPoint)
		{
			switch (this.SelectedFigure)
			{
				case eSelectedFigure.Line:
					return this.SelectedFigure_Line.DeltaHeightToSelectedFigure_Line(clAktPoint);
				case eSelectedFigure.Point:
					return this.SelectedFigure_Point.DeltaHeightToSelectedFigure_Point(clAktPoint);
				default:
					return double.NaN;
			}
		}

		/// <summary>
		/// Clearing first removes the old marker and offset entities and resets the type to None
		/// before the helper sets it again.
		/// </summary>
		public void Set_SelectedFigure(MiviTro.Professional.vdObjects.vdHandle _vdHndlSelectedFigure)
		{
			// ggf. alte Daten löschen
			Clear_SelectedFigure();
			this.vdHndlOrginalFigure = _vdHndlSelectedFigure;

			// Highlighting on the original is switched off; the marker copy gets its own highlight
			// setting from SelectedFigure_Parameter.
			MiviTro.Professional.vdPrimaries.vdFigure clFigure = (vdFigure)m_vdDocument.FindFromHandle(this.vdHndlOrginalFigure, typeof(vdFigure));
			if (clFigure != null)
				clFigure.HighLight = false;
			
			// Line-like entities are copied as polylines; every other entity goes to the point
			// helper by handle, which only handles inserts.
			if (CL_gtcVDRAW.Is3DLineObject(clFigure))
			{
				if (this.SelectedFigure_Line == null)
					this.SelectedFigure_Line = new CL_SelectedFigure_Line(this);
				SelectedFigure_Line.Set_SelectedFigure_Line(clFigure);
			}
			else
			{
				if (this.SelectedFigure_Point == null)
					this.SelectedFigure_Point = new CL_SelectedFigure_Point(this);
				this.SelectedFigure_Point.Set_SelectedFigure_Point(this.vdHndlOrginalFigure);
			}
		}

		/// <summary>
		/// The rubber band is not removed here, and the original entity is not deleted, because it
		/// belongs to the drawing.
		/// </summary>
		public void Clear_SelectedFigure()
		{
			if (this.vdHndlOrginalFigure != null)
			{
				this.vdHndlOrginalFigure = null;
			}

			if (this.vdHndlSelectedFigure != null)
			{
				CL_gtcVDRAW.HighLightEntity(this.m_vdDocument, this.vdHndlSelectedFigure, false);
				CL_gtcVDRAW.DeleteEntitiy(this.m_vdDocument, this.vdHndlSelectedFigure);
				this.vdHndlSelectedFigure = null;
			}

			if (this.vdHndlOffsetFigure != null)
			{
				CL_gtcVDRAW.HighLightEntity(this.m_vdDocument, this.vdHndlOffsetFigure, false);
				CL_gtcVDRAW.DeleteEntitiy(this.m_vdDocument, this.vdHndlOffsetFigure);
				this.vdHndlOffsetFigure = null;
			}
			this.SelectedFigure = eSelectedFigure.None;
		}

		/// <summary>
		/// Flips the offset side and then rebuilds the marker and offset copies with the new
		/// setting.
		/// </summary>
		public void ChangeSideOfSelectedFigure()
		{
			this.OffsetParameter.m_bDoLinksVomPolygon = !this.OffsetParameter.m_bDoLinksVomPolygon;
			ChangeOffsetOfSelectedFigure();
		}
		public void ChangeOffsetOfSelectedFigure()
		{
			// The argument is read before Set_SelectedFigure clears the field, so the same
			// original is selected again and redrawn with the current offset parameters.
			this.Set_SelectedFigure(this.vdHndlOrginalFigure);
		}

		/// <summary>
		/// If either point is null, the band is removed. Otherwise it is red when there is no
		/// offset and blue when either offset distance is nonzero.
		/// </summary>
		public void DrawRubberband(Point3D _Pkt1, Point3D _Pkt2)
		{
			if (_Pkt1 == null || _Pkt2 == null)
			{
				DeleteRubberband();
				return;
			}
			System.Drawing.Color eColor = Color.Red;
			if (this.OffsetParameter.m_dVertDist != 0.0 || this.OffsetParameter.m_dHorizDist != 0.0)
				eColor = Color.Blue;

			// ggf. vorhandene Linie als neu erstellen
			if (this.m_vdHndlRubberband != null)
			{
				// The existing line is moved instead of being recreated on each call. If the
				// handle no longer resolves to a vdLine, nothing is drawn.
				vdLine clNew = (vdLine)this.m_vdDocument.FindFromHandle(this.m_vdHndlRubberband, typeof(vdLine));
				if (clNew != null)
				{
					clNew.StartPoint.SetValue(_Pkt1.X, _Pkt1.Y, _Pkt1.Z);
					clNew.EndPoint.SetValue(_Pkt2.X, _Pkt2.Y, _Pkt2.Z);

					clNew.PenColor.SystemColor = eColor;
					clNew.Update();
					clNew.Invalidate();
				}
			}
			else
			{
				// Creates the band on its own layer with width 0.05 and keeps the handle so later
				// calls can move it.
				this.m_vdHndlRubberband = CL_gtcVDRAW.CreateLine(this.m_vdDocument, _Pkt1, _Pkt2, m_csLayerOfRubberband, eColor, 0.05, null);
			}
		}
		
		public void DeleteRubberband()
		{
			if (this.m_vdHndlRubberband != null)
			{
				CL_gtcVDRAW.DeleteEntitiy(this.m_vdDocument, this.m_vdHndlRubberband);
				this.m_vdHndlRubberband = null;
				// Redraws only when something was deleted.
				this.m_vdDocument.Redraw(true);
			}
		}

		/// <summary>
		/// For a line the result is signed by side; for a point it is an unsigned plan distance.
		/// </summary>
		public double DistanceToSelectedFigure(Point3D clAktPkt)
		{
			switch (SelectedFigure)
			{
				case eSelectedFigure.None:
					return double.NaN;
				case eSelectedFigure.Line:
					return this.m_clSelectedFigure_Line.DistanceToSelectedFigure_Line(clAktPkt);
				case eSelectedFigure.Point:
					return this.m_clSelectedFigure_Point.DistanceToSelectedFigure_Point(clAktPkt);
				default:
					return double.NaN;
			}
		}
		/// <summary>
		/// Returns a point with all NaN coordinates when nothing is selected, so callers get a
		/// value instead of null.
		/// </summary>
		public Point3D RefPointSelectedFigure(Point3D clAktPkt)
		{
			switch (SelectedFigure)
			{
				case eSelectedFigure.None:
					return new Point3D(double.NaN, double.NaN, double.NaN);
				case eSelectedFigure.Line:
					return m_clSelectedFigure_Line.RefPointSelectedFigure_Line(clAktPkt);
				case eSelectedFigure.Point:
					return this.m_clSelectedFigure_Point.RefPointSelectedFigure_Point(clAktPkt);
				default:
					return new Point3D(double.NaN, double.NaN, double.NaN);
			}
		}
	}
}
