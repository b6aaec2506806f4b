// The face part of the head scene: the face mesh (placeholder art: a curved grid with uv over the face
// nodes) and the skinned head it is baked from, the face bake's maps, materials and cameras, the
// landmark lines under "Lines" and the ear lines with their visibility scripts, the point scripts, the
// projector aligned to the solved photo plane, and the cameras of the photo, aligned and free views.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	// The landmark lines: name, points (landmark names, a closed line repeats its first point), key
	// points (every n-th point and the last; an ear line has none), line order (0: an ear line, its points
	// the contour's).
	static readonly string[][] FaceLines = {
		new[] { "Contour", "contour_left1 contour_left2 contour_left3 contour_left4 contour_left5 contour_left6 contour_left7 contour_left8 contour_left9 contour_chin contour_right9 contour_right8 contour_right7 contour_right6 contour_right5 contour_right4 contour_right3 contour_right2 contour_right1", "3", "1" },
		new[] { "LeftEye", "left_eye_left_corner left_eye_upper_left_quarter left_eye_top left_eye_upper_right_quarter left_eye_right_corner left_eye_lower_right_quarter left_eye_bottom left_eye_lower_left_quarter left_eye_left_corner", "2", "1" },
		new[] { "RightEye", "right_eye_left_corner right_eye_upper_left_quarter right_eye_top right_eye_upper_right_quarter right_eye_right_corner right_eye_lower_right_quarter right_eye_bottom right_eye_lower_left_quarter right_eye_left_corner", "2", "1" },
		new[] { "LeftEyebrow", "left_eyebrow_left_corner left_eyebrow_upper_left_quarter left_eyebrow_upper_middle left_eyebrow_upper_right_quarter left_eyebrow_right_corner", "2", "1" },
		new[] { "RightEyebrow", "right_eyebrow_left_corner right_eyebrow_upper_left_quarter right_eyebrow_upper_middle right_eyebrow_upper_right_quarter right_eyebrow_right_corner", "2", "1" },
		new[] { "Nose", "nose_contour_left1 nose_contour_left2 nose_contour_left3 nose_left nose_contour_lower_middle nose_right nose_contour_right3 nose_contour_right2 nose_contour_right1", "2", "1" },
		new[] { "Mouth", "mouth_left_corner mouth_upper_lip_left_contour1 mouth_upper_lip_left_contour2 mouth_upper_lip_top mouth_upper_lip_right_contour2 mouth_upper_lip_right_contour1 mouth_right_corner mouth_lower_lip_right_contour2 mouth_lower_lip_bottom mouth_lower_lip_left_contour2 mouth_left_corner", "2", "1" },
		new[] { "LeftEar", "contour_left1 contour_left2 contour_left3", "0", "0" },
		new[] { "RightEar", "contour_right1 contour_right2 contour_right3", "0", "0" },
	};

	static partial void BuildFace(ScriptJs js, CaculateFaceScript cf)
	{
		GameObject g = Scene;
		Transform r = Root;
		hh h = g.GetComponent<hh>();
		TimeSlider ts = g.GetComponent<TimeSlider>();
		BakeFaceTextureScript bake = g.GetComponent<BakeFaceTextureScript>();
		LinePointScript lp = g.GetComponent<LinePointScript>();

		// The face mesh: 9x9 vertices over the face, uv from the grid, facing +z; the skinned head holds
		// the same mesh at rest and the bake takes its pose from it.
		const int n = 9;
		Vector3[] v = new Vector3[n * n];
		Vector2[] uv = new Vector2[n * n];
		int[] tri = new int[(n - 1) * (n - 1) * 6];
		for (int i = 0; i < v.Length; i++)
		{
			uv[i] = new Vector2(i % n / (n - 1f), i / n / (n - 1f));
			float x = 0.08f - 0.16f * uv[i].x, y = -0.1f + 0.16f * uv[i].y;
			v[i] = new Vector3(x, y, 0.05f - 4 * (x * x + y * y));
		}
		for (int q = 0, k = 0; q < (n - 1) * (n - 1); q++)
		{
			int a = q % (n - 1) + q / (n - 1) * n;
			foreach (int o in new[] { 0, n, n + 1, 0, n + 1, 1 }) tri[k++] = a + o;
		}
		Mesh Grid()
		{
			Mesh m = new Mesh { vertices = v, uv = uv, triangles = tri };
			m.RecalculateNormals();
			return m;
		}
		Add<MeshFilter>(cf.FaceMesh).sharedMesh = Grid();
		Add<MeshRenderer>(cf.FaceMesh).sharedMaterial = bake.FaceMat;
		cf.FaceMesh.layer = 8;
		GameObject head = Obj("Head", cf.transform).gameObject;
		Add<SkinnedMeshRenderer>(head).sharedMesh = Grid();
		// The face paints are drawn on copies of the skinned head as it is now.
		g.GetComponent<FacePaintingScript>().FaceModel = head.transform;

		// The face bake: the masks and background (white placeholders, the size of the baked map), the
		// photo material that the page switch fills and the solved plane shows, the map canvas and its camera.
		Texture2D White()
		{
			Texture2D t = new Texture2D(64, 64, TextureFormat.ARGB32, false, true);
			t.SetPixels(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(Color.white, 64 * 64)));
			t.Apply();
			return t;
		}
		bake.FaceMesh = cf.FaceMesh;
		bake.faceObj = head;
		bake.FaceMap = new Texture2D[3];
		bake.FaceMask = White();
		bake.FaceMaskB = White();
		bake.FaceBg = White();
		bake.PhotoMat = ts.RefMat = new Material(Shader.Find("Unlit/Texture"));
		ts.ProjectMat = new Material(Shader.Find("Projector/Multiply"));
		bake.SolvedCamera = cf.SolvedCamera;
		bake.SolvedImagePlane = cf.SolvedImagePlane;
		Add<MeshRenderer>(cf.SolvedImagePlane).sharedMaterial = bake.PhotoMat;
		Add<MeshRenderer>(h.imagePlane).sharedMaterial = ts.RefMat;
		bake.GlobalControl = g.transform;
		bake.cacuFace = cf.transform;
		bake.CamFaceMap = Add<Camera>(Obj("CamFaceMap", r));
		bake.CamFaceMap.enabled = false;
		bake.FaceMapMat = new Material(Shader.Find("FaceMapBlend"));
		bake.FaceMapCanvas = Obj("FaceMapCanvas", bake.CamFaceMap.transform).transform;
		Add<MeshRenderer>(bake.FaceMapCanvas.gameObject);
		bake.FaceCartonMaker = new ProceduralMaterial(Shader.Find("FaceCarton"));
		bake.FaceCartonMat = new Material(Shader.Find("Unlit/Texture"));

		// The page buttons' thumbnails show the photos.
		ts.PageImages = new RawImage[3];
		for (int i = 0; i < 3; i++) ts.PageImages[i] = Ui<RawImage>("PageImage" + i, ts.PageButtons[i].transform);

		// The landmark markers: a template face on the photo plane (the detector moves them), each a
		// visible point that keeps its pins per page.
		string[] names = LandmarkNames();
		for (int i = 0; i < names.Length; i++)
		{
			Transform m = h.markParent.Find(names[i]);
			float a = i * 2 * Mathf.PI / names.Length;
			m.localPosition = new Vector3(-(50 + 35 * Mathf.Sin(a)), 50 + 30 * Mathf.Cos(a), 0) / 10;
			Add<MeshRenderer>(m.gameObject);
			Add<ModLocatorScript>(m.gameObject);
		}

		// The lines (layer 4, the photo view's lines) under "Lines", the ear lines beside them; the contour
		// shows on each page the run of its points on the photo, an ear line shows when all of it is on it.
		lp.LineMat = new Material(Shader.Find("Unlit/Color"));
		lp.PickLineMat = new Material(Shader.Find("Unlit/Color"));
		lp.EarLineMat = new Material(Shader.Find("Unlit/Color"));
		lp.PointMat = new Material(Shader.Find("Unlit/Color"));
		lp.PointMat2 = new Material(Shader.Find("Unlit/Color"));
		lp.LiteShift = true;
		Add<LineDisplayControllScript>(lp.JsonParent.gameObject).lineMat = lp.LineMat;
		Transform ears = Obj("EarLines", r).transform;
		lp.EarLine = new Transform[0];
		foreach (string[] l in FaceLines)
		{
			bool ear = l[3] == "0";
			GameObject line = Obj(l[0], ear ? ears : lp.JsonParent).gameObject;
			line.layer = 4;
			Add<LineRenderer>(line).material = ear ? lp.EarLineMat : lp.LineMat;
			string[] p = l[1].Split(' ');
			DrawLineScript draw = Add<DrawLineScript>(line);
			draw.Target = System.Array.ConvertAll(p, s => h.markParent.Find(s));
			draw.LineOrder = int.Parse(l[3]);
			if (ear)
			{
				Add<LineVisibleScript>(line).cacuface = cf.transform;
				lp.EarLine = common.AppendTmArray(lp.EarLine, line.transform);
			}
			else
			{
				bool[] keys = new bool[p.Length];
				for (int i = 0; i < p.Length; i++) keys[i] = i % int.Parse(l[2]) == 0 || i == p.Length - 1;
				Add<LiteLineScript>(line).IsPointLite = keys;
			}
			if (l[0] == "Contour")
			{
				HairlineVisibleScript hv = Add<HairlineVisibleScript>(line);
				hv.cacuface = cf.transform;
				hv.points = draw.Target;
			}
		}
		// The scene holds the lines in AllLines already (the start reads them before LinePointScript.Start).
		lp.GetAllLine();

		// The cameras: the photo view orthographic in front of the photo, the aligned view through the
		// solved plane, the free view on a rig that turns around the face; the projector aligned to the
		// solved plane, its render camera beside it.
		cf.Cam2D.orthographic = true;
		cf.Cam2D.orthographicSize = 5;
		cf.Cam2D.transform.position = new Vector3(0, 0, 10);
		cf.Cam2D.transform.rotation = Quaternion.Euler(0, 180, 0);
		Transform rig = Obj("Camera3DRig", r).transform;
		js.Camera3D.transform.SetParent(rig, false);
		js.Camera3D.transform.localPosition = new Vector3(0, 0, 0.6f);
		js.Camera3D.transform.localRotation = Quaternion.Euler(0, 180, 0);
		js.Camera3D.fieldOfView = 30;
		g.GetComponent<SaveModelScript>().Camera3Dview = js.Camera3D;
		ProjectorAlignScript align = Add<ProjectorAlignScript>(cf.FaceProjector.gameObject);
		align.TargetPlane = cf.SolvedImagePlane.transform;
		align.CamRender = h.CamRender = Add<Camera>(Obj("CamRender", cf.FaceProjector.transform));
		h.CamRender.enabled = false;
	}
}
