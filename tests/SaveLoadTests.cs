using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// The arguments of the named SDK call that the line makes.
	static string[] SdkArgs(string call, string line)
	{
		string printed = StartTests.Output(line).Split('\n').First(l => l.StartsWith("SDK." + call + "("));
		return printed.Substring(call.Length + 5).TrimEnd(')').Split(", ");
	}

	static Texture2D Solid(Color c)
	{
		Texture2D t = new Texture2D(8, 8);
		t.SetPixels(Enumerable.Repeat(c, 64).ToArray());
		t.Apply();
		return t;
	}

	[Fact]
	public void TheFaceModelSavedIsPutBackByEditAR()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl", "CreateModel", null);
		Vector3[] nodes = Array.ConvertAll(cf.AllNodes(), n => n.localPosition);
		string[] save = SdkArgs("ActivateFaceSave", "GlobalControl StartSave");
		Assert.True(File.Exists(StartTests.Pdp(save[1])) && File.Exists(StartTests.Pdp(save[2])));
		Assert.StartsWith("person_", save[1]);

		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(save[0], save[2]));
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.Equal(nodes, Array.ConvertAll(cf.AllNodes(), n => n.localPosition));
		Assert.Equal("FaceMapTexture", cf.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap.name);
	}

	[Fact]
	public void TheSceneSavedIsReadBackWithItsPointsCameraAndLights()
	{
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		StartTests.Send("GlobalControl", "CreateModel", null);
		// The camera of the page saved is the one its photo was seen from.
		Vector3 eye = GameObject.Find("marks/left_eye_center").transform.localPosition, cam = new Vector3(0, 0, 0.6f);
		Color light = cf.SolvedLights[1].color;
		string[] save = SdkArgs("ActivateSaveScene", "GlobalControl SaveScene 0");
		Assert.Equal("face_0_me.png", save[1]);
		Directory.CreateDirectory(StartTests.Pdp("lorvero"));
		File.Copy(StartTests.Pdp(save[1]), StartTests.Pdp("lorvero/" + save[1]), true);

		StartTests.Open();
		StartTests.Send("Script", "ReadScene", StartTests.Data(save[1], save[0], "start_map.png"));
		Assert.Empty(StandInPlayer.Exceptions);
		cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.True((GameObject.Find("marks/left_eye_center").transform.localPosition - eye).magnitude < 1e-5f);
		Assert.True((cf.SolvedCamera.transform.position - cam).magnitude < 1e-3f);
		Assert.Equal(light, cf.SolvedLights[1].color);
		// The aligned view shows the saved camera's view of the solved photo plane, upright.
		Assert.Equal(30, cf.SolvedCamera.fieldOfView, 2);
		Assert.Equal(0, cf.SolvedCamera.transform.eulerAngles.z, 2);
	}
}
