using UnityEngine;
using Xunit;

public class HairPaintTests
{
	[Fact]
	public void ABrushPlacedByTouchPaintsAShaveCutsAndResetClears()
	{
		Transform hair = ToolsTests.Edit();
		HairPaintBrushShaveScript set = hair.GetComponent<ObjectSlotScript>().BrushShave.GetComponent<HairPaintBrushShaveScript>();
		// the brush button comes first; the cap's root (uv.y 0) is black, its tip white
		ToolsTests.Send("GlobalControl SetShowMatButton true", "AccButton(Clone) SelectThis true", "MatButton(Clone) SelectThis true", "GlobalControl SetBrushMode true");
		Texture2D tex = set.BakedTexture[0];
		Assert.Equal(Color.white, tex.GetPixel(0, 255));
		ToolsTests.Tap();
		Assert.Empty(StandInPlayer.Exceptions);
		// the brush 0.14 from the corner with radius 0.2: (1 - 0.707) of the way to its tip colour, blue
		Assert.Equal(0.707f, tex.GetPixel(0, 255).r, 2);
		Assert.Equal(Color.blue.b, tex.GetPixel(0, 255).b);
		Assert.Same(tex, set.PaintMats[0].GetTexture("_PaintTex"));

		ToolsTests.Send("BrushButton(Clone)#1 SelectThisHairBrush true");
		ToolsTests.Tap();
		Assert.Equal(0.707f, set.BakedTexture[0].GetPixel(0, 255).a, 2);
		Assert.Equal(1, set.BakedTexture[0].GetPixel(0, 0).a);

		ToolsTests.Send("ResetPaint OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Equal(Color.white, set.BakedTexture[0].GetPixel(0, 255));
	}

	[Fact]
	public void ResetBeforeAnyBrushIsTakenDoesNothing()
	{
		StartTests.Open();
		ToolsTests.Send("ResetPaint OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
