using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests
{
	// A head (a saved model, edited), then the suit "edit": the hair "hair_edit" that Player registers (three colour
	// entries), loaded and selected; the free view on.
	internal static Transform Edit()
	{
		StartTests.Open();
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		StartTests.Bundle("hair_edit");
		Suit("edit", "{\"id\":\"5\",\"Accessories\":[{\"name\":\"Hair\",\"slot\":1,\"url\":\"hair_edit/hair_edit\",\"color\":[{\"r\":200,\"g\":100,\"b\":50},{\"r\":255,\"g\":255,\"b\":255},{\"r\":10,\"g\":20,\"b\":30}]}]}");
		StartTests.Send("GlobalControl SwitchCamera 2");
		return common.CurrentSelected;
	}

	internal static void Suit(string id, string json)
	{
		Directory.CreateDirectory(StartTests.Pdp(id));
		File.WriteAllText(StartTests.Pdp(id + "/" + id + ".json"), json);
		StartTests.Send("Script DownLoadDone " + id);
	}

	// A tap on the screen (the free view, from the front, shows the hair's cap at the centre).
	internal static void Tap(params string[] moves)
	{
		StartTests.Send("Input mouse 540 960 down");
		foreach (string m in moves) StartTests.Send("Input mouse " + m);
		StartTests.Send("Input mouse " + (moves.Length > 0 ? moves[^1] : "540 960") + " up");
	}

	internal static void Send(params string[] lines)
	{
		foreach (string l in lines) StartTests.Send(l);
	}

	static Vector3 Baked(SkinnedMeshRenderer s)
	{
		Mesh m = new Mesh();
		s.BakeMesh(m);
		return m.vertices[2];
	}

	[Fact]
	public void AMaterialButtonAChannelAndTheSlidersTintAndSetTheValue()
	{
		Transform hair = Edit();
		Send("GlobalControl SetShowMatButton true", "AccButton(Clone) SelectThis true", "MatButton(Clone)#1 SelectThis true", "ChannelButton(Clone)#1 SelectThisChannel true");
		Send("Green set_value 1", "Blue set_value 1", "Red set_value 0.5", "ValueSlider set_value 0.7");
		Assert.Empty(StandInPlayer.Exceptions);
		Material m = hair.GetComponent<ClickAndSelectScript>().Mats[0];
		Assert.Equal(new Color(0, 1, 1, 1), m.GetColor("_SpecColor"));
		Assert.Equal(new Color(0, 1, 1, 1), hair.GetComponent<ObjectSlotScript>().ObjectColor[1]);
		Assert.Equal(new Color(200 / 255f, 100 / 255f, 50 / 255f), m.color);
		Assert.Equal(0.7f, m.GetFloat("_SpecValue"));
	}

	[Fact]
	public void AMorphSliderMovesTheBlendShape()
	{
		Transform hair = Edit();
		SkinnedMeshRenderer strand = hair.GetComponent<ClickAndSelectScript>().NeedRestore[0].GetComponent<SkinnedMeshRenderer>();
		float x = Baked(strand).x;
		Send("MorphSlider(Clone) set_value 50");
		Assert.Equal(x - 0.05f, Baked(strand).x, 4);
		Assert.Equal(50, hair.GetComponent<ObjectSlotScript>().ObjectMorph[0]);
	}

	[Fact]
	public void FreeMoveByTouchMovesThePointAndResetPutsItBack()
	{
		Transform hair = Edit();
		Transform bow = hair.Find("BowRoot/Bow");
		Send("GlobalControl ShowDefaultFreeMovePanel true", "GlobalControl SetFreeMoveMode true");
		Tap();
		Assert.True((hair.Find("FreeMove").position - new Vector3(0, 0, 0.12f)).magnitude < 1e-5f);
		Assert.True((bow.position - new Vector3(0, 0, 0.12f)).magnitude < 1e-5f);
		Send("ResetFreeMove OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Equal(Vector3.zero, bow.position);
	}

	[Fact]
	public void FittingBakesTheCopyOnTheHeadBone()
	{
		Transform hair = Edit();
		FitHair2HeadScript fit = hair.GetComponent<FitHair2HeadScript>();
		Assert.True(fit.Cloned && !fit.Baked);
		GameObject.Find("HeadBones/Bip_Head").transform.position = new Vector3(0, 0.3f, 0);
		Send("GlobalControl FitAllAccs", "GlobalControl RebakeAll_y");
		Assert.True(fit.Baked);
		MeshFilter copy = fit.HairObjectsRender[0].GetComponentsInChildren<MeshFilter>()[0];
		Assert.Equal(new Vector3(0.1f, 0.5f, 0), copy.transform.TransformPoint(copy.sharedMesh.vertices[3]));
		Assert.NotNull(copy.GetComponent<MeshCollider>());
		Assert.False(hair.GetComponentsInChildren<SkinnedMeshRenderer>()[0].enabled);
	}

	// Every tool's edit, then the suit as SaveAs hands it to the native app, loaded back.
	[Fact]
	public void TheSuitSavedAndLoadedBackKeepsTheEdits()
	{
		Transform hair = Edit();
		Send("GlobalControl SetShowMatButton true", "AccButton(Clone) SelectThis true", "MatButton(Clone)#1 SelectThis true", "ChannelButton(Clone)#1 SelectThisChannel true", "Green set_value 1", "Red set_value 0.5");
		Send("MorphSlider(Clone) set_value 50", "ParaSlider(Clone)#1 set_value 150");
		Send("GlobalControl ShowDefaultFreeMovePanel true", "GlobalControl SetFreeMoveMode true");
		Tap();
		Send("MatButton(Clone) SelectThis true", "GlobalControl SetBrushMode true");
		Tap();
		Send("GlobalControl ShowDefaultMagniPanel true", "GlobalControl SetMagnitoMode true");
		Tap("560 960");
		Send("GlobalControl ShowDefaultMagniPanel false");
		Color brushed = hair.GetComponent<ObjectSlotScript>().BrushShave.GetComponent<HairPaintBrushShaveScript>().BakedTexture[0].GetPixel(0, 255);
		Color warped = hair.GetComponent<SquashSetScript>().BakedTexture.GetPixel(0, 0);
		Assert.True(brushed.r < 0.9f && warped.r < 0.45f);
		Suit("back", StartTests.SavedSuit());
		Assert.Empty(StandInPlayer.Exceptions);

		Transform back = GameObject.Find("HairParent").transform.GetChild(0);
		Assert.True(hair == null && back != null);
		ObjectSlotScript slot = back.GetComponent<ObjectSlotScript>();
		Assert.Equal(new Color(0, 1, 1, 1), back.GetComponent<ClickAndSelectScript>().Mats[0].GetColor("_SpecColor"));
		Assert.Equal(50, slot.ObjectMorph[0]);
		Assert.True((back.Find("BowRoot/Bow").position - new Vector3(0, 0, 0.12f)).magnitude < 1e-4f);
		Assert.Equal(150, back.GetComponent<ClickAndSelectScript>().ProMats[0].GetProceduralFloat("HairNumber"));
		Assert.Equal(brushed, slot.BrushShave.GetComponent<HairPaintBrushShaveScript>().BakedTexture[0].GetPixel(0, 255));
		Assert.Equal(warped, back.GetComponent<SquashSetScript>().BakedTexture.GetPixel(0, 0));
	}

	// A head with the catalogue's lists holding the mask type "5" (read at loadhead: its style "mask_style",
	// downloaded), the free view on, the complex mask added from its row of the catalogue (all parts in group 0, two
	// empty groups and the eraser), group 1 chosen and painted by a touch on the middle part.
	static ComplexAcc Mask()
	{
		StartTests.Open();
		File.WriteAllText(StartTests.Pdp("suit_list_List"), "{\"Lists\":[{\"filename\":\"1\",\"nameLocalize\":[\"Suits\"],\"SubGroups\":[{\"nameLocalize\":[\"Mine\"],\"id\":[0]}]},{\"filename\":\"5\",\"nameLocalize\":[\"Masks\"],\"SubGroups\":[{\"nameLocalize\":[\"All\"],\"id\":[0]}]}]}");
		File.WriteAllText(StartTests.Pdp("suit_list_5"), "{\"5\":[{\"Name\":\"Style\",\"Path\":\"mask_style.png\",\"AFileUrl\":\"u31\",\"id\":31}]}");
		StartTests.Bundle("mask_style");
		StartTests.Send("SceneManager loadhead");
		StartTests.Send("Script", "EditAR", StartTests.Data(StartTests.Model, "start_map.png"));
		Send("GlobalControl SwitchCamera 2", "TypeButton_5 SelectThisType true", "StyleRow_ OnPointerClick", "GroupToggle(Clone)#1 SelectThisGroup true");
		Tap();
		return GameObject.Find("GlobalControl").GetComponent<ComplexControlScript>().ComplexAcc.GetComponent<ComplexAcc>();
	}

	// Adding the mask fitted its default style to the head and baked it, and the tap painted the middle part into group
	// 1: group 0 holds the baked parts (those the tap left it) in a material of its own, the style's colour with the
	// group's spec, which the mask's colour controls read. Then the paint is undone and redone.
	[Fact]
	public void APartPaintedByTouchTakesTheGroupUndoAndRedo()
	{
		ComplexAcc acc = Mask();
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(4, acc.PartsGroup.Length);
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
		// The part is drawn in that group's material (its colour); the others keep group 0's.
		Material red = acc.PartsGroup[1].GetComponent<Array2DCScript>().Mats[0];
		Assert.Same(red, acc.Parts[1].GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(Color.red, red.color);
		Assert.Same(acc.PartsGroup[0].GetComponent<Array2DCScript>().Mats[0], acc.Parts[0].GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(new[] { acc.Parts[1] }, acc.PartsGroup[1].GetComponent<Array2DCScript>().Tms);
		Assert.True(acc.Parts[1].gameObject.activeSelf && acc.Parts[1].GetComponent<Renderer>().enabled);
		FitHair2HeadScript fit = acc.StyleAccs[0].GetComponent<FitHair2HeadScript>();
		Assert.Equal(GameObject.Find("HeadBones/Bip_Head").transform.position, fit.HairBoneParent.Find("Bip_Head").position);
		Transform[] parts = acc.PartsGroup[0].GetComponent<Array2DCScript>().Tms;
		Assert.Equal(new[] { acc.Parts[0], acc.Parts[2] }, parts);
		Assert.Same(fit.HairObjectsRender[0], parts[1].parent);
		Material m = parts[1].GetComponent<Renderer>().sharedMaterial;
		Assert.Equal("MaskDefault_C_0", m.name);
		Assert.Equal(Color.gray, m.color);
		Assert.Equal(0.5f, m.GetFloat("_SpecValue"));
		Assert.Same(m, parts[0].GetComponent<Renderer>().sharedMaterial);
		Assert.Same(m, acc.GetComponent<ClickAndSelectScript>().Mats[0]);
		Assert.Equal(Color.gray, acc.GetComponent<ObjectSlotScript>().ObjectColor[0]);
		Texture2D thumb = GameObject.Find("GlobalControl").GetComponent<ComplexControlScript>().GroupThumb[0];
		Send("GlobalControl UndoPaint");
		Assert.Equal(new[] { 0, 0, 0 }, acc.PartInGroup);
		// The undo's new thumbnails replace the old ones, which are freed.
		Assert.True(thumb == null);
		Send("GlobalControl RedoPaint");
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
	}

	// The selection (the part just painted) made a group of its own: the part leaves group 1 for the new group 4,
	// which gets its toggle and takes a style; the suit saved with it loads back with it.
	[Fact]
	public void ANewGroupFromTheSelectionTakesTheSelectedPartsAndLoadsBack()
	{
		ComplexAcc acc = Mask();
		Send("GlobalControl SetEmptyGroupMat true");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(new[] { 0, 4, 0 }, acc.PartInGroup);
		Assert.Equal(new[] { acc.Parts[1] }, acc.PartsGroup[4].GetComponent<Array2DCScript>().Tms);
		Assert.Empty(acc.PartsGroup[1].GetComponent<Array2DCScript>().Tms);
		Assert.Equal(Color.red, acc.PartsGroup[4].GetComponent<ComplexAccGroupScript>().GroupColor);
		// The new group gets its toggle; choosing it and a style is kept in the paint history.
		ComplexControlScript complex = GameObject.Find("GlobalControl").GetComponent<ComplexControlScript>();
		Assert.Same(acc.PartsGroup[4], complex.SelectedGroupToggles[4].GetComponent<SelectGroupButton>().GroupObj);
		int history = complex.PaintHistory.Length;
		Send("GroupToggle(Clone)#4 SelectThisGroup true", "StyleButton(Clone)#1 SelectThisStyle");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(history + 1, complex.PaintHistory.Length);
		// Undo goes back to before the new group, whose snapshot has no entry for it; redo brings it back.
		Send("GlobalControl UndoPaint");
		Assert.Empty(StandInPlayer.Exceptions);
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
		Send("GlobalControl RedoPaint");
		Assert.Equal(new[] { 0, 4, 0 }, acc.PartInGroup);
		// The suit saved with the new group loads back with it: its part, colour, style and toggle.
		Suit("back", StartTests.SavedSuit());
		Assert.Empty(StandInPlayer.Exceptions);
		acc = complex.ComplexAcc.GetComponent<ComplexAcc>();
		Assert.Equal(new[] { 0, 4, 0 }, acc.PartInGroup);
		Assert.Equal(Color.red, acc.PartsGroup[4].GetComponent<ComplexAccGroupScript>().GroupColor);
		Assert.Same(acc.StyleAccs[0], acc.PartsGroup[4].GetComponent<ComplexAccGroupScript>().GroupStyleObj);
		Assert.Same(acc.PartsGroup[4], complex.SelectedGroupToggles[4].GetComponent<SelectGroupButton>().GroupObj);
	}

	[Fact]
	public void AGroupsStyleSpecAndGlossAreKeptBySaveAndLoad()
	{
		Mask();
		Send("StyleButton(Clone)#1 SelectThisStyle", "SpecSlider set_value 0.8", "GlossSlider set_value 0.3");
		Suit("back", StartTests.SavedSuit());
		GameObject g = GameObject.Find("GlobalControl");
		Assert.Empty(StandInPlayer.Exceptions);
		ComplexAcc acc = g.GetComponent<ComplexControlScript>().ComplexAcc.GetComponent<ComplexAcc>();
		Assert.Equal(new[] { 0, 1, 0 }, acc.PartInGroup);
		Transform group = acc.PartsGroup[1];
		Assert.Equal("mask_style", group.GetComponent<ComplexAccGroupScript>().GroupStyleObj.GetComponent<ComplexAccStyleScript>().StyleURL);
		Assert.Equal("mask_style(Clone)-BakedPart-1-part1", Assert.Single(group.GetComponent<Array2DCScript>().Tms).name);
		Material m = Assert.Single(group.GetComponent<Array2DCScript>().Mats);
		Assert.Equal(0.8f, m.GetFloat("_SpecValue"));
		Assert.Equal(0.3f, m.GetFloat("_GlossValue"));
		Assert.Equal(Color.red, m.color);
	}

	[Fact]
	public void DeleteRemovesTheSelection()
	{
		Transform hair = Edit();
		Send("DeleteSelection OnPointerClick", "GlobalControl AnswerAction true");
		Assert.Equal("", string.Join("\n", StandInPlayer.Exceptions));
		Assert.True(hair == null);
		Assert.Equal(0, GameObject.Find("HairParent").transform.childCount);
	}

	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	static Transform Locator(Transform parent, Vector3 pos, Color color)
	{
		Transform l = Child("Locator", parent);
		l.position = pos;
		HairGroupLocatorScript loc = l.gameObject.AddComponent<HairGroupLocatorScript>();
		loc.InGroup = new GameObject("Group").transform;
		loc.InGroup.gameObject.AddComponent<HairGroupScript>().GroupColor = color;
		return l;
	}

	[Fact]
	public void ScatteredStrandsLieOnTheHeadAndTakeTheNearestGroupsColour()
	{
		StandInPlayer.Reset();
		HairGroupSplitScript split = new GameObject("HairGroupSplit").AddComponent<HairGroupSplitScript>();
		split.HeadMesh = new GameObject("Head");
		split.HeadMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0) },
			normals = new[] { Vector3.back, Vector3.back, Vector3.back },
			triangles = new[] { 0, 1, 2 }
		};
		split.HairDesity = 2; // twice the area 2: 8 strands, give or take the rounding jitter
		split.HairObj = new GameObject("Strand").transform;
		split.HairObj.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		split.HairObj.gameObject.AddComponent<HairLineScript>().RanVs = new float[0];
		split.HairObjParent = new GameObject("Strands").transform;
		split.HairObjs = new Transform[0];
		split.AreaPoints = new Vector3[0];
		split.HairGroupLocatorParent = new GameObject("Locators").transform;
		Locator(split.HairGroupLocatorParent, Vector3.zero, Color.red);
		Locator(split.HairGroupLocatorParent, new Vector3(2, 0, 0), Color.blue);

		split.ScatterHair();
		StandInPlayer.Frame();

		Assert.InRange(split.HairObjs.Length, 8, 9);
		Assert.Equal(10 * split.HairObjs.Length, split.AreaPoints.Length, 10f);
		foreach (Transform h in split.HairObjs)
		{
			Vector3 p = h.position;
			Assert.True(p.x >= 0 && p.y >= 0 && p.x + p.y <= 2.0001f && Mathf.Abs(p.z) < 1e-4f);
			Assert.True((h.up - Vector3.back).magnitude < 1e-4f);
			Assert.Equal(p.x < 1 ? Color.red : Color.blue, h.GetComponent<Renderer>().sharedMaterial.color);
		}
		Assert.Empty(StandInPlayer.Exceptions);
	}
}
