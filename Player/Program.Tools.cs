// The editing tools of the head scene: the panels, templates and sliders that HairModifyScript, FreeMoveControl,
// SquashMeshScript, hairColorPaintScript and ProMatScript read, joined as the scene joins them, the head's fitting
// bones, and the accessory bundle "hair_edit" that a user's suit loads for editing (its parts placeholders made here).
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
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
		slots.AccessoriesSpecial = new Transform[2];
		// The head model under the complex mask, shrunk by its blend shape while a mask is on.
		ComplexControlScript complex = g.GetComponent<ComplexControlScript>();
		SkinnedMeshRenderer head = Add<SkinnedMeshRenderer>(Obj("HeadModel", r));
		head.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
		head.sharedMesh.AddBlendShapeFrame("shrink", 100, new[] { Vector3.zero, new Vector3(0, -0.1f, 0), new Vector3(-0.1f, 0, 0) }, null, null);
		complex.FaceModel = head.transform;
		// The head's fitting bones, which the hair's bones of the same name are moved to.
		suit.HeadBoneParent = slots.headBoneParent = Obj("HeadBones", r).transform;
		Obj("Bip_Head", suit.HeadBoneParent).transform.localPosition = new Vector3(0, 0.1f, 0);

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

		// The buttons that ask before an edit is undone: delete the selection (dialog 6), reset the free moves (18),
		// the magnets' warp (20), the brushes' paint (22); the dialog's yes does it.
		AskUIScript ask = g.GetComponent<AskUIScript>();
		Ui<Button>("DeleteSelection", ui).onClick.AddListener(slots.AskSelection);
		Ui<Button>("ResetFreeMove", free.SquashBallButton.parent).onClick.AddListener(() => ask.AskAction(18));
		Ui<Button>("ResetMagnets", squash.ToolSetPanel).onClick.AddListener(() => ask.AskAction(20));
		Ui<Button>("ResetPaint", brush.FillBrushPanel).onClick.AddListener(() => ask.AskAction(22));

		StandInPlayer.RegisterAssetBundle("hair_edit", () => new[] { EditHair() });
		BuildMask(js, g, ui, r);
	}

	// The complex mask, joined to the catalogue's controls: its ChangStyleButton is the style button holding the
	// current style (Tms[0]) and the mask (Tms[1]) and applies the style, its AddMask toggle adds the mask, its
	// CompStyleList and AfterAddMask hold the style list's names and paths (from the list of type "5") and the first
	// loads the list. Then the style buttons, the group toggles, the group colours, the paint history, the tool
	// panels; the resource "ComplexMask" and the style bundle "mask_style".
	static void BuildMask(ScriptJs js, GameObject g, Transform ui, Transform r)
	{
		ComplexControlScript complex = g.GetComponent<ComplexControlScript>();
		SaveLoadSuitJSScript suit = g.GetComponent<SaveLoadSuitJSScript>();
		AddAccsScript cat = ui.Find("AddAccs").GetComponent<AddAccsScript>();
		complex.Stylebutton = suit.ChangStyleButton;
		Join(cat.ChangStyleButton, complex.ChangeStyle);
		complex.CompStyleListButton = cat.CompStyleListButton;
		Join(complex.CompStyleListButton, complex.GetStyleList);
		complex.AfterAddMaskToggle = cat.AfterAddMaskToggle;
		Join(cat.AddMask, complex.AddMaskByUI);
		// The mask type's rows in the catalogue (three, the inline list of type "5") show the mask's thumbnails.
		cat.NewStyleList.GetComponent<SelectListStyleScript>().MaskThumb = new[] { new Texture2D(8, 8), new Texture2D(8, 8), new Texture2D(8, 8) };
		complex.StyleListIcons = new[] { new Texture2D(8, 8) };
		complex.StyleListbutton = Ui("StyleButton", Ui("StyleList", ui));
		SelectComplexStyleScript style = Add<SelectComplexStyleScript>(complex.StyleListbutton.gameObject);
		style.GlobalControll = g.transform;
		style.CheckMarket = Ui<Image>("Check", complex.StyleListbutton);
		Array2DCScript styleArr = Add<Array2DCScript>(style.gameObject);
		styleArr.Nums = new int[1];
		styleArr.RImgs = new[] { Ui<RawImage>("Icon", complex.StyleListbutton) };
		Add<Button>(style.gameObject);
		Add<ButtonPayState>(style.gameObject);
		complex.StyleListbutton.gameObject.SetActive(false);
		complex.SelectedGroupToggleObj = Ui("GroupToggle", Ui("GroupToggles", ui));
		SelectGroupButton group = Add<SelectGroupButton>(complex.SelectedGroupToggleObj.gameObject);
		group.ComplexControl = g.transform;
		group.ToggleBG = Ui<Image>("BG", group.transform).GetComponent<RectTransform>();
		group.GroupThumb = Ui<RawImage>("Thumb", group.transform);
		group.GroupPaintIcon = Ui<RawImage>("PaintIcon", group.transform);
		Join(Add<Toggle>(group.gameObject), group.SelectThisGroup);
		complex.SelectedGroupToggleObj.gameObject.SetActive(false);
		complex.GroupColors = new[] { Color.red, Color.blue, Color.black };
		complex.EmptyGroupIcon = new Texture2D(8, 8);
		complex.EraseGroupIcon = new Texture2D(8, 8);
		complex.DefaultMaterial = new Material(Shader.Find("Standard"));
		complex.EmptyMaterial = new Material(Shader.Find("Standard"));
		complex.theCam3D = js.Camera3D;
		foreach (Camera c in g.GetComponent<CameraControllScript>().cams) Add<HighlightingEffect>(c.gameObject);
		EditArUIScript edit = g.GetComponent<HairModifyScript>().EditARcanvas.GetComponent<EditArUIScript>();
		edit.ToolBarShow = complex.ToolBarShow;
		complex.PointIcon = Ui("PointIcon", ui);
		complex.ToolPanel = Ui("MaskToolPanel", ui);
		PanelPush(complex.ToolPanelShow = Ui("MaskToolPanelShow", ui), ui);
		complex.ShowComplexGroupToggle = g.GetComponent<HairModifyScript>().ShowComplexGroupToggle = Ui<Toggle>("ShowComplexGroup", ui);
		ToolButtonScript tool = Add<ToolButtonScript>(complex.ShowComplexGroupToggle.gameObject);
		tool.ToolSetPanel = complex.ToolPanelShow;
		tool.ToolPanel = complex.ToolPanel;
		complex.PaintModeToggle = Ui<Toggle>("PaintMode", ui);
		Join(complex.PaintModeToggle, complex.SetPaintMode);
		complex.PaintHistoryItemObj = Obj("HistoryItem", Obj("PaintHistory", r).transform).transform;
		Add<Array2DCScript>(complex.PaintHistoryItemObj.gameObject);

		// The mask: a default style (three parts), the hiding style (for the eraser group) and the group template.
		GameObject mask = new GameObject("ComplexMask");
		ComplexAcc acc = Add<ComplexAcc>(mask);
		Add<ClickAndSelectScript>(mask);
		Add<ObjectSlotScript>(mask).ObjectName = "ComplexMask";
		acc.StyleAccs = new[] { MaskStyle("MaskDefault", Color.gray), MaskStyle("MaskHide", Color.clear) };
		foreach (Transform t in acc.StyleAccs) t.SetParent(mask.transform, false);
		acc.PartsGroupObj = Obj("GroupTemplate", mask.transform).transform;
		Add<Array2DCScript>(acc.PartsGroupObj.gameObject);
		Add<ComplexAccGroupScript>(acc.PartsGroupObj.gameObject).GroupMatValue = new[] { 0.5f, 0.5f };
		StandInPlayer.RegisterResource("ComplexMask", mask);
		StandInPlayer.RegisterAssetBundle("mask_style", () =>
		{
			GameObject other = MaskStyle("mask_style", Color.white).gameObject;
			other.GetComponent<ComplexAccStyleScript>().StyleURL = "mask_style";
			return new[] { other };
		});
	}

	// A style of the mask: three skinned parts side by side on the bone Bip_Head (the middle one at the centre of the
	// free view once fitted), cloned and baked onto the head (its baked parts are what the groups hold), one material.
	static Transform MaskStyle(string name, Color color)
	{
		GameObject s = new GameObject(name);
		Material m = new Material(Shader.Find("Standard")) { name = name, color = color };
		FitHair2HeadScript fit = Add<FitHair2HeadScript>(s);
		fit.HairBoneParent = Obj("Bones", s.transform).transform;
		Transform bone = Obj("Bip_Head", fit.HairBoneParent).transform;
		fit.HairObjects = new[] { Obj("Hair", s.transform).transform };
		fit.ViewMat = fit.RenderMat = m;
		Transform[] parts = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			SkinnedMeshRenderer p = Add<SkinnedMeshRenderer>(Obj("part" + i, fit.HairObjects[0]));
			float x = 0.05f * i - 0.075f;
			p.sharedMesh = new Mesh
			{
				vertices = new[] { new Vector3(x, -0.2f, 0.05f), new Vector3(x + 0.05f, -0.2f, 0.05f), new Vector3(x, 0, 0.05f), new Vector3(x + 0.05f, 0, 0.05f) },
				uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
				triangles = new[] { 0, 1, 2, 1, 3, 2 },
				boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } },
				bindposes = new[] { Matrix4x4.identity }
			};
			p.bones = new[] { bone };
			p.sharedMaterials = new[] { m };
			parts[i] = p.transform;
		}
		Add<ClickAndSelectScript>(s);
		ComplexAccStyleScript st = Add<ComplexAccStyleScript>(s);
		st.StylePartsData = fit.HairObjects[0];
		Add<Array2DCScript>(fit.HairObjects[0].gameObject).Tms = parts;
		Add<Array2DCScript>(s).Mats = new[] { m };
		return s.transform;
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
	// the head's bone and baked into a copy), a cap before the face (the touched, painted and warped mesh, at the
	// centre of the free view, which looks at the face from the front; 0.12 off the origin, as the tools take a hit
	// nearer than 0.1 for a miss), two material groups with three colour entries, one free-move point, a Substance
	// material, a magnet, a brush and a shave.
	static GameObject EditHair()
	{
		GameObject hair = new GameObject("hair_edit");
		Transform h = hair.transform;
		Material mat = new Material(Shader.Find("Standard")) { name = "hair_edit", color = Color.white };
		Material tip = new Material(Shader.Find("Standard")) { name = "hair_edit_tip", color = Color.white };
		mat.SetColor("_SpecColor", Color.white);
		Mesh quad(float y, float z) => new Mesh
		{
			vertices = new[] { new Vector3(-0.1f, y, z), new Vector3(0.1f, y, z), new Vector3(-0.1f, y + 0.2f, z), new Vector3(0.1f, y + 0.2f, z) },
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			triangles = new[] { 0, 1, 2, 1, 3, 2 }
		};

		FitHair2HeadScript fit = Add<FitHair2HeadScript>(hair);
		fit.HairBoneParent = Obj("Bones", h).transform;
		Transform bone = Obj("Bip_Head", fit.HairBoneParent).transform;
		fit.HairObjects = new[] { Obj("Hair", h).transform };
		SkinnedMeshRenderer strand = Add<SkinnedMeshRenderer>(Obj("strand", fit.HairObjects[0]));
		Mesh m = quad(0, 0);
		m.boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } };
		m.bindposes = new[] { Matrix4x4.identity };
		m.AddBlendShapeFrame("Volume", 100, new[] { Vector3.zero, Vector3.zero, new Vector3(-0.1f, 0, 0), new Vector3(0.1f, 0, 0) }, null, null);
		strand.sharedMesh = m;
		strand.bones = new[] { bone };
		strand.sharedMaterials = new[] { mat };
		fit.ViewMat = fit.RenderMat = mat;

		GameObject cap = Obj("cap", h);
		cap.layer = 15;
		Add<MeshFilter>(cap).sharedMesh = quad(-0.1f, 0.12f);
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
