/*
 * Shared setup for the suite, plus start-up tests. Open calls StandInPlayer.Reset, forces the
 * invariant culture, writes the catalogue lists, photos, map and a hair bundle under
 * persistentDataPath, builds the scenes and sends loadhead, returning GlobalControl. Tests then
 * build their arguments with Data, Marks, Photo and Tm and drive the app line by line through
 * Send, which lets frames settle after each line. Output catches the console text where the native
 * app's calls print. Open resets common.CurrentStep, a static value, so each test should call it
 * before sending anything.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	// A saved face model and one suit (a hair style, the bundle "hair/hair" that Player registers).
	internal const string Model = "{\"position\":{\"nose_tip\":{\"x\":\"0\",\"y\":\"0.01\",\"z\":\"0.07\"},\"contour_chin\":{\"x\":\"0\",\"y\":\"-0.1\",\"z\":\"0.02\"}}}";
	/// <summary>
	/// AssertSuit checks this suit: its colour 200, 100, 50 becomes (200/255, 100/255, 50/255) on
	/// the hair's material, and its id "7" becomes SuitID.
	/// </summary>
	internal const string Suit = "{\"id\":\"7\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair/hair\",\"color\":[{\"r\":200,\"g\":100,\"b\":50}]}]}";
	/// <summary>
	/// Photo writes this as "&lt;name&gt;.json" beside each photo. CreateHead's expected camera
	/// frames do not depend on this yaw of 10.
	/// </summary>
	internal const string Pose = "{\"face\":[{\"attribute\":{\"pose\":{\"pitch_angle\":{\"value\":0},\"yaw_angle\":{\"value\":10},\"roll_angle\":{\"value\":0}}}}]}";

	// A line of the user or the native app, as Player reads it, then the frames until the scripts settle.
	internal static void Send(string line)
	{
		Program.Send(line);
		// Settling after every line lets the assertions that follow see the scripts' finished
		// state rather than a half-run frame.
		Program.Settle();
	}

	/// <summary>
	/// A null arg sends only "obj method". For example, ("SceneManager", "loadhead", null) sends
	/// "SceneManager loadhead".
	/// </summary>
	internal static void Send(string obj, string method, string arg) => Send(obj + " " + method + (arg == null ? "" : " " + arg));

	// The lines, sent as Send does, with their standard output (where the native app's calls print) caught.
	internal static string Output(params string[] lines)
	{
		// The old writer is kept so that the finally block restores it even if a Send throws;
		// otherwise later tests would print into a discarded StringWriter.
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try { foreach (string l in lines) Send(l); }
		finally { System.Console.SetOut(console); }
		return output.ToString();
	}

	// The suit that `GlobalControl SaveAs` hands to the native app (SDK.ActivateSaveSuit's JSON).
	internal static string SavedSuit()
	{
		// First throws if SaveAs printed no ActivateSaveSuit line, which fails the calling test.
		string line = Output("GlobalControl SaveAs").Split('\n').First(l => l.StartsWith("SDK.ActivateSaveSuit("));
		// 21 is the length of "SDK.ActivateSaveSuit(". The cut runs from just after that opening
		// parenthesis up to the last ", Suit", which leaves only the JSON argument.
		return line.Substring(21, line.LastIndexOf(", Suit") - 21);
	}

	internal static string Pdp(string name) => Path.Combine(Application.persistentDataPath, name);

	// A downloaded bundle: the file <name>/<name> holds its name, each byte XOR 8.
	internal static void Bundle(string name)
	{
		Directory.CreateDirectory(Pdp(name));
		// Each UTF-8 byte of the name is XORed with 8; XORing again with 8 gives the name back.
		File.WriteAllBytes(Pdp(name + "/" + name), System.Text.Encoding.UTF8.GetBytes(name).Select(b => (byte)(b ^ 8)).ToArray());
	}

	internal static void Png(string name, int w, int h, Color c)
	{
		Texture2D t = new Texture2D(w, h);
		// Every pixel gets the same colour, so any GetPixel a test reads returns c.
		t.SetPixels(Enumerable.Repeat(c, w * h).ToArray());
		// Names with a folder, such as "lorvero/start_photo.png", need that folder to exist before
		// the write.
		Directory.CreateDirectory(Path.GetDirectoryName(Pdp(name)));
		File.WriteAllBytes(Pdp(name), t.EncodeToPNG());
	}

	// The photo's landmarks (percent of the photo), moved right by shift.
	internal static string Marks(float shift)
	{
		JsonData marks = new JsonData();
		string[] lm = Program.LandmarkNames();
		for (int i = 0; i < lm.Length; i++)
		{
			marks[lm[i]] = new JsonData();
			// Landmark i lies on an ellipse about (50 + shift, 50) with radii 15 and 20. For
			// example, i = 0 gives x = 65 + shift and y = 50.
			marks[lm[i]]["x"] = 50 + shift + 15 * Mathf.Cos(i * 0.3f);
			marks[lm[i]]["y"] = 50 + 20 * Mathf.Sin(i * 0.3f);
		}
		// The marks are wrapped as the first entry of "result", under "landmark".
		return "{\"result\":[{\"landmark\":" + marks.ToJson() + "}]}";
	}

	// A photo with the detector's landmark and pose files beside it.
	internal static void Photo(string name, int w, int h, float shift)
	{
		// RenderTests expect the solved lights to take this photo colour.
		Png(name, w, h, new Color(0.8f, 0.6f, 0.5f));
		File.WriteAllText(Pdp("landmark_" + name + ".json"), Marks(shift));
		File.WriteAllText(Pdp(name + ".json"), Pose);
	}

	// The files under persistentDataPath, then the start: scene 0 and `loadhead`.
	internal static Transform Open()
	{
		// The culture is forced so that floats written into strings (Tm's z, the mouse positions)
		// use '.' as the decimal mark.
		StandInPlayer.Reset();
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		// CurrentStep is static and would otherwise keep the previous test's step.
		common.CurrentStep = 0;
		// The catalogue's lists as the native app keeps them: saved suits (type 1), hats (type 3: a free cap, a paid crown).
		File.WriteAllText(Pdp("suit_list_List"), "{\"Lists\":[{\"filename\":\"1\",\"nameLocalize\":[\"Suits\"],\"SubGroups\":[{\"nameLocalize\":[\"Mine\"],\"id\":[0]}]},"
			+ "{\"filename\":\"3\",\"nameLocalize\":[\"Hats\"],\"SubGroups\":[{\"nameLocalize\":[\"Caps\"],\"id\":[0,1],\"icon\":1},{\"nameLocalize\":[\"Crowns\"],\"id\":[2]}]}]}");
		File.WriteAllText(Pdp("suit_list_1"), "{\"1\":[{\"Name\":\"Suit 7\",\"Path\":\"suit7.png\",\"AFileUrl\":\"u7\",\"id\":7}]}");
		File.WriteAllText(Pdp("suit_list_3"), "{\"3\":[{\"Name\":\"Cap\",\"Path\":\"hat01.png\",\"AFileUrl\":\"u21\",\"id\":21,\"price\":1},{\"Name\":\"Crown\",\"Path\":\"crown01\",\"AFileUrl\":\"u22\",\"id\":22,\"Price\":2}]}");
		// This photo also gets its landmark and pose files, which LoadAR, LoadARLocal and
		// ReadScene read.
		Photo("start_photo.png", 30, 40, 0);
		Png("lorvero/start_photo.png", 30, 40, new Color(0.8f, 0.6f, 0.5f));
		Png("start_map.png", 8, 8, new Color(0.9f, 0.7f, 0.6f));
		Bundle("hair");
		// The scenes are built and settled before loadhead is sent, so SceneManager exists to
		// receive it.
		Program.BuildScenes();
		Program.Settle();
		Send("SceneManager", "loadhead", null);
		// Tests reach the app's controllers through this GlobalControl transform.
		return GameObject.Find("/Script").GetComponent<ScriptJs>().GlobalControl;
	}

	internal static string Data(params object[] items)
	{
		JsonData data = new JsonData();
		// JsonData items are added as they are; anything else is wrapped, so a JSON text such as
		// Model travels as a string. The result is {"data":[...]}.
		foreach (object o in items) data.Add(o is JsonData j ? j : new JsonData(o));
		JsonData all = new JsonData();
		all["data"] = data;
		return all.ToJson();
	}

	static void AssertModelAndMap(Transform g)
	{
		Assert.Empty(StandInPlayer.Exceptions);
		// This is the nose_tip position (0, 0.01, 0.07) given in Model.
		Assert.Equal(new Vector3(0, 0.01f, 0.07f), GameObject.Find("CacuFace/nose_tip").transform.localPosition);
		// start_map.png is filled with red 0.9, so the baked map shows the given map.
		Assert.Equal(0.9f, g.GetComponent<BakeFaceTextureScript>().FinalFaceMap.GetPixel(3, 3).r, 2);
	}

	static void AssertSuit(Transform g)
	{
		Transform hair = GameObject.Find("HairParent").transform.GetChild(0);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), hair.GetComponent<MeshRenderer>().sharedMaterial.color);
		Assert.Equal("7", g.GetComponent<SuitSlotScript>().SuitID);
	}

	[Fact]
	public void StartLoadsTheHeadAndThePayQuestionIsAnsweredUnpaid()
	{
		// The flag is set true first so that the final assertion shows the start itself cleared
		// it.
		ButtonPayState.IsPayed = true;
		Open();
		GameObject head = GameObject.Find("/Script");
		Assert.NotNull(head.GetComponent<ScriptJs>());
		Assert.Same(head, GameObject.Find("SceneManager").GetComponent<SceneManagerScript>().ScriptObj);
		Assert.False(ButtonPayState.IsPayed);
	}

	[Fact]
	public void SetLanguageShowsTheTextsOfThatLanguage()
	{
		Open();
		Send("Script", "SetLanguage", "zh_tw");
		Transform title = GameObject.Find("TitleLabel").transform;
		Assert.Equal("zh_tw", common.Lang);
		// Of the title's first three children, only the second is active for "zh_tw".
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => title.GetChild(i).gameObject.activeSelf));
	}

	[Fact]
	public void CreateHeadDetectsBothPhotosAndSolvesTheCameraOfEach()
	{
		// The landmarks were seen from (0, 0, 0.6) head-on and from 0.7 away at yaw 20.
		CaculateFaceScript cf = CaculateFaceTests.CreateHead();
		Transform g = cf.GlobalControl;
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(2, g.GetComponent<TimeSlider>().RefImages.Length);
		Assert.Equal(80, g.GetComponent<hh>().Jmap.height);
		Assert.True(cf.ShiftMode);
		Assert.Equal(3, common.CurrentStep);
		Transform[] frames = cf.SolvedCamera.GetComponent<TransformInTime>().TmFrame;
		Assert.True((frames[0].position - new Vector3(0, 0, 0.6f)).magnitude < 1e-3f);
		// Yaw 20 at 0.7 away gives about (-0.2394, 0, 0.6578).
		Assert.True((frames[1].position - new Vector3(-0.7f * Mathf.Sin(20 * Mathf.Deg2Rad), 0, 0.7f * Mathf.Cos(20 * Mathf.Deg2Rad))).magnitude < 1e-3f);
		// 180 - 20 = 160.
		Assert.Equal(160, frames[1].eulerAngles.y, 2);
		// After solving, the camera shows the first page's frame.
		Assert.Equal(frames[0].position, cf.SolvedCamera.transform.position);
	}

	[Fact]
	public void LoadARAppliesThePhotoTheModelAndTheSuit()
	{
		Transform g = Open();
		JsonData suits = new JsonData();
		suits.Add(Suit);
		Send("Script", "LoadAR", Data("start_photo.png", Marks(0), Pose, Model, suits, "start_map.png"));
		AssertModelAndMap(g);
		Texture2D photo = g.GetComponent<hh>().Jmap;
		Assert.Equal(40, photo.height);
		Assert.Equal(0.8f, photo.GetPixel(3, 3).r, 2);
		Assert.True(GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>().ShiftMode);
		AssertSuit(g);
		Assert.Equal(2, common.CurrentStep);
	}

	[Fact]
	public void LoadARLocalAppliesTheModelTheKeptSuitAndSolvesThePhoto()
	{
		Transform g = Open();
		Send("Script", "KeepString", Suit);
		Send("Script", "LoadARLocal", Data("start_photo.png", Model, "start_map.png"));
		AssertModelAndMap(g);
		AssertSuit(g);
		Assert.Equal("www1", g.GetComponent<hh>().Jmap.name);
		CaculateFaceScript cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		// LoadARLocal sets both flags, while LoadAR only sets ShiftMode.
		Assert.True(cf.ShiftMode && cf.ChangeHairOnly);
		Assert.Equal(2, common.CurrentStep);
	}

	[Fact]
	public void EditARAppliesTheModelInTheEditStep()
	{
		Transform g = Open();
		Send("Script", "EditAR", Data(Model, "start_map.png"));
		AssertModelAndMap(g);
		Assert.Equal(4, common.CurrentStep);
		Assert.Equal(4, g.position.x);
		// Back at the edit step asks to save the suit and leave.
		Send("GlobalControl PreStep");
		Assert.True(g.GetComponent<AskUIScript>().AskText[3].gameObject.activeSelf);
	}

	[Fact]
	public void ReadSceneAppliesTheSceneTheMapAndThePhoto()
	{
		Transform g = Open();
		string scene = "{\"PT3D\":{},\"PT2D\":{},\"ST2D\":{},\"PT2DParent\":" + Tm(0) + ",\"CamImage\":{\"Cam3D\":" + Tm(2) + ",\"Plane3D\":" + Tm(-1)
			+ "},\"Lights\":[{\"position\":{\"x\":\"1\",\"y\":\"1\",\"z\":\"1\"},\"rotation\":{\"x\":\"30\",\"y\":\"0\",\"z\":\"0\"},\"Color\":{\"r\":\"1\",\"g\":\"0.5\",\"b\":\"0.25\"}}],\"LightsParent\":" + Tm(0) + "}";
		Send("Script", "ReadScene", Data("start_photo.png", scene, "start_map.png"));
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal("facemap", g.GetComponent<BakeFaceTextureScript>().FinalFaceMap.name);
		Assert.Equal(40, g.GetComponent<hh>().Jmap.height);
		CaculateFaceScript cf = GameObject.Find("CacuFace").GetComponent<CaculateFaceScript>();
		Assert.Equal(new Color(1, 0.5f, 0.25f), cf.SolvedLights[0].color);
		Assert.False(cf.ShiftMode);
		Assert.Equal(20, common.CurrentStep);
	}

	/// <summary>
	/// This is a transform's JSON at (0, 0, z) with no rotation and unit scale. z is written with
	/// the current culture, which Open makes invariant.
	/// </summary>
	internal static string Tm(float z) => "{\"position\":{\"x\":\"0\",\"y\":\"0\",\"z\":\"" + z + "\"},\"rotation\":{\"x\":\"0\",\"y\":\"0\",\"z\":\"0\"},\"Scale\":{\"x\":\"1\",\"y\":\"1\",\"z\":\"1\"}}";
}
