/*
 * Bakes a set of textures from the 3D head scene and binds them to the display materials, spread
 * over many frames as one coroutine. It first rebakes any cloned hair meshes. It then forces
 * materials, lights, ambient light, reflections and emission into controlled states. For each of
 * six lights it captures the main camera from four slightly rotated light directions, and combines
 * those captures on a temporary plane seen by a cloned 2D camera into an accumulated ShadowImage
 * and a per-light HairLightImage. Afterwards it captures reflection, face, mask and hair-line
 * images, estimates a per-channel colour ratio between the photo and the baked face, and assigns
 * everything to the UV, shadow and hair plane materials. Every capture goes through
 * ScaleCapAndBack_y and is read from TMPImage, and progress is reported by bumping
 * common.proceValue and restamping common.CacuTime between yields.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;
using System.Collections;

public partial class RenderImageScript : MonoBehaviour
{
    /// <summary>
    /// Must be run with StartCoroutine. It yields across many frames while camera masks, lights,
    /// RenderSettings and materials sit in temporary states, and most of them are only put back
    /// near the end. Other code that reads these objects mid-run sees those states until
    /// common.Rendering is set to false.
    /// </summary>
    public IEnumerator PerformRendering_y()
    {
        print("+++Render");
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        this.StampControl.GetComponent<StampControllScript>().DisableAllCam();
        // Upscale factor for the FlatScale captures. It starts at 1.5 and is lowered below so that
        // neither scaled side exceeds 800.
        var FlatScale = 1.5f;
        common.CacuTime = Time.time;
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        // These defaults stay in place if the block below throws, because the exception is only
        // logged and the coroutine carries on with them.
        var VertColors = new Vector3[0];
        int imageWidth = 0;
        int imageHeight = 0;
        float AreaWidth = 0;
        float AreaHeight = 0;
        try
        {
            VertColors = this.CacuFace.GetComponent<CaculateFaceScript>().GetVertGreenPos();
            // The Jmap size is passed unchanged to every ScaleCapAndBack_y call below.
            var jImage = this.GetComponent<hh>().Jmap;
            imageWidth = jImage.width;
            imageHeight = jImage.height;
            print("------imageSize");
            print(imageWidth);
            print(imageHeight);
            print("------RenderArea");
            AreaWidth = this.RenderArea.width;
            AreaHeight = this.RenderArea.height;
            print(AreaWidth);
            print(AreaHeight);
            // Example with a 600×400 area: 600×1.5 = 900 is not under 800, so FlatScale becomes
            // 800/600 ≈ 1.333. The height check then gives 400×1.333 ≈ 533, which is under 800, so
            // the value stays.
            var RenderScaleLimit = 800f;
            if (!(AreaWidth * FlatScale < RenderScaleLimit))
            {
                FlatScale = RenderScaleLimit / AreaWidth;
            }
            if (!(AreaHeight * FlatScale < RenderScaleLimit))
            {
                FlatScale = RenderScaleLimit / AreaHeight;
            }
            // Scales under 1.15 fall back to 1. For example, a 720-wide area gives 800/720 ≈ 1.11,
            // so the FlatScale captures are then taken unscaled.
            if (!(FlatScale >= 1.15f))
            {
                FlatScale = 1;
            }
            print("------CamRenderTexture");
            print("------CamRenderTextureAtcive");
        }  catch(System.Exception ex) {
            print("+-+-+-crash [Render] unload");
            Debug.LogException(ex, this);
        }
        this.GetComponent<CameraControllScript>().SwitchCamera(0);
        print("------SwitchCam");
        // The camera's clear flags and culling mask are saved before the captures change them.
        // cullingMask is reassigned from this saved value after each light and again at the end.
        var clearFlag = this.theCam.clearFlags;
        var cullingMask = this.theCam.cullingMask;
        print("------RebakeMesh");
        common.CacuTime = Time.time;
        // The main camera stays off while hair meshes are rebaked. It is switched back on after
        // all rebakes plus one more frame.
        this.theCam.enabled = false;
        this.HasHair = false;
        // Only slot 0 of AccessoriesUnique can set HasHair. That flag drives the hair-line button
        // and the matte colour used later. The other slots are rebaked below without affecting it.
        var accObj = this.GetComponent<SuitSlotScript>().AccessoriesUnique[0];
        if (accObj != null)
        {
            var FitHara = accObj.GetComponent<FitHair2HeadScript>();
            if ((FitHara != null) && FitHara.NeedClone)
            {
                this.HasHair = true;
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                // Each rebake runs as a nested coroutine and completes before the next slot is
                // examined.
                yield return this.StartCoroutine(FitHara.ReBakeMesh_y(false));
            }
        }
        // The loop starts at 1 because slot 0 was handled above.
        for (var k = 1; k < this.GetComponent<SuitSlotScript>().AccessoriesUnique.Length; k++)
        {
            accObj = this.GetComponent<SuitSlotScript>().AccessoriesUnique[k];
            if (accObj != null)
            {
                var FitHara = accObj.GetComponent<FitHair2HeadScript>();
                if ((FitHara != null) && FitHara.NeedClone)
                {
                    common.CacuTime = Time.time; //重置计时
                    yield return this.StartCoroutine(FitHara.ReBakeMesh_y(false));
                }
            }
        }
        //show the edit button
        var hasLight = this.GetComponent<SuitSlotScript>().HasLight;
        this.HairLineButton.gameObject.SetActive(this.HasHair);
        //update light panel
        this.HasLightPanel.gameObject.SetActive(hasLight);
        this.NoLightPanel.gameObject.SetActive(!hasLight);
        common.proceValue += 1;
        print("------F+RebakeMesh");
        common.CacuTime = Time.time; //重置计时
        yield return new WaitForEndOfFrame();

        this.theCam.enabled = true;

        print("---293---SetMat");
        //set render basic trait
        var MatArr = new Material[] {
            this.FlatMat,
            this.FlatRedMat,
            this.FlatBlackMat
        };
        // Start of the span reported in renderTimeText at the end.
        this.RenderTimeStart = Time.time;
        this.GetComponent<HairModifyScript>().ShowPanelTool(false);
        // Accessory materials, meshes and paint objects are gathered once here. They are reused in
        // every light pass and when emission and shadow modes are restored.
        var accesseriseMats = this.GetAccessoriesMats();
        var accesseriseMeshs = this.GetAccessoriesMeshs();
        var paintObjs = this.GetPaintMeshs();
        // Materials without an _EmissionColor property keep the default all-zero colour in this
        // array. The restore loops later write that stored value back into every material.
        var EmissiveColors = new Color[accesseriseMats.Length];
        for (var i = 0; i < accesseriseMats.Length; i++)
            if (accesseriseMats[i].HasProperty("_EmissionColor"))
            {
                EmissiveColors[i] = accesseriseMats[i].GetColor("_EmissionColor");
            }
        this.lines.gameObject.SetActive(false);
        // 2 << 14 equals 1 << 15, the bit for layer 15. The main camera renders this layer during
        // the light and reflection captures, and it is removed and re-added around the face and
        // matte captures.
        var PlaneLayerMask = 2 << 14;
        this.theCam.cullingMask = this.theCam.cullingMask | PlaneLayerMask;
        this.theCam.clearFlags = CameraClearFlags.SolidColor;
        //找到头发可见的模型
        var hairRenderTrans = new Transform[] { };
        {
            var slotInd = 0;
            for (; slotInd < this.GetComponent<SuitSlotScript>().AccessoriesUnique.Length; slotInd++)
            {
                accObj = this.GetComponent<SuitSlotScript>().AccessoriesUnique[slotInd];
                if (accObj != null)
                {
                    var FitHara = accObj.GetComponent<FitHair2HeadScript>();
                    if ((FitHara != null) && FitHara.NeedClone)
                    {
                        var modeIndex = 0;
                        var hairRenders = FitHara.HairObjects;
                        var hairRenders_prt = FitHara.HairObjectsRender;

                        if (hairRenders_prt[0].childCount > 0)
                        {
                            modeIndex = 0;
                            while (modeIndex < hairRenders_prt.Length)
                            {
                                for (var ii = 0; ii < hairRenders_prt[0].childCount; ii++)
                                    hairRenderTrans = common.AppendTmArrayUnique(hairRenderTrans, hairRenders_prt[modeIndex].GetChild(ii));
                                modeIndex += 1;
                            }
                        }
                        else
                        {
                            modeIndex = 0;
                            for (;
                                modeIndex < hairRenders_prt.Length;
                                modeIndex++)
                                hairRenderTrans = common.AppendTmArrayUnique(hairRenderTrans, hairRenders_prt[modeIndex]);
                        }
                    }
                }
            }
        }
        RenderSettings.reflectionIntensity = 1;
        // The solved lights become TheLights. The six-light loops below index them 0 to 5 and also
        // index LightColors and HairLightImage that way, so at least six entries are expected in
        // each.
        this.TheLights = this.CacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
        print("---399---SetMat Texture");
        // ShadowImage is filled with black before use, because every shadow pass below feeds it
        // back in as input.
        this.ShadowImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());


        //绘制黑色底的ShadowImage
        var blackImage = this.ShadowImage.GetPixels();
        for (var cI = 0; cI < blackImage.Length; cI++)
        {
            blackImage[cI] = new Color(0, 0, 0);
        }
        this.ShadowImage.SetPixels(blackImage);
        this.ShadowImage.Apply();
        blackImage = null;
        // These hold the originals to put back later. facemats is restored after the hair-line
        // colour capture, lightEnables before that capture, and reflectCube for the reflection
        // capture and the final restore.
        Material facemats = null;
        bool[] lightEnables = new bool[0];
        Cubemap reflectCube = null;
        try
        {
            //Default的SharedMaterial无光看起来不协调，所以对face用了Bake的材质
            facemats = this.FaceObj.material;
            this.FaceObj.sharedMaterial = this.FaceBakedMat;
            //调整灯光初始值
            lightEnables = new bool[this.TheLights.Length];
            for (var i = 0; i < this.TheLights.Length; i++)
            {
                lightEnables[i] = this.TheLights[i].enabled;
            }
            // Ambient light is set to zero and the custom reflection to BlackCubeMap, so neither
            // contributes to the captures until they are restored further down.
            RenderSettings.ambientIntensity = 0;

            reflectCube = RenderSettings.customReflection;
            RenderSettings.customReflection = this.BlackCubeMap;

            //绘制黑底的Base Image
            this.imagePlane.enabled = false;
        }  catch(System.Exception ex) {
            print("+-+-+-994+- crash [Render] set light");
            Debug.LogException(ex, this);
        }
        common.proceValue += 1;
        common.CacuTime = Time.time; //重置计时
        yield return new WaitForEndOfFrame();
        print("+++Start init texture");
        // These four are placeholders. The light loop overwrites them with copies of TMPImage, and
        // whatever they hold after the loop is destroyed once the loop ends.
        var HatImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        var AccImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        var PaintImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        var HatMatteImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        // A 16×16 fully transparent black texture. When there are no lights, copies of it stand in
        // for every HairLightImage and for ShadowImage.
        this.BlackImage = new Texture2D(16, 16, TextureFormat.ARGB32, false, true);
        var blackpix = this.BlackImage.GetPixels();
        for (var cI = 0; cI < blackpix.Length; cI++)
        {
            blackpix[cI] = new Color(0, 0, 0, 0);
        }
        this.BlackImage.SetPixels(blackpix);
        this.BlackImage.Apply();

        print("+++Start init hair");
        //取消自发光
        for (var cI = 0; cI < accesseriseMats.Length; cI++)
        {
            accesseriseMats[cI].SetColor("_EmissionColor", Color.black);
        }
        //Face
        var FaceEmi = this.FaceMat.GetColor("_EmissionColor");
        this.FaceMat.SetColor("_EmissionColor", Color.black);
        var FaceBEmi = this.FaceBakedMat.GetColor("_EmissionColor");
        this.FaceObj.sharedMaterial.SetColor("_EmissionColor", Color.black);
        this.FaceBakedMat.SetColor("_EmissionColor", Color.black);
        //Shadow和Hair用的平面
        this.TmpPlane = Instantiate(this.PlaneHair, this.PlaneHair.position, this.PlaneHair.rotation); //Hair射影平面
        this.TmpPlane.SetParent(this.PlaneHair.parent);
        this.TmpPlane.gameObject.layer = 14;
        this.TmpPlane.localPosition = new Vector3(0, 0, 0);
        //Hair射影平面的相机
        var tmpCam2Dgo = Instantiate(this.theCam2D.gameObject, this.theCam2D.transform.position, this.theCam2D.transform.rotation);
        this.tmpCam2D = tmpCam2Dgo.GetComponent<Camera>();
        this.tmpCam2D.transform.SetParent(this.PlaneHair.parent);
        this.tmpCam2D.transform.localPosition = new Vector3(0, 0, 10);
        // The orthographic size follows the plane's z scale; for example, a z scale of 2 gives an
        // orthographic size of 10.
        this.tmpCam2D.orthographicSize = this.TmpPlane.localScale.z * 5;
        //将原来白色发光的材质改成vertdecal，后面还原
        for (var matInd = 0; matInd < accesseriseMeshs.Length; matInd++)
        {

            print(accesseriseMeshs[matInd]);
            // Accessories that carry MatInRenderScript switch to their light mode for the passes.
            // They are switched to reflect mode before the reflection capture.
            var matScript = accesseriseMeshs[matInd].GetComponent<MatInRenderScript>();
            if (matScript != null)
                matScript.SwitchToLight();
        }
        //设置临时渲染缓冲区
        var shadowCache = RenderTexture.GetTemporary((int)AreaWidth, (int)AreaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
        shadowCache.name = "Cam2DRenderAOQuick4281";
        RenderTexture.ReleaseTemporary(shadowCache);
        shadowCache.MarkRestoreExpected();
        //image切片的区域
        var AreaRect = new Rect(0, 0, AreaWidth, AreaHeight);

        //render each light:
        if (hasLight)
        {
            // Each iteration isolates one light. That light is enabled with hard shadows in
            // per-pixel mode, and every other light is disabled, shadowless and per-vertex.
            for (var lightInd = 0; lightInd < 6; lightInd++)
            {
                print("++1054++light Start" + lightInd);
                this.FaceObj.sharedMaterial = this.FaceBakedMat;
                {
                    var K = 0;
                    for (; K < this.TheLights.Length; K++)
                    {
                        if (lightInd == K)
                        {
                            this.TheLights[K].enabled = true;
                            this.TheLights[K].shadows = LightShadows.Hard;
                            this.TheLights[K].renderMode = LightRenderMode.ForcePixel;
                        }
                        else
                        {
                            this.TheLights[K].enabled = false;
                            this.TheLights[K].shadows = LightShadows.None;
                            this.TheLights[K].renderMode = LightRenderMode.ForceVertex;
                        }
                    }
                }
                print("++++Light+" + this.TheLights[lightInd].renderMode);
                yield return new WaitForEndOfFrame();
                print("++1075++hair hide" + lightInd);
                {
                    // During the shadow passes, hair, accessories and paint use ShadowsOnly. They
                    // are not drawn themselves, but their shadows still fall on the face.
                    var hatModeIndex = 0;
                    for (; hatModeIndex < hairRenderTrans.Length; hatModeIndex++)
                        hairRenderTrans[hatModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }
                {
                    var accModeIndex = 0;
                    for (; accModeIndex < accesseriseMeshs.Length; accModeIndex++)
                        accesseriseMeshs[accModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }

                {
                    var paintModeIndex = 0;
                    for (; paintModeIndex < paintObjs.Length; paintModeIndex++)
                        paintObjs[paintModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }
                print("++1090++Start cap shadow" + lightInd);
                // The blur effect stays on for the four shadow passes of this light and is turned
                // off after them.
                this.theCam.GetComponent<BlurOptimized>().enabled = true;

                //进行light渲染
                var Pos1 = this.TheLights[lightInd].transform.localRotation;
                var culling1 = this.TheLights[lightInd].cullingMask;
                this.FaceObj.material = this.FaceBakedMat;

                //枚举上下左右，简化模型时候引入不了截断点
                for (var capInd = 0; capInd < 4; capInd++)
                {
                    switch (capInd)
                    {
                        case 0:
                            this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.right, 15);
                            break;
                        case 1:
                            this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.right, -30);
                            break;
                        case 2:
                            this.TheLights[lightInd].transform.localRotation = Pos1;
                            this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.up, 15);
                            break;
                        case 3:
                            this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.up, -30);
                            break;
                    }

                    print("+++cap shadow 1+");
                    // The culling mask is restored each pass because it is switched to 256 partway
                    // through the previous pass.
                    this.TheLights[lightInd].cullingMask = culling1;
                    // Each pass waits 0.2 s three times here and twice after the captures, with
                    // asset unloading and a forced GC in between. That is about 1 s per pass, or
                    // about 24 s for six lights with four passes each.
                    yield return new WaitForSeconds(0.2f);
                    yield return Resources.UnloadUnusedAssets();
                    yield return new WaitForSeconds(0.2f);
                    System.GC.Collect();
                    yield return new WaitForSeconds(0.2f);
                    yield return this.StartCoroutine(common.WaitFrame());
                    // The same view is captured twice: first with the light's own culling mask
                    // into HatImage, then with the light limited to 1 << 8, the mask 256, into
                    // AccImage. The two differ only in which layers that light affects.
                    yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, imageWidth, imageHeight));
                    yield return this.StartCoroutine(common.WaitFrame());
                    // Instantiate keeps this capture as its own texture before the next
                    // ScaleCapAndBack_y result is read from TMPImage.
                    HatImage = Instantiate(this.TMPImage);
                    yield return this.StartCoroutine(common.WaitFrame());
                    this.TheLights[lightInd].cullingMask = 256;
                    print("+++cap shadow 2+");
                    //平面上绘制CaptureImage
                    common.CacuTime = Time.time; //重置计时
                    common.CacuTime = Time.time; //重置计时
                    common.proceValue += 1;
                    yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, imageWidth, imageHeight));
                    yield return this.StartCoroutine(common.WaitFrame());
                    AccImage = Instantiate(this.TMPImage);
                    yield return this.StartCoroutine(common.WaitFrame());
                    print("++1160++cap shadow" + lightInd);

                    yield return Resources.UnloadUnusedAssets();
                    yield return new WaitForSeconds(0.2f);
                    System.GC.Collect();
                    yield return new WaitForSeconds(0.2f);
                    yield return this.StartCoroutine(common.WaitFrame());
                    //提取有效截图
                    this.FaceCropBase.gameObject.SetActive(true);
                    this.PlaneHair.parent.gameObject.SetActive(true);
                    this.TmpPlane.GetComponent<Renderer>().enabled = true;
                    this.TmpPlane.GetComponent<Renderer>().material = this.ShadowGenMat;
                    this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_MainTex", this.ShadowImage);
                    this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Decal1Color", HatImage);
                    this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Decal2Color", AccImage);
                    yield return new WaitForEndOfFrame();
                    this.tmpCam2D.enabled = true;
                    this.tmpCam2D.cullingMask = 2 << 13;
                    shadowCache = RenderTexture.GetTemporary((int)AreaWidth, (int)AreaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                    this.tmpCam2D.targetTexture = shadowCache;
                    yield return this.StartCoroutine(common.WaitFrame());
                    common.proceValue += 1;
                    common.CacuTime = Time.time; //重置计时
                    // ReadPixels reads from RenderTexture.active. The texture is made active only
                    // after a wait frame, which gives tmpCam2D a frame to render into it.
                    RenderTexture.active = shadowCache;
                    this.ShadowImage.ReadPixels(AreaRect, 0, 0);
                    this.ShadowImage.name = "ShadowImage";
                    this.ShadowImage.Apply();
                    this.tmpCam2D.enabled = false;
                    this.tmpCam2D.targetTexture = null;
                    // The temporary texture is detached from the camera before release. A fresh
                    // one is fetched on the next pass.
                    RenderTexture.ReleaseTemporary(shadowCache);
                }


                //Open the culling mask
                this.theCam2D.cullingMask = 256;
                this.TheLights[lightInd].transform.localRotation = Pos1;
                this.theCam.GetComponent<BlurOptimized>().enabled = false;
                // The light's real colour is stored in LightColors and the light is dimmed for the
                // hair captures. Color.gray × 0.5 is (0.25, 0.25, 0.25, 0.5). The stored colour is
                // put back after the fourth hair capture and is later passed to the hair material.
                this.LightColors[lightInd] = this.TheLights[lightInd].color;
                this.TheLights[lightInd].color = Color.gray * 0.5f;
                this.TheLights[lightInd].cullingMask = culling1;
                this.TheLights[lightInd].renderMode = LightRenderMode.ForcePixel;
                //hair show
                print("++497++hair show" + lightInd);
                // For the hair captures, hair and accessories cast shadows normally, paint casts
                // none, and the face is drawn with FlatBlackMat.
                this.theCam.cullingMask = cullingMask;
                {
                    var hatModeIndex = 0;
                    for (; hatModeIndex < hairRenderTrans.Length; hatModeIndex++)
                        hairRenderTrans[hatModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
                }
                //accesserise show
                {
                    var accModeIndex = 0;
                    for (; accModeIndex < accesseriseMeshs.Length; accModeIndex++)
                        accesseriseMeshs[accModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
                }
                //paint shadow Off
                {
                    var paintModeIndex = 0;
                    for (; paintModeIndex < paintObjs.Length; paintModeIndex++)
                        paintObjs[paintModeIndex].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
                }
                this.FaceObj.material = this.FlatBlackMat;
                print("++624++Start cap hair" + lightInd);
                common.proceValue += 1;
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                //疏RenderArea里的线设置重新渲染
                yield return new WaitForEndOfFrame();
                try
                {
                    this.TheLights[lightInd].cullingMask = culling1;
                    // The hair captures use the same four offsets as the shadow passes: +15° and
                    // net −15° about the right axis, then +15° and net −15° about the up axis.
                    this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.right, 15);
                    common.CacuTime = Time.time; //重置计时
                }  catch(System.Exception ex) {
                    print("+-+-+-+- crash [Render] cap hair light01+" + lightInd);
                    Debug.LogException(ex, this);
                }
                print("++1629++cap hair1:" + lightInd);
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
                yield return this.StartCoroutine(common.WaitFrame());
                // The scratch variables are reused here. AccImage, HatImage, PaintImage and
                // HatMatteImage hold the four offset captures in that order, so their names do not
                // describe their contents.
                AccImage = Instantiate(this.TMPImage);
                this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.right, -30);
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                print("++1649++cap hair2:" + lightInd);
                yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
                HatImage = Instantiate(this.TMPImage);
                //初始化初始光源设置
                this.TheLights[lightInd].transform.localRotation = Pos1;
                this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.up, 15);
                common.CacuTime = Time.time; //重置计时
                print("++1671++cap hair3:" + lightInd);
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
                PaintImage = Instantiate(this.TMPImage);
                this.TheLights[lightInd].transform.RotateAround(this.TheLights[lightInd].transform.position, this.TheLights[lightInd].transform.up, -30);
                common.CacuTime = Time.time; //重置计时
                print("++1695++cap hair4:" + lightInd);
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
                HatMatteImage = Instantiate(this.TMPImage);
                this.TheLights[lightInd].transform.localRotation = Pos1;
                this.TheLights[lightInd].color = this.LightColors[lightInd]; //原亮度

                print("++667++cap hair" + lightInd);
                //出一个光强的HairImage
                this.TmpPlane.GetComponent<Renderer>().enabled = true;
                // HairLightMat combines the four offset captures on TmpPlane. TmpPlane takes
                // PlaneHair's scale, tmpCam2D renders it, and the result is read into a new
                // HairImage.
                this.TmpPlane.GetComponent<Renderer>().material = this.HairLightMat;
                this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_MainTex", HatImage);
                this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair1Map", AccImage);
                this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair2Map", PaintImage);
                this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair3Map", HatMatteImage);
                this.tmpCam2D.enabled = true;
                this.tmpCam2D.cullingMask = 2 << 13;
                this.TmpPlane.localScale = this.PlaneHair.localScale;
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                print(this.TmpPlane.localScale * 20);
                print(this.RenderArea);
                this.HairImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
                yield return this.StartCoroutine(common.WaitFrame());
                yield return this.StartCoroutine(common.WaitFrame());
                //Fixing iOS 11 SpawnZero FBO Bug
                shadowCache = RenderTexture.GetTemporary((int)AreaWidth, (int)AreaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                shadowCache.name = "Cam2DRenderAOQuick4786";
                this.tmpCam2D.targetTexture = shadowCache;
                yield return this.StartCoroutine(common.WaitFrame());
                RenderTexture.active = shadowCache;
                this.HairImage.ReadPixels(AreaRect, 0, 0);
                this.HairImage.Apply();
                RenderTexture.ReleaseTemporary(shadowCache);
                this.theCam2D.cullingMask = 256;
                this.tmpCam2D.enabled = false;
                print("+++F+HairImage");
                common.CacuTime = Time.time; //重置计时
                common.proceValue += 1;
                yield return new WaitForEndOfFrame();
                // A separate copy is stored for this light, because HairImage is recreated on the
                // next iteration.
                this.HairLightImage[lightInd] = Instantiate(this.HairImage);
                this.HairLightImage[lightInd].Apply(false);
                this.theCam.cullingMask = cullingMask;
                print("+++light finish" + lightInd);
            }
        }
        else
        {
            // Without lights, each of the six slots gets a transparent black image. The light
            // colours are still recorded, because the hair material reads all six slots.
            for (var lightInd = 0; lightInd < 6; lightInd++)
            {
                //render black light shadow
                this.HairLightImage[lightInd] = Instantiate(this.BlackImage);
                this.LightColors[lightInd] = this.TheLights[lightInd].color;
            }
            {
                //done on cap light shadow
                this.ShadowImage = Instantiate(this.BlackImage);
                this.theCam.cullingMask = cullingMask;
                yield return new WaitForEndOfFrame();
            }
        }



        //AO Texture减负
        Destroy(HatImage);
        Destroy(AccImage);
        Destroy(PaintImage);
        Destroy(HatMatteImage);
        yield return Resources.UnloadUnusedAssets();
        yield return this.StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return this.StartCoroutine(common.WaitFrame());
        }

        System.GC.Collect();
        //进行阴影缓存
        for (var i = 0; i < this.TheLights.Length; i++)
        {
            this.TheLights[i].enabled = false;
            this.TheLights[i].shadows = LightShadows.None;
            this.TheLights[i].renderMode = LightRenderMode.ForceVertex;
        }
        print("++624++Start cap reflect" + this.TheLights.Length);
        //去除白边之前的反光缓存
        for (var cI = 0; cI < accesseriseMats.Length; cI++)
        {
            accesseriseMats[cI].SetColor("_EmissionColor", EmissiveColors[cI]);
        }
        {
            var matModeIndex = 0;
            for (; matModeIndex < accesseriseMeshs.Length; matModeIndex++)
            {
                var matScript = accesseriseMeshs[matModeIndex].GetComponent<MatInRenderScript>();
                if (matScript != null)
                    matScript.SwitchToReflect();
            }
        }
        common.proceValue += 1;
        RenderSettings.customReflection = reflectCube;
        common.CacuTime = Time.time; //重置计时
        this.theCam.cullingMask = cullingMask;
        this.theCam.enabled = true;
        common.proceValue += 1;
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
        this.ReflectImage = Instantiate(this.TMPImage);
        RenderSettings.customReflection = this.BlackCubeMap;
        this.theCam.clearFlags = clearFlag;
        //恢复表面诡异的反光材质
        this.imagePlane.enabled = true;
        this.FaceObj.material = this.FlatMat;
        this.Proj.enabled = true; //联动大头贴的影子灰度
        {
            var hatModeIndex = 0;
            for (; hatModeIndex < hairRenderTrans.Length; hatModeIndex++)
                hairRenderTrans[hatModeIndex].GetComponent<Renderer>().enabled = false;
        }
        // 2 << 15 equals 1 << 16. Layers 15 and 16 are removed, and hair renderers are hidden, for
        // the FaceImage capture at scale 1.
        this.theCam.cullingMask = (this.theCam.cullingMask & ~(2 << 15)) & ~PlaneLayerMask;
        common.CacuTime = Time.time; //重置计时
        //二次渲染获取alpha和颜色
        this.FaceImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        common.proceValue += 1;
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, imageWidth, imageHeight));

        //拿到FaceImage
        this.FaceImage = Instantiate(this.TMPImage);
        // These pixels are used by the colour-ratio loop and written back unchanged into FaceImage
        // further down.
        var facePixels = this.FaceImage.GetPixels();

        // Hair is made visible again and layers 15 and 16 are restored for the mask capture on a
        // white background.
        for (var accInd = 0; accInd < hairRenderTrans.Length; accInd++)
        {
            var meshh = hairRenderTrans[accInd];
            meshh.GetComponent<Renderer>().enabled = true;
            meshh.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        this.FaceObj.material = this.FlatMat;
        this.imagePlane.material = this.FlatMat;
        this.Proj.enabled = false; //联动大头贴的影子灰度
        common.proceValue += 1;
        this.theCam.cullingMask = cullingMask | (2 << 15) | PlaneLayerMask;
        {
            var matModeIndex = 0;
            for (; matModeIndex < accesseriseMats.Length; matModeIndex++)
            {
                accesseriseMats[matModeIndex].SetColor("_EmissionColor", Color.black);
            }
        }

        //HairLine
        this.MaskImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return new WaitForEndOfFrame();
        yield return this.StartCoroutine(common.WaitFrame());
        this.theCam.backgroundColor = new Color(1, 1, 1, 1);
        common.proceValue += 1;
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, FlatScale, imageWidth, imageHeight));
        this.MaskImage = Instantiate(this.TMPImage);
        print("+++++HairLineColorImage");
        //二次图像拿到FaceImage Color Mask
        this.imagePlane.material = this.FlatRedMat;
        this.imagePlane.gameObject.SetActive(false);
        this.theCam.backgroundColor = new Color(1, 0, 0, 0);
        this.HairLineColorImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        //Fixing iOS10.2
        if (common.isIos)
        {
            yield return this.StartCoroutine(common.WaitFrame());
        }

        //图像副本
        this.HairLineMatteImage = new Texture2D((int)AreaWidth, (int)AreaHeight, TextureFormat.RGB24, false, true);
        yield return this.StartCoroutine(common.WaitFrame());
        if (common.isIos)
        {
            yield return this.StartCoroutine(common.WaitFrame());
        }
        {
            var hatModeIndex = 0;
            for (; hatModeIndex < hairRenderTrans.Length; hatModeIndex++)
                hairRenderTrans[hatModeIndex].GetComponent<Renderer>().enabled = false;
        }
        // The matte colour is white with hair and yellow without. Its green channel is 1 either
        // way, and that channel is the per-pixel weight in the colour-ratio loop below.
        if (this.HasHair)
            this.FaceMatteMat.SetColor("_MainColor", new Color(1, 1, 1, 1));
        else
            this.FaceMatteMat.SetColor("_MainColor", new Color(1, 1, 0, 1));
        this.FaceObj.material = this.FaceMatteMat;
        this.theCam.cullingMask = (this.theCam.cullingMask & ~(2 << 15)) & ~PlaneLayerMask;
        common.CacuTime = Time.time; //重置计时
        common.proceValue += 1;
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, imageWidth, imageHeight));
        this.HairLineMatteImage = Instantiate(this.TMPImage);
        // HairLineColorImage is captured with the photo plane back, the baked face material, a
        // white background, full ambient light and the lights' recorded enable states.
        this.imagePlane.gameObject.SetActive(true);
        this.FaceObj.material = this.FaceBakedMat;
        this.imagePlane.material = this.PhotoMat;
        this.theCam.backgroundColor = new Color(1, 1, 1, 1);
        RenderSettings.ambientIntensity = 1;
        for (var lightInd = 0; lightInd < this.TheLights.Length; lightInd++)
        {
            this.TheLights[lightInd].enabled = lightEnables[lightInd];
        }
        common.CacuTime = Time.time; //重置计时
        common.proceValue += 1;
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, imageWidth, imageHeight));
        this.HairLineColorImage = Instantiate(this.TMPImage);
        // Detaches the camera from any render target, clears the active render texture and turns
        // the camera off. The original face material instance is then restored.
        this.theCam.targetTexture = null;
        RenderTexture.active = null;
        this.theCam.enabled = false;
        print("-r");
        //改回正常贴

        this.FaceObj.material = facemats;
        //调颜色
        common.CacuTime = Time.time; //重置计时
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        print("+++++bias color");
        // The face, matte and colour images are indexed by the same pixel index, so they must have
        // the same pixel count.
        var HairLineColorPixels = this.HairLineColorImage.GetPixels();
        var HairLineMattePixels = this.HairLineMatteImage.GetPixels();
        var ColorPhoto = new Vector3(0, 0, 0);
        var ColorBaked = new Vector3(0, 0, 0);
        var SumW = 0f;
        var calculateInd = 0;
        var calculateCnt = 0;
        var ColorBias = new Vector3(0.5f, 0.5f, 0.5f);
        if (hasLight)
        {
            for (var cI = 0; cI < HairLineColorPixels.Length; cI++)
            {
                var Cw = HairLineMattePixels[cI].g;
                var ColorPix = new Vector3(facePixels[cI].r, facePixels[cI].g, facePixels[cI].b);
                var ColorPB = new Vector3(HairLineColorPixels[cI].r, HairLineColorPixels[cI].g, HairLineColorPixels[cI].b);
                // Pixels with matte green at or below 0.01 are skipped. Each remaining pixel is
                // weighted by matte green × face red × colour red.
                if (!(Cw <= 0.01f))
                {

                    ColorPhoto += (ColorPix * Cw) * ColorPix.x * ColorPB.x;
                    ColorBaked += (ColorPB * Cw) * ColorPix.x * ColorPB.x;
                    SumW += (Cw * ColorPix.x) * ColorPB.x;
                }
                calculateInd++;
                // Yields about 400 times over the image. For 1,000,000 pixels the threshold is
                // 2500, so the loop yields after every 2501 pixels.
                if (calculateInd > HairLineColorPixels.Length / 400)
                {
                    calculateInd = 0;
                    common.CacuTime = Time.time; //重置计时
                    common.proceValue += 1;
                    yield return new WaitForEndOfFrame();
                }
            }
            // SumW cancels out of this ratio. Example with one pixel of weight 1, face (0.8, 0.6,
            // 0.4) and colour (0.4, 0.3, 0.4): w = 0.32, ColorPhoto = (0.256, 0.192, 0.128),
            // ColorBaked = (0.128, 0.096, 0.128), so ColorBias = (0.5, 0.5, 1.0).
            ColorBias = new Vector3(ColorBaked.x / ColorPhoto.x, ColorBaked.y / ColorPhoto.y, ColorBaked.z / ColorPhoto.z);
        }
        else
        {
            // Without lights, fixed mid-grey values are used; ColorBias of 0.5 becomes 0.25 per
            // channel in _Color1.
            ColorPhoto = new Vector3(0.5f, 0.5f, 0.5f);
            ColorBaked = new Vector3(0.5f, 0.5f, 0.5f);
            ColorBias = new Vector3(0.5f, 0.5f, 0.5f);
            SumW = 0.5f;
        }
        // These logs divide by SumW only for display; ColorBias does not use SumW.
        print("++++ColorPhoto/Cw" + ColorPhoto / SumW);
        print("++++ColorBaked/Cw" + ColorBaked / SumW);
        print("++++ColorBias/Cw" + ColorBias);
        //hair show
        {
            var hatModeIndex = 0;
            for (; hatModeIndex < hairRenderTrans.Length; hatModeIndex++)
                hairRenderTrans[hatModeIndex].GetComponent<Renderer>().enabled = true;
        }
        this.Proj.enabled = true; //联动大头贴的影子灰度
        this.theCam.backgroundColor = new Color(0, 0, 0, 0);
        this.imagePlane.material = this.PhotoMat;
        this.FaceObj.material = this.FaceMat;
        common.CacuTime = Time.time; //重置计时
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        this.FaceImage.SetPixels(facePixels);
        this.FaceImage.Apply(false);
        // StartWaiting is called again here, after the captures and before the final material
        // setup.
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        //把自发光还了
        for (var cI = 0; cI < accesseriseMats.Length; cI++)
        {
            accesseriseMats[cI].SetColor("_EmissionColor", EmissiveColors[cI]);
        }
        print("+++++SetHairMat(2)");
        common.CacuTime = Time.time; //重置计时
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        //Set UV Plane const
        var UVRenderer = this.ImgPlanes[6].GetComponent<Renderer>();
        var UVzOri = -(0.11f);
        var uvPos = this.ImgPlanes[6].localPosition;
        uvPos.z = UVzOri;
        this.ImgPlanes[6].localPosition = uvPos;
        var UVMat = UVRenderer.material;
        var originalShader = UVMat.shader.name;
        var newShader = Shader.Find(originalShader);
        UVMat.shader = newShader;
        yield return new WaitForEndOfFrame();
        UVRenderer.material.SetTexture("_MainTex", this.FaceImage);
        UVRenderer.material.SetTexture("_MainMask", this.HairLineMatteImage);
        UVRenderer.material.SetTexture("_Decal1Color", this.HairLineColorImage);
        // _Color1 is half the bias. Bias (0.5, 0.5, 1.0) gives (0.25, 0.25, 0.5), and the alpha of
        // 1 from the constructor also becomes 0.5.
        UVRenderer.material.SetColor("_Color1", new Color(ColorBias.x, ColorBias.y, ColorBias.z) * 0.5f);
        print(ColorBias);
        // Sets TestObj's x scale to its y scale times the image aspect ratio; for example, y = 1
        // with a 1024×768 image gives x ≈ 1.333.
        var uvSY = this.TestObj.transform.localScale.y * imageWidth / imageHeight;
        var uvSScale = this.TestObj.transform.localScale;
        uvSScale.x = uvSY;
        this.TestObj.transform.localScale = uvSScale;
        //hair shadow
        var mat = this.PlaneShadow.GetComponent<Renderer>().material;
        var MatHair = this.PlaneHair.GetComponent<Renderer>().material;
        mat.SetTexture("_ShadowMask", this.ShadowImage);
        mat.SetTexture("_MainTex", this.MaskImage);
        MatHair.SetTexture("_ReflectMap", this.ReflectImage);
        MatHair.SetColor("_Hair1Color", this.LightColors[0]);
        MatHair.SetTexture("_Hair1Map", this.HairLightImage[0]);

        MatHair.SetColor("_Hair2Color", this.LightColors[1]);
        MatHair.SetTexture("_Hair2Map", this.HairLightImage[1]);

        MatHair.SetColor("_Hair3Color", this.LightColors[2]);
        MatHair.SetTexture("_Hair3Map", this.HairLightImage[2]);

        MatHair.SetColor("_Hair4Color", this.LightColors[3]);
        MatHair.SetTexture("_Hair4Map", this.HairLightImage[3]);

        MatHair.SetColor("_Hair5Color", this.LightColors[4]);
        MatHair.SetTexture("_Hair5Map", this.HairLightImage[4]);

        MatHair.SetColor("_Hair6Color", this.LightColors[5]);
        MatHair.SetTexture("_Hair6Map", this.HairLightImage[5]);
        this.PlaneShadow.GetComponent<Renderer>().enabled = true;
        this.PlaneHair.GetComponent<Renderer>().enabled = true;
        //还原一些参数
        RenderSettings.customReflection = reflectCube;
        RenderSettings.ambientIntensity = 1;
        this.FaceObj.material = this.FaceBakedMat;
        // Every light ends enabled here, whatever lightEnables recorded.
        for (var i = 0; i < this.TheLights.Length; i++)
        {
            this.TheLights[i].enabled = true;
        }
        // Puts back the emission colours saved before the captures.
        this.FaceMat.SetColor("_EmissionColor", FaceEmi);
        this.FaceBakedMat.SetColor("_EmissionColor", FaceBEmi);
        this.FaceObj.sharedMaterial.SetColor("_EmissionColor", FaceBEmi);

        //相机角度还原
        this.GetComponent<CameraControllScript>().SwitchCamera(0);
        this.RenderTimeEnd = Time.time;
        this.renderTimeText.text = "Time:" + (this.RenderTimeEnd - this.RenderTimeStart);
        this.UIpanel.gameObject.SetActive(true);
        this.theCam.cullingMask = cullingMask;
        // Destroys the temporary objects created for this run: the last TMPImage, the cloned plane
        // and the cloned 2D camera.
        Destroy(this.TMPImage);
        Destroy(this.TmpPlane.gameObject);
        Destroy(this.tmpCam2D.gameObject);
        this.FaceObj.sharedMaterial = this.FaceViewMat;
        this.theCam.targetTexture = null;
        RenderTexture.active = null;
        this.theCam.enabled = false;
        this.theCam2D.targetTexture = null;
        this.theCam2D.enabled = false;
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
        //切换UI
        this.GetComponent<UISwitchScript>().SwitchUI(new int[] { 5 });
        common.Rendering = false;
        common.CacuTime = Time.time; //重置计时
        // If BightLight is unset it falls back to light index 5. It is set to per-pixel mode
        // without shadows.
        if (this.BightLight == null) this.BightLight = this.TheLights[5];
        this.BightLight.GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
        this.BightLight.GetComponent<Light>().shadows = LightShadows.None;
        yield return Resources.UnloadUnusedAssets();
        yield return this.StartCoroutine(common.WaitFrame());
        yield return this.StartCoroutine(common.WaitFrame());
        System.GC.Collect();
        print("+++++++++F render");
        yield return new WaitForEndOfFrame();
        common.proceValue += 1;
        // The stamp setup runs last, after the stamp cameras that were disabled at the start.
        yield return this.StartCoroutine(this.StampControl.GetComponent<StampControllScript>().InitStamp());
        yield return new WaitForEndOfFrame();
    }
}
