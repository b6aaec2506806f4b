using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests
{
	// A head (a saved model, edited), then the suit "edit": the hair "hair_edit" that Player registers (three colour
	// entries), loaded and selected; the free view on.
	internal static Transform Edit()
	{
		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		Directory.CreateDirectory(StartTests.Pdp("hair_edit"));
		File.WriteAllBytes(StartTests.Pdp("hair_edit/hair_edit"), "hair_edit"u8.ToArray().Select(b => (byte)(b ^ 8)).ToArray());
		Suit("edit", "{\"id\":\"5\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair_edit/hair_edit\",\"color\":[{\"r\":200,\"g\":100,\"b\":50},{\"r\":255,\"g\":255,\"b\":255},{\"r\":10,\"g\":20,\"b\":30}]}]}");
		StartTests.Send("GlobalControl SwitchCamera 2");
		return common.CurrentSelected;
	}

	internal static void Suit(string id, string json)
	{
		Directory.CreateDirectory(StartTests.Pdp(id));
		File.WriteAllText(StartTests.Pdp(id + "/" + id + ".json"), json);
		StartTests.Send("Script DownLoadDone " + id);
	}

	// A tap on the screen (the free view shows the hair's cap at the centre).
	internal static void Tap(params string[] moves)
	{
		StartTests.Send("Input mouse 540 960 down");
		foreach (string m in moves) StartTests.Send("Input mouse " + m);
		StartTests.Send("Input mouse " + (moves.Length > 0 ? moves[^1] : "540 960") + " up");
	}

	internal static void Send(params string[] lines)
	{
		foreach (string l in lines) StartTests.Send(l);
	}

	static Vector3 Baked(SkinnedMeshRenderer s)
	{
		Mesh m = new Mesh();
		s.BakeMesh(m);
		return m.vertices[2];
	}

	[Fact]
	public void AMaterialButtonAChannelAndTheSlidersTintAndSetTheValue()
	{
		Transform hair = Edit();
		Send("GlobalControl SetShowMatButton true", "AccButton(Clone) SelectThis true", "MatButton(Clone)#1 SelectThis true", "ChannelButton(Clone)#1 SelectThisChannel true");
		Send("Green set_value 1", "Blue set_value 1", "Red set_value 0.5", "ValueSlider set_value 0.7");
		Assert.Empty(StandInPlayer.Exceptions);
		Material m = hair.GetComponent<ClickAndSelectScript>().Mats[0];
		Assert.Equal(new Color(0, 1, 1, 1), m.GetColor("_SpecColor"));
		Assert.Equal(new Color(0, 1, 1, 1), hair.GetComponent<ObjectSlotScript>().ObjectColor[1]);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), m.color);
		Assert.Equal(0.7f, m.GetFloat("_SpecValue"));
	}

	[Fact]
	public void AMorphSliderMovesTheBlendShape()
	{
		Transform hair = Edit();
		SkinnedMeshRenderer strand = hair.GetComponent<ClickAndSelectScript>().NeedRestore[0].GetComponent<SkinnedMeshRenderer>();
		float x = Baked(strand).x;
		Send("MorphSlider(Clone) set_value 50");
		Assert.Equal(x - 0.05f, Baked(strand).x, 4);
		Assert.Equal(50, hair.GetComponent<ObjectSlotScript>().ObjectMorph[0]);
	}

	[Fact]
	public void FreeMoveByTouchMovesThePointAndResetPutsItBack()
	{
		Transform hair = Edit();
		Transform bow = hair.Find("BowRoot/Bow");
		Send("GlobalControl ShowDefaultFreeMovePanel true", "GlobalControl SetFreeMoveMode true");
		Tap();
		Assert.True((hair.Find("FreeMove").position - new Vector3(0, 0.1f, 0.05f)).magnitude < 1e-5f);
		Assert.True((bow.position - new Vector3(0, 0.1f, 0.05f)).magnitude < 1e-5f);
		// the dialog's answer 18
		Send("GlobalControl ResetFreeMove");
		Assert.Equal(Vector3.zero, bow.position);
	}

	[Fact]
	public void FittingBakesTheCopyOnTheHeadBone()
	{
		Transform hair = Edit();
		FitHair2HeadScript fit = hair.GetComponent<FitHair2HeadScript>();
		Assert.True(fit.Cloned && !fit.Baked);
		GameObject.Find("HeadBones/Bip_Head").transform.position = new Vector3(0, 0.3f, 0);
		Send("GlobalControl FitAllAccs", "GlobalControl RebakeAll_y");
		Assert.True(fit.Baked);
		MeshFilter copy = fit.HairObjectsRender[0].GetComponentsInChildren<MeshFilter>()[0];
		Assert.Equal(new Vector3(0.1f, 0.5f, 0), copy.transform.TransformPoint(copy.sharedMesh.vertices[3]));
		Assert.NotNull(copy.GetComponent<MeshCollider>());
		Assert.False(hair.GetComponentsInChildren<SkinnedMeshRenderer>()[0].enabled);
	}

	// Every tool's edit, then the suit as the save writes it (SuitToJson, as SaveSuitProce runs it), loaded back.
	[Fact]
	public void TheSuitSavedAndLoadedBackKeepsTheEdits()
	{
		Transform hair = Edit();
		Send("GlobalControl SetShowMatButton true", "AccButton(Clone) SelectThis true", "MatButton(Clone)#1 SelectThis true", "ChannelButton(Clone)#1 SelectThisChannel true", "Green set_value 1", "Red set_value 0.5");
		Send("MorphSlider(Clone) set_value 50", "ParaSlider(Clone)#1 set_value 150");
		Send("GlobalControl ShowDefaultFreeMovePanel true", "GlobalControl SetFreeMoveMode true");
		Tap();
		Send("MatButton(Clone) SelectThis true", "GlobalControl SetBrushMode true");
		Tap();
		Send("GlobalControl ShowDefaultMagniPanel true", "GlobalControl SetMagnitoMode true");
		Tap("560 960");
		Send("GlobalControl ShowDefaultMagniPanel false");
		Color brushed = hair.GetComponent<ObjectSlotScript>().BrushShave.GetComponent<HairPaintBrushShaveScript>().BakedTexture[0].GetPixel(0, 255);
		Color warped = hair.GetComponent<SquashSetScript>().BakedTexture.GetPixel(0, 0);
		Assert.True(brushed.r < 0.9f && warped.r < 0.45f);
		GameObject g = GameObject.Find("GlobalControl");
		SaveLoadSuitJSScript save = g.GetComponent<SaveLoadSuitJSScript>();
		save.StartCoroutine(save.SuitToJson(g.GetComponent<SuitSlotScript>().GetAllAccsUSaveOnly(), "s1", false, true));
		Program.Settle();
		Suit("back", GameObject.Find("SceneManager").GetComponent<SceneManagerScript>().LastSaveString);
		Assert.Empty(StandInPlayer.Exceptions);

		Transform back = GameObject.Find("HairParent").transform.GetChild(0);
		Assert.True(hair == null && back != null);
		ObjectSlotScript slot = back.GetComponent<ObjectSlotScript>();
		Assert.Equal(new Color(0, 1, 1, 1), back.GetComponent<ClickAndSelectScript>().Mats[0].GetColor("_SpecColor"));
		Assert.Equal(50, slot.ObjectMorph[0]);
		Assert.True((back.Find("BowRoot/Bow").position - new Vector3(0, 0.1f, 0.05f)).magnitude < 1e-4f);
		Assert.Equal(150, back.GetComponent<ClickAndSelectScript>().ProMats[0].GetProceduralFloat("HairNumber"));
		Assert.Equal(brushed, slot.BrushShave.GetComponent<HairPaintBrushShaveScript>().BakedTexture[0].GetPixel(0, 255));
		Assert.Equal(warped, back.GetComponent<SquashSetScript>().BakedTexture.GetPixel(0, 0));
	}

	static string Group(string color, int style, string slots) => "{\"Color\":[" + color + "],\"MatValue\":[\"0.5\",\"0.5\"],\"partStyleID\":\"" + style + "\"" + slots + "}";

	// A head, the style list (the style "mask_style" downloaded), a suit with the complex mask as it starts (all
	// parts in group 0, two empty groups and the eraser), the free view on, group 1 chosen and painted by a touch
	// on the middle part.
	static ComplexAcc Mask()
	{
		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		Directory.CreateDirectory(StartTests.Pdp("mask_style"));
		File.WriteAllBytes(StartTests.Pdp("mask_style/mask_style"), "mask_style"u8.ToArray().Select(b => (byte)(b ^ 8)).ToArray());
		StartTests.Send("CompStyleList set_isOn true");
		string mask = "{\"partGroups\":[" + string.Join(",", Group("\"0.5\",\"0.5\",\"0.5\"", 0, ",\"Slots\":[\"0\",\"1\",\"2\"]"), Group("\"1\",\"0\",\"0\"", 0, ""), Group("\"0\",\"0\",\"1\"", 0, ""), Group("\"0\",\"0\",\"0\"", 1, "")) + "],\"partstyles\":[{\"StyleURL\":\"\"},{\"StyleURL\":\"\"}]}";
		Suit("mask", "{\"id\":\"6\",\"Accessories\":[{\"name\":\"Mask\",\"slot\":0,\"url\":\"\",\"color\":[],\"complex\":" + mask + "}]}");
		Send("GlobalControl SwitchCamera 2", "GroupToggle(Clone)#1 SelectThisGroup true");
		Tap();
		return GameObject.Find("GlobalControl").GetComponent<ComplexControlScript>().ComplexAcc.GetComponent<ComplexAcc>();
	}

	[Fact]
	public void APartPaintedByTouchTakesTheGroupUndoAndRedo()
	{
		ComplexAcc acc = Mask();
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(4, acc.PartsGroup.Length);
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
		Send("GlobalControl UndoPaint");
		Assert.Equal(new[] { 0, 0, 0 }, acc.PartInGroup);
		Send("GlobalControl RedoPaint");
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
	}

	[Fact]
	public void AGroupsStyleSpecAndGlossAreKeptBySaveAndLoad()
	{
		Mask();
		Send("StyleButton(Clone)#1 SelectThisStyle", "SpecSlider set_value 0.8", "GlossSlider set_value 0.3");
		GameObject g = GameObject.Find("GlobalControl");
		SaveLoadSuitJSScript save = g.GetComponent<SaveLoadSuitJSScript>();
		save.StartCoroutine(save.SuitToJson(g.GetComponent<SuitSlotScript>().GetAllAccsUSaveOnly(), "s2", false, true));
		Program.Settle();
		Suit("back", GameObject.Find("SceneManager").GetComponent<SceneManagerScript>().LastSaveString);
		Assert.Empty(StandInPlayer.Exceptions);
		ComplexAcc acc = g.GetComponent<ComplexControlScript>().ComplexAcc.GetComponent<ComplexAcc>();
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
		Transform group = acc.PartsGroup[1];
		Assert.Equal("mask_style", group.GetComponent<ComplexAccGroupScript>().GroupStyleObj.GetComponent<ComplexAccStyleScript>().StyleURL);
		Assert.Equal("mask_style(Clone)-BakedPart-1-part1", Assert.Single(group.GetComponent<Array2DCScript>().Tms).name);
		Material m = Assert.Single(group.GetComponent<Array2DCScript>().Mats);
		Assert.Equal(0.8f, m.GetFloat("_SpecValue"));
		Assert.Equal(0.3f, m.GetFloat("_GlossValue"));
		Assert.Equal(Color.red, m.color);
	}

	[Fact]
	public void DeleteRemovesTheSelection()
	{
		Transform hair = Edit();
		// the dialog's answer 6
		Send("GlobalControl DelSelection_y");
		Assert.Equal("", string.Join("\n", StandInPlayer.Exceptions));
		Assert.True(hair == null);
		Assert.Equal(0, GameObject.Find("HairParent").transform.childCount);
	}

	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// A 5x5 grid plane from -2 to 2 (uv 0..1), seen by an orthographic camera 192 px per unit.
	static LiquifyPlaneScript LiquifyPlane(out Mesh mesh)
	{
		Camera cam = new GameObject("Cam2D").AddComponent<Camera>();
		cam.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);
		Vector3[] v = new Vector3[25];
		Vector2[] uv = new Vector2[25];
		int[] tri = new int[96];
		for (int y = 0, t = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
			{
				v[y * 5 + x] = new Vector3(x - 2, y - 2, 0);
				uv[y * 5 + x] = new Vector2(x / 4f, y / 4f);
				if (x < 4 && y < 4)
					foreach (int k in new[] { 0, 5, 1, 1, 5, 6 }) tri[t++] = y * 5 + x + k;
			}
		mesh = new Mesh { vertices = v, uv = uv, triangles = tri };
		GameObject plane = new GameObject("PhotoPlane");
		plane.AddComponent<MeshFilter>().sharedMesh = mesh;
		LiquifyPlaneScript liq = new GameObject("LiqufyControll").AddComponent<LiquifyPlaneScript>();
		liq.Camera2D = cam;
		liq.PlaneObj = plane.transform;
		liq.PlaneObjs = new Transform[0];
		liq.NeibVerts = new Transform[6];
		liq.NeibVerts[0] = Child("Neib0", liq.transform);
		liq.NeibVerts[0].gameObject.AddComponent<Array2DScript>();
		GameObject brush = new GameObject("Brush");
		liq.ShiftBrush = brush.AddComponent<RectTransform>();
		brush.AddComponent<Image>();
		liq.ShiftBrushRadius = 100; // 225 px on the 1080-wide screen
		liq.ShiftBrushFlow = 1;
		liq.StartCoroutine(liq.Inite());
		StandInPlayer.Frames(10);
		return liq;
	}

	[Fact]
	public void LiquifyShiftMovesVerticesUnderTheBrushAndBackPullsThemToTheSnapshot()
	{
		StandInPlayer.Reset();
		LiquifyPlaneScript liq = LiquifyPlane(out Mesh _);
		Assert.True(liq.Inited);
		Mesh mesh = liq.PlaneObj.GetComponent<MeshFilter>().mesh;

		liq.SetShiftOn(true);
		StandInPlayer.SetMouse(new Vector3(540, 960, 0), 0, true);
		liq.BeginDrag();
		StandInPlayer.SetMouse(new Vector3(636, 960, 0), 0, true); // half a unit to the right
		liq.Drag();
		// the centre vertex is 96 px from the cursor: 0.5 * (225 - 96) / 225
		Assert.Equal(0.2867f, mesh.vertices[12].x, 3);
		Assert.Equal(0f, mesh.vertices[12].y, 4);
		Assert.Equal(-2f, mesh.vertices[10].x, 4);

		liq.SetBackOn(true);
		liq.Drag();
		Assert.InRange(mesh.vertices[12].x, 0.2f, 0.28f);

		// relax pulls the centre toward its neighbours' average
		float before = mesh.vertices[12].x;
		liq.SetSmoothOn(true);
		liq.Drag();
		Assert.InRange(mesh.vertices[12].x, 0f, before - 0.05f);

		liq.ReverseInite();
		Assert.Equal(0f, mesh.vertices[12].x, 4);
	}

	static Transform Shown(string name, Material mat)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<MeshRenderer>().sharedMaterial = mat;
		return g.transform;
	}

	static Material Mat() { return new Material(Shader.Find("Unlit/Texture")); }

	[Fact]
	public void CommittingAStampCapturesTheCompositeIntoThePhotoAndStartsABlankStamp()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<hh>().Jmap = new Texture2D(64, 48);
		WaitingLogoScript wait = gc.AddComponent<WaitingLogoScript>();
		wait.isWaiting = true;
		wait.enabled = false;
		StampControllScript st = new GameObject("StampControlS").AddComponent<StampControllScript>();
		st.GlobalControl = gc.transform;
		st.RenderArea = new Rect(0, 0, 64, 48);
		st.StampObj = Shown("Stamp", Mat());
		st.StampObj.gameObject.AddComponent<flashColorScript>();
		st.StampObj.localPosition = new Vector3(1, 2, 0.3f);
		st.StampRObj = new GameObject("StampR").transform;
		st.StampR2Obj = new GameObject("StampR2").transform;
		st.PointerFlash = new GameObject("PointerFlash").AddComponent<RectTransform>();
		st.PointerFlash.gameObject.SetActive(false);
		st.theCamRender = new GameObject("CamRender").AddComponent<Camera>();
		st.tmpCam2D = new GameObject("tmpCam2D").AddComponent<Camera>();
		st.EraseCanvas = Shown("EraseCanvas", Mat());
		Texture2D earlier = new Texture2D(64, 48);
		Material comp = Mat();
		comp.mainTexture = earlier;
		st.StampComp = Shown("StampComp", comp);
		st.StampCompMat = Mat();
		st.StampCompRenderMat = Mat();
		st.PlaneHair = new[] { new GameObject("PlaneHair").transform };
		st.PhotoPlaneCroped = new GameObject("PhotoPlaneCroped").transform;
		st.JsonMask = new GameObject("JsonMask").transform;
		st.AllStampComp = new[] { new GameObject("face image").transform };
		st.CanvasObj = Shown("Canvas", Mat());
		st.photoAllMat = Mat();
		st.canvasTexture = new RenderTexture(64, 48, 0);
		st.StampMaskMat = Mat();
		st.PhotoMats = new[] { Mat(), Mat() };
		st.brushContainer = new GameObject("brushes").transform;
		Child("stroke", st.brushContainer);
		st.PhotoImageCroped = new Texture2D(64, 48);
		st.EraserMap = new Texture2D(64, 48);
		st.StampImage = new Texture2D(64, 48);

		st.StartCoroutine(st.CompleteNewStamp_y(0, "test"));
		StandInPlayer.Frames(40);

		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(64, st.finalImage.width);
		Assert.Same(st.finalImage, st.PhotoMats[1].mainTexture);
		Assert.Same(st.finalImage, st.StampObj.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex"));
		// the composite shows the new capture, with the painted stamp as its decal, over the earlier stamps
		Assert.Same(st.StampCompImage, st.StampComp.GetComponent<Renderer>().material.mainTexture);
		Assert.Same(st.StampCompPaintImage, st.StampCompRenderMat.GetTexture("_Decal"));
		Assert.Same(earlier, st.StampCompMat.mainTexture);
		Assert.Same(st.EraserMap, st.EraseCanvas.GetComponent<Renderer>().material.GetTexture("_MainMask"));
		// a blank half-size stamp, at paint depth in the centre, with the strokes gone
		Assert.Equal(new Vector2(32, 24), new Vector2(st.StampImage.width, st.StampImage.height));
		Assert.Equal(Color.black, st.StampImage.GetPixel(5, 5));
		Assert.Same(st.StampImage, st.StampMaskMat.mainTexture);
		Assert.Equal(new Vector3(0, 0, 0.3f), st.StampObj.localPosition);
		Assert.Equal(0, st.brushContainer.childCount);
	}

	static Transform Locator(Transform parent, Vector3 pos, Color color)
	{
		Transform l = Child("Locator", parent);
		l.position = pos;
		HairGroupLocatorScript loc = l.gameObject.AddComponent<HairGroupLocatorScript>();
		loc.InGroup = new GameObject("Group").transform;
		loc.InGroup.gameObject.AddComponent<HairGroupScript>().GroupColor = color;
		return l;
	}

	[Fact]
	public void ScatteredStrandsLieOnTheHeadAndTakeTheNearestGroupsColour()
	{
		StandInPlayer.Reset();
		HairGroupSplitScript split = new GameObject("HairGroupSplit").AddComponent<HairGroupSplitScript>();
		split.HeadMesh = new GameObject("Head");
		split.HeadMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0) },
			normals = new[] { Vector3.back, Vector3.back, Vector3.back },
			triangles = new[] { 0, 1, 2 }
		};
		split.HairDesity = 2; // twice the area 2: 8 strands, give or take the rounding jitter
		split.HairObj = new GameObject("Strand").transform;
		split.HairObj.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		split.HairObj.gameObject.AddComponent<HairLineScript>().RanVs = new float[0];
		split.HairObjParent = new GameObject("Strands").transform;
		split.HairObjs = new Transform[0];
		split.AreaPoints = new Vector3[0];
		split.HairGroupLocatorParent = new GameObject("Locators").transform;
		Locator(split.HairGroupLocatorParent, Vector3.zero, Color.red);
		Locator(split.HairGroupLocatorParent, new Vector3(2, 0, 0), Color.blue);

		split.ScatterHair();
		StandInPlayer.Frame();

		Assert.InRange(split.HairObjs.Length, 8, 9);
		Assert.Equal(10 * split.HairObjs.Length, split.AreaPoints.Length, 10f);
		foreach (Transform h in split.HairObjs)
		{
			Vector3 p = h.position;
			Assert.True(p.x >= 0 && p.y >= 0 && p.x + p.y <= 2.0001f && Mathf.Abs(p.z) < 1e-4f);
			Assert.True((h.up - Vector3.back).magnitude < 1e-4f);
			Assert.Equal(p.x < 1 ? Color.red : Color.blue, h.GetComponent<Renderer>().sharedMaterial.color);
		}
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
