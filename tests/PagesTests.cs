using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PagesTests
{
	static Transform Point(string name, Transform parent, int pages)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.gameObject.AddComponent<PostionInTime>().PosFrame = new Vector3[pages];
		return t;
	}

	static Button Ui(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Image>();
		return g.AddComponent<Button>();
	}

	[Fact]
	public void EachPageKeepsItsOwnPointsAndPhoto()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<LinePointScript>();
		TimeSlider ts = gc.AddComponent<TimeSlider>();
		ts.PageCount = 2;
		ts.LineFited = new[] { true, true };
		ts.PageSlider = new Slider[0];
		ts.PageButtons = new[] { Ui("Page1"), Ui("Page2"), Ui("Page3") };
		ts.PagePreButton = Ui("Pre");
		ts.PageNextButton = Ui("Next");
		ts.cacuface = new GameObject("CacuFace").AddComponent<CaculateFaceScript>().transform;
		ts.RefImages = new[] { new Texture2D(4, 4), new Texture2D(4, 4) };
		ts.RefMat = new Material(Shader.Find("Standard"));
		ts.ProjectMat = new Material(Shader.Find("Standard"));
		ts.TranformObj = new Transform[0];
		// A loose 2D point, and a 3D point set whose parent was dragged 0.5 off its reference.
		Transform p2 = Point("p2", null, 2);
		p2.localPosition = new Vector3(1, 0, 0);
		Transform parent = Point("PT3D", null, 2);
		parent.position = new Vector3(0.5f, 0, 0);
		Transform p3 = Point("p3", parent, 2);
		p3.localPosition = new Vector3(0, 1, 0);
		p3.GetComponent<PostionInTime>().PosFrame[1] = new Vector3(0, 2, 0);
		ts.PosObj = new[] { p2 };
		ts.PosObjParent = new[] { parent };
		ts.PosObjParentRef = new[] { new GameObject("Ref").transform };

		ts.SwitchPageAll(1);
		Assert.Equal(1, ts.cacuface.GetComponent<CaculateFaceScript>().CurrentPage);
		Assert.Same(ts.RefImages[1], ts.RefMat.mainTexture);
		Assert.Equal(Color.white, ts.PageButtons[1].GetComponent<Image>().color);
		Assert.False(ts.PageNextButton.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, parent.position);
		Assert.Equal(new Vector3(0, 2, 0), p3.localPosition);
		p2.localPosition = new Vector3(3, 0, 0);

		ts.SwitchPageAll(0);
		Assert.Equal(new Vector3(1, 0, 0), p2.localPosition);
		Assert.Equal(new Vector3(0.5f, 1, 0), p3.position);
		Assert.Same(ts.RefImages[0], ts.ProjectMat.mainTexture);
		ts.SwitchPageAll(1);
		Assert.Equal(new Vector3(3, 0, 0), p2.localPosition);
	}
}
