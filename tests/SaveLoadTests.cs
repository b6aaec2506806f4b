using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// Runs the action while capturing standard output; returns the first argument of the named SDK call.
	static string SdkJson(string call, Action run)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { run(); }
		finally { Console.SetOut(old); }
		string line = sw.ToString().Split('\n').First(l => l.StartsWith("SDK." + call + "("));
		return line.Substring(call.Length + 5).Split(", ")[0];
	}

	static Texture2D Solid(Color c)
	{
		Texture2D t = new Texture2D(8, 8);
		t.SetPixels(Enumerable.Repeat(c, 64).ToArray());
		t.Apply();
		return t;
	}

	[Fact]
	public void FaceModelSavedReloadsNodesAndFaceMap()
	{
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameObject gc = new GameObject("GlobalControl");
		CaculateFaceScript cf = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		Vector3[] rest = { new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 0, 0) };
		Transform[] nodes = { Child("L", cf.transform), Child("M", cf.transform), Child("R", cf.transform) };
		cf.Left_node = new[] { nodes[0] };
		cf.Mid_node = new[] { nodes[1] };
		cf.Right_node = new[] { nodes[2] };
		cf.FaceMesh = Child("FaceMesh", cf.transform).gameObject;
		Mesh mesh = new Mesh();
		mesh.vertices = rest;
		mesh.triangles = new[] { 0, 1, 2 };
		cf.FaceMesh.AddComponent<MeshFilter>().mesh = mesh;
		cf.RestNodes = rest;
		cf.RestVerts = rest;
		Vector3[] fitted = { new Vector3(-1.2f, 0.1f, 0.3f), new Vector3(0, 1.25f, 0.5f), new Vector3(0.9f, -0.1f, 0.3f) };
		for (int i = 0; i < 3; i++) nodes[i].localPosition = fitted[i];

		SaveModelScript sms = gc.AddComponent<SaveModelScript>();
		sms.cacuface = cf.transform;
		sms.Camera3Dview = Child("Cam3D", new GameObject("CamRig").transform).gameObject.AddComponent<Camera>();
		BakeFaceTextureScript bft = gc.AddComponent<BakeFaceTextureScript>();
		bft.FinalFaceMap = Solid(new Color(0.8f, 0.5f, 0.3f));
		bft.FaceMat = new Material(Shader.Find("Standard"));
		bft.FaceViewMat = new Material(Shader.Find("Standard"));
		gc.AddComponent<IsAndoridScript>();
		gc.AddComponent<SolveModeScript>().CoverText = new GameObject("Cover").AddComponent<Text>();
		gc.AddComponent<Pjson>();

		string json = SdkJson("ActivateFaceSave", () => { sms.StartSave(); StandInPlayer.Frames(12); });
		Assert.True(common.AvatarSaved);

		foreach (Transform n in nodes) n.localPosition = Vector3.zero;
		bft.FinalFaceMap = null;
		sms.StartCoroutine(sms.LoadModelJsonString(json, common.faceMapPath));
		StandInPlayer.Frames(10);
		for (int i = 0; i < 3; i++) Assert.True((nodes[i].localPosition - fitted[i]).magnitude < 1e-5f);
		Assert.True((mesh.vertices[1] - fitted[1]).magnitude < 1e-4f);
		Color c = bft.FinalFaceMap.GetPixel(4, 4);
		Assert.Equal(0.8f, c.r, 1);
		Assert.Equal(0.3f, c.b, 1);
		Assert.Same(bft.FinalFaceMap, bft.FaceViewMat.mainTexture);
	}

	[Fact]
	public void SceneSavedReloadsPointsCameraAndLights()
	{
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		common.PicturePath = new[] { "photo.jpg" };
		GameObject gc = new GameObject("GlobalControl");
		SaveLoadSceneScript sls = gc.AddComponent<SaveLoadSceneScript>();
		TimeSlider ts = gc.AddComponent<TimeSlider>();
		ts.LineFited = new[] { true };
		gc.AddComponent<IsAndoridScript>();
		gc.AddComponent<WaitingLogoScript>().WaitingTipText = new[] { new GameObject("Tip").AddComponent<RectTransform>() };
		gc.AddComponent<hh>().marks = new Transform[0];
		LinePointScript lp = gc.AddComponent<LinePointScript>();
		lp.AllLines = new Transform[0];
		lp.LinePicked = new GameObject("LinePicked").transform;
		lp.LinePicked.gameObject.AddComponent<flashColorScript>();
		lp.LineColor = new Color[2];
		CaculateFaceScript cf = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		cf.GlobalControl = gc.transform;
		cf.LightsParent = new GameObject("Lights").transform;
		cf.CreatLights(6);
		for (int i = 0; i < 6; i++) cf.SolvedLights[i].color = new Color(0.1f * i, 0.5f, 0.25f);
		cf.LightsParent.localEulerAngles = new Vector3(0, 30, 0);
		Vector3 light3 = cf.SolvedLights[3].transform.localPosition;
		AdjustLightScript als = gc.AddComponent<AdjustLightScript>();
		als.cacuFace = cf.transform;
		als.LightButtons = new[] { new GameObject("LightButton").AddComponent<RectTransform>() };
		als.LightButtons[0].gameObject.AddComponent<Image>();
		als.LightButtons[0].gameObject.AddComponent<SelectLightScript>();
		als.ColorPanel = new GameObject("ColorPanel").AddComponent<RectTransform>();
		als.ColorPanel.gameObject.AddComponent<ShowTipScript>().TargetPos = new RectTransform[8];
		als.SelectMark = new GameObject("SelectMark").AddComponent<RectTransform>();
		als.SelectMark.gameObject.AddComponent<Image>();

		sls.cacuFace = cf.transform;
		sls.PT3dParent = new GameObject("PT3D").transform;
		Transform p3 = Child("nose", sls.PT3dParent);
		p3.localPosition = new Vector3(0.1f, 0.2f, 0.3f);
		PostionInTime pit = p3.gameObject.AddComponent<PostionInTime>();
		pit.PosCam = new[] { new Vector3(1, 2, 3), Vector3.zero };
		sls.PT2dParent = new GameObject("PT2D").transform;
		sls.PT2dParent.localPosition = new Vector3(0, 0, 2);
		Transform p2 = Child("eye", sls.PT2dParent);
		p2.localPosition = new Vector3(-0.5f, 1, 0);
		sls.ST2dParent = new GameObject("ST2D").transform;
		Transform s2 = Child("shape", sls.ST2dParent);
		s2.localPosition = new Vector3(2, -1, 0);
		sls.Camera3D = Child("Cam3D", new GameObject("CamRig").transform);
		sls.Camera3D.localPosition = new Vector3(0, 3, 4);
		sls.Camera3D.localEulerAngles = new Vector3(10, 180, 0);
		sls.Plane3D = Child("Plane3D", new GameObject("PlaneParent").transform);
		sls.Plane3D.localScale = new Vector3(2, 1, 3);
		sls.Camera2D = new GameObject("Cam2D").AddComponent<Camera>();
		sls.Camera2D.cullingMask = -1;
		ts.PosObjParent = new[] { sls.PT2dParent, sls.PT3dParent };

		string json = SdkJson("ActivateSaveScene", () => sls.SaveScene(0));
		foreach (Transform t in new[] { p3, p2, s2, sls.PT2dParent, sls.Camera3D, sls.Plane3D, cf.LightsParent })
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		pit.PosCam = new Vector3[2];

		sls.LoadScene(json);
		Assert.Equal(new Vector3(0.1f, 0.2f, 0.3f), p3.localPosition);
		Assert.Equal(new Vector3(1, 2, 3), pit.PosCam[0]);
		Assert.Equal(new Vector3(0.1f, 0.2f, 0.3f), pit.PosCam[1]);
		Assert.Equal(new Vector3(-0.5f, 1, 0), p2.localPosition);
		Assert.Equal(new Vector3(2, -1, 0), s2.localPosition);
		Assert.Equal(new Vector3(0, 0, 2), sls.PT2dParent.localPosition);
		Assert.True((sls.Camera3D.forward - Quaternion.Euler(10, 180, 0) * Vector3.forward).magnitude < 1e-4f);
		Assert.Equal(new Vector3(2, 1, 3), sls.Plane3D.localScale);
		Assert.Equal(new Vector3(5, 5, 5), sls.Plane3D.parent.localScale);
		Assert.Equal(10, cf.SolvedLights.Length);
		Assert.Equal(new Color(0.3f, 0.5f, 0.25f, 1), cf.SolvedLights[3].color);
		Assert.Equal(light3, cf.SolvedLights[3].transform.localPosition);
		Assert.Equal(30, cf.LightsParent.localEulerAngles.y, 3);
		Assert.Equal(~((1 << 11) | (1 << 4)), sls.Camera2D.cullingMask);
		Assert.Equal(6, als.LightButtons.Length);
	}
}
