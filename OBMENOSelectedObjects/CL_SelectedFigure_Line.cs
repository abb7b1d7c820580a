/*
 * Handles a selected line. It draws a marker copy of the polyline and, when needed, an offset
 * copy, then answers plan-view queries against the working polyline: the offset copy when an
 * offset distance is nonzero, otherwise the original. LotPunkt2D_Line scans every segment for the
 * nearest point from gtcGeo.LotPntLine2D and gives it a Z interpolated along that segment.
 * LotPunkt2D_EX_Line compares this result with PunktImTotenWinkel and keeps the closer one. The
 * distance and reference-point methods fall back to the nearer end vertex when neither exists.
 */
using gtc.VDRAW;
using gtc.GEO;

using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdPrimaries;
using MiviTro.Professional.Constants;
using obmeno.PaL.VDTools;

namespace obmeno.SelectedObjects
{
	public class CL_SelectedFigure_Line
	{
		private CL_SelectedFigure m_clParent = null;
		private PolyLine3D m_clSelectedPolyLine = null;
		private PolyLine3D m_clSelectedPolyLineWithOffset = null;

		/// <summary>
		/// Marks the parent as Line at once, so its queries route here.
		/// </summary>
		internal CL_SelectedFigure_Line(CL_SelectedFigure _Parent)
		{
			_Parent.SelectedFigure = eSelectedFigure.Line;
			m_clParent = _Parent;
		}
		internal PolyLine3D clSelectedPolyLine
		{
			get
			{
				return m_clSelectedPolyLine;
			}
			set
			{
				m_clSelectedPolyLine = value;
			}
		}
		/// <summary>
		/// With both offset distances zero, the getter returns the original polyline, so a leftover
		/// offset polyline has no effect.
		/// </summary>
		internal PolyLine3D clSelectedPolyLineWithOffset
		{
			get
			{
				if (m_clParent.OffsetParameter.m_dHorizDist == 0 && m_clParent.OffsetParameter.m_dVertDist == 0)
					return m_clSelectedPolyLine;
				else
					return m_clSelectedPolyLineWithOffset;
			}
			set
			{
				m_clSelectedPolyLineWithOffset = value;
			}
		}

