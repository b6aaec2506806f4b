using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RenderTests
{
	// From the start: a photo (60x80) loaded by LoadAR, the view's step (2 -> 12), then the model step,
	// which builds the model and solves the lights (12 -> 20).
	internal static Transform ModelStep()
	{
		Transform g = StartTests.Open();
		StartTests.Photo("render.png", 60, 80, 0);
		JsonData suits = new JsonData();
		suits.Add(StartTests.Suit);
		StartTests.Send("Script", "LoadAR", StartTests.Data("render.png", StartTests.Marks(0), StartTests.Pose, StartTests.Model, suits, "start_map.png"));
		StartTests.Send("GlobalControl NextStep");
		StartTests.Send("GlobalControl NextStep");
		return g;
	}

	static Light[] Lights() => GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>().SolvedLights;

	[Fact]
	public void ModelStepSolvesTheLightsFromThePhotoAndTheButtonsShowThem()
	{
		Transform g = ModelStep();
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(20, common.CurrentStep);
		Light[] lights = Lights();
		// The photo is (0.8, 0.6, 0.5): the lights that reach the seen face take its colour.
		Assert.Equal(0.8f, lights[0].color.r, 2);
		Assert.Equal(0.5f, lights[0].color.b, 2);
		StartTests.Send("GlobalControl DuplicateButton");
		RectTransform[] buttons = g.GetComponent<AdjustLightScript>().LightButtons;
		Assert.Equal(6, buttons.Length);
		for (int i = 0; i < 6; i++)
		{
			Color c = lights[i].color;
			c.a = 0.5f;
			Assert.Equal(c, buttons[i].GetComponent<Image>().color);
		}
	}

	[Fact]
	public void ALightsColourAndTheShadowSlidersChangeThatLightAndThePlanes()
	{
		Transform g = ModelStep();
		Light[] lights = Lights();
		Color other = lights[0].color;
		StartTests.Send("GlobalControl DuplicateButton");
		StartTests.Send("LightButton(Clone) SelectLight"); // the first copy: light 1's button
		StartTests.Send("LightColorR Set 0.5");
		Assert.Empty(StandInPlayer.Exceptions);
		// Hue 0.5 of the photo's warm colour: cyan, as the light's button and the hair plane show it.
		Color c = lights[1].color;
		Assert.True(c.b > c.r && c.g > c.r);
		Assert.Equal(c, GameObject.Find("LightButton(Clone)").GetComponent<Image>().color);
		Assert.Equal(c, g.GetComponent<AdjustLightScript>().hairShowPlane.GetComponent<Renderer>().material.GetColor("_Hair2Color"));
		Assert.Equal(other, lights[0].color);

		StartTests.Send("GlobalControl SelectLight 6");
		StartTests.Send("ShadowFace Set 0.4");
		StartTests.Send("ShadowLight Set 0.7");
		Material shadow = g.GetComponent<AdjustLightScript>().hairShadowPlane.GetComponent<Renderer>().material;
		Assert.Equal(0.6f, shadow.GetColor("_AOColor").r, 4);
		Assert.Equal(0.7f, shadow.GetColor("_ShadowColor").a, 4);
	}

	[Fact]
	public void RenderFromTheEditorThenSaveWritesRenderingJpgAndTellsTheNativeApp()
	{
		Transform g = ModelStep();
		File.Delete(StartTests.Pdp("rendering.jpg"));
		string output = StartTests.Output("GlobalControl EditToRender", "GlobalControl SaveAs");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(17, common.CurrentStep);
		RenderImageScript rs = g.GetComponent<RenderImageScript>();
		// The captures are of the head's crop, the saved image is the photo with the render over it.
		Assert.Equal(((int)rs.RenderArea.width, (int)rs.RenderArea.height), (rs.MaskImage.width, rs.MaskImage.height));
		Texture2D saved = new Texture2D(2, 2);
		Assert.True(saved.LoadImage(File.ReadAllBytes(StartTests.Pdp("rendering.jpg"))));
		Assert.Equal((60, 80), (saved.width, saved.height));
		Assert.Contains("SDK.ActivateSaveImage()", output);
	}

	// The filter path stores the image just saved (it stored the last crop capture, destroyed by then).
	[Fact]
	public void SaveRenderStoresTheImageJustRenderedAndGoesToTheFilter()
	{
		Transform g = ModelStep();
		File.Delete(StartTests.Pdp("rendering0.jpg"));
		string output = StartTests.Output("GlobalControl EditToRender", "GlobalControl NextStep");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(new[] { "rendering0.jpg" }, g.GetComponent<ImageSaveScript>().ImageList);
		Texture2D stored = new Texture2D(2, 2);
		Assert.True(stored.LoadImage(File.ReadAllBytes(StartTests.Pdp("rendering0.jpg"))));
		Assert.Equal((60, 80), (stored.width, stored.height));
		Assert.Contains("SDK.ActivateFlash2()", output);
		Assert.Contains("SDK.ActivateRenderImage()", output);
	}

	[Fact]
	public void QualitySwitchSetsThePixelLightCount()
	{
		StartTests.Open();
		StartTests.Send("ViewQuality SwitchQuality false");
		Assert.Equal(1, QualitySettings.pixelLightCount);
		StartTests.Send("ViewQuality SwitchQuality true");
		Assert.Equal(7, QualitySettings.pixelLightCount);
	}
}
