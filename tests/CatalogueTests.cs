using System.IO;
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

	static RectTransform Template(string name, Transform parent)
	{
		RectTransform t = new GameObject(name).AddComponent<RectTransform>();
		t.SetParent(parent, false);
		return t;
	}

	static Transform Holder(params string[] strs)
	{
		Transform t = new GameObject("Array2D").transform;
		Array2DCScript a = t.gameObject.AddComponent<Array2DCScript>();
		a.Strs = strs;
		a.Tms = new Transform[4];
		a.Rtms = new RectTransform[2];
		a.Nums = new int[2];
		return t;
	}

	static void Write(string name, string json)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, name), json);
	}

	// The catalogue panel as the scene wires it: type buttons, group lists and style rows are templates.
	static AddAccsScript Catalogue()
	{
		System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
		AddAccsScript acc = new GameObject("AddAccs").AddComponent<AddAccsScript>();
		acc.AccTypeNamesLocalize = new[] { Holder("Suits", "Hats") };
		acc.NewStyleListNamesBLocalize = new[] { Holder("All", "All") };
		acc.AccNameIsFree = new[] { "beret" };
		acc.MaskParent = Holder();
		acc.AccTypesListObj = Child("TypeData", new GameObject("AccDataParent").transform);
		acc.AccTypesListObj.gameObject.AddComponent<AccTypeListScript>();
		acc.AccTypesListObj.gameObject.AddComponent<Array2DCScript>();
		acc.NewAccTypeLists = new RectTransform[0];
		acc.NewAccTypeListObj = Template("TypeButton", new GameObject("TypeBar").AddComponent<RectTransform>());
		SelectAccTypeButtonScript typeButton = acc.NewAccTypeListObj.gameObject.AddComponent<SelectAccTypeButtonScript>();
		typeButton.TypeName = Template("Name", acc.NewAccTypeListObj).gameObject.AddComponent<Text>();
		typeButton.AddAccsControl = acc.transform;
		Toggle typeToggle = acc.NewAccTypeListObj.gameObject.AddComponent<Toggle>();
		UnityEditor.Events.UnityEventTools.AddPersistentListener(typeToggle.onValueChanged, typeButton.SelectThisType);
		acc.NewStyleListDrop = Template("StyleListDrop", new GameObject("DropParent").AddComponent<RectTransform>());
		acc.StyleListDropDown = Template("StyleListDropDown", null);
		acc.StyleListDropDown.gameObject.AddComponent<Array2DCScript>().Rtms = new RectTransform[2];
		acc.SelectAccTypeSlider = new GameObject("TypeSlider").AddComponent<Slider>();
		acc.SwitchTypeButton = new GameObject("SwitchType").AddComponent<Toggle>();
		acc.NewStyleLists = new RectTransform[0];
		acc.NewStyleList = Template("StyleList", new GameObject("Lists").AddComponent<RectTransform>());
		SelectListStyleScript list = acc.NewStyleList.gameObject.AddComponent<SelectListStyleScript>();
		list.GlobalControl = acc.transform;
		list.ListName = Template("ListName", acc.NewStyleList).gameObject.AddComponent<Text>();
		list.ListIcon = new[] { Template("Icon0", acc.NewStyleList), Template("Icon1", acc.NewStyleList) };
		list.ListIcon[1].gameObject.SetActive(false);
		list.ListStyles = new RectTransform[0];
		list.ListStyle = Template("Row", Template("Rows", acc.NewStyleList));
		SelectStyleButtonScript row = list.ListStyle.gameObject.AddComponent<SelectStyleButtonScript>();
		row.StyleName = Template("StyleName", list.ListStyle).gameObject.AddComponent<Text>();
		row.StyleIcon = Template("StyleIcon", list.ListStyle).gameObject.AddComponent<RawImage>();
		row.flashIcon = Template("Flash", list.ListStyle).gameObject.AddComponent<Image>();
		list.ListStyle.gameObject.AddComponent<Button>();
		list.ListStyle.gameObject.AddComponent<ButtonPayState>();
		return acc;
	}

	[Fact]
	public void CatalogueJsonFillsTheTypeListsAndTheStyleRows()
	{
		StandInPlayer.Reset();
		ButtonPayState.IsPayed = false;
		Write("suit_list_List", "{\"Lists\":[{\"filename\":\"1\",\"nameLocalize\":[\"Suits\"],\"SubGroups\":[{\"nameLocalize\":[\"Mine\"],\"id\":[0]}]},"
			+ "{\"filename\":\"3\",\"nameLocalize\":[\"Hats\"],\"SubGroups\":[{\"nameLocalize\":[\"Caps\"],\"id\":[0,1],\"icon\":1},{\"nameLocalize\":[\"Crowns\"],\"id\":[2]}]}]}");
		Write("suit_list_1", "{\"1\":[{\"Name\":\"Suit A\",\"Path\":\"suitA.png\",\"AFileUrl\":\"u1\",\"id\":11}]}");
		Write("suit_list_3", "{\"3\":[{\"Name\":\"Cap\",\"Path\":\"cap.png\",\"AFileUrl\":\"u2\",\"id\":21,\"price\":1},"
			+ "{\"Name\":\"Crown\",\"Path\":\"crown\",\"AFileUrl\":\"u3\",\"id\":22,\"Price\":2},{\"Name\":\"Beret\",\"Path\":\"beret\",\"AFileUrl\":\"u4\",\"id\":23,\"price\":0}]}");
		AddAccsScript acc = Catalogue();
		StandInPlayer.Frames(5);

		Assert.Equal(new[] { "1", "3" }, acc.AccTypeIDs);
		Assert.Equal(new[] { true, false }, acc.AccTypeIsFree);
		AccTypeListScript hats = acc.AccTypesListData[1].GetComponent<AccTypeListScript>();
		Assert.Equal("Hats", hats.TypeName);
		Assert.Equal(new[] { "Cap", "Crown", "Beret" }, hats.AccName);
		Assert.Equal(new[] { "cap", "crown", "beret" }, hats.AccPath);
		Assert.Equal(new[] { "u2", "u3", "u4" }, hats.AccFileUrl);
		Assert.Equal(new[] { 21, 22, 23 }, hats.AccID);
		Assert.Equal(new[] { 1, 2, 0 }, hats.AccSubType);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { hats.SubTypeGroup[0], hats.SubTypeGroup[1], hats.SubTypeGroup[2] });
		Assert.Equal(new[] { "Caps", "Crowns" }, hats.AccSubTypeName);
		Assert.Same(acc.AccTypesListData[1], acc.MaskParent.GetComponent<Array2DCScript>().Tms[1]);
		Assert.Equal(2, acc.NewAccTypeLists.Length);
		Assert.Equal("Hats", acc.NewAccTypeLists[1].GetComponent<SelectAccTypeButtonScript>().TypeName.text);

		// Picking the hat type lists each group's styles, the free ones first; paid rows are locked.
		acc.SelectAccTypeByUI(3);
		Assert.Equal(2, acc.NewStyleLists.Length);
		SelectListStyleScript caps = acc.NewStyleLists[0].GetComponent<SelectListStyleScript>();
		Assert.Equal("Caps", caps.ListName.text);
		Assert.True(caps.ListIcon[1].gameObject.activeSelf);
		Assert.Equal(new[] { "Beret", "Cap" }, System.Array.ConvertAll(caps.ListStyles, r => r.GetComponent<SelectStyleButtonScript>().StyleName.text));
		Assert.True(caps.ListStyles[0].GetComponent<Button>().interactable);
		Assert.False(caps.ListStyles[1].GetComponent<Button>().interactable);
		Assert.Equal("Crown", acc.NewStyleLists[1].GetComponent<SelectListStyleScript>().ListStyles[0].GetComponent<SelectStyleButtonScript>().StyleName.text);
		Assert.Empty(StandInPlayer.Exceptions);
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

	[Fact]
	public void PaintingAMaskPartIntoAGroupGivesItThatGroupsColour()
	{
		StandInPlayer.Reset();
		// A mask with one style of two baked parts, both in the white group 0; group 1 is red.
		ComplexAcc mask = new GameObject("ComplexMask").AddComponent<ComplexAcc>();
		Transform style = Child("Style0", mask.transform);
		Transform bakedRoot = Child("HairBaked", style);
		Material styleMat = new Material(Shader.Find("Standard"));
		Transform[] parts = { Child("part0", bakedRoot), Child("part1", bakedRoot) };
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
}
