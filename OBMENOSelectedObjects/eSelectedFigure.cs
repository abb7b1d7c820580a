/*
 * Names the active selection kind; None means no selection.
 */
namespace obmeno.SelectedObjects
{
	public enum eSelectedFigure
	{
		None = 0,
		Line = 1,
		Point = 2
	}
}
