// The start: stands in for the Unity player (scene 0 and the head scene, build index 1, with the objects
// and fields that the start and the opening messages read) and for the native app, which sends each line
// of standard input `Object Method [argument]` as UnitySendMessage.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		BuildScenes();
		Settle();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] p = line.Trim().Split(' ', 3);
			if (p.Length < 2) continue;
			StandInPlayer.SendMessage(p[0], p[1], p.Length > 2 ? p[2] : null);
			Settle();
		}
	}

	// Runs frames until no coroutine is left (or a long time has passed).
	public static void Settle()
	{
		StandInPlayer.Frame();
		for (int i = 0; i < 9000 && StandInPlayer.Busy; i++) StandInPlayer.Frame();
	}

	// A scene object: its serialized fields come out of the scene file set, as the player gives them
	// (arrays empty, strings empty), before the caller fills in what the paths read.
	static T Add<T>(GameObject g) where T : Component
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
	}

	// The head scene: the root "Script" (ScriptJs, the target of the native app's messages), GlobalControl
	// with its managers, CacuFace with CaculateFaceScript.
	static void BuildHead()
	{
		GameObject root = Obj("Script", null);
		root.SetActive(false);
		Transform r = root.transform;
		ScriptJs js = Add<ScriptJs>(root);
		GameObject g = Obj("GlobalControl", r);
		js.GlobalControl = g.transform;
		CaculateFaceScript cf = Add<CaculateFaceScript>(Obj("CacuFace", r));
		js.CacuFace = cf.transform;
		js.PageCount = 2;
		js.SlightParent = Obj("Slight", r).transform;
		js.ArlightParent = Obj("ArLight", r).transform;
		js.Camera3D = Add<Camera>(Obj("Camera3D", r));
		js.StampControl = Obj("StampControl", Obj("StampPanel", r).transform).transform;
		Transform ui = Ui("Canvas", r);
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
		tip.TouchTip = Ui("TouchTip", ui);

		FlowSetScript flow = Add<FlowSetScript>(g);
		flow.NextButtonTextPanel = Ui<UISwitchScript>("NextButtonText", ui).GetComponent<RectTransform>();
		flow.TitleTextPanel = Ui<UISwitchScript>("TitleText", ui).GetComponent<RectTransform>();
		Add<UISwitchScript>(g);
		WaitingLogoScript wait = Add<WaitingLogoScript>(g);
		RectTransform help = Ui("Help", ui);
		Add<ShowHelpScript>(help.gameObject).HelpImageButton = Ui("HelpButton", help);
		wait.WaitingHelp = Ui("WaitingHelp", help);
		wait.WaitingPanel = Ui<Image>("WaitingPanel", ui).GetComponent<RectTransform>();
		wait.WaitingCenter = Ui("WaitingCenter", wait.WaitingPanel);
		wait.WaitingLogo = Uis("WaitingLogo", 2, wait.WaitingPanel);
		wait.WaitingPText = Ui("WaitingPText", wait.WaitingPanel);
		wait.ProceText = Ui<Text>("ProceText", wait.WaitingPanel);
		hh h = Add<hh>(g);
		Add<Pjson>(g);
		h.imagePlane = Obj("imagePlane", r);
		h.imagePlane2 = Obj("imagePlane2", r);
		h.markParent = Obj("marks", h.imagePlane.transform).transform;
		foreach (string n in LandmarkNames()) Obj(n, h.markParent);
		TimeSlider ts = Add<TimeSlider>(g);
		ts.cacuface = cf.transform;
		ts.StampControl = js.StampControl;
		Add<LocalizeControlScript>(g).Langs = new[] { "zh_cn", "zh_tw", "en_us" };
		Add<IsAndoridScript>(g);
		CameraControllScript cam = Add<CameraControllScript>(g);
		cam.cacuface = cf.transform;
		Add<SolveModeScript>(g).CoverText = js.CoverText;
		Add<SaveModelScript>(g).cacuface = cf.transform;
		Add<SaveLoadSuitJSScript>(g);
		Add<SuitSlotScript>(g);
		Add<BakeFaceTextureScript>(g);
		Add<AskUIScript>(g);
		Add<NewFeatureTipScript>(g);
		cf.GlobalControl = g.transform;
		cf.imagePlane = h.imagePlane;
		root.SetActive(true);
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
