/*
 * Drives a stamp-and-eraser editing stage for a photo by rendering scene layers through a cloned
 * camera into temporary render textures and reading them back into Texture2D captures that are fed
 * to shared photo materials. InitStamp must run first: it clones tmpCam2D from theCamRender,
 * captures the cropped photo, the JSON mask and the base image, creates the stamp and eraser
 * textures, then runs eraser and stamp completions before it sets ChangeMode. After that, toggle
 * callbacks switch between stamp, eraser, move, light and liquify modes. Leaving light or liquify
 * re-captures the base image through CapBaseImage_y, and entering or leaving the eraser completes
 * the stamp through CompleteNewStamp_y, which can call CapCompImage_y. The flags initing,
 * ChangeMode, LightMode, EraserMode and StampChanged gate which of these paths run, and
 * ReverseInitStamp_y with KillStamps_y tears the stage down again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StampControllScript : MonoBehaviour
{
    /// <summary>
    /// Pointer position in the current frame; MoveStamp uses its difference from PreMousePos, so
    /// both must be updated together or the stamp jumps.
    /// </summary>
    public Vector2 CurMousePos;

    /// <summary>
    /// Pointer position from the previous event or frame; BeginDrag sets it equal to CurMousePos so
    /// the first move of a drag has a zero delta.
    /// </summary>
    public Vector2 PreMousePos;

    /// <summary>
    /// In UpdateX this becomes true on the first frame the mouse button is held, and that frame
    /// resets PreMousePos so the first delta is zero; a second touch clears it again.
    /// </summary>
    public bool ShiftPressed;

    /// <summary>
    /// Copy of ShiftPressed taken at the end of each UpdateX pass.
    /// </summary>
    public bool PreShiftPressed;

    /// <summary>
    /// True only after SetPaintMode(0); Drag and UpdateX move the stamp only while it is set, and
    /// Update then steers PointerFlash to Buttons[3] instead of Buttons[2].
    /// </summary>
    public bool MoveMode;

    public Camera Camera2D;

    /// <summary>
    /// Used by UpdateX to turn the pointer into viewport coordinates, which limit where a held
    /// press moves the stamp.
    /// </summary>
    public Camera CameraView;

    public Transform CanvasObj;

    public Transform StampObj;

    public Transform StampComp;

    public Transform StampRObj;

    public Transform StampR2Obj;

    public Material StampMaskMat;

    public Material StampPaintMat;

    public Transform PaintControll;

    public Transform LiqufyControll;

    /// <summary>
    /// Made the active render texture by CompleteNewStamp_y, and its width and height size the mask
    /// read taken from canvasMaskRT.
    /// </summary>
    public RenderTexture canvasTexture;

    /// <summary>
    /// Read into a new texture that becomes EraserMap each time CompleteNewStamp_y runs in mode 1.
    /// </summary>
    public RenderTexture canvasMaskRT;

    /// <summary>
    /// Its children are destroyed by CompleteNewStamp_y, CancelStamp_y and KillStamps_y, so
    /// anything parented here lasts only until the next stamp is completed or cancelled.
    /// </summary>
    public Transform brushContainer;

    /// <summary>
    /// Reset to 0 by InitStamp and raised to 1 when leaving eraser mode with a count of zero.
    /// </summary>
    public int StampCount;

    public Transform GlobalControl;

    /// <summary>
    /// Shared materials whose texture is switched between PhotoImageCroped, finalImageBase and
    /// finalImage as captures finish. Index 1 also gets PhotoImageCroped in eraser mode and is
    /// cloned for the JSON mask, so the array needs at least two entries.
    /// </summary>
    public Material[] PhotoMats;

    /// <summary>
    /// Entry 0 carries a Toggle that is switched on when stamp mode starts; entries 2 and 3 are
    /// hidden in eraser mode and serve as PointerFlash targets.
    /// </summary>
    public RectTransform[] Buttons;

    public RectTransform StampUiPanel;

    public Transform HairImageBase;

    /// <summary>
    /// Set to 0 in stamp mode and to 5 in eraser mode.
    /// </summary>
    public float StampPush;

    public UnityEngine.UI.Image CanvasArea;

    public RectTransform CanvasAreaTM;

    /// <summary>
    /// True between SetEraserMode_y(1) and SetEraserMode_y(0); the entry and exit work there runs
    /// only when this flag actually changes.
    /// </summary>
    public bool EraserMode;

    /// <summary>
    /// Reused if already set, otherwise cloned from StampObj by InitStamp; it shows
    /// PhotoImageCroped with EraserMap as its mask and is hidden during composite captures.
    /// </summary>
    public Transform EraseCanvas;

    public Material CanvasMat;

    public Material TranMat;

    public Material MaskMat;

    public Material StampCompMat;

    public Material StampCompRenderMat;

    public Material EraserCompMat;

    /// <summary>
    /// Starts as a copy of the cleared StampImage and is replaced by a read-back of canvasMaskRT
    /// whenever CompleteNewStamp_y runs in mode 1.
    /// </summary>
    public Texture2D EraserMap;

    public Texture2D PhotoImage;

    /// <summary>
    /// Photo captured once by InitStamp with the hair planes, photo crop plane, StampComp and
    /// JsonMask hidden; eraser paths show it on PhotoMats[1] and EraseCanvas.
    /// </summary>
    public Texture2D PhotoImageCroped;

    public Transform PhotoPlaneCroped;

    /// <summary>
    /// First composite captured by CapCompImage_y; stamp mode shows it on every PhotoMats entry and
    /// on StampObj's shared material.
    /// </summary>
    public Texture2D finalImage;

    /// <summary>
    /// Captured by CapBaseImage_y and pushed to every PhotoMats entry; a new texture replaces it on
    /// each call.
    /// </summary>
    public Texture2D finalImageBase;

    /// <summary>
    /// Third capture in CapCompImage_y, taken while StampComp draws the paint capture as a decal;
    /// becomes StampComp's texture after completions in modes other than 1.
    /// </summary>
    public Texture2D StampCompImage;

    /// <summary>
    /// Second capture in CapCompImage_y, taken with the photo, hair, mask, face, canvas and
    /// StampComp objects hidden.
    /// </summary>
    public Texture2D StampCompPaintImage;

    /// <summary>
    /// Captured once in InitStamp with only layer 0 rendered, then set on the JSON mask as
    /// _Decal1Mask.
    /// </summary>
    public Texture2D fMaskImage;

    public Texture2D TransImage;

    /// <summary>
    /// Full render size after InitStamp and half width and height after each CompleteNewStamp_y;
    /// CancelStamp_y reads its pixels, so it must exist before a cancel.
    /// </summary>
    public Texture2D StampImage;

    /// <summary>
    /// InitStamp appends the face image, so entry 0 is that clone; CapCompImage_y toggles
    /// AllStampComp[0] and throws on the empty array KillStamps_y leaves behind.
    /// </summary>
    public Transform[] AllStampComp;

    /// <summary>
    /// Template that tmpCam2D is cloned from; its culling mask is read before captures and restored
    /// onto tmpCam2D afterwards.
    /// </summary>
    public Camera theCamRender;

    /// <summary>
    /// True while in light or liquify mode; SetStampOnP_y and SetEraserOnP re-capture the base
    /// image before leaving it.
    /// </summary>
    public bool LightMode;

    /// <summary>
    /// Line objects whose end points come from DrawLineScript targets; InitStamp,
    /// ReverseInitStamp_y and TestJ restyle them in turn.
    /// </summary>
    public Transform[] JsonEdge;

    public Material JsonEdgeMat;

    public Material JsonEdgeMatA;

    public Material JsonEdgeMatB;

    public Material JsonLineMat;

    public Material photoAllMat;

    public Material AlphaMat;

    public Transform JsonMask;

    public Transform[] PlaneHair;

    public UnityEngine.UI.Toggle[] ToggleStamp;

    public UnityEngine.UI.Toggle[] ToggleAdd;

    /// <summary>
    /// Index of the last ToggleStamp found on by GetCurrentMode; if none is on it keeps its earlier
    /// value.
    /// </summary>
    public int ToggleStampID;

    /// <summary>
    /// Copied from RenderImageScript in InitStamp; its width and height size every capture texture
    /// and temporary render texture.
    /// </summary>
    public Rect RenderArea;

    public Transform FaceCropBase;

    public Texture2D TMPImage;

    /// <summary>
    /// Camera cloned from theCamRender by InitStamp and used for every read-back; KillStamps_y
    /// destroys it, so captures need a fresh InitStamp after a reset.
    /// </summary>
    public Camera tmpCam2D;

    /// <summary>
    /// Cameras that InitStamp enables one per frame and KillStamps_y disables together.
    /// </summary>
    public Camera[] CamOffInRender;

    public Color StampColor;

    public Color EraserColor;

    public Transform[] StampPlanes;

    public Material[] StampPlanesMat;

    public Material[] StampPlanesAlphaMat;

    public string[] StampMatMask;

    /// <summary>
    /// False until InitStamp finishes; SetStampOn, SetEraserOn and SetEraserOnAnswer ignore calls
    /// while it is false, so toggles changed during setup start no mode switch.
    /// </summary>
    public bool ChangeMode;

    /// <summary>
    /// True for the whole of InitStamp; while set, capture code waits longer, StopWaiting_y calls
    /// are skipped and SetEraserOn returns at once.
    /// </summary>
    public bool initing;

    /// <summary>
    /// Set by Drag while ToggleStamp[0] is on and cleared by CompleteNewStamp_y and CancelStamp_y;
    /// when it is set, SetEraserOn asks before switching to the eraser.
    /// </summary>
    public bool StampChanged;

    public RectTransform ImagePointer;

    /// <summary>
    /// Placed at the release point by EndDrag and moved toward a button by Update; SetPaintMode and
    /// the eraser answer handlers hide it.
    /// </summary>
    public RectTransform PointerFlash;

    /// <summary>
    /// Switches every CamOffInRender camera off in one call; KillStamps_y uses it after freeing the
    /// textures.
    /// </summary>
    public virtual void DisableAllCam()
    {
        for (int i = 0; i < CamOffInRender.Length; i++)
            CamOffInRender[i].enabled = false;
    }

    /// <summary>
    /// Enables one camera per frame, waiting for end of frame after each, so with three cameras the
    /// coroutine spans three frames; InitStamp waits for it to finish.
    /// </summary>
    public virtual IEnumerator EnableAllCam()
    {
        for (int i = 0; i < CamOffInRender.Length; i++)
        {
            CamOffInRender[i].enabled = true;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Adds one to common.proceValue only when ProceP is true, records the current time in
    /// common.CacuTime, then waits until the frame has finished rendering.
    /// </summary>
    public virtual IEnumerator WaitFrame(bool ProceP)
    {
        if (ProceP)
            common.proceValue += 1;
        common.CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Builds an off-center perspective projection whose side planes pass through left, right,
    /// bottom and top at the near plane. For left -1, right 1, bottom -1, top 1, near 1 and far 3
    /// the terms are x 1, y 1, a 0, b 0, c -2 and d -3. Setting m32 to -1 copies negated eye-space
    /// z into w for the perspective divide. Equal left and right, top and bottom, or near and far
    /// divide by zero and give infinite or NaN entries.
    /// </summary>
    public virtual Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x = 2.0f * near / (right - left);
        float y = 2.0f * near / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -2.0f * far * near / (far - near);
        float e = -1.0f;
        return new Matrix4x4 {
            m00 = x,
            m10 = 0.0f,
            m20 = 0.0f,
            m30 = 0.0f,
            m01 = 0.0f,
            m11 = y,
            m21 = 0.0f,
            m31 = 0.0f,
            m02 = a,
            m12 = b,
            m22 = c,
            m32 = e,
            m03 = 0.0f,
            m13 = 0.0f,
            m23 = d,
            m33 = 0.0f
        };
    }

    /// <summary>
    /// Starts flashing on StampRObj and JsonMask; FlashOff clears the same two flags.
    /// </summary>
    public virtual void FlashOn()
    {
        StampRObj.GetComponent<flashColorScript>().flash = true;
        JsonMask.GetComponent<flashColorScript>().flash = true;
    }

    public virtual void FlashOff()
    {
        StampRObj.GetComponent<flashColorScript>().flash = false;
        JsonMask.GetComponent<flashColorScript>().flash = false;
    }

    /// <summary>
    /// Selects the active tool: 0 moves the stamp, 1 and 2 activate PaintControll with StampRObj
    /// shown and flashing, 3 is light mode and 4 activates LiqufyControll. Each case also sets
    /// MoveMode and the flash flags of StampObj and JsonMask. A value outside 0 to 4 changes none
    /// of these, but PointerFlash is still hidden.
    /// </summary>
    public virtual void SetPaintMode(int fmode)
    {
        switch (fmode)
        {
            case 0:
                PaintControll.gameObject.SetActive(false);
                LiqufyControll.gameObject.SetActive(false);
                MoveMode = true;
                StampRObj.gameObject.SetActive(false);
                StampObj.GetComponent<flashColorScript>().flash = false;
                JsonMask.GetComponent<flashColorScript>().flash = false;
                break;
            case 1:
                PaintControll.gameObject.SetActive(true);
                LiqufyControll.gameObject.SetActive(false);
                MoveMode = false;
                StampRObj.gameObject.SetActive(true);
                StampObj.GetComponent<flashColorScript>().flash = true;
                JsonMask.GetComponent<flashColorScript>().flash = true;
                break;
            case 2:
                PaintControll.gameObject.SetActive(true);
                LiqufyControll.gameObject.SetActive(false);
                MoveMode = false;
                StampRObj.gameObject.SetActive(true);
                StampObj.GetComponent<flashColorScript>().flash = true;
                JsonMask.GetComponent<flashColorScript>().flash = true;
                break;
            case 3:
                PaintControll.gameObject.SetActive(false);
                LiqufyControll.gameObject.SetActive(false);
                MoveMode = false;
                StampRObj.gameObject.SetActive(false);
                StampObj.GetComponent<flashColorScript>().flash = false;
                JsonMask.GetComponent<flashColorScript>().flash = false;
                break;
            case 4:
                PaintControll.gameObject.SetActive(false);
                LiqufyControll.gameObject.SetActive(true);
                MoveMode = false;
                StampRObj.gameObject.SetActive(false);
                StampObj.GetComponent<flashColorScript>().flash = false;
                JsonMask.GetComponent<flashColorScript>().flash = false;
                break;
        }
        // Mode 3 skips this call, which keeps SetLightMode(true), itself a caller of
        // SetPaintMode(3), from recursing.
        if (fmode != 3)
            SetLightMode(false);
        PointerFlash.gameObject.SetActive(false);
    }

    /// <summary>
    /// The bool argument is not read, so the same mode is selected whether the caller passes true
    /// or false; the two setters below behave the same way.
    /// </summary>
    public virtual void SetPaintAdd(bool bol)
    {
        SetPaintMode(1);
    }

    public virtual void SetPaintSub(bool bol)
    {
        SetPaintMode(2);
    }

    public virtual void SetPaintMove(bool bol)
    {
        SetPaintMode(0);
    }

    /// <summary>
    /// Switches between stamp (0) and eraser (1). Completion work runs only when EraserMode
    /// actually changes, so a repeated call just reapplies the outline colour and, for 0, the
    /// buttons and PhotoMats textures.
    /// </summary>
    public virtual IEnumerator SetEraserMode_y(int fmode)
    {
        print("++++SetEraserMode" + fmode + "EraserMode" + EraserMode);
        switch (fmode)
        {
            case 0:
                Buttons[2].gameObject.SetActive(true);
                Buttons[3].gameObject.SetActive(true);
                StampRObj.gameObject.SetActive(true);
                if (EraserMode == true)
                {
                    EraserMode = false;
                    StampPush = 0;
                    print(StampCount);
                    // Leaving the eraser guarantees a count of at least 1: 0 becomes 1 while 3
                    // stays 3.
                    if (StampCount == 0)
                        StampCount = 1;
                    // Mode 1 completion reads canvasMaskRT into EraserMap and clears StampImage
                    // before the toggles and paint mode are reset.
                    yield return StartCoroutine(CompleteNewStamp_y(1, "SetEraserMode" + fmode));
                    ToggleAdd[0].isOn = true;
                    ToggleAdd[1].isOn = false;
                    ToggleAdd[2].isOn = false;
                    SetPaintMode(1);
                }

                StampObj.GetComponent<flashColorScript>().Color1 = StampColor;
                int i = 0;
                // Stamp mode shows the last composite, so every photo material gets finalImage
                // under both the custom _MainTexture slot and mainTexture.
                while (i < PhotoMats.Length)
                {
                    PhotoMats[i].SetTexture("_MainTexture", (this).finalImage);
                    PhotoMats[i].mainTexture = finalImage;
                    i++;
                }

                break;
            case 1:
                Buttons[2].gameObject.SetActive(false);
                Buttons[3].gameObject.SetActive(false);
                if (EraserMode == false)
                {
                    EraserMode = true;
                    StampPush = 5.0f;
                    // Mode 2 completion captures the composite and puts PhotoImageCroped on
                    // PhotoMats[1] before eraser painting starts.
                    yield return StartCoroutine(CompleteNewStamp_y(2, "SetEraserMode" + fmode));
                    ToggleAdd[0].isOn = true;
                    ToggleAdd[1].isOn = false;
                    ToggleAdd[2].isOn = false;
                    SetPaintMode(1);
                }

                StampObj.GetComponent<flashColorScript>().Color1 = EraserColor;
                StampObj.GetComponent<flashColorScript>().flash = true;
                JsonMask.GetComponent<flashColorScript>().flash = false;
                break;
        }
        yield break;
    }

    /// <summary>
    /// Captures the base image: renders tmpCam2D into a temporary render texture of RenderArea
    /// size, reads it into a new finalImageBase and gives that to every PhotoMats entry. It then
    /// unloads unused assets, returns the UI to entry 0 and shows the stamp again. tmpCam2D must
    /// exist, so InitStamp has to have run; Ffrom only labels the log output.
    /// </summary>
    public virtual IEnumerator CapBaseImage_y(string Ffrom)
    {
        print("+++CapBaseImage+from:" + Ffrom);
        StampObj.gameObject.SetActive(false);
        Texture2D jsonMap = GlobalControl.GetComponent<hh>().Jmap;
        int imageWidth = jsonMap.width;
        int imageHeight = jsonMap.height;
        float renderWidth = RenderArea.width;
        float renderHeight = RenderArea.height;
        Rect renderRect = new Rect(0, 0, renderWidth, renderHeight);
        JsonMask.GetComponent<flashColorScript>().flash = false;
        int cullingMask = theCamRender.cullingMask;
        PhotoPlaneCroped.gameObject.SetActive(true);
        // One frame is held with mask 512 alone, then the saved mask of theCamRender plus 131072
        // is used; 131072 equals 1 shifted left by 17, the layer InitStamp gives JsonMask and the
        // face image.
        tmpCam2D.cullingMask = 512;
        yield return StartCoroutine(common.HoldFrame());
        tmpCam2D.cullingMask = cullingMask | 131072;
        yield return StartCoroutine(common.WaitAndLongClear());
        yield return StartCoroutine(common.WaitFrame());
        this.finalImageBase = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.ARGB32, false, true);
        this.finalImageBase.name = "StampfinalImageCapBase";
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        tmpCam2D.enabled = true;
        // Temporary texture with a 16-bit depth buffer, ARGB32 colour, linear read/write and one
        // sample; it is released again at the end of the read-back.
        RenderTexture renderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
        tmpCam2D.targetTexture = renderTexture;
        print("++++++++cap finalImage+CapBaseImage+from:" + Ffrom);
        yield return StartCoroutine(common.WaitFrame());
        // ReadPixels copies from whichever render texture is active, so the camera's target is
        // made active only after a frame has rendered into it; the rectangle starts at the origin
        // and covers the whole render size.
        RenderTexture.active = renderTexture;
        finalImageBase.ReadPixels(renderRect, 0, 0);
        finalImageBase.Apply();
        yield return StartCoroutine(common.HoldFrame());
        print("+++++++F+cap finalImage+CapBaseImage+from:" + Ffrom);
        finalImageBase.name = "StampfinalImageCapBase2";
        // Active and target are cleared before the release so nothing keeps reading from or
        // drawing into the returned temporary texture.
        RenderTexture.active = null;
        tmpCam2D.targetTexture = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        yield return StartCoroutine(common.HoldFrame());
        // tmpCam2D ends with theCamRender's mask as read at the start, not with whatever mask
        // tmpCam2D held before.
        tmpCam2D.cullingMask = cullingMask;
        tmpCam2D.enabled = false;
        int i = 0;
        while (i < PhotoMats.Length)
        {
            PhotoMats[i].SetTexture("_MainTexture", finalImageBase);
            PhotoMats[i].mainTexture = finalImageBase;
            i++;
        }

        yield return StartCoroutine(common.WaitIosSeconds());
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        print("+++System.GC.Collect+CapBaseImage+from:" + Ffrom);
        yield return new WaitForEndOfFrame();
        System.GC.Collect();
        yield return new WaitForEndOfFrame();
        // new int[1] is a one-element array holding 0, selecting UI entry 0, where light mode
        // passes 1 and liquify passes 2.
        StampUiPanel.GetComponent<UISwitchScript>().SwitchUI(new int[1]);
        StampRObj.GetComponent<flashColorScript>().flash = true;
        StampRObj.GetComponent<Renderer>().enabled = true;
        StampObj.gameObject.SetActive(true);
        print("+++F+CapBaseImage+from:" + Ffrom);
        yield break;
    }

    /// <summary>
    /// Only true has an effect: it records the selected toggle, switches the UI to entry 1, stops
    /// all flashing, hides StampRObj's renderer and enters paint mode 3 with LightMode set, so a
    /// later return to stamp or eraser re-captures the base image.
    /// </summary>
    public virtual void SetLightMode(bool fmode)
    {
        if (fmode)
        {
            GetCurrentMode();
            StampUiPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {1});
            StampRObj.GetComponent<flashColorScript>().flash = false;
            StampObj.GetComponent<flashColorScript>().flash = false;
            StampRObj.GetComponent<Renderer>().enabled = false;
            JsonMask.GetComponent<flashColorScript>().flash = false;
            SetPaintMode(3);
            LightMode = true;
            ImagePointer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works only after InitStamp has set ChangeMode; the switch runs as a coroutine because the
    /// captures span several frames.
    /// </summary>
    public virtual void SetStampOn(bool Bol)
    {
        if (ChangeMode)
            StartCoroutine(SetStampOnP_y(Bol));
    }

    /// <summary>
    /// On true, shows the waiting logo and, when coming from light or liquify, re-captures the base
    /// image. It then clears LightMode, activates PaintControll and goes through
    /// SetEraserMode_y(0), which completes the eraser if it was active. The waiting logo is stopped
    /// here only outside InitStamp, and false does nothing.
    /// </summary>
    public virtual IEnumerator SetStampOnP_y(bool Bol)
    {
        if (Bol)
        {
            GlobalControl.GetComponent<WaitingLogoScript>().StartWaitingNoBG();
            if (!GlobalControl.GetComponent<WaitingLogoScript>().isFullWaiting)
                common.proceValueM = 10;
            if (LightMode)
            {
                StampObj.gameObject.SetActive(false);
                yield return StartCoroutine(common.HoldFrame());
                yield return StartCoroutine(CapBaseImage_y("SetStampOn"));
                StampComp.gameObject.SetActive(true);
                StampObj.gameObject.SetActive(true);
                yield return StartCoroutine(common.HoldFrame());
            }

            GetCurrentMode();
            LightMode = false;
            PaintControll.gameObject.SetActive(true);
            LiqufyControll.gameObject.SetActive(false);
            yield return StartCoroutine(SetEraserMode_y(0));
            StampRObj.GetComponent<flashColorScript>().flash = true;
            StampObj.GetComponent<flashColorScript>().flash = true;
            JsonMask.GetComponent<flashColorScript>().flash = true;
            Buttons[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            if (!initing)
            {
                print("+++StopWaiting+SetStampOnP");
                yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y(
                    "SetStampOnP_y"));
            }

            ImagePointer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scans every ToggleStamp entry; when several are on the highest index wins, and when none is
    /// on ToggleStampID keeps its earlier value. EndDrag and SetEraserOnAnswerOld read the result.
    /// </summary>
    public virtual void GetCurrentMode()
    {
        {
            int i = 0;
            int count = ToggleStamp.Length;
            while (i < count)
            {
                if (ToggleStamp[i].isOn)
                    ToggleStampID = i;
                i++;
            }
        }
    }

    /// <summary>
    /// Does nothing while ChangeMode is false, for false, or while initing. When StampChanged is
    /// set it hands the choice to AskUIScript through AskAction(14); otherwise it goes straight on
    /// as if the answer were yes.
    /// </summary>
    public virtual void SetEraserOn(bool Bol)
    {
        if (ChangeMode)
        {
            if (Bol)
            {
                if (initing)
                    return;
                if (StampChanged)
                    GlobalControl.GetComponent<AskUIScript>().AskAction(14);
                else
                    SetEraserOnAnswer(true);
            }
        }
    }

    /// <summary>
    /// Both answers enter the eraser, and a false answer first cancels the pending stamp.
    /// CancelStamp's coroutine runs up to its first yield at once and sets StampObj's z to 0.3
    /// there, so the 2.2 eraser depth must be assigned after that call.
    /// </summary>
    public virtual void SetEraserOnAnswer(bool bol)
    {
        if (ChangeMode)
        {
            if (bol)
            {
            }
            else
                CancelStamp();

            float depth = 2.2f;
            Vector3 position = StampObj.localPosition;
            position.z = depth;
            StampObj.localPosition = position;
            ImagePointer.gameObject.SetActive(true);
            PointerFlash.gameObject.SetActive(false);
            StartCoroutine(SetEraserOnP(true));
        }
    }

    /// <summary>
    /// Yes enters the eraser as SetEraserOnAnswer does, while no re-selects the toggle recorded in
    /// ToggleStampID instead of cancelling the stamp.
    /// </summary>
    public virtual void SetEraserOnAnswerOld(bool bol)
    {
        if (ChangeMode)
            if (bol)
            {
                float depth = 2.2f;
                Vector3 position = StampObj.localPosition;
                position.z = depth;
                StampObj.localPosition = position;
                StartCoroutine(SetEraserOnP(true));
                ImagePointer.gameObject.SetActive(true);
                PointerFlash.gameObject.SetActive(false);
            }
            else
                ToggleStamp[ToggleStampID].isOn = true;
    }

    /// <summary>
    /// Eraser counterpart of SetStampOnP_y: shows the waiting logo, re-captures the base image when
    /// coming from light or liquify, runs SetEraserMode_y(1), then sets PhotoMats[1]'s _MainTex to
    /// PhotoImageCroped. While initing the logo is not stopped here.
    /// </summary>
    public virtual IEnumerator SetEraserOnP(bool Bol)
    {
        if (Bol)
        {
            GlobalControl.GetComponent<WaitingLogoScript>().StartWaitingNoBG();
            if (!GlobalControl.GetComponent<WaitingLogoScript>().isFullWaiting)
                common.proceValueM = 10;
            if (LightMode)
            {
                StampObj.gameObject.SetActive(false);
                yield return StartCoroutine(common.HoldFrame());
                yield return StartCoroutine(CapBaseImage_y("SetEraserOn"));
                StampComp.gameObject.SetActive(true);
                StampObj.gameObject.SetActive(true);
            }

            GetCurrentMode();
            LightMode = false;
            PaintControll.gameObject.SetActive(true);
            LiqufyControll.gameObject.SetActive(false);
            yield return StartCoroutine(SetEraserMode_y(1));
            PhotoMats[1].SetTexture("_MainTex", PhotoImageCroped);
            if (!initing)
            {
                print("++++StopWaiting+SetEraserOnP");
                yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y(
                    "SetEraserOnP"));
            }
        }
    }

    /// <summary>
    /// Same steps as SetLightMode(true) but with UI entry 2 and paint mode 4, which activates
    /// LiqufyControll; LightMode is set here too, so leaving liquify also triggers the base
    /// re-capture.
    /// </summary>
    public virtual void SetLiquifyMode(bool fmode)
    {
        if (fmode)
        {
            GetCurrentMode();
            StampUiPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] {2});
            StampRObj.GetComponent<flashColorScript>().flash = false;
            StampObj.GetComponent<flashColorScript>().flash = false;
            StampRObj.GetComponent<Renderer>().enabled = false;
            JsonMask.GetComponent<flashColorScript>().flash = false;
            SetPaintMode(4);
            LightMode = true;
            ImagePointer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public virtual IEnumerator KillStamps_y()
    {
        {
            // Destroys every non-null AllStampComp object, then the brush children, then clears
            // both texture slots on every photo material.
            int i = 0;
            int count = AllStampComp.Length;
            while (i < count)
            {
                if (AllStampComp[i] != null)
                    Destroy(AllStampComp[i].gameObject);
                i++;
            }
        }
        {
            // Children are destroyed from the last index back; Destroy takes effect after the
            // current frame, so every GetChild index stays valid during the loop.
            int last = brushContainer.childCount - 1;
            int i = 0;
            int count = brushContainer.childCount;
            while (i < count)
            {
                Destroy(brushContainer.GetChild(last - i).gameObject);
                i++;
            }
        }
        {
            int i = 0;
            int count = PhotoMats.Length;
            while (i < count)
            {
                PhotoMats[i].SetTexture("_MainTexture", null);
                PhotoMats[i].mainTexture = null;
                i++;
            }
        }

        JsonMask.GetComponent<flashColorScript>().flash = false;
        if (tmpCam2D != null)
            Destroy(tmpCam2D.gameObject);
        Destroy(StampCompMat.mainTexture);
        // InitStamp and CapCompImage_y give both composite materials the same texture, so this
        // Destroy can target one already queued for destruction; any exception it raises is
        // swallowed.
        try
        {
            Destroy(StampCompRenderMat.mainTexture);
        }
        catch (System.Exception)
        {
        }

        if (StampImage != null)
            Destroy(StampImage);
        Destroy(finalImage);
        Destroy(finalImageBase);
        Destroy(TransImage);
        if (StampCompImage != null)
            Destroy(StampCompImage);
        Destroy(EraserMap);
        Destroy(PhotoImage);
        Destroy(PhotoImageCroped);
        Destroy(StampCompPaintImage);
        Destroy(fMaskImage);
        DisableAllCam();
        // An empty array, not null, so length-based loops still work, but CapCompImage_y's
        // AllStampComp[0] throws until InitStamp appends again.
        AllStampComp = new Transform[0];
        // Several waits, an asset unload and a garbage collection follow so the destroyed textures
        // can be released before the caller continues.
        yield return StartCoroutine(common.WaitIosSeconds1());
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(common.WaitIosSeconds1());
        System.GC.Collect();
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(common.WaitIosSeconds1());
        yield return StartCoroutine(common.WaitIosSeconds1());
        yield break;
    }

    /// <summary>
    /// Makes three captures through tmpCam2D at RenderArea size. finalImage uses mask 131584, the
    /// sum of 512 and 131072, with StampComp drawn through StampCompMat. StampCompPaintImage is
    /// taken with the hair planes, photo crop plane, JsonMask, face image, CanvasObj and StampComp
    /// hidden. StampCompImage is taken with StampComp drawing the paint capture as its _Decal and
    /// StampObj hidden. The waiting logo started here is stopped by the callers.
    /// </summary>
    public virtual IEnumerator CapCompImage_y(string Ffrom)
    {
        GlobalControl.GetComponent<WaitingLogoScript>().StartWaitingNoBG();
        yield return StartCoroutine(common.WaitFrame());
        print("++++CapCompImage_y+from:" + Ffrom);
        StampObj.GetComponent<flashColorScript>().flash = false;
        Texture2D jsonMap = GlobalControl.GetComponent<hh>().Jmap;
        int imageWidth = jsonMap.width;
        int imageHeight = jsonMap.height;
        float renderWidth = RenderArea.width;
        float renderHeight = RenderArea.height;
        print("++++CapCompImage_y+iw" + imageWidth + "ih" + imageHeight + "rw" + renderWidth + "rh" + renderHeight + "+from:" + Ffrom);
        int cullingMask = theCamRender.cullingMask;
        Rect renderRect = new Rect(0, 0, renderWidth, renderHeight);
        EraseCanvas.gameObject.SetActive(false);
        // Both materials take StampComp's current texture before StampComp switches to
        // StampCompMat, so the swap does not change which texture StampComp shows.
        StampCompMat.mainTexture = StampComp.GetComponent<Renderer>().material.mainTexture;
        StampCompRenderMat.mainTexture = StampComp.GetComponent<Renderer>().material.mainTexture;
        StampComp.GetComponent<Renderer>().material = StampCompMat;
        tmpCam2D.cullingMask = cullingMask | 131072;
        tmpCam2D.enabled = true;
        tmpCam2D.cullingMask = 131584;
        // During InitStamp a longer clear-and-wait runs before the capture; otherwise a single
        // frame is waited.
        if (initing)
        {
            yield return StartCoroutine(common.WaitAndLongClear());
        }
        else
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        finalImage = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.ARGB32, false, true);
        finalImage.name = "StampfinalImageCapComp";
        print("++cap finalImage+CapCompImage_y+from:" + Ffrom);
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        RenderTexture renderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear, 1);
        tmpCam2D.targetTexture = renderTexture;
        yield return StartCoroutine(common.HoldFrame());
        RenderTexture.active = renderTexture;
        finalImage.ReadPixels(renderRect, 0, 0);
        finalImage.Apply(false);
        yield return StartCoroutine(common.WaitFrame());
        print("++F+cap finalImage+CapCompImage_y+from:" + Ffrom);
        tmpCam2D.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        yield return StartCoroutine(common.WaitFrame());
        {
            int i = 0;
            int count = PlaneHair.Length;
            while (i < count)
            {
                PlaneHair[i].gameObject.SetActive(false);
                i++;
            }
        }
        PhotoPlaneCroped.gameObject.SetActive(false);
        JsonMask.gameObject.SetActive(false);
        // AllStampComp[0] must exist, which InitStamp ensures by appending the face image.
        AllStampComp[0].gameObject.SetActive(false);
        CanvasObj.gameObject.SetActive(false);
        StampComp.gameObject.SetActive(false);
        print("++UnloadUnusedAssets+from:" + Ffrom);
        yield return StartCoroutine(common.WaitIosFrame1());
        print("++882+cap StampCompImagepaint+CapCompImage_y+from:" + Ffrom);
        if (initing)
        {
            yield return StartCoroutine(common.WaitAndLongClear());
            yield return StartCoroutine(common.WaitIosSeconds());
        }
        else
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        print("++891+cap StampCompImagepaint+CapCompImage_y+from:" + Ffrom);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        StampCompPaintImage = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.ARGB32, false, true);
        StampCompPaintImage.name = "StampCompPaintImage";
        yield return StartCoroutine(common.WaitFrame());
        renderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear, 1);
        tmpCam2D.targetTexture = renderTexture;
        yield return StartCoroutine(common.HoldFrame());
        RenderTexture.active = renderTexture;
        StampCompPaintImage.ReadPixels(renderRect, 0, 0);
        StampCompPaintImage.Apply(false);
        yield return StartCoroutine(common.HoldFrame());
        print("+902+F+cap StampCompImagepaint+CapCompImage_y+from:" + Ffrom);
        tmpCam2D.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        yield return StartCoroutine(common.WaitFrame());
        StampComp.gameObject.SetActive(true);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // StampObj is hidden for the third capture and shown again right after its read-back.
        StampObj.gameObject.SetActive(false);
        // StampComp now draws through StampCompRenderMat with the paint capture set as its _Decal
        // texture for the third capture.
        StampComp.GetComponent<Renderer>().material = StampCompRenderMat;
        StampCompRenderMat.SetTexture("_Decal", StampCompPaintImage);
        yield return StartCoroutine(common.WaitAndLongClear());
        yield return StartCoroutine(common.WaitIosFrame1());
        yield return StartCoroutine(common.WaitIosSeconds());
        StampCompImage = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.ARGB32, false, true);
        StampCompImage.name = "StampCompImage";
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        print("++929+cap StampCompImage+CapCompImage_y+from:" + Ffrom);
        renderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear, 1);
        tmpCam2D.targetTexture = renderTexture;
        yield return StartCoroutine(common.HoldFrame());
        RenderTexture.active = renderTexture;
        StampCompImage.ReadPixels(renderRect, 0, 0);
        StampCompImage.Apply(false);
        yield return StartCoroutine(common.HoldFrame());
        print("++F+cap StampCompImage+CapCompImage_y+from:" + Ffrom);
        StampObj.gameObject.SetActive(true);
        tmpCam2D.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
        yield return new WaitForEndOfFrame();
        print("+982+F+cap +CapCompImage_y+from:" + Ffrom);
        PhotoPlaneCroped.gameObject.SetActive(true);
        JsonMask.gameObject.SetActive(true);
        AllStampComp[0].gameObject.SetActive(true);
        EraseCanvas.gameObject.SetActive(true);
        CanvasObj.gameObject.SetActive(true);
        // After the captures theCamRender is left at mask 512, the same mask InitStamp sets.
        theCamRender.cullingMask = 512;
        {
            int i = 0;
            int count = PlaneHair.Length;
            while (i < count)
            {
                PlaneHair[i].gameObject.SetActive(true);
                i++;
            }
        }
        CanvasObj.GetComponent<Renderer>().material = photoAllMat;
        yield return StartCoroutine(common.HoldFrame());
        yield return StartCoroutine(common.WaitIosSeconds());
        yield return Resources.UnloadUnusedAssets();
        print("+++System.GC.Collect+CapCompImage_y+from:" + Ffrom);
        yield return new WaitForEndOfFrame();
        System.GC.Collect();
        print("+++F+CapCompImage_y+from:" + Ffrom);
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(common.WaitIosSeconds());
        // StampComp ends on StampCompMat, whose texture CompleteNewStamp_y then replaces with
        // StampCompImage.
        StampComp.GetComponent<Renderer>().material = StampCompMat;
        StampObj.GetComponent<flashColorScript>().flash = true;
        yield break;
    }

    /// <summary>
    /// The coroutine runs synchronously up to its first yield, so at least the z reset and the
    /// StampChanged clear have happened when this returns.
    /// </summary>
    public virtual void CancelStamp()
    {
        StartCoroutine(CancelStamp_y());
    }

    /// <summary>
    /// Discards the current stamp: returns StampObj to stamp depth 0.3, fills StampImage with
    /// opaque black, makes it StampMaskMat's texture and destroys the brush children. StampImage
    /// must already exist.
    /// </summary>
    public virtual IEnumerator CancelStamp_y()
    {
        StampObj.localPosition = new Vector3(0.0f, 0.0f, 0.3f);
        StampChanged = false;
        Color[] pixels = this.StampImage.GetPixels();
        int counter = 0;
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        {
            int i = 0;
            int count = pixels.Length;
            while (i < count)
            {
                counter += 1;
                // On iOS the loop pauses after each block of about one thirtieth of the pixels:
                // for 400 by 300 = 120000 pixels the threshold is 4000, so it pauses every 4001
                // pixels, about 30 times. With fewer than 30 pixels the threshold is 0 and it
                // pauses after every pixel.
                if (counter > (pixels.Length / 30))
                {
                    print("++1285++SetStampImage" + i);
                    if (common.isIos)
                    {
                        yield return StartCoroutine(common.WaitFrame());
                    }

                    counter = 0;
                }

                pixels[i] = new Color(0, 0, 0);
                i++;
            }
        }
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        this.StampImage.SetPixels(pixels);
        this.StampImage.Apply(false);
        yield return new WaitForEndOfFrame();
        pixels = null;
        StampMaskMat.mainTexture = this.StampImage;
        int last = brushContainer.childCount - 1;
        {
            int i = 0;
            int count = brushContainer.childCount;
            while (i < count)
            {
                Destroy(brushContainer.GetChild(last - i).gameObject);
                i++;
            }
        }
    }

    /// <summary>
    /// 完成绘制
    /// </summary>
    public virtual IEnumerator CompleteNewStamp_y(int fmode, string Ffrom)
    {
        print("++++++CompleteNewStamp:" + fmode + "from:" + Ffrom);
        // Cleared before the long capture, so a Drag during it with ToggleStamp[0] on sets it
        // again.
        StampChanged = false;
        Texture2D jsonMap = GlobalControl.GetComponent<hh>().Jmap;
        int imageWidth = jsonMap.width;
        int imageHeight = jsonMap.height;
        Vector3 stampPosition = new Vector3(StampObj.position.x, StampObj.position.y, StampObj.position.z);
        float renderWidth = RenderArea.width;
        float renderHeight = RenderArea.height;
        StampRObj.gameObject.SetActive(false);
        StampR2Obj.gameObject.SetActive(true);
        yield return StartCoroutine(common.HoldFrame());
        if (fmode != 1)
        {
            print("++cap+from:" + Ffrom);
            yield return StartCoroutine(common.WaitFrame());
            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());
            }

            print("+++b+CapCompImage_y+from:" + Ffrom);
            yield return StartCoroutine(CapCompImage_y(Ffrom + "+CompleteNewStamp" + fmode));
            print("+++a+CapCompImage_y+from:" + Ffrom);
            yield return StartCoroutine(common.WaitIosFrame1());
            Vector3 localPosition = StampObj.localPosition;
            localPosition.x = 0;
            StampObj.localPosition = localPosition;
            localPosition = StampObj.localPosition;
            localPosition.y = 0;
            StampObj.localPosition = localPosition;
            StampComp.GetComponent<Renderer>().material.mainTexture = StampCompImage;
        }

        if (initing)
        {
            yield return StartCoroutine(common.WaitAndLongClear());
        }

        float halfWidth = renderWidth / 2;
        float halfHeight = renderHeight / 2;
        // Half size with integer truncation after halving: a 721 by 961 render area gives 360 by
        // 480. Each call makes a new texture.
        StampImage = new Texture2D((int)halfWidth, (int)halfHeight, TextureFormat.RGB24, false, true);
        this.StampImage.name = "StampImage";
        yield return StartCoroutine(common.HoldFrame());
        RenderTexture.active = canvasTexture;
        if (fmode == 2)
        {
            print("+++capEraser+from:" + Ffrom);
            StampMaskMat.mainTexture = this.EraserMap;
            EraseCanvas.gameObject.SetActive(false);
            Vector3 erasePosition = StampObj.localPosition;
            erasePosition.z = 2.2f;
            StampObj.localPosition = erasePosition;
            PhotoMats[1].mainTexture = PhotoImageCroped;
        }
        else
        {
            if (fmode == 1)
            {
                yield return StartCoroutine(common.HoldFrame());
                // The mask texture takes canvasTexture's size but reads from canvasMaskRT, so the
                // two render textures need the same size for the whole mask to be copied.
                Texture2D maskTexture = new Texture2D(canvasTexture.width, canvasTexture.height, TextureFormat.ARGB32, false, true);
                maskTexture.name = "mtex";
                yield return StartCoroutine(common.WaitFrame());
                if (common.isIos)
                {
                    yield return StartCoroutine(common.WaitFrame());
                }

                RenderTexture.active = this.canvasMaskRT;
                maskTexture.ReadPixels(new Rect(0.0f, 0.0f, canvasTexture.width, canvasTexture.height), 0, 0);
                maskTexture.Apply();
                yield return new WaitForEndOfFrame();
                this.EraserMap = maskTexture;
                RenderTexture.active = null;
            }

            Color[] pixels = StampImage.GetPixels();
            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());
            }

            int counter = 0;
            int index = 0;
            while (index < pixels.Length)
            {
                counter += 1;
                // One third of the pixels per block: 120000 pixels gives a pause every 40001
                // pixels, about three per pass, and only on iOS.
                if (counter > (pixels.Length / 3))
                {
                    print("++1285++SetStampImage" + index);
                    if (common.isIos)
                    {
                        yield return StartCoroutine(common.WaitFrame());
                    }

                    counter = 0;
                }

                pixels[index] = new Color(0.0f, 0.0f, 0.0f);
                index++;
            }

            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());
            }

            StampImage.SetPixels(pixels);
            StampImage.Apply(false);
            yield return new WaitForEndOfFrame();
            pixels = null;
            StampMaskMat.mainTexture = this.StampImage;
            Vector3 resetPosition = StampObj.localPosition;
            resetPosition.z = 0.3f;
            StampObj.localPosition = resetPosition;
            // Stamp modes put finalImage back on PhotoMats[1], which eraser mode had switched to
            // PhotoImageCroped.
            PhotoMats[1].mainTexture = this.finalImage;
            EraseCanvas.gameObject.SetActive(true);
            // EraseCanvas draws the clean cropped photo with the latest EraserMap as its
            // _MainMask.
            EraseCanvas.GetComponent<Renderer>().material.SetTexture("_MainTex", PhotoImageCroped);
            EraseCanvas.GetComponent<Renderer>().material.SetTexture("_MainMask", EraserMap);
        }

        // Each completion advances common.proceValue by one.
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        // sharedMaterial is changed in place, so every renderer using that material shows
        // finalImage too.
        StampObj.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", this.finalImage);
        int last = brushContainer.childCount - 1;
        {
            int i = 0;
            int count = brushContainer.childCount;
            while (i < count)
            {
                Destroy(brushContainer.GetChild(last - i).gameObject);
                i++;
            }
        }

        StampRObj.gameObject.SetActive(true);
        yield break;
    }

    /// <summary>
    /// Builds the whole stage: clones tmpCam2D, captures PhotoImageCroped, creates StampImage,
    /// TransImage and the composite texture, styles the edge lines, captures fMaskImage and sets up
    /// JsonMask, the face image and EraseCanvas. It then captures the base image, runs eraser entry
    /// and completions in modes 2 and 1, sets stamp painting, initialises liquify and finally
    /// selects liquify with ChangeMode on.
    /// </summary>
    public virtual IEnumerator InitStamp()
    {
        print("++++++++InitStamp");
        // Stays true until the very last step; while set, waits are longer, StopWaiting_y calls
        // are skipped and SetEraserOn returns.
        initing = true;
        yield return StartCoroutine(EnableAllCam());
        theCamRender.cullingMask = 512;
        FaceCropBase.gameObject.SetActive(true);
        // Every capture size below comes from this rectangle's width and height.
        RenderArea = GlobalControl.GetComponent<RenderImageScript>().RenderArea;
        Texture2D jsonMap = GlobalControl.GetComponent<hh>().Jmap;
        float mapWidth = jsonMap.width * 0.8f;
        float mapHeight = jsonMap.height * 0.8f;
        float renderWidth = RenderArea.width;
        float renderHeight = RenderArea.height;
        Rect renderRect = new Rect(0.0f, 0.0f, renderWidth, renderHeight);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // tmpCam2D copies theCamRender and sits under PlaneHair[0]'s parent at local (0, 0, 10);
        // theCamRender is then disabled so only the copy renders. Orthographic size is five times
        // the plane's z scale, so a z scale of 2 gives 10.
        GameObject camObject = MonoBehaviour.Instantiate(theCamRender.gameObject, theCamRender.transform.position,
            theCamRender.transform.rotation);
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        tmpCam2D = camObject.GetComponent<Camera>();
        tmpCam2D.transform.SetParent(PlaneHair[0].parent);
        tmpCam2D.transform.localPosition = new Vector3(0, 0, 10);
        tmpCam2D.orthographicSize = PlaneHair[0].localScale.z * 5;
        theCamRender.enabled = false;
        tmpCam2D.enabled = true;
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitIosSeconds());
        yield return StartCoroutine(common.WaitAndLongClear());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        this.PhotoImageCroped = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.RGB24, false, true);
        this.PhotoImageCroped.name = "PhotoImageCroped";
        yield return StartCoroutine(common.WaitFrame());
        {
            int i = 0;
            int count = PlaneHair.Length;
            // Hair planes, the photo crop plane, StampComp and JsonMask are hidden so the capture
            // holds only what else remains visible to tmpCam2D.
            while (i < count)
            {
                PlaneHair[i].gameObject.SetActive(false);
                i++;
            }
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        PhotoPlaneCroped.gameObject.SetActive(false);
        StampComp.gameObject.SetActive(false);
        JsonMask.gameObject.SetActive(false);
        yield return StartCoroutine(common.WaitIosFrame1());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        RenderTexture renderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear, 1);
        this.tmpCam2D.targetTexture = renderTexture;
        this.tmpCam2D.enabled = true;
        print("++++++++cap PhotoImageCroped+InitStamp");
        yield return StartCoroutine(common.WaitFrame());
        RenderTexture.active = renderTexture;
        this.PhotoImageCroped.ReadPixels(renderRect, 0, 0);
        this.PhotoImageCroped.Apply(false);
        RenderTexture.active = null;
        this.tmpCam2D.targetTexture = null;
        this.tmpCam2D.enabled = false;
        RenderTexture.ReleaseTemporary(renderTexture);
        yield return StartCoroutine(common.WaitIosFrame1());
        PhotoPlaneCroped.gameObject.SetActive(false);
        StampComp.gameObject.SetActive(true);
        JsonMask.gameObject.SetActive(true);
        int index;
        print(1);
        index = 0;
        while (index < PlaneHair.Length)
        {
            PlaneHair[index].gameObject.SetActive(true);
            index++;
        }

        index = 0;
        // Every photo material shows the cropped photo until the base image is captured later in
        // setup.
        while (index < PhotoMats.Length)
        {
            PhotoMats[index].SetTexture("_MainTexture", this.PhotoImageCroped);
            PhotoMats[index].mainTexture = PhotoImageCroped;
            index++;
        }

        print(2);
        yield return StartCoroutine(common.WaitAndLongClear());
        print("++1268++StampImage");
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // Full render size here; CompleteNewStamp_y later replaces it with a half-size texture.
        this.StampImage = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.RGB24, false, true);
        this.StampImage.name = "StampImage";
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        print("++1268++StampImage");
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        Color32[] pixels = this.StampImage.GetPixels32();
        int counter = 0;
        print("++1280++SetStampImage" + pixels.Length);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        {
            int i = 0;
            int count = pixels.Length;
            while (i < count)
            {
                counter += 1;
                // Same pacing as CancelStamp_y: on iOS a pause after about every one thirtieth of
                // the pixels.
                if (counter > (pixels.Length / 30))
                {
                    print("++1285++SetStampImage" + i);
                    if (common.isIos)
                    {
                        yield return StartCoroutine(common.WaitFrame());
                    }

                    counter = 0;
                }

                // Transparent black in memory, but the RGB24 texture keeps no alpha channel.
                pixels[i] = new Color32(0, 0, 0, 0);
                i++;
            }
        }
        yield return StartCoroutine(common.WaitFrame());
        print("++1294++StampImageSet");
        this.StampImage.SetPixels32(pixels);
        this.StampImage.Apply(false);
        yield return new WaitForEndOfFrame();
        common.proceValue += 1;
        pixels = null;
        yield return StartCoroutine(common.WaitAndLongClear());
        print("++1302++TransImage");
        yield return StartCoroutine(common.WaitFrame());
        // TransImage is a copy of the engine's shared black texture, so renaming it here and
        // destroying it in KillStamps_y leaves the shared texture untouched.
        this.TransImage = Instantiate(Texture2D.blackTexture);
        this.TransImage.name = "TransImage";
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitIosSeconds());
        yield return StartCoroutine(common.WaitAndLongClear());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // StampCompMat gets its own copy of TransImage, and StampCompRenderMat then shares that
        // copy.
        StampCompMat.mainTexture = Instantiate(this.TransImage);
        yield return StartCoroutine(common.WaitIosFrame1());
        StampCompRenderMat.mainTexture = StampCompMat.mainTexture;
        int cullingMask = theCamRender.cullingMask;
        Transform edgeParent = JsonEdge[0].parent;
        edgeParent.gameObject.SetActive(true);
        yield return StartCoroutine(common.WaitFrame());
        {
            int i = 0;
            int count = JsonEdge.Length;
            while (i < count)
            {
                JsonEdge[i].gameObject.layer = 0;
                LineRenderer line = JsonEdge[i].GetComponent<LineRenderer>();
                // Index 3 gets JsonEdgeMatB, index 0 JsonEdgeMatA and every other index
                // JsonEdgeMat.
                if (i == 3)
                    line.material = JsonEdgeMatB;
                else if (i == 0)
                    line.material = JsonEdgeMatA;
                else
                    line.material = JsonEdgeMat;
                Transform[] targets = JsonEdge[i].GetComponent<DrawLineScript>().Target;
                // Width is a fifth of the distance between the first and last target: targets 1.5
                // units apart give 0.3 wide red lines. Each line needs at least one target.
                float length = (targets[0].position - targets[targets.Length - 1].position).magnitude;
                line.SetWidth(length * 0.2f, length * 0.2f);
                line.SetColors(new Color(1, 0, 0, 1), new Color(1, 0, 0, 1));
                i++;
            }
        }
        print(7);
        yield return StartCoroutine(common.WaitAndLongClear());
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        this.fMaskImage = new Texture2D((int)renderWidth, (int)renderHeight, TextureFormat.ARGB32, false, true);
        this.fMaskImage.name = "fMaskImage";
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        JsonMask.gameObject.SetActive(true);
        JsonMask.SetParent(HairImageBase);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        JsonMask.localPosition = new Vector3(0f, 0f, -1.5f);
        print(8);
        yield return StartCoroutine(common.WaitIosFrame1());
        // JsonMask temporarily wears a copy of PhotoMats[1] on layer 0, with its renderer disabled
        // during the capture below.
        JsonMask.GetComponent<Renderer>().material = Instantiate(PhotoMats[1]);
        yield return StartCoroutine(common.WaitIosFrame1());
        JsonMask.gameObject.layer = 0;
        print(10);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        tmpCam2D.enabled = true;
        // Mask 1 renders only layer 0, where the edge lines now sit, and JsonMask's renderer is
        // off, so fMaskImage holds the layer-0 objects such as those lines.
        tmpCam2D.cullingMask = 1;
        JsonMask.GetComponent<Renderer>().enabled = false;
        yield return StartCoroutine(common.WaitFrame());
        RenderTexture maskRenderTexture = RenderTexture.GetTemporary((int)renderWidth, (int)renderHeight, 16, RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear, 1);
        print(11);
        print("++++++++cap fMaskImage+InitStamp");
        this.tmpCam2D.targetTexture = maskRenderTexture;
        yield return StartCoroutine(common.WaitFrame());
        RenderTexture.active = maskRenderTexture;
        this.fMaskImage.ReadPixels(renderRect, 0, 0);
        this.fMaskImage.Apply();
        yield return StartCoroutine(common.WaitFrame());
        RenderTexture.active = null;
        this.tmpCam2D.targetTexture = null;
        this.tmpCam2D.enabled = false;
        RenderTexture.ReleaseTemporary(maskRenderTexture);
        yield return StartCoroutine(common.WaitFrame());
        JsonMask.GetComponent<Renderer>().enabled = true;
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // JsonMask then takes a copy of the photo crop plane's material with fMaskImage as
        // _Decal1Mask and moves to layer 17, the layer the 131072 bit adds to tmpCam2D's mask.
        JsonMask.GetComponent<Renderer>().material = Instantiate(PhotoPlaneCroped.GetComponent<Renderer>().material);
        print(12.2f);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        JsonMask.GetComponent<Renderer>().material.SetTexture("_Decal1Mask", this.fMaskImage);
        print(12.5f);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        JsonMask.gameObject.layer = 17;
        print(12.7f);
        yield return new WaitForEndOfFrame();
        tmpCam2D.cullingMask = cullingMask;
        common.CacuTime = Time.time;
        print(13);
        yield return new WaitForEndOfFrame();
        // Face image: a clone of StampComp placed 0.1 below StampObj's z, renderer off, textured
        // with PhotoImageCroped and appended to AllStampComp, whose first entry CapCompImage_y
        // toggles.
        Vector3 facePosition = new Vector3(StampComp.position.x, StampComp.position.y, StampObj.position.z - 0.1f);
        Transform faceImage = Instantiate(StampComp, facePosition, StampComp.rotation);
        faceImage.gameObject.SetActive(true);
        faceImage.SetParent(FaceCropBase);
        faceImage.gameObject.name = "face image";
        faceImage.GetComponent<Renderer>().enabled = false;
        faceImage.GetComponent<Renderer>().material.mainTexture = PhotoImageCroped;
        AllStampComp = common.AppendTmArray(AllStampComp, faceImage);
        print(13.5f);
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        RenderTexture.active = null;
        faceImage.gameObject.layer = 17;
        StampMaskMat.mainTexture = this.StampImage;
        yield return StartCoroutine(common.WaitFrame());
        // EraserMap starts as a copy of the cleared StampImage.
        EraserMap = Instantiate(this.StampImage);
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // An existing EraseCanvas is reused; it is placed at local z 3.0 under HairImageBase with
        // StampComp's scale and EraserCompMat showing TransImage.
        if (EraseCanvas == null)
            EraseCanvas = Instantiate(StampObj);
        print(15);
        EraseCanvas.gameObject.name = "EraseCanvas";
        EraseCanvas.SetParent(HairImageBase);
        EraseCanvas.localPosition = new Vector3(0, 0, 3.0f);
        EraseCanvas.localScale = StampComp.localScale;
        EraseCanvas.GetComponent<Renderer>().material = EraserCompMat;
        EraseCanvas.GetComponent<Renderer>().material.mainTexture = TransImage;
        EraseCanvas.gameObject.SetActive(true);
        StampCount = 0;
        StampPush = 0;
        print(15.5f);
        common.CacuTime = Time.time;
        common.CacuTime = Time.time + 1;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        print("+++b+CapBaseImage+InitStamp");
        yield return StartCoroutine(CapBaseImage_y("InitStamp"));
        print("+++a+CapBaseImage+InitStamp");
        yield return new WaitForEndOfFrame();
        ToggleStamp[1].isOn = false;
        ToggleStamp[0].isOn = true;
        yield return StartCoroutine(common.WaitFrame());
        print(16);
        // ChangeMode stays false while setup drives the mode sequence itself and is set again only
        // after liquify is selected near the end.
        ChangeMode = false;
        StampComp.GetComponent<Renderer>().material.mainTexture = TransImage;
        yield return StartCoroutine(common.WaitFrame());
        // SetEraserOnP enters eraser mode, which runs a mode 2 completion when EraserMode was
        // false; the explicit calls below then run mode 2 and mode 1 completions, so EraserMap,
        // StampImage and the composites are filled before the user acts.
        yield return StartCoroutine(SetEraserOnP(true));
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(common.WaitFrame());
        yield return Resources.UnloadUnusedAssets();
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitFrame());
        System.GC.Collect();
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(common.WaitFrame());
        print("+++b+CompleteNewStamp2+InitStamp");
        yield return StartCoroutine(CompleteNewStamp_y(2, "InitStamp"));
        print("+++a+CompleteNewStamp2+InitStamp");
        common.CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
        ToggleStamp[0].isOn = true;
        common.CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        print("+++b+CompleteNewStamp1");
        yield return StartCoroutine(CompleteNewStamp_y(1, "+InitStamp"));
        print("+++a+CompleteNewStamp1");
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitAndLongClear());
        ToggleStamp[2].isOn = true;
        ToggleAdd[0].isOn = true;
        ToggleAdd[2].isOn = false;
        ToggleAdd[1].isOn = false;
        StampComp.GetComponent<Renderer>().material.mainTexture = TransImage;
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        // Setup returns to stamp painting with StampObj at the stamp depth of 0.3.
        SetPaintAdd(true);
        StampObj.localPosition = new Vector3(0f, 0f, 0.3f);
        print(17);
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
        }

        StampObj.GetComponent<flashColorScript>().flash = true;
        faceImage.gameObject.SetActive(false);
        yield return StartCoroutine(common.WaitIosSeconds());
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(common.WaitFrame());
        yield return Resources.UnloadUnusedAssets();
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitFrame());
        System.GC.Collect();
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForSeconds(0.1f);
        LiqufyControll.gameObject.SetActive(true);
        common.CacuTime = Time.time;
        {
            int i = 0;
            int count = ToggleStamp.Length;
            while (i < count)
            {
                ToggleStamp[i].gameObject.SetActive(true);
                i++;
            }
        }
        print("+++before+LiquifyPlaneScript");
        yield return StartCoroutine(common.WaitAndLongClear());
        print("+++b+LiquifyPlaneScript");
        // LiquifyPlaneScript.Inite runs to completion before liquify mode is selected and
        // ChangeMode is turned back on.
        yield return StartCoroutine(LiqufyControll.GetComponent<LiquifyPlaneScript>().Inite());
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForEndOfFrame();
        SetPaintMode(4);
        ChangeMode = true;
        ToggleStamp[3].isOn = true;
        yield return new WaitForEndOfFrame();
        {
            int i = 0;
            int count = JsonEdge.Length;
            while (i < count)
            {
                JsonEdge[i].gameObject.layer = 0;
                LineRenderer line = JsonEdge[i].GetComponent<LineRenderer>();
                // After setup the edge lines return to a fixed width of 0.02.
                line.SetWidth(0.02f, 0.02f);
                i++;
            }
        }
        yield return StartCoroutine(common.WaitAndLongClear());
        // initing is cleared last, after the final clear-and-wait.
        initing = false;
        yield break;
    }

    /// <summary>
    /// Undoes InitStamp's setup: the edge lines go to layer 4 with JsonLineMat, white colour and
    /// width 0.012, then KillStamps_y frees the stage's textures and objects, the liquify
    /// controller is reversed and hidden, and FaceCropBase is hidden.
    /// </summary>
    public virtual IEnumerator ReverseInitStamp_y()
    {
        {
            int i = 0;
            int count = JsonEdge.Length;
            while (i < count)
            {
                JsonEdge[i].gameObject.layer = 4;
                LineRenderer line = JsonEdge[i].GetComponent<LineRenderer>();
                line.material = JsonLineMat;
                Transform[] targets = JsonEdge[i].GetComponent<DrawLineScript>().Target;
                line.SetWidth(0.012f, 0.012f);
                line.SetColors(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1));
                i++;
            }
        }
        yield return StartCoroutine(KillStamps_y());
        LiqufyControll.GetComponent<LiquifyPlaneScript>().ReverseInite();
        LiqufyControll.gameObject.SetActive(false);
        FaceCropBase.gameObject.SetActive(false);
        yield return StartCoroutine(common.WaitIosSeconds());
        yield return StartCoroutine(common.WaitFrame());
        yield return Resources.UnloadUnusedAssets();
        yield return StartCoroutine(common.WaitFrame());
        System.GC.Collect();
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitIosSeconds());
        yield break;
    }

    /// <summary>
    /// Whatever fmode holds, a mode 0 completion runs, which captures the composite and clears the
    /// stamp; the waiting logo started by CapCompImage_y is then stopped unless initing.
    /// </summary>
    public virtual IEnumerator StartNewStampP_y(int fmode)
    {
        yield return StartCoroutine(CompleteNewStamp_y(0, "StartNewStamp"));
        if (!initing)
        {
            print("++++StopWaiting+StartNewStampP");
            yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y(
                "StartNewStampP_y"));
        }

        yield break;
    }

    public virtual void StartNewStamp(int fmode)
    {
        StartCoroutine(StartNewStampP_y(0));
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Moves StampObj one hundredth of a unit per pixel, x against the pointer and y with it:
    /// dragging 10 px right and 10 px up gives delta (10, 10) and moves the stamp by (-0.1, +0.1).
    /// </summary>
    public virtual void MoveStamp()
    {
        Vector2 delta = CurMousePos - PreMousePos;
        StampObj.localPosition = (StampObj.localPosition - new Vector3(delta.x * 0.01f, delta.y * -0.01f, 0f));
    }

    /// <summary>
    /// On each drag event it stops eraser flashing, moves the stamp in move mode, marks
    /// StampChanged when ToggleStamp[0] is on and hides both pointer hints. PreMousePos is stored
    /// last, so the next delta covers only the latest motion.
    /// </summary>
    public virtual void Drag()
    {
        CurMousePos = Input.mousePosition;
        if (EraserMode)
        {
            StampRObj.GetComponent<flashColorScript>().flash = false;
            StampObj.GetComponent<flashColorScript>().flash = false;
        }

        if (MoveMode)
            MoveStamp();
        if (ToggleStamp[0].isOn)
            StampChanged = true;
        ImagePointer.gameObject.SetActive(false);
        PointerFlash.gameObject.SetActive(false);
        PreMousePos = CurMousePos;
    }

    /// <summary>
    /// Restores eraser flashing except in light mode, and when the recorded tool index is 0 drops
    /// PointerFlash at the release point.
    /// </summary>
    public virtual void EndDrag()
    {
        CurMousePos = Input.mousePosition;
        if (EraserMode && !LightMode)
        {
            StampRObj.GetComponent<flashColorScript>().flash = true;
            StampObj.GetComponent<flashColorScript>().flash = true;
        }

        if (ToggleStampID == 0)
        {
            // Maps screen pixels into a 480-wide UI space and offsets it: on a 960-wide screen,
            // mouse (480, 300) gives (240, 150) minus (236, 145) = (4, 5). Screen width alone
            // scales both axes.
            PointerFlash.anchoredPosition = Input.mousePosition / Screen.width * 480 - (Vector3)new Vector2(236, 145);
            PointerFlash.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Both positions start at the press point, so the first Drag has a zero delta.
    /// </summary>
    public virtual void BeginDrag()
    {
        CurMousePos = Input.mousePosition;
        PreMousePos = CurMousePos;
        if (EraserMode)
        {
            StampRObj.GetComponent<flashColorScript>().flash = false;
            StampObj.GetComponent<flashColorScript>().flash = false;
        }
    }

    /// <summary>
    /// Moves PointerFlash toward Buttons[2], or toward Buttons[3] in move mode, at a speed scaled
    /// by screen width and frame time.
    /// </summary>
    public virtual void Update()
    {
        if (PointerFlash.gameObject.activeInHierarchy)
        {
            // Step = 8 / width * 480 * deltaTime * 80; at 960 px and 1/60 s that is 4 * 80 / 60,
            // about 5.33 UI units per frame.
            float nextDis = 8f / Screen.width * 480 * (Time.deltaTime) * 80;
            RectTransform tarbtn = Buttons[2];
            if (MoveMode)
            {
                tarbtn = Buttons[3];
            }

            // Snapping when within one step keeps the marker from overshooting and oscillating
            // around the button.
            if ((PointerFlash.anchoredPosition - tarbtn.anchoredPosition).magnitude < nextDis)
            {
                PointerFlash.anchoredPosition = tarbtn.anchoredPosition;
            }
            else
            {
                PointerFlash.anchoredPosition += (tarbtn.anchoredPosition - PointerFlash.anchoredPosition).normalized *
                                                 nextDis;
            }
        }
    }

    /// <summary>
    /// Polling alternative to the drag callbacks that does nothing while help, a question or
    /// waiting is shown. While the button is held it resets the delta on the first frame, handles
    /// multi-touch and eraser flashing, and moves the stamp only in move mode with one touch and
    /// the pointer between 30% and 80% of the viewport's height.
    /// </summary>
    public virtual void UpdateX()
    {
        if (!common.ShowHelp && !common.Asking && !common.Waiting)
        {
            if (Input.GetMouseButtonUp(0))
            {
                CurMousePos = Input.mousePosition;
                if (EraserMode && !LightMode)
                {
                    StampRObj.GetComponent<flashColorScript>().flash = true;
                    StampObj.GetComponent<flashColorScript>().flash = true;
                }
            }

            CurMousePos = Input.mousePosition;
            if (Input.GetMouseButton(0))
            {
                if (ShiftPressed == false)
                {
                    PreMousePos = CurMousePos;
                    ShiftPressed = true;
                }

                // A second touch clears ShiftPressed, so the next single-touch frame resets
                // PreMousePos and the stamp does not jump after a pinch.
                if (Input.touchCount >= 2)
                    ShiftPressed = false;
                if (EraserMode)
                {
                    StampRObj.GetComponent<flashColorScript>().flash = false;
                    StampObj.GetComponent<flashColorScript>().flash = false;
                }

                Vector3 viewportPoint = this.CameraView.ScreenToViewportPoint(CurMousePos);
                if (MoveMode && ((viewportPoint.y > 0.3f) && (viewportPoint.y < 0.8f)) && (Input.touchCount < 2))
                    MoveStamp();
            }
            else
            {
                ShiftPressed = false;
            }

            PreMousePos = CurMousePos;
            PreShiftPressed = ShiftPressed;
        }
    }

    /// <summary>
    /// Applies InitStamp's edge-line setup with black lines, JsonEdgeMatB at index 3 and
    /// JsonEdgeMat everywhere else, at a fifth of each line's target span.
    /// </summary>
    public void TestJ()
    {
        {
            int i = 0;
            int count = JsonEdge.Length;
            while (i < count)
            {
                JsonEdge[i].gameObject.layer = 0;
                LineRenderer line = JsonEdge[i].GetComponent<LineRenderer>();
                if (i == 3)
                    line.material = JsonEdgeMatB;
                else
                    line.material = JsonEdgeMat;
                Transform[] targets = JsonEdge[i].GetComponent<DrawLineScript>().Target;
                float length = (targets[0].position - targets[targets.Length - 1].position).magnitude;
                line.SetWidth(length * 0.2f, length * 0.2f);
                line.SetColors(new Color(0, 0, 0, 1), new Color(0, 0, 0, 1));
                i++;
            }
        }
    }

    public void Main()
    {
    }
}
