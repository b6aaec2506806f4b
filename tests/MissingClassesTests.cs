using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissingClassesTests
{
	static Transform Point(string name, Vector3 pos, Transform parent = null)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.position = pos;
		return t;
	}

	[Fact]
	public void PaidStyleRowIsLockedUntilTheNativeAppAnswersPaid()
	{
		StandInPlayer.Reset();
		new GameObject("Script").AddComponent<ScriptJs>();
		GameObject row = new GameObject("Row", typeof(RectTransform));
		row.transform.SetParent(new GameObject("Content", typeof(RectTransform)).transform, false);
		row.AddComponent<Toggle>();
		row.AddComponent<ButtonPayState>();
		row.AddComponent<SelectStyleButtonScript>().StyleName = row.AddComponent<Text>();
		SelectListStyleScript list = new GameObject("List").AddComponent<SelectListStyleScript>();
		list.ListStyle = row.GetComponent<RectTransform>();
		list.ListStyles = new RectTransform[0];
		string[] names = { "a", "b" };
		RectTransform paid = list.newStyleButton(names, names, 0, false);
		RectTransform free = list.newStyleButton(names, names, 1, true);
		StandInPlayer.Frame(); // ScriptJs.Start asks the native app, which answers unpaid
		Assert.False(paid.GetComponent<Toggle>().interactable);
		Assert.True(free.GetComponent<Toggle>().interactable);

		StandInPlayer.SendMessage("Script", "AnswerPay", "true");
		StandInPlayer.Frame();
		Assert.True(paid.GetComponent<Toggle>().interactable);
		ButtonPayState.IsPayed = false;
	}

	[Fact]
	public void ChoosingAColourChannelButtonMakesItTheTintChannel()
	{
		StandInPlayer.Reset();
		HairModifyScript hm = new GameObject("GlobalControl").AddComponent<HairModifyScript>();
		hm.ColorSlider = new[] { new GameObject().AddComponent<Slider>(), new GameObject().AddComponent<Slider>(), new GameObject().AddComponent<Slider>() };
		hm.ChannelButtons = new RectTransform[0];
		hm.ColorTID = -1;
		GameObject template = new GameObject("ChannelButton", typeof(RectTransform));
		template.transform.SetParent(new GameObject("Channels", typeof(RectTransform)).transform, false);
		ColorChannelButtonScript channel = template.AddComponent<ColorChannelButtonScript>();
		channel.ChannelNameText = new GameObject("Name").AddComponent<Text>();
		UnityEventTools.AddPersistentListener(template.AddComponent<Toggle>().onValueChanged, channel.SelectThisChannel);
		hm.ChannelButton = template.GetComponent<RectTransform>();

		// Colour entries 0 and 2 belong to material group 0.
		GameObject acc = new GameObject("hat");
		ClickAndSelectScript click = acc.AddComponent<ClickAndSelectScript>();
		click.Mats = new[] { new Material(Shader.Find("Standard")) };
		click.MatsGroup = new[] { 0 };
		click.ColorMatGroup = new[] { 0, 1, 0 };
		click.ColorChannelGroup = new[] { 0, 0, 2 };
		ObjectSlotScript slot = acc.AddComponent<ObjectSlotScript>();
		slot.ObjectColor = new[] { Color.red, Color.green, Color.blue };
		slot.ColorChannelThumb = new Sprite[0];
		common.CurrentSelected = acc.transform;

		hm.GetMatGroup(0);
		Assert.Equal(0, hm.ColorTID);
		hm.ChannelButtons[1].GetComponent<Toggle>().isOn = true;
		Assert.Equal(2, hm.ColorTID);
		Assert.Equal(2f / 3f, hm.ColorSlider[0].value, 3); // blue's hue
	}

	[Fact]
	public void LandmarkLineFollowsItsPointsAndHidesOnPagesWhereItIsOff()
	{
		StandInPlayer.Reset();
		CaculateFaceScript face = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		face.PageCount = 2;
		GameObject lineObj = new GameObject("Line");
		LineRenderer lr = lineObj.AddComponent<LineRenderer>();
		DrawLineScript line = lineObj.AddComponent<DrawLineScript>();
		line.Target = new[] { Point("p0", Vector3.zero), Point("p1", new Vector3(1, 2, 0)) };
		LineVisibleScript vis = lineObj.AddComponent<LineVisibleScript>();
		vis.cacuface = face.transform;
		vis.VisiBol = new[] { true, false };

		StandInPlayer.Frame();
		Assert.True(lr.enabled);
		Assert.Equal(2, lr.positionCount);
		Assert.Equal(new Vector3(1, 2, 0), lr.GetPosition(1));
		line.Target[1].position = new Vector3(3, 0, 0);
		StandInPlayer.Frame();
		Assert.Equal(new Vector3(3, 0, 0), lr.GetPosition(1));

		face.CurrentPage = 1;
		StandInPlayer.Frame();
		Assert.False(lr.enabled);
	}

	[Fact]
	public void FacePaintIsDrawnOnACopyOfTheFaceAndGoesWithItsAccessory()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		SuitSlotScript slots = gc.AddComponent<SuitSlotScript>();
		FacePaintingScript paint = gc.AddComponent<FacePaintingScript>();
		paint.FaceModel = Point("Face", new Vector3(0, 1, 0));
		Mesh faceMesh = new Mesh();
		faceMesh.vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) };
		faceMesh.triangles = new[] { 0, 1, 2 };
		paint.FaceModel.gameObject.AddComponent<SkinnedMeshRenderer>().sharedMesh = faceMesh;

		GameObject tattoo = new GameObject("tattoo");
		Material mat = new Material(Shader.Find("Standard"));
		tattoo.AddComponent<MeshRenderer>().sharedMaterial = mat;
		slots.Painting = new Transform[0];
		slots.AppendPainting(tattoo.transform);
		paint.StartCoroutine(paint.AutoRebuildAllMesh());
		StandInPlayer.Frames(2);
		Transform copy = Assert.Single(paint.FacePaintMesh);
		Assert.Same(mat, copy.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(mat, paint.FacePaintMat[0]);
		Assert.Equal(new Vector3(1, 1, 0), copy.TransformPoint(copy.GetComponent<MeshFilter>().sharedMesh.vertices[1]));

		// Showing only the selected accessory hides the paint with its (unselected) accessory.
		GameObject button = new GameObject("AccButton", typeof(RectTransform));
		button.AddComponent<Toggle>();
		button.AddComponent<SelObjButtonScript>().AccObject = tattoo.transform;
		slots.AccButtons = new[] { button.GetComponent<RectTransform>() };
		slots.ShowCurrentAccOnly(true);
		Assert.False(copy.gameObject.activeSelf);

		slots.Painting = new Transform[0];
		paint.StartCoroutine(paint.AutoRebuildAllMesh());
		StandInPlayer.Frame();
		Assert.Empty(paint.FacePaintMesh);
		Assert.True(copy == null);
	}

	[Fact]
	public void FreeMoveHandleMovesThePoseAndResetPutsItBack()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		HairModifyScript hm = gc.AddComponent<HairModifyScript>();
		hm.FMoCam = new GameObject("FMoCam").AddComponent<Camera>();
		FreeMoveControl free = gc.AddComponent<FreeMoveControl>();
		GameObject ball = new GameObject("FreeMoveButton", typeof(RectTransform));
		ball.AddComponent<SquashBallButtonScript>().GlobalControl = gc.transform;
		free.SquashBallButton = ball.GetComponent<RectTransform>();
		AskUIScript ask = gc.AddComponent<AskUIScript>();
		ask.AskPanel = new GameObject("AskPanel", typeof(RectTransform)).GetComponent<RectTransform>();

		// An accessory with one free-move point at its base, moving one bone.
		Transform hat = Point("hat", Vector3.zero);
		Transform bone = Point("bone", Vector3.zero, Point("boneRoot", new Vector3(0, 1, 0), hat));
		FreeMovePose pose = Point("axis", new Vector3(0, 1, 0), hat).gameObject.AddComponent<FreeMovePose>();
		pose.PosAxis = pose.transform;
		pose.PosAxisBase = Point("axisBase", new Vector3(0, 1, 0), hat);
		pose.PoseBones = new[] { bone };
		hat.gameObject.AddComponent<ObjectSlotScript>().FreeMoves = new[] { pose.transform };
		common.CurrentSelected = hat;

		hm.ShowingFreeMove(true);
		free.SquashBalls[0].GetComponent<SquashBallButtonScript>().SelectThisFreeMove(true);
		SquashBallAxisScript axis = new GameObject("AxisX").AddComponent<SquashBallAxisScript>();
		axis.GlobalControl = gc.transform;
		axis.PositionObj = Point("knob", new Vector3(0.5f, 0, 0), Point("knobRoot", Vector3.zero));
		axis.PressUpObj();
		Assert.Equal(new Vector3(0.5f, 1, 0), bone.position);
		Assert.Equal("0.5", gc.AddComponent<SaveLoadSuitJSScript>().GetObjTMJson(pose.transform)["position"]["x"].ToString());

		ask.AnswerID = 18;
		ask.AnswerAction(true);
		Assert.Equal(new Vector3(0, 1, 0), bone.position);
	}
}
