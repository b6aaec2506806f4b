using UnityEngine;
using Xunit;

public class CameraTests
{
	[Fact]
	public void PhotoViewFitsThePhotoThenPansAndZoomsWithinIt()
	{
		StandInPlayer.Reset();
		CameraControllScript ccs = new GameObject("GlobalControl").AddComponent<CameraControllScript>();
		ccs.enabled = false;
		CaculateFaceScript cf = new GameObject("CacuFace").AddComponent<CaculateFaceScript>();
		cf.imagePlane = new GameObject("imagePlane");
		cf.imagePlane.transform.position = new Vector3(1, 2, 0);
		cf.imagePlane.transform.localScale = new Vector3(0.75f, 1, 1);
		ccs.cacuface = cf.transform;
		Camera cam = new GameObject("Cam2D").AddComponent<Camera>();
		cam.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);
		ccs.cams = new[] { cam };

		ccs.FitCamPhoto();
		Assert.Equal(new Vector3(1, 2, -10), cam.transform.position);
		Assert.Equal(5, cam.orthographicSize);
		// A drag of a tenth of the 480-wide reference moves a twentieth of the view width
		// (5 * 2 * 1080 / 1920 = 5.625); zooming in by 10 shrinks the view by 3%.
		ccs.ControllView(new Vector2(-48, 0), 10);
		Assert.Equal(1 + 5.625f / 20, cam.transform.position.x, 4);
		Assert.Equal(4.85f, cam.orthographicSize, 4);
		// Far drags stop at the photo's edge (1 + 0.75 * 5); zoom steps are capped at 50, the view at ten photo half-heights.
		for (int i = 0; i < 20; i++) ccs.ControllView(new Vector2(-4800, 0), -500);
		Assert.Equal(4.75f, cam.transform.position.x, 4);
		Assert.Equal(50, cam.orthographicSize, 4);
	}
}
