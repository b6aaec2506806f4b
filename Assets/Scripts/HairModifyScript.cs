/*
 * Runs the editing panels for whichever accessory is the current selection
 * (common.CurrentSelected). When a selection changes, it reads that object's materials, color
 * channels, morphs and procedural materials and rebuilds material buttons, channel buttons and
 * morph sliders from hidden template objects. Color, morph and spec/gloss slider callbacks write
 * values back to the selected object's ObjectSlotScript and, for complex accessories, to the
 * current group. Selection goes through SelectAcc, which starts SelectAcc_y: it cancels brushes on
 * the old object, waits two frames, assigns common.CurrentSelected, rebuilds the panels and ends
 * with SortAccMatbutton. Shared state links the callbacks: MatID picks the material or group,
 * ColorTID picks the tinted channel, and EnColor blocks write-back while sliders are loaded.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = System.Array;

#pragma warning disable 109, 1591

/// <summary>
/// Reaches several components on its own GameObject through GetComponent on each call, including
/// SuitSlotScript, ComplexControlScript, SquashMeshScript, FreeMoveControl, ProMatScript,
/// CameraControllScript and WaitingLogoScript, so all of them must be attached next to it.
/// </summary>
[Serializable]
public class HairModifyScript : MonoBehaviour
{
    public Transform[] hairModel;
    public Material[] hairMaterial;
    public RectTransform hairModifyPanel;
    public UnityEngine.UI.Slider MorphSliderP;
    public UnityEngine.UI.Slider[] MorphSlider;
    /// <summary>
    /// Slider values captured in GetMorph when the sliders are built; CancelMorph copies them back,
    /// so this array must stay the same length as MorphSlider.
    /// </summary>
    public float[] PreMorphValue;
    public UnityEngine.UI.Text[] MorphName;
    public UnityEngine.UI.Text MorphCountText;
    public RectTransform NoMorph;
    public UnityEngine.UI.Slider[] ColorSlider;
    public UnityEngine.UI.Text ColorCountText;
    public UnityEngine.UI.Text FreeMoveCountText;
    public Transform CSelection;

    public UnityEngine.UI.Toggle[] hairModifyToggle;

    /// <summary>
    /// Gate for every color setter: while false, SetMaskColor, SetHairColor, SetMaskColorRGB,
    /// SetHairColorRGB and HairColor return without tinting. GetIDColor clears it while loading
    /// slider values so those loads are not written back.
    /// </summary>
    public bool EnColor = true;

    public int ColorChannel;

    /// <summary>
    /// Index of the chosen material, or of the material group in channel mode. It is reset to 0 on
    /// each new selection, and UpdateX compares it with each button's SelectSubMatScript.MatID to
    /// pick the highlight color.
    /// </summary>
    public int MatID;

    /// <summary>
    /// Index of the color channel that tint and float-value calls target. ChangeColorMat sets it to
    /// MatID in plain mode and ChangeColorChannel sets it in channel mode.
    /// </summary>
    public int ColorTID;

    /// <summary>
    /// Clones of MatButton made by GetMatListButtons; they are destroyed and reallocated on each
    /// rebuild, and SortAccMatbuttonSw positions them.
    /// </summary>
    public RectTransform[] MatButtons;

    public RectTransform MatButton;

    /// <summary>
    /// Clones of ChannelButton for the current material group, one per entry of MatColorChannel and
    /// in the same order.
    /// </summary>
    public RectTransform[] ChannelButtons;

    public RectTransform ChannelButton;

    public RectTransform ChannelButtonPanel;

    /// <summary>
    /// Channel values (entries of ColorChannelGroup) for the group chosen in GetMatGroup; they
    /// index the names and thumbnails of ObjectSlotScript.
    /// </summary>
    public int[] MatColorChannel;

    /// <summary>
    /// True when the selected object has any MatGroupThumb. Material buttons then stand for groups,
    /// and choosing one builds channel buttons instead of loading a color directly.
    /// </summary>
    public bool MatChannelMode;

    public Material[] MatGroupMats;

    public RectTransform ListContent;

    public ProceduralMaterial ProMatO;

    public Transform ProMatOobj;

    public RectTransform HasProMat;

    public RectTransform NoProMat;

    public RectTransform HasMagnet;

    public RectTransform NoMagnet;

    public RectTransform HasFreeMove;

    public RectTransform NoFreeMove;

    public RectTransform HasMatValue;

    public UnityEngine.UI.Slider[] MatValueSlider;

    public Transform CurrentGroup;

    public Camera MagCam;

    public Camera FMoCam;

    /// <summary>
    /// Released when either the magnet view or the free-move view is closed.
    /// </summary>
    public RenderTexture MagCamRT;

    public UnityEngine.UI.RawImage[] SelectedAccImages;

    public UnityEngine.UI.Image[] SelectedAccSp;

    public RectTransform ShapeDefaultPanel;

    public UnityEngine.UI.Toggle[] ShapePanelSubToggle;

    /// <summary>
    /// Holds the enabled sub-toggles packed at the front. Slots past the enabled count stay null.
    /// </summary>
    public UnityEngine.UI.Toggle[] SubToggleShow;

    /// <summary>
    /// Per-slot enable flags for the shape sub-toggles as this file sets them: 0 from material
    /// presets, 1 from magnets, 2 from morphs, 3 from free moves. RefShapeSub reads them and
    /// expects at least as many entries as ShapePanelSubToggle.
    /// </summary>
    public bool[] ShapePanelSubEn;

    public RectTransform ShapePanelSubToggleCont;

    public RectTransform ShapeCustomPanel;

    public RectTransform ShapeCustomPanelSub;

    public bool ShapeUICustom;

    public RectTransform InfoPanelP;

    public RectTransform InfoPanelToggle;

    public RectTransform InfoPanel;

    public RectTransform InfoPanelSub;

    public bool HasInfoPanel;

    public RectTransform EditARcanvas;

    public Transform BrushSet;

    public bool AddAccMode = false;

    public UnityEngine.UI.Slider SelectAccTypeSlider;

    public UnityEngine.UI.Toggle SelectAccTypeToggle;

    public bool ShowMatButton;

    public bool ShowGroupButton;

    public RectTransform SubGroupBolder;

    public UnityEngine.UI.Toggle ShowComplexGroupToggle;

    /// <summary>
    /// Raised by SetMaskColorRGB and consumed by Update on the next left-button release, so
    /// thumbnails refresh once per drag and not on every slider step.
    /// </summary>
    public bool SettingMaskColor;

    public UnityEngine.UI.Slider SelectAccTypeSliderB;

    public UnityEngine.UI.Toggle ClosePanelToggle;


    public virtual void ShowDefaultShapePanel(bool bol)
    {
        if (bol)
        {
        }
    }

    /// <summary>
    /// Destroys every Material referenced in hairMaterial, which holds the selected object's
    /// materials taken from ClickAndSelectScript.Mats. It then empties both arrays so later loops
    /// over them run zero times.
    /// </summary>
    public virtual void BeforeDelete()
    {
        for (int i = 0; i < hairMaterial.Length; i++) Destroy(hairMaterial[i]);
        hairModel = new Transform[0];
        hairMaterial = new Material[0];
    }

    /// <summary>
    /// Packs the enabled sub-toggles, centers them vertically and opens the default panel of the
    /// first one. Example: flags {true,false,true,false} give SubToggleShow {t0,t2}, show2togl
    /// {0,2} and p=2, so the container becomes 100 tall and t0 opens. With no enabled flags the
    /// default panel is switched to -1.
    /// </summary>
    public virtual void RefShapeSub()
    {
        SubToggleShow = new UnityEngine.UI.Toggle[ShapePanelSubToggle.Length];
        var show2togl = new int[ShapePanelSubToggle.Length];
        int p = 0;
        for (int i = 0; i < ShapePanelSubToggle.Length; i++)
        {
            if (ShapePanelSubEn[i])
            {
                SubToggleShow[p] = ShapePanelSubToggle[i];
                show2togl[p] = i;
                p++;
            }
            // Every toggle is first placed at x=100 with y stepping by 50. The shown ones are
            // moved to x=0 below, so hidden ones stay off to the side.
            ShapePanelSubToggle[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(100, 50*i, 0);
        }
        // Uses toggle 0's ToggleGroup for all toggles, so the array must not be empty and toggle 0
        // must have a group.
        ShapePanelSubToggle[0].group.SetAllTogglesOff();
        if (p == 0) ShapeDefaultPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
        else
        {
            ShapePanelSubToggleCont.offsetMin = new Vector2(0, 0);
            ShapePanelSubToggleCont.offsetMax = new Vector2(0, 50*p);
            // y = -50*(i - p/2 + 0.5) centers the column on zero. With p=3 this gives +50, 0 and
            // -50, and with p=2 it gives +25 and -25.
            for (int i = 0; i < p; i++) SubToggleShow[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -50*(i-p*0.5f+0.5f), 0);
            ShapePanelSubToggle[0].group.SetAllTogglesOff();
            print(show2togl[0]);
            ShapeDefaultPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { show2togl[0] });
        }
    }


    public virtual void ShowDefaultMapPanel(bool bol)
    {
        if (bol)
        {
        }
    }

    /// <summary>
    /// Switches the magnet camera. Opening starts the coroutine that fetches a squash ball for the
    /// current selection; closing clears it and frees the render texture.
    /// </summary>
    public virtual void ShowingMagnet(bool bol)
    {
        MagCam.enabled = bol;
        if (bol)
        {
            StartCoroutine(GetComponent<SquashMeshScript>().GetOneSquashBall(common.CurrentSelected)); 
        }
        else
        {
            GetComponent<SquashMeshScript>().ClearSquashBall();
            MagCamRT.Release();
        }
    }

    /// <summary>
    /// On open, hides the tool-set panel by passing null and shows magnets when something is
    /// selected. If that object's FitHair2HeadScript needs a clone and is not yet baked, it rebakes
    /// the mesh. On close, the brush is cancelled before the magnet view is hidden.
    /// </summary>
    public virtual void ShowDefaultMagniPanel(bool bol)
    {
        if (bol)
        {
            GetComponent<SquashMeshScript>().ToolSetPanel.GetComponent<PanelPushScript>().ShowPanel((RectTransform)null);
            if (common.CurrentSelected != null)
            {
                ShowingMagnet(true);
                var f2h = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
                if (f2h != null && f2h.NeedClone && !f2h.Baked) f2h.StartReBakeMesh();
            }
        }
        else
        {
            GetComponent<SquashMeshScript>().CancelBrush();
            ShowingMagnet(false);
        }
    }

    /// <summary>
    /// Same pattern as ShowingMagnet, using the free-move camera and FreeMoveControl. It releases
    /// the same MagCamRT texture.
    /// </summary>
    public virtual void ShowingFreeMove(bool bol)
    {
        FMoCam.enabled = bol;
        if (bol)
        {
            GetComponent<FreeMoveControl>().GetThisFreeMove(common.CurrentSelected);
        }
        else
        {
            GetComponent<FreeMoveControl>().ClearSquashBall();
            MagCamRT.Release();
        }
    }

    public virtual void ShowDefaultFreeMovePanel(bool bol)
    {
        ShowingFreeMove(bol);
        if (bol)
        {
        }
    }

    /// <summary>
    /// Packs Unity's RGB-to-HSV output as (h, s, v), each in 0..1. Example: pure red (1,0,0) gives
    /// (0,1,1).
    /// </summary>
    public virtual Vector3 ColorRGB2HSV(Color Fcolor)
    {
        float h = 0, s = 0, v = 0;
        Color.RGBToHSV(Fcolor, out h, out s, out v);
        return new Vector3(h, s, v);
    }

    /// <summary>
    /// Inverse of ColorRGB2HSV: reads x, y and z as hue, saturation and value.
    /// </summary>
    public virtual Color ColorHSV2RGB(Vector3 Fcolor)
    {
        return Color.HSVToRGB(Fcolor[0], Fcolor[1], Fcolor[2]);
    }

    /// <summary>
    /// Puts each morph slider back to its value from the last GetMorph.
    /// </summary>
    public virtual void CancelMorph()
    {
        for (int i = 0; i < MorphSlider.Length; i++) MorphSlider[i].value = PreMorphValue[i];
    }

    /// <summary>
    /// Forwards a morph index and value to the selected object's ObjectSlotScript. It assumes a
    /// selection with that component exists; HairMorph0 to HairMorph2 fix the index for
    /// single-argument slider events.
    /// </summary>
    public virtual void HairMorph(int i,float v)
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        objectSlotScript.SetMorph(i, v);
    }

    public virtual void HairMorph0(float v)
    {
        HairMorph(0, v);
    }
    public virtual void HairMorph1(float v)
    {
        HairMorph(1, v);
    }
    public virtual void HairMorph2(float v)
    {
        HairMorph(2, v);
    }

    /// <summary>
    /// Builds the HSV vector from the first ColorSlider entries (x, y, z) and passes it on as RGB.
    /// Rebuilding inside the material loop leaves the same slider values, but with hairMaterial
    /// empty the vector stays (0,0,0), which converts to black.
    /// </summary>
    public virtual void SetMaskColor()
    {
        if (EnColor)
        {
            int i;
            i = 0;
            Vector3 hsvcolor = new Vector3(0, 0, 0);
            for (i = 0; i < hairMaterial.Length; i++)
            {
                hsvcolor = new Vector3(0, 0, 0);
                for (int int1 = 0; int1 < ColorSlider.Length; int1++) hsvcolor[int1] = ColorSlider[int1].value;
            }
            SetMaskColorRGB(ColorHSV2RGB(hsvcolor));
        }
    }

    /// <summary>
    /// Two separate color paths: the ObjectSlotScript channel ColorTID is tinted from the slider
    /// HSV, while the ColorRGB argument is stored as the current complex group's GroupColor. The
    /// slider vector is only filled when hairMaterial has entries; otherwise the tint uses (0,0,0).
    /// </summary>
    public virtual void SetMaskColorRGB(Color ColorRGB)
    {
        print("++SetMaskColor++");
        if (EnColor)
        {
            int i;
            int num;

            i = 0;
            Vector3 hsvcolor = new Vector3(0, 0, 0);
            for (i = 0; i < hairMaterial.Length; i++)
            {
                print("++SetColor++" + hairMaterial[i] + hairMaterial[i].color);
                hsvcolor = ColorRGB2HSV(hairMaterial[i].color);
                for (num = 0; num < ColorSlider.Length; num++) hsvcolor[num] = ColorSlider[num].value;
            }
            ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
            if (objectSlotScript != null)
            {
                // TintMatChannel gets a single white ObjectColor when the array is null, so it has
                // something to index.
                if (objectSlotScript.ObjectColor == null) objectSlotScript.ObjectColor = new[] { Color.white };
                objectSlotScript.TintMatChannel(ColorHSV2RGB(hsvcolor), ColorTID);
            }
            Transform complexAcc = GetComponent<ComplexControlScript>().ComplexAcc;
            if (complexAcc != null)
            {
                Transform groupObj = complexAcc.GetComponent<ComplexAcc>().CurrenGroup;
                if (groupObj != null) groupObj.GetComponent<ComplexAccGroupScript>().GroupColor = ColorRGB;
            } 
            
            // Set last, after both tints, so Update triggers a thumbnail refresh on mouse release.
            SettingMaskColor = true;
        }
    }

    /// <summary>
    /// Same slider-to-HSV pass as SetMaskColor, with the result sent to SetHairColorRGB, which
    /// tints only the channel and not a group.
    /// </summary>
    public virtual void SetHairColor()
    {
        if (EnColor)
        {
            int i;
            i = 0;
            Vector3 hsvcolor = new Vector3(0, 0, 0);
            for (i = 0; i < hairMaterial.Length; i++)
            {
                hsvcolor = new Vector3(0, 0, 0);
                for (int int1 = 0; int1 < ColorSlider.Length; int1++) hsvcolor[int1] = ColorSlider[int1].value;
            }
            SetHairColorRGB(ColorHSV2RGB(hsvcolor));
        }
    }

    /// <summary>
    /// Loads a color into the first three sliders as HSV. EnColor is forced on first, so slider
    /// handlers that call the color setters apply the color, unlike GetIDColor. ColorSlider needs
    /// at least three entries.
    /// </summary>
    public virtual void SetHairColorRGB2(Color ColorRGB)
    {
        print(ColorRGB);
        Vector3 hsv = ColorRGB2HSV(ColorRGB);
        print("hsv" + hsv);
        EnColor = true;
        for (int i = 0; i < 3; i++) ColorSlider[i].value = hsv[i];
    }

    /// <summary>
    /// Skips all work when EnColor is off or nothing is selected, then tints channel ColorTID with
    /// the given color.
    /// </summary>
    public virtual void SetHairColorRGB(Color ColorRGB)
    {
        if (EnColor && common.CurrentSelected != null)
        {
            
            ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
            if (objectSlotScript != null)
            {
                if (objectSlotScript.ObjectColor == null) objectSlotScript.ObjectColor = new[] { Color.white };
                objectSlotScript.TintMatChannel(ColorRGB, ColorTID);
            }
        }
    }

    /// <summary>
    /// The tint comes from the sliders, not from i or v. As in SetMaskColorRGB, the HSV is only
    /// filled while hairMaterial has entries. HairColorR, HairColorG and HairColorB are fixed-index
    /// wrappers for slider events.
    /// </summary>
    public virtual void HairColor(int i, float v)
    {
        print("++SetColor++");
        if (EnColor)
        {
            int int1;
            int num;

            int1 = 0;
            Vector3 hsvcolor = new Vector3(0, 0, 0);
            for (int1 = 0; int1 < hairMaterial.Length; int1++)
            {
                print("++SetColor++" + hairMaterial[int1] + hairMaterial[int1].color);
                hsvcolor = ColorRGB2HSV(hairMaterial[int1].color);
                for (num = 0; num < ColorSlider.Length; num++) hsvcolor[num] = ColorSlider[num].value;
            }
            ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
            if (objectSlotScript != null)
            {
                if (objectSlotScript.ObjectColor == null) objectSlotScript.ObjectColor = new[] { Color.white };
                objectSlotScript.TintMatChannel(ColorHSV2RGB(hsvcolor), ColorTID);
            }
        }
    }
    public virtual void HairColorR(float v)
    {
        HairColor(0, v);
    }
    public virtual void HairColorG(float v)
    {
        HairColor(1, v);
    }
    public virtual void HairColorB(float v)
    {
        HairColor(2, v);
    }

    /// <summary>
    /// Writes a scalar to channel ColorTID of the selected object, skipped if it has no
    /// ObjectSlotScript.
    /// </summary>
    public virtual void SetFloatValue(float v)
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        if (objectSlotScript != null) objectSlotScript.SetValueChannel(v, ColorTID);
    }

    /// <summary>
    /// Applies specular to material MatID and mirrors it into slot 0 of the current group's
    /// GroupMatValue, so GetSpValue can restore it. CurrentGroup must be set.
    /// </summary>
    public virtual void SetSpecValue(float v)
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        if (objectSlotScript != null) objectSlotScript.SetSpecValueChannel(v, MatID);
        CurrentGroup.GetComponent<ComplexAccGroupScript>().GroupMatValue[0] = v;
    }

    /// <summary>
    /// Same as SetSpecValue for gloss, stored in GroupMatValue slot 1.
    /// </summary>
    public virtual void SetGlossValue(float v)
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        if (objectSlotScript != null) objectSlotScript.SetSpecGlossChannel(v, MatID);
        CurrentGroup.GetComponent<ComplexAccGroupScript>().GroupMatValue[1] =v;
    }

    /// <summary>
    /// Loads the group's stored specular (slot 0) and gloss (slot 1) into the two material value
    /// sliders.
    /// </summary>
    public virtual void GetSpValue(Transform gobj)
    {
        MatValueSlider[0].value = gobj.GetComponent<ComplexAccGroupScript>().GroupMatValue[0];
        MatValueSlider[1].value = gobj.GetComponent<ComplexAccGroupScript>().GroupMatValue[1];
    }

    /// <summary>
    /// Prints the name and type of each procedural property of the first material. The as-cast
    /// yields null when that material is not a ProceduralMaterial.
    /// </summary>
    public virtual void ShowP()
    {
        ProceduralMaterial PM = hairMaterial[0] as ProceduralMaterial;
        ProceduralPropertyDescription[] all = PM.GetProceduralPropertyDescriptions();
        int i =0;
        for (i = 0; i < all.Length; i++)
        {
            print(all[i].name);
            print(all[i].type);
        }
    }

    /// <summary>
    /// new int[1] is {0}, so opening shows panel 0 and then activates the first packed sub-toggle.
    /// When no sub-toggle is enabled, SubToggleShow[0] is null and the try block absorbs the
    /// resulting exception. Closing switches to -1 and shuts both the magnet and free-move views.
    /// </summary>
    public virtual void ShowPanelMorph(bool en)
    {
        if (en)
        {
            hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new int[1]);
            try
            {
                SubToggleShow[0].group.NotifyToggleOn(SubToggleShow[0]);
                SubToggleShow[0].isOn = true;
            }
            catch (Exception ex)
            {
                ;
            }
            
        }
        else
        {
            hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
            ShowingMagnet(false);
            ShowingFreeMove(false);
        }
    }

    /// <summary>
    /// Panel 1 is the color panel; the channel button strip is visible only in material-group mode.
    /// </summary>
    public virtual void ShowPanelColor(bool en)
    {
        if (en) hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { 1 });
        else hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
        ChannelButtonPanel.gameObject.SetActive(MatChannelMode);
    }

    /// <summary>
    /// Panel 2; the accessory list buttons are fetched again each time it opens.
    /// </summary>
    public virtual void ShowPanelTool(bool en)
    {
        if (en)
        {
            hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { 2 });
            GetComponent<SuitSlotScript>().GetAccListButtons();
        }
        else hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
    }

    /// <summary>
    /// Panel 3, also refreshing the accessory list. ShowPanelLightColor below opens the same index
    /// without that refresh.
    /// </summary>
    public virtual void ShowPanelInfo(bool en)
    {
        if (en)
        {
            hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { 3 });
            GetComponent<SuitSlotScript>().GetAccListButtons();
        }
        else hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
    }

    public virtual void ShowPanelLightColor(bool en)
    {
        if (en) hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { 3 });
        else hairModifyPanel.GetComponent<UISwitchScript>().SwitchUI(new[] { -1 });
    }
    /// <summary>
    /// Turns on only the toggle at fid; a fid outside the range turns all of them off.
    /// </summary>
    public virtual void HairModifyToggleSwitch(int fid)
    {
        for (int i = 0; i < hairModifyToggle.Length; i++) hairModifyToggle[i].isOn = i == fid;
    }

    public virtual void SetShowMatButton(bool bol)
    {
        ShowMatButton = bol;
    }

    public virtual void SetShowGroupButton(bool bol)
    {
        ShowGroupButton = bol;
    }

    public virtual void SortAccMatbuttonClose()
    {
        SortAccMatbuttonSw(false);
    }
    public virtual void SortAccMatbutton()
    {
        SortAccMatbuttonSw(true);
    }

    /// <summary>
    /// Lays out the toolbar: accessory buttons 130 apart (width) and group or material buttons 120
    /// wide (width2), with unpainted groups at half scale (scal). p counts extra width, in width2
    /// units, opened after the selected accessory, which pushes later accessories right. The layout
    /// works on material or group buttons when ShowSub is true and collapses them when false.
    /// </summary>
    public virtual void SortAccMatbuttonSw(bool ShowSub)
    {   
        Debug.Log("SortAccMatbutton");
        RectTransform[] rf = GetComponent<SuitSlotScript>().AccButtons;
        RectTransform[] rs = GetComponent<SuitSlotScript>().AccButtons;
        float p = 0;
        int width = 130;
        int width2 = 120;
        float scal = 0.5f;
        SubGroupBolder.gameObject.SetActive(false);

        //mat position
        for (int i = 0; i < MatButtons.Length; i++) 
        {
            // Every material button is first parked at y=-1000, out of the row. It is moved back
            // only if it ends up in Tms and an accessory is expanded.
            MatButtons[i].gameObject.SetActive(ShowMatButton);
            MatButtons[i].anchoredPosition = new Vector2(i*width ,-1000);
        }

        var Tms = new RectTransform[0];
        // Material buttons become the large sub-buttons unless the group branch below replaces
        // Tms.
        if (ShowMatButton) { Tms = MatButtons; }

        //group position
        var GroupButtons = GetComponent<ComplexControlScript>().SelectedGroupToggles;
        var PaintedGroup = GetComponent<ComplexControlScript>().PaintedGroup;

        Debug.Log("SortAccMatbutton" + GroupButtons.Length + ShowGroupButton);

        // Group buttons are parked off-row the same way before sorting.
        for (int i = 0; i < GroupButtons.Length; i++) GroupButtons[i].anchoredPosition = new Vector2(i * width, -1000);
        int counterS = 0;

        var SmallGroup = new RectTransform[0];
        int gid;
        if (ShowGroupButton)
        {
            print("PaintedGroup.length"+PaintedGroup.Length);
            // More than one painted group gives one large slot per painted group. A single painted
            // group gets one slot only when its Array2DCScript.Tms is shorter than the first style
            // object's; otherwise there are no large slots.
            if (PaintedGroup.Length > 1)
            {   
                Tms = new RectTransform[PaintedGroup.Length];
            } else if (PaintedGroup.Length > 0 && PaintedGroup[0].GetComponent<Array2DCScript>().Tms.Length < GetComponent<ComplexControlScript>().StyleListObjs[0].GetComponent<Array2DCScript>().Tms.Length)
            {
                Tms = new RectTransform[1];
            }
            else
            {
                Tms = new RectTransform[0];
            } 
            
            for (int i = 0; i < GroupButtons.Length; i++)
            {
                gid = -1;
                for (int j = 0; j < PaintedGroup.Length; j++) { if (PaintedGroup[j] == GroupButtons[i].GetComponent<SelectGroupButton>().GroupObj) gid = j; }
                // A group button not found in PaintedGroup is halved in scale and collected into
                // SmallGroup. A painted one fills Tms in reverse order: with 3 painted groups, gid
                // 0 goes to slot 2 and gid 2 to slot 0.
                if (gid < 0) { GroupButtons[i].localScale = new Vector3(scal, scal, scal); SmallGroup = common.AppendRtmArray(SmallGroup, GroupButtons[i]); }
                else if (PaintedGroup.Length > 1)
                {
                    GroupButtons[i].localScale = new Vector3(1, 1, 1);
                    Tms[PaintedGroup.Length - gid -1] = GroupButtons[i];
                }
                else if (Tms.Length == 1) Tms[0] = GroupButtons[i];
            }
        }

        // The border around sub-buttons appears only when expanding and there are at least two
        // sub-buttons in total.
        SubGroupBolder.gameObject.SetActive(ShowSub && (Tms.Length + SmallGroup.Length > 1));

        //Acc position
        for (int i = 0; i < rf.Length; i++)
        {
            // x = i*130 + p*120 + 3. p is still 0 before the expanded accessory and holds the full
            // expansion after it.
            rf[i].anchoredPosition = new Vector2((i * width + p*width2)+3, 0);

            var rfExp = rf[i].GetComponent<SelObjButtonScript>().ExpIcon;
            rfExp.gameObject.SetActive(false);

            //if the acc has at least two sub-group
            if (ShowSub && (Tms.Length + SmallGroup.Length > 1) && rf[i].GetComponent<Toggle>().isOn)
            {
                // Sub-buttons open only beside an accessory whose toggle is on. p restarts at 0.2
                // as a left gap.
                p = 0.2f;
                rfExp.gameObject.SetActive((Tms.Length + SmallGroup.Length > 1));
                int groupColOE = 0;
                for (counterS = 0; counterS < SmallGroup.Length; counterS++)
                {
                    var counterS2 = counterS / 2;
                    var counterS2m = counterS - counterS / 2 * 2;
                    // Small groups fill two rows by column: index/2 picks the column (60 wide) and
                    // index%2 the row. y = -(row-0.5)*60 gives +30 and -30. Example: index 3 is
                    // column 1, row 1.
                    SmallGroup[counterS].anchoredPosition = new Vector2((i + 0.2f) * width + counterS2 * width2 * scal + width, - (counterS2m - 0.5f) * width2 * scal);
                    SmallGroup[counterS].SetParent(rf[i].parent);
                }

                if (Tms.Length > 0)
                {
                    
                    for (counterS = 0; counterS < Tms.Length; counterS++)
                    {
                        // Large buttons start after the small-group columns.
                        // (SmallGroup.Length+1)/2 is integer division, so 3 small groups make 2
                        // columns and an offset of 120. Each large button adds one unit to p.
                        Tms[counterS].anchoredPosition = new Vector2((i + 0.2f) * width + counterS * width2 + (SmallGroup.Length + 1) / 2 * width2 * scal + width, 0);
                        p += 1;
                        Tms[counterS].SetParent(rf[i].parent);
                        groupColOE = Tms.Length;                       
                    }
                }
                // Example: accessory 1 expanded with 3 small and 2 large buttons gives p = 0.2 + 2
                // + 1 = 3.2. The border is then 3.2*120+145 = 529 wide at x=130, and after the
                // trailing 0.2 gap later accessories shift by 408.
                p += scal * ((SmallGroup.Length + 1) / 2);
                SubGroupBolder.offsetMin = new Vector2(0, 0);
                SubGroupBolder.offsetMax = new Vector2(p * width2 + width + 15, 135);
                SubGroupBolder.anchoredPosition = new Vector2(i * width, 0);
                p += 0.2f;
            }
        }
        Vector2 w = ListContent.offsetMin;
        // Content width is all accessory slots plus the expansion. With 5 accessories and p=3.4
        // that is 650+408 = 1058.
        float wr = rf.Length * width + p * width2;
        ListContent.offsetMax = new Vector2(w.x + wr, 0);
        print("++ToolBarpos" + (SubGroupBolder.offsetMin.x + ListContent.offsetMin.x));
        if (SubGroupBolder.gameObject.activeInHierarchy)
        {
            // When the expanded border starts beyond 250 in content terms, the content is slid
            // left by the excess so the expansion stays near the left edge of the view.
            if ((SubGroupBolder.offsetMin.x + ListContent.offsetMin.x) > 250)
            {
                ListContent.anchoredPosition -= new Vector2((SubGroupBolder.offsetMin.x + ListContent.offsetMin.x) - 250, 0);
            }
        }
    }

    /// <summary>
    /// Selects the materials and color channels of group gid. Example: ColorMatGroup {0,1,1} and
    /// ColorChannelGroup {4,5,6} with gid 1 give MatColorChannel {5,6} and IDs {1,2}. Each new
    /// button gets the index as ChannelID and the channel value for its name and thumbnail.
    /// </summary>
    public virtual void GetMatGroup(int gid)
    {
        print("++GetMatGroup" + gid);
        ClickAndSelectScript clickAndSelectScript = common.CurrentSelected.GetComponent<ClickAndSelectScript>();
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        Material[] matsTemp = clickAndSelectScript.Mats;
        MatGroupMats = new Material[0];
        MatColorChannel = new int[0];
        int[] matColorChannelID = new int[0];
        int i = 0;
        for (i = 0; i < clickAndSelectScript.MatsGroup.Length; i++) 
        {
        // MatsGroup entries are matched against Mats by index, so Mats must be at least as long as
        // MatsGroup.
        if (clickAndSelectScript.MatsGroup[i] == gid) MatGroupMats = common.AppendMatArray(MatGroupMats, matsTemp[i]);
        }
        i = 0;
        for (i = 0; i < clickAndSelectScript.ColorMatGroup.Length; i++)
        {
            if (clickAndSelectScript.ColorMatGroup[i] == gid)
            {
                MatColorChannel = common.AppendIntArray(MatColorChannel, clickAndSelectScript.ColorChannelGroup[i]);
                matColorChannelID = common.AppendIntArray(matColorChannelID, i);
            }
        }

        for (i = 0; i < ChannelButtons.Length; i++)
        {
            Destroy(ChannelButtons[i].gameObject);
        }
        ChannelButtons = new RectTransform[MatColorChannel.Length];

        for (i = 0; i < MatColorChannel.Length; i++)
        {
            RectTransform mb = Instantiate(ChannelButton);
            mb.gameObject.SetActive(true);
            mb.SetParent(ChannelButton.parent);
            mb.localScale = ChannelButton.localScale;
            mb.localRotation = ChannelButton.localRotation;
            // Buttons step 120 right starting at -10; the z of 50 is then overwritten with 0
            // through localPosition.
            mb.anchoredPosition = new Vector3(0 + 120 * i - 10, 0, 50);
            Vector3 v3;
            v3 = mb.localPosition;
            float z;
            int constValue = 0;
            mb.localPosition = v3 = new Vector3(v3.x, v3.y, constValue);
            ChannelButtons[i] = mb;
            mb.GetComponent<ColorChannelButtonScript>().ChannelID = matColorChannelID[i];
            mb.GetComponent<ColorChannelButtonScript>().GlobalControl = this.transform;
            mb.GetComponent<ColorChannelButtonScript>().ChannelNameText.text = objectSlotScript.ColorChannelNamesText[MatColorChannel[i]];
            // The thumbnail is set only when the channel value lies inside ColorChannelThumb;
            // otherwise the template's icon stays.
            if (MatColorChannel[i] < objectSlotScript.ColorChannelThumb.Length) mb.GetComponent<ColorChannelButtonScript>().IconImage.sprite = objectSlotScript.ColorChannelThumb[MatColorChannel[i]];
        }
        // Turns on the first channel button, which fails with an index error when the group has no
        // color channels.
        ChannelButtons[0].GetComponent<Toggle>().isOn = true;
        ChannelButton.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(0 + 100, 0, 0);
    }

    /// <summary>
    /// Builds a vertical list of material buttons, each offset 60*(i-shaving) from the template, so
    /// a brush button sits 60 below it. It sizes ListContent to 70 by 60 per thumbnail.
    /// </summary>
    public virtual void GetMatListButtonsOld()
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        Color[] Tcol = objectSlotScript.ObjectColor;
        int i = 0;
        for (i = 0; i < MatButtons.Length; i++)
        {
            Destroy(MatButtons[i].gameObject);
        }
        MatChannelMode = objectSlotScript.MatGroupThumb.Length > 0;


        int shaving;
        // An object with BrushShave gets one extra leading button for the shave brush.
        if (objectSlotScript.BrushShave != null) shaving = 1;
        else shaving = 0;

        Sprite[] mats;
        if (MatChannelMode)
        {
            mats = objectSlotScript.MatGroupThumb;
            MatButtons = new RectTransform[mats.Length + shaving];
        }
        else
        {
            MatButtons = new RectTransform[Tcol.Length + shaving];
            mats = new Sprite[Tcol.Length];
            for (i = 0; i < mats.Length; i++)
            {
                try
                {
                    mats[i] = objectSlotScript.MatThumb[i];
                } catch (Exception e) {
                    bool delorpteo = false;
                    try
                    {
                        bool delorpteot = objectSlotScript.ObjectThumb.packed;
                        delorpteo = true;
                    }
                    catch (Exception ey) { }
                    print(delorpteo);
                    if (delorpteo) mats[i] = objectSlotScript.ObjectThumb;
                }
            }
        }
        //ObjectColor
        for (i = 0; i < MatButtons.Length; i++)
        {
            RectTransform mb =null;
                mb = Instantiate(MatButton);
            mb.gameObject.SetActive(true);
            mb.SetParent(MatButton.parent);
            mb.localPosition = new Vector3(0, 0, 0);
            mb.localRotation = MatButton.localRotation;
            mb.localScale = MatButton.localScale;
            // i-shaving makes the brush button MatID -1 and the materials 0..n-1, the same IDs
            // that MatID is compared with.
            mb.anchoredPosition = MatButton.anchoredPosition + new Vector2(0, 60*(i-shaving));
            MatButtons[i] = mb;
            mb.GetComponent<SelectSubMatScript>().MatID = i-shaving;
            mb.GetComponent<SelectSubMatScript>().AccObject = common.CurrentSelected;
            mb.GetComponent<SelectSubMatScript>().GlobalControl = this.transform;
            if (i<shaving) mb.GetComponent<SelectSubMatScript>().MatThumb.sprite = objectSlotScript.BrushShaveThumb;
                else mb.GetComponent<SelectSubMatScript>().MatThumb.sprite = mats[i -shaving];
            mb.GetComponent<SelectSubMatScript>().IsBrush = (i < shaving);  
        }
        ListContent.offsetMin = new Vector2(0,0);
        ListContent.offsetMax = new Vector2(70, mats.Length*60);
        print("++++++++++++w" + ListContent.rect.width);
        if (MatChannelMode)
        {
        }
        //ShowMatGroup
        if (MatButtons.Length > 0) MatButtons[0].GetComponent<Toggle>().isOn = true;
        print("+++F+GetAccListButtons+");
    }

    /// <summary>
    /// Rebuilds the material buttons for the current selection and leaves placement to
    /// SortAccMatbutton at the end. With a shave brush and 3 colors it makes 4 buttons with MatIDs
    /// -1, 0, 1 and 2, the first flagged IsBrush.
    /// </summary>
    public virtual void GetMatListButtons()
    {
        Debug.Log("GetMatListButtons");
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        Color[] Tcol = objectSlotScript.ObjectColor;
        int i = 0;
        for (i = 0; i < MatButtons.Length; i++)
        {
            Destroy(MatButtons[i].gameObject);
        }
        // Group thumbnails switch the list to one button per group; otherwise the list has one
        // button per ObjectColor entry, so ObjectColor must not be null.
        MatChannelMode = objectSlotScript.MatGroupThumb.Length > 0;


        int shaving;
        if (objectSlotScript.BrushShave != null) shaving = 1;
        else shaving = 0;

        Sprite[] mats;
        if (MatChannelMode)
        {
            mats = objectSlotScript.MatGroupThumb;
            MatButtons = new RectTransform[mats.Length + shaving];
        }
        else
        {
            MatButtons = new RectTransform[Tcol.Length + shaving];
            mats = new Sprite[Tcol.Length];
            for (i = 0; i < mats.Length; i++)
            {
                try
                {
                    // When MatThumb has no entry for this color, the catch falls back to
                    // ObjectThumb. Reading its packed property is the probe: if that read throws,
                    // the slot stays null.
                    mats[i] = objectSlotScript.MatThumb[i];
                }
                catch (Exception e)
                {
                    bool delorpteo = false;
                    try
                    {
                        bool delorpteot = objectSlotScript.ObjectThumb.packed;
                        delorpteo = true;
                    }
                    catch (Exception ey) { }
                    print(delorpteo);
                    if (delorpteo) mats[i] = objectSlotScript.ObjectThumb;
                }
            }
        }
        //ObjectColor
        for (i = 0; i < MatButtons.Length; i++)
        {
            RectTransform mb = null;
            mb = Instantiate(MatButton);
            mb.gameObject.SetActive(true);
            mb.SetParent(MatButton.parent);
            mb.localRotation = MatButton.localRotation;
            mb.localScale = MatButton.localScale;
            
            MatButtons[i] = mb;
            mb.GetComponent<SelectSubMatScript>().MatID = i - shaving;
            mb.GetComponent<SelectSubMatScript>().AccObject = common.CurrentSelected;
            mb.GetComponent<SelectSubMatScript>().GlobalControl = this.transform;
            if (i < shaving) mb.GetComponent<SelectSubMatScript>().MatThumb.sprite = objectSlotScript.BrushShaveThumb;
            else mb.GetComponent<SelectSubMatScript>().MatThumb.sprite = mats[i - shaving];
            mb.GetComponent<SelectSubMatScript>().IsBrush = (i < shaving);
        }
        print("++++++++++++w" + ListContent.rect.width);
        if (MatChannelMode)
        {
        }
        //ShowMatGroup
        if (MatButtons.Length > 0) MatButtons[0].GetComponent<Toggle>().isOn = true;
        print("+++F+GetMatListButtons+");
        SortAccMatbutton();
    }

    /// <summary>
    /// Replaces the custom shape and info panels with fresh copies from the selected object's
    /// CustomSuitPanelScript. Old copies are destroyed first, so each selection has at most one of
    /// each. With no script or prefab, the default shape panel shows and the info toggle hides.
    /// </summary>
    public virtual void GetCustomPanel()
    {
        ShapeUICustom = false;
        HasInfoPanel = false;
        if (ShapeCustomPanelSub != null) Destroy(ShapeCustomPanelSub.gameObject);
        if (InfoPanelSub != null) Destroy(InfoPanelSub.gameObject);
        CustomSuitPanelScript customSuitPanelScript = common.CurrentSelected.GetComponent<CustomSuitPanelScript>();
        if (customSuitPanelScript != null)
        {
            if (customSuitPanelScript.ShapePanel != null)
            {
                ShapeUICustom = true;
                ShapeCustomPanelSub = Instantiate(customSuitPanelScript.ShapePanel);
                ShapeCustomPanelSub.SetParent(ShapeCustomPanel);
                ShapeCustomPanelSub.gameObject.SetActive(true);
                ShapeCustomPanelSub.localPosition = new Vector3(0, 0, 0);
                ShapeCustomPanelSub.localScale = new Vector3(1, 1, 1);
                // Zero offsets stretch the copy to fill ShapeCustomPanel exactly.
                ShapeCustomPanelSub.offsetMin = new Vector2(0, 0);
                ShapeCustomPanelSub.offsetMax = new Vector2(0, 0);
            }
            if (customSuitPanelScript.InfoPanel != null)
            {
                HasInfoPanel = true;
                InfoPanelSub = Instantiate(customSuitPanelScript.InfoPanel);
                InfoPanelSub.SetParent(InfoPanel);
                InfoPanelSub.gameObject.SetActive(true);
                InfoPanelSub.localPosition = new Vector3(0, 0, 0);
                // The info copy is extended downward by InfoPanelHeight beyond its parent's bottom
                // edge.
                InfoPanelSub.offsetMin = new Vector2(0, 0- customSuitPanelScript.InfoPanelHeight);
                InfoPanelSub.offsetMax = new Vector2(0, 0);
                InfoPanelSub.localScale = new Vector3(1, 1, 1);
            }
        }
        else ShapeUICustom = false;
        ShapeDefaultPanel.gameObject.SetActive(!ShapeUICustom);
        ShapeCustomPanel.gameObject.SetActive(ShapeUICustom);
        InfoPanelToggle.gameObject.SetActive(HasInfoPanel);
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Loads ObjectColor[ColorID] into the three sliders as HSV while EnColor is false, so color
    /// setters reached through slider changes return without tinting.
    /// </summary>
    public virtual void GetIDColor(int ColorID)
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        Color color = objectSlotScript.ObjectColor[ColorID];
        Vector3 hsv = ColorRGB2HSV(color);
        EnColor = false;
        for (int i = 0; i < 3; i++) ColorSlider[i].value = hsv[i];
        EnColor = true;
    }

    /// <summary>
    /// Opens the shave brush panel for the brush button, or runs the fill color panel coroutine
    /// otherwise. Old channel buttons are always removed. For a color material, group mode builds
    /// channel buttons for group MatID, and plain mode treats MatID as the color channel itself.
    /// </summary>
    public virtual void ChangeColorMat(bool isBrush)
    {
        int i = 0;
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        int tmid = MatID;
        if (isBrush) BrushSet.GetComponent<hairColorPaintScript>().ShowFillBrushPanel(true);
        else StartCoroutine(BrushSet.GetComponent<hairColorPaintScript>().ShowFillColorPanel(true));
        for (i = 0; i < ChannelButtons.Length; i++) Destroy(ChannelButtons[i].gameObject);
        ChannelButtons = new RectTransform[0];
        if (!isBrush)
        {
            if (MatChannelMode) GetMatGroup(MatID);
            else
            {
                GetIDColor(MatID);
                ColorTID = MatID;
            }
        }
    }

    /// <summary>
    /// Mask variant: always goes through group mode for MatID, whatever MatChannelMode holds.
    /// </summary>
    public virtual void ChangeMaskColorMat()
    {
        int i = 0;
        int tmid = MatID;
   
        for (i = 0; i < ChannelButtons.Length; i++) Destroy(ChannelButtons[i].gameObject);
        ChannelButtons = new RectTransform[0];
        GetMatGroup(MatID);
    }

    /// <summary>
    /// Sliders are loaded first with write-back off; then ColorTID moves, so later slider edits
    /// tint the new channel.
    /// </summary>
    public virtual void ChangeColorChannel(int ColorID)
    {
        GetIDColor(ColorID);
        ColorTID = ColorID;
    }

    /// <summary>
    /// Rebuilds one slider per morph name, stacked 75 apart from y=-50. It sets the morph flag for
    /// RefShapeSub and keeps the starting values for CancelMorph. ObjectMorph must have at least as
    /// many entries as ObjectMorphNames.
    /// </summary>
    public virtual void GetMorph()
    {
        ObjectSlotScript objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
        int num = objectSlotScript.ObjectMorphNames.Length;
        MorphCountText.text = string.Empty+num;
        ShapePanelSubEn[2] = num > 0;
        int i = 0;
        for (i = 0; i < MorphSlider.Length; i++) Destroy(MorphSlider[i].gameObject);
        MorphSlider = new UnityEngine.UI.Slider[num];
        PreMorphValue = new float[num];
        if (num > 0)
        {
            for (i = 0; i < num; i++)
            {
                UnityEngine.UI.Slider MorphContent = Instantiate(MorphSliderP);
                MorphSlider[i] = MorphContent;
                MorphContent.gameObject.SetActive(true);
                MorphContent.transform.SetParent(MorphSliderP.transform.parent);
                MorphContent.transform.localScale = MorphSliderP.transform.localScale;
                MorphContent.transform.localRotation = MorphSliderP.transform.localRotation;
                // Example: the third slider (i=2) sits at y=-200.
                MorphContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -75 * i - 50, 0);
                Vector3 v3;
                v3 = MorphContent.transform.localPosition;
                float z;
                int constValue = 0;
                MorphContent.transform.localPosition = v3 = new Vector3(v3.x, v3.y, constValue);
                MorphContent.GetComponent<MorphSliderScript>().MorphName.text = objectSlotScript.ObjectMorphNames[i];
                MorphContent.GetComponent<MorphSliderScript>().GlobalControl = this.transform;
                MorphContent.GetComponent<MorphSliderScript>().MorphID = i;
                MorphContent.value = objectSlotScript.ObjectMorph[i];
                PreMorphValue[i] = MorphSlider[i].value;
            }
            RectTransform MorphPanel = MorphSliderP.transform.parent.GetComponent<RectTransform>();
            MorphPanel.offsetMin = new Vector2(0, 0);
            // The panel height grows by 50 per morph plus 30, which is smaller than the 75 spacing
            // used for the sliders.
            MorphPanel.offsetMax = new Vector2(0, 50*num+30);
        }
    }

    public virtual void SwitchType(bool bol)
    {
        Debug.Log("SwitchType" + SelectAccTypeToggle.isOn);
        // The else belongs to the inner if: when bol is true and the type toggle is on, the toggle
        // is turned off; otherwise SelectNone runs. A false bol does nothing.
        if (bol) if (SelectAccTypeToggle.isOn) SelectAccTypeToggle.isOn = false; else SelectNone();
    }

    public virtual void SelectNothing()
    {
        ShowGroupButton = false;
        ShowMatButton = false;
        GetComponent<SuitSlotScript>().AccButton.GetComponent<Toggle>().isOn = true;
    }

    public virtual void SelectNone()
    {
        // Group buttons and the first accessory button are chosen only when AccessoriesSpecial[1]
        // is set and SliderB sits at 0; any other case falls back to the generic AccButton with
        // both button kinds hidden.
        Debug.Log("SelectNone" + (GetComponent<SuitSlotScript>().GetComponent<SuitSlotScript>().AccessoriesSpecial[1] != null) + (SelectAccTypeSliderB.value == 0));
        if (GetComponent<SuitSlotScript>().GetComponent<SuitSlotScript>().AccessoriesSpecial[1] != null && SelectAccTypeSliderB.value == 0)
        {
            ShowGroupButton = true;
            ShowMatButton = false;
            GetComponent<SuitSlotScript>().AccButtons[0].GetComponent<Toggle>().isOn = true;
        }
        else
        {
            ShowGroupButton = false;
            ShowMatButton = false;
            GetComponent<SuitSlotScript>().AccButton.GetComponent<Toggle>().isOn = true;
        }
    }

    public virtual void SelectCurrentAcc()
    {
        if (CSelection != null) SelectAcc(CSelection);
    }

    /// <summary>
    /// Shows the wait state without the logo, then runs the selection coroutine with StopW set so
    /// that coroutine ends the wait.
    /// </summary>
    public virtual void SelectAcc(Transform AccObj)
    {
        this.GetComponent<WaitingLogoScript>().StartWaitingNoLogo();
        StartCoroutine(SelectAcc_y(AccObj, true));
    }

    /// <summary>
    /// The order matters. Brushes are cancelled while common.CurrentSelected still points at the
    /// old object, and the panel is closed and two frames pass before the new object is assigned.
    /// After that the panels are rebuilt. A null AccObj takes the clearing branch.
    /// </summary>
    public virtual IEnumerator SelectAcc_y(Transform AccObj, bool StopW)
    {
        Debug.Log("SelectAcc_y" + AccObj);
        CSelection = AccObj;
        // Collapses any expanded sub-buttons before the selection changes.
        SortAccMatbuttonClose();
        if (common.CurrentSelected != null)
        {//cancel brush
            yield return StartCoroutine(BrushSet.GetComponent<hairColorPaintScript>().CancelBrush_y());
            yield return StartCoroutine(this.GetComponent<SquashMeshScript>().CancelBrush_y());
        }
        ShowingMagnet(false);
        ClosePanelToggle.isOn = true;
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitFrame());

        common.CurrentSelected = CSelection;

        //restet panel stat
        EditARcanvas.GetComponent<EditArUIScript>().RefToolToggle(CSelection);
        BrushSet.GetComponent<hairColorPaintScript>().ShowNoBrush(true);

        //reset tool panels
        if (common.CurrentSelected != null)
        {
            print(common.CurrentSelected);
            Debug.Log("SwitchType" + SelectAccTypeToggle.isOn);
            var clickAndSelectScript = common.CurrentSelected.GetComponent<ClickAndSelectScript>();
            var objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
            var squashSetScript = common.CurrentSelected.GetComponent<SquashSetScript>();
            var complexAcc = common.CurrentSelected.GetComponent<ComplexAcc>();
            SelectAccTypeToggle.isOn = true;
            // Complex accessories put the camera in mask mode; others use no-touch mode.
            if (complexAcc != null) GetComponent<CameraControllScript>().SetMaskMode(true);
            else GetComponent<CameraControllScript>().SetNoTouchMode(true);
            MatID = 0;
            print("+hairModify+176+" + clickAndSelectScript);

            if (clickAndSelectScript != null)
            {
                var matsTemp = clickAndSelectScript.Mats;
                hairMaterial = new Material[0];
                // Keeps the materials in group MatID (0 here), plus any whose index lies past the
                // end of MatsGroup. Example: 4 materials with MatsGroup {0,1,0} keep indices 0, 2
                // and 3.
                for (int int1 = 0; int1 < matsTemp.Length; int1++) if (clickAndSelectScript.MatsGroup == null || clickAndSelectScript.MatsGroup.Length <= int1) hairMaterial = common.AppendMatArray(hairMaterial, matsTemp[int1]);
                    else if (clickAndSelectScript.MatsGroup[int1] == MatID) hairMaterial = common.AppendMatArray(hairMaterial, matsTemp[int1]);

                ColorCountText.text = string.Empty + objectSlotScript.ObjectColor.Length;
                hairModel = clickAndSelectScript.NeedRestore;
                
                GetMorph();
                GetComponent<ProMatScript>().ProMat = clickAndSelectScript.ProMats;
                if (clickAndSelectScript.ProMats.Length > 0)
                {
                    GetComponent<ProMatScript>().ThisAcc = common.CurrentSelected;
                    GetComponent<ProMatScript>().GetAllValues();
                }
                else GetComponent<ProMatScript>().ClearAll();
                // The three color sliders show only when the object has a ClickAndSelectScript;
                // the else branch hides them and removes the morph sliders.
                for (int int2 = 0; int2 < 3; int2++) ColorSlider[int2].gameObject.SetActive(true);
                if (complexAcc != null) 
                {
                    HasMatValue.gameObject.SetActive(true);
                    BrushSet.GetComponent<hairColorPaintScript>().ComplexMode = true;
                } else 
                {
                    HasMatValue.gameObject.SetActive(false);
                    BrushSet.GetComponent<hairColorPaintScript>().ComplexMode = false;
                }
            }else
            { hairMaterial = new Material[0]; hairModel = new Transform[0];
                for (int int2 = 0; int2 < 3; int2++) ColorSlider[int2].gameObject.SetActive(false);
                for (int int2 = 0; int2 < MorphSlider.Length; int2++) Destroy(MorphSlider[int2].gameObject);
                MorphSlider = new UnityEngine.UI.Slider[0];
            }

            CSelection = common.CurrentSelected;
            // The brush coroutine is awaited so brush state is ready before the buttons are
            // rebuilt.
            yield return StartCoroutine(BrushSet.GetComponent<hairColorPaintScript>().GetAccBrush_y(objectSlotScript.BrushShave));

            if (objectSlotScript != null)
            {
                for (int int1 = 0; int1 < SelectedAccSp.Length; int1++) SelectedAccSp[int1].sprite = objectSlotScript.ObjectThumb;
            }
            SetShowGroupButton(complexAcc != null);
            if (complexAcc == null)
            {
                GetComponent<ComplexControlScript>().ShowToolBar();
                BrushSet.GetComponent<hairColorPaintScript>().ComplexMode = false;
                
            }
            else
            {
                BrushSet.GetComponent<hairColorPaintScript>().BrushMode = false;
                BrushSet.GetComponent<hairColorPaintScript>().ComplexMode = true;
            }
            
            // Plain accessories get material buttons. Complex ones drop all material buttons and
            // rebuild style buttons and group toggles, and the group toggles are awaited before
            // the final layout.
            if (common.CurrentSelected != null && common.CurrentSelected.GetComponent<ComplexAcc>() == null)
            {
                GetMatListButtons();
            }
            else
            {
                for (int i = 0; i < MatButtons.Length; i++) Destroy(MatButtons[i].gameObject);
                MatButtons = new RectTransform[0];
                GetComponent<ComplexControlScript>().DupleStyleButtons();
                yield return StartCoroutine(GetComponent<ComplexControlScript>().DupleGroupToggles_y());
            }

            GetCustomPanel();
            // Later checks override earlier ones: 3 by default, 5 for complex objects, 2 when a
            // shave brush exists, and 4 when ObjectSlot is -1 or ObjectOverSlotIDs equals {1}
            // under the runtime equality helper.
            int shaveadd = 3;
            if (complexAcc != null) shaveadd = 5;
            if (objectSlotScript.BrushShave != null) shaveadd = 2;
            if (objectSlotScript.ObjectSlot == -1 || RuntimeServices.op_Equality(objectSlotScript.ObjectOverSlotIDs, new[] { 1 })) shaveadd = 4;
            SelectAccTypeSlider.value = shaveadd;
        }
        else
        {
            GetComponent<CameraControllScript>().SetNoTouchMode(true);
            ShowGroupButton = false;
            ShowMatButton = false;
            BrushSet.GetComponent<hairColorPaintScript>().GetAccBrush((Transform)null);
            GetComponent<ProMatScript>().ClearAll1();
        }
        // The final layout runs with sub-buttons expanded, and the type toggle is reset after it.
        SortAccMatbutton();
        SelectAccTypeToggle.isOn = false;
        yield return StartCoroutine(common.WaitFrame());
        // The wait state ends one frame after the layout unless a full wait is active.
        if (StopW && (! this.GetComponent<WaitingLogoScript>().isFullWaiting))this.GetComponent<WaitingLogoScript>().StopSWaiting("SelectAcc_y");
    }

    public virtual void Update()
    {
        // Starts one thumbnail update per release of the left mouse button after a mask color
        // change, then clears the flag.
        if (Input.GetMouseButtonUp(0) && SettingMaskColor)
        {
            StartCoroutine(this.GetComponent<ComplexControlScript>().UpDateThumb_y());
            SettingMaskColor = false;
        }
    }

    /// <summary>
    /// Polling form of the refresh. It does its work only when common.CurrentSelected is non-null
    /// and differs from CSelection, and CSelection is updated at the end so the next call skips it.
    /// The material button colors are refreshed on every call.
    /// </summary>
    public virtual void UpdateX()
    {
        if (CSelection != common.CurrentSelected && common.CurrentSelected != null)
        {
            print(common.CurrentSelected);
            var clickAndSelectScript = common.CurrentSelected.GetComponent<ClickAndSelectScript>();
            var objectSlotScript = common.CurrentSelected.GetComponent<ObjectSlotScript>();
            var squashSetScript = common.CurrentSelected.GetComponent<SquashSetScript>();
            MatID = 0;
            print("+hairModify+176+" + clickAndSelectScript);

            bool isMagni = squashSetScript != null;
            // Magnets count only when the object has a SquashSetScript that reports at least one
            // magnet.
            if (isMagni) { isMagni = squashSetScript.GetAllmagnets().Length > 0; }
            ShapePanelSubEn[1] = isMagni;
            HasMagnet.gameObject.SetActive(isMagni);
            NoMagnet.gameObject.SetActive(!isMagni);
            bool hasFree = false;
            ColorCountText.text = "0";
            try
            {
                hasFree = objectSlotScript.FreeMoves.Length > 0;
                FreeMoveCountText.text = string.Empty+objectSlotScript.FreeMoves.Length;                
            }catch (Exception e) { }
            ShapePanelSubEn[3] = hasFree;
            HasFreeMove.gameObject.SetActive(hasFree);
            NoFreeMove.gameObject.SetActive(!hasFree);

            if (clickAndSelectScript != null)
            {
                var matsTemp = clickAndSelectScript.Mats;
                hairMaterial = new Material[0];
                for (int int1 = 0; int1 < matsTemp.Length; int1++) if (clickAndSelectScript.MatsGroup == null || clickAndSelectScript.MatsGroup.Length <= int1) hairMaterial = common.AppendMatArray(hairMaterial, matsTemp[int1]);
                else if (clickAndSelectScript.MatsGroup[int1] == MatID) hairMaterial = common.AppendMatArray(hairMaterial, matsTemp[int1]);

                ColorCountText.text = string.Empty+objectSlotScript.ObjectColor.Length;
                hairModel = clickAndSelectScript.NeedRestore;
                // Loads the colors of material 0 before the morphs, since MatID was just reset.
                ChangeColorMat(false);
                GetMorph();
                // A ref local, so the assignment on the next line writes straight into flag slot
                // 0.
                ref var ush = ref ShapePanelSubEn[0];
                ush = clickAndSelectScript.MatPresetTextObj.Length > 0;
                HasProMat.gameObject.SetActive(clickAndSelectScript.MatPresetTextObj.Length > 0);
                NoProMat.gameObject.SetActive(clickAndSelectScript.ProMats.Length <= 0);
                GetComponent<ProMatScript>().ProMat = clickAndSelectScript.ProMats;
                if (clickAndSelectScript.ProMats.Length > 0)
                {
                    GetComponent<ProMatScript>().ThisAcc = common.CurrentSelected;
                    GetComponent<ProMatScript>().GetAllValues();
                }
                for (int int2 = 0; int2 < 3; int2++) ColorSlider[int2].gameObject.SetActive(true);
                // Runs after flags 0 to 3 are set (1 and 3 above, 0 here, 2 in GetMorph), because
                // it reads all of them.
                RefShapeSub();
            }
            else
            {
                hairMaterial = new Material[0]; hairModel = new Transform[0];
                for (int int2 = 0; int2 < 3; int2++) ColorSlider[int2].gameObject.SetActive(false);
                for (int int2 = 0; int2 < MorphSlider.Length; int2++) Destroy(MorphSlider[int2].gameObject);
                MorphSlider = new UnityEngine.UI.Slider[0];
            }



            if (objectSlotScript != null)
            {
                for (int int1 = 0; int1 < SelectedAccSp.Length; int1++) SelectedAccSp[int1].sprite = objectSlotScript.ObjectThumb;
            }

            CSelection = common.CurrentSelected;
        }
        int int44;
        for (int44 = 0; int44 < MatButtons.Length; int44++)
        {
            int p = MatButtons[int44].GetComponent<SelectSubMatScript>().MatID;
            // Highlights the button whose MatID matches the current one in light blue and dims the
            // others. With a shave brush present, MatID -1 selects the brush button.
            if (MatID == p) MatButtons[int44].GetComponent<Image>().color = new Color(0.5f, 0.9f, 1, 1);
            else MatButtons[int44].GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 0.7f);
        }
    }

    public virtual void Main()
    {
    }
}
#pragma warning restore 109, 1591
