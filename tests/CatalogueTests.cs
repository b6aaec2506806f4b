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

	static Transform Accessory(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<ObjectSlotScript>();
		ClickAndSelectScript cs = g.AddComponent<ClickAndSelectScript>();
		cs.Mats = new[] { new Material(Shader.Find("Standard")) };
		cs.ProMats = new ProceduralMaterial[0];
		return g.transform;
	}

	[Fact]
	public void LoadingAnAccessoryIntoTakenSlotsReplacesTheOldOne()
	{
		StandInPlayer.Reset();
		GameObject gc = new GameObject("GlobalControl");
		gc.AddComponent<FacePaintingScript>();
		SuitSlotScript slots = gc.AddComponent<SuitSlotScript>();
		slots.FaceMesh = new GameObject("FaceMesh").transform;
		Transform oldHat = Accessory("hat01"), newHat = Accessory("hat02");
		Material oldMat = oldHat.GetComponent<ClickAndSelectScript>().Mats[0];
		slots.AccessoriesUnique = new Transform[3];
		slots.AccessoriesSpecial = slots.AccessoriesOverlay = slots.Painting = new Transform[0];
		slots.AccessoriesUnique[2] = oldHat;

		// as the suit loader does: find the taken slots (growing the table), empty them, fill them
		int[] taken = slots.CheckUniSlotInt(new[] { 2, 3 });
		Assert.Equal(new[] { 2 }, taken);
		Assert.Equal(4, slots.AccessoriesUnique.Length);
		slots.StartCoroutine(slots.EmptySlotInt_y(taken, null));
		StandInPlayer.Frames(3);
		slots.FillSlotInt(newHat, new[] { 2, 3 }, new int[0]);

		Assert.Empty(StandInPlayer.Exceptions);
		Assert.True(oldHat == null && oldMat == null);
		Assert.Equal(new[] { null, null, newHat, newHat }, slots.AccessoriesUnique);
		Assert.Equal(new[] { slots.FaceMesh, newHat }, slots.GetAllAccs());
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
