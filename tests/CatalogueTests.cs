/*
 * Tests of the style catalogue and of suits, driven the way the player and the native app drive
 * them. Each test opens the scene with StartTests.Open, writes bundles, icons and suit files into
 * the data folder, and sends messages to named objects or to Script. It then checks the objects,
 * tints and printed SDK calls that result. SDK.AnswerPaid is static and shared by every test, so
 * only the test that needs paid answers sets it, and it puts the field back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogueTests
{
	// A downloaded accessory bundle (the name, each byte XOR 8) and a suit file <id>/<id>.json.
	static void Files(string id, string suit, params string[] bundles)
	{
		foreach (string b in bundles) StartTests.Bundle(b);
		// With a null id only the bundles are written; the first test uses this for hat01 and then
		// deletes that bundle's json itself.
		if (id == null) return;
		Directory.CreateDirectory(StartTests.Pdp(id));
		File.WriteAllText(StartTests.Pdp(id + "/" + id + ".json"), suit);
	}

	/// <summary>
	/// A suit with hair in slot 1 and a hat in slot 4, with colours given as 0–255 per channel; the
	/// tests compare tints as value/255, so r 200 is expected as 200/255f.
	/// </summary>
	const string HairAndHat = "{\"id\":\"8\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair_kakaxi/hair_kakaxi\",\"color\":[{\"r\":200,\"g\":100,\"b\":50}]},"
		+ "{\"name\":\"Hat\",\"slot\":4,\"url\":\"hat01/hat01\",\"color\":[{\"r\":10,\"g\":20,\"b\":30}]}]}";

	/// <summary>
	/// Reads the shared material's colour, which is where a suit's colour for the piece is expected
	/// to end up.
	/// </summary>
	static Color Tint(Transform acc) => acc.GetComponent<MeshRenderer>().sharedMaterial.color;

	static SelectStyleButtonScript Row(int id) => GameObject.Find("StyleRow_" + id).GetComponent<SelectStyleButtonScript>();

	[Fact]
	public void TheCatalogueShowsTheStylesAndAPickLoadsOrDownloadsOne()
	{
		StartTests.Open();
		StartTests.Png("hat01.png", 4, 4, Color.green);
		Files(null, null, "hat01");
		// With the cap's json gone the free cap is not on disk, so picking it must go through the
		// native app's download.
		File.Delete(StartTests.Pdp("hat01/hat01.json"));
		AddAccsScript acc = GameObject.Find("AddAccs").GetComponent<AddAccsScript>();
		Assert.Equal(new[] { "Suits", "Hats" }, acc.NewAccTypeLists.Select(b => b.GetComponent<SelectAccTypeButtonScript>().TypeName.text));
		StartTests.Send("TypeButton_3 SelectThisType true");
		StandInPlayer.Frames(60); // two seconds on screen: the rows load their icons
		Assert.Equal(new[] { "Caps", "Crowns" }, acc.NewStyleLists.Select(l => l.GetComponent<SelectListStyleScript>().ListName.text));
		Assert.Equal("Cap", Row(21).StyleName.text);
		// The green pixel is the 4x4 picture written above, so this checks that the icon file, not
		// a blank texture, was loaded.
		Assert.Equal(Color.green, ((Texture2D)Row(21).StyleIcon.texture).GetPixel(1, 1));
		Assert.True(Row(21).GetComponent<Button>().interactable);
		// The crown stays locked because SDK.AnswerPaid is false here, so the pay question is
		// answered "false".
		Assert.False(Row(22).GetComponent<Button>().interactable);

		// The paid crown stays locked, to a click and to any line; the free cap is not on disk: the native app is
		// asked for it, then it loads.
		Assert.DoesNotContain("SDK.ActivateDownLoadModel", StartTests.Output("StyleRow_22 OnPointerClick", "StyleRow_22 SelectThisStyleB", "StyleRow_22 SelectThisStyle true"));
		Assert.Contains("SDK.ActivateDownLoadModel(u21)", StartTests.Output("StyleRow_21 OnPointerClick"));
		Files("hat01", "{\"id\":\"21\",\"Accessories\":[{\"name\":\"Cap\",\"slot\":4,\"url\":\"hat01/hat01\",\"color\":[{\"r\":0,\"g\":0,\"b\":255}]}]}");
		// Sent after the suit file exists, as the native app would once a download finishes.
		StartTests.Send("Script DownLoadDone hat01");
		Assert.Empty(StandInPlayer.Exceptions);
		Transform hat = GameObject.Find("AccParent").transform.GetChild(0);
		// Blue comes from the suit's colour 0,0,255, not from the bundle's own material.
		Assert.Equal(Color.blue, Tint(hat));
		Assert.Same(hat, acc.AccTypesListData[1].GetComponent<Array2DCScript>().Tms[0]);

		// A type whose list file is gone keeps its button, with no rows.
		File.Delete(StartTests.Pdp("suit_list_3"));
		StartTests.Send("Script DeleteDone");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Empty(acc.AccTypesListData[1].GetComponent<AccTypeListScript>().AccIDs);
	}

	// The native app answers paid (as after a purchase): the paid crown's row is unlocked and a pick asks for it.
	[Fact]
	public void PaidStyleRowIsLockedUntilTheNativeAppAnswersPaid()
	{
		// Set before Open so the very first pay answer already says paid; the finally block
		// restores it so later tests do not inherit a paid state.
		SDK.AnswerPaid = true;
		try
		{
			StartTests.Open();
			StartTests.Send("TypeButton_3 SelectThisType true");
			Assert.True(Row(22).GetComponent<Button>().interactable);
			Assert.Contains("SDK.ActivateDownLoadModel(u22)", StartTests.Output("StyleRow_22 OnPointerClick"));
		}
		finally { SDK.AnswerPaid = false; }
	}

	[Fact]
	public void ASavedSuitLoadsOnATapAndALongPressDeletesIt()
	{
		Transform g = StartTests.Open();
		Files("suit7", StartTests.Suit);
		// A point 45 units below the row's origin, scaled by screen width over 600 (on a 1200-wide
		// screen, 90), so the press lands on the row.
		Vector3 p = Row(7).transform.position - new Vector3(0, 45f * Screen.width / 600, 0);
		string at = " " + p.x + " " + p.y;
		StartTests.Send("StyleRow_7 OnPointerClick");
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), Tint(GameObject.Find("HairParent").transform.GetChild(0)));

		StartTests.Send("Input mouse" + at + " down");
		// The press is held still through 25 moves before release, making it a long press rather
		// than a tap.
		for (int i = 0; i < 25; i++) StartTests.Send("Input mouse" + at);
		StartTests.Send("Input mouse" + at + " up");
		Assert.Equal(new[] { 0, 0 }, g.GetComponent<SaveLoadSuitJSScript>().MaskParent.GetComponent<Array2DCScript>().Nums);
		// The long press only asks for confirmation; the delete request with the suit's id is
		// printed once the question is answered yes.
		Assert.Contains("SDK.ActivateDeleteSuit(7)", StartTests.Output("GlobalControl AnswerAction true"));
		// The list is rewritten empty under key "1", so rereading it after DeleteDone finds no
		// suit 7 and the row goes.
		File.WriteAllText(StartTests.Pdp("suit_list_1"), "{\"1\":[]}");
		StartTests.Send("Script DeleteDone");
		Assert.Null(GameObject.Find("StyleRow_7"));
	}

	[Fact]
	public void TheDefaultHairLoadsAndASuitReplacesItInItsSlot()
	{
		Transform g = StartTests.Open();
		Files("suit8", HairAndHat, "hair_kakaxi", "hat01");
		StartTests.Send("GlobalControl LoadDefaultHair1");
		Transform hair = g.GetComponent<SuitSlotScript>().AccessoriesUnique[0];
		Assert.Equal(new Color(131 / 255f, 131 / 255f, 131 / 255f), Tint(hair));
		StartTests.Send("Script DownLoadDone suit8");
		Assert.Empty(StandInPlayer.Exceptions);
		// Checked with == rather than Assert.Null, because Object's == operator is what reports a
		// destroyed object as null.
		Assert.True(hair == null);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), Tint(g.GetComponent<SuitSlotScript>().AccessoriesUnique[0]));

		// A piece that needs a newer version than this build reads is left out, and the user is told.
		Files("suit9", "{\"id\":\"9\",\"Accessories\":[{\"name\":\"Hat\",\"slot\":4,\"ReqVer\":3,\"url\":\"hat01/hat01\",\"color\":[{\"r\":10,\"g\":20,\"b\":30}]}]}");
		Assert.Contains("Alert13", StartTests.Output("Script DownLoadDone suit9"));
		// The hat that needs ReqVer 3 is left out, so nothing is added under AccParent.
		Assert.Equal(0, GameObject.Find("AccParent").transform.childCount);
	}

	[Fact]
	public void TheHairPickerPutsItsHairOnTheHeadInPlaceOfTheOneThere()
	{
		StartTests.Open();
		Files("suit7", StartTests.Suit);
		StartTests.Send("Script DownLoadDone suit7");
		StartTests.Send("HairButton OnPointerClick");
		Assert.Empty(StandInPlayer.Exceptions);
		Transform parent = GameObject.Find("HairParent").transform;
		Assert.Equal(1, parent.childCount);
		// The "(Clone)" suffix comes from Instantiate, showing the picker's hair replaced the
		// suit's hair rather than sitting beside it.
		Assert.Equal("Hair01(Clone)", parent.GetChild(0).name);
	}

	[Fact]
	public void ASavedSuitLoadsBackWithItsAccessoriesSlotsAndColours()
	{
		Transform g = StartTests.Open();
		Files("suit8", HairAndHat, "hair_kakaxi", "hat01");
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		StartTests.Send("Script DownLoadDone suit8");
		string json = StartTests.SavedSuit();
		// The saved thumbnail is named from the id inside the saved json.
		Assert.True(File.Exists(StartTests.Pdp("Suit" + LitJson.JsonMapper.ToObject(json)["id"] + "Thumb.png")));

		// A second Open starts a fresh scene, so the reload below can only use what the saved json
		// holds.
		g = StartTests.Open();
		Files("saved", json);
		StartTests.Send("Script DownLoadDone saved");
		Assert.Empty(StandInPlayer.Exceptions);
		Transform[] slots = g.GetComponent<SuitSlotScript>().AccessoriesUnique;
		// The hair ends up in AccessoriesUnique entry 0 under HairParent and the hat in entry 2
		// under AccParent, each with its saved colour.
		Assert.Equal("hair_kakaxi/hair_kakaxi", slots[0].GetComponent<ObjectSlotScript>().ObjectUrl);
		Assert.Same(GameObject.Find("HairParent").transform, slots[0].parent);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), Tint(slots[0]));
		Assert.Same(GameObject.Find("AccParent").transform, slots[2].parent);
		Assert.Equal(new Color(10 / 255f, 20 / 255f, 30 / 255f), Tint(slots[2]));
	}

	[Fact]
	public void TheHiddenSaveOfTheExitHandsTheSuitOverAfterTheUnload()
	{
		StartTests.Open();
		Files("suit8", HairAndHat, "hair_kakaxi", "hat01");
		StartTests.Send("Script DownLoadDone suit8");
		// Only the printed SaveSuit line is inspected: its last argument is true, and it must
		// still carry the hat's url after the scene is unloaded.
		string line = StartTests.Output("GlobalControl SaveSuitAndExit true").Split('\n').First(l => l.StartsWith("SDK.ActivateSaveSuit("));
		Assert.EndsWith("Thumb.png, true)", line);
		Assert.Contains("\"url\":\"hat01/hat01\"", line);
		Assert.Null(GameObject.Find("GlobalControl"));
	}

	[Fact]
	public void ASuitWithNoAccessoriesLoadsAndTheLoaderEnds()
	{
		Transform g = StartTests.Open();
		Files("empty", "{\"id\":\"9\",\"Accessories\":[]}");
		StartTests.Send("Script DownLoadDone empty");
		Assert.Empty(StandInPlayer.Exceptions);
		// Busy false shows the loader finished even with no pieces to load.
		Assert.False(StandInPlayer.Busy);
		Assert.Equal("9", g.GetComponent<SuitSlotScript>().SuitID);
	}

	[Fact]
	public void AFailedDownloadTakesTheWaitingDown()
	{
		Transform g = StartTests.Open();
		StartTests.Send("Script DownLoadModelPercent 40");
		StartTests.Send("Script DownLoadModelFail");
		// After a progress report and then a failure, both the Waiting flag and the waiting panel
		// must be off.
		Assert.False(common.Waiting);
		Assert.False(g.GetComponent<WaitingLogoScript>().WaitingPanel.gameObject.activeSelf);
	}
}
