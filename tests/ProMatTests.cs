using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProMatTests
{
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		GameObject g = new GameObject(name);
		g.AddComponent<RectTransform>().SetParent(parent);
		return g.AddComponent<T>();
	}

	[Fact]
	public void SlidersShowAndSetTheHairParametersWhichSaveAndRestore()
	{
		StandInPlayer.Reset();
		common.Lang = "en";
		GameObject gc = new GameObject("GlobalControl");
		ProMatScript pms = gc.AddComponent<ProMatScript>();
		ProceduralMaterial pm = new ProceduralMaterial(Shader.Find("Hair"));
		pm.SetProceduralFloat("HairNumber", 120);
		pm.SetProceduralVector("Interstice", new Vector4(0.6f, 0.1f, 0, 0));
		pms.ProMat = new[] { pm };
		pms.Sliders = new Slider[0];
		TextMesh preset = new GameObject("Preset").AddComponent<TextMesh>();
		ProMat2MatScript p2m = preset.gameObject.AddComponent<ProMat2MatScript>();
		p2m.ProMat = pm;
		p2m.ProMatParaTitleLocal = new Transform[0];
		pms.ThisAcc = new GameObject("hair").AddComponent<ClickAndSelectScript>().transform;
		pms.ThisAcc.GetComponent<ClickAndSelectScript>().MatPresetTextObj = new[] { preset };
		// The hidden slider template, with its title, in the parameter panel.
		pms.ParaSlider = Ui<Slider>("ParaSlider", Ui<Image>("Panel", null).transform);
		ProMatSliderScript tpl = pms.ParaSlider.gameObject.AddComponent<ProMatSliderScript>();
		tpl.ParaName = Ui<Text>("Title", pms.ParaSlider.transform);
		pms.ParaSlider.gameObject.SetActive(false);
		pms.ProCont = Ui<Image>("ProCont", null).GetComponent<RectTransform>();
		pms.UICover = Ui<Image>("UICover", null).GetComponent<RectTransform>();
		pms.UICover.gameObject.SetActive(false);

		pms.GetAllValues();
		Assert.Equal(4, pms.Sliders.Length);
		Assert.Equal(120, pms.Sliders[1].value);
		Assert.Equal(200, pms.Sliders[1].maxValue);
		Assert.Equal(0.6f, pms.Sliders[2].value);
		Assert.Equal("Thick", pms.Sliders[2].GetComponent<ProMatSliderScript>().ParaName.text);

		pms.Sliders[0].GetComponent<ProMatSliderScript>().SetPara(0.5f);
		pms.Sliders[2].GetComponent<ProMatSliderScript>().SetPara(0.9f);
		Assert.Equal(0.5f, pm.GetProceduralFloat("HairLengthCutHight"));
		Assert.Equal(0.2f, pm.GetProceduralFloat("HairLengthCutlow"), 5);
		Assert.Equal(new Vector4(0.9f, 0.1f, 0, 0), pm.GetProceduralVector("Interstice"));
		// The rebuild waits until six frames after the last change, covering the panel until done.
		StandInPlayer.Frames(5);
		Assert.False(pms.UICover.gameObject.activeSelf);
		StandInPlayer.Frames(1);
		Assert.True(pms.UICover.gameObject.activeSelf);
		StandInPlayer.Frames(2);
		Assert.False(pms.UICover.gameObject.activeSelf);

		// Kept with the suit as ParasSaved, and put on a fresh material when it loads.
		p2m.Mat2Para();
		p2m.ProMat = new ProceduralMaterial(Shader.Find("Hair"));
		p2m.Para2Mat();
		Assert.Equal(120, p2m.ProMat.GetProceduralFloat("HairNumber"));
		Assert.Equal(0.9f, p2m.ProMat.GetProceduralVector("Interstice").x);
	}
}
