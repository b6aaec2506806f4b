// The start: stands in for the Unity player (scene 0 and the head scene, build index 1, with the objects
// and fields that the jobs read; the head scene's parts are built in the other Program.*.cs files), for the
// native app, which sends each line of standard input `Object Method [argument]` as UnitySendMessage, and
// for the user, whose touches on the screen come as `Input ...` lines.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Program
{
	public static void Main(string[] args)
	{
		BuildScenes();
		Settle();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A value that is not of the type the method takes is refused, as the player refuses it.
			try { Send(line); }
			catch (FormatException e) { Debug.LogError(line + ": " + e.Message); }
			Settle();
		}
	}

	// One input line: `Input mouse x y [down [button]|up]` or `Input touch [x1 y1 [x2 y2]]` (the device's screen),
	// else `Object Method [argument]`, the argument typed as the method takes it (int, float, bool), as a
	// button, slider or toggle of the scene passes its value. The store's answers come from the store alone,
	// and a control that is not interactable (a locked row) takes no line, as the screen gives it nothing. A
	// click on a control comes as a tap on it: pressed a frame before the click, released after it.
	public static void Send(string line)
	{
		string[] p = line.Trim().Split(' ', 3);
		if (p.Length < 2) return;
		if (p[0] == "Input") { Pointer(p[1], p.Length > 2 ? p[2] : ""); return; }
		if (p[1] == "AnswerPay" || p[1] == "BuyDone" || p[1] == "SetPayed") { Debug.LogError(p[1] + " is the store's answer"); return; }
		GameObject o = Find(p[0]);
		if (o == null) { Debug.LogError("SendMessage: object " + p[0] + " not found!"); return; }
		Selectable control = o.GetComponent<Selectable>();
		if (control != null && !control.interactable) { Debug.LogError(p[0] + " is not interactable"); return; }
		bool tap = control != null && p[1] == "OnPointerClick";
		if (tap) { StandInPlayer.SetMouse(o.transform.position, 0, true); StandInPlayer.Frame(); }
		o.SendMessage(p[1], p.Length > 2 ? Typed(o, p[1], p[2]) : null, SendMessageOptions.RequireReceiver);
		if (tap) { StandInPlayer.SetMouse(o.transform.position, 0, false); StandInPlayer.Frame(); }
	}

	// `Name#n` in an input line: the n-th (from 0) shown object of that name, as the user picks one of several
	// copies of a button; a plain name is the first one.
	static GameObject Find(string name)
	{
		int k = name.LastIndexOf('#');
		if (k < 0) return GameObject.Find(name);
		int n = int.Parse(name.Substring(k + 1));
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name.Substring(0, k) && t.gameObject.activeInHierarchy && n-- == 0) return t.gameObject;
		return null;
	}

	static object Typed(GameObject o, string method, string arg)
	{
		foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>())
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != method || m.GetParameters().Length != 1) continue;
				Type t = m.GetParameters()[0].ParameterType;
				if (t == typeof(string)) return arg;
				if (t == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
				if (t == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
				if (t == typeof(bool)) return bool.Parse(arg);
			}
		return arg;
	}

	static bool pressed, dragging;
	static int button;

	// The screen: sets the stand-in's Input for the next frames and sends the view's pointer events as the
	// scene's event trigger on the view does (the first move after a press begins a drag; a release ends
	// it, or is a click when there was no drag). A mouse press holds button 0 (left) or the one given (1
	// right, 2 middle) until its release. `Input touch` with no points lifts every finger.
	static void Pointer(string kind, string args)
	{
		string[] a = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		bool mouse = kind == "mouse";
		int n = a.Length - (mouse && a.Length > 2 ? 1 : 0);
		Vector2[] points = new Vector2[n / 2];
		for (int i = 0; i < points.Length; i++) points[i] = new Vector2(float.Parse(a[2 * i], CultureInfo.InvariantCulture), float.Parse(a[2 * i + 1], CultureInfo.InvariantCulture));
		bool down = mouse ? (a.Length > 2 ? a[2] == "down" : pressed) : points.Length > 0;
		if (!mouse) StandInPlayer.SetTouches(points);
		if (mouse && a.Length > 2 && a[2] == "down") button = a.Length > 3 ? int.Parse(a[3]) : 0;
		StandInPlayer.SetMouse(points.Length > 0 ? (Vector3)points[0] : Input.mousePosition, mouse ? button : 0, down);
		StandInPlayer.Frame();
		CameraControllScript view = Scene.GetComponent<CameraControllScript>();
		BaseEventData e = new BaseEventData();
		try
		{
			if (down && !pressed) pressed = true;
			else if (down)
			{
				if (!dragging) { dragging = true; view.DragBegin(e); }
				view.Drag(e);
			}
			else if (pressed)
			{
				pressed = false;
				if (dragging) { dragging = false; view.DragEnd(e); }
				else view.PointClick(e);
			}
		}
		catch (Exception ex) { Debug.LogException(ex, view); }
	}

	// Runs frames until no coroutine is left and the waiting overlay is down (or a long time has passed).
	public static void Settle()
	{
		StandInPlayer.Frame();
		for (int i = 0; i < 9000 && (StandInPlayer.Busy || common.Waiting); i++) StandInPlayer.Frame();
	}

	// A scene object: its serialized fields come out of the scene file set, as the player gives them
	// (arrays empty, strings empty), before the caller fills in what the paths read.
	public static T Add<T>(GameObject g) where T : Component
	{
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue(c) == null && !f.IsNotSerialized)
			{
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string)) f.SetValue(c, "");
			}
		return c;
	}

	static GameObject Obj(string name, Transform parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	static RectTransform Ui(string name, Transform parent)
	{
		GameObject g = Obj(name, parent);
		return g.AddComponent<RectTransform>();
	}

	static T Ui<T>(string name, Transform parent) where T : Component => Add<T>(Ui(name, parent).gameObject);

	// Scene 0 (SceneManagerScript) now, and the head scene for build index 1.
	public static void BuildScenes()
	{
		pressed = dragging = false;
		GameObject sm = Obj("SceneManager", null);
		sm.SetActive(false);
		SceneManagerScript s = Add<SceneManagerScript>(sm);
		s.ShowPc = Ui("ShowPc", sm.transform);
		s.CoverPanel = Ui("CoverPanel", sm.transform);
		s.LoadTimeText = Ui<Text>("LoadTimeText", sm.transform);
		s.ScriptStObj = Obj("Script", sm.transform).transform;
		s.ScriptStObj.gameObject.SetActive(false);
		sm.SetActive(true);
		StandInPlayer.RegisterScene(1, BuildHead);
		// A downloaded accessory bundle (the file <name>/<name> under persistentDataPath): a hair style.
		RegisterAccessory("hair", "Hair", 1, Color.gray);
	}

	// The head scene: the root "Script" (ScriptJs, the target of the native app's messages), GlobalControl
	// with its managers, CacuFace with CaculateFaceScript.
	// The head scene's GlobalControl, its root and canvas, as the parts of the scene built in the other
	// files of Program find them.
	static GameObject Scene;
	static Transform Root, Canvas;

	// The parts of the head scene that the step flow, the face, the catalogue, the editing tools and the
	// render read, each built in its own file.
	static partial void BuildFlow(ScriptJs js, CaculateFaceScript cf);
	static partial void BuildFace(ScriptJs js, CaculateFaceScript cf);
	static partial void BuildCatalogue(ScriptJs js, CaculateFaceScript cf);
	static partial void BuildTools(ScriptJs js, CaculateFaceScript cf);
	static partial void BuildRender(ScriptJs js, CaculateFaceScript cf);

	static void BuildHead()
	{
		GameObject root = Obj("Script", null);
		root.SetActive(false);
		Transform r = Root = root.transform;
		ScriptJs js = Add<ScriptJs>(root);
		GameObject g = Scene = Obj("GlobalControl", r);
		js.GlobalControl = g.transform;
		CaculateFaceScript cf = Add<CaculateFaceScript>(Obj("CacuFace", r));
		js.CacuFace = cf.transform;
		js.PageCount = 2;
		js.SlightParent = Obj("Slight", r).transform;
		js.ArlightParent = Obj("ArLight", r).transform;
		js.Camera3D = Add<Camera>(Obj("Camera3D", r));
		js.StampControl = Obj("StampControl", Obj("StampPanel", r).transform).transform;
		Transform ui = Canvas = Ui("Canvas", r);
		js.CoverPanel = Ui("Cover", ui);
		js.CoverText = Ui<Text>("CoverText", js.CoverPanel);
		js.DraftViewPanel = Ui("DraftView", ui);
		js.ToggleDraftView = Ui<Toggle>("ToggleDraftView", ui);
		js.ToggleDetectFaceLocal = Ui<Toggle>("ToggleDetectFaceLocal", ui);
		js.RefStyleList = Ui<Toggle>("RefStyleList", ui);
		js.DeleteStyleDoneToggle = Ui<Toggle>("DeleteStyleDone", ui);
		js.PageSlider = Ui<Slider>("PageSlider", ui);
		js.fileNameText = Ui<Text>("fileName", ui);
		ShowTipScript tip = Ui<ShowTipScript>("TipImage", ui);
		js.TipImage = tip.GetComponent<RectTransform>();
		tip.GlobalControl = g.transform;
		tip.TargetPos = Uis("TipTarget", 10, ui);
		tip.ShowPos = Ui("TipShow", ui);
		tip.HelpIcon = Ui("HelpIcon", ui);
		tip.TouchTip = Ui<Image>("TouchTip", ui).GetComponent<RectTransform>();
		Add<FadeOutScript>(tip.TouchTip.gameObject);
		tip.PopUp = new[] { true, true, true, true, true, true, true, true, true, true };
		tip.ShowTime = new int[10];

		FlowSetScript flow = Add<FlowSetScript>(g);
		flow.NextButtonTextPanel = Ui<UISwitchScript>("NextButtonText", ui).GetComponent<RectTransform>();
		flow.TitleTextPanel = Ui<UISwitchScript>("TitleText", ui).GetComponent<RectTransform>();
		Add<UISwitchScript>(g);
		WaitingLogoScript wait = Add<WaitingLogoScript>(g);
		RectTransform help = Ui("Help", ui);
		ShowHelpScript showHelp = Add<ShowHelpScript>(help.gameObject);
		showHelp.HelpImageButton = Ui("HelpButton", help);
		showHelp.WaitingHelp = wait.WaitingHelp = Ui("WaitingHelp", help);
		wait.WaitingPanel = Ui<Image>("WaitingPanel", ui).GetComponent<RectTransform>();
		wait.WaitingCenter = Ui("WaitingCenter", wait.WaitingPanel);
		wait.WaitingLogo = Uis("WaitingLogo", 2, wait.WaitingPanel);
		wait.WaitingPText = Ui("WaitingPText", wait.WaitingPanel);
		wait.ProceText = Ui<Text>("ProceText", wait.WaitingPanel);
		hh h = Add<hh>(g);
		Add<Pjson>(g);
		h.imagePlane = Obj("imagePlane", r);
		h.imagePlane2 = Obj("imagePlane2", r);
		h.markParent = Obj("marks", r).transform;
		foreach (string n in LandmarkNames()) Obj(n, h.markParent);
		TimeSlider ts = Add<TimeSlider>(g);
		ts.cacuface = cf.transform;
		ts.StampControl = js.StampControl;
		LocalizeControlScript loc = Add<LocalizeControlScript>(g);
		loc.Langs = new[] { "zh_cn", "zh_tw", "en_us" };
		loc.LangParent = new Transform[] { ui };
		// A localized label: one variant per language, the one of the current language shown.
		RectTransform title = Ui("TitleLabel", ui);
		Add<LocalizeSetScript>(title.gameObject).LocalizeObjs = Array.ConvertAll(loc.Langs, l => Ui<Text>(l, title).gameObject);
		Add<IsAndoridScript>(g);
		CameraControllScript cam = Add<CameraControllScript>(g);
		cam.cacuface = cf.transform;
		Add<SolveModeScript>(g).CoverText = js.CoverText;
		Add<SaveModelScript>(g).cacuface = cf.transform;
		SaveLoadSuitJSScript suit = Add<SaveLoadSuitJSScript>(g);
		suit.HairParent = Obj("HairParent", r).transform;
		suit.AccParent = Obj("AccParent", r).transform;
		cam.HairParent = suit.HairParent;
		suit.MaskParent = Obj("MaskParent", r).transform;
		Add<Array2DCScript>(suit.MaskParent.gameObject).Nums = new[] { -1, -1 };
		suit.LoadTimeText = Ui<Text>("SuitLoadTime", ui);
		suit.LoadSuitData = Ui<Text>("LoadSuitData", ui);
		Add<SuitSlotScript>(g);
		BakeFaceTextureScript bake = Add<BakeFaceTextureScript>(g);
		bake.FaceMat = new Material(Shader.Find("Standard"));
		bake.FaceViewMat = new Material(Shader.Find("Standard"));
		Add<AskUIScript>(g);
		Add<NewFeatureTipScript>(g).NFPanel = Ui("NewFeaturePanel", ui);
		g.GetComponent<NewFeatureTipScript>().NFPanel.gameObject.SetActive(false);
		SolveModeScript solve = g.GetComponent<SolveModeScript>();
		solve.CacuFace = cf.transform;
		solve.PagePanel = Ui("PagePanel", ui);
		solve.Buttons = Uis("SolveButton", 5, ui);

		// The face: the photo plane with one marker per landmark, the face model whose nodes carry
		// landmark names, and the cameras (photo view, aligned view, free 3D view).
		h.imagePlane.transform.rotation = Quaternion.Euler(0, 180, 0);
		h.markParent.rotation = Quaternion.Euler(0, 0, 90);
		cf.GlobalControl = g.transform;
		cf.imagePlane = h.imagePlane;
		cf.SolvedImagePlane = Obj("SolvedImagePlane", Obj("SolvedPlaneParent", r).transform);
		cf.LightsParent = Obj("SolvedLights", r).transform;
		cf.FaceProjector = Add<Projector>(Obj("FaceProjector", r));
		cf.FaceMesh = Obj("FaceMesh", cf.transform);
		Add<FacePaintingScript>(g);
		string[] names = { "contour_left1", "left_eye_center", "contour_chin", "nose_tip", "right_eye_center", "contour_right1" };
		Vector3[] v = { new Vector3(0.07f, 0.02f, 0), new Vector3(0.03f, 0.03f, 0.03f), new Vector3(0, -0.09f, 0.02f), new Vector3(0, 0, 0.05f), new Vector3(-0.03f, 0.03f, 0.03f), new Vector3(-0.07f, 0.02f, 0) };
		Transform[] nodes = new Transform[6];
		for (int i = 0; i < 6; i++) (nodes[i] = Obj(names[i], cf.transform).transform).localPosition = v[i];
		cf.Left_node = new[] { nodes[0], nodes[1] };
		cf.Mid_node = new[] { nodes[2], nodes[3] };
		cf.Right_node = new[] { nodes[4], nodes[5] };
		cam.cams = new[] { Add<Camera>(Obj("Camera2D", r)), Add<Camera>(Obj("CameraAlign", r)), js.Camera3D };
		cf.Cam2D = cam.cams[0];
		cf.SolvedCamera = cam.cams[1];
		cf.SolvedCamera.fieldOfView = 30;
		cf.SolvedCamera.transform.position = new Vector3(0, 0, 1);
		cam.panels = Uis("CamPanel", 3, ui);
		cam.CamSlider = Ui<Slider>("CamSlider", ui);
		cam.CamMoveParent = Obj("CamMove", r).transform;
		cam.PanelShowIn2D = Ui("PanelShowIn2D", ui);
		cam.imagePlane = cf.SolvedImagePlane.transform;
		cam.imagePlaneCamera = cf.FaceProjector.transform;
		cam.imagePlaneBolder = Obj("imagePlaneBolder", r).transform;
		cam.DraftPanel = js.DraftViewPanel;
		cam.PanelShowInMaskPaint = Uis("MaskPaintPanel", 1, ui);
		cam.PanelMaskPaintUPos = Uis("MaskPaintPos", 2, ui);
		AdjustLightScript light = Add<AdjustLightScript>(g);
		light.ColorPanel = Ui<ShowTipScript>("LightColorPanel", ui).GetComponent<RectTransform>();
		light.ColorPanel.gameObject.SetActive(false);
		light.FingerImage = Ui<Image>("Finger", ui).GetComponent<RectTransform>();
		light.ColorPanel.GetComponent<ShowTipScript>().TargetPos = Uis("LightTip", 7, ui);
		light.cacuFace = cf.transform;
		light.LightButtons = new[] { Ui<Image>("LightButton", ui).GetComponent<RectTransform>() };
		Add<SelectLightScript>(light.LightButtons[0].gameObject);
		light.SelectMark = Ui<Image>("LightSelectMark", ui).GetComponent<RectTransform>();
		LinePointScript lp = Add<LinePointScript>(g);
		lp.CacuFace = cf.transform;
		lp.JsonParent = Obj("Lines", r).transform;
		lp.LinePicked = Obj("LinePicked", r).transform;
		Add<flashColorScript>(lp.LinePicked.gameObject).ObjType = 2;
		lp.LineColor = new Color[2];
		lp.imageFlash = Ui("imageFlash", ui);
		lp.imageFlashP = Ui("imageFlashP", ui);
		SaveLoadSceneScript scene = Add<SaveLoadSceneScript>(g);
		scene.cacuFace = cf.transform;
		scene.PT3dParent = cf.transform;
		scene.PT2dParent = h.markParent;
		scene.ST2dParent = lp.JsonParent;
		scene.Camera3D = cf.SolvedCamera.transform;
		scene.Camera2D = cf.Cam2D;
		scene.Plane3D = cf.SolvedImagePlane.transform;
		ts.LineFited = new bool[3];
		ts.PosObjParent = new[] { h.markParent, cf.transform };
		ts.PosObjParentRef = new Transform[2];
		// Each page's solved camera and photo plane, in frames that the page switch saves and loads (at first
		// where the camera and plane start).
		ts.TranformObj = new[] { cf.SolvedCamera.transform, cf.SolvedImagePlane.transform };
		foreach (Transform t in ts.TranformObj)
			Add<TransformInTime>(t.gameObject).TmFrame = Array.ConvertAll(new int[3], i =>
			{
				Transform f = Obj(t.name + "Page" + i, t.parent).transform;
				f.localPosition = t.localPosition;
				f.localRotation = t.localRotation;
				return f;
			});
		ts.PageButtons = new Button[3];
		for (int i = 0; i < 3; i++) (ts.PageButtons[i] = Ui<Button>("PageButton" + i, ui)).gameObject.AddComponent<Image>();
		ts.PageNextButton = Ui<Button>("PageNext", ui);
		ts.PagePreButton = Ui<Button>("PagePre", ui);
		// The page buttons' clicks switch the pages.
		UnityEngine.Events.UnityAction[] pages = { ts.SwitchPage1, ts.SwitchPage2, ts.SwitchPage3 };
		for (int i = 0; i < 3; i++) UnityEditor.Events.UnityEventTools.AddPersistentListener(ts.PageButtons[i].onClick, pages[i]);
		UnityEditor.Events.UnityEventTools.AddPersistentListener(ts.PageNextButton.onClick, ts.SwitchPageNext);
		UnityEditor.Events.UnityEventTools.AddPersistentListener(ts.PagePreButton.onClick, ts.SwitchPagePre);
		Transform relax = Obj("ContourLine", r).transform;
		relax.gameObject.AddComponent<LineRenderer>();
		Add<DrawLineScript>(relax.gameObject).Target = new[] { h.markParent.Find("contour_left1"), h.markParent.Find("contour_chin"), h.markParent.Find("contour_right1") };
		Add<LiteLineScript>(relax.gameObject).IsPointLite = new[] { true, true, true };
		lp.RelaxLine = new[] { relax };
		HairModifyScript hm = Add<HairModifyScript>(g);
		hm.MagCam = Add<Camera>(Obj("MagCam", r));
		hm.MagCamRT = new RenderTexture(64, 64, 16);
		hm.ClosePanelToggle = Ui<Toggle>("ClosePanel", ui);
		hm.SubGroupBolder = Ui("SubGroupBolder", ui);
		hm.ListContent = Ui("AccList", ui);
		hm.SelectAccTypeToggle = Ui<Toggle>("SelectAccType", ui);
		hm.SelectAccTypeSlider = Ui<Slider>("SelectAccTypeSlider", ui);
		Add<ProMatScript>(g);
		Add<RenderImageScript>(g).CacuFace = cf.transform;
		hm.ColorCountText = Ui<Text>("ColorCount", ui);
		hm.MorphCountText = Ui<Text>("MorphCount", ui);
		hm.ShapePanelSubEn = new bool[4];
		hm.ColorSlider = new[] { Ui<Slider>("Red", ui), Ui<Slider>("Green", ui), Ui<Slider>("Blue", ui) };
		hm.HasMatValue = Ui("HasMatValue", ui);
		hm.ShapeDefaultPanel = Ui("ShapeDefault", ui);
		hm.ShapeCustomPanel = Ui("ShapeCustom", ui);
		hm.InfoPanelToggle = Ui("InfoToggle", ui);
		hm.MatButton = Ui("MatButton", hm.ListContent);
		Add<Toggle>(hm.MatButton.gameObject);
		Add<SelectSubMatScript>(hm.MatButton.gameObject).MatThumb = Ui<Image>("MatThumb", hm.MatButton);
		hm.MatButton.gameObject.SetActive(false);
		EditArUIScript edit = Ui<EditArUIScript>("EditArCanvas", ui);
		hm.EditARcanvas = edit.GetComponent<RectTransform>();
		edit.ToolBar = Ui("ToolBar", edit.transform);
		edit.ToolPanel = Ui("ToolPanel", edit.transform);
		edit.ToolEnable = new bool[10];
		edit.CloseButtonSwitch = Ui<UISwitchScript>("CloseButtons", edit.transform).GetComponent<RectTransform>();
		hairColorPaintScript brush = Add<hairColorPaintScript>(Obj("BrushControl", r));
		hm.BrushSet = flow.BrushControl = brush.transform;
		brush.GlobalControl = g.transform;
		brush.FillBrushPanel = Ui("FillBrush", ui);
		brush.FillColorPanel = Ui("FillColor", ui);
		brush.ButtonParent = Ui("BrushButtons", ui);
		brush.BrushButton = Ui("BrushButton", ui);
		SuitSlotScript slots = g.GetComponent<SuitSlotScript>();
		slots.FaceMesh = cf.FaceMesh.transform;
		slots.ListContent = hm.ListContent;
		slots.AccCountText = Ui<Text>("AccCount", ui);
		// The accessory button template: choosing it selects its accessory.
		slots.AccButton = Ui("AccButton", hm.ListContent);
		SelObjButtonScript sel = Add<SelObjButtonScript>(slots.AccButton.gameObject);
		sel.GlobalControl = g.transform;
		sel.AccNameText = Ui<Text>("AccName", slots.AccButton);
		sel.AccThumbImage = Ui<Image>("AccThumb", slots.AccButton);
		sel.ExpIcon = Ui("AccExp", slots.AccButton);
		Join(Add<Toggle>(slots.AccButton.gameObject), sel.SelectThis);
		PanelPush(slots.AccButton, ui);
		slots.AccButton.gameObject.SetActive(false);
		Add<SquashMeshScript>(g);
		ComplexControlScript complex = Add<ComplexControlScript>(g);
		complex.ToolBar = Ui("AccToolBar", ui);
		PanelPush(complex.ToolBarShow = Ui("AccToolBarShow", ui), ui);
		js.ToggleDetectFaceLocal.onValueChanged.AddListener(on => Detect(js, on));
		// The objects that several parts join: the flow's and the view's links to the face, the lines, the
		// stamps (StampPanel holds the StampControl object with its script) and the liquify plane.
		flow.cacuface = cf.transform;
		flow.startScript = flow.GetComponent<AskUIScript>().startScript = r;
		flow.JsonParent = lp.JsonParent;
		flow.StampControl = js.StampControl.parent;
		flow.StampControlS = cam.StampControl = js.StampControl;
		Add<StampControllScript>(js.StampControl.gameObject).PointerFlash = Ui("StampPointerFlash", ui);
		js.StampControl.GetComponent<StampControllScript>().PointerFlash.gameObject.SetActive(false);
		cam.LiquifyControl = Obj("LiquifyControl", r).transform;
		Add<LiquifyPlaneScript>(cam.LiquifyControl.gameObject).ShiftBrush = Ui<Image>("LiquifyBrush", ui).GetComponent<RectTransform>();
		cam.BrushControl = brush.transform;
		BuildFlow(js, cf);
		BuildFace(js, cf);
		BuildCatalogue(js, cf);
		BuildTools(js, cf);
		BuildRender(js, cf);
		root.SetActive(true);
	}

	// The local face detector (outside this code; in the scene it listens on ToggleDetectFaceLocal): it
	// takes the current page's photo and the landmarks and pose found on it (the files
	// landmark_<photo>.json and <photo>.json beside the photo) and answers FaceDetectComplete or
	// FaceDetectFail.
	static void Detect(ScriptJs js, bool on)
	{
		if (!on) return;
		int page = (int)js.PageSlider.value;
		string photo = Path.Combine(Application.persistentDataPath, common.PicturePath[page]);
		string marks = Path.Combine(Application.persistentDataPath, "landmark_" + common.PicturePath[page] + ".json");
		if (!File.Exists(photo) || !File.Exists(marks)) { js.FaceDetectFail(true); return; }
		Texture2D t = new Texture2D(2, 2);
		t.LoadImage(File.ReadAllBytes(photo));
		common.Photos[page] = t;
		hh h = js.GlobalControl.GetComponent<hh>();
		if (h.JSONs.Length != common.Photos.Length) { h.JSONs = new string[common.Photos.Length]; h.JSONsInfo = new string[common.Photos.Length]; }
		h.JSONs[page] = File.ReadAllText(marks);
		h.JSONsInfo[page] = File.Exists(photo + ".json") ? File.ReadAllText(photo + ".json") : "";
		if (Array.IndexOf(h.JSONs, null) < 0)
		{
			// The landmarks are laid out on the photo plane as the photo's aspect shapes it; the page
			// shown gets its own landmarks back (ReadJson puts page 0's on the markers).
			h.Jmap = common.Photos[0];
			h.fixAspect();
			h.ReadJson();
			int shown = js.GlobalControl.GetComponent<TimeSlider>().CurrentPage;
			foreach (Transform m in h.marks) m.localPosition = m.GetComponent<PostionInTime>().PosFrame[shown];
		}
		js.FaceDetectComplete(true);
	}

	// A control's event joined to its handler, as the inspector joins it.
	static void Join(Slider s, UnityEngine.Events.UnityAction<float> call) => UnityEditor.Events.UnityEventTools.AddPersistentListener(s.onValueChanged, call);
	static void Join(Toggle t, UnityEngine.Events.UnityAction<bool> call) => UnityEditor.Events.UnityEventTools.AddPersistentListener(t.onValueChanged, call);

	static void PanelPush(RectTransform t, Transform ui)
	{
		PanelPushScript push = Add<PanelPushScript>(t.gameObject);
		push.PanelHidePos = Ui(t.name + "Hide", ui);
		push.PanelShowPos = Ui(t.name + "Show", ui);
	}

	static RectTransform[] Uis(string name, int n, Transform parent)
	{
		RectTransform[] a = new RectTransform[n];
		for (int i = 0; i < n; i++) a[i] = Ui(name + i, parent);
		return a;
	}

	// The 83 landmark names of the face analysis JSON (result[0].landmark.<name>), one marker each.
	public static string[] LandmarkNames()
	{
		System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string> { "contour_chin", "nose_contour_lower_middle", "nose_left", "nose_right", "nose_tip", "mouth_left_corner", "mouth_right_corner", "mouth_lower_lip_bottom", "mouth_lower_lip_top", "mouth_upper_lip_bottom", "mouth_upper_lip_top" };
		foreach (string s in new[] { "left", "right" })
		{
			for (int i = 1; i < 10; i++) l.Add("contour_" + s + i);
			for (int i = 1; i < 4; i++) { l.Add("nose_contour_" + s + i); l.Add("mouth_lower_lip_" + s + "_contour" + i); l.Add("mouth_upper_lip_" + s + "_contour" + i); }
			foreach (string e in "bottom center left_corner lower_left_quarter lower_right_quarter pupil right_corner top upper_left_quarter upper_right_quarter".Split(' ')) l.Add(s + "_eye_" + e);
			foreach (string e in "left_corner lower_left_quarter lower_middle lower_right_quarter right_corner upper_left_quarter upper_middle upper_right_quarter".Split(' ')) l.Add(s + "_eyebrow_" + e);
		}
		return l.ToArray();
	}
}
