using UnityEngine;
using Xunit;

public class HairPaintTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	static hairPaintBrushSetScript Brush(Transform parent, bool cut)
	{
		hairPaintBrushSetScript b = Child(cut ? "shave" : "brush", parent).gameObject.AddComponent<hairPaintBrushSetScript>();
		b.PaintColor = new[] { Color.red, Color.green, Color.blue };
		b.PaintColorEn = new[] { true, true, true };
		b.PaintRadius = 1;
		b.IsCut = cut;
		b.CutLength = 0.5f;
		return b;
	}

	[Fact]
	public void BrushPaintsRootToTipWithinRadiusAndShaveCuts()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<CameraControllScript>().cams = new[] { new GameObject("Cam").AddComponent<Camera>() };
		hairColorPaintScript paint = new GameObject("BrushControl").AddComponent<hairColorPaintScript>();
		paint.GlobalControl = gc.transform;
		paint.FillBrushPanel = new GameObject("FillBrush").AddComponent<RectTransform>();
		paint.FillColorPanel = new GameObject("FillColor").AddComponent<RectTransform>();
		paint.ButtonParent = new GameObject("Handles").transform;
		SquashBallButtonScript button = new GameObject("HandleButton").AddComponent<SquashBallButtonScript>();
		button.CamControl = gc.transform;
		paint.BrushButton = button.transform;

		// Hair accessory: two strands (root at uv.y 0, tip at 1), one at x=0 and one at x=5.
		ObjectSlotScript acc = new GameObject("hair").AddComponent<ObjectSlotScript>();
		HairPaintBrushShaveScript set = Child("BrushShave", acc.transform).gameObject.AddComponent<HairPaintBrushShaveScript>();
		acc.BrushShave = set.transform;
		Transform strands = Child("strands", acc.transform);
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(5, 0, 0), new Vector3(5, 1, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1) };
		mesh.triangles = new[] { 0, 1, 2, 2, 1, 3 };
		strands.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		Material mat = new Material(Shader.Find("Standard"));
		set.targetObjects = new[] { strands };
		set.PaintMats = new[] { mat };
		set.BaseColor = new[] { Color.black, Color.black, Color.black };
		set.MidPosValue = 0.5f;
		set.Brushs = new Transform[0];
		set.Shaves = new Transform[0];
		set.BrushsParent = Child("brushs", set.transform);
		set.ShavesParent = Child("shaves", set.transform);
		Brush(set.BrushsParent, false);
		Brush(set.ShavesParent, true);

		paint.StartCoroutine(paint.GetAccBrush_y(acc.BrushShave));
		StandInPlayer.Frames(2);
		paint.ShowFillBrushPanel(true);
		paint.PlaceObj(new Vector3(0, 0.5f, 0));
		Texture2D tex = set.BakedTexture[0];
		Assert.Same(tex, mat.GetTexture(paint.PaintTexName));
		Assert.Equal(Color.red, tex.GetPixel(0, 0));
		Assert.Equal(Color.blue, tex.GetPixel(0, 255));
		Assert.Equal(Color.black, tex.GetPixel(255, 255));

		paint.Buttons[1].GetComponent<SquashBallButtonScript>().SelectThisHairBrush(true);
		paint.PlaceObj(new Vector3(0, 0.5f, 0));
		Assert.Equal(0f, tex.GetPixel(0, 255).a);
		Assert.Equal(1f, tex.GetPixel(0, 0).a);
		Assert.Equal(1f, tex.GetPixel(255, 255).a);
	}
}
