using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests
{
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

	[Fact]
	public void HairFitsToTheHeadBonesAndTheBakedCopyFollowsThem()
	{
		StandInPlayer.Reset();
		Transform head = new GameObject("HeadBones").transform;
		Child("Bip_Head", head).position = new Vector3(0, 2, 0);

		// The hair: a bone parent and one skinned part weighted to the bone "Bip_Head" at the origin.
		FitHair2HeadScript fit = new GameObject("hair01").AddComponent<FitHair2HeadScript>();
		fit.gameObject.AddComponent<ClickAndSelectScript>();
		fit.HairBoneParent = Child("Bones", fit.transform);
		Transform bone = Child("Bip_Head", fit.HairBoneParent);
		Child("Bip_Tail", fit.HairBoneParent).position = new Vector3(5, 0, 0);
		Transform root = Child("Hair", fit.transform);
		SkinnedMeshRenderer skin = Child("strand", root).gameObject.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) },
			triangles = new[] { 0, 1, 2 },
			boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } },
			bindposes = new[] { Matrix4x4.identity }
		};
		skin.bones = new[] { bone };
		fit.HairObjects = new[] { root };

		SuitSlotScript slots = new GameObject("GlobalControl").AddComponent<SuitSlotScript>();
		slots.AccessoriesUnique = new[] { fit.transform };
		slots.headBoneParent = head;
		slots.FitAllAccs();
		StandInPlayer.Frame();
		Assert.Equal(new Vector3(0, 2, 0), bone.position);
		Assert.Equal(new Vector3(5, 0, 0), fit.HairBoneParent.Find("Bip_Tail").position);
		head.GetChild(0).position = new Vector3(0, 3, 0);
		slots.FitAllAccs();
		StandInPlayer.Frame();
		Assert.Equal(new Vector3(0, 3, 0), bone.position);

		fit.StartCloneMesh();
		StandInPlayer.Frames(10);
		fit.StartReBakeMesh();
		StandInPlayer.Frames(10);
		Assert.True(fit.Baked);
		Transform baked = fit.HairObjectsRender[0].GetChild(0);
		Assert.Equal(new Vector3(1, 3, 0), baked.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
		Assert.True(baked.GetComponent<MeshRenderer>().enabled);
		Assert.False(skin.enabled);
		Assert.NotNull(baked.GetComponent<MeshCollider>());
	}

	// An accessory with two materials: group 0 (colour slot 0) and group 1 (colour slot 1).
	static HairModifyScript ColourPanel(out Material m0, out Material m1)
	{
		HairModifyScript hm = new GameObject("GlobalControl").AddComponent<HairModifyScript>();
		hm.ColorSlider = new Slider[3];
		for (int i = 0; i < 3; i++) hm.ColorSlider[i] = new GameObject("ColorSlider" + i).AddComponent<Slider>();
		GameObject acc = new GameObject("hat01");
		ClickAndSelectScript cs = acc.AddComponent<ClickAndSelectScript>();
		m0 = new Material(Shader.Find("Standard")) { color = new Color(1, 1, 1, 0.5f) };
		m1 = new Material(Shader.Find("Standard")) { color = Color.white };
		cs.Mats = new[] { m0, m1 };
		cs.MatsGroup = new[] { 0, 1 };
		cs.ColorMatGroup = new[] { 0, 1 };
		cs.ColorChannelGroup = new[] { 0, 0 };
		acc.AddComponent<ObjectSlotScript>().ObjectColor = new[] { Color.white, Color.white };
		common.CurrentSelected = acc.transform;
		hm.hairMaterial = new[] { m0 }; // group 0, as SelectAcc_y picks them
		hm.ColorSlider[1].value = 1; // hue 0, saturation 1
		hm.ColorSlider[2].value = 1; // value 1: red
		return hm;
	}

	[Fact]
	public void HairColourSlidersTintTheMaterialsOfTheChosenColourSlot()
	{
		StandInPlayer.Reset();
		HairModifyScript hm = ColourPanel(out Material m0, out Material m1);
		hm.HairColorR(0);
		Assert.Equal(new Color(1, 0, 0, 0.5f), m0.color);
		Assert.Equal(Color.white, m1.color);
		Assert.Equal(new Color(1, 0, 0, 0.5f), common.CurrentSelected.GetComponent<ObjectSlotScript>().ObjectColor[0]);

		// Slot 1 tints group 1, also when the selection has no group-0 material.
		hm.hairMaterial = new Material[0];
		hm.ColorTID = 1;
		hm.HairColorG(1);
		Assert.Equal(Color.red, m1.color);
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

	[Fact]
	public void ValueSliderSetsTheSlotsValueChannelAndKeepsItsColour()
	{
		StandInPlayer.Reset();
		HairModifyScript hm = ColourPanel(out Material m0, out Material _);
		hm.HairColorR(0);
		common.CurrentSelected.GetComponent<ClickAndSelectScript>().ValueChannelGroup = new[] { 1 };
		hm.SetFloatValue(0.7f);
		Assert.Equal(0.7f, m0.GetFloat("_SpecValue"));
		Assert.Equal(new Color(1, 0, 0, 0.5f), common.CurrentSelected.GetComponent<ObjectSlotScript>().ObjectColor[0]);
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
