// The head scene's accessory catalogue (AddAccsScript with its type buttons, style lists and style rows, read
// from the list files suit_list_List and suit_list_<type>), the suit loader's and the suit save's fields, and the
// accessory bundles that the code's own names and the catalogue's suits load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	// Stands in for the names the scene gives nothing: a type button becomes TypeButton_<type id> and a style
	// row StyleRow_<style id> (the ids of the list files), so that an input line can reach them; it tells
	// where on the screen the control is, for the touch lines (a row's point is 45 x width/600 below its
	// position, where the row checks a long press).
	public class LineName : MonoBehaviour
	{
		public AddAccsScript Catalogue;

		void Start()
		{
			SelectStyleButtonScript row = GetComponent<SelectStyleButtonScript>();
			Vector2 at = transform.position;
			if (row != null) at.y -= 45f * Screen.width / 600;
			if (row != null) name = "StyleRow_" + Catalogue.AccTypesListData[Catalogue.CurrentAccType].GetComponent<AccTypeListScript>().AccIDs[row.StyleID];
			else name = "TypeButton_" + Catalogue.AccTypeIDs[GetComponent<SelectAccTypeButtonScript>().typeId];
			Debug.Log(name + " at " + at);
		}
	}

	static partial void BuildCatalogue(ScriptJs js, CaculateFaceScript cf)
	{
		GameObject g = Scene;
		Transform ui = Canvas;
		SaveLoadSuitJSScript suit = g.GetComponent<SaveLoadSuitJSScript>();
		// The suit save: the 3D view's camera the thumbnail is taken with, the panel shown after it, the
		// toggle pulsed when the save is done.
		suit.theCam3D = js.Camera3D;
		suit.Allpanel = Ui("Allpanel", ui);
		suit.SaveDeleteSuitDownToggle = Ui<Toggle>("SaveDeleteSuitDown", ui);
		// The newest accessory version this build reads: the built-in default hair is version 2.
		suit.ReqVer = 2;

		// The catalogue panel (screen units: the canvas origin is the screen's corner).
		AddAccsScript acc = Ui<AddAccsScript>("AddAccs", ui);
		RectTransform panel = acc.GetComponent<RectTransform>();
		panel.sizeDelta = new Vector2(1080, 1600);
		panel.anchoredPosition = new Vector2(540, 1000);
		acc.AccTypeNamesLocalize = new Transform[3];
		acc.NewStyleListNamesBLocalize = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			(acc.AccTypeNamesLocalize[i] = Add<Array2DCScript>(Obj("TypeNames" + i, panel).gameObject).transform).GetComponent<Array2DCScript>().Strs = new[] { "Suits" };
			(acc.NewStyleListNamesBLocalize[i] = Add<Array2DCScript>(Obj("ListNames" + i, panel).gameObject).transform).GetComponent<Array2DCScript>().Strs = new[] { "All" };
		}
		acc.AccTypeIDs = new[] { "1" };
		acc.AccNameIsFree = new[] { "hair_kakaxi", "hat01" };
		acc.MaskParent = suit.MaskParent;
		suit.MaskParent.GetComponent<Array2DCScript>().Tms = new Transform[10];
		acc.LoadSuitData = suit.LoadSuitData;
		acc.StartWaitButton = Ui<Toggle>("StartWait", panel);
		Join(acc.StartWaitButton, g.GetComponent<WaitingLogoScript>().StartWaitingByUI);
		acc.LoadSuitButton = Ui<Toggle>("LoadSuit", panel);
		Join(acc.LoadSuitButton, suit.StartLoadSuitFromUI);
		Join(js.DeleteStyleDoneToggle, acc.DeleteStyleDone);
		suit.DeleteSuitToggle = Ui<Toggle>("DeleteSuit", panel);
		Join(suit.DeleteSuitToggle, acc.AnswerDeleteStyle);
		Toggle askDelete = Ui<Toggle>("AskDeleteStyle", panel);
		Join(askDelete, suit.AskDeleteSuit);
		// The complex mask's holder (Tms[1] the mask once added), shared with the suit loader.
		acc.ChangStyleButton = Ui<Toggle>("ChangStyleButton", panel);
		Array2DCScript changStyle = Add<Array2DCScript>(acc.ChangStyleButton.gameObject);
		changStyle.Tms = new Transform[2];
		suit.ChangStyleButton = acc.ChangStyleButton.GetComponent<RectTransform>();
		acc.AddMask = Ui<Toggle>("AddMask", panel);
		acc.CompStyleListButton = Ui<Toggle>("CompStyleList", panel);
		Add<Array2DCScript>(acc.CompStyleListButton.gameObject);
		acc.AfterAddMaskToggle = Ui<Toggle>("AfterAddMask", panel);
		Add<Array2DCScript>(acc.AfterAddMaskToggle.gameObject);
		acc.SwitchTypeButton = Ui<Toggle>("SwitchType", panel);
		acc.SelectAccTypeSlider = Ui<Slider>("AccTypeSlider", panel);
		acc.SelectAccTypeSlider.maxValue = 10;

		// One data object per type (its list file's names, paths, ids, groups), made from this template.
		acc.AccTypesListObj = Obj("TypeData", Obj("AccDataParent", panel).transform).transform;
		Add<AccTypeListScript>(acc.AccTypesListObj.gameObject);
		Add<Array2DCScript>(acc.AccTypesListObj.gameObject);
		acc.AccTypesListObj.gameObject.SetActive(false);

		// The type buttons: a toggle each, one on at a time.
		RectTransform bar = Ui("TypeBar", panel);
		bar.anchoredPosition = new Vector2(0, 740);
		ToggleGroup types = Add<ToggleGroup>(bar.gameObject);
		acc.NewAccTypeListObj = Ui("TypeButton", bar);
		SelectAccTypeButtonScript typeButton = Add<SelectAccTypeButtonScript>(acc.NewAccTypeListObj.gameObject);
		typeButton.AddAccsControl = acc.transform;
		typeButton.TypeName = Ui<Text>("TypeName", acc.NewAccTypeListObj);
		Toggle typeToggle = Add<Toggle>(acc.NewAccTypeListObj.gameObject);
		typeToggle.group = types;
		Join(typeToggle, typeButton.SelectThisType);
		Add<LineName>(acc.NewAccTypeListObj.gameObject).Catalogue = acc;
		acc.NewAccTypeListObj.gameObject.SetActive(false);

		// The drop-down of the current type's lists, and the holder of its template and live copy.
		acc.NewStyleListDrop = Ui("StyleListDrop", panel);
		acc.StyleListDropDown = Ui<Array2DCScript>("StyleListDropDown", panel).GetComponent<RectTransform>();
		acc.StyleListDropDown.GetComponent<Array2DCScript>().Rtms = new RectTransform[2];

		// The style lists of the current type, one per group, each with its rows.
		RectTransform lists = Ui("StyleLists", panel);
		lists.sizeDelta = new Vector2(1080, 1400);
		lists.anchoredPosition = new Vector2(0, 900);
		acc.NewStyleList = Ui("StyleList", lists);
		SelectListStyleScript list = Add<SelectListStyleScript>(acc.NewStyleList.gameObject);
		list.GlobalControl = acc.transform;
		list.ChangStyleButton = suit.ChangStyleButton;
		list.ListName = Ui<Text>("ListName", acc.NewStyleList);
		list.ListIcon = Uis("ListIcon", 2, acc.NewStyleList);
		foreach (RectTransform icon in list.ListIcon) icon.gameObject.SetActive(false);
		Add<SelectNewStyleGroupScript>(acc.NewStyleList.gameObject);
		Join(Add<Toggle>(acc.NewStyleList.gameObject), list.SelectListGroup);
		RectTransform rows = Ui("Rows", acc.NewStyleList);
		rows.anchoredPosition = new Vector2(0, 600);
		list.ListStyle = Ui("StyleRow", rows);
		SelectStyleButtonScript row = Add<SelectStyleButtonScript>(list.ListStyle.gameObject);
		row.GlobalControl = acc.transform;
		row.StyleName = Ui<Text>("StyleName", list.ListStyle);
		row.StyleIcon = Ui<RawImage>("StyleIcon", list.ListStyle);
		row.flashIcon = Ui<Image>("Flash", list.ListStyle);
		row.AskDeleteStyleButton = askDelete;
		UnityEditor.Events.UnityEventTools.AddPersistentListener(Add<Button>(list.ListStyle.gameObject).onClick, row.SelectThisStyleB);
		Add<ButtonPayState>(list.ListStyle.gameObject);
		Add<LineName>(list.ListStyle.gameObject).Catalogue = acc;
		list.ListStyle.gameObject.SetActive(false);
		acc.NewStyleList.gameObject.SetActive(false);

		// The hair picker: a button per hair thumbnail (the first is the template itself) loads that hair, a
		// resource, onto the head.
		LoadHairScript hairs = Add<LoadHairScript>(g);
		hairs.cacuface = cf.transform;
		hairs.HairParent = suit.HairParent;
		hairs.HairAssetNames = new[] { "Hair01" };
		hairs.HairObjs = new GameObject[1];
		hairs.HairThumbs = new[] { new Sprite() };
		hairs.HairButton = Ui<Image>("HairButton", ui).GetComponent<RectTransform>();
		Add<Button>(hairs.HairButton.gameObject);
		Add<LoadHairButtonScript>(hairs.HairButton.gameObject).GlobalControl = g.transform;
		GameObject hair = new GameObject("Hair01");
		FitHair2HeadScript fit = Add<FitHair2HeadScript>(hair);
		fit.HairBoneParent = Obj("Bones", hair.transform).transform;
		fit.HairObjects = new[] { Obj("Hair", hair.transform).transform };
		Add<MeshRenderer>(fit.HairObjects[0].gameObject).sharedMaterial = new Material(Shader.Find("Standard"));
		StandInPlayer.RegisterResource("Hair01", hair);
		// The custom shape panel: its pages, one shown at a time.
		RectTransform shape = g.GetComponent<HairModifyScript>().ShapeCustomPanel;
		Add<CustomShapePanelScript>(shape.gameObject);
		Add<UISwitchScript>(shape.gameObject).UIPanels = Uis("ShapePage", 2, shape);

		// The accessory bundles named by the code (the default hair) and by the catalogue's suits (a hat, a face paint: slot -1).
		RegisterAccessory("hair_kakaxi", "Hair Kakaxi", 1, new Color(0.5f, 0.5f, 0.5f));
		RegisterAccessory("hat01", "Hat", 4, new Color(0.8f, 0.2f, 0.2f));
		RegisterAccessory("paint01", "Face Paint", -1, new Color(0.2f, 0.2f, 0.8f));
	}

	// A downloaded accessory bundle (the file <name>/<name> under persistentDataPath): a placeholder with
	// its slot, colour and material, as the loader and the save read them.
	static void RegisterAccessory(string bundle, string name, int slot, Color color)
	{
		StandInPlayer.RegisterAssetBundle(bundle, () =>
		{
			GameObject a = new GameObject(bundle);
			Material m = new Material(Shader.Find("Standard")) { color = color };
			Add<MeshRenderer>(a).sharedMaterial = m;
			Add<ClickAndSelectScript>(a).Mats = new[] { m };
			ObjectSlotScript s = Add<ObjectSlotScript>(a);
			s.ObjectName = name;
			s.ObjectSlot = slot;
			s.ObjectColor = new[] { color };
			return new[] { a };
		});
	}
}
