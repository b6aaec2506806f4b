using UnityEngine;
using Xunit;

public class MissingClassesTests
{
	// A scene read back (one page): an ear line runs through its points' saved places and hides where they are off the photo.
	[Fact]
	public void LandmarkLineFollowsItsPointsAndHidesOnPagesWhereItIsOff()
	{
		StartTests.Open();
		string at(float x) => "{\"x\":\"" + x + "\",\"y\":\"1\",\"z\":\"0\"}";
		string scene = "{\"PT3D\":{},\"PT2D\":{\"contour_left1\":" + at(20) + ",\"contour_right1\":" + at(1) + "},\"ST2D\":{},\"PT2DParent\":" + StartTests.Tm(0)
			+ ",\"CamImage\":{\"Cam3D\":" + StartTests.Tm(2) + ",\"Plane3D\":" + StartTests.Tm(-1) + "},\"Lights\":[],\"LightsParent\":" + StartTests.Tm(0) + "}";
		StartTests.Send("Script", "ReadScene", StartTests.Data("start_photo.png", scene, "start_map.png"));
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.False(GameObject.Find("EarLines/LeftEar").GetComponent<LineRenderer>().enabled);
		LineRenderer right = GameObject.Find("EarLines/RightEar").GetComponent<LineRenderer>();
		Assert.True(right.enabled);
		Assert.Equal(new Vector3(1, 1, 0), right.GetPosition(0));
	}

	// A suit with a face paint (slot -1): it is drawn on a copy of the face in its material; showing the selected
	// accessory only hides it with its accessory; deleting the paint takes the copy away.
	[Fact]
	public void FacePaintIsDrawnOnACopyOfTheFaceAndGoesWithItsAccessory()
	{
		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		StartTests.Bundle("paint01");
		ToolsTests.Suit("paint", "{\"id\":\"6\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair/hair\",\"color\":[{\"r\":200,\"g\":100,\"b\":50}]},"
			+ "{\"name\":\"Paint\",\"slot\":-1,\"url\":\"paint01/paint01\",\"color\":[{\"r\":0,\"g\":0,\"b\":255}]}]}");
		FacePaintingScript paint = GameObject.Find("GlobalControl").GetComponent<FacePaintingScript>();
		Transform copy = Assert.Single(paint.FacePaintMesh), head = GameObject.Find("CacuFace/Head").transform;
		Assert.Equal(Color.blue, copy.GetComponent<Renderer>().sharedMaterial.color);
		Assert.Same(GameObject.Find("AccParent").transform.GetChild(0).GetComponent<Renderer>().sharedMaterial, copy.GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(head.TransformPoint(head.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices[10]), copy.TransformPoint(copy.GetComponent<MeshFilter>().sharedMesh.vertices[10]));

		StartTests.Send("GlobalControl ShowCurrentAccOnly true");
		Assert.False(copy.gameObject.activeSelf);
		ToolsTests.Send("GlobalControl ShowCurrentAccOnly false", "AccButton(Clone)#1 SelectThis true", "DeleteSelection OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Empty(paint.FacePaintMesh);
		Assert.True(copy == null);
	}
}
