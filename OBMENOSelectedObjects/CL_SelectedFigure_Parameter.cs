/*
 * Holds the display settings for the selection marker; the layer defaults to the shared selection
 * layer. Clone returns a new instance with the same values, while CopyTo overwrites the target's
 * fields in place. The string fields share their references, which is harmless because strings are
 * immutable.
 */
namespace obmeno.SelectedObjects
{
	public class CL_SelectedFigure_Parameter
	{
		public string m_csLayer;
		public int m_nColorIndex;
		public double m_dPenWidth;
		public string m_csLineStyle;
		public double m_dLineScale;
		public bool m_bAutoHighlight;


		public CL_SelectedFigure_Parameter()
		{
			m_csLayer = CL_SelectedFigure.csLayerOfSelectedFigure;
			m_nColorIndex = 239;
			m_dPenWidth = 0.100;
			m_csLineStyle = "DOT2";
			m_dLineScale = 1.5;
			m_bAutoHighlight = false;
		}

		/// <summary>
		/// The constructor's defaults are overwritten immediately, so the result matches this
		/// instance field by field.
		/// </summary>
		public CL_SelectedFigure_Parameter Clone()
		{
			CL_SelectedFigure_Parameter clRueck = new CL_SelectedFigure_Parameter();
			clRueck.m_csLayer = m_csLayer;
			clRueck.m_nColorIndex = m_nColorIndex;
			clRueck.m_dPenWidth = m_dPenWidth;
			clRueck.m_csLineStyle = m_csLineStyle;
			clRueck.m_dLineScale = m_dLineScale;
			clRueck.m_bAutoHighlight = m_bAutoHighlight;
			return clRueck;
		}

		public void CopyTo(CL_SelectedFigure_Parameter clTargetItem)
		{
			clTargetItem.m_csLayer = m_csLayer;
			clTargetItem.m_nColorIndex = m_nColorIndex;
			clTargetItem.m_dPenWidth = m_dPenWidth;
			clTargetItem.m_csLineStyle = m_csLineStyle;
			clTargetItem.m_dLineScale = m_dLineScale;
			clTargetItem.m_bAutoHighlight = m_bAutoHighlight;
		}
	}
}
