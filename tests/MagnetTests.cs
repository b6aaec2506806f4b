using UnityEngine;
using Xunit;

public class MagnetTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	[Fact]
	public void MagnetWarpsWithinRadiusAndResetClears()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<CameraControllScript>().cams = new[] { new GameObject("Cam").AddComponent<Camera>() };
		SquashMeshScript squash = gc.AddComponent<SquashMeshScript>();
		squash.ButtonParent = new GameObject("Handles").transform;
		SquashBallButtonScript button = new GameObject("HandleButton").AddComponent<SquashBallButtonScript>();
		button.CamControl = gc.transform;
		squash.BallButton = button.transform;

		// Accessory: a warped mesh with vertices at x=0 (uv 0,0) and x=5 (uv 1,0), and one magnet.
		SquashSetScript set = new GameObject("hair").AddComponent<SquashSetScript>();
		Transform part = Child("part", set.transform);
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(5, 0, 0), new Vector3(5, 1, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
		mesh.triangles = new[] { 0, 1, 2 };
		part.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		Material mat = new Material(Shader.Find("Standard"));
		part.gameObject.AddComponent<MeshRenderer>().sharedMaterial = mat;
		set.warpMats = new[] { mat };
		set.magnets = new Transform[0];
		set.magnetParent = Child("magnets", set.transform);
		set.magnetBackParent = Child("magnetsBack", set.transform);
		SquashBallScript ball = Child("magnet", set.magnetParent).gameObject.AddComponent<SquashBallScript>();
		ball.ForcePush = 0.2f;
		ball.ForceRadius = 1;
		ball.OnOff = true;

		squash.StartCoroutine(squash.GetOneSquashBall(set.transform));
		StandInPlayer.Frames(2);
		squash.PlaceObj(new Vector3(0.5f, 0, 0));
		Texture2D img = squash.SquashImage;
		Assert.Same(img, mat.GetTexture(squash.SquashTexName));
		// pushed away along -x by 0.5 * 0.2 * (1 - 0.5) = 0.05, a quarter of the 0.2 range
		Assert.Equal(0.25f, img.GetPixel(0, 0).r, 2);
		Assert.Equal(0.5f, img.GetPixel(0, 0).g, 2);
		Assert.Equal(0.5f, img.GetPixel(255, 0).r, 2);
		Assert.Equal(0.5f, img.GetPixel(255, 255).r, 2);

		squash.ResetSquashImage();
		Assert.Equal(0.5f, img.GetPixel(0, 0).r, 2);
	}
}
