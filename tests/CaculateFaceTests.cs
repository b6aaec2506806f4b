using System.Globalization;
using System.Text;
using UnityEngine;
using Xunit;

public class CaculateFaceTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// GlobalControl with the scripts the face solver reaches, and CacuFace with the solver.
	static CaculateFaceScript Build(int marks)
	{
		GameObject gc = new GameObject("GlobalControl");
		TimeSlider ts = gc.AddComponent<TimeSlider>();
		ts.PageCount = 1;
		ts.RefImages = new Texture2D[0];
		gc.AddComponent<Pjson>();
		hh h = gc.AddComponent<hh>();
		h.imagePlane = new GameObject("imagePlane");
		h.imagePlane.transform.localScale = new Vector3(0.75f, 1, 1);
		h.imagePlane.transform.rotation = Quaternion.Euler(0, 180, 0);
		h.markParent = new GameObject("marks").transform;
		h.markParent.rotation = Quaternion.Euler(0, 0, 90);
		for (int i = 0; i < marks; i++) Child("m" + i, h.markParent);
		h.TryIniteJson();
		CaculateFaceScript cf = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		LinePointScript lp = gc.AddComponent<LinePointScript>();
		lp.AllLines = new Transform[0];
		lp.LinePicked = new GameObject("LinePicked").transform;
		lp.LinePicked.gameObject.AddComponent<flashColorScript>().ObjType = 2;
		lp.LineColor = new Color[2];
		lp.imageFlash = new GameObject("flash").AddComponent<RectTransform>();
		lp.imageFlashP = new GameObject("flashP").AddComponent<RectTransform>();
		lp.CacuFace = cf.transform;
		cf.GlobalControl = gc.transform;
		cf.imagePlane = h.imagePlane;
		cf.PageCount = 1;
		return cf;
	}

	[Fact]
	public void CameraFollowsPoseAndNodesFitTheLandmarks()
	{
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		CaculateFaceScript cf = Build(83);
		hh h = cf.GlobalControl.GetComponent<hh>();
		// A photo's landmark file (percent of the photo, y down) and pose file, yaw 20 degrees.
		Vector2[] lm = new Vector2[83];
		StringBuilder sb = new StringBuilder("{\"result\":[{\"landmark\":{");
		for (int i = 0; i < 83; i++)
		{
			float a = i * 2 * Mathf.PI / 83;
			lm[i] = new Vector2(55 + 18 * Mathf.Cos(a), 40 + 24 * Mathf.Sin(a) + 3 * Mathf.Cos(2 * a));
			sb.Append((i > 0 ? "," : "") + "\"m" + i + "\":{\"x\":" + lm[i].x.ToString("R") + ",\"y\":" + lm[i].y.ToString("R") + "}");
		}
		h.JSONs = new[] { sb.Append("}}]}").ToString() };
		h.JSONsInfo = new[] { "{\"face\":[{\"attribute\":{\"pose\":{\"pitch_angle\":{\"value\":0},\"yaw_angle\":{\"value\":20},\"roll_angle\":{\"value\":0}}}}]}" };

		// Face model: nodes named after six landmarks, on a curved face; the face mesh has a vertex at
		// each node and one in the middle.
		int[] ids = { 0, 14, 28, 41, 55, 69 };
		Transform[] nodes = new Transform[6];
		Vector3[] verts = new Vector3[7];
		GameObject face = Child("FaceMesh", cf.transform).gameObject;
		for (int k = 0; k < 6; k++)
		{
			float a = ids[k] * 2 * Mathf.PI / 83;
			verts[k] = new Vector3(-0.06f * Mathf.Cos(a), -0.08f * Mathf.Sin(a), 0.03f * Mathf.Abs(Mathf.Sin(a)));
			nodes[k] = Child("m" + ids[k], cf.transform);
			nodes[k].localPosition = verts[k];
		}
		verts[6] = new Vector3(0, 0, 0.05f);
		Mesh mesh = new Mesh();
		mesh.vertices = verts;
		mesh.triangles = new[] { 6, 0, 1, 6, 1, 2, 6, 2, 3, 6, 3, 4, 6, 4, 5, 6, 5, 0 };
		face.AddComponent<MeshFilter>().sharedMesh = mesh;
		cf.FaceMesh = face;
		cf.Left_node = new[] { nodes[0], nodes[1] };
		cf.Mid_node = new[] { nodes[2], nodes[3] };
		cf.Right_node = new[] { nodes[4], nodes[5] };
		cf.SolvedCamera = new GameObject("Camera3D").AddComponent<Camera>();
		cf.SolvedCamera.fieldOfView = 30;
		cf.SolvedCamera.transform.position = new Vector3(0, 0, 1);
		cf.SolvedImagePlane = new GameObject("Plane3D");
		cf.LightsParent = new GameObject("Lights").transform;
		cf.TryInite();

		cf.StartCoroutine(cf.TestGetCam_y());
		StandInPlayer.Frames(3);
		Transform cam = cf.SolvedCamera.transform;
		Assert.Equal(20f, Vector3.Angle(-cam.forward, cf.transform.forward), 1);
		Assert.True(cf.ShiftMode);

		// The model step as BakeFaceTextureScript runs it.
		for (int i = 1; i < 5; i++) cf.Align2D();
		cf.justPutAll2dto3d();
		cf.UpdateMesh();
		Vector3[] fitted = face.GetComponent<MeshFilter>().mesh.vertices;
		for (int k = 0; k < 6; k++)
		{
			// The photo point of the landmark on the solved photo plane, seen from the camera.
			Vector2 uv = new Vector2(lm[ids[k]].x / 100, 1 - lm[ids[k]].y / 100);
			Vector3 onPhoto = cf.SolvedImagePlane.transform.TransformPoint(new Vector3((0.5f - uv.x) * 10, 0, (0.5f - uv.y) * 10));
			Assert.True(Vector3.Angle(nodes[k].position - cam.position, onPhoto - cam.position) < 0.05f);
			Assert.True((face.transform.TransformPoint(fitted[k]) - nodes[k].position).magnitude < 1e-4f);
		}
		Assert.NotEqual(verts[0], nodes[0].localPosition);
	}

	[Fact]
	public void DragMovesTheLandmarkAndItsLinePointsAndUndoRestores()
	{
		StandInPlayer.Reset();
		CaculateFaceScript cf = Build(0);
		cf.Cam2D = new GameObject("Camera2D").AddComponent<Camera>();
		cf.Cam2D.orthographic = true;
		cf.Cam2D.orthographicSize = 5;
		cf.Cam2D.transform.position = new Vector3(0, 0, -10);
		// A key point of a line and an in-between point that follows it by half.
		Transform key = new GameObject("key").transform;
		Transform mid = new GameObject("mid").transform;
		mid.position = new Vector3(1, 0, 0);
		LitPointScript lite = key.gameObject.AddComponent<LitPointScript>();
		lite.TargetPoint = new[] { mid };
		lite.TargetWeight = new[] { 0.5f };
		key.gameObject.AddComponent<ModLocatorScript>();
		cf.ShiftActivePoints = new[] { key };

		StandInPlayer.SetMouse(cf.Cam2D.WorldToScreenPoint(new Vector3(0.05f, 0, 0)), 0, true);
		cf.BeginDrag();
		StandInPlayer.SetMouse(cf.Cam2D.WorldToScreenPoint(new Vector3(0.55f, 0.3f, 0)), 0, true);
		cf.Drag();
		cf.EndDrag();
		Assert.True((key.position - new Vector3(0.5f, 0.3f, 0)).magnitude < 1e-3f);
		Assert.True((mid.position - new Vector3(1.25f, 0.15f, 0)).magnitude < 1e-3f);
		Assert.True(key.GetComponent<ModLocatorScript>().PinIt[0]);

		cf.Undo();
		Assert.True(key.position.magnitude < 1e-5f);
		Assert.True((mid.position - new Vector3(1, 0, 0)).magnitude < 1e-5f);

		// After a page switch clears the history there is nothing to undo.
		StandInPlayer.SetMouse(cf.Cam2D.WorldToScreenPoint(new Vector3(0.05f, 0, 0)), 0, true);
		cf.BeginDrag();
		StandInPlayer.SetMouse(cf.Cam2D.WorldToScreenPoint(new Vector3(0.55f, 0.3f, 0)), 0, true);
		cf.Drag();
		cf.EndDrag();
		cf.ClearUndoHistory();
		cf.Undo();
		Assert.True((key.position - new Vector3(0.5f, 0.3f, 0)).magnitude < 1e-3f);
	}
}
