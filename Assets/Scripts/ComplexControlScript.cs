/*
 * Drives the mask-painting editor for a complex accessory. It builds the rows of style buttons,
 * color toggles and group toggles, sends pointer picks of parts into the groups held by the
 * ComplexAcc component, and keeps thumbnails, tool panels and camera touch modes in step with the
 * current group. Style icons and style assets load lazily in coroutines, and a style reaches a
 * group by way of the Stylebutton's Array2DCScript slot before ChangeStyle_y applies it. Finished
 * paint strokes, style changes and default-group builds are saved as snapshots in PaintHistory,
 * where index 0 is the newest and CurrentHistoryItemID moves toward older entries to undo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class ComplexControlScript : MonoBehaviour {
    public Transform ComplexAcc;
    public Transform[] SelectedParts;
    public Transform[] SelectedGroup;
    /// <summary>
    /// Chooses the branch in SelectPartOld: 0 adds parts to the selection, 1 removes them, 2
    /// selects the group of the picked part. Any other value does nothing there.
    /// </summary>
    public int SelectMode = 0;
    /// <summary>
    /// The last part passed to SelectPart or SelectPartOld. A repeated pick of the same part is
    /// ignored until a different one arrives.
    /// </summary>
    public Transform LastSelect;
    /// <summary>
    /// Style object returned by the last interactive TintMet. A pick that hits it is ignored in the
    /// same way as LastSelect.
    /// </summary>
    public Transform LastSelectStyle;
    /// <summary>
    /// A private copy made by SetGroupMat or SetEmptyGroupMat, so tinting it never changes the
    /// DefaultMaterial or EmptyMaterial assets.
    /// </summary>
    public Material SelectMaterial;
    public Material EmptyMaterial;
    public Material DefaultMaterial;
    public Color[] GroupColors;
    public Texture2D EmptyGroupIcon;
    public Texture2D EraseGroupIcon;

    public Color CurrentGroupColor;
    public bool InterActive = false;


    /// <summary>
    /// Index into ComplexAcc.StyleAccs that TintMet uses in interactive mode. It is set by the
    /// SetInterStyle0 to SetInterStyle4 handlers.
    /// </summary>
    public int InterActiveStyle;

    public int GroupCount = 0;

    /// <summary>
    /// Template for the group toggles. DupleGroupToggles_y clones it and also switches it off and
    /// on again.
    /// </summary>
    public RectTransform SelectedGroupToggleObj;

    public RectTransform[] SelectedGroupToggles;

    public RectTransform[] SelectedGroupPanels;

    public RectTransform ColorTogglesObj;

    public RectTransform[] ColorToggles;

    public RectTransform GroupPanel;

    public RectTransform StylePanel;

    public RectTransform[] NewStyleLists;

    public RectTransform NewStyleList;

    public string[] NewStyleListNames;

    public bool SelectSymm;

    /// <summary>
    /// One thumbnail per entry of ComplexAcc.PartsGroup, at the same index. UpDateThumb_y
    /// reallocates it only when the group count changes.
    /// </summary>
    public Texture2D[] GroupThumb;

    /// <summary>
    /// Its Array2DCScript.Tms[0] holds the style that ChangeStyle_y applies, and Tms[1] is the
    /// accessory that AddMask adopts as ComplexAcc.
    /// </summary>
    public RectTransform Stylebutton;

    public RectTransform StyleListbutton;

    public RectTransform[] StyleListbuttons;

    public Texture2D[] StyleListIcons;

    public string[] StyleListNames;

    public string[] StyleListPaths;

    /// <summary>
    /// Parallel to StyleListNames. An entry stays null until AddAndApplyStyle_y loads that style,
    /// and entry 0 is filled by AddMask with the accessory's own first style.
    /// </summary>
    public Transform[] StyleListObjs;

    public RectTransform EditArCanvas;

    /// <summary>
    /// True while a paint stroke is in progress, from the first accepted SelectPart until a call
    /// with UpNow. ChangeStyle_y skips its work while this is set.
    /// </summary>
    public bool Selecting = false;

    public Transform FaceModel;

    public Toggle AfterAddMaskToggle;

    public Toggle ShowComplexGroupToggle;


    public Camera theCam3D;

    public RectTransform PointIcon;

    public RectTransform ToolBar;

    public RectTransform ToolPanel;

    public RectTransform ToolBarShow;

    public RectTransform ToolPanelShow;

    public bool PaintMode;

    public Toggle PaintModeToggle;

    public Transform[] PaintedGroup;

    /// <summary>
    /// Time.time of the last FlashGroup call. Update stops the highlight 5 seconds later and sets
    /// this to -1; 0 or below means no flash is pending.
    /// </summary>
    public float FlashTime = 0;

    /// <summary>
    /// Snapshots of the groups, newest at index 0. Entries before CurrentHistoryItemID are the redo
    /// states.
    /// </summary>
    public Transform[] PaintHistory;

    public Transform PaintHistoryItemObj;

    public int CurrentHistoryItemID = 0;

    public Toggle CompStyleListButton;

    public virtual void  Start (){
	    }

    /// <summary>
    /// Toggle handler: the reload only starts when the toggle turns on.
    /// </summary>
    public virtual void  GetStyleList ( bool bol  ){
		if(bol){
			StartCoroutine (GetStyleList_y (  ));;
				}
			}

    public virtual IEnumerator  GetStyleList_y (){
        // Style names and download paths come from the string arrays stored on these two UI
        // objects. Both arrays are expected to have the same length and order.
        StyleListNames = CompStyleListButton.GetComponent<Array2DCScript>().Strs;
        StyleListPaths = AfterAddMaskToggle.GetComponent<Array2DCScript>().Strs;
        Texture2D[] StyleListIcons_tmp = new Texture2D[StyleListNames.Length];
        // Reallocating this array forgets every style object loaded before, so each style is
        // fetched again on its next use.
        StyleListObjs = new Transform[StyleListNames.Length];
        // Slot 0 keeps the existing icon of the accessory's own style; only slots 1 and up are
        // read from disk.
        StyleListIcons_tmp[0] = StyleListIcons[0];
		for(int i = 1;i < StyleListNames.Length;i++) { 
				string StyleName = StyleListNames[i];
				string AssetSlash = "/";
				string MidPath = "";
				string iconpath = "file:///" + MidPath + Application.persistentDataPath  + AssetSlash +StyleName  + ".png";
            Debug.Log(iconpath);
				WWW www = new WWW (iconpath);yield return www;
				Debug.Log(iconpath+":"+www.error);
				// When the load fails the slot stays null, and the matching style button later
				// shows no texture.
				if (string.IsNullOrEmpty(www.error)){ 
					Texture2D iconTex = www.texture;
					iconTex.name = "style" + StyleName;
					StyleListIcons_tmp[i] = iconTex;
						}
				}
		yield return null;
		// The new icons are published only after every file has been tried. DupleStyleButtons
		// called before then still sees the old array.
		StyleListIcons = StyleListIcons_tmp;
	    }

    public virtual void  AfterDelete (){
		for (int i = 0; i <SelectedGroupToggles.Length;i++ ){ if(SelectedGroupToggles[i] != null) Destroy(SelectedGroupToggles[i].gameObject);};
		PaintedGroup = new Transform[0];

		SelectedGroupToggles = new RectTransform[0];
	    }

    public virtual void  DupleStyleButtons (){
			// Removes the previous buttons first, so calling this again rebuilds the row rather
			// than adding to it.
			for (int i = 0;i<StyleListbuttons.Length;i++){Destroy(StyleListbuttons[i].gameObject);}
			StyleListbuttons = new RectTransform[StyleListIcons.Length];
				for (int i = 0;i<StyleListbuttons.Length;i++){
						RectTransform obj = GameObject.Instantiate(StyleListbutton) as RectTransform;
						StyleListbuttons[i] = obj;
						obj.SetParent(StyleListbutton.parent);
						obj.localScale = StyleListbutton.localScale;
						obj.localRotation = StyleListbutton.localRotation;
						obj.gameObject.SetActive(true);
							// Buttons sit 150 units apart, starting at -20: button 0 at -20 and
							// button 2 at 280.
							obj.anchoredPosition = new Vector2(150*i - 20,0);
                    obj.GetComponent<SelectComplexStyleScript>().StyleID = i;
							obj.GetComponent<Array2DCScript>().Nums[0] = i;
						    obj.GetComponent<Array2DCScript>().RImgs[0].texture = StyleListIcons[i];
                    // Only the first two styles are marked free; AutoUpdatePayState then refreshes
                    // each button from that flag.
                    obj.GetComponent<ButtonPayState>().ButtonIsFree = (i == 0 || i == 1);
                            obj.GetComponent<ButtonPayState>().AutoUpdatePayState();


                }
				StyleListbutton.parent.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
				// Widens the scroll content to fit the row: 4 buttons give 4*155+90 = 710 units.
				StyleListbutton.parent.GetComponent<RectTransform>().offsetMax = new Vector2(StyleListbuttons.Length*155 + 90,0);
		}

    public virtual void  DupleColorToggles (){
			for (int i = 0;i<ColorToggles.Length;i++){Destroy(ColorToggles[i].gameObject);}
				// One toggle per entry of GroupColors, 55 units apart. An empty GroupColors makes
				// the ColorToggles[0] access below fail.
				ColorToggles = new RectTransform[GroupColors.Length];
				for (int i = 0;i<ColorToggles.Length;i++){
						RectTransform obj = GameObject.Instantiate(ColorTogglesObj) as RectTransform;
						ColorToggles[i] = obj;
						obj.SetParent(ColorTogglesObj.parent);
						obj.localScale = ColorTogglesObj.localScale;
						obj.localRotation = ColorTogglesObj.localRotation;
						obj.gameObject.SetActive(true);
							obj.anchoredPosition = new Vector2(55*i,0);
						    obj.GetComponent<hairPaintColorButtonScript>().ColorImage.GetComponent<Image>().color = GroupColors[i];
					}
				// Turning the first toggle on selects the first color by default.
				ColorToggles[0].GetComponent<Toggle>().isOn = true;
		}

    public virtual void  AddAndApplyStyle ( int sid  ){
		StartCoroutine (AddAndApplyStyle_y ( sid ) );;
	    }

    public virtual IEnumerator  AddAndApplyStyle_y ( int sid  ){
			// The waiting overlay shown here is stopped at the end of ChangeStyle_y.
			GetComponent<WaitingLogoScript>().StartWaitingNoBG();
         yield return StartCoroutine(common.WaitFrame());
			// A style that is not cached is loaded from local data first. If that gives no asset,
			// a download of its URL is requested and nothing is applied in this call.
			if(StyleListObjs[sid] == null){
						yield return StartCoroutine(GetComponent<SaveLoadSuitJSScript>().LoadComplexStyle_y(StyleListNames[sid]));
						GameObject NewMaskStyle = GetComponent<SaveLoadSuitJSScript>().TheAsset;
						if(NewMaskStyle != null){
								StyleListObjs[sid] = NewMaskStyle.transform;
								yield return StartCoroutine(common.WaitFrame());
								}
						else{
							string ThisURL = StyleListPaths[sid];
							SDK.ActivateDownLoadModel(ThisURL);
							}
				}
						// The slot is written even when it is null, so ChangeStyle_y always reads
						// whatever was picked last.
						Stylebutton.GetComponent<Array2DCScript>().Tms[0] = StyleListObjs[sid];
				if(StyleListObjs[sid] != null){
						yield return StartCoroutine(ChangeStyle_y());
							UpdateStyleButtonCheck();
						}
				// A history snapshot is taken whether or not the style could be applied.
				AppendPaintHistory();
	    }

    public virtual void  ChangeStyle ( bool bol  ){
		if(bol){
			StartCoroutine (ChangeStyle_y (  ));;
				}
			}

    public virtual IEnumerator  ChangeStyle_y (){
		// Applying a style in the middle of a stroke is skipped, but the overlay is still stopped
		// below.
		if(!Selecting){
			GetComponent<WaitingLogoScript>().StartWaitingNoBG();
		        yield return StartCoroutine(common.WaitFrame());
				Transform styleObj = Stylebutton.GetComponent<Array2DCScript>().Tms[0];
				// The style has to know the head bones before ComplexAcc fits it to the current
				// group.
				styleObj.GetComponent<FitHair2HeadScript>().HeadBoneParent = GetComponent<SaveLoadSuitJSScript>().HeadBoneParent;
				yield return StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().ChangeStyleByStyle_y(styleObj));
					// Thumbnails are captured again because the group's look has changed.
					yield return StartCoroutine(UpDateThumb_y (  ));;
				}
		GetComponent<WaitingLogoScript>().StopSWaiting("ChangeStyle_y");
	    }

    public virtual void  ClearGroupToggles (){
		// Expects every entry to be non-null. After this the array is empty, which lets
		// DupleGroupToggles_y build the row again.
		for (int i = 0; i <SelectedGroupToggles.Length;i++ ){Destroy(SelectedGroupToggles[i].gameObject);};
		SelectedGroupToggles = new RectTransform[0];
	    }

    public virtual IEnumerator  MakeDefaultGroup_y (){
			print("MakeDefaultGroup_y");
		yield return StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().MakeDefaultGroup_y());
		// Adds one empty group for each color in GroupColors after the default group. With 5
		// colors, k = 0 to 3 get the default style and k = 4 gets the hide style.
		for(int k = 0;k < GroupColors.Length;k++){
							// Frames are waited between steps so that each group is created before
							// the next one is made or styled.
							yield return StartCoroutine(common.WaitFrame());
				yield return StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().MakeNewGroup_y(new Transform[0],GroupColors[k]));
							yield return StartCoroutine(common.WaitFrame());
					if(k == GroupColors.Length - 1) ComplexAcc.GetComponent<ComplexAcc>().ChangeToHideStyle_y(); else ComplexAcc.GetComponent<ComplexAcc>().ChangeToDefaultStyle_y();
							yield return StartCoroutine(common.WaitFrame());
							}
			UpdatePaintedGroup();
		AppendPaintHistory();
			print("F+MakeDefaultGroup_y");
	    }

    public virtual IEnumerator  DupleGroupToggles_y (){
			print("DupleGroupToggles_y");
		// Rebuilds only when no toggles exist, so callers that need a fresh row call
		// ClearGroupToggles or AfterDelete first.
		if(SelectedGroupToggles.Length == 0){
    	Transform[] Groups = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;
			// An accessory with no groups gets the default set before any toggles are made.
			if(Groups.Length == 0){
					yield return StartCoroutine(MakeDefaultGroup_y());
			}

			Transform[] Groupsx = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;
		SelectedGroupToggles = new RectTransform[Groupsx.Length];
					for(int i = 0;i < SelectedGroupToggles.Length;i++){
						RectTransform obj = GameObject.Instantiate(SelectedGroupToggleObj) as RectTransform;
						SelectedGroupToggles[i] = obj;
						obj.SetParent(SelectedGroupToggleObj.parent);
						obj.localScale = SelectedGroupToggleObj.localScale;
						obj.localRotation = SelectedGroupToggleObj.localRotation;
						obj.gameObject.SetActive(true);
							// Toggles sit 80 units apart. Each one stores the group's color, the
							// group's Transform and its index in PartsGroup.
							obj.anchoredPosition = new Vector2(80*i,0);
					        obj.GetComponent<SelectGroupButton>().ToggleBG.GetComponent<Image>().color = Groupsx[i].GetComponent<ComplexAccGroupScript>().GroupColor;
                            obj.GetComponent<SelectGroupButton>().GroupObj = Groupsx[i];
                            obj.GetComponent<SelectGroupButton>().GroupID = i;
					}
				// Groups, group materials and the accessory material buttons are refreshed before
				// the thumbnails are taken from them.
				ComplexAcc.GetComponent<ComplexAcc>().UpdateGroup();
				ComplexAcc.GetComponent<ComplexAcc>().UpdatGroupMat();
				GetComponent<HairModifyScript>().SortAccMatbutton();
				yield return StartCoroutine(UpDateThumb_y());
						} 
						// Setting the toggle off and then on makes its listeners run even if it
						// was already on, because a Toggle fires only when its value changes.
						SelectedGroupToggleObj.GetComponent<Toggle>().isOn = false;
			SelectedGroupToggleObj.GetComponent<Toggle>().isOn = true;
	    }

    public virtual IEnumerator  DupleGroupTogglesStopWait_y (){
		yield return StartCoroutine(DupleGroupToggles_y());
		// The overlay is stopped only after the rebuild coroutine has finished.
		StartCoroutine(GetComponent<WaitingLogoScript>().StopWaiting_y("DupleGroupToggles_y"));
	    }

    /// <summary>
    /// Builds the ordered list of groups that hold parts. Groups that were already painted come
    /// first, in their earlier order; then the non-empty, non-eraser groups from index 1 up; then
    /// group 0 last if it has parts. Eraser groups are never included. If PartsGroup is empty,
    /// PaintedGroup is left as it is.
    /// </summary>
    public virtual void  UpdatePaintedGroup (){
		int i = 0;
		Transform[] Groups = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;
		if(Groups.Length > 0){
				Transform[] ThePaintedGroup = new Transform[0];
				for(i = 0;i < PaintedGroup.Length; i++){
					// Group 0 is excluded here so that it can only be appended at the end.
					if((PaintedGroup[i].GetComponent<Array2DCScript>().Tms.Length > 0) && PaintedGroup[i] != Groups[0] && !PaintedGroup[i].GetComponent<ComplexAccGroupScript>().IsEraser){
						ThePaintedGroup = common.AppendTmArrayUnique(ThePaintedGroup,PaintedGroup[i]);
					}
				}
				for(i = 1; i < Groups.Length; i++){
					if((Groups[i].GetComponent<Array2DCScript>().Tms.Length > 0) && !Groups[i].GetComponent<ComplexAccGroupScript>().IsEraser){
						ThePaintedGroup = common.AppendTmArrayUnique(ThePaintedGroup,Groups[i]);
					}
					// An empty, non-eraser group has its style reset to the accessory's first
					// style.
					if(Groups[i].GetComponent<Array2DCScript>().Tms.Length == 0 && !Groups[i].GetComponent<ComplexAccGroupScript>().IsEraser){
						Groups[i].GetComponent<ComplexAccGroupScript>().GroupStyleObj = ComplexAcc.GetComponent<ComplexAcc>().StyleAccs[0];
					}
				}
				if(Groups[0].GetComponent<Array2DCScript>().Tms.Length > 0){
					ThePaintedGroup = common.AppendTmArrayUnique(ThePaintedGroup,Groups[0]);		
				}
				PaintedGroup = ThePaintedGroup;
					}
	    }

    public virtual IEnumerator  UpDateThumb_y (){
		print("UpDateThumb_y");
		int i = 0;
		Transform[] Groups = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;
			// The old array is kept while the group count is unchanged, so CapThumb can destroy
			// the previous texture in each slot.
			if(GroupThumb == null || GroupThumb.Length != Groups.Length) GroupThumb = new Texture2D[Groups.Length];
					for(i = 0;i < Groups.Length; i++){
						Transform[] ThisParts = Groups[i].GetComponent<Array2DCScript>().Tms;
						// Moves this group's parts to layer 19, the only layer CapThumb's camera
						// renders, so each thumbnail shows a single group.
						int j = 0;for(j = 0;j < ThisParts.Length;j++){if(ThisParts[j] != null)  ThisParts[j].gameObject.layer = 19;}
					// The last group is the eraser slot and gets the fixed eraser icon instead of
					// a capture.
					if(i < Groups.Length - 1)
							yield return StartCoroutine(CapThumb(i,ThisParts.Length > 0));
					else
							GroupThumb[i] = EraseGroupIcon;
					print("UpDateThumb_y"+i+"in"+SelectedGroupToggles.Length);

						
						// Expects SelectedGroupToggles to have at least as many entries as
						// PartsGroup.
						if(SelectedGroupToggles[i] != null)SelectedGroupToggles[i].GetComponent<SelectGroupButton>().GroupThumb.texture = GroupThumb[i];
						SelectedGroupToggles[i].GetComponent<SelectGroupButton>().UpdateGroupColor();
						// Parts go back to layer 15 right after their capture.
						j = 0;for(j = 0;j < ThisParts.Length;j++){if(ThisParts[j] != null)  ThisParts[j].gameObject.layer = 15;}
				}
		yield return StartCoroutine(common.WaitFrame());
		// After one frame every group's parts are set to layer 15 again.
		for(i = 0;i < Groups.Length; i++){
						Transform[] ThisParts = Groups[i].GetComponent<Array2DCScript>().Tms;
						int j = 0;for(j = 0;j < ThisParts.Length;j++){if(ThisParts[j] != null)  ThisParts[j].gameObject.layer = 15;}
				}

		UndateToolPanel();
	    }

   	public virtual void ShowToolBar() {
        ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(ToolBar);
    }

    public virtual void HideToolBar() {
        ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(null);
    }

    public virtual void  UndateToolPanel () {
		// With no current group, both panels are hidden, the point icon is turned off and the
		// camera goes into no-touch mode.
		if(ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup == null){
				 ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(null);
				ToolPanelShow.GetComponent<PanelPushScript>().ShowPanel(null);
				PointIcon.gameObject.SetActive(false);
                GetComponent<CameraControllScript>().SetNoTouchMode(true);
        } else {
            bool IsEraser = ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup.GetComponent<ComplexAccGroupScript>().IsEraser;
            // HavePart is true when the current group has no parts.
            bool HavePart = (ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup.GetComponent<Array2DCScript>().Tms.Length < 1);
        // The tool bar is shown only for a non-eraser group that already holds parts.
        if(!IsEraser && !HavePart) {
				ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(ToolBar);
        } else {
				 ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(null);
				ToolPanelShow.GetComponent<PanelPushScript>().ShowPanel(null);
                }
		PointIcon.gameObject.SetActive(HavePart);


		// Mask touch mode is used while painting, for the eraser group, or for an empty group;
		// every other case gets no-touch mode.
		if(PaintMode || (IsEraser || HavePart)) {
            GetComponent<CameraControllScript>().SetMaskMode(true);
		} else {
                GetComponent<CameraControllScript>().SetNoTouchMode(true);

            }
    }
	    }

    public virtual void  UpdateStyleButtonCheck (){
	   	// Expects a current group. A check mark is shown on each button whose loaded style is that
	   	// group's style, and an unloaded style (null) matches only a group whose style is also
	   	// null.
	   	Transform StyleON = ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup.GetComponent<ComplexAccGroupScript>().GroupStyleObj;
        for(int i = 0; i < StyleListbuttons.Length;i ++){
            int StyleID = StyleListbuttons[i].GetComponent<SelectComplexStyleScript>().StyleID;
            StyleListbuttons[i].GetComponent<SelectComplexStyleScript>().CheckMarket.gameObject.SetActive(StyleListObjs[StyleID] == StyleON);
        }
    }

    public virtual void  UpdateGroupColorButton (){
	   	for(int i = 0; i < SelectedGroupToggles.Length;i ++){SelectedGroupToggles[i].GetComponent<SelectGroupButton>().UpdateGroupColor();
		
    }
    }

    public virtual void  SetGroupColorButton (object thisColor){
    }

    public virtual void  SetEmptyGroupMat ( bool bol  ){
		if(bol){
			 NewGroupFromSelection ();
			// Instantiate gives a new Material, so the EmptyMaterial asset is left untouched.
			SelectMaterial = GameObject.Instantiate(EmptyMaterial) as Material;
				}
			}

    public virtual void  SetGroupMat (){
			// Each call makes a new tinted copy, so a material already stored on a group keeps its
			// color.
			SelectMaterial = GameObject.Instantiate(DefaultMaterial) as Material;
			SelectMaterial.SetColor("_Color",CurrentGroupColor);
    }

    public virtual void  Update (){
			// With FlashTime = 12.0, the highlight stops on the first frame where Time.time is
			// more than 17.0.
			if(FlashTime > 0 && (Time.time - FlashTime > 5.0f)) {
					StopFlash ();
					FlashTime = -1f;
				}
	    }

    public virtual void SetPaintMode(bool bol) {
        PaintMode = bol;
        // Mask touch mode is only switched while the accessory is the current selection; otherwise
        // the no-touch mode follows the flag.
        if (common.CurrentSelected == ComplexAcc) {
            GetComponent<CameraControllScript>().SetMaskMode(bol);
        } else {
            GetComponent<CameraControllScript>().SetNoTouchMode(bol);
        }
    }

	 public virtual void  BackupMat ( Transform TheObj  ){
		// The component is added only once, so the backup holds the materials from the first time
		// the part was touched.
		if(TheObj.GetComponent<MatInRenderScript>() == null){
			 MatInRenderScript MatBackup = TheObj.gameObject.AddComponent<MatInRenderScript>();
			MatBackup.BackUpMaskMat();
				}
	    }

    public virtual void  TintAllMet (){
   	Transform[] SelectParts = SelectedParts;
		for(int i = 0; i < SelectParts.Length;i++){
				TintMet(SelectParts[i]);
		}
    }

    public virtual void  trySelectFirstGroup (){
	    // Index 1 skips the default group that MakeDefaultGroup_y creates first; this needs at
	    // least two toggles.
	    SelectedGroupToggles[1].GetComponent<Toggle>().isOn = true;
	    }

    public virtual void  TintMet ( Transform TheObj  ){
		BackupMat(TheObj);
		if(InterActive){
							// Interactive mode puts the part into a group style, creating an empty
							// group first if none is current. The returned style object replaces
							// the last entry of SelectedParts, which must therefore be non-empty.
							if(ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup == null)ComplexAcc.GetComponent<ComplexAcc>().NewEmptyGroup();
				LastSelectStyle = ComplexAcc.GetComponent<ComplexAcc>().AddToGroupStyle(TheObj,ComplexAcc.GetComponent<ComplexAcc>().StyleAccs[InterActiveStyle]);
			SelectedParts[SelectedParts.Length - 1] = LastSelectStyle;
		}else{
								// Renderer.materials returns a copy of the array, so the changed
								// array has to be assigned back for the tint to show.
								Material[] Mmats = TheObj.GetComponent<Renderer>().materials;
		   						for(int i = 0; i < Mmats.Length;i++){
										Mmats[i] = SelectMaterial;
								}
								TheObj.GetComponent<Renderer>().materials = Mmats;
		}
    }

    public virtual void  TestStart (){
			DupleColorToggles ();
    }

    public virtual void  TestStartB ( bool bol  ){
		if(bol){
			 TestStart ();
				}
			}

    public virtual void  RestoreAllMet (){
	  	Transform[] SelectParts = SelectedParts;
		for(int i = 0; i < SelectParts.Length;i++){
			RestoreMat(SelectParts[i]);
		}
	    }

    public virtual void  RestoreMat ( Transform TheObj  ){
						// Making sure a backup exists before reading it means a part that was
						// never backed up gets its current materials applied again.
						BackupMat(TheObj);
								TheObj.GetComponent<Renderer>().sharedMaterials = TheObj.GetComponent<MatInRenderScript>().MatMaskStyled;
	    }

    public virtual void  SelectMorePart ( Transform TheObj  ){
		Transform[] pTms = new Transform[0];
			// With symmetry on, the mirrored partners are added and tinted one by one before the
			// picked part is tinted.
			if(SelectSymm ) pTms = ComplexAcc.GetComponent<ComplexAcc>().GetSymmPartByTm(TheObj);
		SelectedParts = common.AppendTmArrayUnique(SelectedParts,TheObj);
		for(int i = 0;i < pTms.Length;i++){
					SelectedParts = common.AppendTmArrayUnique(SelectedParts,pTms[i]);
			TintMet(pTms[i]);
				}
		TintMet(TheObj);
	    }

    public virtual void  SelectLessPart ( Transform TheObj  ){
		Transform[] TmpTm = new Transform[0];
		Transform[] pTms = new Transform[0];
			// The mirrored partners are restored first; then SelectedParts is rebuilt without the
			// picked part and its partners.
			if(SelectSymm ) pTms = ComplexAcc.GetComponent<ComplexAcc>().GetSymmPartByTm(TheObj);

			for(int i = 0;i < pTms.Length;i++){
		    RestoreMat(pTms[i]);
			}

		for(int i = 0; i < SelectedParts.Length ; i++){
			bool TheBool = (SelectedParts[i] == TheObj);
			if(pTms.Length > 0){
		        for(int j = 0; j < pTms.Length ; j++){
					TheBool = TheBool || (SelectedParts[i] == pTms[j]);
					}
				}
			if(!TheBool)TmpTm = common.AppendTmArrayUnique(TmpTm,SelectedParts[i]);
		}
		SelectedParts = TmpTm;
	    RestoreMat(TheObj);
	    }

    public virtual void  ClearSelectPart (){
		for(int i = 0; i < SelectedParts.Length ; i++){
		    	// Null entries are skipped. Every other selected part gets back the materials from
		    	// its backup.
		    	if(SelectedParts[i] != null)RestoreMat(SelectedParts[i]);
				}
		SelectedParts = new Transform[0];
	    }

    public virtual void  SelectGroup ( Transform TheGroup  ){
		Debug.Log(TheGroup);
							// A null group is accepted: it clears the current group and the
							// selection, and skips the color, style and flash steps.
							ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup = TheGroup;
							SelectedParts = new Transform[0];
				if(TheGroup != null){
					CurrentGroupColor = TheGroup.GetComponent<ComplexAccGroupScript>().GroupColor;
							GetComponent<HairModifyScript>().GetSpValue(TheGroup);
							UpdateStyleButtonCheck();
							SetGroupMat();
							FlashGroup(TheGroup);
				}
		ShowComplexGroupToggle.GetComponent<ToolButtonScript>().ShowPanel = true;
		ShowComplexGroupToggle.GetComponent<ToolButtonScript>().SelectThisTool(ShowComplexGroupToggle.isOn);


		// Setting the toggle off and then on makes the paint-mode listeners run even when the
		// toggle was already on.
		PaintModeToggle.isOn = false;
		PaintModeToggle.isOn = true;
		UndateToolPanel();
	    }

    public virtual void  FlashGroup ( Transform TheGroup  ){
	    // The highlight is enabled on whichever camera is active; Update later turns it off
	    // through StopFlash.
	    Camera TheCam = GetComponent<CameraControllScript>().cams[GetComponent<CameraControllScript>().CamState];
		TheCam.GetComponent<HighlightingEffect>().enabled = true;
		FlashTime = Time.time;
	    Transform[] Groups = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;
		// First turns flashing off on every part of every group, adding the highlighter component
		// where it is missing, so only the chosen group flashes.
		for(int i = 0; i < Groups.Length;i++){
					Transform[] ThesParts = Groups[i].GetComponent<Array2DCScript>().Tms;
						for(int k = 0; k < ThesParts.Length;k++ ){
								HighlightableObject TheHighlighter = ThesParts[k].GetComponent<HighlightableObject>();
							if(TheHighlighter == null) TheHighlighter = ThesParts[k].gameObject.AddComponent<HighlightableObject>();
							TheHighlighter.FlashingOff();
							}
		}
					Transform[] ThesParts1 = TheGroup.GetComponent<Array2DCScript>().Tms;
						for(int k = 0; k < ThesParts1.Length;k++ ){
								HighlightableObject TheHighlighter = ThesParts1[k].GetComponent<HighlightableObject>();
							if(TheHighlighter == null) TheHighlighter = ThesParts1[k].gameObject.AddComponent<HighlightableObject>();
							TheHighlighter.FlashingOn (new Color(0,0.6f,1,0f), new Color(0,0.6f,1,1), 0.75f);//配置显示Mask的时候高亮的颜色
							}
    }

    public virtual void  StopFlash (){
		// Only cameras 1 and 2 have their effect disabled. The parts' highlighter components stay
		// in place.
		GetComponent<CameraControllScript>().cams[1].GetComponent<HighlightingEffect>().enabled = false;
        GetComponent<CameraControllScript>().cams[2].GetComponent<HighlightingEffect>().enabled = false;

	    }

    public virtual void  DeSelectGroup (){
			// Unlike SelectGroup, this does not restore part materials or update the tool panel.
			ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup = null;
		SelectedParts = new Transform[0];
		for (int i = 0;i < SelectedGroupPanels.Length;i++){SelectedGroupPanels[i].gameObject.SetActive(false);}
	    }

    public virtual void  SelectLayerGroup ( Transform TheObj  ){
	    }

    public virtual void  SelectPartGroup ( Transform TheObj  ){
			print("++++SelectPartGroup");
		// Groups are refreshed before the lookup so that the part maps to its current group.
		ComplexAcc.GetComponent<ComplexAcc>().UpdateGroup();
				Transform GroupT = ComplexAcc.GetComponent<ComplexAcc>().GetGroupByPart(TheObj);
			// Turning on the matching toggle lets that toggle's handler select the group.
			for(int k = 0; k < SelectedGroupToggles.Length;k++){if(GroupT == SelectedGroupToggles[k].GetComponent<SelectGroupButton>().GroupObj) SelectedGroupToggles[k].GetComponent<Toggle>().isOn = true;}
		if(ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup != null){
		    // Takes the group's own Tms array by reference, not a copy.
		    SelectedParts = ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup.GetComponent<Array2DCScript>().Tms;
		}
    }

	 public virtual void  SymmPartsMode ( bool bol  ){
			SelectSymm = bol;
	    }

    public virtual void  SelectModeGroup ( bool bol  ){
			Debug.Log("SelectGroup");
		if(bol){
			SelectMode = 2;
		ComplexAcc.GetComponent<ComplexAcc>().UpdateGroup();
				}
	    }

    public virtual void  SelectPartOld ( Transform TheObj , bool UpNow  ){
    }

    public virtual void  SelectPart ( Transform TheObj , bool UpNow  ){
			if(TheObj != null){ 
			// A pick is accepted only when the part's grandparent is one of the accessory's style
			// objects. A part with no parent or grandparent fails here.
			Transform TheObjStyle = TheObj.parent.parent;
			bool StyleCheck = false;
					for(int i = 0;i < ComplexAcc.GetComponent<ComplexAcc>().StyleAccs.Length;i++) 
							if(ComplexAcc.GetComponent<ComplexAcc>().StyleAccs[i] == TheObjStyle)
								StyleCheck = true;
        	// Dragging over the same part again is ignored, so one stroke adds each part once in a
        	// row.
        	if(TheObj != LastSelect && TheObj != LastSelectStyle) {
					if(StyleCheck){
					Debug.Log("SelectPart"+TheObj.gameObject.name);
							LastSelectStyle = null;
							Selecting = true;
							SelectedParts = new Transform[1];
							SelectedParts[0] = TheObj;
							Debug.Log("SelectPartB"+SelectedParts[0].gameObject.name);
							Transform[] SymmObj = new Transform[0];
							if(SelectSymm ) SymmObj = ComplexAcc.GetComponent<ComplexAcc>().GetSymmPartByTm(TheObj);
							for(int i = 0;i < SymmObj.Length;i++){
										Debug.Log("SelectPartS"+SymmObj[i].gameObject.name);
										SelectedParts = common.AppendTmArrayUnique(SelectedParts,SymmObj[i]);
										}
					for (int i = 0;i < SelectedParts.Length;i++){
							Debug.Log("SelectPartC"+SelectedParts[i].gameObject.name);
						}

							// The part and its mirrored partners go into the current group; the
							// false argument is passed as it stands.
							ComplexAcc.GetComponent<ComplexAcc>().AppendToGroupd(SelectedParts,false);
				}
			}
			}
					// Updated even when the pick was rejected or null.
					LastSelect = TheObj;
					// UpNow ends the stroke: the painted list, material buttons and thumbnails are
					// refreshed and a history snapshot is taken.
					if(UpNow){
						Selecting = false;
						UpdatePaintedGroup();
						GetComponent<HairModifyScript>().SortAccMatbutton();
						StartCoroutine(UpDateThumb_y());
						AppendPaintHistory();
						}
					StopFlash();
	    }

    public virtual void  SelectPartOld ( Transform TheObj  ){
		print(TheObj);
		// Selecting stays true after this path, so ChangeStyle_y keeps skipping its work until
		// SelectPart ends a stroke.
		if(TheObj != LastSelect && TheObj != LastSelectStyle){
			LastSelectStyle = null;
			Selecting = true;
			switch(SelectMode){
				case 0: SelectMorePart(TheObj); break;
				case 1: SelectLessPart(TheObj); break;
				case 2: SelectPartGroup(TheObj); break;
			}
		}
		LastSelect = TheObj;
	    }

	public virtual IEnumerator CapThumb( int GroupID, bool groupFill ){
		print("++++CapThumb");
			// Clears active targets so that the main camera keeps rendering to the screen.
			RenderTexture.active = null;
			theCam3D.targetTexture = null;
			int ImageWidth = 128;
			int ImageHeight = 128;
	        Texture2D RfinalImage = new Texture2D(ImageWidth,ImageHeight, TextureFormat.ARGB32, false,true);
			if(groupFill){
		        // A disabled copy of the main camera, placed in the same spot, so the main view is
		        // not changed while capturing.
		        Camera tmpCam3D = Instantiate(theCam3D) as Camera; //复制一个临时camera
		   	tmpCam3D.enabled = false;
		   	tmpCam3D.transform.SetParent(theCam3D.transform.parent); //与原camera同层
		   	tmpCam3D.transform.localPosition = theCam3D.transform.localPosition; //设置与原camera相同位置
		   	tmpCam3D.transform.localRotation = theCam3D.transform.localRotation; //设置与原camera相同旋转模式
		    	tmpCam3D.clearFlags = CameraClearFlags.SolidColor;
		    	// Renders only layer 19, where UpDateThumb_y placed this group's parts.
		    	tmpCam3D.cullingMask = 1<<19;
		    	tmpCam3D.targetTexture = null;
		    	RenderTexture.active = null;
		    yield return StartCoroutine(common.WaitFrame(  ));
		        // A 128x128 linear render target that matches the linear Texture2D read into
		        // below.
		        RenderTexture CamRenderTexture = RenderTexture.GetTemporary (ImageWidth, ImageHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);

		   	// Narrow view from a fixed local position to frame the accessory.
		   	tmpCam3D.fieldOfView = 18;
		   	tmpCam3D.transform.localPosition = new Vector3(0,0,1);
		    	tmpCam3D.targetTexture = CamRenderTexture;
		   	tmpCam3D.enabled = true;

		    // One frame lets the enabled copy render into the target before its pixels are read.
		    yield return StartCoroutine(common.WaitFrame(  ));
		   	RenderTexture.active = CamRenderTexture;
            
            // ReadPixels copies from RenderTexture.active, which was set to the capture target on
            // the line above.
            RfinalImage.ReadPixels(new Rect(0,0,ImageWidth,ImageHeight), 0,0);
			RfinalImage.Apply(false);
		    yield return StartCoroutine(common.WaitFrame());
		   	RenderTexture.active = null;
		   	tmpCam3D.targetTexture = null;
		   	tmpCam3D.enabled = false;
		   	RenderTexture.ReleaseTemporary (CamRenderTexture);
		   	common.CacuTime = Time.time;
		   	// Advances the progress counter that AddMaskByUI_y resets to 0 of 200.
		   	common.proceValue += 1;
		    yield return StartCoroutine(common.WaitFrame());
		   	Destroy(tmpCam3D.gameObject);
					}else{
							// An empty group gets a copy of the icon, so destroying the thumbnail
							// later never destroys the EmptyGroupIcon asset.
							RfinalImage = GameObject.Instantiate(EmptyGroupIcon) as Texture2D;
							}
				        // UpDateThumb_y keeps GroupThumb while the number of groups is unchanged, so
				        // this frees the slot's thumbnail from the pass before.
				        Destroy(GroupThumb[GroupID]);
			GroupThumb[GroupID] = RfinalImage;
			print("+++F+CapThumb");
    }
			
    public virtual void  CompleteCurrentGroup (){
}

    public virtual void  NewGroupFromSelection (){
		StartCoroutine(NewGroupFromSelection_y());
					}

    public virtual IEnumerator  NewGroupFromSelection_y (){
		// Does nothing when no parts are selected.
		if(SelectedParts.Length > 0 ){
		Selecting = false;
		yield return StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().MakeNewGroup_y(SelectedParts,CurrentGroupColor));
		ComplexAcc.GetComponent<ComplexAcc>().ChangeToDefaultStyle_y();
		SelectedParts = new Transform[0];

						GroupCount += 1;
					// The group keeps the current tint material, and SetGroupMat then makes a new
					// one so the next group does not share it.
					ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup.GetComponent<Array2DCScript>().Mats = new Material[] {SelectMaterial};
						SetGroupMat();
		// The row is cleared first because DupleGroupToggles_y only builds when no toggles exist.
		ClearGroupToggles();
    	yield return StartCoroutine(DupleGroupToggles_y());
		ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup = null;
		}
    }

    public virtual void  CompleteAndNextGroup (){
			// The int Range excludes its upper bound, so this picks 1 to 4; it needs at least 5
			// color toggles.
			int RandGroup = Random.Range(1,5);
			Debug.Log("CompleteAndNextGroup"+RandGroup);
			ColorToggles[RandGroup].GetComponent<Toggle>().isOn = true;
    }

    public virtual void  CompleteGroup (){
    		// Only acts when parts are selected. It ends the current group and restores the parts'
    		// materials.
    		if(SelectedParts.Length > 0 ){
		ComplexAcc.GetComponent<ComplexAcc>().CurrenGroup = null;
		ComplexAcc.GetComponent<ComplexAcc>().UpdateGroup();
		ClearSelectPart();
				}
    }

    public virtual void  SetInterStyle0 ( bool bol  ){
		if(bol){
			// The next interactive TintMet will use StyleAccs[0]; the following handlers set
			// indexes 1 to 4 in the same way.
			InterActiveStyle = 0;
				CompleteGroup();
				}
	    }

    public virtual void  SetInterStyle1 ( bool bol  ){
		if(bol){
			InterActiveStyle = 1;
				CompleteGroup();
				}
	    }

    public virtual void  SetInterStyle2 ( bool bol  ){
		if(bol){
			InterActiveStyle = 2;
				CompleteGroup();
				}
	    }

    public virtual void  SetInterStyle3 ( bool bol  ){
		if(bol){
			InterActiveStyle = 3;
				CompleteGroup();
				}
	    }

    public virtual void  SetInterStyle4 ( bool bol  ){
		if(bol){
			InterActiveStyle = 4;
				CompleteGroup();
				}
	    }

    public virtual void  IsolateMode ( bool bol  ){
			ComplexAcc.GetComponent<ComplexAcc>().IsolateMode(bol);
	    }

     public virtual void  AddMaskByUI ( bool  bol   ){
		if(bol){
			StartCoroutine(AddMaskByUI_y (  ));;
				}
			}

    public virtual IEnumerator AddMaskByUI_y (  ){
			// Progress runs against 200 steps, and each CapThumb adds one.
			common.proceValue = 0;
			common.proceValueM = 200;
		GetComponent<WaitingLogoScript>().StartWaitingNoBG();
		AddMask(true);
		yield return StartCoroutine(DupleGroupToggles_y());
		// The rebake is started but not waited for, so later steps run while it continues.
		StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().RebakeAllStyle());
		GetComponent<SuitSlotScript>().GetAccListButtons();
        SetPaintMode(true);
            StartCoroutine(GetComponent<WaitingLogoScript>().StopWaiting_y("AddMask"));
	    }

    public virtual void  AddMask ( bool bol  ){
		Debug.Log("AddMask");

		if(bol){
			// The accessory to be masked is taken from slot 1 of the style button. Special
			// accessory slot 1 and the mask parent are updated to point at it.
			ComplexAcc = Stylebutton.GetComponent<Array2DCScript>().Tms[1];
			GetComponent<SuitSlotScript>().AccessoriesSpecial[1] = ComplexAcc;
			GetComponent<SuitSlotScript>().AccessoriesSpecial[1] = ComplexAcc;
			ComplexAcc.SetParent(GetComponent<SaveLoadSuitJSScript>().MaskParent);
		    GetComponent<CameraControllScript>().SetMaskMode(true);
		SelectedParts = new Transform[0];
		// Style button 0 stands for the accessory's own first style, so its check mark can match
		// groups that use it.
		StyleListObjs[0] = ComplexAcc.GetComponent<ComplexAcc>().StyleAccs[0];
					SetGroupMat();
					// Shrinks the face blend shape so the mask fits over it.
					shinkface(true);
					// Gives the accessory a back reference to this controller.
					ComplexAcc.GetComponent<ComplexAcc>().GlobalControll = gameObject.transform;
					UpdatePaintedGroup();
					common.CurrentSelected = ComplexAcc;
					StopFlash();
				}
			}

    public virtual IEnumerator  DownloadAllStyle_y (){
        for (int i = 1; i < StyleListNames.Length; i++)
        {
            string StyleName = StyleListNames[i];
            string StylePath = StyleListPaths[i];
            string AssetSlash = "/";
            string MidPath = "";

            // Looks for <persistentDataPath>/<name>/<name>.json; a style named "A" checks
            // .../A/A.json.
            string iconpath = "file:///" + MidPath + Application.persistentDataPath + AssetSlash+ StyleName + "/" + StyleName;
            string jsonpath = iconpath + ".json";
            WWW www = new WWW(jsonpath); yield return www;

            Debug.Log("DownloadAllStyle_y" + www.error);
            // A style that is found is only logged, and one that is missing has a download
            // requested; nothing is loaded into StyleListObjs here.
            if (string.IsNullOrEmpty(www.error)){


                Debug.Log("DownloadAllStyle_y" + www.text);
            }
            else{

                    SDK.ActivateDownLoadModel(StylePath);
            }
        }
    }

    public virtual IEnumerator  RebakeMask_y (){
			print("RebakeMask_y");
			yield return StartCoroutine(common.WaitFrame());
				// Skipped when no accessory has been adopted yet.
				if(ComplexAcc != null)	yield return StartCoroutine(ComplexAcc.GetComponent<ComplexAcc>().RebakeAllStyle());
	    }

    public virtual void  shinkface ( bool bol  ){
		if(bol){
				// Blend shape 0 at weight 80 shrinks the face; 0 undoes it.
				FaceModel.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0,80);
			}else{
				FaceModel.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0,0);
			}
		// The face mesh used for calculations is rebuilt after the shape changes.
		GetComponent<FlowSetScript>().cacuface.GetComponent<CaculateFaceScript>().UpdateMesh();
	    }

    public virtual void  UndoRedoPaint (){
		// The accessory gets new arrays filled with the values from the snapshot, so later edits
		// do not change the stored history item.
		ComplexAcc.GetComponent<ComplexAcc>().PartInGroup = new int[PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Nums.Length];
		ComplexAcc.GetComponent<ComplexAcc>().Parts = new Transform[PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Tms.Length];

		for (int i = 0; i < PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Nums.Length;i++)
			ComplexAcc.GetComponent<ComplexAcc>().PartInGroup[i] = PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Nums[i];
		for (int i = 0; i < PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Tms.Length;i++)
			ComplexAcc.GetComponent<ComplexAcc>().Parts[i] = PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Tms[i];
		// UpdateGroup must run after Parts and PartInGroup are restored, because the style loop
		// below indexes the rebuilt PartsGroup. A group made after the snapshot has no entry in its
		// Gobjs and keeps its style.
		ComplexAcc.GetComponent<ComplexAcc>().UpdateGroup();
			// Expects PartsGroup to have at least as many groups as the snapshot stored styles
			// for.
			for(int i = 0;i < PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Gobjs.Length;i++){
				Transform test = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup[i];
				Transform test1 = PaintHistory[CurrentHistoryItemID].GetComponent<Array2DCScript>().Gobjs[i].transform;
				test.GetComponent<ComplexAccGroupScript>().GroupStyleObj = test1;
			ComplexAcc.GetComponent<ComplexAcc>().ChangeStyle(test,test1);
			}
		
		ComplexAcc.GetComponent<ComplexAcc>().UpdateStyle();
		UpdatePaintedGroup();
					GetComponent<HairModifyScript>().SortAccMatbutton();
					StartCoroutine(UpDateThumb_y());
	    }

    public virtual void  UndoPaint (){
		// Undo moves toward older snapshots (higher indexes) and stops at the oldest one.
		if(CurrentHistoryItemID < PaintHistory.Length -1){
			CurrentHistoryItemID += 1;
			UndoRedoPaint();
		}
	    }

    public virtual void  RedoPaint (){
		// Redo moves back toward index 0, the newest snapshot.
		if(CurrentHistoryItemID >= 1){
			CurrentHistoryItemID -= 1;
			UndoRedoPaint();
		}
	    }

    public virtual void  AppendPaintHistory (){
		    Transform[] TmsF = ComplexAcc.GetComponent<ComplexAcc>().Parts;
		    int[] NumsF = ComplexAcc.GetComponent<ComplexAcc>().PartInGroup;
		    Transform[] GroupsF = ComplexAcc.GetComponent<ComplexAcc>().PartsGroup;

				Transform TheObj = Instantiate(PaintHistoryItemObj) as Transform;
				TheObj.name = "HistoryItem" + PaintHistory.Length + "_" + CurrentHistoryItemID;
				TheObj.SetParent(PaintHistoryItemObj.parent);
		    // Parts are copied by their count, so PartInGroup must be at least as long as Parts.
		    TheObj.GetComponent<Array2DCScript>().Nums = new int[TmsF.Length];
		    TheObj.GetComponent<Array2DCScript>().Tms = new Transform[TmsF.Length];
		 		for(int i = 0;i < TmsF.Length;i++){
					TheObj.GetComponent<Array2DCScript>().Nums[i] = NumsF[i];
					TheObj.GetComponent<Array2DCScript>().Tms[i] = TmsF[i];
				}
		    TheObj.GetComponent<Array2DCScript>().Gobjs = new GameObject[GroupsF.Length];
		 		for(int i = 0;i < GroupsF.Length;i++){
					// Keeps each group's style object so UndoRedoPaint can apply it again.
					TheObj.GetComponent<Array2DCScript>().Gobjs[i] = (GroupsF[i].GetComponent<ComplexAccGroupScript>().GroupStyleObj).gameObject;
				}
				int NewLength = 20;
				// By default 20 slots are kept. If fewer than 20 snapshots remain from the current
				// one onward, the redo snapshots before it are destroyed and the array shrinks to
				// fit. With 5 items and current 2, items 0 and 1 are destroyed and the new array
				// is [new, old2, old3, old4].
				if(PaintHistory.Length - CurrentHistoryItemID < 20){
					if(CurrentHistoryItemID > 0) for(int i = 0;i < CurrentHistoryItemID;i++){Destroy(PaintHistory[i].gameObject);} //删除后面的状态
					NewLength = PaintHistory.Length - CurrentHistoryItemID + 1;
				}
				Transform[] NewPaintHistory = new Transform[NewLength];
				NewPaintHistory[0] = TheObj;
                // Snapshots from the current one onward shift up by one behind the new snapshot.
                // With 20 items and current 0, old19 drops out of the array.
                for(int i = 1;i < NewPaintHistory.Length;i++)
					NewPaintHistory[i] = PaintHistory[i + CurrentHistoryItemID - 1];
				PaintHistory = NewPaintHistory;
				// The new snapshot becomes the current state.
				CurrentHistoryItemID = 0;
    }

    public virtual void  Main (){
	}
}
