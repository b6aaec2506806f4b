/*
 * Keeps a head model's accessory slots (unique, special, overlay, painting and projector arrays)
 * and builds a horizontal toggle-button list for them. The GetAllAccs variants gather the non-null
 * entries in different orders and subsets. GetAccListButtons_y rebuilds the buttons from that
 * list, refreshes the light icons, the reflection cubemap and localisation, and then uses
 * AccessoriesBeforeLoad to highlight entries that were added. Deletion runs through
 * DelSelection_y, EmptySlotInt_y and DestoryObj_y, which clear sibling helper components first,
 * then destroy objects and their materials, and finally rebuild the face mesh and the list. Most
 * methods need those sibling components on the same GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SuitSlotScript : MonoBehaviour
{
	/// <summary>
	/// Set to String.Empty by default; no method of this class reads or writes it.
	/// </summary>
	public string SuitID = String.Empty;
	/// <summary>
	/// Slots indexed by slot number. CheckUniSlotInt grows this array on demand, and FillSlotInt,
	/// FillSlot and the Empty methods write and clear entries in place.
	/// </summary>
	public Transform[] AccessoriesUnique;
	public Transform[] AccessoriesOverlay;
	/// <summary>
	/// Slot 0 drives the scene reflection cubemap in UpdateSpecalAcc, and DelSelection_y reads slot
	/// 1, so the array must hold at least two entries there.
	/// </summary>
	public Transform[] AccessoriesSpecial;
	public Transform[] Painting;
	public Transform[] Projectors;
	/// <summary>
	/// Always the first element returned by GetAllAccs. AskSelection and DelSelection_y refuse to
	/// delete it.
	/// </summary>
	public Transform FaceMesh;
	/// <summary>
	/// The buttons currently on screen, in the same order as the list they were built from. Every
	/// rebuild destroys the old ones, so this array must not hold null entries.
	/// </summary>
	public RectTransform[] AccButtons;
	/// <summary>
	/// Template that each button is cloned from. Clones are parented to its parent, and its Toggle
	/// is switched on when no other button should be selected.
	/// </summary>
	public RectTransform AccButton;
	public Text AccCountText;
	public RectTransform ListContent;
	public Transform headBoneParent;
	/// <summary>
	/// Accessory list from the previous MoveAccButtonIcon call, compared against the new list to
	/// detect additions.
	/// </summary>
	public Transform[] AccessoriesBeforeLoad;
	/// <summary>
	/// Result of the last GetHasLight call: true when any listed accessory reports a light.
	/// </summary>
	public bool HasLight = true;
	public RectTransform[] HasLightIcon;
	public RectTransform[] NoLightIcon;
	public Cubemap DefaultCubeMap;
	public Transform hairPaintControl;
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Builds FaceMesh followed by the special, unique, overlay and painting entries. Null slots
	/// are skipped, and so are objects whose ObjectSlotScript.InsideOtherObject is true. Every
	/// non-null entry must carry an ObjectSlotScript; otherwise reading InsideOtherObject throws.
	/// Each entry is added through common.AppendTmArrayUnique, which returns a new array that
	/// replaces TmArray.
	/// </summary>
	public virtual Transform[] GetAllAccs()
	{
		Transform[] TmArray = new Transform[]{FaceMesh};
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesSpecial); iIndex++)
		{
			if (AccessoriesSpecial[iIndex]!=null)
			{
				ObjectSlotScript InfoScript = AccessoriesSpecial[iIndex].GetComponent<ObjectSlotScript>();
				if (InfoScript.InsideOtherObject==false)
				{
					TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesSpecial[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
        {
            if (AccessoriesUnique[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesUnique[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesUnique[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
        {
            if (AccessoriesOverlay[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesOverlay[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
        {
            if (Painting[iIndex] != null)
            {
                ObjectSlotScript InfoScript = Painting[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
                }
            }
        }
        return TmArray;
    }
    /// <summary>
    /// Same filtering as GetAllAccs but without FaceMesh, and the unique slots come before the
    /// special slots.
    /// </summary>
    public virtual Transform[] GetAllAccsUSaveOnly()
    {
        Transform[] TmArray = new Transform[0];
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
        {
            if (AccessoriesUnique[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesUnique[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesUnique[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesSpecial); iIndex++)
        {
            if (AccessoriesSpecial[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesSpecial[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesSpecial[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
        {
            if (AccessoriesOverlay[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesOverlay[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
        {
            if (Painting[iIndex] != null)
            {
                ObjectSlotScript InfoScript = Painting[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
                }
            }
        }
        return TmArray;
    }
    /// <summary>
    /// Same filtering as GetAllAccs but without FaceMesh, keeping the special-first order. The
    /// button list and EmptyAll_y use this order, so a button's AccID is its index in this result.
    /// </summary>
    public virtual Transform[] GetAllAccsUSOnly()
    {
        Transform[] TmArray = new Transform[0];
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesSpecial); iIndex++)
        {
            if (AccessoriesSpecial[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesSpecial[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesSpecial[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
        {
            if (AccessoriesUnique[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesUnique[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesUnique[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
        {
            if (AccessoriesOverlay[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesOverlay[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
        {
            if (Painting[iIndex] != null)
            {
                ObjectSlotScript InfoScript = Painting[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
                }
            }
        }
        return TmArray;
    }
    /// <summary>
    /// Leaves out FaceMesh and the special slots. LocalizeAllAccs uses this subset.
    /// </summary>
    public virtual Transform[] GetAllAccsOnly()
    {
        Transform[] TmArray = new Transform[0];
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
        {
            if (AccessoriesUnique[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesUnique[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesUnique[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
        {
            if (AccessoriesOverlay[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesOverlay[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
                }
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
        {
            if (Painting[iIndex] != null)
            {
                ObjectSlotScript InfoScript = Painting[iIndex].GetComponent<ObjectSlotScript>();
                if (InfoScript.InsideOtherObject == false)
                {
                    TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
                }
            }
        }
        return TmArray;
    }
    /// <summary>
    /// Unlike the other collectors, this one adds nested objects too: there is no InsideOtherObject
    /// test. Special slots and FaceMesh are left out.
    /// </summary>
    public virtual Transform[] GetAllAccsInside()
    {
        Transform[] TmArray = new Transform[0];
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
        {
            if (AccessoriesUnique[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesUnique[iIndex].GetComponent<ObjectSlotScript>();
                TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesUnique[iIndex]);
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
        {
            if (AccessoriesOverlay[iIndex] != null)
            {
                ObjectSlotScript InfoScript = AccessoriesOverlay[iIndex].GetComponent<ObjectSlotScript>();
                TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
            }
        }
        for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
        {
            if (Painting[iIndex] != null)
            {
                ObjectSlotScript InfoScript = Painting[iIndex].GetComponent<ObjectSlotScript>();
                TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
            }
        }
        return TmArray;
    }
    public virtual void GetAccListButtons()
	{
		// Wrapper so UI events, which cannot start coroutines directly, can trigger the rebuild.
		StartCoroutine(GetAccListButtons_y());
	}

	public virtual IEnumerator GetAccListButtons_y()
	{
		// Old buttons are destroyed before the new array is allocated; a null or already destroyed
		// entry in AccButtons makes the gameObject access throw.
		Transform[] AllAccs = GetAllAccsUSOnly();
		print(RuntimeServices.op_Addition("++++GetAccListButtons+AllAccs.length:", Extensions.get_length(AllAccs)));
		for (int iIndex = 0; iIndex < Extensions.get_length(AccButtons); iIndex++)
		{
			Destroy(AccButtons[iIndex].gameObject);
		}
		AccCountText.text = RuntimeServices.op_Addition(String.Empty, Extensions.get_length(AllAccs));
		AccButtons = new RectTransform[Extensions.get_length(AllAccs)];
		float AllWidth = 440f;
		float ButtonWidth = 60f;
		float LastW = 0f;
		int GapW = 0;
		// Chooses the spacing. If n buttons at 1.5 widths each, plus half a width, overflow the
		// 440-unit view, the content is widened to n*90+50 and buttons sit 90 apart. Otherwise the
		// buttons are spread evenly across 440. Example with n=4: 60*6.5=390 ≤ 440, so
		// GapW=(int)((440-240)/5+60)=100 and the buttons land at offsets 50, 150, 250, 350. With
		// n=5: 480 > 440, so LastW=500 and the offsets are 45, 135, 225 and so on.
		if (ButtonWidth*(((float)Extensions.get_length(AllAccs))*1.5f+0.5f) > AllWidth)
		{
			LastW = (float)Extensions.get_length(AllAccs)*ButtonWidth*1.5f+50;
			GapW = 90;
        }
        else
        {
            LastW = AllWidth;
            // With n=0 the divisor is 1 and GapW becomes 500, but no button is created.
            GapW = (int)((AllWidth-(float)Extensions.get_length(AllAccs)*ButtonWidth)/((float)Extensions.get_length(AllAccs)+1)+ButtonWidth);
        }
        
		for (int iIndex = 0; iIndex < Extensions.get_length(AllAccs); iIndex++)
		{
			RectTransform TmpRect = null;
			// Each clone copies the template's world pose, parent and scale, and is then shifted
			// along x by GapW times (index + 0.5), which centres it in its gap.
			TmpRect = Instantiate(AccButton, AccButton.position, AccButton.rotation);
			TmpRect.gameObject.SetActive(true);
			TmpRect.SetParent(AccButton.parent);
			TmpRect.localScale = AccButton.localScale;
			TmpRect.anchoredPosition = AccButton.anchoredPosition+new Vector2((float)(GapW*(iIndex+0.5f)), 0);
			print(TmpRect.anchoredPosition);
			print(TmpRect.localPosition);
			AccButtons[iIndex] = TmpRect;
			// AccID and AccObject tie the button back to its entry in AllAccs.
			TmpRect.GetComponent<SelObjButtonScript>().AccID = iIndex;
			TmpRect.GetComponent<SelObjButtonScript>().AccObject = AllAccs[iIndex];
			// Any exception from setting the language is swallowed, including a missing
			// LocalizeControlScript on this object. The name is then read as it stands.
			try
			{
				AllAccs[iIndex].GetComponent<ObjectSlotScript>().SetLang(this.GetComponent<LocalizeControlScript>().langID);
			}
			catch (Exception e)
			{
			}
			TmpRect.GetComponent<SelObjButtonScript>().AccNameText.GetComponent<Text>().text = AllAccs[iIndex].GetComponent<ObjectSlotScript>().ObjectName;
			print(AllAccs[iIndex].GetComponent<ObjectSlotScript>().ObjectThumb);
			bool TmpBool = false;
			// Reading .packed is only a probe. If the thumbnail cannot be accessed the read
			// throws, TmpBool stays false, and the button keeps the template's image.
			try
			{
				bool TmpPacked = AllAccs[iIndex].GetComponent<ObjectSlotScript>().ObjectThumb.packed;
				TmpBool = true;
			}
			catch (Exception e)
			{
				
			}
			print(TmpBool);
			if (TmpBool)
				TmpRect.GetComponent<SelObjButtonScript>().AccThumbImage.sprite = AllAccs[iIndex].GetComponent<ObjectSlotScript>().ObjectThumb;
			// Every new button starts unselected; MoveAccButtonIcon picks which one to switch on
			// later.
			TmpRect.GetComponent<Toggle>().isOn = false;
		}
		// Sets the scroll content's right edge to LastW, so the scrollable width matches the
		// layout chosen above.
		ListContent.offsetMin = new Vector2(0, 0);
		ListContent.offsetMax = new Vector2(LastW, 0);
		print(RuntimeServices.op_Addition("++++++++++++w", ListContent.rect.width));
		// The light icons, cubemap and localisation are refreshed before the first wait, so they
		// already reflect the new slots when sorting runs.
		GetHasLight();
		UpdateSpecalAcc();
		LocalizeAllAccs();
		// Sorting by HairModifyScript and the icon pass each run only after a common.WaitFrame
		// coroutine has finished. This gives the freshly instantiated buttons time to settle
		// before they are touched.
		yield return StartCoroutine(common.WaitFrame());
		this.GetComponent<HairModifyScript>().SortAccMatbutton();
		print("+++F+GetAccListButtons+");
		yield return StartCoroutine(common.WaitFrame());
		MoveAccButtonIcon(AllAccs);
	}

	/// <summary>
	/// Earlier layout with a fixed 110-unit step and content width n*110+50. It looks up child
	/// objects by name for the label and the light icons. Every accessory, FaceMesh included, must
	/// carry a ClickAndSelectScript here. It does not update the cubemap or run MoveAccButtonIcon.
	/// </summary>
	public virtual void GetAccListButtonsOld()
	{
		Transform[] AllAccs = GetAllAccs();
		print(RuntimeServices.op_Addition("++++GetAccListButtons+AllAccs.length:", Extensions.get_length(AllAccs)));
		for (int iIndex = 0; iIndex < Extensions.get_length(AccButtons); iIndex++)
		{
			Destroy(AccButtons[iIndex].gameObject);
		}
		AccCountText.text = RuntimeServices.op_Addition(String.Empty, Extensions.get_length(AllAccs));
		AccButtons = new RectTransform[Extensions.get_length(AllAccs)];
		for (int iIndex = 0; iIndex < Extensions.get_length(AllAccs); iIndex++)
		{
			RectTransform TmpRect = null;
			TmpRect = Instantiate(AccButton, AccButton.position, AccButton.rotation);
			TmpRect.gameObject.SetActive(true);
			TmpRect.SetParent(AccButton.parent);
			TmpRect.localScale = AccButton.localScale;
			TmpRect.anchoredPosition = AccButton.anchoredPosition+new Vector2(110f*iIndex, 0);
			print(TmpRect.anchoredPosition);
			print(TmpRect.localPosition);
			AccButtons[iIndex] = TmpRect;
			TmpRect.GetComponent<SelObjButtonScript>().AccID = iIndex;
			TmpRect.GetComponent<SelObjButtonScript>().AccObject = AllAccs[iIndex];
			try
			{
				AllAccs[iIndex].GetComponent<ObjectSlotScript>().SetLang(this.GetComponent<LocalizeControlScript>().langID);
			}
			catch (Exception e)
			{
			}
			TmpRect.Find("TextName").GetComponent<Text>().text = AllAccs[iIndex].GetComponent<ObjectSlotScript>().ObjectName;
			TmpRect.Find("Image_IconHasLight").gameObject.SetActive(AllAccs[iIndex].GetComponent<ClickAndSelectScript>().HasLight);
			TmpRect.Find("Image_IconNoLight").gameObject.SetActive(!AllAccs[iIndex].GetComponent<ClickAndSelectScript>().HasLight);
		}
		ListContent.offsetMin = new Vector2(0, 0);
		ListContent.offsetMax = new Vector2(Extensions.get_length(AllAccs)*110f+50, 0);
		print(RuntimeServices.op_Addition("++++++++++++w", ListContent.rect.width));
		GetHasLight();
		LocalizeAllAccs();
		print("+++F+GetAccListButtons+");
	}

	/// <summary>
	/// Runs the show-panel effect on buttons whose object was not in AccessoriesBeforeLoad, and
	/// switches on the first such button; if there is none, the template's Toggle is switched on.
	/// The new list is then stored for the next comparison. Example: before = {A, B}, after = {A,
	/// B, C} gives isNew true for A and B, so only C's button is shown and selected.
	/// </summary>
	public virtual void MoveAccButtonIcon(Transform[] AccessoriesAfterLoad)
        {
		print(RuntimeServices.op_Addition("+++MoveAccButtonIcon+", Extensions.get_length(AccessoriesBeforeLoad)));
		// Index of the first button whose object was missing from the previous list, or -1 if
		// there is no such button.
		int Shith = -1;
		for (int iButton = 0; iButton < Extensions.get_length(AccButtons); iButton++)
		{
			bool isNew = false;
			Transform Tmp = AccButtons[iButton].GetComponent<SelObjButtonScript>().AccObject;
			for (int iBefore = 0; iBefore < Extensions.get_length(AccessoriesBeforeLoad); iBefore++)
			{
				if (Tmp == AccessoriesBeforeLoad[iBefore])
					isNew = true;
			}
			if (!isNew)
			{
				if (Shith < 0)
					Shith = iButton;
				Image image = AccButtons[iButton].GetComponent<SelObjButtonScript>().AccThumbImage;
				AccButtons[iButton].GetComponent<PanelPushScript>().JustShowPanel(image.GetComponent<RectTransform>());
			}
		}
		if (Shith >= 0)
			AccButtons[Shith].GetComponent<Toggle>().isOn = true;
		else
			AccButton.GetComponent<Toggle>().isOn = true;
		AccessoriesBeforeLoad = AccessoriesAfterLoad;
	}

	/// <summary>
	/// A special accessory in slot 0 supplies the scene's custom reflection through its
	/// SpecalAccScript. When the array is empty or slot 0 is null, DefaultCubeMap is used instead.
	/// A slot 0 object without SpecalAccScript throws.
	/// </summary>
	public virtual void UpdateSpecalAcc()
	{
		if (Extensions.get_length(AccessoriesSpecial)>0 && AccessoriesSpecial[0] != null)
		{
			RenderSettings.customReflection = AccessoriesSpecial[0].GetComponent<SpecalAccScript>().CustomCubeMap;
        }
        else
		{
			RenderSettings.customReflection = DefaultCubeMap;
		}
	}

	/// <summary>
	/// With bol true, only the accessory whose button is on stays visible. With bol false,
	/// everything is shown. A face-paint mesh whose shared material is the same as a listed
	/// accessory's follows that accessory's visibility. Each FacePaintMesh entry must have a
	/// Renderer.
	/// </summary>
	public virtual void ShowCurrentAccOnly(bool bol)
	{
		Transform[] AllFace = this.GetComponent<FacePaintingScript>().FacePaintMesh;
		for (int iIndex = 0; iIndex < Extensions.get_length(AccButtons); iIndex++)
		{
			Transform TmpAccObj = AccButtons[iIndex].GetComponent<SelObjButtonScript>().AccObject;
			if (AccButtons[iIndex].GetComponent<Toggle>().isOn)
			{
				TmpAccObj.gameObject.SetActive(true);
            }
            else
			{
				TmpAccObj.gameObject.SetActive(!bol);
			}
			if (TmpAccObj.GetComponent<Renderer>()!=null)
			{
				for (int iFace = 0; iFace < Extensions.get_length(AllFace); iFace++)
				{
					if (AllFace[iFace].GetComponent<Renderer>().sharedMaterial == TmpAccObj.GetComponent<Renderer>().sharedMaterial)
					{
						if (AccButtons[iIndex].GetComponent<Toggle>().isOn)
						{
							AllFace[iFace].gameObject.SetActive(true);
                        }
                        else
						{
							AllFace[iFace].gameObject.SetActive(!bol);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggles the hair materials between the two named shaders: bol true selects the unlit
	/// variant, false restores the lit one. A material is swapped only when its shader is the
	/// expected source, so other shaders are left alone and repeated calls change nothing. ViewMat
	/// and RenderMat are handled the same way.
	/// </summary>
	public virtual void ShowFastMat(bool bol)
	{
		for (int iIndex = 0; iIndex < Extensions.get_length(AccButtons); iIndex++)
		{
			Transform TmpAccObj = AccButtons[iIndex].GetComponent<SelObjButtonScript>().AccObject;
			if (TmpAccObj.GetComponent<ObjectSlotScript>()!=null)
			{
				ObjectSlotScript ObjScript = TmpAccObj.GetComponent<ObjectSlotScript>();
				FitHair2HeadScript TmpFit = TmpAccObj.GetComponent<FitHair2HeadScript>();
				if (TmpFit!=null)
				{
					if (TmpFit.ViewMat!=null)
					{
						if (bol)
						{
							if (TmpFit.ViewMat.shader.name == "Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1")
							{
								TmpFit.ViewMat.shader = Shader.Find("Mantis Shader/NewUnlitVertOffsetPaintColorCutFade");
							}
						}
						else
						{
							if (TmpFit.ViewMat.shader.name == "Mantis Shader/NewUnlitVertOffsetPaintColorCutFade")
							{
								TmpFit.ViewMat.shader = Shader.Find("Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1");
							}
						}
					}
					if (TmpFit.RenderMat !=null)
					{
						if (bol)
						{
							if (TmpFit.RenderMat.shader.name == "Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1")
							{
								TmpFit.RenderMat.shader = Shader.Find("Mantis Shader/NewUnlitVertOffsetPaintColorCutFade");
							}
						}
						else
						{
							if (TmpFit.RenderMat.shader.name == "Mantis Shader/NewUnlitVertOffsetPaintColorCutFade")
							{
								TmpFit.RenderMat.shader = Shader.Find("Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// ORs the HasLight flag over GetAllAccs, FaceMesh included. TmpBool starts true, so an entry
	/// without a ClickAndSelectScript, whose lookup throws inside the try, counts as lit. Every
	/// HasLightIcon and NoLightIcon is then set to match.
	/// </summary>
	public virtual void GetHasLight()
	{
		HasLight = false;
		Transform[] AllAccs = GetAllAccs();
		print(RuntimeServices.op_Addition("++++GetHasLight+AllAccs.length:", Extensions.get_length(AllAccs)));
		for (int iIndex = 0; iIndex < Extensions.get_length(AllAccs); iIndex++)
		{
			bool TmpBool = true;
			try
			{
				TmpBool = AllAccs[iIndex].GetComponent<ClickAndSelectScript>().HasLight;
			}
			catch (Exception e)
			{
			}
			HasLight = HasLight || TmpBool;
		}
		for (int iIndex = 0; iIndex < Extensions.get_length(HasLightIcon); iIndex++)
		{
			HasLightIcon[iIndex].gameObject.SetActive(HasLight);
		}
		for (int iIndex = 0; iIndex < Extensions.get_length(NoLightIcon); iIndex++)
		{
			NoLightIcon[iIndex].gameObject.SetActive(!HasLight);
		}
	}
	
	/// <summary>
	/// Rebuilds the overlay array without its null holes and appends UseItem through
	/// AppendTmArrayUnique. The field is replaced by the new array, not edited in place.
	/// </summary>
	public virtual void AppendOverlay(Transform UseItem)
	{
		Transform[] TmArray = new Transform[0];
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesOverlay); iIndex++)
		{
			if (AccessoriesOverlay[iIndex] != null)
			{
				TmArray = common.AppendTmArrayUnique(TmArray, AccessoriesOverlay[iIndex]);
			}
		}
		TmArray = common.AppendTmArrayUnique(TmArray, UseItem);
		AccessoriesOverlay = TmArray;
	}

	/// <summary>
	/// Same compact-and-append pattern as AppendOverlay, applied to Projectors.
	/// </summary>
	public virtual void AppendProject(Transform UseItem)
	{
		Transform[] TmArray = new Transform[0];
		for (int iIndex = 0; iIndex < Extensions.get_length(Projectors); iIndex++)
		{
			if (Projectors[iIndex] != null)
			{
				TmArray = common.AppendTmArrayUnique(TmArray, Projectors[iIndex]);
			}
		}
		TmArray = common.AppendTmArrayUnique(TmArray, UseItem);
		Projectors = TmArray;
	}

	/// <summary>
	/// Same compact-and-append pattern, applied to Painting. Indices of existing paintings shift
	/// down when earlier entries were null.
	/// </summary>
	public virtual void AppendPainting(Transform UseItem)
	{
		print(RuntimeServices.op_Addition("++++AppendPainting", Extensions.get_length(Painting)));
		Transform[] TmArray = new Transform[0];
		for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
		{
			if (Painting[iIndex] != null)
			{
				TmArray = common.AppendTmArrayUnique(TmArray, Painting[iIndex]);
			}
		}
		TmArray = common.AppendTmArrayUnique(TmArray, UseItem);
		Painting = TmArray;
		print(RuntimeServices.op_Addition("Painting.length", Extensions.get_length(Painting)));
	}

	/// <summary>
	/// Puts UseItem into every listed unique and special index; the same object can fill several
	/// slots. The indices must already be in range. CheckUniSlotInt and CheckSpecSlotInt grow the
	/// arrays to fit the indices passed to them.
	/// </summary>
	public virtual void FillSlotInt(Transform UseItem, int[] UniID, int[] SpeID)
	{
		for (int iIndex = 0; iIndex < Extensions.get_length(UniID); iIndex++)
		{
			AccessoriesUnique[UniID[iIndex]] = UseItem;
		}
		for (int iIndex = 0; iIndex < Extensions.get_length(SpeID); iIndex++)
		{
			AccessoriesSpecial[SpeID[iIndex]] = UseItem;
		}
	}

	/// <summary>
	/// Boolean mask variant that writes only unique slots. Mask entries beyond the unique array's
	/// length are ignored.
	/// </summary>
	public virtual void FillSlot(Transform UseItem, bool[] UseID)
	{
		int UseCount = Mathf.Min(Extensions.get_length(AccessoriesUnique), Extensions.get_length(UseID));
		for (int iIndex = 0; iIndex < UseCount; iIndex++)
		{
			if (UseID[iIndex])
			{
				AccessoriesUnique[iIndex] = UseItem;
			}
		}
	}

	/// <summary>
	/// With one button, the first one is selected. With two or more, the button at index 1 is
	/// selected. With none, nothing happens.
	/// </summary>
	public virtual void SelectFirst()
	{
		RectTransform TmpRect;
		if (Extensions.get_length(AccButtons) == 1)
		{
			TmpRect = AccButtons[0];
			TmpRect.GetComponent<SelObjButtonScript>().SelectThisAcc();
		}
		else if (Extensions.get_length(AccButtons) > 1)
		{
			TmpRect = AccButtons[1];
			TmpRect.GetComponent<SelObjButtonScript>().SelectThisAcc();
		}
	}

	public virtual void TrySelectFirst()
	{
		if (common.CurrentSelected == null)
			SelectFirst();
	}

	/// <summary>
	/// Shrinks the object and waits first; the target is checked again after the wait because it
	/// may have been destroyed meanwhile. Unity's overloaded null test reports destroyed objects as
	/// null.
	/// </summary>
	public virtual IEnumerator DestoryObj_y(GameObject TargetObj)
	{
		if (TargetObj != null)
		{
			TargetObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			yield return StartCoroutine(common.WaitFrame());
		}
		if (TargetObj != null)
		{
			Debug.Log(RuntimeServices.op_Addition("DestoryObj:", TargetObj.name));
			ClickAndSelectScript TmpClick = TargetObj.GetComponent<ClickAndSelectScript>();
			if (TmpClick != null)
			{
				Material[] TmMat = TmpClick.Mats;
				if (Extensions.get_length(TmMat) != 0)
				{
					for (int iIndex = 0; iIndex < Extensions.get_length(TmMat); iIndex++)
					{
						if (TmMat[iIndex] != null)
						{
							Debug.Log(RuntimeServices.op_Addition("DestoryObjMats:", TmMat[iIndex].name));
							// MMatTex and UMatTex are the same FacePaintMat array. Any face-paint
							// entry identical to this accessory material is destroyed, and then
							// the material itself.
							Material[] MMatTex = this.GetComponent<FacePaintingScript>().FacePaintMat;
							Material[] UMatTex = this.GetComponent<FacePaintingScript>().FacePaintMat;
							for (int iStep = 0; iStep < Extensions.get_length(MMatTex); iStep++)
							{
								if (MMatTex[iStep] == TmMat[iIndex] && UMatTex[iStep] != null)
								{
									Destroy(UMatTex[iStep]);
								}
							}
							Destroy(TmMat[iIndex]);
						}
					}
				}
				ProceduralMaterial[] TmpProMat = TmpClick.ProMats;
				if (Extensions.get_length(TmpProMat) != 0)
				{
					for (int iIndex = 0; iIndex < Extensions.get_length(TmpProMat); iIndex++)
					{
						if (TmpProMat[iIndex] != null)
						{
							Debug.Log(RuntimeServices.op_Addition("DestoryObjPromat:", TmpProMat[iIndex].name));
							// Procedural materials are cleared and then destroyed with
							// allowDestroyingAssets. This is skipped in the Windows editor, where
							// that flag can delete the project asset itself.
							TmpProMat[iIndex].ClearCache();
							if (Application.platform != RuntimePlatform.WindowsEditor)
							{
								DestroyImmediate(TmpProMat[iIndex], true);
							}
						}
					}
				}
			}
			if (TargetObj.GetComponent<ComplexAcc>() != null)
			{
				TargetObj.GetComponent<ComplexAcc>().ClearMat();
			}
			// Destroy only takes effect at the end of the frame, so the object is deactivated
			// first to hide it straight away.
			TargetObj.gameObject.SetActive(false);
			Destroy(TargetObj);
		}
	}

	/// <summary>
	/// Either index array may be null. Each occupied slot is destroyed one after another and then
	/// cleared. Indices must lie within their arrays. Unused assets are unloaded and a garbage
	/// collection is forced at the end.
	/// </summary>
	public virtual IEnumerator EmptySlotInt_y(int[] UniID, int[] SpecID)
	{
		print("+++++EmptySlot");
		if (UniID != null)
		{
			for (int iIndex = 0; iIndex < Extensions.get_length(UniID); iIndex++)
			{
				if (AccessoriesUnique[UniID[iIndex]] != null)
				{
					yield return StartCoroutine(DestoryObj_y(AccessoriesUnique[UniID[iIndex]].gameObject));
					AccessoriesUnique[UniID[iIndex]] = null;
				}
			}
		}
		if (SpecID != null)
		{
			for (int iIndex = 0; iIndex < Extensions.get_length(SpecID); iIndex++)
			{
				if (AccessoriesSpecial[SpecID[iIndex]] != null)
				{
					yield return StartCoroutine(DestoryObj_y(AccessoriesSpecial[SpecID[iIndex]].gameObject));
					AccessoriesSpecial[SpecID[iIndex]] = null;
				}
			}
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Tears down every listed accessory. Squash balls, squash data, the brush and the procedural
	/// materials are cleared first, each with a wait in between, and HairModifyScript.BeforeDelete
	/// runs before any object is destroyed. The slot arrays are not nulled. Destroyed objects
	/// compare equal to null, so later collectors skip them. The face mesh is rebuilt afterwards,
	/// followed by spaced waits around asset unloading and collection.
	/// </summary>
	public virtual IEnumerator EmptyAll_y()
	{
		Transform[] AllAccs = GetAllAccsUSOnly();
		this.GetComponent<SquashMeshScript>().ClearSquashBall();
		yield return StartCoroutine(common.WaitFrame());
		this.GetComponent<SquashMeshScript>().Clear();
		yield return StartCoroutine(common.WaitFrame());
		this.GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().ClearBrush();
		yield return StartCoroutine(common.WaitFrame());
		this.GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().Clear();
		yield return StartCoroutine(GetComponent<ProMatScript>().ClearAll2_y());
		this.GetComponent<HairModifyScript>().BeforeDelete();
		for (int iIndex = 0; iIndex < Extensions.get_length(AllAccs); iIndex++)
		{
			yield return StartCoroutine(DestoryObj_y(AllAccs[iIndex].gameObject));
		}
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(this.GetComponent<FacePaintingScript>().AutoRebuildAllMesh());
		yield return StartCoroutine(common.WaitFrame());
		yield return new WaitForSeconds(0.2f);
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.2f);
		System.GC.Collect();
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Synchronous mask version of EmptySlotInt_y. Every flagged slot must be non-null, or the
	/// gameObject access throws. Materials are not released here.
	/// </summary>
	public virtual void EmptySlot(bool[] UseID)
	{
		print("+++++EmptySlot");
		int UseCount = Mathf.Min(Extensions.get_length(AccessoriesUnique), Extensions.get_length(UseID));
		for (int iIndex = 0; iIndex < UseCount; iIndex++)
		{
			if (UseID[iIndex])
			{
				Destroy(AccessoriesUnique[iIndex].gameObject);
				AccessoriesUnique[iIndex] = null;
			}
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Destroys the painting at Fid and copies the others into an array one shorter. Fid must be in
	/// range. Example: [P0, P1, P2] with Fid 1 gives [P0, P2].
	/// </summary>
	public virtual void DelPaint(int Fid)
	{
		Destroy(Painting[Fid].gameObject);
		Transform[] TmAr = new Transform[Extensions.get_length(Painting)-1];
		for (int iIndex = 0; iIndex < Fid; iIndex++)
		{
			TmAr[iIndex] = Painting[iIndex];
		}
		for (int iIndex = Fid; iIndex < Extensions.get_length(Painting)-1; iIndex++)
		{
			TmAr[iIndex] = Painting[iIndex+1];
		}
		Painting = TmAr;
	}

	/// <summary>
	/// Grows AccessoriesUnique to fit the largest requested index, keeping existing entries.
	/// Returns the requested indices that are already occupied, or null (not an empty array) when
	/// none are. Example: length 3 holding [A, null, B] with UseID {2, 5} grows to 6 and returns
	/// {2}.
	/// </summary>
	public virtual int[] CheckUniSlotInt(int[] UseID)
	{
		int[] TmpSlot = null;
		for (int iIndex = 0; iIndex < Extensions.get_length(UseID); iIndex++)
		{
			if (Extensions.get_length(AccessoriesUnique) <= UseID[iIndex])
			{
				Transform[] newarr = new Transform[UseID[iIndex]+1];
				for (int jIndex = 0; jIndex < Extensions.get_length(AccessoriesUnique); jIndex++)
				{
					newarr[jIndex] = AccessoriesUnique[jIndex];
				}
				AccessoriesUnique = newarr;
			}
			if (AccessoriesUnique[UseID[iIndex]] != null)
			{
				if (RuntimeServices.op_Equality(TmpSlot, null))
				{
					TmpSlot = new int[]{UseID[iIndex]};
                }
                else
				{
					TmpSlot = common.AppendIntArrayUnique(TmpSlot, UseID[iIndex]);
				}
			}
		}
		return TmpSlot;
	}

	/// <summary>
	/// Same growth and occupancy check as CheckUniSlotInt, applied to AccessoriesSpecial.
	/// </summary>
	public virtual int[] CheckSpecSlotInt(int[] UseID)
	{
		int[] TmpSlot = null;
		for (int iIndex = 0; iIndex < Extensions.get_length(UseID); iIndex++)
		{
			if (Extensions.get_length(AccessoriesSpecial) <= UseID[iIndex])
			{
				Transform[] newarr = new Transform[UseID[iIndex]+1];
				for (int jIndex = 0; jIndex < Extensions.get_length(AccessoriesSpecial); jIndex++)
				{
					newarr[jIndex] = AccessoriesSpecial[jIndex];
				}
				AccessoriesSpecial = newarr;
			}
			if (Extensions.get_length(AccessoriesSpecial) <= UseID[iIndex] || AccessoriesSpecial[UseID[iIndex]] != null)
			{
				if (RuntimeServices.op_Equality(TmpSlot, null))
				{
					TmpSlot = new int[]{UseID[iIndex]};
                }
                else
				{
					TmpSlot = common.AppendIntArrayUnique(TmpSlot, UseID[iIndex]);
				}
			}
		}
		return TmpSlot;
	}

	/// <summary>
	/// Mask version that does not grow the array: flags beyond the unique array are ignored.
	/// Occupied flagged indices are collected in ascending order, or null is returned.
	/// </summary>
	public virtual int[] CheckSlot(bool[] UseID)
	{
    	int[] TmpSlot = null;
		int UseCount = Mathf.Min(Extensions.get_length(AccessoriesUnique), Extensions.get_length(UseID));
		for (int iIndex = 0; iIndex < UseCount; iIndex++)
		{
			if (UseID[iIndex] && AccessoriesUnique[iIndex] != null)
			{
				if (RuntimeServices.op_Equality(TmpSlot, null))
				{
					TmpSlot = new int[]{iIndex};
                }
                else
                {
					TmpSlot = common.AppendIntArray(TmpSlot, iIndex);
                }
            }
		}
		return TmpSlot;
	}

	/// <summary>
	/// Same as CheckSlot, applied to the special slots.
	/// </summary>
	public virtual int[] CheckSpecalSlot(bool[] UseID)
	{
		int[] TmpSlot = null;
		int UseCount = Mathf.Min(Extensions.get_length(AccessoriesSpecial), Extensions.get_length(UseID));
		for (int iIndex = 0; iIndex < UseCount; iIndex++)
		{
			if (UseID[iIndex] && AccessoriesSpecial[iIndex] != null)
			{
				if (RuntimeServices.op_Equality(TmpSlot, null))
				{
					TmpSlot = new int[]{iIndex};
                }
                else
				{
					TmpSlot = common.AppendIntArray(TmpSlot, iIndex);
				}
			}
		}
		return TmpSlot;
	}

	/// <summary>
	/// Only asks for confirmation when the selection is something other than FaceMesh.
	/// </summary>
	public virtual void AskSelection()
	{
		if (common.CurrentSelected != FaceMesh)
		{
            this.GetComponent<AskUIScript>().AskAction(6);
		}
	}

	public virtual IEnumerator DelSelection_y()
	{
		print(RuntimeServices.op_Addition("+++++Delete:", common.CurrentSelected));
		if (common.CurrentSelected != FaceMesh)
		{
			// The selected object is shrunk at once, and the helpers are cleared in the same order
			// as in EmptyAll_y before the slots change.
			Transform TmpAcc = common.CurrentSelected;
			TmpAcc.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			ObjectSlotScript TmpInfo = TmpAcc.GetComponent<ObjectSlotScript>();
			this.GetComponent<ProMatScript>().ClearAll1();
			this.GetComponent<HairModifyScript>().BeforeDelete();
			this.GetComponent<SquashMeshScript>().ClearSquashBall();
			yield return StartCoroutine(common.WaitFrame());
			this.GetComponent<SquashMeshScript>().Clear();
			yield return StartCoroutine(common.WaitFrame());
			GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().ClearBrush();
			yield return StartCoroutine(common.WaitFrame());
			GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().Clear();
			// Resets the hair-modify mode and selects the template button before the deleted
			// object's button disappears.
			this.GetComponent<HairModifyScript>().hairModifyToggle[0].isOn = true;
			AccButton.GetComponent<Toggle>().isOn = true;
			yield return new WaitForEndOfFrame();
			hairPaintControl.GetComponent<hairColorPaintScript>().ShowNoBrush(true);
			if (TmpInfo!=null)
			{
				// An ObjectSlot of -1 marks a painting, which is removed from Painting. Any other
				// value means every unique and special slot holding this object is found and
				// emptied.
				if (TmpInfo.ObjectSlot==-1)
				{
					int TmId = -1;
					for (int iIndex = 0; iIndex < Extensions.get_length(Painting); iIndex++)
					{
						if (Painting[iIndex] == TmpAcc)
							TmId = iIndex;
					}
					DelPaint(TmId);
				}
				else
				{
					int[] UniID = new int[0];
					for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
					{
						if (AccessoriesUnique[iIndex] == TmpAcc)
							UniID = common.AppendIntArrayUnique(UniID, iIndex);
					}
					int[] SpeID = new int[0];
					for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesSpecial); iIndex++)
					{
						if (AccessoriesSpecial[iIndex] == TmpAcc)
							SpeID = common.AppendIntArrayUnique(SpeID, iIndex);
					}
					yield return StartCoroutine(EmptySlotInt_y(UniID, SpeID));
				}
			}
			// When the deleted object is the one held by ComplexControlScript, that script is told
			// so it can reset.
			if (TmpAcc == this.GetComponent<ComplexControlScript>().ComplexAcc)
				this.GetComponent<ComplexControlScript>().AfterDelete();
			yield return StartCoroutine(this.GetComponent<SquashMeshScript>().GetAllSquashBall_y());
		}
		// Runs whether or not anything was deleted: an empty special slot 1 turns off the face
		// shrink, and then the mesh and button list are rebuilt.
		if (AccessoriesSpecial[1] == null)
			this.GetComponent<ComplexControlScript>().shinkface(false);
		yield return StartCoroutine(this.GetComponent<FacePaintingScript>().AutoRebuildAllMesh());
		GetAccListButtons();
		this.GetComponent<HairModifyScript>().SortAccMatbutton();
	}

	/// <summary>
	/// Only unique-slot accessories whose FitHair2HeadScript has NeedClone set are switched back to
	/// their hair view.
	/// </summary>
	public virtual void UnbakeAll()
	{
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
		{
			Transform TmpAcc = AccessoriesUnique[iIndex];
			if (TmpAcc != null)
			{
				FitHair2HeadScript TmpFit = TmpAcc.GetComponent<FitHair2HeadScript>();
				if (TmpFit != null && TmpFit.NeedClone)
				{
					TmpFit.ShowHairView();
				}
			}
		}
	}

	/// <summary>
	/// Rebakes the same subset that UnbakeAll touches, one at a time; each rebake finishes before
	/// the next starts. common.CacuTime is stamped with the current time before each one.
	/// </summary>
	public virtual IEnumerator RebakeAll_y()
	{
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
		{
			Transform TmpAcc = AccessoriesUnique[iIndex];
			if (TmpAcc != null)
			{
				FitHair2HeadScript TmpFit = TmpAcc.GetComponent<FitHair2HeadScript>();
				if (TmpFit != null && TmpFit.NeedClone)
				{
					common.CacuTime = Time.time;
					yield return StartCoroutine(TmpFit.ReBakeMesh_y(true));
				}
			}
		}
	}

	/// <summary>
	/// Clears Fited on every unique accessory. An entry without FitHair2HeadScript throws inside
	/// the try, and its transform is printed instead.
	/// </summary>
	public virtual void ReFitAllAccs()
	{
		print("++++++FitAllAccs");
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
		{
			if (AccessoriesUnique[iIndex]!=null)
			{
				try
				{
					AccessoriesUnique[iIndex].GetComponent<FitHair2HeadScript>().Fited = false;
				}
				catch (Exception e)
				{
					print(AccessoriesUnique[iIndex]);
				}
			}
		}
		print("+++++F+FitAllAccs");
	}

	/// <summary>
	/// Assigns the head bone parent before PairHairBone runs, then clears Fited; the pairing
	/// depends on the parent set just above it. Failures are caught per accessory, as in
	/// ReFitAllAccs.
	/// </summary>
	public virtual void FitAllAccs()
	{
		print("++++++FitAllAccs");
		for (int iIndex = 0; iIndex < Extensions.get_length(AccessoriesUnique); iIndex++)
		{
			if (AccessoriesUnique[iIndex]!=null)
			{
				try
				{
					AccessoriesUnique[iIndex].GetComponent<FitHair2HeadScript>().HeadBoneParent = headBoneParent;
					AccessoriesUnique[iIndex].GetComponent<FitHair2HeadScript>().PairHairBone();
					AccessoriesUnique[iIndex].GetComponent<FitHair2HeadScript>().Fited = false;
				}
				catch (Exception e)
				{
					print(AccessoriesUnique[iIndex]);
				}
			}
		}
		print("+++++F+FitAllAccs");
	}

	/// <summary>
	/// Tints the button of the current selection light blue and makes the others half transparent.
	/// When nothing is selected, it then selects a default button.
	/// </summary>
	public virtual void UpdateButton()
	{
		for (int iIndex = 0; iIndex < Extensions.get_length(AccButtons); iIndex++)
		{
			Transform TmpAccObj = AccButtons[iIndex].GetComponent<SelObjButtonScript>().AccObject;
			if (TmpAccObj == common.CurrentSelected)
            {
                AccButtons[iIndex].GetComponent<Image>().color = new Color(0.5f, 0.9f, 1, 1);
            }
            else
            {
                AccButtons[iIndex].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            }
        }
        TrySelectFirst();
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Localises only the unique, overlay and painting entries collected by GetAllAccsOnly. Special
	/// accessories and FaceMesh are left out.
	/// </summary>
	public virtual void LocalizeAllAccs()
	{
		Transform[] AllAccs = GetAllAccsOnly();
		this.GetComponent<LocalizeControlScript>().SetLangObj(AllAccs);
	}

	public virtual void Main()
	{
	}

}
