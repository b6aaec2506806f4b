using UnityEngine;
using Xunit;

public class PhotoEditTests
{
	// From the start to the render from the editor, which readies the photo editor (stamps, liquify).
	static Transform Rendered()
	{
		Transform g = RenderTests.ModelStep();
		StartTests.Send("GlobalControl EditToRender");
		return g;
	}

	// A one-finger stroke on the screen: down, the first move (the drag begins), then to (x2, y).
	static void Stroke(float x1, float x2, float y)
	{
		StartTests.Send("Input mouse " + x1 + " " + y + " down");
		StartTests.Send("Input mouse " + (x1 + (x2 - x1) / 10) + " " + y);
		StartTests.Send("Input mouse " + x2 + " " + y);
		StartTests.Send("Input mouse " + x2 + " " + y + " up");
	}

	[Fact]
	public void AStampMovedPaintedAndErasedByTouchIsKeptInThePhotoAndKillStampsUndoesIt()
	{
		Transform g = Rendered();
		StampControllScript st = GameObject.Find("StampControl").GetComponent<StampControllScript>();
		Texture shown = st.PhotoMats[1].mainTexture;
		// The mode toggles are one choice: a tap on the stamp's leaves liquify (on after the render) for stamp mode.
		StartTests.Send("ToggleStamp OnPointerClick");
		Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(st.ToggleStamp, t => t.isOn));
		Assert.False(st.LightMode);
		StartTests.Send("StampControl SetPaintMove true");
		Stroke(540, 640, 960);
		// 0.01 a pixel of the move after the drag began, x mirrored
		Assert.Equal(-0.9f, st.StampObj.localPosition.x, 3);
		StartTests.Send("StampControl SetPaintAdd true");
		Stroke(540, 600, 960);
		Assert.True(st.StampChanged);
		// The eraser asks first when the stamp changed (dialog 14); its yes keeps the stamp.
		StartTests.Send("StampControl SetEraserOnAnswer true");
		Stroke(540, 600, 960);
		Assert.True(st.EraserMode);
		StartTests.Send("StampControl StartNewStamp 0");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.NotSame(shown, st.PhotoMats[1].mainTexture);
		Assert.Same(st.finalImage, st.PhotoMats[1].mainTexture);
		Assert.Same(st.StampCompImage, st.StampComp.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(Vector2.zero, (Vector2)st.StampObj.localPosition);
		// and a blank half-size stamp to paint next
		Assert.Equal((int)st.RenderArea.width / 2, st.StampImage.width);
		Assert.Same(st.StampImage, st.StampMaskMat.mainTexture);

		StartTests.Send("StampControl KillStamps_y");
		Assert.Null(st.PhotoMats[1].mainTexture);
		Assert.Empty(st.AllStampComp);
		Assert.True(st.finalImage == null);
	}

	[Fact]
	public void ALiquifyStrokeMovesThePhotoUnderTheBrushBackAndSmoothPullItBackReverseIniteRestores()
	{
		Transform g = Rendered();
		LiquifyPlaneScript liq = GameObject.Find("LiquifyControl").GetComponent<LiquifyPlaneScript>();
		Mesh mesh = liq.PlaneObj.GetComponent<MeshFilter>().mesh;
		Vector3 start = mesh.vertices[60], corner = mesh.vertices[0]; // the centre is at (540, 960) on the screen
		StartTests.Send("LiquifyControl SetShiftOn true");
		Stroke(540, 570, 960);
		float shifted = Vector3.Distance(mesh.vertices[60], start);
		Assert.True(shifted > 0.01f);
		Assert.Equal(corner, mesh.vertices[0]);

		StartTests.Send("LiquifyControl SetBackOn true");
		Stroke(570, 571, 960);
		float back = Vector3.Distance(mesh.vertices[60], start);
		Assert.InRange(back, 0.001f, shifted - 0.001f);
		StartTests.Send("LiquifyControl SetSmoothOn true");
		Stroke(570, 571, 960);
		Assert.InRange(Vector3.Distance(mesh.vertices[60], start), 0, back - 0.001f);

		StartTests.Send("StampControl ReverseInitStamp_y");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(start, mesh.vertices[60]);
		Assert.False(liq.gameObject.activeSelf);
	}
}
