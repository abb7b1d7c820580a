/*
 * Handles a selected point. It resolves the insertion point of a vdInsert and marks it with a red
 * sphere of radius 0.1. When an offset distance is nonzero, it adds a blue sphere shifted by the
 * vertical distance only. The queries use the shifted point when an offset is set and the original
 * otherwise. The class derives from CL_SelectedFigure, but it reads the document, parameters and
 * offsets through m_clParent and writes its marker handles there.
 */
using System.Drawing;
using gtc.VDRAW;
using gtc.GEO;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdFigures;

namespace obmeno.SelectedObjects
{
	public class CL_SelectedFigure_Point : CL_SelectedFigure
	{
		private CL_SelectedFigure m_clParent = null;
		private Point3D m_clSelectedPoint = null;
		private Point3D m_clSelectedPointWithOffset = null;

		/// <summary>
		/// Remembers the last insert, so a later call with a handle that is not an insert can fall
		/// back to it.
		/// </summary>
		private MiviTro.Professional.vdObjects.vdHandle m_vdHandleInsert = null;


		internal CL_SelectedFigure_Point(CL_SelectedFigure _Parent)
		{
			// This sets the inherited type of this object; the parent is switched to Point in
			// Set_SelectedFigure_Point.
			this.SelectedFigure = eSelectedFigure.Point;
			m_clParent = _Parent;
		}

		internal Point3D clSelectedPoint
		{
			get
			{
				return m_clSelectedPoint;
			}
			set
			{
				m_clSelectedPoint = value;
			}
		}

		internal Point3D clSelectedPointWithOffset
		{
			get
			{
				if (m_clParent.OffsetParameter.m_dHorizDist == 0 && m_clParent.OffsetParameter.m_dVertDist == 0)
					return clSelectedPoint;
				else
					return m_clSelectedPointWithOffset;
			}
			set
			{
				m_clSelectedPointWithOffset = value; 
			}
		}


		/// <summary>
		/// Subtracts the reference Z, which includes the vertical offset when one is set.
		/// </summary>
		public double DeltaHeightToSelectedFigure_Point(Point3D clAktPoint)
		{
			return clAktPoint.Z - clSelectedPointWithOffset.Z;
		}

		/// <summary>
		/// If the handle is not an insert and no earlier insert resolves, the method returns before
		/// drawing anything and leaves clSelectedPoint null.
		/// </summary>
		public void Set_SelectedFigure_Point(MiviTro.Professional.vdObjects.vdHandle clHandle)
		{
			m_clParent.SelectedFigure = eSelectedFigure.Point;
			this.clSelectedPoint = null;

			// get base Point of vdInsert
			MiviTro.Geometry.gPoint clPoint = new MiviTro.Geometry.gPoint();
			MiviTro.Professional.vdFigures.vdInsert clInsert = (MiviTro.Professional.vdFigures.vdInsert)m_clParent.VD_Document.FindFromHandle(clHandle, typeof(MiviTro.Professional.vdFigures.vdInsert));
			if (clInsert != null)
			{ // Handle is vdInsert
				m_vdHandleInsert = clHandle;
				clPoint = clInsert.InsertionPoint;
			}
			else
			{ // Handle is not vdInsert
				MiviTro.Professional.vdFigures.vdInsert clInsert2 = (MiviTro.Professional.vdFigures.vdInsert)m_clParent.VD_Document.FindFromHandle(m_vdHandleInsert, typeof(MiviTro.Professional.vdFigures.vdInsert));
				if (clInsert2 != null)
					clPoint = clInsert2.InsertionPoint;
				else
					return;
			}
			this.clSelectedPoint = new Point3D(clPoint.x, clPoint.y, clPoint.z);

			m_clParent.vdHndlSelectedFigure = CL_gtcVDRAW.CreateSphere(m_clParent.VD_Document, this.clSelectedPoint, 0.1,
															   m_clParent.SelectedFigure_Parameter.m_csLayer, Color.Red, null);
			if (m_clParent.vdHndlSelectedFigure != null)
				CL_gtcVDRAW.HighLightEntity(m_clParent.VD_Document, m_clParent.vdHndlSelectedFigure,
				                            m_clParent.SelectedFigure_Parameter.m_bAutoHighlight);

			if (m_clParent.OffsetParameter.m_dHorizDist != 0 || m_clParent.OffsetParameter.m_dVertDist != 0)
			{
				CL_gtcVDRAW.DeleteEntitiy(m_clParent.VD_Document, m_clParent.vdHndlOffsetFigure);
				m_clParent.vdHndlOffsetFigure = null;

				// Only Z is shifted; a nonzero horizontal distance still creates the blue sphere
				// but does not move it. Z 100 with a vertical distance of 0.5 gives 100.5.
				this.clSelectedPointWithOffset = new Point3D(this.m_clSelectedPoint);
				this.m_clSelectedPointWithOffset.Z = this.m_clSelectedPointWithOffset.Z + m_clParent.OffsetParameter.m_dVertDist;
				m_clParent.vdHndlOffsetFigure = CL_gtcVDRAW.CreateSphere(m_clParent.VD_Document, m_clSelectedPointWithOffset, 0.1,
				                                                 m_clParent.SelectedFigure_Parameter.m_csLayer, Color.Blue, null);
			}
			else
			{
				if (m_clParent.vdHndlOffsetFigure != null)
				{
					CL_gtcVDRAW.DeleteEntitiy(m_clParent.VD_Document, m_clParent.vdHndlOffsetFigure);
					m_clParent.vdHndlOffsetFigure = null;	
				}
			}
		}

		/// <summary>
		/// Uses plan distance only, so Z and the sign are ignored, unlike the line case.
		/// </summary>
		internal double DistanceToSelectedFigure_Point(Point3D clAktPkt)
		{
			return clAktPkt.Distance2D(this.clSelectedPointWithOffset);
		}

		/// <summary>
		/// The current point is not used; every position gets the same reference.
		/// </summary>
		internal Point3D RefPointSelectedFigure_Point(Point3D clAktPkt)
		{
			return clSelectedPointWithOffset;
		}
	}
}
