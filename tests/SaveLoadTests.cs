/*
 * Tests that saves are restored. A face model saved by StartSave comes back through EditAR with
 * the same node positions. Each page of the model step saves its scene, and ReadScene restores the
 * points, camera, photo plane and lights from page 2's scene. The SDK calls' arguments are read
 * from the player's output lines. Each part opens a fresh session first, so the restored state can
 * only come from the saved data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		// With false the local transform is kept, so the child sits at its parent's origin.
		t.SetParent(parent, false);
		return t;
	}

	// The arguments of each of the named SDK calls that the lines make.
	static string[][] SdkArgs(string call, params string[] lines)
	{
		// The Substring skips "SDK." (4 characters), the call name and "(". For example,
		// "SDK.ActivateFaceSave(a, b, c)" gives ["a", "b", "c"].
		return StartTests.Output(lines).Split('\n').Where(l => l.StartsWith("SDK." + call + "("))
			.Select(l => l.Substring(call.Length + 5).TrimEnd(')').Split(", ")).ToArray();
	}

	static Texture2D Solid(Color c)
	{
		Texture2D t = new Texture2D(8, 8);
		// 8x8 is 64 pixels, so every pixel takes the colour.
		t.SetPixels(Enumerable.Repeat(c, 64).ToArray());
		t.Apply();
		return t;
	}

	[Fact]
	public void TheFaceModelSavedIsPutBackByEditAR()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl", "CreateModel", null);
		// Positions are taken before the save so they can be compared once EditAR rebuilds the
		// head.
		Vector3[] nodes = Array.ConvertAll(cf.AllNodes(), n => n.localPosition);
		string[] save = SdkArgs("ActivateFaceSave", "GlobalControl StartSave")[0];
		Assert.True(File.Exists(StartTests.Pdp(save[1])) && File.Exists(StartTests.Pdp(save[2])));
		Assert.StartsWith("person_", save[1]);

		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(save[0], save[2]));
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.Equal(nodes, Array.ConvertAll(cf.AllNodes(), n => n.localPosition));
		Assert.Equal("FaceMapTexture", cf.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap.name);
	}

	/// <summary>
	/// Saved vectors hold their components as strings, and these are parsed with the invariant
	/// culture.
	/// </summary>
	static Vector3 Vector(JsonData v) => new Vector3(float.Parse((string)v["x"], CultureInfo.InvariantCulture), float.Parse((string)v["y"], CultureInfo.InvariantCulture), float.Parse((string)v["z"], CultureInfo.InvariantCulture));

	// The model step's save stores one scene per page, with the camera that page's photo was seen from;
	// page 2's scene read back gives its points, camera, photo plane and lights.
	[Fact]
	public void EachPageSavesItsSceneWhichIsReadBackWithItsPointsCameraAndLights()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl NextStep");
		StartTests.Send("GlobalControl AnswerAction true");
		Vector3 eye = GameObject.Find("marks/left_eye_center").GetComponent<PostionInTime>().PosFrame[1];
		// A camera 0.7 from the origin turned 20 degrees toward -x is at about (-0.239, 0, 0.658).
		Vector3 cam = new Vector3(-0.7f * Mathf.Sin(20 * Mathf.Deg2Rad), 0, 0.7f * Mathf.Cos(20 * Mathf.Deg2Rad));
		Color light = cf.SolvedLights[1].color;
		// Each page saves one scene: s[0] is its JSON and s[1] its photo name.
		string[][] saves = SdkArgs("ActivateSaveScene", "GlobalControl NextStep", "GlobalControl AnswerAction true");
		Assert.Equal(new[] { "face_0_me.png", "face_1_me.png" }, saves.Select(s => s[1]));
		JsonData[] scenes = saves.Select(s => JsonMapper.ToObject(s[0])).ToArray();
		Assert.True((Vector(scenes[0]["CamImage"]["Cam3D"]["position"]) - new Vector3(0, 0, 0.6f)).magnitude < 1e-3f);
		Assert.True((Vector(scenes[1]["CamImage"]["Cam3D"]["position"]) - cam).magnitude < 1e-3f);
		Directory.CreateDirectory(StartTests.Pdp("lorvero"));
		File.Copy(StartTests.Pdp(saves[1][1]), StartTests.Pdp("lorvero/" + saves[1][1]), true);

		StartTests.Open();
		StartTests.Send("Script", "ReadScene", StartTests.Data(saves[1][1], saves[1][0], "start_map.png"));
		Assert.Empty(StandInPlayer.Exceptions);
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		// PosFrame[1] is the eye's position on page 2, the page whose scene is read back.
		Assert.True((GameObject.Find("marks/left_eye_center").transform.localPosition - eye).magnitude < 1e-5f);
		Assert.True((cf.SolvedCamera.transform.position - cam).magnitude < 1e-3f);
		// The plane is serialised the way the save does it, then each key is compared with the
		// saved Plane3D.
		JsonData plane = cf.GlobalControl.GetComponent<SaveLoadSceneScript>().GetObjTMJson(cf.SolvedImagePlane.transform);
		foreach (string k in new[] { "position", "rotation", "Scale" })
			Assert.True((Vector(plane[k]) - Vector(scenes[1]["CamImage"]["Plane3D"][k])).magnitude < 1e-4f);
		Assert.Equal(light, cf.SolvedLights[1].color);
		// The aligned view shows the saved camera's view of the solved photo plane, upright.
		Assert.Equal(30, cf.SolvedCamera.fieldOfView, 2);
		// A z angle of 0 means the aligned camera has no roll.
		Assert.Equal(0, cf.SolvedCamera.transform.eulerAngles.z, 2);
	}
}
