/*
 * Names the nine anchor points row by row, top to bottom.
 */
namespace Project
{
	// スプライトの基準位置 (Common.CalcAnchorPos)
	public enum Anchor
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}
}
