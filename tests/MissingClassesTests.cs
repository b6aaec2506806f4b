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
}
