using Project;
using UnityEngine;
using Xunit;

// Where a sprite's anchor puts its origin: every CSprite is placed through Common.CalcAnchorPos.
public class AnchorTests
{
	[Fact]
	public void EachAnchorShiftsByHalfTheSizeTowardItsSide()
	{
		// callers in screen-down coordinates pass a negative half height
		Assert.Equal(new Vector2(-2f, 1f), Common.CalcAnchorPos(Anchor.TopLeft, 2f, -1f));
		Assert.Equal(new Vector2(0f, 0f), Common.CalcAnchorPos(Anchor.MiddleCenter, 2f, -1f));
		Assert.Equal(new Vector2(2f, -1f), Common.CalcAnchorPos(Anchor.BottomRight, 2f, -1f));
		Assert.Equal(new Vector2(0f, 1f), Common.CalcAnchorPos(Anchor.TopCenter, 2f, -1f));
	}
}
