// The head scene's lights panel, the render (its cameras, the image planes, the materials and captures) and the
// photo editor after it (stamps, liquify), and the view quality switch, as the render and editing jobs read them.
using UnityEngine;
using UnityEngine.UI;
using UnityEditor.Events;

public static partial class Program
{
	static Material Mat(string name) => new Material(Shader.Find(name));

	// A plane with a renderer and a material of its own (art: a placeholder, the material holds the values).
	static Transform Plane(string name, Transform parent)
	{
		GameObject p = Obj(name, parent);
		Add<MeshFilter>(p);
		Add<MeshRenderer>(p).sharedMaterial = Mat(name);
		return p.transform;
	}

	static Texture2D Filled(int w, int h, Color c)
	{
		Texture2D t = new Texture2D(w, h);
		t.SetPixels(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(c, w * h)));
		t.Apply();
		return t;
	}

	// A slider of the scene, joined to its handler.
	static RectTransform SliderTo(string name, Transform parent, UnityEngine.Events.UnityAction<float> handler)
	{
		Slider s = Ui<Slider>(name, parent);
		Join(s, handler);
		return s.GetComponent<RectTransform>();
	}

	static Toggle ToggleTo(string name, Transform parent, UnityEngine.Events.UnityAction<bool> handler)
	{
		Toggle t = Ui<Toggle>(name, parent);
		Join(t, handler);
		return t;
	}

	static partial void BuildRender(ScriptJs js, CaculateFaceScript cf)
	{
		GameObject g = Scene;
		Transform r = Root, ui = Canvas;
		CameraControllScript cam = g.GetComponent<CameraControllScript>();
		BakeFaceTextureScript bake = g.GetComponent<BakeFaceTextureScript>();
		WaitingLogoScript wait = g.GetComponent<WaitingLogoScript>();
		// The hair editing panel, which the render and the light step switch.
		HairModifyScript hm = g.GetComponent<HairModifyScript>();
		hm.hairModifyPanel = Ui<UISwitchScript>("HairModifyPanel", ui).GetComponent<RectTransform>();
		FlowSetScript flow = g.GetComponent<FlowSetScript>();

		// The render: theCam sees the head from the solved camera, theCam2D the image planes under
		// HairImageBase (the crop of the render over the photo).
		RenderImageScript rs = Add<RenderImageScript>(g);
		rs.theCam = Add<Camera>(Obj("RenderCam3D", cf.SolvedCamera.transform));
		rs.theCam.fieldOfView = cf.SolvedCamera.fieldOfView;
		rs.theCam.enabled = false;
		Add<HBAO>(rs.theCam.gameObject);
		Add<UnityStandardAssets.ImageEffects.BlurOptimized>(rs.theCam.gameObject);
		rs.HairImageBase = Obj("HairImageBase", r).transform;
		rs.HairImageBase.position = new Vector3(0, 0, 100);
		rs.theCam2D = Add<Camera>(Obj("RenderCam2D", rs.HairImageBase));
		rs.theCam2D.orthographic = true;
		rs.theCam2D.transform.localPosition = new Vector3(0, 0, 10);
		rs.theCam2D.transform.localRotation = Quaternion.Euler(0, 180, 0);
		rs.theCam2D.enabled = false;
		rs.FaceCropBase = Obj("FaceCropBase", rs.HairImageBase).transform;
		rs.TestObj = Plane("TestObj", rs.HairImageBase).GetComponent<Renderer>();
		rs.PlaneShadow = Plane("PlaneShadow", rs.FaceCropBase);
		rs.PlaneHair = Plane("PlaneHair", rs.FaceCropBase);
		rs.ImgPlanes = new Transform[7];
		rs.ImgPlanes[0] = rs.PlaneShadow;
		rs.ImgPlanes[1] = rs.PlaneHair;
		for (int i = 2; i < 6; i++) rs.ImgPlanes[i] = Plane("ImgPlane" + i, rs.FaceCropBase);
		rs.ImgPlanes[6] = Plane("HairLinePlane", rs.FaceCropBase);
		rs.imagePlane = cf.SolvedImagePlane.GetComponent<MeshRenderer>();
		rs.FaceObj = cf.FaceMesh.GetComponent<MeshRenderer>();
		rs.HeadSphere = Plane("HeadSphere", cf.transform);
		rs.HeadSphere.GetComponent<Renderer>().enabled = false;
		rs.Proj = cf.FaceProjector;
		rs.lines = g.GetComponent<LinePointScript>().JsonParent;
		rs.FaceMat = bake.FaceMat;
		rs.FaceViewMat = bake.FaceViewMat;
		rs.FaceBakedMat = Mat("FaceBaked");
		rs.FaceShadowMat = Mat("FaceShadow");
		rs.FaceMatteMat = Mat("FaceMatte");
		rs.PhotoMat = Mat("Unlit/Texture");
		rs.FlatMat = Mat("Flat");
		rs.FlatBlackMat = Mat("FlatBlack");
		rs.FlatRedMat = Mat("FlatRed");
		rs.HairLightMat = Mat("HairLight");
		rs.ShadowGenMat = Mat("ShadowGen");
		rs.AoGenMat = Mat("AoGen");
		rs.UpMaskMat = Mat("UpMask");
		rs.AOFullMat = Mat("AOFull");
		rs.AONoneMat = Mat("AONone");
		rs.BlackCubeMap = new Cubemap();
		rs.WhiteImage = Filled(16, 16, Color.white);
		rs.HairLightImage = new Texture2D[6];
		rs.LightColors = new Color[6];
		// The crop's border masks, one per set of photo edges the crop touches.
		rs.bolderImage = new Texture2D[16];
		for (int i = 0; i < 16; i++) rs.bolderImage[i] = Filled(4, 4, Color.white);
		rs.bolderMat = new[] { rs.PlaneShadow.GetComponent<Renderer>().sharedMaterial };
		rs.bolderChannel = new[] { "_BolderMask" };
		rs.bolderObj = new[] { rs.ImgPlanes[6] };
		rs.bolderObjChannel = new[] { "_BolderMask" };
		rs.UIpanel = Ui("RenderPanel", ui);
		rs.renderTimeText = Ui<Text>("RenderTimeText", rs.UIpanel);
		rs.HairLineButton = Ui("HairLineButton", rs.UIpanel);
		rs.HasLightPanel = Ui("HasLightPanel", rs.UIpanel);
		rs.NoLightPanel = Ui("NoLightPanel", rs.UIpanel);
		rs.WaterMarkObj = Plane("WaterMark", rs.HairImageBase);
		rs.WaterMarkObj.gameObject.SetActive(false);
		rs.WaterMarkPos = Obj("WaterMarkPos", rs.HairImageBase).transform;
		rs.StampControl = js.StampControl;
		Add<ImageSaveScript>(g);

		// The lights panel: a light's colour sliders (hue, saturation, value) and the shadow sliders
		// (face, hair, light shadow), joined to AdjustLightScript; the hair and shadow planes of the render.
		AdjustLightScript light = g.GetComponent<AdjustLightScript>();
		RectTransform lights = Ui("LightPanel", ui);
		light.SliderColor = new[] { SliderTo("LightColorR", lights, light.LightColorR), SliderTo("LightColorG", lights, light.LightColorG), SliderTo("LightColorB", lights, light.LightColorB) };
		light.SliderShadow = new[] { SliderTo("ShadowFace", lights, light.ShadowFaceInsent), SliderTo("ShadowHair", lights, light.ShadowHairInsent), SliderTo("ShadowLight", lights, light.ShadowLightInsent) };
		light.hairShowPlane = rs.PlaneHair;
		light.hairShadowPlane = rs.PlaneShadow;
		light.hairLinePlane = new[] { rs.ImgPlanes[6] };
		light.ColorShadowPanel = Ui<UISwitchScript>("ColorShadowPanel", lights).GetComponent<RectTransform>();
		light.HairLineSelectMark = Ui<Image>("HairLineSelectMark", lights).GetComponent<RectTransform>();
		light.ShadowSelectMark = Ui<Image>("ShadowSelectMark", lights).GetComponent<RectTransform>();
		light.SelectMarkImage = new[] { new Sprite(), new Sprite(), new Sprite() };
		light.LightButtons[0].GetComponent<SelectLightScript>().GlobalControll = g.transform;

		// The photo editor after render: the stamp (its planes under HairImageBase, its materials and
		// toggles), and the liquify plane over the photo that the view's camera shows.
		StampControllScript st = Add<StampControllScript>(js.StampControl.gameObject);
		st.GlobalControl = g.transform;
		st.theCamRender = rs.theCam2D;
		st.HairImageBase = rs.HairImageBase;
		st.FaceCropBase = rs.FaceCropBase;
		st.PlaneHair = new[] { rs.PlaneHair };
		st.CanvasObj = Plane("StampCanvas", rs.FaceCropBase);
		st.StampObj = Plane("Stamp", rs.FaceCropBase);
		Add<flashColorScript>(st.StampObj.gameObject);
		st.StampComp = Plane("StampComp", rs.FaceCropBase);
		st.StampRObj = Plane("StampR", st.StampObj);
		Add<flashColorScript>(st.StampRObj.gameObject);
		st.StampR2Obj = Plane("StampR2", st.StampObj);
		st.PhotoPlaneCroped = Plane("PhotoPlaneCroped", rs.FaceCropBase);
		st.JsonMask = Plane("JsonMask", rs.FaceCropBase);
		Add<flashColorScript>(st.JsonMask.gameObject);
		Transform edges = Obj("JsonEdges", rs.FaceCropBase).transform;
		st.JsonEdge = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			Transform e = st.JsonEdge[i] = Obj("JsonEdge" + i, edges).transform;
			Add<LineRenderer>(e.gameObject);
			Add<DrawLineScript>(e.gameObject).Target = new[] { Obj("EdgeA", e).transform, Obj("EdgeB", e).transform };
			e.GetChild(1).localPosition = new Vector3(0.5f, 0, 0);
		}
		st.brushContainer = Obj("BrushContainer", rs.FaceCropBase).transform;
		st.PaintControll = Obj("PaintControll", js.StampControl).transform;
		st.LiqufyControll = cam.LiquifyControl;
		st.canvasTexture = new RenderTexture(64, 64, 0);
		st.canvasMaskRT = new RenderTexture(64, 64, 0);
		st.StampMaskMat = Mat("StampMask");
		st.StampCompMat = Mat("StampComp");
		st.StampCompRenderMat = Mat("StampCompRender");
		st.EraserCompMat = Mat("EraserComp");
		st.JsonEdgeMat = Mat("JsonEdge");
		st.JsonEdgeMatA = Mat("JsonEdgeA");
		st.JsonEdgeMatB = Mat("JsonEdgeB");
		st.JsonLineMat = Mat("JsonLine");
		st.photoAllMat = Mat("PhotoAll");
		// The cropped photo and the composed photo shown over it.
		st.PhotoMats = new[] { st.PhotoPlaneCroped.GetComponent<Renderer>().sharedMaterial, Plane("ComposedPhoto", rs.HairImageBase).GetComponent<Renderer>().sharedMaterial };
		st.StampColor = new Color(1, 0.5f, 0, 1);
		st.EraserColor = new Color(0, 0.5f, 1, 1);
		RectTransform stampUi = Ui("StampUi", ui);
		st.StampUiPanel = Add<UISwitchScript>(stampUi.gameObject).GetComponent<RectTransform>();
		st.ImagePointer = Ui("ImagePointer", stampUi);
		st.Buttons = Uis("StampButton", 4, stampUi);
		// Stamp, eraser, light and liquify, one on at a time; add, subtract and move.
		st.ToggleStamp = new[] { ToggleTo("ToggleStamp", stampUi, st.SetStampOn), ToggleTo("ToggleEraser", stampUi, st.SetEraserOn), ToggleTo("ToggleLight", stampUi, st.SetLightMode), ToggleTo("ToggleLiquify", stampUi, st.SetLiquifyMode) };
		ToggleGroup modes = Add<ToggleGroup>(stampUi.gameObject);
		foreach (Toggle t in st.ToggleStamp) t.group = modes;
		st.ToggleAdd = new[] { ToggleTo("TogglePaintAdd", stampUi, st.SetPaintAdd), ToggleTo("TogglePaintSub", stampUi, st.SetPaintSub), ToggleTo("TogglePaintMove", stampUi, st.SetPaintMove) };
		Add<Toggle>(st.Buttons[0].gameObject);

		LiquifyPlaneScript liq = cam.LiquifyControl.GetComponent<LiquifyPlaneScript>();
		Add<Image>(liq.ShiftBrush.gameObject);
		liq.Camera2D = cam.cams[0];
		liq.ShiftBrushRadius = 40;
		liq.ShiftBrushFlow = 0.5f;
		liq.PlaneObj = LiquifyPlane(g.GetComponent<hh>().imagePlane.transform);
		liq.NeibVerts = new Transform[6];
		liq.NeibVerts[0] = Obj("Neib0", cam.LiquifyControl).transform;
		Add<Array2DScript>(liq.NeibVerts[0].gameObject);
		cam.LiquifyControl.gameObject.SetActive(false);

		// The view quality switch.
		Toggle quality = Ui<Toggle>("ViewQuality", ui);
		Join(quality, Add<ViewQualityScript>(quality.gameObject).SwitchQuality);
	}

	// The photo plane's liquify mesh: an 11x11 grid over the plane's 10x10 (local x/y), uv 0..1.
	static Transform LiquifyPlane(Transform photo)
	{
		Vector3[] v = new Vector3[121];
		Vector2[] uv = new Vector2[121];
		int[] tri = new int[600];
		for (int y = 0, t = 0; y < 11; y++)
			for (int x = 0; x < 11; x++)
			{
				v[y * 11 + x] = new Vector3(x - 5, y - 5, 0);
				uv[y * 11 + x] = new Vector2(x / 10f, y / 10f);
				if (x < 10 && y < 10)
					foreach (int k in new[] { 0, 11, 1, 1, 11, 12 }) tri[t++] = y * 11 + x + k;
			}
		Transform p = Plane("LiquifyPlane", photo);
		p.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = v, uv = uv, triangles = tri };
		return p;
	}
}
