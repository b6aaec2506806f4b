using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	[Fact]
	public void HairFitsToTheHeadBonesAndTheBakedCopyFollowsThem()
	{
		StandInPlayer.Reset();
		Transform head = new GameObject("HeadBones").transform;
		Child("Bip_Head", head).position = new Vector3(0, 2, 0);

		// The hair: a bone parent and one skinned part weighted to the bone "Bip_Head" at the origin.
		FitHair2HeadScript fit = new GameObject("hair01").AddComponent<FitHair2HeadScript>();
		fit.gameObject.AddComponent<ClickAndSelectScript>();
		fit.HairBoneParent = Child("Bones", fit.transform);
		Transform bone = Child("Bip_Head", fit.HairBoneParent);
		Child("Bip_Tail", fit.HairBoneParent).position = new Vector3(5, 0, 0);
		Transform root = Child("Hair", fit.transform);
		SkinnedMeshRenderer skin = Child("strand", root).gameObject.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) },
			triangles = new[] { 0, 1, 2 },
			boneWeights = new[] { new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 }, new BoneWeight { weight0 = 1 } },
			bindposes = new[] { Matrix4x4.identity }
		};
		skin.bones = new[] { bone };
		fit.HairObjects = new[] { root };

		SuitSlotScript slots = new GameObject("GlobalControl").AddComponent<SuitSlotScript>();
		slots.AccessoriesUnique = new[] { fit.transform };
		slots.headBoneParent = head;
		slots.FitAllAccs();
		StandInPlayer.Frame();
		Assert.Equal(new Vector3(0, 2, 0), bone.position);
		Assert.Equal(new Vector3(5, 0, 0), fit.HairBoneParent.Find("Bip_Tail").position);
		head.GetChild(0).position = new Vector3(0, 3, 0);
		slots.FitAllAccs();
		StandInPlayer.Frame();
		Assert.Equal(new Vector3(0, 3, 0), bone.position);

		fit.StartCloneMesh();
		StandInPlayer.Frames(10);
		fit.StartReBakeMesh();
		StandInPlayer.Frames(10);
		Assert.True(fit.Baked);
		Transform baked = fit.HairObjectsRender[0].GetChild(0);
		Assert.Equal(new Vector3(1, 3, 0), baked.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
		Assert.True(baked.GetComponent<MeshRenderer>().enabled);
		Assert.False(skin.enabled);
		Assert.NotNull(baked.GetComponent<MeshCollider>());
	}

	// An accessory with two materials: group 0 (colour slot 0) and group 1 (colour slot 1).
	static HairModifyScript ColourPanel(out Material m0, out Material m1)
	{
		HairModifyScript hm = new GameObject("GlobalControl").AddComponent<HairModifyScript>();
		hm.ColorSlider = new Slider[3];
		for (int i = 0; i < 3; i++) hm.ColorSlider[i] = new GameObject("ColorSlider" + i).AddComponent<Slider>();
		GameObject acc = new GameObject("hat01");
		ClickAndSelectScript cs = acc.AddComponent<ClickAndSelectScript>();
		m0 = new Material(Shader.Find("Standard")) { color = new Color(1, 1, 1, 0.5f) };
		m1 = new Material(Shader.Find("Standard")) { color = Color.white };
		cs.Mats = new[] { m0, m1 };
		cs.MatsGroup = new[] { 0, 1 };
		cs.ColorMatGroup = new[] { 0, 1 };
		cs.ColorChannelGroup = new[] { 0, 0 };
		acc.AddComponent<ObjectSlotScript>().ObjectColor = new[] { Color.white, Color.white };
		common.CurrentSelected = acc.transform;
		hm.hairMaterial = new[] { m0 }; // group 0, as SelectAcc_y picks them
		hm.ColorSlider[1].value = 1; // hue 0, saturation 1
		hm.ColorSlider[2].value = 1; // value 1: red
		return hm;
	}

	[Fact]
	public void HairColourSlidersTintTheMaterialsOfTheChosenColourSlot()
	{
		StandInPlayer.Reset();
		HairModifyScript hm = ColourPanel(out Material m0, out Material m1);
		hm.HairColorR(0);
		Assert.Equal(new Color(1, 0, 0, 0.5f), m0.color);
		Assert.Equal(Color.white, m1.color);
		Assert.Equal(new Color(1, 0, 0, 0.5f), common.CurrentSelected.GetComponent<ObjectSlotScript>().ObjectColor[0]);

		// Slot 1 tints group 1, also when the selection has no group-0 material.
		hm.hairMaterial = new Material[0];
		hm.ColorTID = 1;
		hm.HairColorG(1);
		Assert.Equal(Color.red, m1.color);
	}

	[Fact]
	public void ValueSliderSetsTheSlotsValueChannelAndKeepsItsColour()
	{
		StandInPlayer.Reset();
		HairModifyScript hm = ColourPanel(out Material m0, out Material _);
		hm.HairColorR(0);
		common.CurrentSelected.GetComponent<ClickAndSelectScript>().ValueChannelGroup = new[] { 1 };
		hm.SetFloatValue(0.7f);
		Assert.Equal(0.7f, m0.GetFloat("_SpecValue"));
		Assert.Equal(new Color(1, 0, 0, 0.5f), common.CurrentSelected.GetComponent<ObjectSlotScript>().ObjectColor[0]);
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
