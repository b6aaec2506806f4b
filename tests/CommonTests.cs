/*
 * Checks common's appenders, which start from null and skip a Transform already held, and its
 * RGB/HSV conversion there and back.
 */
using UnityEngine;
using Xunit;

public class CommonTests
{
	[Fact]
	public void AppendersGrowTheArrayAndUniqueOnesKeepIt()
	{
		StandInPlayer.Reset();
		int[] ids = common.AppendIntArray(common.AppendIntArray(null, 3), 5);
		Assert.Equal(new[] { 3, 5 }, ids);
		Transform t = new GameObject("t").transform;
		Transform[] tms = common.AppendTmArrayUnique(null, t);
		Assert.Same(tms, common.AppendTmArrayUnique(tms, t));
		Assert.Equal(2, common.AppendTmArrayUnique(tms, new GameObject("u").transform).Length);
	}

	[Fact]
	public void HsvOfAColourAndBack()
	{
		// Here v is the largest part, 0.8, and s = (0.8 - 0.2) / 0.8 = 0.75; blue's hue of 240
		// degrees is 2/3 of the circle.
		Vector3 hsv = common.ColorRGB2HSV(new Color(0.8f, 0.4f, 0.2f));
		Assert.Equal(0.8f, hsv.z, 4);
		Assert.Equal(0.75f, hsv.y, 4);
		Assert.Equal(2f / 3f, common.ColorRGB2HSV(Color.blue).x, 4);
		Color back = common.ColorHSV2RGB(hsv);
		Assert.Equal(0.4f, back.g, 4);
		Assert.Equal(0.2f, back.b, 4);
	}
}
