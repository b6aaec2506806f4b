using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogueTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// A downloaded accessory bundle (the name, each byte XOR 8) and a suit file <id>/<id>.json.
	static void Files(string id, string suit, params string[] bundles)
	{
		foreach (string b in bundles)
		{
			Directory.CreateDirectory(StartTests.Pdp(b));
			File.WriteAllBytes(StartTests.Pdp(b + "/" + b), System.Text.Encoding.UTF8.GetBytes(b).Select(x => (byte)(x ^ 8)).ToArray());
		}
		if (id == null) return;
		Directory.CreateDirectory(StartTests.Pdp(id));
		File.WriteAllText(StartTests.Pdp(id + "/" + id + ".json"), suit);
	}

	const string HairAndHat = "{\"id\":\"8\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair_kakaxi/hair_kakaxi\",\"color\":[{\"r\":200,\"g\":100,\"b\":50}]},"
		+ "{\"name\":\"Hat\",\"slot\":4,\"url\":\"hat01/hat01\",\"color\":[{\"r\":10,\"g\":20,\"b\":30}]}]}";

	static Color Tint(Transform acc) => acc.GetComponent<MeshRenderer>().sharedMaterial.color;

	static SelectStyleButtonScript Row(int id) => GameObject.Find("StyleRow_" + id).GetComponent<SelectStyleButtonScript>();

	[Fact]
	public void TheCatalogueShowsTheStylesAndAPickLoadsOrDownloadsOne()
	{
		StartTests.Open();
		StartTests.Png("hat01.png", 4, 4, Color.green);
		Files(null, null, "hat01");
		File.Delete(StartTests.Pdp("hat01/hat01.json"));
		AddAccsScript acc = GameObject.Find("AddAccs").GetComponent<AddAccsScript>();
		Assert.Equal(new[] { "Suits", "Hats" }, acc.NewAccTypeLists.Select(b => b.GetComponent<SelectAccTypeButtonScript>().TypeName.text));
		StartTests.Send("TypeButton_3 SelectThisType true");
		StandInPlayer.Frames(60); // two seconds on screen: the rows load their icons
		Assert.Equal(new[] { "Caps", "Crowns" }, acc.NewStyleLists.Select(l => l.GetComponent<SelectListStyleScript>().ListName.text));
		Assert.Equal("Cap", Row(21).StyleName.text);
		Assert.Equal(Color.green, ((Texture2D)Row(21).StyleIcon.texture).GetPixel(1, 1));
		Assert.True(Row(21).GetComponent<Button>().interactable);
		Assert.False(Row(22).GetComponent<Button>().interactable);

		// The paid crown stays locked; the free cap is not on disk: the native app is asked for it, then it loads.
		Assert.DoesNotContain("SDK.ActivateDownLoadModel", StartTests.Output("StyleRow_22 OnPointerClick"));
		Assert.Contains("SDK.ActivateDownLoadModel(u21)", StartTests.Output("StyleRow_21 OnPointerClick"));
		Files("hat01", "{\"id\":\"21\",\"Accessories\":[{\"name\":\"Cap\",\"slot\":4,\"url\":\"hat01/hat01\",\"color\":[{\"r\":0,\"g\":0,\"b\":255}]}]}");
		StartTests.Send("Script DownLoadDone hat01");
		Assert.Empty(StandInPlayer.Exceptions);
		Transform hat = GameObject.Find("AccParent").transform.GetChild(0);
		Assert.Equal(Color.blue, Tint(hat));
		Assert.Same(hat, acc.AccTypesListData[1].GetComponent<Array2DCScript>().Tms[0]);
	}

	[Fact]
	public void ASavedSuitLoadsOnATapAndALongPressDeletesIt()
	{
		Transform g = StartTests.Open();
		Files("suit7", StartTests.Suit);
		Vector3 p = Row(7).transform.position - new Vector3(0, 45f * Screen.width / 600, 0);
		string at = " " + p.x + " " + p.y;
		StartTests.Send("Input mouse" + at + " down");
		StartTests.Send("StyleRow_7 OnPointerClick");
		StartTests.Send("Input mouse" + at + " up");
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), Tint(GameObject.Find("HairParent").transform.GetChild(0)));

		StartTests.Send("Input mouse" + at + " down");
		for (int i = 0; i < 25; i++) StartTests.Send("Input mouse" + at);
		StartTests.Send("Input mouse" + at + " up");
		Assert.Equal(new[] { 0, 0 }, g.GetComponent<SaveLoadSuitJSScript>().MaskParent.GetComponent<Array2DCScript>().Nums);
		Assert.Contains("SDK.ActivateDeleteSuit(7)", StartTests.Output("GlobalControl AnswerAction true"));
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
		Assert.True(hair == null);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), Tint(g.GetComponent<SuitSlotScript>().AccessoriesUnique[0]));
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
		Assert.Equal("Hair01(Clone)", parent.GetChild(0).name);
	}

	[Fact]
	public void ASavedSuitLoadsBackWithItsAccessoriesSlotsAndColours()
	{
		Transform g = StartTests.Open();
		Files("suit8", HairAndHat, "hair_kakaxi", "hat01");
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		StartTests.Send("Script DownLoadDone suit8");
		string line = StartTests.Output("GlobalControl SaveAs").Split('\n').First(l => l.StartsWith("SDK.ActivateSaveSuit("));
		string json = line.Substring(21, line.LastIndexOf(", Suit") - 21);
		Assert.True(File.Exists(StartTests.Pdp("Suit" + LitJson.JsonMapper.ToObject(json)["id"] + "Thumb.png")));

		g = StartTests.Open();
		Files("saved", json);
		StartTests.Send("Script DownLoadDone saved");
		Assert.Empty(StandInPlayer.Exceptions);
		Transform[] slots = g.GetComponent<SuitSlotScript>().AccessoriesUnique;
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
		Assert.False(StandInPlayer.Busy);
		Assert.Equal("9", g.GetComponent<SuitSlotScript>().SuitID);
	}

	[Fact]
	public void AFailedDownloadTakesTheWaitingDown()
	{
		Transform g = StartTests.Open();
		StartTests.Send("Script DownLoadModelPercent 40");
		StartTests.Send("Script DownLoadModelFail");
		Assert.False(common.Waiting);
		Assert.False(g.GetComponent<WaitingLogoScript>().WaitingPanel.gameObject.activeSelf);
	}

	static Transform Group(string name, Transform mask, Transform style, Color color, Transform[] parts, int[] nums)
	{
		Transform g = Child(name, mask);
		Array2DCScript a = g.gameObject.AddComponent<Array2DCScript>();
		a.Tms = parts;
		a.Nums = nums;
		a.Mats = new[] { new Material(Shader.Find("Standard")) { color = color } };
		ComplexAccGroupScript info = g.gameObject.AddComponent<ComplexAccGroupScript>();
		info.GroupStyleObj = style;
		info.GroupColor = color;
		return g;
	}

	// A mask with one style of two baked parts, both in the white group 0; group 1 is red and current.
	static ComplexAcc TwoGroupMask(out Transform[] parts)
	{
		ComplexAcc mask = new GameObject("ComplexMask").AddComponent<ComplexAcc>();
		Transform style = Child("Style0", mask.transform);
		Transform bakedRoot = Child("HairBaked", style);
		Material styleMat = new Material(Shader.Find("Standard"));
		parts = new[] { Child("part0", bakedRoot), Child("part1", bakedRoot) };
		Transform g0 = Group("Group0", mask.transform, style, Color.white, (Transform[])parts.Clone(), new[] { 0, 1 });
		Transform g1 = Group("Group1", mask.transform, style, Color.red, new Transform[0], new int[0]);
		foreach (Transform p in parts)
		{
			p.gameObject.AddComponent<MeshRenderer>().sharedMaterials = g0.GetComponent<Array2DCScript>().Mats;
			p.gameObject.AddComponent<MeshCollider>();
			p.gameObject.AddComponent<MatInRenderScript>().MatBackUp = new[] { styleMat };
		}
		style.gameObject.AddComponent<ComplexAccStyleScript>().StylePartsBaked = (Transform[])parts.Clone();
		Array2DCScript styleArr = style.gameObject.AddComponent<Array2DCScript>();
		styleArr.Tms = (Transform[])parts.Clone();
		styleArr.Mats = new[] { styleMat };
		mask.Parts = (Transform[])parts.Clone();
		mask.PartInGroup = new[] { 0, 0 };
		mask.PartInGroupID = new[] { 0, 1 };
		mask.PartsGroup = new[] { g0, g1 };
		mask.StyleAccs = new[] { style };
		mask.CurrenGroup = g1;
		return mask;
	}

	[Fact]
	public void PaintingAMaskPartIntoAGroupGivesItThatGroupsColour()
	{
		StandInPlayer.Reset();
		ComplexAcc mask = TwoGroupMask(out Transform[] parts);
		Transform g0 = mask.PartsGroup[0], g1 = mask.PartsGroup[1];

		GameObject gc = new GameObject("GlobalControl");
		ComplexControlScript cc = gc.AddComponent<ComplexControlScript>();
		cc.ComplexAcc = mask.transform;
		CameraControllScript cams = gc.AddComponent<CameraControllScript>();
		cams.cams = new Camera[3];
		for (int i = 0; i < 3; i++) (cams.cams[i] = new GameObject("Cam" + i).AddComponent<Camera>()).gameObject.AddComponent<HighlightingEffect>();

		cc.SelectPart(parts[1], false);

		Assert.Same(g1.GetComponent<Array2DCScript>().Mats[0], parts[1].GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(Color.red, parts[1].GetComponent<Renderer>().sharedMaterial.color);
		Assert.Same(g0.GetComponent<Array2DCScript>().Mats[0], parts[0].GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(new[] { 0, 1 }, mask.PartInGroup);
		Assert.Equal(new[] { parts[0] }, g0.GetComponent<Array2DCScript>().Tms);
		Assert.Equal(new[] { parts[1] }, g1.GetComponent<Array2DCScript>().Tms);
		Assert.True(parts[1].gameObject.activeSelf && parts[1].GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void TheDefaultMaskGroupHoldsTheBakedStylePartsInItsOwnColouredMaterials()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		Transform head = new GameObject("HeadBones").transform;
		Child("Bip_Head", head).position = new Vector3(0, 1, 0);
		gc.AddComponent<SaveLoadSuitJSScript>().HeadBoneParent = head;

		ComplexAcc mask = new GameObject("ComplexMask").AddComponent<ComplexAcc>();
		mask.GlobalControll = gc.transform;
		mask.gameObject.AddComponent<ObjectSlotScript>();
		mask.gameObject.AddComponent<ClickAndSelectScript>();
		// Style 0: a skinned hair of two parts in one red material.
		Transform style = Child("Style0", mask.transform);
		Material styleMat = new Material(Shader.Find("Standard")) { name = "Hair", color = Color.red };
		style.gameObject.AddComponent<Array2DCScript>().Mats = new[] { styleMat };
		style.gameObject.AddComponent<ClickAndSelectScript>();
		FitHair2HeadScript fit = style.gameObject.AddComponent<FitHair2HeadScript>();
		fit.HairBoneParent = Child("Bones", style);
		Transform bone = Child("Bip_Head", fit.HairBoneParent);
		Transform root = Child("Hair", style);
		Transform[] src = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			src[i] = Child("part" + i, root);
			SkinnedMeshRenderer skin = src[i].gameObject.AddComponent<SkinnedMeshRenderer>();
			skin.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right * (i + 1), Vector3.up }, triangles = new[] { 0, 1, 2 } };
			skin.sharedMaterials = new[] { styleMat };
		}
		fit.HairObjects = new[] { root };
		ComplexAccStyleScript styleInfo = style.gameObject.AddComponent<ComplexAccStyleScript>();
		styleInfo.StylePartsData = Child("PartsData", style);
		styleInfo.StylePartsData.gameObject.AddComponent<Array2DCScript>().Tms = src;
		mask.StyleAccs = new[] { style };
		mask.PartsGroup = new Transform[0];
		mask.PartsGroupObj = new GameObject("GroupTemplate").transform;
		mask.PartsGroupObj.gameObject.AddComponent<Array2DCScript>();
		mask.PartsGroupObj.gameObject.AddComponent<ComplexAccGroupScript>().GroupMatValue = new[] { 0.2f, 0.8f };

		mask.StartCoroutine(mask.MakeDefaultGroup_y());
		StandInPlayer.Frames(60);

		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(new Vector3(0, 1, 0), bone.position);
		Assert.Single(mask.PartsGroup);
		Transform[] parts = mask.PartsGroup[0].GetComponent<Array2DCScript>().Tms;
		Assert.Equal(fit.HairObjectsRender[0], parts[1].parent);
		Assert.Equal(Vector3.right * 2, parts[1].GetComponent<MeshFilter>().sharedMesh.vertices[1]);
		Material groupMat = parts[1].GetComponent<Renderer>().sharedMaterial;
		Assert.Equal("Hair_C_0", groupMat.name);
		Assert.Equal(Color.red, groupMat.color);
		Assert.Equal(0.2f, groupMat.GetFloat("_SpecValue"));
		Assert.Same(groupMat, parts[0].GetComponent<Renderer>().sharedMaterial);
		Assert.True(parts[0].gameObject.activeSelf && parts[0].GetComponent<Renderer>().enabled);
		Assert.Equal(new[] { groupMat }, mask.GetComponent<ClickAndSelectScript>().Mats);
		Assert.Equal(new[] { Color.red }, mask.GetComponent<ObjectSlotScript>().ObjectColor);
	}

	[Fact]
	public void ANewGroupFromTheSelectionTakesTheSelectedParts()
	{
		StandInPlayer.Reset();
		ComplexAcc mask = TwoGroupMask(out Transform[] parts);
		ComplexAccStyleScript style = mask.StyleAccs[0].GetComponent<ComplexAccStyleScript>();
		style.StyleCloned = style.StyleBaked = true;
		mask.PartsGroupObj = new GameObject("GroupTemplate").transform;
		mask.PartsGroupObj.gameObject.AddComponent<Array2DCScript>();
		mask.PartsGroupObj.gameObject.AddComponent<ComplexAccGroupScript>();

		mask.StartCoroutine(mask.MakeNewGroup_y(new[] { parts[1] }, Color.green));
		StandInPlayer.Frames(2);

		Assert.Equal(3, mask.PartsGroup.Length);
		Assert.Equal(new[] { parts[1] }, mask.PartsGroup[2].GetComponent<Array2DCScript>().Tms);
		Assert.Equal(Color.green, mask.PartsGroup[2].GetComponent<ComplexAccGroupScript>().GroupColor);
		Assert.Equal(new[] { parts[0] }, mask.PartsGroup[0].GetComponent<Array2DCScript>().Tms);
		Assert.Equal(new[] { 0, 2 }, mask.PartInGroup);
	}
}
