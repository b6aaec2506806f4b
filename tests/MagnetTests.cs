/*
 * A tap in magnet mode warps the hair cap: the squash image's red at its corner, 0.5 at first,
 * drops, and the reset dialog's yes restores 0.5; a reset before the magnet panel opens must throw
 * nothing.
 */
using UnityEngine;
using Xunit;

public class MagnetTests
{
	[Fact]
	public void AMagnetPlacedByTouchWarpsAndResetClears()
	{
		Transform hair = ToolsTests.Edit();
		ToolsTests.Send("GlobalControl ShowDefaultMagniPanel true", "GlobalControl SetMagnitoMode true");
		SquashMeshScript squash = GameObject.Find("GlobalControl").GetComponent<SquashMeshScript>();
		Texture2D img = squash.SquashImage;
		Assert.Equal(0.5f, img.GetPixel(0, 0).r, 2);
		ToolsTests.Tap("560 960");
		Assert.Empty(StandInPlayer.Exceptions);
		// Same shows that the warp material binds this very image, not a copy.
		Assert.Same(img, hair.GetComponent<SquashSetScript>().warpMats[0].GetTexture(squash.SquashTexName));
		// the cap's corner (uv 0,0) is pushed away from the magnet, to -x and -y
		Assert.InRange(img.GetPixel(0, 0).r, 0.3f, 0.45f);
		Assert.InRange(img.GetPixel(0, 0).g, 0.3f, 0.49f);

		ToolsTests.Send("ResetMagnets OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Equal(0.5f, img.GetPixel(0, 0).r, 2);
	}

	[Fact]
	public void ResetBeforeTheMagnetPanelOpensDoesNothing()
	{
		StartTests.Open();
		ToolsTests.Send("ResetMagnets OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
