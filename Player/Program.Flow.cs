// The head scene's step flow and dialogs: the dialog panel (AskUIScript), the flow's panels, titles and
// style-list toggles (FlowSetScript, UISwitchScript), the waiting overlay's texts, the help, the tips, the
// new-feature panel, the cameras off while waiting, and the panel scripts on the panels they move.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Program
{
	// The dialogs by the ids the code asks with (AskUIScript.AskAction/Alert 1..22): those with a cancel
	// button beside yes and no, and those raised while the waiting overlay may be up.
	static readonly int[] AskWithCancel = { 3, 4, 5 };
	static readonly int[] AskWhileWaiting = { 4, 10, 16 };

	static partial void BuildFlow(ScriptJs js, CaculateFaceScript cf)
	{
		GameObject g = Scene;
		Transform ui = Canvas;
		FlowSetScript flow = g.GetComponent<FlowSetScript>();

		// The dialog: one text per id, yes/no/cancel, yes/no and OK panels, their buttons joined to the answers.
		AskUIScript ask = g.GetComponent<AskUIScript>();
		ask.AskPanel = Ui("AskPanel", ui);
		ask.AskText = Uis("AskText", 23, ask.AskPanel);
		foreach (RectTransform t in ask.AskText) Add<Text>(t.gameObject);
		ask.AskTextID = new int[23];
		ask.AskInWait = new bool[23];
		ask.AskHaveCancel = new bool[23];
		for (int i = 0; i < 23; i++)
		{
			ask.AskTextID[i] = i;
			ask.AskInWait[i] = Array.IndexOf(AskWhileWaiting, i) >= 0;
			ask.AskHaveCancel[i] = Array.IndexOf(AskWithCancel, i) >= 0;
		}
		ask.PanelHaveCancel = Ui("PanelHaveCancel", ask.AskPanel);
		ask.PanelNoCancel = Ui("PanelNoCancel", ask.AskPanel);
		ask.PanelOK = Ui("PanelOK", ask.AskPanel);
		foreach (RectTransform p in new[] { ask.PanelHaveCancel, ask.PanelNoCancel })
		{
			Ui<Button>("Yes", p).onClick.AddListener(() => ask.AnswerAction(true));
			Button no = Ui<Button>("No", p);
			no.onClick.AddListener(() => ask.AnswerAction(false));
			ask.ButtonNo = no.GetComponent<RectTransform>();
		}
		Button cancel = Ui<Button>("Cancel", ask.PanelHaveCancel);
		cancel.onClick.AddListener(ask.AnswerCancel);
		ask.ButtonCancel = cancel.GetComponent<RectTransform>();
		Ui<Button>("OK", ask.PanelOK).onClick.AddListener(ask.AnswerAlert);
		ask.StampControll = js.StampControl;
		ask.BrushControll = flow.BrushControl;
		ask.AskPanel.gameObject.SetActive(false);

		// The flow: the step's panels (left and right), titles and next-button texts that SetProceVisible
		// and the steps switch, the style-list toggles the steps pulse, the panels shown by stage.
		UISwitchScript steps = g.GetComponent<UISwitchScript>();
		steps.UIPanels = Uis("StepPanel", 6, ui);
		steps.UIRPanels = Uis("StepRPanel", 3, ui);
		flow.TitleTextPanel.GetComponent<UISwitchScript>().UIPanels = Uis("Title", 4, flow.TitleTextPanel);
		flow.NextButtonTextPanel.GetComponent<UISwitchScript>().UIPanels = Uis("NextText", 6, flow.NextButtonTextPanel);
		flow.RefStyleList = js.RefStyleList;
		flow.DelStyleList = Ui<Toggle>("DelStyleList", ui);
		flow.Camera3D = js.Camera3D;
		VisibleInProceScript shown = Ui<VisibleInProceScript>("ProcePanel", ui);
		shown.Visible = new[] { true, true, false, false, false, true };
		flow.VisObjInProce = new Transform[] { shown.transform };

		// The cameras off while the waiting overlay is up (the photo view's own camera among them).
		CameraControllScript cam = g.GetComponent<CameraControllScript>();
		cam.camNotWait = new[] { Add<Camera>(Obj("CameraPhotoView", cam.cams[0].transform)) };
		cam.camNotWaitEn = new bool[1];

		// The waiting overlay's tip texts.
		g.GetComponent<WaitingLogoScript>().WaitingTipText = Uis("WaitingTip", 3, g.GetComponent<WaitingLogoScript>().WaitingPanel);

		// The help: its pictures (Resources help/<name><language>), one overlay per picture, the objects
		// off while it shows (GlobalControl: its x is the step that picks the pictures; closing the help
		// and every stop of the waiting overlay turn them on again), the cameras blurred behind it.
		ShowHelpScript help = ui.Find("Help").GetComponent<ShowHelpScript>();
		help.HelpImage = Ui<RawImage>("HelpImage", help.HelpImageButton).GetComponent<RectTransform>();
		help.HelpUIs = Uis("HelpUI", 7, help.HelpImageButton);
		help.HelpImageNames = new string[7];
		for (int i = 0; i < 7; i++)
		{
			help.HelpImageNames[i] = "help" + i;
			foreach (string l in g.GetComponent<LocalizeControlScript>().Langs)
				StandInPlayer.RegisterResource("help/help" + i + l, new Texture2D(4, 4) { name = "help" + i + l });
		}
		help.DisableWhenHelp = new[] { g };
		help.Cameras = new[] { cam.cams[1], cam.cams[2] };
		foreach (Camera c in help.Cameras) Add<BlurOptimized>(c.gameObject).enabled = false;
		help.HelpImageButton.gameObject.SetActive(false);

		// The tips: their pictures (Resources clickTip/<name>), the help icon that opens the current one.
		ShowTipScript tip = js.TipImage.GetComponent<ShowTipScript>();
		Add<RawImage>(tip.gameObject);
		tip.HelpImageNames = new string[10];
		for (int i = 0; i < 10; i++) StandInPlayer.RegisterResource("clickTip/" + (tip.HelpImageNames[i] = "tip" + i), new Texture2D(4, 4) { name = "tip" + i });
		tip.MoveSpeed = 5;
		tip.SmallScale = 0.2f;
		Add<Button>(tip.HelpIcon.gameObject).onClick.AddListener(tip.SwitchTipCu);

		// The new-feature panel: "don't show again" and close.
		NewFeatureTipScript nf = g.GetComponent<NewFeatureTipScript>();
		nf.Sver = "2";
		Join(Ui<Toggle>("NotAgain", nf.NFPanel), nf.SetNotAgain);
		Ui<Button>("Close", nf.NFPanel).onClick.AddListener(nf.HidePanel);

		// SolveModeScript's test entries start the head through the root.
		g.GetComponent<SolveModeScript>().ScriptStart = Root;

		// The panel scripts on the panels they move: the right step panel slides out by its width, the
		// material list grows and shrinks, the tool button opens its panel in the tool bar, the draft
		// toggle hides its icon while on, the help picture springs back to its rest pose.
		PanelSlideScript slide = Add<PanelSlideScript>(steps.UIRPanels[0].gameObject);
		slide.BaseTm = Ui("StepRPanelHome", ui);
		slide.MoveDir = new Vector2(1, 0);
		slide.MoveSpeed = 5;
		RectTransform matList = Ui<ScrollRect>("MatList", ui).GetComponent<RectTransform>();
		ScrollExplandScript exp = Add<ScrollExplandScript>(matList.gameObject);
		exp.ContentTm = Ui("MatListContent", matList);
		exp.ExplandButton = Ui<Button>("MatListExpland", matList).GetComponent<RectTransform>();
		exp.ExplandButton.GetComponent<Button>().onClick.AddListener(exp.ExplandIt);
		exp.ExplandSpeed = 400;
		exp.MinHeight = 60;
		exp.MaxHeight = 400;
		Toggle toolToggle = Ui<Toggle>("ToolButton", g.GetComponent<ComplexControlScript>().ToolBar);
		ToolButtonScript tool = Add<ToolButtonScript>(toolToggle.gameObject);
		tool.ToolSetPanel = g.GetComponent<ComplexControlScript>().ToolBarShow;
		tool.ToolPanel = Ui("ToolButtonPanel", tool.ToolSetPanel);
		Join(toolToggle, tool.SelectThisTool);
		ToggleIconScript icon = Add<ToggleIconScript>(js.ToggleDraftView.gameObject);
		icon.HideWon = Ui<Image>("DraftIcon", js.ToggleDraftView.transform).GetComponent<RectTransform>();
		Join(js.ToggleDraftView, icon.HideWhenOn);
		PanelSpring spring = Add<PanelSpring>(help.HelpImage.gameObject);
		spring.TargetObj = new[] { help.HelpImage };
		spring.PosRest = new[] { Ui("HelpImageRest", help.HelpImageButton) };
		spring.MoveBackSpeed = 10;
		spring.ZoomBackSpeed = 0.05f;
		spring.RotateBackSpeed = 2;
		spring.EnSpring = true;
	}
}
