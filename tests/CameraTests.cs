using UnityEngine;
using Xunit;

public class CameraTests
{
	// A touch gesture: fingers down, the drag begins, then the fingers move and lift.
	static void Touch(params string[] moves)
	{
		foreach (string m in moves) StartTests.Send("Input touch " + m);
		StartTests.Send("Input touch");
	}

	[Fact]
	public void TwoFingersAndTheMousePanAndZoomThePhotoViewWithinThePhoto()
	{
		Camera cam = CaculateFaceTests.CreateHead().Cam2D;
		Touch("440 900 640 900", "440 900 640 900", "400 900 680 900");
		Assert.True(cam.orthographicSize < 5);
		// Far pans stop at the photo's edge (0.75 * 5 from its middle).
		for (int i = 0; i < 8; i++) Touch("100 900 300 900", "100 900 300 900", "1000 900 1200 900");
		Assert.Equal(3.75f, Mathf.Abs(cam.transform.position.x), 3);
		Vector3 at = cam.transform.position;
		float size = cam.orthographicSize;
		// The right button drags a zoom (down: out), the middle one a pan.
		foreach (string m in new[] { "500 900 down 1", "500 895", "500 300", "500 300 up", "500 900 down 2", "500 905", "500 300", "500 300 up" }) StartTests.Send("Input mouse " + m);
		Assert.True(cam.orthographicSize > size);
		Assert.True(cam.transform.position.y != at.y && Mathf.Abs(cam.transform.position.y) <= 5);
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
