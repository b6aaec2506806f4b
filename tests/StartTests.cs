using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	static void Send(string obj, string method, string arg)
	{
		StandInPlayer.SendMessage(obj, method, arg);
		Program.Settle();
	}

	static void Png(string name, int w, int h, Color c)
	{
		Texture2D t = new Texture2D(w, h);
		t.SetPixels(Enumerable.Repeat(c, w * h).ToArray());
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), t.EncodeToPNG());
	}

	[Fact]
	public void StartLoadsTheHeadAndThePayQuestionIsAnsweredUnpaid()
	{
		StandInPlayer.Reset();
		ButtonPayState.IsPayed = true;
		Program.BuildScenes();
		Program.Settle();
		Send("SceneManager", "loadhead", null);
		GameObject head = GameObject.Find("/Script");
		Assert.NotNull(head.GetComponent<ScriptJs>());
		Assert.Same(head, GameObject.Find("SceneManager").GetComponent<SceneManagerScript>().ScriptObj);
		Assert.False(ButtonPayState.IsPayed);

		// A style list row: a paid style stays locked, a free one can be used.
		SelectListStyleScript list = new GameObject("StyleList").AddComponent<SelectListStyleScript>();
		list.ListStyle = new GameObject("Row").AddComponent<RectTransform>();
		list.ListStyle.gameObject.AddComponent<SelectStyleButtonScript>().StyleName = new GameObject("Name").AddComponent<Text>();
		list.ListStyle.gameObject.AddComponent<Button>();
		list.ListStyle.gameObject.AddComponent<ButtonPayState>();
		string[] names = { "paid", "free" };
		RectTransform paid = list.newStyleButton(names, names, 0, false);
		RectTransform free = list.newStyleButton(names, names, 1, true);
		StandInPlayer.Frame();
		Assert.False(paid.GetComponent<Button>().interactable);
		Assert.True(free.GetComponent<Button>().interactable);
	}

	[Fact]
	public void LoadARAppliesThePhotoTheModelAndTheSuit()
	{
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Png("start_photo.png", 30, 40, new Color(0.8f, 0.6f, 0.5f));
		Png("start_map.png", 8, 8, new Color(0.9f, 0.7f, 0.6f));
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "hair"));
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "hair", "hair"), "hair"u8.ToArray().Select(b => (byte)(b ^ 8)).ToArray());
		// The photo's landmarks (percent of the photo) and pose, the saved face model and one suit.
		JsonData marks = new JsonData();
		string[] lm = Program.LandmarkNames();
		for (int i = 0; i < lm.Length; i++)
		{
			marks[lm[i]] = new JsonData();
			marks[lm[i]]["x"] = 50 + 15 * Mathf.Cos(i * 0.3f);
			marks[lm[i]]["y"] = 50 + 20 * Mathf.Sin(i * 0.3f);
		}
		string mark = "{\"result\":[{\"landmark\":" + marks.ToJson() + "}]}";
		string pose = "{\"face\":[{\"attribute\":{\"pose\":{\"pitch_angle\":{\"value\":0},\"yaw_angle\":{\"value\":10},\"roll_angle\":{\"value\":0}}}}]}";
		string model = "{\"position\":{\"nose_tip\":{\"x\":\"0\",\"y\":\"0.01\",\"z\":\"0.07\"},\"contour_chin\":{\"x\":\"0\",\"y\":\"-0.1\",\"z\":\"0.02\"}}}";
		string suit = "{\"id\":\"7\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair/hair\",\"color\":[{\"r\":200,\"g\":100,\"b\":50}]}]}";
		JsonData data = new JsonData();
		foreach (object o in new object[] { "start_photo.png", mark, pose, model, null, "start_map.png" }) data.Add(o == null ? new JsonData() : new JsonData(o));
		data[4].Add(suit);
		JsonData all = new JsonData();
		all["data"] = data;

		Program.BuildScenes();
		Program.Settle();
		Send("SceneManager", "loadhead", null);
		Send("Script", "LoadAR", all.ToJson());

		Assert.Empty(StandInPlayer.Exceptions);
		Transform g = GameObject.Find("/Script").GetComponent<ScriptJs>().GlobalControl;
		Texture2D photo = g.GetComponent<hh>().Jmap;
		Assert.Equal(40, photo.height);
		Assert.Equal(0.8f, photo.GetPixel(3, 3).r, 2);
		Assert.Equal(0.9f, g.GetComponent<BakeFaceTextureScript>().FinalFaceMap.GetPixel(3, 3).r, 2);
		Assert.Equal(new Vector3(0, 0.01f, 0.07f), GameObject.Find("CacuFace/nose_tip").transform.localPosition);
		Assert.True(GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>().ShiftMode);
		Transform hair = GameObject.Find("HairParent").transform.GetChild(0);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), hair.GetComponent<MeshRenderer>().sharedMaterial.color);
		Assert.Equal("7", g.GetComponent<SuitSlotScript>().SuitID);
		Assert.Equal(2, common.CurrentStep);
	}
}