		internal double DeltaHeightToSelectedFigure_Line(Point3D clAktPoint)
		{
			return clAktPoint.Z - RefPointSelectedFigure_Line(clAktPoint).Z;
		}
		internal void Set_SelectedFigure_Line(MiviTro.Professional.vdPrimaries.vdFigure clFigure)
		{
			m_clParent.SelectedFigure = eSelectedFigure.Line;
			this.clSelectedPolyLine = null;
			
			// Linienstärke
			double dMinWidth = 0.250, dScale = 4.0;
			// Pens of 0.1 or less keep width 0.25 and scale 4.0. A pen p above 0.1 gets width
			// p+0.1 and scale (10p)²/(2.5p) = 40p; for example 0.5 gives width 0.6 and scale 20.
			if (clFigure.PenWidth > 0.1)
				dMinWidth = clFigure.PenWidth + 0.1;
			
			// Linienart
			if (clFigure.PenWidth > 0.1)
				dScale = clFigure.PenWidth * 10.0 * clFigure.PenWidth * 10.0 / (clFigure.PenWidth * 2.5);
			
			// The polyline is read from the entity and drawn as a copy on the marker layer with
			// the parent's colour and line style.
			this.clSelectedPolyLine = CL_gtcVDRAW.GetPolyVekFromEntity(clFigure, true);
			m_clParent.vdHndlSelectedFigure = CL_obmenoVDRAW.CopyPoly3D(m_clParent.VD_Document, this.clSelectedPolyLine,
			                                                         m_clParent.SelectedFigure_Parameter.m_csLayer,
			                                                         dMinWidth,
			                                                         m_clParent.SelectedFigure_Parameter.m_csLineStyle,
			                                                         dScale,
			                                                         m_clParent.SelectedFigure_Parameter.m_nColorIndex);
			if (m_clParent.vdHndlSelectedFigure != null)
				CL_gtcVDRAW.HighLightEntity(m_clParent.VD_Document, m_clParent.vdHndlSelectedFigure,
				                            m_clParent.SelectedFigure_Parameter.m_bAutoHighlight);

			// The old offset entity is deleted first. The source polygon is then taken from the
			// original entity, and the offset polyline comes back through the out argument into
			// the field that the getter returns.
			if (m_clParent.OffsetParameter.m_dHorizDist != 0 || m_clParent.OffsetParameter.m_dVertDist != 0)
			{
				CL_gtcVDRAW.DeleteEntitiy(m_clParent.VD_Document, m_clParent.vdHndlOffsetFigure);
				m_clParent.vdHndlOffsetFigure = null;

				m_clParent.OffsetParameter.m_csLineStyle = "DOT2";
				m_clParent.OffsetParameter.m_clPoly = CL_gtcVDRAW.GetPolyVekFromEntity(clFigure, true);
				m_clParent.vdHndlOffsetFigure = CL_obmenoVDRAW.CreatePoly3DOffset(m_clParent.VD_Document,
				                                                               m_clParent.OffsetParameter,
				                                                               out m_clSelectedPolyLineWithOffset);
			}
			else
			{
				// Without an offset, any offset entity left from a previous selection is removed.
				if (m_clParent.vdHndlOffsetFigure != null)
				{
					CL_gtcVDRAW.DeleteEntitiy(m_clParent.VD_Document, m_clParent.vdHndlOffsetFigure);
					m_clParent.vdHndlOffsetFigure = null;
				}
			}
		}
		/// <summary>
		/// The size is the plan distance to the reference point, and the sign is negative when the
		/// point lies left of m_clPoly, the unshifted source polygon. A point 2.0 to the left gives
		/// -2.0.
		/// </summary>
		internal double DistanceToSelectedFigure_Line(Point3D clAktPkt)
		{
			Point3D clLotPkt = LotPunkt2D_EX_Line(clAktPkt);
			if (clLotPkt == null)
			{
				// Falls back to the nearer end vertex; on a tie the start vertex wins.
				double dDistanceToStartPunkt = clAktPkt.Distance2D(this.clSelectedPolyLineWithOffset[0]);
				double dDistanceToEndPunkt = clAktPkt.Distance2D(this.clSelectedPolyLineWithOffset[this.clSelectedPolyLineWithOffset.Count-1]);
				if (dDistanceToStartPunkt <= dDistanceToEndPunkt)
					clLotPkt = this.clSelectedPolyLineWithOffset[0];
				else
					clLotPkt = this.clSelectedPolyLineWithOffset[this.clSelectedPolyLineWithOffset.Count - 1];
			}
			double dDistance = clAktPkt.Distance2D(clLotPkt);

			// SeiteVomPolygon ermitteln (true - links, false - rechts)
			bool blnIsLeft = false;
			CL_gtcVDRAW.GetSideOfPoly(clAktPkt, m_clParent.OffsetParameter.m_clPoly, out blnIsLeft);
			if (blnIsLeft)
				dDistance = 0.0 - dDistance;

			return dDistance;
		}

