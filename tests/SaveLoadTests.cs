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

	// Runs the action while capturing standard output; returns the arguments of the named SDK call.
	static string[] SdkArgs(string call, Action run)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { run(); }
		finally { Console.SetOut(old); }
		string line = sw.ToString().Split('\n').First(l => l.StartsWith("SDK." + call + "("));
		return line.Substring(call.Length + 5).TrimEnd(')').Split(", ");
	}

	// Adds a component as a scene object has it, as Player does.
	static T Add<T>(GameObject g) where T : Component => Program.Add<T>(g);

	static RectTransform Ui(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Image>();
		g.AddComponent<Toggle>();
		return g.AddComponent<RectTransform>();
	}

	static Texture2D Solid(Color c)
	{
		Texture2D t = new Texture2D(8, 8);
		t.SetPixels(Enumerable.Repeat(c, 64).ToArray());
		t.Apply();
		return t;
	}

	[Fact]
	public void TheFaceModelSavedIsPutBackByEditAR()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl", "CreateModel", null);
		Vector3[] nodes = Array.ConvertAll(cf.AllNodes(), n => n.localPosition);
		string[] save = SdkArgs("ActivateFaceSave", () => StartTests.Send("GlobalControl", "StartSave", null));
		Assert.True(File.Exists(StartTests.Pdp(save[1])) && File.Exists(StartTests.Pdp(save[2])));
		Assert.StartsWith("person_", save[1]);

		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(save[0], save[2]));
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.Equal(nodes, Array.ConvertAll(cf.AllNodes(), n => n.localPosition));
		Assert.Equal("FaceMapTexture", cf.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap.name);
	}

	[Fact]
	public void TheSceneSavedIsReadBackWithItsPointsCameraAndLights()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl", "CreateModel", null);
		// The camera of the page saved is the one its photo was seen from.
		Vector3 eye = GameObject.Find("marks/left_eye_center").transform.localPosition, cam = new Vector3(0, 0, 0.6f);
		Color light = cf.SolvedLights[1].color;
		string[] save = SdkArgs("ActivateSaveScene", () => StartTests.Send("GlobalControl", "SaveScene", "0"));
		Assert.Equal("face_0_me.png", save[1]);
		Directory.CreateDirectory(StartTests.Pdp("lorvero"));
		File.Copy(StartTests.Pdp(save[1]), StartTests.Pdp("lorvero/" + save[1]), true);

		StartTests.Open();
		StartTests.Send("Script", "ReadScene", StartTests.Data(save[1], save[0], "start_map.png"));
		Assert.Empty(StandInPlayer.Exceptions);
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.True((GameObject.Find("marks/left_eye_center").transform.localPosition - eye).magnitude < 1e-5f);
		Assert.True((cf.SolvedCamera.transform.position - cam).magnitude < 1e-3f);
		Assert.Equal(light, cf.SolvedLights[1].color);
		// The aligned view shows the saved camera's view of the solved photo plane, upright.
		Assert.Equal(30, cf.SolvedCamera.fieldOfView, 2);
		Assert.Equal(0, cf.SolvedCamera.transform.eulerAngles.z, 2);
	}

	// GlobalControl with the scripts a suit save and load pass through (their UI as bare objects);
	// scripts whose own Start or Update would run other flows are disabled, their methods still called.
	static SaveLoadSuitJSScript SuitRig()
	{
		GameObject gc = new GameObject("GlobalControl");
		SaveLoadSuitJSScript sls = Add<SaveLoadSuitJSScript>(gc);
		sls.theCam3D = Child("Cam3D", new GameObject("CamRig").transform).gameObject.AddComponent<Camera>();
		sls.Allpanel = Ui("Allpanel");
		sls.HairParent = new GameObject("HairParent").transform;
		sls.AccParent = new GameObject("AccParent").transform;
		sls.SaveDeleteSuitDownToggle = Ui("SaveDeleteSuit").GetComponent<Toggle>();
		sls.LoadTimeText = new GameObject("LoadTime").AddComponent<Text>();
		SuitSlotScript suit = Add<SuitSlotScript>(gc);
		suit.AccButton = Ui("AccButton");
		PanelPushScript push = Add<PanelPushScript>(suit.AccButton.gameObject);
		push.PanelHidePos = Ui("HidePos");
		push.PanelShowPos = Ui("ShowPos");
		SelObjButtonScript sel = suit.AccButton.gameObject.AddComponent<SelObjButtonScript>();
		sel.AccNameText = new GameObject("AccName").AddComponent<Text>();
		sel.AccThumbImage = Ui("AccThumb").GetComponent<Image>();
		sel.ExpIcon = Ui("Exp");
		suit.AccCountText = new GameObject("AccCount").AddComponent<Text>();
		suit.ListContent = Ui("ListContent");
		FlowSetScript flow = Add<FlowSetScript>(gc);
		flow.enabled = false;
		ScriptJs sj = Add<ScriptJs>(new GameObject("Script"));
		sj.enabled = false;
		sj.ToggleDraftView = Ui("Draft").GetComponent<Toggle>();
		SceneManagerScript sm = Add<SceneManagerScript>(new GameObject("SceneManager"));
		sm.enabled = false;
		sm.CoverPanel = Ui("Cover");
		sj.startUpScript = sm.transform;
		flow.startScript = sj.transform;
		flow.startUpScript = sm.transform;
		flow.BrushControl = new GameObject("BrushControl").transform;
		hairColorPaintScript brush = Add<hairColorPaintScript>(flow.BrushControl.gameObject);
		brush.GlobalControl = gc.transform;
		brush.FillColorPanel = Ui("FillColor");
		brush.FillBrushPanel = Ui("FillBrush");
		brush.ButtonParent = Ui("BrushButtons");
		Add<RenderImageScript>(gc).enabled = false;
		WaitingLogoScript wait = Add<WaitingLogoScript>(gc);
		wait.WaitingPanel = Ui("WaitingPanel");
		wait.WaitingCenter = Ui("WaitingCenter");
		wait.WaitingLogo = new[] { Ui("Logo0"), Ui("Logo1") };
		wait.ProceText = new GameObject("Proce").AddComponent<Text>();
		wait.WaitingPText = Ui("WaitingP");
		wait.WaitingHelp = Ui("Help");
		wait.WaitingHelp.SetParent(Ui("HelpParent"));
		wait.WaitingHelp.parent.gameObject.AddComponent<ShowHelpScript>();
		CameraControllScript ccs = Add<CameraControllScript>(gc);
		ccs.enabled = false;
		ccs.PanelShowInMaskPaint = new[] { Ui("MaskPaint") };
		ccs.PanelMaskPaintUPos = new[] { Ui("MaskPos0"), Ui("MaskPos1") };
		ccs.DraftPanel = Ui("DraftPanel");
		HairModifyScript hm = Add<HairModifyScript>(gc);
		hm.enabled = false;
		hm.SubGroupBolder = Ui("SubGroup");
		hm.MagCam = new GameObject("MagCam").AddComponent<Camera>();
		hm.MagCamRT = new RenderTexture(8, 8, 0);
		hm.ClosePanelToggle = Ui("ClosePanel").GetComponent<Toggle>();
		hm.EditARcanvas = Ui("EditAR");
		EditArUIScript edit = Add<EditArUIScript>(hm.EditARcanvas.gameObject);
		edit.ToolBar = Ui("ToolBar");
		edit.ToolPanel = Ui("ToolPanel");
		hm.BrushSet = flow.BrushControl;
		hm.SelectAccTypeToggle = Ui("SelectAccType").GetComponent<Toggle>();
		hm.ListContent = suit.ListContent;
		Add<ComplexControlScript>(gc);
		Add<ProMatScript>(gc).enabled = false;
		LocalizeControlScript lang = Add<LocalizeControlScript>(gc);
		lang.enabled = false;
		lang.Langs = new[] { "EN" };
		Add<SquashMeshScript>(gc);
		Add<FacePaintingScript>(gc);
		Add<AskUIScript>(gc).enabled = false;
		return sls;
	}

	// An accessory worn now, and its bundle on disk as the app keeps bundles (every byte XOR 8).
	static ObjectSlotScript Worn(string name, int slot)
	{
		GameObject prefab = new GameObject(name);
		ObjectSlotScript os = Add<ObjectSlotScript>(prefab);
		os.ObjectSlot = slot;
		os.ObjectUrl = name + "/" + name;
		os.ObjectColor = new[] { Color.white };
		os.ObjectMorph = new float[1];
		os.FreeMoves = new[] { Child("pose", prefab.transform) };
		Add<ClickAndSelectScript>(prefab).Mats = new[] { new Material(Shader.Find("Standard")) { color = Color.white } };
		Add<SquashSetScript>(prefab).warpMats = new[] { new Material(Shader.Find("Standard")) };
		StandInPlayer.RegisterAssetBundle(name, prefab);
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, name));
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, os.ObjectUrl), System.Text.Encoding.UTF8.GetBytes(name).Select(b => (byte)(b ^ 8)).ToArray());
		GameObject worn = UnityEngine.Object.Instantiate(prefab);
		worn.GetComponent<ClickAndSelectScript>().Mats = new[] { new Material(Shader.Find("Standard")) { color = Color.white } };
		return worn.GetComponent<ObjectSlotScript>();
	}

	[Fact]
	public void SuitSavedReloadsAccessoriesInTheirSlots()
	{
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SaveLoadSuitJSScript sls = SuitRig();
		SuitSlotScript suit = sls.GetComponent<SuitSlotScript>();
		ObjectSlotScript worn = Worn("hair_t", 1);
		worn.TintMatChannel(new Color(0.2f, 0.4f, 0.6f), 0);
		worn.SetMorph(0, 30);
		worn.FreeMoves[0].localPosition = new Vector3(0.1f, 0, 0.05f);
		worn.FreeMoves[0].localEulerAngles = new Vector3(0, 20, 0);
		worn.GetComponent<SquashSetScript>().BakedTexture = Solid(new Color(0.5f, 0.25f, 1));
		suit.AccessoriesUnique = new[] { worn.transform };
		ObjectSlotScript hat = Worn("hat_t", 0);
		hat.TintMatChannel(new Color(1, 0, 0.2f), 0);
		suit.AccessoriesOverlay = new[] { hat.transform };

		sls.StartCoroutine(sls.SaveSuitProce(false, false));
		StandInPlayer.Frames(30);
		string json = sls.GetComponent<FlowSetScript>().startScript.GetComponent<ScriptJs>().GetString();
		Assert.True(StandInPlayer.Exceptions.Count == 0, string.Join("\n", StandInPlayer.Exceptions));
		Assert.True(File.Exists(Application.persistentDataPath + "/Suit" + LitJson.JsonMapper.ToObject(json)["id"] + "Thumb.png"));

		sls.StartCoroutine(sls.OneJson2Suit(json));
		StandInPlayer.Frames(80);
		Assert.True(StandInPlayer.Exceptions.Count == 0, string.Join("\n", StandInPlayer.Exceptions));
		// The hair replaces the one in its slot; an overlay is added beside the one worn.
		Transform hair = suit.AccessoriesUnique[0];
		Assert.True(worn == null);
		Assert.Same(sls.HairParent, hair.parent);
		ObjectSlotScript hos = hair.GetComponent<ObjectSlotScript>();
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), hos.ObjectColor[0]);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), hair.GetComponent<ClickAndSelectScript>().Mats[0].color);
		Assert.Equal(30, hos.ObjectMorph[0]);
		Assert.Equal(new Vector3(0.1f, 0, 0.05f), hos.FreeMoves[0].localPosition);
		Assert.Equal(20, hos.FreeMoves[0].localEulerAngles.y, 3);
		Assert.Equal(0.25f, hair.GetComponent<SquashSetScript>().BakedTexture.GetPixel(3, 3).g, 2);
		Assert.Same(hair.GetComponent<SquashSetScript>().BakedTexture, sls.GetComponent<SquashMeshScript>().BakedSquashImage);
		Assert.Equal(2, suit.AccessoriesOverlay.Length);
		Assert.Same(sls.AccParent, suit.AccessoriesOverlay[1].parent);
		Assert.Equal(new Color(1, 0, 0.2f), suit.AccessoriesOverlay[1].GetComponent<ObjectSlotScript>().ObjectColor[0]);
		Assert.Equal(3, suit.AccButtons.Length);
	}
}
