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

		liq.ReverseInite();
		Assert.Equal(0f, mesh.vertices[12].x, 4);
	}
}
