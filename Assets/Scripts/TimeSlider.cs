/*
 * Keeps several pages of object layouts and switches between them. When the page changes,
 * SwitchPage writes each tracked object's current pose into that object's slot for the old page.
 * It then sets CurrentPage, reads the new page's slots back onto the objects, updates the slider
 * and buttons, and swaps the reference textures. PosBias is shared state that TrySaveframePos
 * reads, so the order of setting it, saving and moving parents matters. A separate two-slot PosCam
 * store saves and restores positions for camera states, after which accessories are refitted and
 * meshes rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>  
/// 滑动条实现网格的可变时间中
/// </summary>  
[Serializable]
public class TimeSlider : MonoBehaviour
{
    /// <summary>
    /// Index of the page now shown. It selects the slot in each PosFrame and TmFrame, the LineFited
    /// flag, and the texture that SetMat applies.
    /// </summary>
    public int CurrentPage;
    
    /// <summary>
    /// Each child of these parents is saved per page. PosObjParentRef is read at the same index, so
    /// it must be at least as long as PosObjParent. When a ref entry is non-null, the parent is
    /// snapped onto it while saving.
    /// </summary>
    public Transform[] PosObjParent;
    public Transform[] PosObjParentRef;
    public Transform[] PosObj;
    
    /// <summary>
    /// These objects keep position and rotation through TransformInTime rather than position only.
    /// </summary>
    public Transform[] TranformObj;
    /// <summary>
    /// One texture per page, indexed by page number. SetButtonImage needs PageImages to have at
    /// least this many entries.
    /// </summary>
    public Texture2D[] RefImages;
    
    public Material RefMat;
    public Material ProjectMat;
    public int PageCount = 3;
    /// <summary>
    /// One flag per page, recording whether its points were already fitted to the line. It needs an
    /// entry for every value CurrentPage can take.
    /// </summary>
    public bool[] LineFited;
    public Transform cacuface;
    public Transform StampControl;

    public Slider[] PageSlider;
    public Button[] PageButtons;
    public RawImage[] PageImages;
    public Button PagePreButton;
    public Button PageNextButton;

    /// <summary>
    /// World offset subtracted from an object just before its local position is stored.
    /// TrySaveframePos reads whatever value is left here, so callers set it first.
    /// </summary>
    public Vector3 PosBias;

    /// <summary>
    /// Can advance the shared progress counter and stamps CacuTime, then resumes after the current
    /// frame has been rendered.
    /// </summary>
    public virtual IEnumerator WaitFrame(bool ProceP)
    {
        if (ProceP)common.proceValue += 1;
        common.CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Creates the PostionInTime component if it is absent. When a slot exists for CurrentPage, the
    /// object is really moved by -PosBias in world space and its new local position is stored. For
    /// example, with PosBias (1,0,0), an object at (3,2,0) ends at (2,2,0). With a null or
    /// too-short array, nothing moves.
    /// </summary>
    public virtual void TrySaveframePos(Transform Fele)
    {
        PostionInTime PosTime = Fele.GetComponent<PostionInTime>();
        if (PosTime == null) PosTime = Fele.gameObject.AddComponent<PostionInTime>();
        Vector3[] PosFrame = PosTime.PosFrame;
        if (PosFrame!=null && PosFrame.Length > CurrentPage)
        {
            Fele.position = Fele.position - PosBias;
            PosFrame[CurrentPage] = Fele.localPosition;
        }
    }
    /// <summary>
    /// Stores each child's local position in PosCam slot Ft. A missing array, or one shorter than
    /// two, is replaced by a new two-slot array first. Any Ft at or past the array length is
    /// ignored.
    /// </summary>
    public virtual void TrySavePosCamAllx(int Ft)
    {
        print("++++++TrySavePosCamAll" + Ft);
        for (var L1 = 0; L1 < PosObjParent.Length; L1 ++)
        {
            for (var L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
            {
                Transform Fele = PosObjParent[L1].GetChild(L2);
                PostionInTime PosTime = Fele.GetComponent<PostionInTime>() ;
                if (PosTime == null) PosTime = Fele.gameObject.AddComponent<PostionInTime>();
                Vector3[] PosCam = PosTime.PosCam;
                if (PosCam == null || PosCam.Length < 2)
                {
                    PosTime.PosCam = new Vector3[2];
                    PosCam = PosTime.PosCam;
                }
                if (PosCam != null && PosCam.Length > Ft)
                {
                    PosCam[Ft] = Fele.localPosition;
                }
            }
        }
        print("+++++F+TrySavePosCamAll" + Ft);
    }
    /// <summary>
    /// Same as TrySavePosCamAllx but only for the children of PosObjParent[1], so at least two
    /// parents are required.
    /// </summary>
    public virtual void TrySavePosCam3D(int Ft)
    {
        print("++++++TrySavePosCamAll" + Ft);
        int L1 = 1;
        for (var L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
        {
            Transform Fele = PosObjParent[L1].GetChild(L2);
            PostionInTime PosTime = Fele.GetComponent<PostionInTime>() ;
            if (PosTime == null) PosTime = Fele.gameObject.AddComponent<PostionInTime>();
            Vector3[] PosCam = PosTime.PosCam;
            if (PosCam == null || PosCam.Length < 2)
            {
                PosTime.PosCam = new Vector3[2];
                PosCam = PosTime.PosCam;
            }
            if (PosCam != null && PosCam.Length > Ft)
            {
                PosCam[Ft] = Fele.localPosition;
            }
        }
        print("+++++F+TrySavePosCamAll" + Ft);
    }
    /// <summary>
    /// A zero vector counts as "never saved" and is skipped, so a child truly stored at its
    /// parent's origin is not restored. After the positions are applied, accessories are fitted,
    /// one frame passes, and the meshes are rebuilt in that order.
    /// </summary>
    public virtual IEnumerator TryLoadPosCamAllx(int Ft)
    {
        print("++++++TryLoadPosCamAll" + Ft);
        for (var L1 = 0; L1 < PosObjParent.Length; L1 ++)
        {
            for (var L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
            {
                Transform Fele = PosObjParent[L1].GetChild(L2);
                PostionInTime PosTime = Fele.GetComponent<PostionInTime>() ;
                if (PosTime == null) PosTime = Fele.gameObject.AddComponent<PostionInTime>();
                Vector3[] PosCam = PosTime.PosCam;
                if (PosCam != null && PosCam.Length > Ft && PosCam[Ft] != new Vector3(0,0,0))
                {
                    Fele.localPosition = PosCam[Ft];
                }
            }
        }
        GetComponent<SuitSlotScript>().FitAllAccs();
        yield return StartCoroutine (WaitFrame(false));
        yield return StartCoroutine (GetComponent<FacePaintingScript>().AutoRebuildAllMesh());
        print("+++++F+TryLoadPosCamAll" + Ft);
    }
    /// <summary>
    /// Restores PosCam slot Ft for PosObjParent[1] only. After the mesh rebuild it also calls
    /// ReFitAllAccs, so accessories are fitted both before and after the rebuild.
    /// </summary>
    public virtual IEnumerator TryLoadPosCam3D_y(int Ft)
    {
        print("++++++TryLoadPosCamAll" + Ft);
        int L1 = 1;
        for (var L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
        {
            Transform Fele = PosObjParent[L1].GetChild(L2);
            PostionInTime PosTime = Fele.GetComponent<PostionInTime>() ;
            if (PosTime == null) PosTime = Fele.gameObject.AddComponent<PostionInTime>();
            Vector3[] PosCam = PosTime.PosCam;
            if (PosCam != null && PosCam.Length > Ft && PosCam[Ft] != new Vector3(0,0,0))
            {
                Fele.localPosition = PosCam[Ft];
            }
        }
        GetComponent<SuitSlotScript>().FitAllAccs();
        yield return StartCoroutine (WaitFrame(false));
        yield return StartCoroutine (GetComponent<FacePaintingScript>().AutoRebuildAllMesh());
        GetComponent<SuitSlotScript>().ReFitAllAccs();
        print("+++++F+TryLoadPosCamAll" + Ft);
    }

    /// <summary>
    /// The slots are Transforms, so saving moves the slot object itself. TmFrame has no null check
    /// and its entries must be assigned.
    /// </summary>
    public virtual void TrySaveframeTm(Transform Fele)
    {
        TransformInTime TmTime = Fele.GetComponent<TransformInTime>() ;
        if (TmTime == null) TmTime = Fele.gameObject.AddComponent<TransformInTime>();
        Transform[] TmFrame = TmTime.TmFrame;
        if (TmFrame.Length > CurrentPage)
        {
            TmFrame[CurrentPage].localPosition = Fele.localPosition;
            TmFrame[CurrentPage].localRotation = Fele.localRotation;
        }
    }
    /// <summary>
    /// Expects PostionInTime to be present already, since this path does not add it. A page beyond
    /// the array falls back to the last slot. For example, with length 2 and page 2, slot 1 is
    /// used. A null or empty array leaves the object where it is.
    /// </summary>
    public virtual void TryLoadframePos(Transform Fele)
    {
        Vector3[] PosFrame = Fele.GetComponent<PostionInTime>().PosFrame;
        if (PosFrame != null && PosFrame.Length > 0)
            if (PosFrame.Length > CurrentPage)
                Fele.localPosition = PosFrame[CurrentPage];
            else
                Fele.localPosition = PosFrame[PosFrame.Length - 1];
    }
    /// <summary>
    /// Applies the slot for CurrentPage, or the last slot when the page is past the end, copying
    /// position and rotation from the stored Transform.
    /// </summary>
    public virtual void TryLoadframeTm(Transform Fele)
    {
        Transform[] TmFrame = Fele.GetComponent<TransformInTime>().TmFrame;
        if (TmFrame.Length > CurrentPage)
        {
            Fele.localPosition = TmFrame[CurrentPage].localPosition;
            Fele.localRotation = TmFrame[CurrentPage].localRotation;
        }
        else
        {
            Fele.localPosition = TmFrame[TmFrame.Length - 1].localPosition;
            Fele.localRotation = TmFrame[TmFrame.Length - 1].localRotation;
        }
    }

    /// <summary>
    /// Truncates Pg to an int index. Any exception is swallowed, and the assignments after the
    /// failing one are skipped. An out-of-range page or a missing material therefore leaves the
    /// materials partly updated without any message.
    /// </summary>
    public virtual void SetMat(float Pg)
    {
        print("++SetMat:" + Pg); //set mat by Page
        try
        {
            ProjectMat.mainTexture = RefImages[(int)Pg];
            ProjectMat.SetTexture(0, RefImages[(int)Pg]);
            ProjectMat.SetTexture("_ShadowTex", RefImages[(int)Pg]);
            RefMat.mainTexture = RefImages[(int)Pg];
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Clears the same texture targets that SetMat fills, with the same silent catch.
    /// </summary>
    public virtual void ClearMat()
    {
        print("++ClearPhotoMat");
        try
        {
            ProjectMat.mainTexture = null;
            ProjectMat.SetTexture(0, null);
            ProjectMat.SetTexture("_ShadowTex", null);
            RefMat.mainTexture = null;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Fits the current page's points to the line at most once per page. The save, load and UI work
    /// runs only when Pg is a different page inside 0..PageCount-1. SetMat runs in every case, so
    /// an out-of-range Pg only reaches SetMat's swallowed exception.
    /// </summary>
    public virtual void SwitchPage(float Pg)
    {
        print("+83+SwitchPage" + Pg);
        int L1 = 0;
        int L2 = 0;
        if (!LineFited[CurrentPage])
        {
            GetComponent<LinePointScript>().FitPointToLine(GetComponent<LinePointScript>().RelaxLine[0]);
            LineFited[CurrentPage]  = true;
        }
        if (Pg != CurrentPage && Pg >= 0 && Pg < PageCount)
        {
            for (int L3 = 0; L3 < PageSlider.Length; L3++)
            {
                PageSlider[L3].value = Pg;
            }
            // The count of three is fixed, so PageButtons needs at least three entries whatever
            // PageCount is.
            for (L1 = 0; L1 < 3; L1++)
            {
                if (L1 == Pg)
                    PageButtons[L1].GetComponent<Image>().color = Color.white;
                else
                    PageButtons[L1].GetComponent<Image>().color = Color.gray;
            }
            // With PageCount 3 and Pg 2, Next is hidden and Previous is shown. With Pg 0, the
            // reverse holds.
            PageNextButton.gameObject.SetActive(Pg < (PageCount - 1));
            PagePreButton.gameObject.SetActive(Pg > 0);

            // These saves use whatever PosBias was left by the last call, not a per-object offset.
            for (L1 = 0; L1 < PosObj.Length; L1 ++)
            {
                TrySaveframePos(PosObj[L1]);
            }
            for (L1 = 0; L1 < PosObjParent.Length; L1 ++)
            {
                if (PosObjParentRef[L1] != null)
                {
                    // Trace with an unrotated, unscaled parent at (0,0,0), its ref at (1,0,0), and
                    // a child at (1,0,0). The bias is (1,0,0), and the child moves to (0,0,0) and
                    // stores local (0,0,0). When the parent then snaps to (1,0,0), the child
                    // returns to world (1,0,0). Stored locals are thus relative to the parent
                    // placed at its ref.
                    PosBias = PosObjParentRef[L1].position - PosObjParent[L1].position;
                    print("+++++++++++PosBias" + PosBias);
                }
                else
                {
                    PosBias = new Vector3(0, 0, 0);
                }
                for (L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
                {
                    Transform Fele = PosObjParent[L1].GetChild(L2);
                    TrySaveframePos(Fele);
                }
                if (PosObjParentRef[L1] != null)
                {
                    // After the parent snaps, the bias is zeroed so that the parent's own position
                    // is saved unshifted.
                    PosObjParent[L1].position = PosObjParentRef[L1].position;
                    PosBias = new Vector3(0, 0, 0);
                    TrySaveframePos(PosObjParent[L1]);
                }
            }

            for (L1 = 0; L1 < TranformObj.Length; L1 ++)
            {
                TrySaveframeTm(TranformObj[L1]);
            }

            // Assigned only after every save, so the saves fill the old page's slots and the loads
            // below read the new page's.
            CurrentPage = (int)Pg;
            for (L1 = 0; L1 < PosObj.Length; L1 ++)
            {
                TryLoadframePos(PosObj[L1]);
            }
            for (L1 = 0; L1 < PosObjParent.Length; L1 ++)
            {
                for (L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
                {
                    Transform Fele = PosObjParent[L1].GetChild(L2);
                    TryLoadframePos(Fele);
                }
            }
            for (L1 = 0; L1 < TranformObj.Length; L1 ++)
            {
                TryLoadframeTm(TranformObj[L1]);
            }
            // The pick line is refreshed only in LiteShift mode.
            if (GetComponent<LinePointScript>().LiteShift)
                StartCoroutine(GetComponent<LinePointScript>().RefPickLine());
            // Undo history is cleared on each real page change, and then the face calculator loads
            // its own 3D frame positions for the new page.
            cacuface.GetComponent<CaculateFaceScript>().ClearUndoHistory();
            cacuface.GetComponent<CaculateFaceScript>().LoadFramePos3D(CurrentPage);

        }
        SetMat(Pg);
        print("+155+F+SwitchPage" + Pg);
    }
    /// <summary>
    /// Same as SwitchPage but with no save step and no LoadFramePos3D. Loading overwrites the
    /// objects, so changes made on the old page are not written to its slots.
    /// </summary>
    public virtual void SwitchPageNoSave(float Pg)
    {
        print("+83+SwitchPage" + Pg);
        int L1 = 0;
        int L2 = 0;
        if (!LineFited[CurrentPage])
        {
            GetComponent<LinePointScript>().FitPointToLine(GetComponent<LinePointScript>().RelaxLine[0]);
            LineFited[CurrentPage]  = true;
        }
        if (Pg != CurrentPage && Pg >= 0 && Pg < PageCount)
        {
            for (int L3 = 0; L3 < PageSlider.Length; L3++)
            {
                PageSlider[L3].value = Pg;
            }
            for (L1 = 0; L1 < 3; L1++)
            {
                if (L1 == Pg)
                    PageButtons[L1].GetComponent<Image>().color = Color.white;
                else
                    PageButtons[L1].GetComponent<Image>().color = Color.gray;
            }
            PageNextButton.gameObject.SetActive(Pg < (PageCount - 1));
            PagePreButton.gameObject.SetActive(Pg > 0);

            CurrentPage = (int)Pg;
            for (L1 = 0; L1 < PosObj.Length; L1 ++)
            {
                TryLoadframePos(PosObj[L1]);
            }
            for (L1 = 0; L1 < PosObjParent.Length; L1 ++)
            {
                for (L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
                {
                    Transform Fele = PosObjParent[L1].GetChild(L2);
                    TryLoadframePos(Fele);
                }
            }
            for (L1 = 0; L1 < TranformObj.Length; L1 ++)
            {
                TryLoadframeTm(TranformObj[L1]);
            }
            if (GetComponent<LinePointScript>().LiteShift)
                StartCoroutine(GetComponent<LinePointScript>().RefPickLine());
            cacuface.GetComponent<CaculateFaceScript>().ClearUndoHistory();

        }
        SetMat(Pg);
        print("+155+F+SwitchPage" + Pg);
    }
    /// <summary>
    /// No bounds check here; SwitchPage ignores values below 0 or at or above PageCount.
    /// </summary>
    public virtual void SwitchPageNext()
    {
        print("++SwitchPageNext");
        SwitchPageAll(CurrentPage + 1);
    }
    
    /// <summary>
    /// From page 0 this passes -1. SwitchPage rejects it, but it still calls SetMat with -1, whose
    /// error is swallowed.
    /// </summary>
    public virtual void SwitchPagePre()
    {
        print("++SwitchPagePre");
        SwitchPageAll(CurrentPage - 1);
    }

    /// <summary>
    /// The face calculator's page is updated after SwitchPage, to the page SwitchPage leaves
    /// shown.
    /// </summary>
    public virtual void SwitchPageAll(float Pg)
    {
        print("++SwitchPageAll");
        SwitchPage(Pg);
        cacuface.GetComponent<CaculateFaceScript>().CurrentPage = CurrentPage;
    }

    /// <summary>
    /// Button handlers for pages 0, 1 and 2.
    /// </summary>
    public virtual void SwitchPage1()
    {
        SwitchPageAll(0);
    }
    public virtual void SwitchPage2()
    {
        SwitchPageAll(1);
    }
    public virtual void SwitchPage3()
    {
        SwitchPageAll(2);
    }

    /// <summary>
    /// Resets the progress counter before a long sequence. SaveImageAndRelease is started without
    /// being awaited, so it runs alongside the steps that follow. Next come the hair panel,
    /// reversing the stamp setup, and the page switch. The sequence ends with pre-render, saving
    /// the scene for the calculator's page, re-adding light events, removing stamps, and rendering.
    /// </summary>
    public virtual IEnumerator  SwitchAndRender_y (int Pg)
    {
        print("++SwitchAndRender:" + Pg);
        GetComponent<WaitingLogoScript>().StartWaiting();
        common.proceValue = 0;
        common.proceValueM = 871f;
        yield return StartCoroutine (WaitFrame (false));

        StartCoroutine(GetComponent<RenderImageScript>().SaveImageAndRelease());
        yield return StartCoroutine (WaitFrame (false));
        GetComponent<HairModifyScript>().ShowPanelTool(true);
        GetComponent<HairModifyScript>().HairModifyToggleSwitch(0);
        yield return StartCoroutine(StampControl.GetComponent<StampControllScript>().ReverseInitStamp_y());

        SwitchPageAll(Pg);
        yield return StartCoroutine (WaitFrame (false));
        yield return StartCoroutine(GetComponent<RenderImageScript>().BeforeRender_y());
        GetComponent<SaveLoadSceneScript>().SaveScene(cacuface.GetComponent<CaculateFaceScript>().CurrentPage);
        GetComponent<AdjustLightScript>().ReAddEvents();
        common.CacuTime = Time.time;
        yield return StartCoroutine(StampControl.GetComponent<StampControllScript>().KillStamps_y());
        yield return StartCoroutine (WaitFrame (false));
        yield return StartCoroutine(GetComponent<RenderImageScript>().RenderImage_y());
    }
    /// <summary>
    /// The coroutine runs on this component, so Unity stops it if this object is disabled or
    /// destroyed.
    /// </summary>
    public virtual void StartSwitchAndRender (int Pg)
    {
        StartCoroutine(SwitchAndRender_y(Pg));
    }

    /// <summary>
    /// Shows each page's reference texture on the matching page button image.
    /// </summary>
    public virtual void SetButtonImage()
    {
        print("++SetButtonImage"); 
        for (int L1 = 0; L1 < RefImages.Length; L1 ++)
        {
            PageImages[L1].texture = RefImages[L1];
        }
    }

    public virtual void Start()
    {

    }

    /// <summary>
    /// Repeats SwitchPage's parent-bias save without changing page. It stores the children into the
    /// CurrentPage slots and leaves each referenced parent snapped onto its ref.
    /// </summary>
    public virtual void FitBias()
    {
        for (int L1 = 0; L1 < PosObjParent.Length; L1 ++)
        {
            if (PosObjParentRef[L1] != null)
            {
                PosBias = PosObjParentRef[L1].position - PosObjParent[L1].position;
                print("+++++++++++PosBias" + PosBias);
            }
            else
            {
                PosBias = new Vector3(0, 0, 0);
            }
            for (int L2 = 0; L2 < PosObjParent[L1].childCount; L2 ++)
            {
                Transform Fele = PosObjParent[L1].GetChild(L2);
                TrySaveframePos(Fele);
            }
            if (PosObjParentRef[L1] != null)
            {
                PosObjParent[L1].position = PosObjParentRef[L1].position;
                PosBias = new Vector3(0, 0, 0);
                TrySaveframePos(PosObjParent[L1]);
            }
        }
    }
    
    public virtual void Main(){}
}
