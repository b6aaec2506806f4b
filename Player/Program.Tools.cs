// The editing tools of the head scene: the panels, templates and sliders that HairModifyScript, FreeMoveControl,
// SquashMeshScript, hairColorPaintScript and ProMatScript read, joined as the scene joins them, the head's fitting
// bones, and the accessory bundle "hair_edit" that a user's suit loads for editing (its parts placeholders made here).
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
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

	static void Join(Slider s, UnityEngine.Events.UnityAction<float> call) => UnityEventTools.AddPersistentListener(s.onValueChanged, call);
	static void Join(Toggle t, UnityEngine.Events.UnityAction<bool> call) => UnityEventTools.AddPersistentListener(t.onValueChanged, call);

	static partial void BuildTools(ScriptJs js, CaculateFaceScript cf)
	{
		GameObject g = Scene;
		Transform ui = Canvas, r = Root;
		HairModifyScript hm = g.GetComponent<HairModifyScript>();
		CameraControllScript cam = g.GetComponent<CameraControllScript>();
		hairColorPaintScript brush = cam.BrushControl.GetComponent<hairColorPaintScript>();
		SuitSlotScript slots = g.GetComponent<SuitSlotScript>();
		SaveLoadSuitJSScript suit = g.GetComponent<SaveLoadSuitJSScript>();
		slots.hairPaintControl = brush.transform;
		// The special slots (1: the complex mask), which deleting an accessory reads.
		if (slots.AccessoriesSpecial.Length < 2) slots.AccessoriesSpecial = new Transform[2];
		// The head model under the complex mask, shrunk by its blend shape while a mask is on.
		ComplexControlScript complex = g.GetComponent<ComplexControlScript>();
		if (complex.FaceModel == null)
		{
			SkinnedMeshRenderer head = Add<SkinnedMeshRenderer>(Obj("HeadModel", r));
			head.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			head.sharedMesh.AddBlendShapeFrame("shrink", 100, new[] { Vector3.zero, new Vector3(0, -0.1f, 0), new Vector3(-0.1f, 0, 0) }, null, null);
			complex.FaceModel = head.transform;
		}
		// The head's fitting bones, which the hair's bones of the same name are moved to.
		if (suit.HeadBoneParent == null)
		{
			suit.HeadBoneParent = Obj("HeadBones", r).transform;
			Obj("Bip_Head", suit.HeadBoneParent).transform.localPosition = new Vector3(0, 0.1f, 0);
		}
		if (slots.headBoneParent == null) slots.headBoneParent = suit.HeadBoneParent;
		// The free view orbits the head: its camera sits on a pivot at the head, a metre in front of it.
		if (js.Camera3D.transform.parent == r)
		{
			js.Camera3D.transform.SetParent(Obj("Camera3DPivot", r).transform, false);
			js.Camera3D.transform.localPosition = new Vector3(0, 0.1f, -1);
		}

		// Colour: the three HSV sliders tint the chosen colour channel, the value slider sets its value channel; the
		// material buttons open a material group (or the brush), the channel buttons pick a colour of that group.
		Join(hm.ColorSlider[0], hm.HairColorR);
		Join(hm.ColorSlider[1], hm.HairColorG);
		Join(hm.ColorSlider[2], hm.HairColorB);
		Join(Ui<Slider>("ValueSlider", ui), hm.SetFloatValue);
		hm.MatValueSlider = new[] { Ui<Slider>("SpecSlider", hm.HasMatValue), Ui<Slider>("GlossSlider", hm.HasMatValue) };
		Join(hm.MatValueSlider[0], hm.SetSpecValue);
		Join(hm.MatValueSlider[1], hm.SetGlossValue);
		Join(hm.MatButton.GetComponent<Toggle>(), hm.MatButton.GetComponent<SelectSubMatScript>().SelectThis);
		hm.ChannelButtonPanel = Ui("ChannelPanel", ui);
		hm.ChannelButton = Ui("ChannelButton", hm.ChannelButtonPanel);
		ColorChannelButtonScript channel = Add<ColorChannelButtonScript>(hm.ChannelButton.gameObject);
		channel.ChannelNameText = Ui<Text>("ChannelName", hm.ChannelButton);
		channel.IconImage = Ui<Image>("ChannelIcon", hm.ChannelButton);
		Join(Add<Toggle>(hm.ChannelButton.gameObject), channel.SelectThisChannel);
		hm.ChannelButton.gameObject.SetActive(false);
		hm.hairModifyToggle = new[] { Ui<Toggle>("HairModifyTab", ui) };

		// Morphs: one slider per morph name, copied from the hidden template.
		hm.MorphSliderP = Ui<Slider>("MorphSlider", Ui("MorphPanel", ui));
		hm.MorphSliderP.maxValue = 100;
		MorphSliderScript morph = Add<MorphSliderScript>(hm.MorphSliderP.gameObject);
		morph.MorphName = Ui<Text>("MorphName", hm.MorphSliderP.transform);
		morph.GlobalControl = g.transform;
		Join(hm.MorphSliderP, morph.SetMorph);
		hm.MorphSliderP.gameObject.SetActive(false);

		// Substance: one slider per parameter, copied from the hidden template; the cover shows while it rebuilds.
		ProMatScript pro = g.GetComponent<ProMatScript>();
		pro.ProCont = Ui("ProCont", ui);
		pro.ParaSlider = Ui<Slider>("ParaSlider", pro.ProCont);
		ProMatSliderScript para = Add<ProMatSliderScript>(pro.ParaSlider.gameObject);
		para.ParaName = Ui<Text>("ParaName", pro.ParaSlider.transform);
		Join(pro.ParaSlider, para.SetPara);
		pro.ParaSlider.gameObject.SetActive(false);
		pro.UICover = Ui("ProCover", ui);
		pro.UICover.gameObject.SetActive(false);

		// Free move: one handle per point of the accessory; the axis knob moves the chosen one.
		hm.FMoCam = Add<Camera>(Obj("FMoCam", r));
		FreeMoveControl free = Add<FreeMoveControl>(g);
		free.SquashBallButton = Handle(Ui("FreeMoveButton", Ui("FreeMoveButtons", ui)), g, b => b.SelectThisFreeMove);
		free.SquashBallButton.gameObject.SetActive(false);
		Axis("FreeMoveAxis", ui, g, hm.FMoCam).Fm = true;

		// Magnets: the tool panel, one handle per magnet, the axis knob.
		SquashMeshScript squash = g.GetComponent<SquashMeshScript>();
		PanelPush(squash.ToolSetPanel = Ui("MagnetToolSet", ui), ui);
		squash.ButtonParent = Ui("MagnetButtons", ui);
		squash.BallButton = Handle(Ui("MagnetButton", ui), g, b => b.SelectThisSquashBall);
		Axis("MagnetAxis", ui, g, hm.MagCam);

		// Hair brush and shave: one handle per brush, the palette (a colour per layer) and the layer toggles.
		Handle((RectTransform)brush.BrushButton, g, b => b.SelectThisHairBrush);
		Axis("BrushAxis", ui, g, hm.MagCam).BrushMode = true;
		Color[] palette = { new Color(0.9f, 0.1f, 0.1f), new Color(0.1f, 0.8f, 0.2f), new Color(0.1f, 0.2f, 0.9f) };
		for (int i = 0; i < 3; i++)
		{
			hairPaintColorButtonScript pc = Ui<hairPaintColorButtonScript>("PaintColor" + i, brush.FillBrushPanel);
			pc.GlobalControl = brush.transform;
			pc.ColorImage = Add<Image>(pc.gameObject);
			pc.ColorImage.color = pc.OrigColor = palette[i];
			pc.ColorID = i;
			Join(Add<Toggle>(pc.gameObject), pc.TintColorB);
			HairColorLayerToggleScript layer = Ui<HairColorLayerToggleScript>("ColorLayer" + i, brush.FillBrushPanel);
			layer.ColorLayer = i;
			layer.GlobalControl = brush.transform;
			Join(Add<Toggle>(layer.gameObject), layer.SwitchColor);
		}

		StandInPlayer.RegisterAssetBundle("hair_edit", EditHair());
	}

	// A handle button template (SquashBallButtonScript placed over its point by the view's camera), its toggle
	// joined to the tool's select method.
	static RectTransform Handle(RectTransform t, GameObject g, Func<SquashBallButtonScript, UnityEngine.Events.UnityAction<bool>> select)
	{
		SquashBallButtonScript b = Add<SquashBallButtonScript>(t.gameObject);
		b.GlobalControl = b.CamControl = g.transform;
		Join(Add<Toggle>(t.gameObject), select(b));
		return t;
	}

	// An axis knob of a tool's view: its 3D knob (PositionObj, seen by cam) pulled off its root moves the tool's point.
	static SquashBallAxisScript Axis(string name, Transform ui, GameObject g, Camera cam)
	{
		SquashBallAxisScript a = Ui<SquashBallAxisScript>(name, ui);
		a.GlobalControl = g.transform;
		a.TheCam = cam;
		a.PositionObj = Obj(name + "Knob", Obj(name + "Root", Root).transform).transform;
		return a;
	}

	// The hair "hair_edit" as its bundle holds it: a skinned strand on the bone Bip_Head with a blend shape (fitted to
	// the head's bone and baked into a copy), a cap (the touched, painted and warped mesh), two material groups with
	// three colour entries, one free-move point, a Substance material, a magnet, a brush and a shave.
	static GameObject EditHair()
	{
		GameObject hair = new GameObject("hair_edit");
		Transform h = hair.transform;
		Material mat = new Material(Shader.Find("Standard")) { name = "hair_edit", color = Color.white };
		Material tip = new Material(Shader.Find("Standard")) { name = "hair_edit_tip", color = Color.white };
		mat.SetColor("_SpecColor", Color.white);
		Mesh quad(float z) => new Mesh
		{
			vertices = new[] { new Vector3(-0.1f, 0, z), new Vector3(0.1f, 0, z), new Vector3(-0.1f, 0.2f, z), new Vector3(0.1f, 0.2f, z) },
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			triangles = new[] { 0, 2, 1, 1, 2, 3 }
		};

		FitHair2HeadScript fit = Add<FitHair2HeadScript>(hair);
		fit.HairBoneParent = Obj("Bones", h).transform;
		Transform bone = Obj("Bip_Head", fit.HairBoneParent).transform;
		fit.HairObjects = new[] { Obj("Hair", h).transform };
		SkinnedMeshRenderer strand = Add<SkinnedMeshRenderer>(Obj("strand", fit.HairObjects[0]));
		Mesh m = quad(0);
		m.boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } };
		m.bindposes = new[] { Matrix4x4.identity };
		m.AddBlendShapeFrame("Volume", 100, new[] { Vector3.zero, Vector3.zero, new Vector3(-0.1f, 0, 0), new Vector3(0.1f, 0, 0) }, null, null);
		strand.sharedMesh = m;
		strand.bones = new[] { bone };
		strand.sharedMaterials = new[] { mat };
		fit.ViewMat = fit.RenderMat = mat;

		GameObject cap = Obj("cap", h);
		cap.layer = 15;
		Add<MeshFilter>(cap).sharedMesh = quad(0.05f);
		Add<MeshRenderer>(cap).sharedMaterial = mat;
		Add<MeshCollider>(cap);

		ClickAndSelectScript click = Add<ClickAndSelectScript>(hair);
		click.Mats = new[] { mat, tip };
		click.MatsGroup = new[] { 0, 1 };
		click.ColorMatGroup = new[] { 0, 0, 1 };
		click.ColorChannelGroup = new[] { 0, 2, 0 };
		click.ValueChannelGroup = new[] { 1, 1, 1 };
		ProceduralMaterial pm = new ProceduralMaterial(Shader.Find("Hair")) { name = "hair_edit_pro" };
		pm.SetProceduralFloat("HairLengthCutHight", 0.6f);
		pm.SetProceduralFloat("HairNumber", 100);
		pm.SetProceduralVector("Interstice", new Vector4(0.7f, 0, 0, 0));
		pm.SetProceduralFloat("Rotation_Var", 10);
		click.ProMats = new[] { pm };
		TextMesh preset = Add<TextMesh>(Obj("Preset", h));
		Add<ProMat2MatScript>(preset.gameObject).ProMat = pm;
		click.MatPresetTextObj = new[] { preset };

		ObjectSlotScript slot = Add<ObjectSlotScript>(hair);
		slot.ObjectName = "hair_edit";
		slot.ObjectSlot = 1;
		slot.ObjectColor = new[] { Color.white, Color.white, Color.white };
		slot.MatGroupThumb = new Sprite[2];
		slot.ObjectMorph = new float[1];
		slot.ObjectMorphNames = new[] { "Volume" };
		FreeMovePose pose = Add<FreeMovePose>(Obj("FreeMove", h));
		pose.PosAxis = pose.transform;
		pose.PosAxisBase = Obj("FreeMoveBase", h).transform;
		pose.PoseBones = new[] { Obj("Bow", Obj("BowRoot", h).transform).transform };
		slot.FreeMoves = new[] { pose.transform };

		SquashSetScript squash = Add<SquashSetScript>(hair);
		squash.warpMats = new[] { mat };
		squash.magnetParent = Obj("Magnets", h).transform;
		squash.magnetBackParent = Obj("MagnetsBack", h).transform;
		SquashBallScript magnet = Add<SquashBallScript>(Obj("Magnet", squash.magnetParent));
		magnet.ForcePush = 0.2f;
		magnet.ForceRadius = 0.2f;
		magnet.OnOff = true;

		HairPaintBrushShaveScript set = Add<HairPaintBrushShaveScript>(Obj("BrushShave", h));
		slot.BrushShave = set.transform;
		set.PaintMats = new[] { mat };
		set.targetObjects = new[] { cap.transform };
		set.BaseColor = new[] { Color.black, Color.gray, Color.white };
		set.MidPosValue = 0.5f;
		set.BrushsParent = Obj("Brushs", set.transform).transform;
		set.ShavesParent = Obj("Shaves", set.transform).transform;
		foreach (bool cut in new[] { false, true })
		{
			hairPaintBrushSetScript b = Add<hairPaintBrushSetScript>(Obj(cut ? "Shave" : "Brush", cut ? set.ShavesParent : set.BrushsParent));
			b.PaintColor = new[] { Color.red, Color.green, Color.blue };
			b.PaintColorEn = new[] { true, true, true };
			b.PaintRadius = 0.2f;
			b.Paintfalloff = 1;
			b.IsCut = cut;
			b.CutLength = 0.5f;
		}
		return hair;
	}
}
