using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FaceBakeTests
{
	static Texture2D Tex(int w, int h, System.Func<int, Color> col)
	{
		Texture2D t = new Texture2D(w, h, TextureFormat.ARGB32, false, true);
		Color[] px = new Color[w * h];
		for (int i = 0; i < px.Length; i++) px[i] = col(i % w);
		t.SetPixels(px);
		t.Apply();
		return t;
	}

	static Material Mat() { return new Material(Shader.Find("Standard")); }

	static T On<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	[Fact]
	public void BakeTakesFacePixelsFromEachPhotoAndMirrorsTheSideView()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<LinePointScript>().enabled = false;
		BakeFaceTextureScript bft = gc.AddComponent<BakeFaceTextureScript>();
		CaculateFaceScript cf = On<CaculateFaceScript>("CacuFace");
		cf.GlobalControl = bft.GlobalControl = gc.transform;
		bft.cacuFace = cf.transform;
		// Two photos: the front one flat, the side one red from left to right.
		TimeSlider ts = gc.AddComponent<TimeSlider>();
		ts.PageCount = 2;
		ts.LineFited = new[] { true, true };
		ts.PageSlider = new Slider[0];
		ts.PageButtons = new[] { On<Image>("P1").gameObject.AddComponent<Button>(), On<Image>("P2").gameObject.AddComponent<Button>(), On<Image>("P3").gameObject.AddComponent<Button>() };
		ts.PagePreButton = On<Button>("Pre");
		ts.PageNextButton = On<Button>("Next");
		ts.PosObj = ts.PosObjParent = ts.TranformObj = new Transform[0];
		ts.cacuface = cf.transform;
		ts.RefImages = new[] { Tex(4, 4, x => new Color(0.6f, 0.45f, 0.3f)), Tex(256, 4, x => new Color(x / 255f, 0.45f, 0.3f)) };
		ts.RefMat = ts.ProjectMat = bft.PhotoMat = Mat();
		ts.SetMat(0);

		// The face: a 2x2 grid facing the camera (+z), uv 0.05..0.95, one face node at rest.
		Vector3[] v = new Vector3[49];
		Vector2[] uv = new Vector2[49];
		Vector3[] n = new Vector3[49];
		int[] tri = new int[216];
		for (int i = 0; i < 49; i++)
		{
			v[i] = new Vector3(i % 7 / 3f - 1, i / 7 / 3f - 1, 0);
			uv[i] = new Vector2(0.05f + 0.15f * (i % 7), 0.05f + 0.15f * (i / 7));
			n[i] = Vector3.forward;
		}
		for (int q = 0, k = 0; q < 36; q++)
		{
			int a = q % 6 + q / 6 * 7;
			foreach (int o in new[] { 0, 1, 8, 0, 8, 7 }) tri[k++] = a + o;
		}
		Mesh skin = new Mesh();
		skin.vertices = v;
		skin.uv = uv;
		skin.normals = n;
		skin.triangles = tri;
		bft.faceObj = new GameObject("faceObj");
		bft.faceObj.AddComponent<SkinnedMeshRenderer>().sharedMesh = skin;
		bft.FaceMesh = cf.FaceMesh = new GameObject("FaceMesh");
		bft.FaceMesh.AddComponent<MeshFilter>().mesh = new Mesh();
		cf.Mid_node = new[] { new GameObject("node").transform };
		cf.Left_node = cf.Right_node = new Transform[0];
		cf.RestNodes = new[] { Vector3.zero };
		cf.RestVerts = v;
		cf.PairNodes = new Transform[0];
		Light light = On<Light>("Light");
		light.color = Color.white;
		light.transform.rotation = Quaternion.Euler(0, 180, 0);
		cf.SolvedLights = new[] { light };
		cf.SolvedCamera = bft.SolvedCamera = On<Camera>("SolvedCamera");
		bft.SolvedCamera.transform.position = new Vector3(0, 0, 5);
		bft.SolvedCamera.transform.rotation = Quaternion.Euler(0, 180, 0);
		bft.SolvedImagePlane = On<MeshRenderer>("SolvedImagePlane").gameObject;
		bft.SolvedImagePlane.transform.position = new Vector3(0, 0, -5);
		bft.SolvedImagePlane.transform.rotation = Quaternion.Euler(90, 0, 0);
		bft.FaceMaskB = bft.FaceMask = bft.FaceBg = Tex(32, 32, x => Color.white);
		bft.FaceMap = new[] { Tex(32, 32, x => Color.clear), Tex(32, 32, x => Color.clear), Tex(32, 32, x => Color.clear) };
		bft.FaceMapMat = Mat();
		bft.FaceMapCanvas = On<MeshRenderer>("FaceMapCanvas").transform;
		bft.CamFaceMap = On<Camera>("CamFaceMap");
		bft.FaceCartonMaker = new ProceduralMaterial(Shader.Find("Carton"));
		bft.FaceCartonMat = Mat();
		bft.FaceMat = Mat();
		bft.FaceViewMat = Mat();

		bft.StartCoroutine(bft.BakeFace_y());
		StandInPlayer.Frames(200);
		Assert.True(StandInPlayer.Exceptions.Count == 0, string.Join("\n", StandInPlayer.Exceptions));
		// Front: head-on under one white light the estimate is (1 + 0.6) / 1.6 * (2 - 1.1) * 0.9 = 0.81.
		Color front = bft.FaceMap[0].GetPixel(16, 16);
		Assert.Equal(0.6f / 0.81f, front.r, 2);
		Assert.Equal(0.3f / 0.81f, front.b, 2);
		for (int i = 4; i < 28; i += 5)
			Assert.Equal(bft.FaceMap[1].GetPixel(31 - i, 16), bft.FaceMap[2].GetPixel(i, 16));
		Assert.NotEqual(bft.FaceMap[1].GetPixel(15, 16), bft.FaceMap[1].GetPixel(16, 16));
		Color skinTone = bft.FaceMapMat.GetColor("_MainColor");
		Assert.Equal(1.5f, skinTone.g / skinTone.b, 1);
		Assert.Same(bft.FinalFaceMap, bft.FaceMat.mainTexture);
		Assert.Equal(0, ts.CurrentPage);
	}
}
