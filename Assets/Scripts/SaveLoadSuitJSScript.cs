/*
 * Saves a set of accessory objects as LitJson text and rebuilds them from it, fetching each
 * accessory's asset bundle from persistent storage. Saving runs SaveSuitProce: CapThumb renders a
 * 256x256 PNG with a cloned camera, then SuitToJson serializes each accessory through GetObjJson_y
 * and passes the text on. Loading runs Json2Suit: it empties the slots the suit needs, then for
 * each accessory either runs LoadAsset and then Json2Acc, which applies colors, morphs, poses,
 * material parameters, magnets and brush settings, or runs GetJsonComplexSuit_y for complex masks.
 * Coroutines hand results back through the shared TmpJson and TheAsset fields, so a caller reads
 * them right after yielding, and overlapping runs would overwrite each other. Slot numbers travel
 * as bitmasks that IntNum2Ints and IntNum2Bol turn into positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

using System.IO;
using LitJson;

/// <summary>
/// Most of the helpers it drives, such as SuitSlotScript, WaitingLogoScript, CameraControllScript
/// and ComplexControlScript, are fetched with GetComponent from this same GameObject, so they have
/// to be attached beside it.
/// </summary>
[System.Serializable]
public class SaveLoadSuitJSScript : MonoBehaviour
{

    /// <summary>
    /// Result slot of LoadAsset: the instance made from the bundle's first asset, or null when the
    /// bundle failed to open. Json2Suit and GetJsonComplexSuit_y read it right after LoadAsset
    /// finishes. LoadPreset points it at the current selection so that Json2Acc works on that
    /// object.
    /// </summary>
    public GameObject TheAsset;

    /// <summary>
    /// Bundle opened by the latest LoadAsset. It is unloaded with Unload(false) right after
    /// instantiation, so the instance and the assets already loaded stay alive.
    /// </summary>
    public AssetBundle TheAB;
    public Transform[] NewObject;

    /// <summary>
    /// Holds the last text given to LoadCheckSlot.
    /// </summary>
    public string TestJson;
    /// <summary>
    /// Handed to every FitHair2HeadScript on loaded accessories and complex styles before their
    /// bones are paired, so their meshes follow this head.
    /// </summary>
    public Transform HeadBoneParent;

    /// <summary>
    /// Parent for accessories routed as hair: a slot value of 1, or unique slots of exactly {1}.
    /// All other accessories go under AccParent.
    /// </summary>
    public Transform HairParent;
    /// <summary>
    /// After a UI load, its Array2DCScript Nums[0] and Nums[1] pick a nested Tms entry that
    /// receives the last loaded asset. Both values are then reset to -1.
    /// </summary>
    public Transform MaskParent;
    public Transform AccParent;

    /// <summary>
    /// Activated once CapThumb has read the thumbnail pixels.
    /// </summary>
    public RectTransform Allpanel;

    /// <summary>
    /// Main 3D view camera. CapThumb clones it for the thumbnail and afterwards restores its field
    /// of view, parent position and culling mask.
    /// </summary>
    public Camera theCam3D;

    /// <summary>
    /// Upper bound for an accessory's "ReqVer". Json2Suit also substitutes this value when an entry
    /// has no ReqVer, so such entries count as current.
    /// </summary>
    public int ReqVer;

    /// <summary>
    /// Lower bound for "ReqVer". Example with ReqVer 5 and ReqVerMin 2: entries of 3 or 5 load,
    /// while entries of 1 or 7 are skipped and counted in OurVerCount.
    /// </summary>
    public int ReqVerMin;
    /// <summary>
    /// Number of accessories skipped for version in the current load. OneJson2Suit and
    /// MultiJson2Suit reset it and raise alert 13 when it ends above zero.
    /// </summary>
    public int OurVerCount = 0;

    /// <summary>
    /// Incremented by LoadAsset each time the bytes fail to produce an AssetBundle. It is reset
    /// together with OurVerCount.
    /// </summary>
    public int failCount;
    public RawImage[] TestIm;

    /// <summary>
    /// Given to each ClickAndSelectScript in Json2AccOld before SetMatPreset runs on it.
    /// </summary>
    public Transform ProMatObj;
    /// <summary>
    /// Source of the suit text for StartLoadSuitFromUI_y. StartLoadSuitFromDown_y fills it from a
    /// fetched file first.
    /// </summary>
    public Text LoadSuitData;

    /// <summary>
    /// Its Array2DCScript Tms[1] holds the live complex mask instance. GetJsonComplexSuit_y
    /// destroys the old mask and stores the new one there.
    /// </summary>
    public RectTransform ChangStyleButton;
    /// <summary>
    /// AnswerDeleteSuit sets it off and then on, so its on-change listener fires even when it was
    /// already on.
    /// </summary>
    public Toggle DeleteSuitToggle;
    /// <summary>
    /// Pulsed off and on with 0.1 s pauses at the end of SaveSuitProce, in the same way.
    /// </summary>
    public Toggle SaveDeleteSuitDownToggle;
    /// <summary>
    /// Shows the real seconds spent in the latest Json2Suit, prefixed with "t:".
    /// </summary>
    public Text LoadTimeText;
    public bool Loadsyb;

    public Toggle ShowFastMatToggle;
    public string CurrentLoadingJson;

    /// <summary>
    /// Each child carries an AccTypeListScript whose AccPath and AccFileUrl arrays GotAllAccPaths
    /// reads in parallel.
    /// </summary>
    public Transform AccDataParent;
    /// <summary>
    /// Parallel to AccDownPath: entry i of each comes from the same entry of the same child list.
    /// </summary>
    public string[] AccLoadPath;
    public string[] AccDownPath;
    /// <summary>
    /// Download URLs gathered by Json2SuitCheckModelandDown for the accessories in the last checked
    /// suit whose url matched a known path.
    /// </summary>
    public string[] AccNeedDownPath;

    /// <summary>
    /// Return channel for coroutines, which cannot return values. GetObjJson_y and
    /// GetSuitBrushJsonNew_y leave their result here, and each caller copies it right after
    /// yielding, before another call replaces it.
    /// </summary>
    public JsonData TmpJson;

    /// <summary>
    /// Turns a list of indexes into a flag array that is true at each listed index. Example: {0, 3}
    /// grows the array to length 4 and gives [true, false, false, true]. A null list is reported,
    /// and both null and empty lists return a single false, so the result has at least one element.
    /// </summary>
    public virtual bool[] Int2Bol(int[] Ints)
    {
        bool[] TheBols = new bool[1];
        int i = 1;
        if (Ints == null) print("Int2Bol failue");
        else
        {
            for (i = 0; i < Ints.Length; i++)
            {
                // When an index lies past the end, common.AppendBolArray is called once per
                // missing element, so the index exists before it is set.
                if (TheBols.Length < Ints[i] + 1)
                {
                    for (int ii = TheBols.Length; ii < Ints[i] + 1; ii++)
                        TheBols = common.AppendBolArray(TheBols, false);
                }
                TheBols[Ints[i]] = true;
            }
        }
        return TheBols;
    }

    /// <summary>
    /// Returns the positions of the set bits in Inum, lowest first. Example: 5 is binary 101; log2
    /// is about 2.32, the loop covers positions 0 to 5, and the result is {0, 2}. For zero or a
    /// negative number the log is -Infinity or NaN, the loop condition is false at once, and an
    /// empty array comes back.
    /// </summary>
    public virtual int[] IntNum2Ints(int Inum)
    {
        float DiS = Mathf.Log(Inum, 2);
        int[] neI = new int[0];
        // The bound adds 3 to the fractional log, so the highest set bit is tested even though
        // log2 is not rounded up.
        for (int i = 0; i < DiS + 3; i++)
        {
            var diBol = 1 << i;

            if ((Inum & diBol) != 0)
            {
                neI = common.AppendIntArrayUnique(neI, i);
            }
        }
        return neI;
    }


    /// <summary>
    /// Flag-array form of IntNum2Ints: index i is true when bit i is set, and the length is
    /// (int)(log2 + 3). Example: 6 has log2 of about 2.58, giving length 5 and [false, true, true,
    /// false, false]. In this code it is called only with a positive value, from Json2Slot.
    /// </summary>
    public virtual bool[] IntNum2Bol(int Inum)
    {
        float DiS = Mathf.Log(Inum, 2);

        bool[] neI = new bool[(int)(DiS + 3)];
        for (int i = 0; i < DiS + 3; i++)
        {
            var diBol = 1 << i;

            if ((Inum & diBol) != 0)
            {
                neI[i] = true;
            }
        }
        return neI;
    }


    /// <summary>
    /// Renders a 256x256 thumbnail of the current view and writes it to persistent storage as
    /// Suit{SuitID}Thumb.png, the name SuitToJson later sends along with the suit text.
    /// common.Rendering stays true for the whole capture. UI toggles that must stay out of the
    /// image are switched off first and restored by index at the end.
    /// </summary>
    public virtual IEnumerator CapThumb(string SuitID)
    {
        common.Rendering = true;

        print("++++CapThumb");
        // Each toggle in TurnOffInRender is recorded and switched off. The saved states are
        // written back in the same order after the capture.
        Toggle[] IketoggleS = GetComponent<RenderImageScript>().TurnOffInRender;
        bool[] TorenderIsOn = new bool[IketoggleS.Length];
        for (int ei = 0; ei < IketoggleS.Length; ei++)
        {
            TorenderIsOn[ei] = IketoggleS[ei].isOn;
            IketoggleS[ei].isOn = false;

        }

        // Both the active render texture and the main camera's target are cleared, so the main
        // camera draws to the screen while the clone is set up.
        RenderTexture.active = null;

        theCam3D.targetTexture = null;
        // The thumbnail camera shares this parent and later moves it, so the parent's position is
        // saved here and restored after the capture.
        Vector3 CamPlace = theCam3D.transform.parent.localPosition;

        float OldCamFov = theCam3D.fieldOfView;

        int OldCamMask = theCam3D.cullingMask;

        bool DrafWasOn = false;

        Toggle ThetoggleDraft = GetComponent<FlowSetScript>().startScript.GetComponent<ScriptJs>().ToggleDraftView;

        // If the draft view toggle is visible and on, the draft camera is hidden first. If the
        // toggle is not visible, camera 2 is selected instead. Only the first case is undone
        // later, and only when the toggle is still visible and on.
        if (ThetoggleDraft.gameObject.activeInHierarchy)
        {

            DrafWasOn = ThetoggleDraft.isOn;
            if (ThetoggleDraft.isOn)
                yield return StartCoroutine(GetComponent<CameraControllScript>().ShowDraftCamera_y(false, false));
        }
        else
        {
            GetComponent<CameraControllScript>().SwitchCamera(2);
        }
        // Three waits pass between the camera change and the cloning, so the clone copies the
        // state after the switch.
        yield return StartCoroutine(common.WaitFrame());

        yield return StartCoroutine(common.WaitFrame());

        yield return StartCoroutine(common.WaitFrame());

        // Instantiate copies the whole camera object. Placing the copy under the same parent with
        // the same local pose makes it see what the main camera sees.
        Camera MyThumbCam = Instantiate(theCam3D);

        MyThumbCam.transform.SetParent(theCam3D.transform.parent);

        MyThumbCam.transform.localPosition = theCam3D.transform.localPosition;
        MyThumbCam.transform.localRotation = theCam3D.transform.localRotation;
        // A fixed layer bitmask limits which layers appear in the thumbnail.
        MyThumbCam.cullingMask = 102656;
        yield return StartCoroutine(common.WaitFrame());

        int w1024 = 256;
        int h1024 = 256;

        // Target for ReadPixels: 256x256 ARGB32, no mipmaps, linear, matching the linear temporary
        // render texture below.
        Texture2D Texturetemp = new Texture2D(w1024, h1024, TextureFormat.ARGB32, false, true);

        RenderTexture.active = null;
        MyThumbCam.targetTexture = null;
        MyThumbCam.enabled = false;

        yield return StartCoroutine(common.WaitFrame());



        // Temporary 256x256 render texture with a 16-bit depth buffer and no antialiasing. It must
        // be handed back with ReleaseTemporary once the pixels are read.
        RenderTexture tempRT1024 = RenderTexture.GetTemporary(w1024, h1024, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
        MyThumbCam.fieldOfView = 20;
        // Moving the shared parent to its local origin and narrowing the view to 20 degrees frames
        // the thumbnail. This also moves the main camera, which is why CamPlace was kept.
        MyThumbCam.transform.parent.localPosition = new Vector3(0, 0, 0);
        MyThumbCam.targetTexture = tempRT1024;

        MyThumbCam.enabled = true;
        // The camera has to render a frame into the texture before its pixels can be read.
        yield return StartCoroutine(common.WaitFrame());



        // ReadPixels copies from whatever RenderTexture.active is, so the temporary texture is
        // made active first. Apply then uploads the copied pixels.
        RenderTexture.active = tempRT1024;
        Texturetemp.ReadPixels(new Rect(0, 0, w1024, h1024), 0, 0);
        Texturetemp.Apply(false);

        yield return StartCoroutine(common.WaitFrame());

        RenderTexture.active = null;
        MyThumbCam.targetTexture = null;

        MyThumbCam.enabled = false;

        // Released only after the active and target bindings were cleared above, so nothing still
        // renders into it.
        RenderTexture.ReleaseTemporary(tempRT1024);





        Allpanel.gameObject.SetActive(true);
        common.CacuTime = Time.time;
        // Advances the shared progress counter shown by the waiting display.
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        // The clone is destroyed after the end of the frame in which the panel was shown.
        Destroy(MyThumbCam.gameObject);

        GetComponent<WaitingLogoScript>().StartWaiting();

        string PngPath = Application.persistentDataPath + "/Suit" + SuitID + "Thumb.png";
        byte[] data = Texturetemp.EncodeToPNG();
        // The main camera settings saved at the start are put back before the draft view is
        // restored.
        theCam3D.fieldOfView = OldCamFov;
        theCam3D.transform.parent.localPosition = CamPlace;

        theCam3D.cullingMask = OldCamMask;
        theCam3D.enabled = true;
        if (ThetoggleDraft.gameObject.activeInHierarchy && ThetoggleDraft.isOn)
            yield return StartCoroutine(GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false));
        // Restores each toggle to the state recorded at the start, matched by index.
        for (int ei = 0; ei < IketoggleS.Length; ei++)
            IketoggleS[ei].isOn = TorenderIsOn[ei];
        yield return new WaitForEndOfFrame();

        // The PNG is written last, and common.Rendering is cleared only after the file exists.
        File.WriteAllBytes(PngPath, data);
        common.Rendering = false;

        print("+++F+CapThumb");



    }

    /// <summary>
    /// Serializes the pixels of a texture into JSON. Width and Height are stored as numbers and
    /// "pixs" as a list of rows; each row holds 256 pixel objects whose r, g, b and a are decimal
    /// strings. Example: a 256x256 texture gives 65536 pixels in 256 rows. The texture must be
    /// readable for GetPixels32 to succeed.
    /// </summary>
    public virtual JsonData TextureToCode(Texture2D thetexture)
    {
        print("TextureToCode");
        JsonData TheImgJson = new JsonData();
        TheImgJson["Width"] = thetexture.width;
        TheImgJson["Height"] = thetexture.height;
        TheImgJson["pixs"] = new JsonData();
        Color32[] ThePixels = thetexture.GetPixels32();
        print("TextureToCode" + ThePixels.Length);
        int RowCount = 0;
        JsonData TheRow = new JsonData();
        for (int t = 0; t < ThePixels.Length; t++)
        {
            JsonData ThePix = new JsonData();
            ThePix["r"] = ThePixels[t].r.ToString();
            ThePix["g"] = ThePixels[t].g.ToString();
            ThePix["b"] = ThePixels[t].b.ToString();
            ThePix["a"] = ThePixels[t].a.ToString();
            TheRow.Add(ThePix);
            RowCount++;
            // RowCount above 255 means 256 pixels have been collected, so the row is appended and
            // a new one started.
            if (RowCount > 255)
            {
                TheImgJson["pixs"].Add(TheRow);
                RowCount = 0;
                TheRow = new JsonData();
            }
        }
        return TheImgJson;
    }

    /// <summary>
    /// Rebuilds a texture from TextureToCode output. A running index k walks every pixel of every
    /// row, so row length need not match the width: the first pixel of row 1 lands at k = 256.
    /// Pixels beyond the data keep the new texture's initial values, and more data than pixels
    /// throws.
    /// </summary>
    public virtual Texture2D TextureFromCode(JsonData TheImgJson)
    {
        int TheWidth = int.Parse(TheImgJson["Width"].ToString());
        int TheHeight = int.Parse(TheImgJson["Height"].ToString());
        // Linear ARGB32 without mipmaps, the same format CapThumb uses.
        Texture2D TheTexture = new Texture2D(TheWidth, TheHeight, TextureFormat.ARGB32, false, true);
        Color32[] ThePixels = TheTexture.GetPixels32();
        JsonData ThePixs = TheImgJson["pixs"];
        int k = 0;
        for (int t = 0; t < ThePixs.Count; t++)
            for (int p = 0; p < ThePixs[t].Count; p++, k++)
            {
                ThePixels[k].r = (byte)int.Parse(ThePixs[t][p]["r"].ToString());
                ThePixels[k].g = (byte)int.Parse(ThePixs[t][p]["g"].ToString());
                ThePixels[k].b = (byte)int.Parse(ThePixs[t][p]["b"].ToString());
                ThePixels[k].a = (byte)int.Parse(ThePixs[t][p]["a"].ToString());
            }
        TheTexture.SetPixels32(ThePixels);
        TheTexture.Apply(false);
        return TheTexture;
    }

    /// <summary>
    /// UI entry point for saving. It runs the save coroutine with isSave set, so the text is sent
    /// on when isHidden is false.
    /// </summary>
    public virtual void StartSaveSuit(bool isHidden)
    {
        print("++++++StartSaveSuit");
        StartCoroutine(SaveSuitProce(isHidden, true));
    }
    /// <summary>
    /// Save sequence: show the waiting display, capture the thumbnail under a new GUID, gather the
    /// accessories to save, then start SuitToJson with the same GUID. SuitToJson is started without
    /// yielding, so the toggle pulse below runs alongside it.
    /// </summary>
    public virtual IEnumerator SaveSuitProce(bool isHidden, bool isSave)
    {

        GetComponent<WaitingLogoScript>().StartWaiting();
        yield return StartCoroutine(common.WaitFrame());
        common.CacuTime = Time.time;
        // The GUID ties together the thumbnail file, the baked texture names and the suit JSON
        // "id".
        string SuitID = System.Guid.NewGuid().ToString();
        yield return StartCoroutine(CapThumb(SuitID));
        Transform[] AccessoriesTM = GetComponent<SuitSlotScript>().GetAllAccsUSaveOnly();

        StartCoroutine(SuitToJson(AccessoriesTM, SuitID, isHidden, isSave));

        // Setting the toggle off and then on with short pauses makes its on-change event fire even
        // if it was already on.
        SaveDeleteSuitDownToggle.isOn = false;
        yield return new WaitForSeconds(0.1f);
        SaveDeleteSuitDownToggle.isOn = true;
        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Stores a transform's local position, local Euler angles and local scale under "position",
    /// "rotation" and "Scale", each axis as a string. GetObjJsonTM reads the same layout back.
    /// </summary>
    public virtual JsonData GetObjTMJson(Transform nodeTM)
    {
        JsonData SaveNodeTM = new JsonData();

        JsonData TempTransformposition = new JsonData();
        TempTransformposition["x"] = nodeTM.localPosition.x.ToString();
        TempTransformposition["y"] = nodeTM.localPosition.y.ToString();
        TempTransformposition["z"] = nodeTM.localPosition.z.ToString();

        SaveNodeTM["position"] = TempTransformposition;

        JsonData TempTransformrotation = new JsonData();

        TempTransformrotation["x"] = nodeTM.localEulerAngles.x.ToString();
        TempTransformrotation["y"] = nodeTM.localEulerAngles.y.ToString();
        TempTransformrotation["z"] = nodeTM.localEulerAngles.z.ToString();


        SaveNodeTM["rotation"] = TempTransformrotation;

        JsonData TempTransformScale = new JsonData();
        TempTransformScale["x"] = nodeTM.localScale.x.ToString();
        TempTransformScale["y"] = nodeTM.localScale.y.ToString();
        TempTransformScale["z"] = nodeTM.localScale.z.ToString();

        SaveNodeTM["Scale"] = TempTransformScale;
        return SaveNodeTM;
    }

    /// <summary>
    /// Applies a GetObjTMJson entry to a transform. Rotation is set first, then position and scale
    /// one axis at a time; each assignment keeps the other two components, so the end result equals
    /// setting the whole vector. A missing key makes the LitJson indexer throw, which is why
    /// callers wrap this call in try blocks.
    /// </summary>
    public virtual void GetObjJsonTM(JsonData nodeJson, Transform nodeTM)
    {
        JsonData ltempTransformposition = nodeJson["position"];

        JsonData ltempTransformrotation = nodeJson["rotation"];

        float ltapx = float.Parse(ltempTransformrotation["x"].ToString());
        float ltapy = float.Parse(ltempTransformrotation["y"].ToString());
        float ltapz = float.Parse(ltempTransformrotation["z"].ToString());

        nodeTM.localEulerAngles = new Vector3(ltapx, ltapy, ltapz);

        float ltppx = float.Parse(ltempTransformposition["x"].ToString());
        nodeTM.localPosition = new Vector3(ltppx, nodeTM.localPosition.y, nodeTM.localPosition.z);
        float ltppy = float.Parse(ltempTransformposition["y"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, ltppy, nodeTM.localPosition.z);

        float ltppz = float.Parse(ltempTransformposition["z"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, nodeTM.localPosition.y, ltppz);

        JsonData ltempTransformScale = nodeJson["Scale"];

        float ltapsx = float.Parse(ltempTransformScale["x"].ToString());
        nodeTM.localScale = new Vector3(ltapsx, nodeTM.localScale.y, nodeTM.localScale.z);

        float ltapsy = float.Parse(ltempTransformScale["y"].ToString());
        nodeTM.localScale = new Vector3(nodeTM.localScale.x, ltapsy, nodeTM.localScale.z);

        float ltapsz = float.Parse(ltempTransformScale["z"].ToString());
        nodeTM.localScale = new Vector3(nodeTM.localScale.x, nodeTM.localScale.y, ltapsz);


    }

    //BrushShave
    public virtual JsonData GetBrushJson(Transform nodeTM)
    {
        // Brush entry: the transform's local position and rotation, the hairPaintBrushSetScript
        // radius, falloff, mutant and cut values as strings, PaintColor channels as integers
        // 0–255, and PaintColorEn as JSON booleans. Example: a channel of 0.5 becomes (int)127.5 =
        // 127.
        JsonData SaveNodeTM = new JsonData();

        JsonData TempTransformposition = new JsonData();
        TempTransformposition["x"] = nodeTM.localPosition.x.ToString();
        TempTransformposition["y"] = nodeTM.localPosition.y.ToString();
        TempTransformposition["z"] = nodeTM.localPosition.z.ToString();

        SaveNodeTM["position"] = TempTransformposition;

        JsonData TempTransformrotation = new JsonData();

        TempTransformrotation["x"] = nodeTM.localEulerAngles.x.ToString();
        TempTransformrotation["y"] = nodeTM.localEulerAngles.y.ToString();
        TempTransformrotation["z"] = nodeTM.localEulerAngles.z.ToString();


        SaveNodeTM["rotation"] = TempTransformrotation;

        JsonData TempTransformScale = new JsonData();
        TempTransformScale["x"] = nodeTM.localScale.x.ToString();
        TempTransformScale["y"] = nodeTM.localScale.y.ToString();
        TempTransformScale["z"] = nodeTM.localScale.z.ToString();

        // The node must carry hairPaintBrushSetScript, because its values are read without a null
        // check.
        hairPaintBrushSetScript TheBrushsetScript = nodeTM.GetComponent<hairPaintBrushSetScript>();
        SaveNodeTM["PaintRadius"] = TheBrushsetScript.PaintRadius.ToString();
        SaveNodeTM["Paintfalloff"] = TheBrushsetScript.Paintfalloff.ToString();
        SaveNodeTM["PaintMutant"] = TheBrushsetScript.PaintMutant.ToString();
        SaveNodeTM["CutLength"] = TheBrushsetScript.CutLength.ToString();

        // Channels are truncated toward zero, so a round trip through GetJsonBrush can lose less
        // than 1/255 per channel.
        JsonData TheCols = new JsonData();
        for (int i = 0; i < TheBrushsetScript.PaintColor.Length; i++)
        {
            Color TempCol = TheBrushsetScript.PaintColor[i];
            int TempCol_r = (int)(TempCol.r * 255);
            int TempCol_g = (int)(TempCol.g * 255);
            int TempCol_b = (int)(TempCol.b * 255);

            JsonData TempTransformrotation1 = new JsonData();
            TempTransformrotation1["r"] = TempCol_r;
            TempTransformrotation1["g"] = TempCol_g;
            TempTransformrotation1["b"] = TempCol_b;
            TheCols.Add(TempTransformrotation1);

        }

        SaveNodeTM["PaintColor"] = TheCols;



        JsonData TheColsEn = new JsonData();
        for (int i = 0; i < TheBrushsetScript.PaintColorEn.Length; i++)
        {

            bool Temben = TheBrushsetScript.PaintColorEn[i];

            TheColsEn.Add(Temben);
        }


        SaveNodeTM["PaintColorEn"] = TheColsEn;

        return SaveNodeTM;
    }

    /// <summary>
    /// Applies a GetBrushJson entry: position and rotation (not scale), the four brush values, and
    /// both color arrays. The array lengths now follow the JSON rather than the old arrays.
    /// </summary>
    public virtual void GetJsonBrush(JsonData nodeJson, Transform nodeTM)
    {
        JsonData ltempTransformposition = nodeJson["position"];

        JsonData ltempTransformrotation = nodeJson["rotation"];

        float ltapx = float.Parse(ltempTransformrotation["x"].ToString());
        float ltapy = float.Parse(ltempTransformrotation["y"].ToString());
        float ltapz = float.Parse(ltempTransformrotation["z"].ToString());

        nodeTM.localEulerAngles = new Vector3(ltapx, ltapy, ltapz);

        float ltppx = float.Parse(ltempTransformposition["x"].ToString());
        nodeTM.localPosition = new Vector3(ltppx, nodeTM.localPosition.y, nodeTM.localPosition.z);

        float ltppy = float.Parse(ltempTransformposition["y"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, ltppy, nodeTM.localPosition.z);

        float ltppz = float.Parse(ltempTransformposition["z"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, nodeTM.localPosition.y, ltppz);

        hairPaintBrushSetScript TheBrushsetScript = nodeTM.GetComponent<hairPaintBrushSetScript>();

        TheBrushsetScript.PaintRadius = float.Parse(nodeJson["PaintRadius"].ToString());
        TheBrushsetScript.Paintfalloff = float.Parse(nodeJson["Paintfalloff"].ToString());
        TheBrushsetScript.PaintMutant = float.Parse(nodeJson["PaintMutant"].ToString());
        TheBrushsetScript.CutLength = float.Parse(nodeJson["CutLength"].ToString());

        Color[] TheCols = new Color[nodeJson["PaintColor"].Count];
        for (int i = 0; i < nodeJson["PaintColor"].Count; i++)
        {
            float Temcolr = float.Parse(nodeJson["PaintColor"][i]["r"].ToString());
            float Temcolg = float.Parse(nodeJson["PaintColor"][i]["g"].ToString());
            float Temcolb = float.Parse(nodeJson["PaintColor"][i]["b"].ToString());

            // Stored channels are 0–255, so each is divided by 255 to return to Unity's 0–1 range.
            Color TempCol = new Color(Temcolr / 255f, Temcolg / 255f, Temcolb / 255f);

            TheCols[i] = TempCol;

        }
        TheBrushsetScript.PaintColor = TheCols;


        bool[] TheColsen = new bool[nodeJson["PaintColorEn"].Count];
        for (int i = 0; i < nodeJson["PaintColorEn"].Count; i++)
        {


            // A JSON boolean prints as "True" through ToString, while a string value may read
            // "true", so both spellings count as enabled. Anything else is false.
            bool Temen = nodeJson["PaintColorEn"][i].ToString() == "True";
            if (!Temen)
            {
                Temen = nodeJson["PaintColorEn"][i].ToString() == "true";
            }
            TheColsen[i] = Temen;

        }
        TheBrushsetScript.PaintColorEn = TheColsen;
    }

    /// <summary>
    /// Compact brush-and-shave entry written by GetObjJson_y. It holds BaseColor channels as float
    /// strings scaled to 0–255 (0.5 gives "127.5", not truncated), the first brush's PaintColorEn
    /// as "True"/"False" strings under BaseColorEn, the four range values, and the first baked
    /// texture saved as a PNG whose relative name goes under BakedTextureUrl. The result is left in
    /// TmpJson.
    /// </summary>
    public virtual IEnumerator GetSuitBrushJsonNew_y(Transform BrushShaveSet, string BtextureID)
    {
        JsonData BrushShavesjson = new JsonData();
        HairPaintBrushShaveScript BShaves = BrushShaveSet.GetComponent<HairPaintBrushShaveScript>();
        JsonData Colors = new JsonData();
        for (int i = 0; i < BShaves.BaseColor.Length; i++)
        {
            Color TempCol = BShaves.BaseColor[i];

            float TempCol_r = TempCol.r * 255;
            float TempCol_g = TempCol.g * 255;
            float TempCol_b = TempCol.b * 255;
            JsonData ScaleC = new JsonData();
            ScaleC["r"] = TempCol_r.ToString();
            ScaleC["g"] = TempCol_g.ToString();
            ScaleC["b"] = TempCol_b.ToString();
            Colors.Add(ScaleC);
        }
        BrushShavesjson["BaseColor"] = Colors;

        // Index 0 is read, so the shave set needs at least one brush.
        hairPaintBrushSetScript TheBrushsetScript = BrushShaveSet.GetComponent<HairPaintBrushShaveScript>().GetAllBrushs()[0].GetComponent<hairPaintBrushSetScript>();
        JsonData TheColsEn = new JsonData();
        for (int i = 0; i < TheBrushsetScript.PaintColorEn.Length; i++)
        {
            bool Temben = TheBrushsetScript.PaintColorEn[i];
            TheColsEn.Add(Temben.ToString());
        }
        BrushShavesjson["BaseColorEn"] = TheColsEn;

        BrushShavesjson["MidRangeValue"] = (BShaves.MidRangeValue).ToString();
        BrushShavesjson["RootRangeValue"] = (BShaves.RootRangeValue).ToString();
        BrushShavesjson["TipRangeValue"] = (BShaves.TipRangeValue).ToString();
        BrushShavesjson["MidPosValue"] = (BShaves.MidPosValue).ToString();

        // The file name joins "SuitBrush", the caller's id (object name plus suit GUID) and
        // "T.png". Only that relative name is stored; Json2Acc prefixes the persistent data path
        // when loading.
        if (BShaves.BakedTexture.Length > 0 && BShaves.BakedTexture[0] != null)
        {
            Texture2D Theimg = BShaves.BakedTexture[0];
            string TheBrushTpath = "SuitBrush" + BtextureID + "T.png";
            string ThePNGPath = Application.persistentDataPath + "/" + TheBrushTpath;
            BrushShavesjson["BakedTextureUrl"] = TheBrushTpath;
            // Yielding here means the PNG is on disk before TmpJson is set.
            yield return StartCoroutine(SaveImage_y(ThePNGPath, Theimg));
            Debug.Log("SaveBrush:" + ThePNGPath);
        }

        TmpJson = BrushShavesjson;
    }

    /// <summary>
    /// Encodes to PNG at once, waits for two end-of-frame points, then writes the bytes, replacing
    /// any file at that path.
    /// </summary>
    public virtual IEnumerator SaveImage_y(string ImagePath, Texture2D Theimage)
    {
        byte[] ImageByte = Theimage.EncodeToPNG();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        File.WriteAllBytes(ImagePath, ImageByte);

    }
    /// <summary>
    /// Full brush-and-shave entry: BaseColor and the range values as in GetSuitBrushJsonNew_y, plus
    /// one GetBrushJson entry per brush under "brushs" and one per shave under "shaves". This is
    /// the layout Json2AccOld reads back, matched by index.
    /// </summary>
    public virtual JsonData GetSuitBrushJson(Transform BrushShaveSet)
    {
        JsonData ShaveNodeJson = new JsonData();
        ShaveNodeJson["brushs"] = new JsonData();
        ShaveNodeJson["shaves"] = new JsonData();
        HairPaintBrushShaveScript BShaves = BrushShaveSet.GetComponent<HairPaintBrushShaveScript>();
        JsonData Colors = new JsonData();
        for (int i = 0; i < BShaves.BaseColor.Length; i++)
        {
            Color TempCol = BShaves.BaseColor[i];

            float TempCol_r = TempCol.r * 255;
            float TempCol_g = TempCol.g * 255;
            float TempCol_b = TempCol.b * 255;
            JsonData ScaleC = new JsonData();
            ScaleC["r"] = TempCol_r.ToString();
            ScaleC["g"] = TempCol_g.ToString();
            ScaleC["b"] = TempCol_b.ToString();
            Colors.Add(ScaleC);
        }
        ShaveNodeJson["BaseColor"] = Colors;

        ShaveNodeJson["MidRangeValue"] = (BShaves.MidRangeValue).ToString();
        ShaveNodeJson["RootRangeValue"] = (BShaves.RootRangeValue).ToString();
        ShaveNodeJson["TipRangeValue"] = (BShaves.TipRangeValue).ToString();
        ShaveNodeJson["MidPosValue"] = (BShaves.MidPosValue).ToString();
        Transform[] TheBrushsestSets = BShaves.GetAllBrushs();
        for (int i = 0; i < TheBrushsestSets.Length; i++)
        {
            JsonData HairJson = GetBrushJson(TheBrushsestSets[i]);
            ShaveNodeJson["brushs"].Add(HairJson);
        }

        TheBrushsestSets = BShaves.GetAllShaves();
        for (int i = 0; i < TheBrushsestSets.Length; i++)
        {
            JsonData HairJson = GetBrushJson(TheBrushsestSets[i]);
            ShaveNodeJson["shaves"].Add(HairJson);
        }
        return ShaveNodeJson;
    }

    //Magnet
    public virtual JsonData GetMagJson(Transform nodeTM)
    {
        // Magnet entry: local position and rotation, and the SquashBallScript push, attract and
        // radius values plus the OnOff flag, all as strings. GetJsonMag reads it back.
        JsonData SaveNodeTM = new JsonData();

        JsonData TempTransformposition = new JsonData();
        TempTransformposition["x"] = nodeTM.localPosition.x.ToString();
        TempTransformposition["y"] = nodeTM.localPosition.y.ToString();
        TempTransformposition["z"] = nodeTM.localPosition.z.ToString();

        SaveNodeTM["position"] = TempTransformposition;

        JsonData TempTransformrotation = new JsonData();

        TempTransformrotation["x"] = nodeTM.localEulerAngles.x.ToString();
        TempTransformrotation["y"] = nodeTM.localEulerAngles.y.ToString();
        TempTransformrotation["z"] = nodeTM.localEulerAngles.z.ToString();


        SaveNodeTM["rotation"] = TempTransformrotation;

        JsonData TempTransformScale = new JsonData();
        TempTransformScale["x"] = nodeTM.localScale.x.ToString();
        TempTransformScale["y"] = nodeTM.localScale.y.ToString();
        TempTransformScale["z"] = nodeTM.localScale.z.ToString();


        SquashBallScript TheBrushsetScript = nodeTM.GetComponent<SquashBallScript>();
        SaveNodeTM["ForcePush"] = TheBrushsetScript.ForcePush.ToString();
        SaveNodeTM["ForceAttract"] = TheBrushsetScript.ForceAttract.ToString();
        SaveNodeTM["ForceRadius"] = TheBrushsetScript.ForceRadius.ToString();
        SaveNodeTM["OnOff"] = TheBrushsetScript.OnOff.ToString();


        return SaveNodeTM;
    }

    /// <summary>
    /// Applies a GetMagJson entry. OnOff is true only for the exact string "True", which is how
    /// bool.ToString writes it.
    /// </summary>
    public virtual void GetJsonMag(JsonData nodeJson, Transform nodeTM)
    {
        JsonData ltempTransformposition = nodeJson["position"];

        JsonData ltempTransformrotation = nodeJson["rotation"];

        float ltapx = float.Parse(ltempTransformrotation["x"].ToString());
        float ltapy = float.Parse(ltempTransformrotation["y"].ToString());
        float ltapz = float.Parse(ltempTransformrotation["z"].ToString());

        nodeTM.localEulerAngles = new Vector3(ltapx, ltapy, ltapz);

        float ltppx = float.Parse(ltempTransformposition["x"].ToString());
        nodeTM.localPosition = new Vector3(ltppx, nodeTM.localPosition.y, nodeTM.localPosition.z);

        float ltppy = float.Parse(ltempTransformposition["y"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, ltppy, nodeTM.localPosition.z);

        float ltppz = float.Parse(ltempTransformposition["z"].ToString());
        nodeTM.localPosition = new Vector3(nodeTM.localPosition.x, nodeTM.localPosition.y, ltppz);




        SquashBallScript TheBrushsetScript = nodeTM.GetComponent<SquashBallScript>();

        TheBrushsetScript.ForcePush = float.Parse(nodeJson["ForcePush"].ToString());
        TheBrushsetScript.ForceAttract = float.Parse(nodeJson["ForceAttract"].ToString());
        TheBrushsetScript.ForceRadius = float.Parse(nodeJson["ForceRadius"].ToString());
        TheBrushsetScript.OnOff = nodeJson["OnOff"].ToString() == "True";

        print("++GetJsonMag" + nodeTM.gameObject.name + "ForcePush" + nodeJson["ForcePush"].ToString() + TheBrushsetScript.ForcePush + "ForceAttract" + nodeJson["ForceAttract"].ToString() + TheBrushsetScript.ForceAttract + "ForceRadius" + nodeJson["ForceRadius"].ToString() + TheBrushsetScript.ForceRadius);

    }


    /// <summary>
    /// Builds one accessory's JSON and leaves it in TmpJson. The object must carry ObjectSlotScript
    /// and ClickAndSelectScript, since both are read without null checks. Slot id lists are written
    /// only when non-empty, while morph, freemove and promatpara get a single "-1" entry when there
    /// is nothing to store. Baked magnet and brush textures are written as PNGs named from the
    /// object name and SuitID, and only their relative names are stored.
    /// </summary>
    public virtual IEnumerator GetObjJson_y(Transform Obj, string SuitID)
    {
        ObjectSlotScript TheObjscr = Obj.GetComponent<ObjectSlotScript>();
        ClickAndSelectScript TheObjselscr = Obj.GetComponent<ClickAndSelectScript>();
        SquashSetScript SquashSetScr = Obj.GetComponent<SquashSetScript>();


        JsonData AccessoryJson = new JsonData();
        AccessoryJson["name"] = TheObjscr.ObjectName;
        AccessoryJson["id"] = TheObjscr.ObjectID;
        // "slot" is an integer. Positive values are bitmasks of unique slots, while 0, -1 and -2
        // mark overlay, painting and projecting on load.
        AccessoryJson["slot"] = TheObjscr.ObjectSlot;
        if (TheObjscr.ObjectSlotIDs.Length > 0)
        {
            AccessoryJson["slotUniIDs"] = new JsonData();
            for (int i = 0; i < TheObjscr.ObjectSlotIDs.Length; i++)
                AccessoryJson["slotUniIDs"].Add(TheObjscr.ObjectSlotIDs[i]);

        }
        if (TheObjscr.ObjectOverSlotIDs.Length > 0)
        {
            AccessoryJson["slotOverIDs"] = new JsonData();
            for (int i = 0; i < TheObjscr.ObjectOverSlotIDs.Length; i++)
                AccessoryJson["slotOverIDs"].Add(TheObjscr.ObjectOverSlotIDs[i]);

        }
        if (TheObjscr.ObjectSpecSlotIDs.Length > 0)
        {
            AccessoryJson["slotSpecIDs"] = new JsonData();
            for (int i = 0; i < TheObjscr.ObjectSpecSlotIDs.Length; i++)
                AccessoryJson["slotSpecIDs"].Add(TheObjscr.ObjectSpecSlotIDs[i]);

        }
        // Colors go out as integer channels 0–255; a channel of 0.25 becomes 63.
        AccessoryJson["color"] = new JsonData();

        for (int i = 0; i < TheObjscr.ObjectColor.Length; i++)
        {
            Color TempCol = TheObjscr.ObjectColor[i];
            int TempCol_r = (int)(TempCol.r * 255);
            int TempCol_g = (int)(TempCol.g * 255);
            int TempCol_b = (int)(TempCol.b * 255);
            JsonData TempTransformrotation1 = new JsonData();
            TempTransformrotation1["r"] = TempCol_r;
            TempTransformrotation1["g"] = TempCol_g;
            TempTransformrotation1["b"] = TempCol_b;
            AccessoryJson["color"].Add(TempTransformrotation1);
        }
        AccessoryJson["morph"] = new JsonData();
        // An empty morph list is written as "-1". Loaders parse it like any other value, as the
        // morph for index 0, inside a try.
        if (TheObjscr.ObjectMorph.Length > 0)
            for (int i = 0; i < TheObjscr.ObjectMorph.Length; i++)
            {
                float TempValue = TheObjscr.ObjectMorph[i];
                AccessoryJson["morph"].Add(TempValue.ToString());
            }
        else
            AccessoryJson["morph"].Add("-1");
        // Each free-move transform is stored in the GetObjTMJson layout, or as a "-1" marker when
        // there are none. On load, the per-entry try absorbs the marker.
        AccessoryJson["freemove"] = new JsonData();
        if (TheObjscr.FreeMoves.Length > 0)
            for (int i = 0; i < TheObjscr.FreeMoves.Length; i++)
            {
                Transform TempType = TheObjscr.FreeMoves[i];
                JsonData Hairposed = GetObjTMJson(TempType);

                AccessoryJson["freemove"].Add(Hairposed);
            }
        else
            AccessoryJson["freemove"].Add("-1");
        AccessoryJson["promatpara"] = new JsonData();
        if (TheObjselscr.MatPresetTextObj.Length > 0)
        {
            // Mat2Para refreshes ParasSaved from the material before the values are copied. Only
            // the first preset object is saved.
            TheObjselscr.MatPresetTextObj[0].GetComponent<ProMat2MatScript>().Mat2Para();
            float[] TheParas = TheObjselscr.MatPresetTextObj[0].GetComponent<ProMat2MatScript>().ParasSaved;
            for (int i = 0; i < TheParas.Length; i++)
            {
                float TempValue = TheParas[i];
                AccessoryJson["promatpara"].Add(TempValue.ToString());
            }
        }
        else
        {
            AccessoryJson["promatpara"].Add("-1");
        }





        // Magnets are stored as an object holding just BakedTextureUrl, which is an empty string
        // when there is no SquashSetScript or no baked texture. Json2Acc reads this form.
        AccessoryJson["magnets"] = new JsonData();
        SquashSetScr = Obj.GetComponent<SquashSetScript>();

        if (SquashSetScr == null)
        {
            AccessoryJson["magnets"]["BakedTextureUrl"] = string.Empty;
        }
        else
        {

            if (SquashSetScr.BakedTexture != null)
            {
                // Example: an object named "Hat" in suit G gets "SuitMagHatGT.png".
                string TheBrushTpath = Obj.gameObject.name + SuitID;
                Texture2D Theimg = SquashSetScr.BakedTexture;
                string TheMagnetTpath = "SuitMag" + TheBrushTpath + "T.png";
                string ThePNGPath = Application.persistentDataPath + "/" + TheMagnetTpath;
                AccessoryJson["magnets"]["BakedTextureUrl"] = TheMagnetTpath;
                yield return StartCoroutine(SaveImage_y(ThePNGPath, Theimg));
            }
            else
            {
                AccessoryJson["magnets"]["BakedTextureUrl"] = string.Empty;
            }
        }

        if (TheObjscr.BrushShave != null)
        {
            // GetSuitBrushJsonNew_y also writes TmpJson, so its result is copied into this entry
            // at once, before TmpJson is overwritten at the end.
            yield return StartCoroutine(GetSuitBrushJsonNew_y(TheObjscr.BrushShave, Obj.gameObject.name + SuitID));
            AccessoryJson["brushshave"] = TmpJson;
        }
        // Complex accessories also carry their group and style layout.
        ComplexAcc ComplexObj = Obj.GetComponent<ComplexAcc>();
        if (ComplexObj == null) { }
        else
            AccessoryJson["complex"] = GetComplexSuitJson(Obj);

        AccessoryJson["url"] = TheObjscr.ObjectUrl;
        AccessoryJson["thumburl"] = TheObjscr.ObjectThumbUrl;
        // Defaults are written first, so the keys exist even if reading the component values
        // throws; the empty catches keep the default.
        AccessoryJson["ReqVer"] = "0";
        try
        {
            AccessoryJson["ReqVer"] = TheObjscr.ReqVer;
        }
        catch (Exception e) { }

        AccessoryJson["DataVer"] = "0.0";
        try
        {
            // Concatenation with an empty string stores DataVer as text.
            AccessoryJson["DataVer"] = string.Empty + TheObjscr.DataVer;
        }
        catch (Exception e) { }

        AccessoryJson["HasLight"] = "True";
        try
        {
            AccessoryJson["HasLight"] = TheObjselscr.HasLight.ToString();

        }
        catch (Exception e) { }

        // Hands the result back; callers such as SuitToJson copy it right after the yield.
        TmpJson = AccessoryJson;

    }
    /// <summary>
    /// Rebuilds a complex mask from its saved JSON. The existing mask is destroyed, a fresh
    /// "ComplexMask" prefab from Resources is registered as Tms[1] of ChangStyleButton, and the
    /// group toggles are rebuilt after fifteen more frames. Saved styles from index 2 onward are
    /// matched by URL against StyleListNames, loading any that are not yet cached. The groups are
    /// then grown to the saved count, given their slots, colors and material values, and switched
    /// to their saved styles one by one.
    /// </summary>
    public virtual IEnumerator GetJsonComplexSuit_y(JsonData ComplexSuitJson)
    {
        GameObject TheNewbj;
        GameObject TheMask;
        Transform TheMaskRefer;
        // The old mask goes first, and one frame passes so the destroy takes effect before
        // AfterDelete and the new mask.
        if (ChangStyleButton.GetComponent<Array2DCScript>().Tms[1] != null)
        {
            Destroy(ChangStyleButton.GetComponent<Array2DCScript>().Tms[1].gameObject);
            yield return StartCoroutine(common.WaitFrame());
        }
        GetComponent<ComplexControlScript>().AfterDelete();
        TheMask = (GameObject)(Resources.Load("ComplexMask", typeof(GameObject)));
        TheNewbj = Instantiate(TheMask) as GameObject;
        TheMaskRefer = TheNewbj.transform;
        yield return StartCoroutine(common.WaitFrame());
        TheMaskRefer.gameObject.SetActive(true);
        ChangStyleButton.GetComponent<Array2DCScript>().Tms[1] = TheMaskRefer;
        if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        GetComponent<ComplexControlScript>().AddMask(true);
        yield return StartCoroutine(common.WaitFrame());


        for (int i = 0; i < 15; i++)
        {
            yield return StartCoroutine(common.WaitFrame());
        }
        yield return StartCoroutine(GetComponent<ComplexControlScript>().DupleGroupToggles_y());

        yield return StartCoroutine(common.WaitFrame());


        if (common.isIos) yield return StartCoroutine(common.WaitFrame());

        Transform ComplexAcctm = GetComponent<ComplexControlScript>().ComplexAcc;

        JsonData AccStyles = ComplexSuitJson["partstyles"];

        Transform[] thestyles = ComplexAcctm.GetComponent<ComplexAcc>().StyleAccs;
        // Style entries 0 and 1 are not looked up; matching starts at index 2. Each match is
        // appended to StyleAccs only if it is not already there, so the saved partStyleID indexes
        // point at the same styles only when the rebuilt list keeps the saved order.
        for (int s = 2; s < AccStyles.Count; s++)
        {
            Debug.Log(AccStyles[s]["StyleURL"].ToString());
            for (int i = 0; i < GetComponent<ComplexControlScript>().StyleListNames.Length; i++)
            {
                Debug.Log(AccStyles[s]["StyleURL"].ToString() + s + "-" + GetComponent<ComplexControlScript>().StyleListNames[i] + i + (AccStyles[s]["StyleURL"].ToString() == GetComponent<ComplexControlScript>().StyleListNames[i]));
                if (AccStyles[s]["StyleURL"].ToString() == GetComponent<ComplexControlScript>().StyleListNames[i])
                {
                    // A style that is not cached yet has its bundle loaded through
                    // LoadComplexStyle_y. The TheAsset instance is cached in StyleListObjs and
                    // fitted to the head, and a later suit using the same style name takes the
                    // cached instance.
                    if (GetComponent<ComplexControlScript>().StyleListObjs[i] == null)
                    {
                        if (common.isIos) yield return StartCoroutine(common.WaitFrame());
                        yield return StartCoroutine(LoadComplexStyle_y(GetComponent<ComplexControlScript>().StyleListNames[i]));
                        GameObject TheAss1 = GetComponent<SaveLoadSuitJSScript>().TheAsset;


                        GetComponent<ComplexControlScript>().StyleListObjs[i] = TheAss1.transform;
                        FitHair2HeadScript cfhf = TheAss1.GetComponent<FitHair2HeadScript>();
                        cfhf.HeadBoneParent = GetComponent<SaveLoadSuitJSScript>().HeadBoneParent;
                        yield return StartCoroutine(common.WaitFrame());
                    }

                    thestyles = common.AppendTmArrayUnique(thestyles, GetComponent<ComplexControlScript>().StyleListObjs[i]);
                }
            }
        }
        ComplexAcctm.GetComponent<ComplexAcc>().StyleAccs = thestyles;

        // Group entries are matched to PartsGroup by position.
        JsonData TheGroups = ComplexSuitJson["partGroups"];
        // Groups saved beyond the mask's default ones are made anew, each with its toggle.
        if (ComplexAcctm.GetComponent<ComplexAcc>().PartsGroup.Length < TheGroups.Count)
        {
            while (ComplexAcctm.GetComponent<ComplexAcc>().PartsGroup.Length < TheGroups.Count)
                yield return StartCoroutine(ComplexAcctm.GetComponent<ComplexAcc>().MakeNewGroup_y(new Transform[0], Color.white));
            GetComponent<ComplexControlScript>().ClearGroupToggles();
            yield return StartCoroutine(GetComponent<ComplexControlScript>().DupleGroupToggles_y());
        }
        // PartsGroup is read after any growth above, so it has at least TheGroups.Count entries.
        Transform[] PartsGroupTrans = ComplexAcctm.GetComponent<ComplexAcc>().PartsGroup;
        for (int tr = 0; tr < TheGroups.Count; tr++)
        {
            Debug.Log("PartsGroupJson" + tr + ":" + TheGroups[tr].ToString());
            // "Slots" is written only for non-empty groups, and the LitJson indexer throws on a
            // missing key, so the lookup is guarded.
            object thestringcheck = null;
            try
            {
                thestringcheck = TheGroups[tr]["Slots"];
            }
            catch (Exception e) { }

            if (thestringcheck != null)
                for (int i = 0; i < TheGroups[tr]["Slots"].Count; i++)
                {
                    // Slots are numbers kept as strings, and each one marks its part as belonging
                    // to this group. Example: group 1 with ["3", "7"] sets PartInGroup[3] and
                    // PartInGroup[7] to 1.
                    int theSlot = int.Parse(TheGroups[tr]["Slots"][i].ToString());

                    ComplexAcctm.GetComponent<ComplexAcc>().PartInGroup[theSlot] = tr;
                }
            // Group colors are saved in Unity's 0–1 range, unlike accessory colors, so no division
            // by 255 is needed.
            float redget = float.Parse(TheGroups[tr]["Color"][0].ToString());
            float greeget = float.Parse(TheGroups[tr]["Color"][1].ToString());
            float blueget = float.Parse(TheGroups[tr]["Color"][2].ToString());


            PartsGroupTrans[tr].GetComponent<ComplexAccGroupScript>().GroupColor = new Color(redget, greeget, blueget);
            PartsGroupTrans[tr].GetComponent<ComplexAccGroupScript>().GroupMatValue[0] = float.Parse(TheGroups[tr]["MatValue"][0].ToString());
            PartsGroupTrans[tr].GetComponent<ComplexAccGroupScript>().GroupMatValue[1] = float.Parse(TheGroups[tr]["MatValue"][1].ToString());

        }
        yield return StartCoroutine(common.WaitFrame());


        // Group and style data are refreshed before the styles are applied group by group below.
        ComplexAcctm.GetComponent<ComplexAcc>().UpdateGroup();
        ComplexAcctm.GetComponent<ComplexAcc>().UpdateStyle();

        yield return StartCoroutine(common.WaitFrame());
        // Each group becomes CurrenGroup in turn and receives its saved style. A missing
        // partStyleID throws inside the try and leaves -1, and that group is skipped.
        for (int tr = 0; tr < PartsGroupTrans.Length; tr++)
        {
            yield return StartCoroutine(common.WaitFrame());

            ComplexAcctm.GetComponent<ComplexAcc>().CurrenGroup = PartsGroupTrans[tr];

            int theStyleIDget = -1;
            try
            {
                theStyleIDget = int.Parse(TheGroups[tr]["partStyleID"].ToString());
            }
            catch (Exception e) { }
            if (theStyleIDget < 0) continue;
            Transform stytostart = ComplexAcctm.GetComponent<ComplexAcc>().StyleAccs[theStyleIDget];
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(ComplexAcctm.GetComponent<ComplexAcc>().ChangeStyleByStyle_y2(stytostart));
            yield return StartCoroutine(common.WaitFrame());

        }
        // Painted groups, the accessory list, the material buttons and the complex thumbnail are
        // refreshed once all groups are restored.
        GetComponent<ComplexControlScript>().UpdatePaintedGroup();
        GetComponent<SuitSlotScript>().GetAccListButtons();
        GetComponent<HairModifyScript>().SortAccMatbutton();
        yield return StartCoroutine(GetComponent<ComplexControlScript>().UpDateThumb_y());

    }


    /// <summary>
    /// Serializes a complex accessory. For each group it stores the slot numbers (only when
    /// non-empty), the color as 0–1 strings, two material values and the index of the group's style
    /// in StyleAccs; then it stores the URL of every style. GetJsonComplexSuit_y reads this layout.
    /// </summary>
    public virtual JsonData GetComplexSuitJson(Transform obj)
    {
        JsonData TheComplexJson = new JsonData();
        ComplexAcc ComplexObj = obj.GetComponent<ComplexAcc>();
        TheComplexJson["partGroups"] = new JsonData();
        for (int i = 0; i < ComplexObj.PartsGroup.Length; i++)
        {
            JsonData GroupJson = new JsonData();
            int[] saveSlots = ComplexObj.PartsGroup[i].GetComponent<Array2DCScript>().Nums;
            if (saveSlots.Length > 0)
            {
                GroupJson["Slots"] = new JsonData();
                for (int x = 0; x < saveSlots.Length; x++)
                    GroupJson["Slots"].Add(saveSlots[x].ToString());
            }

            GroupJson["Color"] = new JsonData();
            Color TheColor = ComplexObj.PartsGroup[i].GetComponent<ComplexAccGroupScript>().GroupColor;
            GroupJson["Color"].Add(TheColor.r.ToString());
            GroupJson["Color"].Add(TheColor.g.ToString());
            GroupJson["Color"].Add(TheColor.b.ToString());

            // GroupMatValue must hold at least two entries, since indexes 0 and 1 are read.
            float[] MatSpecvalue = ComplexObj.PartsGroup[i].GetComponent<ComplexAccGroupScript>().GroupMatValue;
            GroupJson["MatValue"] = new JsonData();
            GroupJson["MatValue"].Add(MatSpecvalue[0].ToString());
            GroupJson["MatValue"].Add(MatSpecvalue[1].ToString());
            Transform TheStyle = ComplexObj.PartsGroup[i].GetComponent<ComplexAccGroupScript>().GroupStyleObj;

            // The style is stored as its position in StyleAccs. With no match the key is absent;
            // with duplicates the last matching index wins.
            for (int j = 0; j < ComplexObj.StyleAccs.Length; j++)
                if (ComplexObj.StyleAccs[j] == TheStyle)
                    GroupJson["partStyleID"] = j.ToString();

            TheComplexJson["partGroups"].Add(GroupJson);
        }


        TheComplexJson["partstyles"] = new JsonData();
        for (int i = 0; i < ComplexObj.StyleAccs.Length; i++)
        {
            JsonData StyleJson = new JsonData();
            StyleJson["StyleURL"] = ComplexObj.StyleAccs[i].GetComponent<ComplexAccStyleScript>().StyleURL;
            TheComplexJson["partstyles"].Add(StyleJson);
        }
        return TheComplexJson;
    }


    /// <summary>
    /// Writes the whole suit: a root with name "AllAccessories", the suit GUID as id, one
    /// GetObjJson_y entry per object under Accessories, and the HasLight flag. The root is then
    /// serialized and passed to ScriptJs.KeepString. With isHidden, the text, the thumbnail name
    /// and "true" are parked in SceneManagerScript along with isSave; otherwise, when isSave is
    /// set, they go to SDK.ActivateSaveSuit with "false", and a throw there is only logged.
    /// </summary>
    public virtual IEnumerator SuitToJson(Transform[] Objs, string SuitID, bool isHidden, bool isSave)
    {
        Debug.Log("++++SuitToJson" + isSave);
        // Turns the accessory list toggle on before serializing.
        GetComponent<SuitSlotScript>().AccButton.GetComponent<Toggle>().isOn = true;

        JsonData AccessoriesJson = new JsonData();
        AccessoriesJson["name"] = "AllAccessories";
        AccessoriesJson["id"] = SuitID;
        AccessoriesJson["Accessories"] = new JsonData();
        for (int i = 0; i < Objs.Length; i++)
        {
            // Each entry is produced into TmpJson and copied before the next object starts.
            yield return StartCoroutine(GetObjJson_y(Objs[i], SuitID));
            JsonData AccessoryJson = TmpJson;
            AccessoriesJson["Accessories"].Add(AccessoryJson);
        }
        // An empty suit stores a single "-1" entry, which Json2Suit recognises and skips.
        if (Objs.Length == 0)
            AccessoriesJson["Accessories"].Add("-1");//no accs
        AccessoriesJson["HasLight"] = GetComponent<SuitSlotScript>().HasLight.ToString();
        string theStringsaveSuit = JsonMapper.ToJson(AccessoriesJson);
        print("+json+:" + theStringsaveSuit);
        GetComponent<FlowSetScript>().startScript.GetComponent<ScriptJs>().KeepString(theStringsaveSuit);
        string FalseorTrue = "false";
        Debug.Log("++++SDK.ActivateSaveSuit" + theStringsaveSuit);
        if (isHidden)
        {
            FalseorTrue = "true";
            Transform theStartScript = GetComponent<FlowSetScript>().startUpScript;
            // The thumbnail name must match the file CapThumb wrote for the same SuitID.
            theStartScript.GetComponent<SceneManagerScript>().SaveSuitString = new string[] { theStringsaveSuit, "Suit" + SuitID + "Thumb.png", FalseorTrue };
            theStartScript.GetComponent<SceneManagerScript>().SaveSuitb = isSave;
        }
        else if (isSave)
        {
            Debug.Log("++++SDK.ActivateSaveSuit" + isSave);

            try
            {
                SDK.ActivateSaveSuit(theStringsaveSuit, "Suit" + SuitID + "Thumb.png", FalseorTrue);
            }
            catch
            {
                Debug.Log("error on SDK.ActivateSaveSuit");
            }

        }
    }


    /// <summary>
    /// XORs each byte with a fixed constant and keeps the low eight bits; applying it twice returns
    /// the input. LoadAsset runs it on the raw file bytes before handing them to
    /// AssetBundle.LoadFromMemoryAsync, so bundle files on disk are kept in the transformed form.
    /// </summary>
    public virtual byte[] EncyptAB(byte[] bytes)
    {
        byte[] newBytes = new byte[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            newBytes[i] = (byte)(bytes[i] ^ 264);
        }
        return newBytes;
    }

    /// <summary>
    /// A complex style bundle lives in a folder named after the style, holding a file of the same
    /// name. Example: "S" resolves to persistentDataPath + "/S/S". The result lands in TheAsset.
    /// </summary>
    public virtual IEnumerator LoadComplexStyle_y(string TheStyleName)
    {
        string Prefolder = "/";
        string InPc = "";
        string AccUrl = Application.persistentDataPath + Prefolder + TheStyleName + "/" + TheStyleName;
        yield return StartCoroutine(LoadAsset(AccUrl));

    }

    /// <summary>
    /// Reads a bundle file, reverses the byte transform, opens the bundle from memory, instantiates
    /// only the first asset name it lists, and unloads the bundle with Unload(false). The first
    /// asset must be a GameObject, because the instance is cast to one. On failure TheAsset is null
    /// and failCount grows; callers check TheAsset.
    /// </summary>
    public virtual IEnumerator LoadAsset(string TheUrl)
    {
        string Prefolder = "file://";
        print(Application.platform);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            Prefolder = "file:///";
        WWW www = new WWW(Prefolder + TheUrl);
        yield return www;
        yield return StartCoroutine(common.WaitFrame());

        print(www.progress);
        print(www.isDone);
        print(www.bytes.Length);
        byte[] aceBytes = EncyptAB(www.bytes);

        AssetBundleCreateRequest bundle = AssetBundle.LoadFromMemoryAsync(aceBytes);
        yield return bundle;


        // A null bundle means the bytes could not be opened as a bundle.
        TheAB = bundle.assetBundle;
        print("TheAB" + TheAB);
        if (TheAB != null)
        {
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
            var allAssetNames = TheAB.GetAllAssetNames();
            print("++GetAllAssetNames.length+" + allAssetNames.Length);
            for (int i = 0; i < allAssetNames.Length; i++)
                print("+GetAllAssetNames" + i + "+" + allAssetNames[i]);

            print("++UnloadUnusedAssets");

            yield return StartCoroutine(common.WaitIosSeconds1());
            yield return StartCoroutine(common.WaitAndLongClear());
            // On iOS the loader waits longer and pushes common.CacuTime 5.5 s ahead, twice.
            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());

                yield return StartCoroutine(common.WaitIosSeconds1());
                common.CacuTime = Time.time + 5.5f;

                yield return StartCoroutine(common.WaitIosSeconds1());
                yield return StartCoroutine(common.WaitIosSeconds1());
                common.CacuTime = Time.time + 5.5f;
            }

            print("+StartLoadAsset");
            UnityEngine.Object TheResource;
            // iOS loads the asset asynchronously with extra waits; other platforms load it
            // synchronously.
            if (common.isIos)
            {
                AssetBundleRequest abr = TheAB.LoadAssetAsync(allAssetNames[0]);
                yield return abr;
                yield return StartCoroutine(common.WaitFrame());
                print("++beforeInstantiateobj");
                yield return StartCoroutine(common.WaitIosSeconds1());
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());

                TheResource = abr.asset;
                yield return StartCoroutine(common.WaitIosSeconds1());
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());
                print("++Instantiateobj");
            }
            else
            {
                print("++LoadAsset");
                TheResource = TheAB.LoadAsset(allAssetNames[0]);

                print("++Instantiateobj");
                yield return StartCoroutine(common.WaitFrame());
            }

            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());
                yield return StartCoroutine(common.WaitFrame());
            }
            TheAsset = (GameObject)Instantiate(TheResource);
            if (common.isIos)
            {
                yield return StartCoroutine(common.WaitFrame());
                yield return StartCoroutine(common.WaitFrame());
            }
            print("+++myLoadedAssetBundle.Unload");

            // Unload(false) frees the bundle while keeping the instance and its loaded assets, so
            // the next LoadAsset can open another bundle.
            TheAB.Unload(false);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        }
        else
        {
            TheAsset = null;
            failCount++;
        }


    }
    /// <summary>
    /// Collects the unique slots used by all accessories of a suit, without duplicates. Example: an
    /// entry with slot 6 (bits 1 and 2) and one with slotUniIDs [5] give {1, 2, 5}. A non-object
    /// entry such as the "-1" marker makes GetAccUniSlots' lookups throw inside their try blocks,
    /// so it adds nothing.
    /// </summary>
    public virtual int[] Json2UniSlotInt(string JsonString)
    {
        print("++++Json2SlotInt:" + JsonString);

        JsonData AccessoriesJson = JsonMapper.ToObject(JsonString);
        print(AccessoriesJson);
        JsonData AccessoryJson = AccessoriesJson["Accessories"];
        int[] UsingSlotID = new int[0] { };
        for (int i = 0; i < AccessoryJson.Count; i++)
        {
            int[] TheSlots = GetAccUniSlots(AccessoryJson[i]);
            for (int ii = 0; ii < TheSlots.Length; ii++)
                UsingSlotID = common.AppendIntArrayUnique(UsingSlotID, TheSlots[ii]);
        }
        return UsingSlotID;
    }
    /// <summary>
    /// Collects the non-zero special slot ids of all accessories, without duplicates.
    /// </summary>
    public virtual int[] Json2SpecSlotInt(string JsonString)
    {
        print("++++Json2SlotInt");

        JsonData AccessoriesJson = JsonMapper.ToObject(JsonString);

        JsonData AccessoryJson = AccessoriesJson["Accessories"];
        int[] UsingSlotSpecID = new int[0] { };
        for (int i = 0; i < AccessoryJson.Count; i++)
        {
            int[] TheSlots = GetAccSpecSlots(AccessoryJson[i]);


            for (int ii = 0; ii < TheSlots.Length; ii++)
                if (TheSlots[ii] != 0)
                    UsingSlotSpecID = common.AppendIntArrayUnique(UsingSlotSpecID, TheSlots[ii]);



        }
        return UsingSlotSpecID;
    }
    /// <summary>
    /// Merges every positive "slot" bitmask with OR and expands the result into flags. Example:
    /// slots 1 and 4 give 5, and IntNum2Bol(5) returns [true, false, true, false, false].
    /// Non-object entries are skipped, and zero or negative slots (overlay kinds) are ignored. When
    /// no slot is positive, a ten-element all-false array is returned.
    /// </summary>
    public virtual bool[] Json2Slot(string JsonString)
    {
        print("++++Json2Slot");

        JsonData AccessoriesJson = JsonMapper.ToObject(JsonString);

        JsonData AccessoryJson = AccessoriesJson["Accessories"];
        bool[] UsingSlot = new bool[10];
        int UseSlotInt = 0;
        for (int i = 0; i < AccessoryJson.Count; i++)
        {
            if (!AccessoryJson[i].IsObject) continue;
            int theCheckInt = int.Parse(AccessoryJson[i]["slot"].ToString());

            if (theCheckInt > 0)
            {
                UseSlotInt |= theCheckInt;
                print("++UseSlotInt" + UseSlotInt);
            }

        }
        if (UseSlotInt > 0) UsingSlot = IntNum2Bol(UseSlotInt);
        return UsingSlot;
    }
    /// <summary>
    /// Checks which slots the suit needs and stores the text in TestJson. It then starts
    /// StartLoadSuit with the slot indexes returned by SuitSlotScript.CheckSlot, which
    /// StartLoadSuit turns back into flags to empty.
    /// </summary>
    public virtual void LoadCheckSlot(string JsonString)
    {
        bool[] usingslot = Json2Slot(JsonString);
        int[] tempSlotEmpty = GetComponent<SuitSlotScript>().CheckSlot(usingslot);
        TestJson = JsonString;
        StartCoroutine(StartLoadSuit(JsonString, tempSlotEmpty));
    }



    public virtual void AnswerLoadJson()
    {

    }

    /// <summary>
    /// Starts a UI load only when the toggle turns on.
    /// </summary>
    public virtual void StartLoadSuitFromUI(bool bol)
    {
        if (bol)
            StartCoroutine(StartLoadSuitFromUI_y());

    }



    /// <summary>
    /// Fetches thepath plus ".json". On success the text goes into LoadSuitData and the UI load
    /// runs on it; on error only the error is logged.
    /// </summary>
    public virtual IEnumerator StartLoadSuitFromDown_y(string thepath)
    {
        yield return new WaitForSeconds(0.2f);
        WWW wwwModeljson = new WWW(thepath + ".json");
        yield return wwwModeljson;
        Debug.Log("StartLoadSuitFromUIB_y" + wwwModeljson.error);
        if (string.IsNullOrEmpty(wwwModeljson.error))
        {
            Debug.Log("StartLoadSuitFromUIB_y" + wwwModeljson.text);
            LoadSuitData.text = wwwModeljson.text;
            yield return StartCoroutine(StartLoadSuitFromUI_y());
        }


    }


    /// <summary>
    /// Load driven by the text in LoadSuitData. The progress maximum is 125 on iOS and 50
    /// elsewhere, and the full waiting display is shown. After OneJson2Suit finishes, the last
    /// loaded asset may be recorded through MaskParent before the waiting display is stopped.
    /// </summary>
    public virtual IEnumerator StartLoadSuitFromUI_y()
    {
        common.proceValue = 0;
        if (common.isIos)
            common.proceValueM = 125;
        else
            common.proceValueM = 50;
        GetComponent<WaitingLogoScript>().StartWaitingNoBG();
        GetComponent<WaitingLogoScript>().isFullWaiting = true;
        yield return StartCoroutine(common.WaitFrame());
        string JsonString = LoadSuitData.text;
        yield return new WaitForSeconds(0.1f);

        System.GC.Collect();

        print("++++StartLoadSuit");

        yield return StartCoroutine(common.WaitFrame());
        common.proceValue += 1;

        GetComponent<WaitingLogoScript>().StartWaitingNoBG();
        yield return StartCoroutine(OneJson2Suit(JsonString));

        print("++++EndJson2Suit");

        yield return StartCoroutine(common.WaitFrame());

        // Nums[0] above -1 selects a table in MaskParent's Tms, and the last loaded asset is
        // stored in that table at Nums[1]. Example: Nums {2, 4} stores TheAsset at Tms[4] of the
        // object at Tms[2]. Both values are then reset, so the next load starts unselected.
        if (MaskParent.GetComponent<Array2DCScript>().Nums[0] > -1 && TheAsset != null)
        {
            Transform typedata = MaskParent.GetComponent<Array2DCScript>().Tms[MaskParent.GetComponent<Array2DCScript>().Nums[0]];
            typedata.GetComponent<Array2DCScript>().Tms[MaskParent.GetComponent<Array2DCScript>().Nums[1]] = TheAsset.transform;
        }

        MaskParent.GetComponent<Array2DCScript>().Nums[0] = -1;
        MaskParent.GetComponent<Array2DCScript>().Nums[1] = -1;

        print("++++EndLoadSuit");
        yield return StartCoroutine(GetComponent<WaitingLogoScript>().StopWaiting_y("StartLoadSuitFromUI_y"));
    }
    /// <summary>
    /// Empties the given slots when Cslot is not null, waits, unloads unused assets and collects
    /// garbage before Json2Suit runs.
    /// </summary>
    public virtual IEnumerator StartLoadSuit(string JsonString, int[] Cslot)
    {
        if (Cslot != null) GetComponent<SuitSlotScript>().EmptySlot(Int2Bol(Cslot));
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForSeconds(0.3f);
        // Yielding the AsyncOperation waits until the unused assets are actually unloaded.
        yield return Resources.UnloadUnusedAssets();
        yield return StartCoroutine(common.WaitFrame());
        yield return new WaitForSeconds(0.1f);

        System.GC.Collect();

        print("++++StartLoadSuit");

        if (common.isIos)
            yield return StartCoroutine(common.WaitFrame());

        print("++++StartLoadSuit");

        yield return StartCoroutine(common.WaitFrame());
        common.proceValue += 1;

        yield return StartCoroutine(Json2Suit(JsonString));

    }
    /// <summary>
    /// Unique slots of one accessory: the bit positions of a positive "slot" plus every non-zero
    /// value in slotUniIDs, without duplicates. Example: slot 1 gives {0}, slot 2 gives {1}, and
    /// slot 6 gives {1, 2}. A missing or unparsable "slot" and a missing slotUniIDs are each
    /// caught, leaving only what the other part found.
    /// </summary>
    public virtual int[] GetAccUniSlots(JsonData AccessoryJson)
    {
        int[] Slots = new int[0] { };
        int check;
        int[] intss;
        try
        {
            check = int.Parse(AccessoryJson["slot"].ToString());
            print(check);
            if (check > 0)
            {
                intss = IntNum2Ints(check);
                for (int ii = 0; ii < intss.Length; ii++)
                {
                    print(intss[ii]);
                    Slots = common.AppendIntArrayUnique(Slots, intss[ii]);
                }
            }
        }
        catch (Exception e) { }

        JsonData SlotIDS;
        try
        {
            SlotIDS = AccessoryJson["slotUniIDs"];
        }
        catch (Exception e) { SlotIDS = null; }

        if (SlotIDS != null)
            for (int i = 0; i < SlotIDS.Count; i++)
            {
                int tempID = int.Parse(SlotIDS[i].ToString());
                if (tempID != 0)
                {
                    Slots = common.AppendIntArrayUnique(Slots, tempID);
                    print("slotIDs" + tempID);
                }
            }


        return Slots;
    }
    /// <summary>
    /// Overlay kind of one accessory: a "slot" of 0, -1 or -2 becomes {0}, {1} or {2}, and non-zero
    /// slotOverIDs are added. Json2Acc reads {1} as painting, {2} as projecting and {0} as overlay.
    /// </summary>
    public virtual int[] GetAccOverSlots(JsonData AccessoryJson)
    {
        int[] Slots = new int[0] { };

        int check;
        try
        {
            check = int.Parse(AccessoryJson["slot"].ToString());
            print(check);
            if (check <= 0 && check >= -2)
            {
                Slots = new int[] { -check };
            }
        }
        catch (Exception e) { }

        JsonData SlotIDS;
        try
        {
            SlotIDS = AccessoryJson["slotOverIDs"];
        }
        catch (Exception e) { SlotIDS = null; }

        if (SlotIDS != null)
            for (int i = 0; i < SlotIDS.Count; i++)
            {
                int tempID = int.Parse(SlotIDS[i].ToString());
                if (tempID != 0)
                {
                    Slots = common.AppendIntArrayUnique(Slots, tempID);
                    print("slotIDs" + tempID);
                }
            }


        return Slots;
    }
    /// <summary>
    /// Returns the non-zero values of slotSpecIDs without duplicates, or an empty array when the
    /// key is missing.
    /// </summary>
    public virtual int[] GetAccSpecSlots(JsonData AccessoryJson)
    {
        int[] Slots = new int[0] { };



        JsonData SlotIDS;
        try
        {
            SlotIDS = AccessoryJson["slotSpecIDs"];
        }
        catch (Exception e) { SlotIDS = null; }

        if (SlotIDS != null)
            for (int i = 0; i < SlotIDS.Count; i++)
            {
                int tempID = int.Parse(SlotIDS[i].ToString());
                if (tempID != 0)
                {
                    Slots = common.AppendIntArrayUnique(Slots, tempID);
                    print("slotIDs" + tempID);
                }
            }


        return Slots;
    }

    /// <summary>
    /// Applies an accessory entry to TheAsset, reading the fuller layout. Magnets are a list of
    /// GetMagJson entries matched by index to GetAllmagnets, and brushes and shaves are lists of
    /// GetBrushJson entries under "brushs" and "shaves". It also gives ClickAndSelectScript the
    /// ProMatObj and runs SetMatPreset before restoring material parameters. The parenting and slot
    /// routing at the end match Json2Acc.
    /// </summary>
    public virtual IEnumerator Json2AccOld(JsonData AccessoryJson)
    {
        Transform[] TheColobj = GetComponent<SuitSlotScript>().Painting;

        string theThumbUrl = AccessoryJson["url"].ToString();

        string theNameHold = AccessoryJson["name"].ToString();
        int check = int.Parse(AccessoryJson["slot"].ToString());
        int[] TheSlots = GetAccUniSlots(AccessoryJson);
        int[] TheSpecSlots = GetAccSpecSlots(AccessoryJson);
        int[] TheOverSlots = GetAccOverSlots(AccessoryJson);

        common.proceValue += 1;
        // TheAsset must already be set by LoadAsset or LoadPreset, since it is used without a null
        // check.
        FitHair2HeadScript fhf = TheAsset.GetComponent<FitHair2HeadScript>();
        if (fhf != null)
        {
            fhf.HeadBoneParent = HeadBoneParent;
            // Bones are paired to HeadBoneParent first, and the mesh clone, when needed, finishes
            // before colors and morphs are applied.
            fhf.PairHairBone();
            if (fhf.NeedClone)
            {
                print("+++StartCloneMesh+++");
                yield return StartCoroutine(fhf.StartCloneMesh_y());
            }
        }
        print("+++afterCloneMesh+++");
        JsonData SaveNodeTMcolor = AccessoryJson["color"];
        Color[] TheJsonCols = new Color[SaveNodeTMcolor.Count];

        for (int i = 0; i < SaveNodeTMcolor.Count; i++)
        {
            float colr = float.Parse(SaveNodeTMcolor[i]["r"].ToString());
            float colg = float.Parse(SaveNodeTMcolor[i]["g"].ToString());
            float colb = float.Parse(SaveNodeTMcolor[i]["b"].ToString());

            // Saved channels are 0–255 and are scaled back to 0–1.
            Color NewColorget = new Color(colr / 255, colg / 255, colb / 255);

            TheJsonCols[i] = NewColorget;



        }

        // Each optional section is looked up in a try because the LitJson indexer throws on a
        // missing key. A missing section becomes null and is skipped below.
        JsonData SaveNodeTMMorph;
        try
        {
            SaveNodeTMMorph = AccessoryJson["morph"];
        }
        catch (Exception e)
        {
            SaveNodeTMMorph = null;
        }

        JsonData SaveNodeTMFreeMove;
        try
        {
            SaveNodeTMFreeMove = AccessoryJson["freemove"];
        }
        catch (Exception e)
        {
            SaveNodeTMFreeMove = null;
        }
        JsonData SaveNodeTMBrush;
        try
        {
            SaveNodeTMBrush = AccessoryJson["brushshave"];
        }
        catch (Exception e)
        {
            SaveNodeTMBrush = null;
        }
        ClickAndSelectScript TheAssClick = TheAsset.GetComponent<ClickAndSelectScript>();
        print("++ClickAndSelectScript+");
        if (TheAssClick != null)
        {
            print("--ClickAndSelectScript+");
            TheAssClick.ProMatObj = ProMatObj;

            TheAssClick.SetMatPreset();
            JsonData SaveNodeTManimate;
            try
            {
                SaveNodeTManimate = AccessoryJson["promatpara"];
            }
            catch (Exception e)
            {
                SaveNodeTManimate = null;
            }
            if (TheAssClick.MatPresetTextObj.Length > 0 && SaveNodeTManimate != null)
            {
                common.proceValue += 1;
                yield return new WaitForSeconds(0.3f);
                try
                {
                    ProMat2MatScript TempPro1 = TheAssClick.MatPresetTextObj[0].GetComponent<ProMat2MatScript>();

                    // Exactly four parameters are read. If any is missing or unparsable, the catch
                    // skips Para2Mat for this object.
                    TempPro1.ParasSaved = new float[4];
                    print("++++ParasSaved");
                    for (int i = 0; i < 4; i++)
                    {
                        float theParaget = float.Parse(SaveNodeTManimate[i].ToString());

                        TempPro1.ParasSaved[i] = theParaget;

                    }
                    TempPro1.Para2Mat();
                }
                catch (Exception e)
                {
                    print("++++Er++ParasSaved");
                }
                common.proceValue += 1;
                yield return StartCoroutine(common.WaitFrame());

                print("++++RebuildTexturesImmediately");
                // Material textures are rebuilt from the first procedural material after the
                // parameters are set.
                TheAssClick.ProMats[0].RebuildTextures();
                print("----RebuildTexturesImmediately");


                yield return new WaitForSeconds(0.3f);
            }

        }
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();

        ObjectSlotScript ToAssScr = TheAsset.GetComponent<ObjectSlotScript>();
        if (ToAssScr != null)
        {
            ToAssScr.ObjectUrl = theThumbUrl;
            // Colors are applied per channel index, and a failure on one channel does not stop the
            // rest.
            for (int i = 0; i < TheJsonCols.Length; i += 1)
                try
                {
                    print("++++TintMatChannel" + TheJsonCols[i] + "+" + i);
                    ToAssScr.TintMatChannel(TheJsonCols[i], i);
                }
                catch (Exception e) { }

            if (SaveNodeTMMorph != null)
            {
                for (int i = 0; i < SaveNodeTMMorph.Count; i++)
                {
                    float TempValue = float.Parse(SaveNodeTMMorph[i].ToString());
                    try
                    {
                        print("++++SetMorph" + i + "+" + TempValue);
                        ToAssScr.SetMorph(i, TempValue);
                    }
                    catch (Exception e) { }
                }

                try
                {
                    ToAssScr.SetLang(GetComponent<LocalizeControlScript>().langID);
                }
                catch (Exception e) { }
            }

            if (SaveNodeTMFreeMove != null)
            {
                // Free-move entries are matched by index to FreeMoves. A "-1" marker or an index
                // past the end throws inside the try and is skipped.
                for (int i = 0; i < SaveNodeTMFreeMove.Count; i++)
                {
                    JsonData TempposeTM = SaveNodeTMFreeMove[i];
                    try
                    {
                        print("++++SetFreeMove" + i + "+" + TempposeTM);
                        GetObjJsonTM(TempposeTM, ToAssScr.FreeMoves[i]);

                        ToAssScr.FreeMoves[i].GetComponent<FreeMovePose>().RefTransform();
                    }
                    catch (Exception e) { }
                }
            }

        }
        common.proceValue += 1;
        yield return StartCoroutine(common.WaitFrame());

        JsonData SaveNodeTMsquash;
        try
        {
            SaveNodeTMsquash = AccessoryJson["magnets"];
        }
        catch (Exception e)
        {
            SaveNodeTMsquash = null;
        }

        SquashSetScript SquashScr = TheAsset.GetComponent<SquashSetScript>();
        if (SquashScr != null)
        {
            // Magnets are rebuilt first, then the saved entries are applied to them by index.
            SquashScr.MakeMagnetsBack();
            yield return StartCoroutine(common.WaitFrame());
            if (SaveNodeTMsquash != null)
            {

                Transform[] theMagnets = SquashScr.GetAllmagnets();
                for (int i = 0; i < SaveNodeTMsquash.Count; i++)
                {

                    JsonData TempMag = SaveNodeTMsquash[i];
                    SquashBallScript TheLightScr = theMagnets[i].GetComponent<SquashBallScript>();

                    try
                    {
                        GetJsonMag(TempMag, theMagnets[i]);
                    }
                    catch (Exception e)
                    {
                        print("+++Error On GetJsonMag" + i + theMagnets[i].gameObject.name);

                    }


                }

            }
        }
        if (ToAssScr.BrushShave != null && SaveNodeTMBrush != null)
        {
            HairPaintBrushShaveScript BShaves = ToAssScr.BrushShave.GetComponent<HairPaintBrushShaveScript>();
            Color[] TheBrushJsonCols = new Color[SaveNodeTMBrush["BaseColor"].Count];

            for (int i = 0; i < SaveNodeTMBrush["BaseColor"].Count; i++)
            {
                float colr = float.Parse(SaveNodeTMBrush["BaseColor"][i]["r"].ToString());
                float colg = float.Parse(SaveNodeTMBrush["BaseColor"][i]["g"].ToString());
                float colb = float.Parse(SaveNodeTMBrush["BaseColor"][i]["b"].ToString());

                Color NewColorget = new Color(colr / 255, colg / 255, colb / 255);

                TheBrushJsonCols[i] = NewColorget;



            }
            BShaves.BaseColor = TheBrushJsonCols;
            BShaves.MidRangeValue = float.Parse(SaveNodeTMBrush["MidRangeValue"].ToString());
            BShaves.RootRangeValue = float.Parse(SaveNodeTMBrush["RootRangeValue"].ToString());
            BShaves.TipRangeValue = float.Parse(SaveNodeTMBrush["TipRangeValue"].ToString());
            BShaves.MidPosValue = float.Parse(SaveNodeTMBrush["MidPosValue"].ToString());
            Transform[] TheBrushsestSets = BShaves.GetAllBrushs();

            JsonData Brushsets = SaveNodeTMBrush["brushs"];
            for (int i = 0; i < Brushsets.Count; i++)
            {
                try
                {
                    GetJsonBrush(Brushsets[i], TheBrushsestSets[i]);
                }
                catch (Exception e)
                {
                    print("+-+-Error GetJsonBrush" + i);
                }
            }

            TheBrushsestSets = BShaves.GetAllShaves();
            Brushsets = SaveNodeTMBrush["shaves"];
            for (int i = 0; i < Brushsets.Count; i++)
            {
                try
                {
                    GetJsonBrush(Brushsets[i], TheBrushsestSets[i]);
                }
                catch (Exception e)
                {
                    print("+-+-Error GetJsonBrush" + i);
                }
            }

        }





        print("+++CheckSlot" + check);
        // Slot 1, or unique slots of exactly {1}, puts the object under HairParent; anything else
        // goes under AccParent.
        if (TheSlots.SequenceEqual(new int[] { 1 }) || check == 1)
        {
            print("+++isHair");
            TheAsset.transform.SetParent(HairParent);
        }
        else
        {
            print("+++isnotHair");
            TheAsset.transform.SetParent(AccParent);
        }


        // Painting is checked first, then projecting, then overlay. Only an accessory matching
        // none of them is placed in its unique and special slots.
        if (TheOverSlots.SequenceEqual(new int[] { 1 }) || check == -1)
        {
            print("+++Painting");
            GetComponent<SuitSlotScript>().AppendPainting(TheAsset.transform);
        }
        else if (TheOverSlots.SequenceEqual(new int[] { 2 }) || check == -2)
        {
            print("+++Projecting");
            GetComponent<SuitSlotScript>().AppendProject(TheAsset.transform);
        }
        else if (TheOverSlots.SequenceEqual(new int[] { 0 }) || check == 0)
        {
            print("+++Overlay");
            GetComponent<SuitSlotScript>().AppendOverlay(TheAsset.transform);
        }
        else
            GetComponent<SuitSlotScript>().FillSlotInt(TheAsset.transform, TheSlots, TheSpecSlots);

        // Companion objects of the accessory are registered too: ObjectSlot -1 as painting, any
        // other value as overlay.
        for (int i = 0; i < ToAssScr.WithAccs.Length; i++)
        {
            Transform TempWithAcctrans = ToAssScr.WithAccs[i];
            ObjectSlotScript TempWithAccScript = TempWithAcctrans.GetComponent<ObjectSlotScript>();
            if (TempWithAccScript != null)
                if (TempWithAccScript.ObjectSlot == -1)
                {
                    print("+++Painting");
                    GetComponent<SuitSlotScript>().AppendPainting(TempWithAcctrans);
                }
                else
                    GetComponent<SuitSlotScript>().AppendOverlay(TempWithAcctrans);

        }

        print("+++Overlay");
    }

    /// <summary>
    /// Current loader for one accessory entry onto TheAsset. It fits hair to the head and restores
    /// colors, morphs, free-move poses and the four procedural material parameters. It then loads
    /// the baked magnet texture and the compact brush-and-shave data with its baked texture,
    /// parents the object and registers it in its slots. Optional sections missing from the JSON
    /// are skipped, and on iOS extra frame waits are inserted between most steps.
    /// </summary>
    public virtual IEnumerator Json2Acc(JsonData AccessoryJson)
    {
        Transform[] TheColobj = GetComponent<SuitSlotScript>().Painting;

        string theThumbUrl = AccessoryJson["url"].ToString();

        string theNameHold = AccessoryJson["name"].ToString();
        int check = int.Parse(AccessoryJson["slot"].ToString());
        int[] TheSlotsInt = GetAccUniSlots(AccessoryJson);
        int[] TheSlotsSpecInt = GetAccSpecSlots(AccessoryJson);
        int[] TheOverSlots = GetAccOverSlots(AccessoryJson);

        ObjectSlotScript TheObjScript = TheAsset.GetComponent<ObjectSlotScript>();
        FitHair2HeadScript fhf;
        // For objects with a brush-and-shave set, a view material using the first named shader is
        // switched to the second before anything else runs.
        if (TheObjScript != null && TheObjScript.BrushShave != null)
        {
            fhf = TheAsset.GetComponent<FitHair2HeadScript>();
            if (fhf.ViewMat.shader.name == "Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1")
                fhf.ViewMat.shader = Shader.Find("Mantis Shader/NewUnlitVertOffsetPaintColorCutFade");
        }

        for (int waittimesb = 0; waittimesb < 4; waittimesb++)
        {
            yield return StartCoroutine(common.WaitFrame());
        }
        print("+++UnloadUnusedAssets+++");

        if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(common.WaitAndLongClear());

        print("+++endwait+++");
        fhf = TheAsset.GetComponent<FitHair2HeadScript>();
        if (fhf != null)
        {
            fhf.HeadBoneParent = HeadBoneParent;
            print("+++StartCloneMesh+++" + Time.frameCount);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            print("+++StartCloneMesh+++" + Time.frameCount);
            fhf.PairHairBone();
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            print("+++StartCloneMesh+++" + Time.frameCount);
            if (fhf.NeedClone)
            {
                print("+++StartCloneMesh+++");
                yield return StartCoroutine(fhf.StartCloneMesh_y());
            }
        }
        print("+++afterCloneMesh+++");

        // Colors are required: a missing "color" key throws here and stops this coroutine.
        Color[] thecolors = new Color[AccessoryJson["color"].Count];
        for (int j = 0; j < AccessoryJson["color"].Count; j++)
        {
            float redget = float.Parse(AccessoryJson["color"][j]["r"].ToString());
            float greeget = float.Parse(AccessoryJson["color"][j]["g"].ToString());
            float blueget = float.Parse(AccessoryJson["color"][j]["b"].ToString());
            Color eachcolor = new Color(redget / 255f, greeget / 255f, blueget / 255f);
            thecolors[j] = eachcolor;
        }
        if (common.isIos) yield return StartCoroutine(common.WaitFrame());

        // The LitJson indexer throws on a missing key, so the catch turns each absent section into
        // null and the later blocks skip it.
        JsonData savetempArray = new JsonData();
        try
        {
            if (AccessoryJson["morph"] != null) savetempArray = AccessoryJson["morph"];
        }
        catch (Exception e)
        {
            savetempArray = null;
        }
        JsonData savetempArray1 = new JsonData();
        try
        {
            if (AccessoryJson["freemove"] != null) savetempArray1 = AccessoryJson["freemove"];
        }
        catch (Exception e)
        {
            savetempArray1 = null;
        }
        JsonData savetempArray2 = new JsonData();
        try
        {
            if (AccessoryJson["brushshave"] != null) savetempArray2 = AccessoryJson["brushshave"];
        }
        catch (Exception e)
        {
            savetempArray2 = null;
        }
        ClickAndSelectScript TheAssClick = TheAsset.GetComponent<ClickAndSelectScript>();
        print("++ClickAndSelectScript+");
        yield return StartCoroutine(common.WaitFrame());

        if (TheObjScript != null)
        {
            TheObjScript.ObjectUrl = theThumbUrl;
            // Each color channel is tinted separately, so one failing index does not stop the
            // others.
            for (int j = 0; j < thecolors.Length; j += 1)
                try
                {
                    print("++++TintMatChannel" + thecolors[j] + "+" + j);
                    TheObjScript.TintMatChannel(thecolors[j], j);
                }
                catch (Exception e) { }
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            if (savetempArray != null)
            {
                // Morph values are applied by index; a saved "-1" marker parses as -1 for index 0.
                for (int j = 0; j < savetempArray.Count; j++)
                {
                    float TempValue = float.Parse(savetempArray[j].ToString());
                    try
                    {
                        print("++++SetMorph" + j + "+" + TempValue);
                        TheObjScript.SetMorph(j, TempValue);
                    }
                    catch (Exception e) { }
                }
                try
                {
                    TheObjScript.SetLang(GetComponent<LocalizeControlScript>().langID);
                }
                catch (Exception e) { }
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());
            }
            if (savetempArray1 != null)
            {
                // Poses are matched by index to FreeMoves and refreshed through FreeMovePose. A
                // "-1" marker or a missing FreeMove entry throws inside the try and is skipped.
                for (int j = 0; j < savetempArray1.Count; j++)
                {
                    JsonData TempposeTM = savetempArray1[j];
                    try
                    {
                        print("++++SetFreeMove" + j + "+" + TempposeTM);
                        GetObjJsonTM(TempposeTM, TheObjScript.FreeMoves[j]);

                        TheObjScript.FreeMoves[j].GetComponent<FreeMovePose>().RefTransform();
                    }
                    catch (Exception e) { }
                }
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());
            }
            yield return StartCoroutine(common.WaitAndLongClear());
        }

        if (TheAssClick != null)
        {
            print("--ClickAndSelectScript+");
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
            JsonData SaveNodeTManimate;
            try
            {
                SaveNodeTManimate = AccessoryJson["promatpara"];
            }
            catch (Exception e)
            {
                SaveNodeTManimate = null;
            }
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            // Reading and applying are split into two tries with a frame between them. If reading
            // throws after ParasSaved was replaced, Para2Mat still runs with the values read so
            // far and zeros for the rest.
            if (TheAssClick.MatPresetTextObj.Length > 0 && SaveNodeTManimate != null)
            {
                common.proceValue += 1;
                yield return StartCoroutine(common.WaitIosSeconds1());
                ProMat2MatScript TempPro1;
                try
                {
                    TempPro1 = TheAssClick.MatPresetTextObj[0].GetComponent<ProMat2MatScript>();

                    TempPro1.ParasSaved = new float[4];
                    print("++++ParasSaved");
                    for (int ii = 0; ii < 4; ii++)
                    {
                        float theParaget = float.Parse(SaveNodeTManimate[ii].ToString());

                        TempPro1.ParasSaved[ii] = theParaget;

                    }
                    print("+++F+ParasSaved");
                }
                catch (Exception e)
                {
                    print("++++Er++ParasSaved");
                }

                yield return StartCoroutine(common.WaitFrame());
                try
                {
                    print("++++Er++ParasSet");
                    TempPro1 = TheAssClick.MatPresetTextObj[0].GetComponent<ProMat2MatScript>();
                    TempPro1.Para2Mat();
                }
                catch (Exception e)
                {
                    print("++++Er++ParasSet");
                }
                for (int rrr = 0; rrr < 3; rrr++)
                    yield return StartCoroutine(common.WaitFrame());
                yield return StartCoroutine(common.WaitIosSeconds1());
                print("++++RebuildTexturesImmediately");
                yield return StartCoroutine(common.WaitFrame());
                print("++++RebuildTexturesImmediately1");
                // Textures are rebuilt from the first procedural material after three frames and
                // the waits above.
                TheAssClick.ProMats[0].RebuildTextures();
                print("----RebuildTexturesImmediately");
                yield return StartCoroutine(common.WaitIosSeconds1());
            }
        }

        if (common.isIos) yield return StartCoroutine(common.WaitFrame());

        JsonData SaveNodeTMsquash;
        try
        {
            SaveNodeTMsquash = AccessoryJson["magnets"];
        }
        catch (Exception e)
        {
            SaveNodeTMsquash = null;
        }

        SquashSetScript SquashScr = TheAsset.GetComponent<SquashSetScript>();
        if (SquashScr != null)
        {
            // With no "magnets" section, indexing null throws and is caught, so nothing is loaded.
            object Tempobjct = null;
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            try
            {
                Tempobjct = SaveNodeTMsquash["BakedTextureUrl"];
            }
            catch (Exception e) { Tempobjct = null; }
            if (Tempobjct != null)
            {
                // The stored relative name is joined to the persistent data path to form a file
                // URL.
                string Thesqumpath = "file:///" + Application.persistentDataPath + "/" + SaveNodeTMsquash["BakedTextureUrl"].ToString();

                WWW wwssw = new WWW(Thesqumpath);

                yield return wwssw;
                Debug.Log("LoadMagnet:" + Thesqumpath + wwssw.error);
                if (string.IsNullOrEmpty(wwssw.error))
                {

                    if (common.isIos) yield return StartCoroutine(common.WaitFrame());

                    Texture2D ModelPDImages = wwssw.texture;
                    // The loaded texture becomes the baked image. SquashImage gets its own copy
                    // through Instantiate, so changes to it leave the baked one untouched.
                    SquashScr.BakedTexture = ModelPDImages;
                    SquashMeshScript SquashsScr = GetComponent<SquashMeshScript>();
                    SquashsScr.BakedSquashImage = ModelPDImages;
                    SquashsScr.SquashImage = Instantiate(ModelPDImages);
                    try
                    {
                        SquashsScr.SquashMat = SquashScr.warpMats;
                        SquashsScr.AssignMat();
                    }
                    catch (Exception ex) { }
                    if (common.isIos) yield return StartCoroutine(common.WaitFrame());
                }
                yield return StartCoroutine(common.WaitAndLongClear());
            }
        }

        // Only the compact layout from GetSuitBrushJsonNew_y is read here; per-brush lists are
        // not.
        if (TheObjScript.BrushShave != null && savetempArray2 != null)
        {
            HairPaintBrushShaveScript BShaves = TheObjScript.BrushShave.GetComponent<HairPaintBrushShaveScript>();
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            Color[] TheBrushJsonCols = new Color[savetempArray2["BaseColor"].Count];

            for (int ii = 0; ii < savetempArray2["BaseColor"].Count; ii++)
            {
                float colr = float.Parse(savetempArray2["BaseColor"][ii]["r"].ToString());
                float colg = float.Parse(savetempArray2["BaseColor"][ii]["g"].ToString());
                float colb = float.Parse(savetempArray2["BaseColor"][ii]["b"].ToString());

                Color NewColorget = new Color(colr / 255, colg / 255, colb / 255);

                TheBrushJsonCols[ii] = NewColorget;
            }
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            BShaves.BaseColor = TheBrushJsonCols;
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            // BaseColorEn is written into the first brush's existing PaintColorEn array, one entry
            // per element. A shorter JSON list throws, is caught, and leaves the remaining flags
            // unchanged.
            hairPaintBrushSetScript TempBrushSet = BShaves.GetAllBrushs()[0].GetComponent<hairPaintBrushSetScript>();
            try
            {
                for (int ii = 0; ii < TempBrushSet.PaintColorEn.Length; ii++)
                {
                    // Accepts both "True" and "true", matching what bool.ToString and a lower-case
                    // string produce.
                    TempBrushSet.PaintColorEn[ii] = savetempArray2["BaseColorEn"][ii].ToString() == "True";
                    if (!TempBrushSet.PaintColorEn[ii])
                    {
                        TempBrushSet.PaintColorEn[ii] = savetempArray2["BaseColorEn"][ii].ToString() == "true";
                    }
                }
            }
            catch
            {

            }

            BShaves.MidRangeValue = float.Parse(savetempArray2["MidRangeValue"].ToString());
            BShaves.RootRangeValue = float.Parse(savetempArray2["RootRangeValue"].ToString());
            BShaves.TipRangeValue = float.Parse(savetempArray2["TipRangeValue"].ToString());
            BShaves.MidPosValue = float.Parse(savetempArray2["MidPosValue"].ToString());

            object Tempobjc = null;

            try
            {
                Tempobjc = savetempArray2["BakedTextureUrl"];
            }
            catch (Exception e) { Tempobjc = null; }
            Debug.Log("PreLoadBrush:" + Tempobjc);
            if (Tempobjc != null)
            {
                string ssqumpath = "file:///" + Application.persistentDataPath + "/" + savetempArray2["BakedTextureUrl"].ToString();

                WWW wwssw = new WWW(ssqumpath);

                yield return wwssw;
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());
                Debug.Log("LoadBrush:" + ssqumpath + wwssw.error);
                if (string.IsNullOrEmpty(wwssw.error))
                {
                    Texture2D ModelPDImages = wwssw.texture;
                    // The baked texture array is replaced by one holding just the loaded image.
                    BShaves.BakedTexture = new Texture2D[] { ModelPDImages };
                }
            }
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

            yield return StartCoroutine(common.WaitAndLongClear());
        }

        print("+++CheckSlot" + check);
        // Same routing as Json2AccOld: the hair parent first, then painting, projecting, overlay
        // or slot filling.
        if (TheSlotsInt.SequenceEqual(new int[] { 1 }) || check == 1)
        {
            print("+++isHair");
            TheAsset.transform.SetParent(HairParent);
        }
        else
        {
            print("+++isnotHair");
            TheAsset.transform.SetParent(AccParent);
        }

        if (TheOverSlots.SequenceEqual(new int[] { 1 }) || check == -1)
        {
            print("+++Painting");
            GetComponent<SuitSlotScript>().AppendPainting(TheAsset.transform);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        }
        else if (TheOverSlots.SequenceEqual(new int[] { 2 }) || check == -2)
        {
            print("+++Projecting");
            GetComponent<SuitSlotScript>().AppendProject(TheAsset.transform);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        }
        else if (TheOverSlots.SequenceEqual(new int[] { 0 }) || check == 0)
        {
            print("+++Overlay");
            GetComponent<SuitSlotScript>().AppendOverlay(TheAsset.transform);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        }
        else
            GetComponent<SuitSlotScript>().FillSlotInt(TheAsset.transform, TheSlotsInt, TheSlotsSpecInt);

        // Companion accessories are registered after the main one.
        for (int j = 0; j < TheObjScript.WithAccs.Length; j++)
        {
            Transform TempWithAcctrans = TheObjScript.WithAccs[j];
            ObjectSlotScript TempWithAccScript = TempWithAcctrans.GetComponent<ObjectSlotScript>();
            if (TempWithAccScript != null)
                if (TempWithAccScript.ObjectSlot == -1)
                {
                    print("+++Painting");
                    GetComponent<SuitSlotScript>().AppendPainting(TempWithAcctrans);
                }
                else
                    GetComponent<SuitSlotScript>().AppendOverlay(TempWithAcctrans);
            if (common.isIos) yield return StartCoroutine(common.WaitFrame());

        }

        print("+++Overlay");
    }

    public virtual void SetLoadsyb(bool bol) { Loadsyb = bol; }

    /// <summary>
    /// Concatenates the AccPath and AccFileUrl lists of every child of AccDataParent in child
    /// order, keeping entry i of one aligned with entry i of the other. Each child's AccFileUrl
    /// must be at least as long as its AccPath.
    /// </summary>
    public virtual void GotAllAccPaths()
    {
        string[] Apl = new string[0];
        string[] Adl = new string[0];
        for (int gi = 0; gi < AccDataParent.GetChildCount(); gi++)
        {
            Transform TempAloadTran = AccDataParent.GetChild(gi);
            string[] t0 = TempAloadTran.GetComponent<AccTypeListScript>().AccPath;
            string[] t1 = TempAloadTran.GetComponent<AccTypeListScript>().AccFileUrl;
            for (int i = 0; i < t0.Length; i++)
            {
                Apl = common.AppendStrArray(Apl, t0[i]);
                Adl = common.AppendStrArray(Adl, t1[i]);
            }
        }
        AccLoadPath = Apl;
        AccDownPath = Adl;
    }
    /// <summary>
    /// Finds which accessories of a suit have a known download. A url of the form "P/P" matches the
    /// load path P, and the download URL at the same index is gathered into AccNeedDownPath.
    /// Entries without a url are caught and match nothing. Example: AccLoadPath[3] = "P" and url
    /// "P/P" add AccDownPath[3].
    /// </summary>
    public virtual void Json2SuitCheckModelandDown(string JsonString)
    {
        JsonData AccessoriesJson = JsonMapper.ToObject(JsonString);

        JsonData AccessoryJson = AccessoriesJson["Accessories"];
        string[] needDown = new string[0];
        GotAllAccPaths();
        for (int i = 0; i < AccessoryJson.Count; i++)
        {
            string theThumbUrl = "";
            print(AccessoryJson[i]["url"]);
            try
            {
                theThumbUrl = AccessoryJson[i]["url"].ToString();
            }
            catch (Exception e) { }
            print("AccPathInJ" + theThumbUrl);

            for (int ii = 0; ii < AccLoadPath.Length; ii++)
            {
                print(AccLoadPath[ii] + "/" + AccLoadPath[ii] + ":" + theThumbUrl);
                if ((AccLoadPath[ii] + "/" + AccLoadPath[ii]) == theThumbUrl)
                {
                    print("need");
                    needDown = common.AppendStrArray(needDown, AccDownPath[ii]);

                }
            }
        }
        AccNeedDownPath = needDown;
        if (needDown.Length > 0)
        {
        }
    }

    /// <summary>
    /// Clears the selection and fills AccNeedDownPath for the suit text.
    /// </summary>
    public virtual IEnumerator Json2SuitX(string JsonString)
    {
        print("++++Json2Suit");
        print("++JsonString:" + JsonString);
        float checktimer = Time.realtimeSinceStartup;

        yield return StartCoroutine(GetComponent<HairModifyScript>().SelectAcc_y(null, false));


        yield return StartCoroutine(common.WaitFrame());
        int[] tempSlotEmptyInt = new int[0] { };
        int[] tempSlotEmptySpecInt = new int[0] { };
        Json2SuitCheckModelandDown(JsonString);

        if (AccNeedDownPath.Length > 0)
        {
        }
    }
    /// <summary>
    /// Main suit loader. It clears the selection, empties the unique and special slots the suit
    /// will use, keeps the current SuitID or takes the JSON "id" when none is set, and loads each
    /// accessory in order. Regular entries go through the ReqVer check, LoadAsset and Json2Acc;
    /// entries with a "complex" section go to GetJsonComplexSuit_y without a version check.
    /// Afterwards meshes, magnets, brushes and the accessory list are refreshed, and the elapsed
    /// time is shown.
    /// </summary>
    public virtual IEnumerator Json2Suit(string JsonString)
    {
        // common.MovingPanel is set to 50000 for the load and back to 10 at the end.
        common.MovingPanel = 50000;
        print("++++Json2Suit");
        print("++JsonString:" + JsonString);
        float checktimer = Time.realtimeSinceStartup;
        yield return StartCoroutine(GetComponent<HairModifyScript>().SelectAcc_y(null, false));
        yield return StartCoroutine(common.WaitFrame());
        int[] tempSlotEmptyInt = new int[0] { };
        int[] tempSlotEmptySpecInt = new int[0] { };

        // If the slot scan throws, the exception is logged and any array not yet filled stays
        // empty, so those slots are not emptied.
        try
        {
            string ppath = "/";
            string InPc = string.Empty;

            tempSlotEmptyInt = Json2UniSlotInt(JsonString);
            tempSlotEmptySpecInt = Json2SpecSlotInt(JsonString);
            int[] tempSlotEmptyIntCheck = GetComponent<SuitSlotScript>().CheckUniSlotInt(tempSlotEmptyInt);
            int[] tempSlotEmptySpecIntCheck = GetComponent<SuitSlotScript>().CheckSpecSlotInt(tempSlotEmptySpecInt);
        }
        catch (Exception ex)
        {
            print("++++ crash [Json2Suit] before load suit");
            Debug.LogException(ex, this);
        }
        yield return StartCoroutine(GetComponent<SuitSlotScript>().EmptySlotInt_y(tempSlotEmptyInt, tempSlotEmptySpecInt));
        JsonData AccessoriesJson = JsonMapper.ToObject(JsonString);
        JsonData AccessoryJson = null;
        try
        {
            AccessoryJson = AccessoriesJson["Accessories"];
        }
        catch (Exception e)
        {
        }
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(common.WaitFrame());
        }
        yield return StartCoroutine(common.WaitAndLongClear());
        string TheSuitID = GetComponent<SuitSlotScript>().SuitID;

        // An existing SuitID wins, so loading several suits in sequence keeps the first one's id.
        if (TheSuitID == string.Empty)
        {

            try
            {
                TheSuitID = AccessoriesJson["id"].ToString();
            }
            catch (Exception e)
            {
                print("+++++can't get suitID");
                Debug.LogException(e, this);
            }
        }
        GetComponent<SuitSlotScript>().SuitID = TheSuitID;

        yield return StartCoroutine(common.WaitFrame());
        print(AccessoryJson.Count);
        // The single "-1" entry written for an empty suit means there is nothing to load.
        if (AccessoryJson.Count == 1 && AccessoryJson[0].ToString() == "-1")
        {

        }
        else
            for (int i = 0; i < AccessoryJson.Count; i++)
            {



                JsonData AccessoryJsoni = AccessoryJson[i];
                string theThumbUrl = AccessoryJsoni["url"].ToString();
                string ppath = "/";


                // Accessory urls are relative to the persistent data path; LoadAsset adds the file
                // URL prefix.
                string tempurl = Application.persistentDataPath + ppath + theThumbUrl;
                print("++url:" + theThumbUrl);
                print("++fullurl:" + tempurl);
                common.CacuTime = UnityEngine.Time.time;
                int thisReqVer = 0;
                try
                {
                    thisReqVer = int.Parse(AccessoryJsoni["ReqVer"].ToString());

                }
                catch (Exception e)
                {

                }
                print("++++ThisReqVer" + thisReqVer + "+" + ReqVer + "+" + ReqVerMin);

                object getcomplex = null;
                try
                {
                    getcomplex = AccessoryJsoni["complex"];

                }
                catch (Exception e)
                {

                }
                if (common.isIos) yield return StartCoroutine(common.WaitFrame());
                // A missing or zero ReqVer counts as the current ReqVer, so the entry passes
                // whenever ReqVerMin is not above ReqVer.
                if (thisReqVer == 0) thisReqVer = ReqVer;
                if (getcomplex == null)
                {
                    // Example with ReqVer 5 and ReqVerMin 2: entries of 7 and 1 are counted in
                    // OurVerCount and skipped, while 3 loads.
                    if (thisReqVer > ReqVer || thisReqVer < ReqVerMin)
                    {
                        OurVerCount += 1;
                    }
                    else
                    {
                        yield return StartCoroutine(common.WaitAndLongClear());
                        yield return StartCoroutine(LoadAsset(tempurl));
                        if (common.isIos)
                        {
                            yield return StartCoroutine(common.WaitAndLongClear());
                            yield return StartCoroutine(common.WaitFrame());
                        }
                        // Json2Acc runs only when LoadAsset produced an instance; failed bundles
                        // are only counted in failCount.
                        if (TheAsset != null)
                            yield return StartCoroutine(Json2Acc(AccessoryJsoni));
                    }
                }
                else
                {
                    if (common.isIos) yield return StartCoroutine(common.WaitFrame());

                    yield return StartCoroutine(GetJsonComplexSuit_y(getcomplex as JsonData));
                }
                if (common.isIos)
                {
                    yield return StartCoroutine(common.WaitFrame());
                    yield return StartCoroutine(common.WaitAndLongClear());
                }


            }
        print("++UnloadUnusedAssets+");
        yield return StartCoroutine(common.WaitFrame());
        if (common.isIos)
            yield return StartCoroutine(common.WaitFrame());
        print("++AutoRebuildAllMesh1" + common.isIos);
        // These refreshes run once, after all accessories are in place.
        yield return StartCoroutine(GetComponent<FacePaintingScript>().AutoRebuildAllMesh());

        print("++GetAllSquashBall+");
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(common.WaitFrame());
        }
        yield return StartCoroutine(GetComponent<SquashMeshScript>().GetAllSquashBall_y());
        if (common.isIos) yield return StartCoroutine(common.WaitFrame());

        print("++GetAllBrush_y+");
        if (common.isIos) yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().GetAllBrush_y());

        print("++GetAccListButtons+");
        if (common.isIos)
        {
            yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(common.WaitFrame());
            yield return StartCoroutine(common.WaitAndLongClear());
        }
        yield return StartCoroutine(GetComponent<SuitSlotScript>().GetAccListButtons_y());

        // Real time since the start of this coroutine.
        LoadTimeText.text = "t:" + (Time.realtimeSinceStartup - checktimer);
        common.MovingPanel = 10;


    }

    public virtual void StartSavePreset()
    {
        StartCoroutine(SavePreset());
    }

    /// <summary>
    /// Captures a thumbnail under a new GUID and serializes the current selection with SuitID "0".
    /// Any baked texture names therefore end in "0T.png", for example "SuitMagHat0T.png". The
    /// resulting JSON is printed, and the waiting display is stopped at the end.
    /// </summary>
    public virtual IEnumerator SavePreset()
    {
        common.CacuTime = Time.time;
        common.proceValue = 0;
        common.proceValueM = 10f;
        GetComponent<WaitingLogoScript>().StartWaiting();
        string PresetID = System.Guid.NewGuid().ToString();
        common.proceValue += 1;
        yield return StartCoroutine(CapThumb(PresetID));
        yield return StartCoroutine(GetObjJson_y(common.CurrentSelected, "0"));

        JsonData AccessoryPresetJson = TmpJson;


        print(JsonMapper.ToJson(AccessoryPresetJson));

        if (!GetComponent<IsAndoridScript>().InPc)
        {
        }


        yield return StartCoroutine(GetComponent<WaitingLogoScript>().StopWaiting_y("SavePreset"));
    }

    /// <summary>
    /// Applies a preset JSON to the currently selected object. TheAsset is pointed at the object
    /// and Json2Acc runs, which also reparents it and registers it in slots again; then the object
    /// is selected.
    /// </summary>
    public virtual IEnumerator LoadPreset(string PresetJsonString)
    {
        common.CacuTime = Time.time;
        common.proceValue = 0;
        common.proceValueM = 10f;
        GetComponent<WaitingLogoScript>().StartWaiting();
        print("LoadPreset");
        JsonData PresetJson = JsonMapper.ToObject(PresetJsonString);

        TheAsset = common.CurrentSelected.gameObject;
        yield return StartCoroutine(Json2Acc(PresetJson));
        common.CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
        print("SLoadPreset");
        GetComponent<HairModifyScript>().SelectAcc(common.CurrentSelected);
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(GetComponent<WaitingLogoScript>().StopWaiting_y("LoadPreset"));
    }
    public virtual void TestLoadPresetS()
    {
        StartCoroutine(TestLoadPreset());
    }
    /// <summary>
    /// Reads a fixed local file and loads it as a preset.
    /// </summary>
    public virtual IEnumerator TestLoadPreset()
    {

        WWW Testjson = new WWW("file:///E://Preset.json");
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        yield return StartCoroutine(LoadPreset(testjsonstring));
        yield return new WaitForEndOfFrame();

    }

    public virtual void Update()
    {
    }


    public virtual IEnumerator MultiJson2SuitS(string JsonString)
    {
        JsonData TheJson = JsonMapper.ToObject(JsonString);
        yield return StartCoroutine(MultiJson2Suit(TheJson));

    }
    /// <summary>
    /// Loads several suits in order from a JSON array. Each element is passed through ToString,
    /// which yields the text of string elements. The counters are reset once for the whole batch,
    /// so alert 13 reports skips from any of the suits. UnloadUnusedAssets is started but not
    /// awaited.
    /// </summary>
    public virtual IEnumerator MultiJson2Suit(JsonData TheJson)
    {
        OurVerCount = 0;
        failCount = 0;
        for (int ii = 0; ii < TheJson.Count; ii++)
        {
            yield return StartCoroutine(Json2Suit(TheJson[ii].ToString()));
            yield return new WaitForEndOfFrame();
        }
        yield return StartCoroutine(common.WaitFrame());

        if (OurVerCount > 0) GetComponent<AskUIScript>().Alert(13);
        Resources.UnloadUnusedAssets();
        GetComponent<SuitSlotScript>().GetHasLight();
        yield return StartCoroutine(common.WaitFrame());

    }

    /// <summary>
    /// Single-suit form: resets the counters, loads the suit, raises alert 13 if any accessory was
    /// skipped for version, and refreshes the light flag.
    /// </summary>
    public virtual IEnumerator OneJson2Suit(string JsonString)
    {
        OurVerCount = 0;
        failCount = 0;
        yield return StartCoroutine(Json2Suit(JsonString));

        yield return StartCoroutine(common.WaitIosFrame1());
        if (OurVerCount > 0) GetComponent<AskUIScript>().Alert(13);
        GetComponent<SuitSlotScript>().GetHasLight();
        yield return StartCoroutine(common.WaitFrame());


    }
    /// <summary>
    /// Loads a built-in suit with one hair accessory (slot 1, one grey color, ReqVer 2) through
    /// Json2Suit. It then refreshes lights, magnets, brushes and the accessory list and selects the
    /// first item.
    /// </summary>
    public virtual IEnumerator LoadDefaultHair_y()
    {

        string defaultHairJson = "{\n  \"group\" : \"1\",\n  \"id\" : \"\",\n  \"Accessories\" : [\n    {\n      \"name\" : \"Hair Wind Blows\",\n      \"id\" : \"\",\n      \"ReqVer\" : \"2\",\n      \"thumburl\" : \"\",\n      \"slot\" : 1,\n      \"url\" : \"\\/hair_kakaxi\\/hair_kakaxi\",\n      \"color\" : [\n        {\n          \"r\" : 131,\n          \"g\" : 131,\n          \"b\" : 131\n        }\n      ]\n    }\n  ],\n  \"name\" : \"AllAccessories\",\n  \"url\" : \"\"\n}";
        print(defaultHairJson);
        yield return StartCoroutine(Json2Suit(defaultHairJson.ToString()));
        yield return StartCoroutine(common.WaitFrame());
        GetComponent<SuitSlotScript>().GetHasLight();
        yield return StartCoroutine(GetComponent<SquashMeshScript>().GetAllSquashBall_y());
        yield return StartCoroutine(GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().GetAllBrush_y());
        GetComponent<SuitSlotScript>().GetAccListButtons();
        GetComponent<SuitSlotScript>().TrySelectFirst();
    }
    public virtual void LoadDefaultHair1()
    {
        StartCoroutine(LoadDefaultHair_y());
    }

    /// <summary>
    /// Asks for confirmation (action 21) only when the toggle turns on.
    /// </summary>
    public virtual void AskDeleteSuit(bool bol)
    {
        if (bol) GetComponent<AskUIScript>().AskAction(21);
    }

    /// <summary>
    /// Called after confirmation; it pulses DeleteSuitToggle so its on-change listener runs.
    /// </summary>
    public virtual void AnswerDeleteSuit()
    {

        Debug.Log("AnswerDeleteSuit");
        DeleteSuitToggle.isOn = false;
        DeleteSuitToggle.isOn = true;
    }

    public virtual void Main()
    {
    }
}
