/*
 * Loads an accessory catalogue from JSON files in the app's persistent data folder and builds the
 * selection UI from it. On start, LoadAccList_y reads the type list "suit_list_List", then fills
 * one cloned data holder per type with LoadOneTypeList_y, and then builds the type buttons.
 * Choosing a type rebuilds its grouped style lists. Choosing a style either loads that style's
 * JSON into LoadSuitData or asks the SDK to download it. Much of the communication with other
 * scripts goes through shared Array2DCScript slots on MaskParent, ChangStyleButton and other
 * objects, and through toggles that are set off and then on so that their value-change listeners
 * fire again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class AddAccsScript : MonoBehaviour
{
	public Transform AccTypeObj;
	public Transform[] AccTypes;

	/// <summary>
	/// Template that is cloned once per type, and its parent becomes the parent of every clone;
	/// LoadOneTypeList_y fills each clone's AccTypeListScript.
	/// </summary>
	public Transform AccTypesListObj;
	/// <summary>
	/// Type holders, index-aligned with AccTypeIDs; each holder's Array2DCScript.Tms caches loaded
	/// styles by entry index.
	/// </summary>
	public Transform[] AccTypesListData;

	/// <summary>
	/// An index into AccTypeIDs and AccTypesListData, not the type id string itself.
	/// </summary>
	public int CurrentAccType;
	public int CurrentStyleID;
	/// <summary>
	/// Each id is used as the suffix of the type's list file name and as the JSON key inside that
	/// file; ids "5" and "1" get special handling.
	/// </summary>
	public string[] AccTypeIDs;
	public string[] AccTypeNames;

	/// <summary>
	/// After the list file is read, only index 0 is marked free.
	/// </summary>
	public bool[] AccTypeIsFree;
	/// <summary>
	/// Style paths named here go into a group's point list; every other style in that group goes
	/// into its money list.
	/// </summary>
	public string[] AccNameIsFree;

	public Transform[] AccTypeNamesLocalize;
	
	public Transform Array2D;

	/// <summary>
	/// Type buttons; DupleAccTypeButton destroys all of them and builds them again on every call.
	/// </summary>
	public RectTransform[] NewAccTypeLists;
	public RectTransform   NewAccTypeListObj;
	
	/// <summary>
	/// One style list per subgroup of the current type, stacked vertically.
	/// </summary>
	public RectTransform[] NewStyleLists;
	public RectTransform   NewStyleList;
	
	public RectTransform   NewStyleListDrop;	
	/// <summary>
	/// The live clone of NewStyleListDrop; only one exists at a time, and it is destroyed before a
	/// new one is made.
	/// </summary>
	public RectTransform   PreStyleListDrop;
	
	public RectTransform   StyleListDropDown;
	
	/// <summary>
	/// Its Array2DCScript Nums[0] and Nums[1] hold the current type and style index, and Tms[ii]
	/// holds the type holder for index ii, so Tms needs at least AccTypeIDs.Length slots.
	/// </summary>
	public Transform  MaskParent;
	public Texture2D[] MaskThumb;
	public string[] MaskPath;
	
	public string[] NewStyleListNames;
	public string[] NewStyleListNamesB;
	public int[] StyleListSortedQue;
	
	public int LangID;
	
	
	/// <summary>
	/// True only when suit_list_List was read and parsed fully; it decides whether subgroups come
	/// from ListJsonCont or from NewStyleListNamesB.
	/// </summary>
	public bool readlist;
	
	/// <summary>
	/// The "Lists" array from suit_list_List; it is index-aligned with AccTypeIDs while readlist is
	/// true.
	/// </summary>
	public JsonData ListJsonCont;
	
	public Transform[] NewStyleListNamesBLocalize;
	public UnityEngine.UI.Toggle StartWaitButton;
	/// <summary>
	/// Carries a style's JSON text; it is written while LoadSuitButton is off, so the text is
	/// already in place when the button turns on.
	/// </summary>
	public UnityEngine.UI.Text  LoadSuitData;
	public UnityEngine.UI.Toggle LoadSuitButton;
	public UnityEngine.UI.Toggle TouchMaskButton;
	public UnityEngine.UI.Toggle TouchNoneButton;
	
	
	public UnityEngine.UI.Toggle  ChangStyleButton;
	
	public UnityEngine.UI.Toggle  AddMask;
	
	public UnityEngine.UI.Toggle SwitchTypeButton;
	public UnityEngine.UI.Toggle SelectAccTypeToggle;
	public UnityEngine.UI.Toggle CompStyleListButton;
	public UnityEngine.UI.Toggle AfterAddMaskToggle;
	public UnityEngine.UI.Slider SelectAccTypeSlider;
	
	// Use this for initialization
	void Start ()
	{
		// Starts the asynchronous catalogue load with the "suit_list_" file prefix.
		testAccList();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Swaps in the name arrays for language lid by reference. LangID also indexes each
	/// "nameLocalize" array in the JSON, so it must be set before the list files are parsed.
	/// </summary>
	public void SetLanguage(int lid)
	{
		
			this.AccTypeNames          = this.AccTypeNamesLocalize[lid].GetComponent<Array2DCScript>().Strs;
			this.NewStyleListNamesB    = this.NewStyleListNamesBLocalize[lid].GetComponent<Array2DCScript>().Strs;
		
		
		LangID = lid;
	}
	
	public void IniteLanguage ()
	{
		print("++++IniteLanguage");
		// Maps the device language to 1 for Chinese and Simplified Chinese, 2 for Traditional
		// Chinese and 0 for all others; lid indexes both localize arrays.
		switch (Application.systemLanguage) {
		case SystemLanguage.Chinese:
			SetLanguage (1);
			break;
		case SystemLanguage.ChineseSimplified:
			SetLanguage (1);
			break;
		case SystemLanguage.ChineseTraditional:
			SetLanguage (2);
			break;
		default:
			SetLanguage (0);
			break;
		}
		Debug.Log("+++F+IniteLanguage");
	}
	
	/// <summary>
	/// Rebuilds one toggle button per type holder, placed 80 units apart. For example, with 5 types
	/// the last button sits at x 320 and the parent's right offset is set to 400.
	/// </summary>
	public void DupleAccTypeButton ()
	{
		Debug.Log ("DupleAccTypeButton");
		
		for (int i=0; i<NewAccTypeLists.Length; i++) 
		{
			Destroy (NewAccTypeLists [i].gameObject);
		}
		
		
		NewAccTypeLists = new RectTransform[AccTypesListData.Length];
		
		for (int i=0; i<AccTypesListData.Length; i++) 
		{
			RectTransform NewListName = Instantiate (NewAccTypeListObj);
			NewAccTypeLists [i] = NewListName;
			NewListName.SetParent (NewAccTypeListObj.parent);
			// Clones are activated explicitly because the template is hidden after the first
			// build.
			NewListName.gameObject.SetActive (true);
			NewListName.GetComponent<SelectAccTypeButtonScript>().typeId = i;
			NewListName.GetComponent<SelectAccTypeButtonScript>().TypeName.text = AccTypeNames[i];
			
			NewListName.localScale = new Vector3(1,1,1);

			NewListName.offsetMax = NewAccTypeListObj.offsetMax;			
			NewListName.offsetMin = NewAccTypeListObj.offsetMin;
			NewListName.anchoredPosition = new Vector2(80*i,0);
			
		}
		// Hides the template so that only the clones show.
		NewAccTypeListObj.gameObject.SetActive(false);
		
		if (PreStyleListDrop!=null)
		{
			Destroy(PreStyleListDrop.gameObject);
		}
		
		// Turning the first type on means at least one type holder must exist, since index 0 is
		// read without a check.
		NewAccTypeLists[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		
		Debug.Log("xxx"+NewAccTypeListObj.parent.GetComponent<RectTransform>().offsetMin);
		Debug.Log("xxx"+NewAccTypeListObj.parent.GetComponent<RectTransform>().offsetMax);
		
		NewAccTypeListObj.parent.GetComponent<RectTransform>().offsetMax =new Vector2(80*AccTypesListData.Length,0);
		
	}
	
	/// <summary>
	/// Treats the slider value as a type id, not an index. The value is truncated, so 3.7 becomes
	/// "3" and is matched against AccTypeIDs; if nothing matches, index 0 is used, and if several
	/// match, the last one wins.
	/// </summary>
	public void SelectAccTypeByUI(float ftype)
	{
		int fftype = 0;
		for (int i=0; i <AccTypeIDs.Length; i++) 
		{			
			if (AccTypeIDs[i]==((int)ftype).ToString())
			{
				fftype = i;
			}
		}
		// The toggle is set only when it is off, so a toggle that is already on does not fire
		// again.
		if (!NewAccTypeLists[fftype].GetComponent<UnityEngine.UI.Toggle>().isOn)
		{
			NewAccTypeLists[fftype].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		}		
	}
	
	
	/// <summary>
	/// Switches to the type at index ftype. It replaces the drop clone, registers the template and
	/// the clone in StyleListDropDown's Rtms slots 0 and 1, syncs the slider, rebuilds the style
	/// lists and pulses SwitchTypeButton.
	/// </summary>
	public void SelectAccType(int ftype)
	{
		Debug.Log("SelectAccType:"+ftype+":"+this.AccTypeIDs[ftype]);
		
		this.CurrentAccType = ftype;
		
		if (this.PreStyleListDrop!= null)
		{
			Destroy(this.PreStyleListDrop.gameObject);
		}
		
		this.PreStyleListDrop = Instantiate(this.NewStyleListDrop);
		this.PreStyleListDrop.SetParent(this.NewStyleListDrop.parent);
		// Copies the template's full layout (position, rotation, offsets, anchored position),
		// because a reparented clone does not keep it on its own.
		this.PreStyleListDrop.localPosition = this.NewStyleListDrop.localPosition;
		this.PreStyleListDrop.localScale = new Vector3(1,1,1);
		this.PreStyleListDrop.localRotation = this.NewStyleListDrop.localRotation;
		
		this.PreStyleListDrop.offsetMin 	  = this.NewStyleListDrop.offsetMin;
		this.PreStyleListDrop.offsetMax 	  = this.NewStyleListDrop.offsetMax;
		this.PreStyleListDrop.anchoredPosition = this.NewStyleListDrop.anchoredPosition;
		
		this.StyleListDropDown.GetComponent<Array2DCScript>().Rtms[0] = this.NewStyleListDrop;
		this.StyleListDropDown.GetComponent<Array2DCScript>().Rtms[1] = this.PreStyleListDrop;
		
		this.SelectAccTypeSlider.value = (float)ftype;	
		
		DupleNewStyleLists();
		
		// Setting the toggle off and then on makes its listeners see a fresh true even if it was
		// already on.
		this.SwitchTypeButton.isOn = false;
		this.SwitchTypeButton.isOn = true;
		
		// Runs after DupleNewStyleLists has destroyed the previous type's lists, so their assets
		// can be freed.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Labels group 0 with one of two fixed strings, depending on whether a mask is held in
	/// ChangStyleButton's Tms[1].
	/// </summary>
	void SelectMaskType ()
	{
		if (this.ChangStyleButton.GetComponent<Array2DCScript>().Tms[1]==null) 
		{
			NewStyleListNames[0] = "布局";
		} 
		else 
		{
			NewStyleListNames[0] = "样式";
		}
	}
	
	/// <summary>
	/// Adds a mask only while Tms[1] is empty. It loads the "ComplexMask" resource, renames the
	/// loaded asset with the frame count, instantiates and stores it, resets Objs to a single slot
	/// and pulses AddMask.
	/// </summary>
	void TestAddMask ()
	{
		
		if (this.ChangStyleButton.GetComponent<Array2DCScript>().Tms[1]==null) 
		{
			UnityEngine.Object CMask = Resources.Load ("ComplexMask");
			CMask.name = "MaskAsset"+Time.frameCount;
			GameObject ThisGameMask = Instantiate (CMask) as GameObject;
			Transform ThisMask = ThisGameMask.transform;
			
			ThisMask.gameObject.SetActive (true);
			this.ChangStyleButton.GetComponent<Array2DCScript>().Tms[1] = ThisMask;
			this.ChangStyleButton.GetComponent<Array2DCScript>().Objs = new UnityEngine.Object[1];
			
			this.AddMask.isOn = false;
			this.AddMask.isOn = true;
		}
	
	}
	
	/// <summary>
	/// Remembers the type and the style to delete, so that AnswerDeleteStyle can act after a
	/// confirmation.
	/// </summary>
	public void BeforeDeleteStyle (int fid)
	{
		this.MaskParent.GetComponent<Array2DCScript>().Nums[0] = this.CurrentAccType;
		this.MaskParent.GetComponent<Array2DCScript>().Nums[1] = fid;
	}
	
	public void SelectStyle(int fid)
	{
		StartCoroutine(SelectStyle_y(fid));
	}
	
	/// <summary>
	/// Reads only the stored style index; DeleteStyle takes the type from CurrentAccType.
	/// </summary>
	public void AnswerDeleteStyle (bool bol)
	{
		if (bol) 
		{
			int fid = this.MaskParent.GetComponent<Array2DCScript>().Nums[1];
			DeleteStyle(fid);
		}
	}
	
	/// <summary>
	/// Maps the entry index to its string id in AccIDs and hands the deletion to the SDK; the
	/// result comes back through DeleteStyleDone.
	/// </summary>
	public void DeleteStyle(int fid)
	{
		Debug.Log ("DeleteStyle"+ fid);
		string thesuitId = AccTypesListData[CurrentAccType].GetComponent<AccTypeListScript>().AccIDs[fid];
		
		Debug.Log ("DeleteStyle"+ thesuitId);
		
		SDK.ActivateDeleteSuit(thesuitId);
	}
	
	public void DeleteStyleDone(bool bol)
	{
		if (bol) 
		{
			// Reloads every type list from disk and rebuilds the style lists, because deleting a
			// style changes the list files.
			StartCoroutine(ReloadSuitList());
		}
	}
	
	/// <summary>
	/// Resets progress and sets a deadline 50 seconds ahead, pulses the wait toggle, then waits for
	/// the end of the frame before loading. Mask types (id "5") only add a mask when none is held.
	/// Entries already cached in Tms[fid] are skipped. Any other entry is loaded from
	/// &lt;persistent&gt;/&lt;path&gt;/&lt;path&gt;.json; for example, path "hat01" gives
	/// .../hat01/hat01.json.
	/// </summary>
	IEnumerator SelectStyle_y(int fid) 
	{
		common.proceValue = 0;
		StartWaitButton.isOn = false;
		common.CacuTime = Time.time+50;		
		CurrentStyleID = fid;
		
		StartWaitButton.isOn = true;
        yield return new WaitForEndOfFrame();
		
		Debug.Log ("SelectStyle" + fid+":"+AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript>().AccPath [fid]);
		this.MaskParent.GetComponent<Array2DCScript>().Nums[0] = this.CurrentAccType;
		this.MaskParent.GetComponent<Array2DCScript>().Nums[1] = fid;
		
		bool Styleloaded = AccTypesListData[CurrentAccType].GetComponent<Array2DCScript>().Tms[fid]!=null;		
		bool Maskloaded = ChangStyleButton.GetComponent<Array2DCScript>().Tms[1] != null;		
		
		if (AccTypeIDs [CurrentAccType] == "5") {
			if (!Maskloaded) {
				TestAddMask ();
			}
		} 
		else if (Styleloaded) 
		{
			Debug.Log ("Allreadyloaded");
		}
		else 
		{
			Debug.Log ("SelectStyle" + fid);
			
	        string prefolder = "/";
			string inPc="";
			string ThisURL = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccFileUrl [fid];
			string ThisLPath = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccPath [fid];
			
			string thepath = "file:///"+inPc + Application.persistentDataPath + prefolder + ThisLPath + "/" + ThisLPath + ".json";
			
			Debug.Log ("SelectStyleURL:" + ThisURL);
			Debug.Log ("SelectStylePath:" + thepath+":");
			
			yield return LoadModel(thepath,ThisURL);
		}
	}
	
	/// <summary>
	/// Reads a style's JSON from disk. On success it passes the text out through LoadSuitData and
	/// LoadSuitButton. On a read error it only asks the SDK to download from ThisURL and does not
	/// try the read again.
	/// </summary>
	IEnumerator LoadModel (string thepath,string ThisURL)
	{
		common.proceValue = 0f;
		common.proceValueM = 50;
		StartWaitButton.isOn = false;
		common.CacuTime = Time.time+50;
        yield return new WaitForEndOfFrame();
		StartWaitButton.isOn = true;
		
		WWW wwwModel = new WWW (thepath);
		yield return wwwModel;	
		if (string.IsNullOrEmpty (wwwModel.error)) {
			Debug.Log ("SelectStylePathJson:" + thepath);
			LoadSuitButton.isOn = false;
			// Waiting here separates the button's off and on states, so listeners see the change
			// of value.
			yield return new WaitForEndOfFrame();
			LoadSuitData.text = wwwModel.text;
			LoadSuitButton.isOn = true;
			
		} 
		else 
		{
			SDK.ActivateDownLoadModel(ThisURL);
		}
	}
	
	public void ReDupleNewStyleLists(bool bol)
	{
		if (bol) 
		{
			DupleNewStyleLists();
		}
	}
	
	/// <summary>
	/// Destroys all style lists and the drop clone. It leaves an empty array, so the next
	/// DupleNewStyleLists has nothing left to destroy.
	/// </summary>
	public void DeleteNewStyleLists(bool bol)
	{
		if (bol) 
		{
			for (int i=0; i<NewStyleLists.Length; i++) 
			{
				Destroy (NewStyleLists [i].gameObject);
			}
			if (PreStyleListDrop!=null) 
			{
				Destroy(PreStyleListDrop.gameObject);
			}
			
			NewStyleLists = new RectTransform[0];
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Builds one list per subgroup name of the current type, each 60 units below the previous one
	/// (list 2 sits at y -120). isMask is set for type "5", isSuit for type "1", and isMat only for
	/// group 1 of type "5".
	/// </summary>
	public void DupleNewStyleLists()
	{
		Debug.Log ("DupleNewStyleLists" + CurrentAccType);
		
		Debug.Log ("DupleNewStyleLists281");
		for (int i=0; i<NewStyleLists.Length; i++) 
		{
			Destroy (NewStyleLists [i].gameObject);
		}
		Resources.UnloadUnusedAssets();
		
		Debug.Log ("DupleNewStyleLists286");
		NewStyleListNames = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccSubTypeName;
		NewStyleLists = new RectTransform[NewStyleListNames.Length];
		
		Debug.Log ("DupleNewStyleLists289");
		for (int i=0; i<NewStyleListNames.Length; i++) 
		{
			RectTransform NewListName = Instantiate (NewStyleList);
			NewStyleLists [i] = NewListName;
			NewListName.SetParent (NewStyleList.parent);
			NewListName.gameObject.SetActive (true);
			Debug.Log ("DupleNewStyleLists295");
			NewListName.GetComponent<SelectListStyleScript>().ListID = i;
			NewListName.GetComponent<SelectListStyleScript>().isMask = this.AccTypeIDs [this.CurrentAccType] == "5";
			NewListName.GetComponent<SelectListStyleScript>().isSuit = this.AccTypeIDs [this.CurrentAccType] == "1";
			
			NewListName.GetComponent<SelectListStyleScript>().ListName.text = NewStyleListNames [i];
			NewListName.GetComponent<SelectListStyleScript>().isMat = AccTypeIDs[this.CurrentAccType] == "5" && i == 1;
			Debug.Log ("DupleNewStyleLists303");
			
			NewListName.GetComponent<SelectListStyleScript>().isFree = AccTypeIsFree[this.CurrentAccType];
			
			NewListName.localScale = new Vector3 (1, 1, 1);
			
			NewListName.offsetMax = NewStyleList.offsetMax;
			NewListName.offsetMin = NewStyleList.offsetMin;
			
			NewListName.anchoredPosition = new Vector2 (0, -60 * i);

			#region sort list by points

			// Groups are found in two steps: an entry's AccSubType (read from "price" or "Price")
			// indexes SubTypeGroup. For example, AccSubType[j]=2 with SubTypeGroup[2]=1 puts entry
			// j in list 1.
			string[] thesetAccName = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccName;
			string[] thesetAccPath = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccPath;
			int[] thesetAccSubType = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccSubType;
			int[] thesetAccSubTypeGrp = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().SubTypeGroup;
			
			int[] pointStyleList = new int[0];
			int[] moneyStyleList = new int[0];

            // A ListIcon of -1 means no icon: the negative index throws, and the catch leaves the
            // icons as they are.
            try
            {
                NewListName.GetComponent<SelectListStyleScript>().ListIcon[AccTypesListData[CurrentAccType].GetComponent<AccTypeListScript>().ListIcon[i]].gameObject.SetActive(true);
            }
            catch
            {
            
            }


			for (int j=0; j<thesetAccPath.Length; j++) 
			{
                

                // Within a group, entries whose path is in AccNameIsFree go to the point list and
                // all others go to the money list, both in file order.
                if (thesetAccSubTypeGrp[thesetAccSubType[j]] == i)
                {
					bool isF = false;
					for (int k=0; k<AccNameIsFree.Length; k++) {
						isF = isF || AccNameIsFree [k] == thesetAccPath [j];
					}

					if(isF)
					{
						pointStyleList = common.AppendIntArray (pointStyleList, j);
					}
					else
					{
						moneyStyleList = common.AppendIntArray (moneyStyleList, j);
					}
                }
			}


			#endregion

			Debug.Log ("DupleNewStyleLists311");
			// Mask type lists get only the first name and path, while the index lists still come
			// from the full entry arrays.
			if (AccTypeIDs[this.CurrentAccType] == "5")
			{
				thesetAccName = new string[1];
				thesetAccPath = new string[1];
				thesetAccName[0] = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccName [0];
				thesetAccPath[0] = AccTypesListData [CurrentAccType].GetComponent<AccTypeListScript> ().AccPath [0];
				
			}
			
			Debug.Log ("DupleNewStyleLists319");
			NewListName.GetComponent<SelectListStyleScript> ().DupleNewStyles (thesetAccName, thesetAccPath,AccNameIsFree
			                                                                        , pointStyleList,moneyStyleList);
		}
		NewStyleList.gameObject.SetActive (false);
		Debug.Log ("DupleNewStyleLists325");
		
		// Opens the first group, so the type needs at least one subgroup name.
		NewStyleLists [0].GetComponent<SelectListStyleScript> ().SelectListGroup (true);
		Debug.Log ("DupleNewStyleLists327");
	}
	
	/// <summary>
	/// Lays out the lists 60 units per row and pushes every row after sid down by the spare height,
	/// so that list sid stretches to fill it. For example, with a height of 400 and 3 lists at sid
	/// 0 the spare is 220, so list 0 spans 0 to -280, list 1 spans -280 to -340 and list 2 spans
	/// -340 to -400.
	/// </summary>
	public void SwitchList (int sid)
	{
		RectTransform NewStyleListsparentR = NewStyleList.parent.GetComponent<RectTransform>();
		float NewStyleListsParentHeight = NewStyleListsparentR.rect.height;
		
		for (int i=0; i<NewStyleLists.Length; i++) 
		{
			float mX = -60*i;
			float mY = -60*(i+1);
			
			if (i>sid) 
			{
				mX -= (NewStyleListsParentHeight - 60*NewStyleLists.Length);
			}
			
			if (i >=sid) 
			{
				mY -= (NewStyleListsParentHeight - 60*NewStyleLists.Length);
			}			
			NewStyleLists[i].offsetMax = new Vector2(0,mX);
			NewStyleLists[i].offsetMin = new Vector2(0,mY);
		}
	}
	public void LoadAccList(string ListPath)
	{
		StartCoroutine(LoadAccList_y(ListPath));
	}
	
	// One type's entries in its list file; a missing or unreadable file, or one without the type's key, gives none.
	LitJson.JsonData TypeListJson (string ListText, string TypeID)
	{
		try {
			return LitJson.JsonMapper.ToObject (ListText) [TypeID];
		} catch {
			return LitJson.JsonMapper.ToObject ("[]");
		}
	}
	
	/// <summary>
	/// Fills holder NewType for type index ii. When readlist is true, the subgroup names, the
	/// subtype-to-group map and the icons come from ListJsonCont[ii]["SubGroups"]; otherwise there
	/// is a single group named from NewStyleListNamesB.
	/// </summary>
	IEnumerator LoadOneTypeList_y(Transform NewType,string ListPath,int ii){
		Debug.Log("LoadOneTypeList_y"+ii);
		string prefolder = "/";
		string inPc = string.Empty;
		string FileUrl = "AFileUrl";
		
		string ListText = string.Empty;
		
		string[] subGroupName = new string[1];
		// Covers subtype ids 0 to 9; a subtype that is not listed stays in group 0. An id of 10 or
		// more throws inside the try, and the remaining ids of that group are skipped.
		int[] mSubTypeGroup = new int[10];
		
		int[] GroupShowIcon = new int[1];
		GroupShowIcon[0] = -1;
		
		if (readlist) {
			
			LitJson.JsonData subGroupJson = ListJsonCont [ii] ["SubGroups"];
			
			subGroupName = new string[subGroupJson.Count];
			GroupShowIcon= new int[subGroupJson.Count];
			
			for (int sg=0; sg<subGroupJson.Count; sg++) {
				subGroupName [sg] = subGroupJson [sg] ["nameLocalize"] [this.LangID].ToString ();
				try {
					LitJson.JsonData thisIDs = subGroupJson [sg] ["id"];
					for (int m=0; m<thisIDs.Count; m++) {
						Debug.Log ("id" + thisIDs [m].ToString () + "-" + sg);
						int mid = int.Parse (thisIDs [m].ToString ());
						mSubTypeGroup [mid] = sg;
					}
				} catch {
				}
				
				try {
					// A missing or non-numeric icon falls back to -1.
					GroupShowIcon [sg] = int.Parse(subGroupJson [sg] ["icon"].ToString ());
				} catch {
					GroupShowIcon [sg] = -1;
				}
				
			}

		}
		else
		{
			subGroupName[0] = NewStyleListNamesB[ii];
		}
		
		LitJson.JsonData thisTypeJson = new LitJson.JsonData ();
		


		if (AccTypeIDs [ii] != "5") {
			Debug.Log (AccTypeIDs [ii]);
		 	// The file name is the prefix plus the id, so with "suit_list_" and type "3" it reads
		 	// .../suit_list_3 and takes key "3".
		 	string thepath = "file:///"+inPc + Application.persistentDataPath + prefolder +ListPath+AccTypeIDs[ii];
			Debug.Log(thepath);
			WWW wwwList = new WWW (thepath);
			yield return wwwList;
			ListText = wwwList.text;
			
			Debug.Log ("ListText" + ListText);
			
			thisTypeJson = TypeListJson (ListText, AccTypeIDs [ii]);
		} 
		else 
		{
			// For the mask type, this fixed three-entry list becomes the type's entries. The real
			// file feeds the CompStyle arrays instead, with slot 0 left null and file entry x
			// stored at x+1.
			ListText  = "[{\"Name\":\"\",\"Path\":\"mask01\"},{\"Name\":\"\",\"Path\":\"mask01\"},{\"Name\":\"\",\"Path\":\"mask01\"}]"; 
	    	thisTypeJson = LitJson.JsonMapper.ToObject (ListText);
			string thepath = "file:///"+inPc+ Application.persistentDataPath + prefolder +ListPath+AccTypeIDs[ii];
			Debug.Log(thepath);
			WWW wwwList = new WWW (thepath);
			yield return wwwList;
			ListText = wwwList.text;
			
			Debug.Log ("ListText" + ListText);
			
			LitJson.JsonData ListJson = TypeListJson (ListText, AccTypeIDs [ii]);
		
			string[] CompStylesName = new string[ListJson.Count+1];
			string[] CompStylesUrl = new string[ListJson.Count+1];
			
			for (int x=0;x<ListJson.Count;x++)
			{
				string temppath = ListJson[x]["Path"].ToString();
				Debug.Log ("ThisPath"+x+temppath);
				// Removes every ".png" from the path, so "mask02.png" becomes "mask02".
				temppath = temppath.Replace(".png",string.Empty);
				CompStylesName[x+1] = temppath;
				
				string tempFileUrl = ListJson[x][FileUrl].ToString ();
				CompStylesUrl[x+1] = tempFileUrl;
			}
			
			
			this.CompStyleListButton.GetComponent<Array2DCScript>().Strs = CompStylesName;
			this.AfterAddMaskToggle.GetComponent<Array2DCScript>().Strs = CompStylesUrl;
			// Pulsed only after both string arrays are assigned, so listeners read matching data.
			this.CompStyleListButton.isOn = false;
			this.CompStyleListButton.isOn = true;
		}
		
		// A missing or unreadable file yields an empty list and a holder with zero entries.
		int thisTypeCount =  thisTypeJson.Count;
		
		NewType.SetParent (AccTypesListObj.parent);
		
		NewType.GetComponent<AccTypeListScript> ().AccName = new string[thisTypeCount];
		NewType.GetComponent<AccTypeListScript> ().AccPath = new string[thisTypeCount];
		NewType.GetComponent<AccTypeListScript> ().AccID =   new int[thisTypeCount];
		NewType.GetComponent<AccTypeListScript> ().AccIDs =   new string[thisTypeCount];
		NewType.GetComponent<AccTypeListScript> ().AccFileUrl =   new string[thisTypeCount];
		NewType.GetComponent<AccTypeListScript> ().AccSubType =   new int[thisTypeCount];
		
		NewType.GetComponent<AccTypeListScript> ().SubTypeGroup =   mSubTypeGroup;
		
		
		// A fresh, all-null style cache means a reloaded type loads its styles again on the next
		// selection.
		NewType.GetComponent<Array2DCScript> ().Tms = new UnityEngine.Transform[thisTypeCount];
		
		NewType.GetComponent<AccTypeListScript>().AccSubTypeName = subGroupName;
		NewType.GetComponent<AccTypeListScript>().ListIcon = GroupShowIcon;

		MaskParent.GetComponent<Array2DCScript>().Tms[ii] = NewType;
		
		NewType.GetComponent<AccTypeListScript>().TypeName = AccTypeNames[ii];
					
		// Each field is read in its own try, so a missing key leaves just that slot at null or 0.
		for (int yy =0; yy < thisTypeCount; yy++) 
		{
			
			try {
				NewType.GetComponent<AccTypeListScript> ().AccName [yy] = thisTypeJson [yy] ["Name"].ToString ();
			} catch {
			}	
			
			try {
				NewType.GetComponent<AccTypeListScript> ().AccFileUrl [yy] = thisTypeJson [yy] [FileUrl].ToString ();
			} catch {
			}
			
			try {
				string temppath = thisTypeJson [yy] ["Path"].ToString ();
				temppath = temppath.Replace (".png", string.Empty);
				
				NewType.GetComponent<AccTypeListScript> ().AccPath [yy] = temppath;
			} catch {
			}
			
			
			try {
				print(thisTypeJson [yy]);
				NewType.GetComponent<AccTypeListScript> ().AccIDs [yy] = thisTypeJson [yy] ["id"].ToString ();
			} catch {
			}
			
			try {
				int tempid = int.Parse (thisTypeJson [yy] ["id"].ToString ());
				NewType.GetComponent<AccTypeListScript> ().AccID [yy] = tempid;
			} catch {
			}
			
			try {
				int tempid = int.Parse (thisTypeJson [yy] ["price"].ToString ());
				NewType.GetComponent<AccTypeListScript> ().AccSubType [yy] = tempid;
			} catch {
			}

			// Both "price" and "Price" are tried; when both are present the later one wins. The
			// value is used as the subtype key, not as a price.
			try {
				int tempid = int.Parse (thisTypeJson [yy] ["Price"].ToString ());
				NewType.GetComponent<AccTypeListScript> ().AccSubType [yy] = tempid;
			} catch {
			}
		}		

	}
	
	/// <summary>
	/// Sets the language first because LangID indexes "nameLocalize". It reads suit_list_List to
	/// replace the type ids, names and free flags; if parsing fails, the previous arrays are
	/// restored and used instead. Each type is then loaded in order, and the buttons are built
	/// last.
	/// </summary>
	IEnumerator LoadAccList_y (string ListPath)
	{
		Debug.Log ("LoadAccList_y");
		IniteLanguage ();
		
		string prefolder = "/";	
		string inPc= "";
		
		string thepath = "file:///"+inPc +  Application.persistentDataPath +prefolder +"suit_list_List";
		Debug.Log (thepath);
		WWW wwwList = new WWW (thepath);
		yield return wwwList;
		
		string[] subGroupName = new string[1];
		
		readlist = false;
		
		if (string.IsNullOrEmpty (wwwList.error)) {
			yield return new WaitForEndOfFrame ();
			string[] prevIDs = AccTypeIDs;
			string[] prevNames = AccTypeNames;
			bool[] prevFree = AccTypeIsFree;
			try {
				string ListText = wwwList.text;
				
				LitJson.JsonData ListJson = LitJson.JsonMapper.ToObject (ListText);
				ListJsonCont = ListJson ["Lists"];
				
				AccTypeIDs = new string[ListJsonCont.Count];
				AccTypeNames = new string[ListJsonCont.Count];
				AccTypeIsFree = new bool[ListJsonCont.Count];
				
				for (int i=0; i<ListJsonCont.Count; i++) {
					Debug.Log (ListJsonCont [i] ["filename"].ToString ());
					AccTypeIDs [i] = ListJsonCont [i] ["filename"].ToString ();
					AccTypeNames [i] = ListJsonCont [i]["nameLocalize"][LangID].ToString ();
					AccTypeIsFree [i] = (i == 0);
				}
				readlist = true;
			} 
			catch {
				AccTypeIDs = prevIDs;
				AccTypeNames = prevNames;
				AccTypeIsFree = prevFree;
				readlist = false;
			}
		} 
		else 
		{
			readlist = false;
		}
		
		AccTypesListData = new UnityEngine.Transform[AccTypeIDs.Length];
		for (int ii=0; ii < AccTypeIDs.Length; ii++) 
		{
			Transform NewType = Instantiate (AccTypesListObj);
			// Yielding the nested coroutine waits for it to finish, so a holder is stored only
			// after it has been filled.
			yield return LoadOneTypeList_y(NewType,ListPath,ii);
			
			AccTypesListData[ii] = NewType;
		}
		
		DupleAccTypeButton();
		
	}

	/// <summary>
	/// Builds the holders from AccTypeIDs as they are set, reading each type file directly. It
	/// fills only the name, file URL, path and numeric id, and sets no subgroups, icons or string
	/// ids.
	/// </summary>
	IEnumerator LoadAccListOld_y (string ListPath)
	{
		Debug.Log ("LoadAccList_y");
		
		string prefolder = "/";
		
		AccTypesListData = new UnityEngine.Transform[AccTypeIDs.Length];
		for (int ii=0; ii < AccTypeIDs.Length; ii++) 
		{
			Transform NewType = Instantiate (AccTypesListObj);
			{
			
			string inPc="";
			
			string FileUrl = "AFileUrl";

		
			
			string ListText = string.Empty;
			
				LitJson.JsonData thisTypeJson = new LitJson.JsonData ();
				if (AccTypeIDs [ii] != "5") {
					Debug.Log (AccTypeIDs [ii]);
					string thepath = "file:///"+inPc+Application.persistentDataPath+prefolder+ListPath+AccTypeIDs[ii];
					Debug.Log(thepath);
					{
						WWW wwwList = new WWW (thepath);
						yield return wwwList;
						ListText = wwwList.text;
					}
					{
						Debug.Log (ListText);
						
						LitJson.JsonData ListJson = LitJson.JsonMapper.ToObject (ListText);
						thisTypeJson = ListJson [AccTypeIDs [ii]];
					}
				} 
				else 
				{
					ListText  = "[{\"Name\":\"\",\"Path\":\"mask01\"},{\"Name\":\"\",\"Path\":\"mask01\"},{\"Name\":\"\",\"Path\":\"mask01\"}]"; 
			    	thisTypeJson = LitJson.JsonMapper.ToObject (ListText);  
				}
				
			int thisTypeCount =  thisTypeJson.Count;
			
			Debug.Log("ListText["+ii+"]"+ListText);
				
				NewType.SetParent (AccTypesListObj.parent);
				{
					NewType.GetComponent<AccTypeListScript> ().AccName = new string[thisTypeCount];
					NewType.GetComponent<AccTypeListScript> ().AccPath = new string[thisTypeCount];
					
					NewType.GetComponent<AccTypeListScript> ().AccID =   new int[thisTypeCount];
					NewType.GetComponent<AccTypeListScript> ().AccFileUrl =   new string[thisTypeCount];
					NewType.GetComponent<Array2DCScript> ().Tms = new UnityEngine.Transform[thisTypeCount];
		
					MaskParent.GetComponent<Array2DCScript>().Tms[ii] = NewType;
					
					NewType.GetComponent<AccTypeListScript>().TypeName = AccTypeNames[ii];
								
					for (int yy =0; yy < thisTypeCount; yy++) 
					{
						
						try {
							NewType.GetComponent<AccTypeListScript> ().AccName [yy] = thisTypeJson [yy] ["Name"].ToString ();
						} catch {
						}	
						
						try {
							NewType.GetComponent<AccTypeListScript> ().AccFileUrl [yy] = thisTypeJson [yy] [FileUrl].ToString ();
						} catch {
						}
						
						try {
							string temppath = thisTypeJson [yy] ["Path"].ToString ();
							temppath = temppath.Replace (".png", string.Empty);
							
							NewType.GetComponent<AccTypeListScript> ().AccPath [yy] = temppath;
						} catch {
						}
						
						try {
							int tempid = int.Parse (thisTypeJson [yy] ["id"].ToString ());
							NewType.GetComponent<AccTypeListScript> ().AccID [yy] = tempid;
						} catch {
						}	
					}				
				}
			}
			AccTypesListData[ii] = NewType;
		}
		
		DupleAccTypeButton();
		
	}
	
	/// <summary>
	/// When the incoming value is true, selects the first type.
	/// </summary>
	public void SelectFirstB(bool bol)
	{
		if (bol) 
		{
			SelectAccType(0);
		}
	}
	
	public void testAccList()
	{
		LoadAccList ("suit_list_");
	}
	
	/// <summary>
	/// Refills the existing holders in place with the same prefix, reusing readlist and
	/// ListJsonCont from the last full load without reading suit_list_List again, then rebuilds the
	/// current type's style lists.
	/// </summary>
	IEnumerator ReloadSuitList () 
	{
		Debug.Log ("ReloadSuitList");
		
		for (int ii=0; ii < AccTypesListData.Length; ii++) {
			yield return LoadOneTypeList_y(AccTypesListData [ii],"suit_list_",ii);
		}
		
		DupleNewStyleLists();		
	}
}
