using UnityEngine;
using Xunit;

public class PagesTests
{
	[Fact]
	public void ThePageButtonsSwitchPagesAndEachPageKeepsItsPoints()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		TimeSlider ts = cf.GlobalControl.GetComponent<TimeSlider>();
		Transform nose = GameObject.Find("marks/nose_tip").transform, key = GameObject.Find("marks/contour_left4").transform;
		Vector3 nose0 = nose.localPosition, key0 = key.localPosition;

		StartTests.Send("PageButton1 OnPointerClick");
		Assert.Equal(1, cf.CurrentPage);
		Assert.Same(ts.RefImages[1], ts.RefMat.mainTexture);
		Assert.Equal(nose.GetComponent<PostionInTime>().PosFrame[1], nose.localPosition);
		Assert.NotEqual(nose0, nose.localPosition);
		// The photo plane fills page 2's view: its parent is scaled by that page's camera distance.
		Assert.Equal(cf.SolvedCamera.transform.localPosition.magnitude, cf.SolvedImagePlane.transform.parent.localScale.x, 4);
		// A point moved on page 2 stays there on page 2 only.
		Vector2 at = CaculateFaceTests.OnScreen("contour_left4");
		foreach (string to in new[] { " down", "", "" }) StartTests.Send("Input mouse " + at.x + " " + (at.y - (to == "" ? 60 : 0)) + to);
		StartTests.Send("Input mouse " + at.x + " " + (at.y - 60) + " up");
		Vector3 key1 = key.localPosition;

		StartTests.Send("PageButton0 OnPointerClick");
		Assert.Equal(0, cf.CurrentPage);
		Assert.True((nose0 - nose.localPosition).magnitude < 1e-4f);
		Assert.True((key0 - key.localPosition).magnitude < 1e-4f);
		// There is no page before the first: the previous-page call keeps the first one shown.
		StartTests.Send("GlobalControl SwitchPagePre");
		Assert.Equal(0, ts.CurrentPage);
		StartTests.Send("PageNext OnPointerClick");
		Assert.True((key1 - key.localPosition).magnitude < 1e-4f);
		Assert.NotEqual(key0, key1);
		// With two photos there is no third page: its button leaves the second one shown.
		StartTests.Send("PageButton2 OnPointerClick");
		Assert.Equal(1, cf.CurrentPage);
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