		/// <summary>
		/// The point from PunktImTotenWinkel is used only when it is strictly closer than the
		/// segment result. When no segment gives a point, its result is returned, which may be
		/// null.
		/// </summary>
		internal Point3D LotPunkt2D_EX_Line(Point3D clAktPkt)
		{
			Point3D clLotPktPoly = LotPunkt2D_Line(clAktPkt);
			Point3D clLotPktPunkt = clSelectedPolyLineWithOffset.PunktImTotenWinkel(clAktPkt);
			if (clLotPktPoly != null) // es gibt einen Lotpunkt im Poly, schaue nach der Entfernung
			{
				if (clLotPktPunkt != null && clLotPktPunkt.Distance2D(clAktPkt) < clLotPktPoly.Distance2D(clAktPkt))
					return clLotPktPunkt; // Lotpunkt wird verwendet
				else
					return clLotPktPoly;
			}
			else // es gibt keinen Lotpunkt im Poly
				return clLotPktPunkt;
		}
		internal Point3D LotPunkt2D_Line(Point3D clAktPunkt)
		{
			// Referenzpunkt der Geraeden
			Point3D clDummy = null, clZero = null, clOne = null, clRueck = null;
			double dDistance = double.MaxValue;
			int nAnzStrecke = 0;

			// A closed polyline has Count segments, including the one from the last vertex back to
			// the first; an open one has Count-1.
			nAnzStrecke = (clSelectedPolyLineWithOffset.Closed) ? clSelectedPolyLineWithOffset.Count : clSelectedPolyLineWithOffset.Count - 1;
			int nVonStrecke = -1;
			for (int i = 0; i < nAnzStrecke; i++)
			{
				clZero = clSelectedPolyLineWithOffset[i];
				if (i < (clSelectedPolyLineWithOffset.Count - 1))
					clOne = clSelectedPolyLineWithOffset[i + 1];
				else
					clOne = clSelectedPolyLineWithOffset[0];

				clDummy = gtcGeo.LotPntLine2D(clAktPunkt, clZero, clOne, true);
				if (clDummy != null)
				{
					// Only a strictly smaller distance replaces the best point, so on a tie the
					// earlier segment wins.
					if (clDummy.Distance2D(clAktPunkt) < dDistance)
					{
						clRueck = new Point3D(clDummy);
						dDistance = clDummy.Distance2D(clAktPunkt);

						nVonStrecke = i;
					}
				}
			}
			// The Z is interpolated linearly by plan distance along the chosen segment. For a
			// segment from Z 10 to Z 14 that is 8 long in plan, a point 2 from the start gets 10 +
			// 4/8·2 = 11.
			if (nVonStrecke != -1)
			{
				int nBis = nVonStrecke + 1;
				// The closing segment of a closed polyline ends at vertex 0.
				if (nBis > this.clSelectedPolyLineWithOffset.Count - 1)
					nBis = 0;

				double dStreckl = this.clSelectedPolyLineWithOffset[nVonStrecke].Distance2D(this.clSelectedPolyLineWithOffset[nBis]);
				double dStreckl0 = this.clSelectedPolyLineWithOffset[nVonStrecke].Distance2D(clRueck);
				// A zero-length segment takes the start Z, so there is no division by zero.
				if (dStreckl == 0.0)
					clRueck.Z = this.clSelectedPolyLineWithOffset[nVonStrecke].Z;
				else
				{
					double dLotPktZ = this.clSelectedPolyLineWithOffset[nBis].Z - this.clSelectedPolyLineWithOffset[nVonStrecke].Z;
					clRueck.Z = this.clSelectedPolyLineWithOffset[nVonStrecke].Z + dLotPktZ / dStreckl * dStreckl0;
				}
			}
			return clRueck;
		}

		/// <summary>
		/// Unlike DistanceToSelectedFigure_Line, a tie between the two end vertices picks the last
		/// vertex here, because the comparison is strict.
		/// </summary>
		internal Point3D RefPointSelectedFigure_Line(Point3D clAktPkt)
		{
			Point3D clPoint = LotPunkt2D_EX_Line(clAktPkt);
			if (clPoint == null)
			{
				if (this.clSelectedPolyLineWithOffset[0].Distance2D(clAktPkt) < this.clSelectedPolyLineWithOffset[this.clSelectedPolyLineWithOffset.Count - 1].Distance2D(clAktPkt))
					return this.clSelectedPolyLineWithOffset[0];
				else
					return this.clSelectedPolyLineWithOffset[this.clSelectedPolyLineWithOffset.Count - 1];
			}
			else
				return clPoint;
		}
	}
}
