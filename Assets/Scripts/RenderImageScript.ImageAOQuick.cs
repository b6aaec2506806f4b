using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;
using UnityEngine.EventSystems;

public partial class RenderImageScript : MonoBehaviour {
    /// <summary>
    /// Staged render coroutine. Each stage swaps the camera mask, materials, lights or render
    /// settings, captures one image, and restores what the following stages rely on. Because of
    /// this, reordering the stages changes what each capture sees. Most steps wait a frame on iOS
    /// only, which spreads the work across frames there.
    /// </summary>
    public IEnumerator RenderImageAOQuick_y() {
        // The source texture's width and height set the capture size. Passes that go through
        // ScaleCapAndBack_y take imageSize from it, and with ScaleFc fixed at 1 the two are equal.
        var camRenderTexture = this.GetComponent<hh>().Jmap;
        // Original:	print("+++RenderImageAOQuick")
        print("+++RenderImageAOQuick");
        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	GetComponent[of SquashMeshScript]().ClearSquashBall()
        this.GetComponent<SquashMeshScript>().ClearSquashBall();
        // Original:	yield common.WaitAndLongClear()
        yield return this.StartCoroutine(common.WaitAndLongClear());
        // Original:	StampControl.GetComponent[of StampControllScript]().DisableAllCam()
        this.StampControl.GetComponent<StampControllScript>().DisableAllCam();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:		vertPos as (Vector2);
        var vertPos = default(Vector3[]);
        // Original:		imageSize as (Vector2);
        var imageSize = default(Vector2);
        // Original:		renderAreaSize as (Vector2);
        var renderAreaSize = default(Vector2);
        // Original:		renderAreaLength as single;
        var renderAreaLength = default(float);
        // Original:		maxLength as single;
        var maxLength = default(float);
        // Original:	try:
        try {
            // Original:		vertPos = CacuFace.GetComponent[of CaculateFaceScript]().GetVertGreenPos();
            vertPos = this.CacuFace.GetComponent<CaculateFaceScript>().GetVertGreenPos();
            // Original:		ScaleFc = 1;
            this.ScaleFc = 1;
            // ScaleFc is set to 1 just above, so imageSize equals the texture size. For example, a
            // 1080x1440 source gives imageSize 1080x1440.
            imageSize = new Vector2(camRenderTexture.width * this.ScaleFc, camRenderTexture.height * this.ScaleFc);
            // Original:		print("------imageSize" + imageSize.x + "x" + imageSize.y)
            print("------imageSize" + imageSize.x + "x" + imageSize.y);
            // Original:		renderAreaSize = Vector2(RenderArea.width * ScaleFc, RenderArea.height * ScaleFc);
            renderAreaSize = new Vector2(this.RenderArea.width * this.ScaleFc, this.RenderArea.height * this.ScaleFc);
            // Original:		print("------RenderArea" + renderAreaSize.x + "x" + renderAreaSize.y)
            print("------RenderArea" + renderAreaSize.x + "x" + renderAreaSize.y);
            // Original:		renderAreaLength = 800;
            renderAreaLength = 800;
            // Original:		if common.isHram:
            if (common.isHram) {
                // Original:			renderAreaLength = 1280
                renderAreaLength = 1280;
            }
            // Original:		if common.isIos:
            if (common.isIos) {
                // iOS always renders the scaled passes at 1x. On other platforms the factor starts
                // at 1.5 and is reduced so that neither render area side times the factor reaches
                // renderAreaLength. A result under 1.15 falls back to 1, and the factor is kept
                // within 1 to 2. With a 600x400 area and length 800, 600*1.5=900, which reaches
                // 800, so the factor becomes 800/600≈1.333. Then 400*1.333≈533 is below 800, and
                // 1.333 is kept. With a 700x500 area, 800/700≈1.143 is under 1.15, so the factor
                // becomes 1.
                maxLength = 1;
            } else {
                // Original:			maxLength = 1.5
                maxLength = 1.5f;
                // Original:			if renderAreaSize.x * maxLength >= renderAreaLength:
                if (!(renderAreaSize.x * maxLength < renderAreaLength)) {
                    // Original:				maxLength = renderAreaLength / renderAreaSize.x
                    maxLength = renderAreaLength / renderAreaSize.x;
                }
                // Original:			if renderAreaSize.y * maxLength >= renderAreaLength:
                if (!(renderAreaSize.y * maxLength < renderAreaLength)) {
                    // Original:				maxLength = renderAreaLength / renderAreaSize.y
                    maxLength = renderAreaLength / renderAreaSize.y;
                }
                // Original:			if maxLength < 1.15:
                if (!(maxLength >= 1.15f)) {
                    // Original:				maxLength = 1
                    maxLength = 1;
                }
                // Original:			if maxLength > 2:
                if (!(maxLength <= 2)) {
                    // Original:				maxLength = 2
                    maxLength = 2;
                }
            }
            // Original:		print("------ScaleFactor" + maxLength + "maxLength" + renderAreaLength + common.isHram)
            print("------ScaleFactor" + maxLength + "maxLength" + renderAreaLength + common.isHram);
            // The factor is stored here and also passed directly to the light passes and the
            // reflection and mask captures below. If the try block throws before this line,
            // maxLength and renderAreaSize keep their zero defaults, and the later textures are
            // created from those zeros.
            this.AOScaleFactor = maxLength;
            // Original:		print("------CamRenderTexture")
            print("------CamRenderTexture");
            // Original:		print("------CamRenderTextureAtcive")
            print("------CamRenderTextureAtcive");
        } catch (Exception e) {
            // Original:		print ("+-+-+-crash [Render] unload")
            print("+-+-+-crash [Render] unload");
            // Original:		Debug.LogException(e, self);
            Debug.LogException(e, this);
        }
        // Original:	GetComponent[of CameraControllScript]().SwitchCamera(0)
        this.GetComponent<CameraControllScript>().SwitchCamera(0f);
        // Original:	print("------SwitchCam")
        print("------SwitchCam");
        // Original:	cullingOld = theCam.clearFlags
        var cullingOld = this.theCam.clearFlags;
        // Base culling mask for the 3D capture passes. Later stages combine this bit mask with the
        // 2D bits using OR and AND-NOT, and each pass that needs the plain mask reassigns this
        // value.
        var cullingMask = 99618;
        // Original:	print("------RebakeMesh")
        print("------RebakeMesh");
        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	common.CacuTime = Time.time
        common.CacuTime = Time.time;
        // Original:	theCam.enabled = false
        this.theCam.enabled = false;
        // Original:	HasHair = false
        this.HasHair = false;
        // Original:	hair = GetComponent[of SuitSlotScript]().AccessoriesUnique[0]
        var hair = this.GetComponent<SuitSlotScript>().AccessoriesUnique[0];
        // Original:	if hair != null:
        if (hair != null) {
            // Original:		hairScript as FitHair2HeadScript = hair.GetComponent[of FitHair2HeadScript]()
            var hairScript = hair.GetComponent<FitHair2HeadScript>();
            // Original:		if hairScript != null and hairScript.NeedClone:
            if (hairScript != null && hairScript.NeedClone) {
                // Original:			HasHair = true
                this.HasHair = true;
                // Original:			common.CacuTime = Time.time
                common.CacuTime = Time.time;
                // Original:			common.proceValue += 1
                common.proceValue += 1;
                // Original:			yield hairScript.ReBakeMesh_y(false)
                yield return this.StartCoroutine(hairScript.ReBakeMesh_y(false));
                // Original:			if common.isIos:
                if (common.isIos) {
                    // Original:				yield common.WaitFrame()
                    yield return this.StartCoroutine(common.WaitFrame());
                }
            }
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for i in range(1, AccessoriesUnique.Length):
        var accNumA = 1;
        // Index 0 of AccessoriesUnique is the hair, which was handled above and decides HasHair.
        // This loop starts at 1 so it rebakes only the other accessories, and it does not change
        // HasHair.
        while (accNumA < this.GetComponent<SuitSlotScript>().AccessoriesUnique.Length) {
            // Original:		acc as GameObject = AccessoriesUnique[i]
            var acc = this.GetComponent<SuitSlotScript>().AccessoriesUnique[accNumA];
            // Original:		if acc != null:
            if (acc != null) {
                // Original:			fitScript as FitHair2HeadScript = acc.GetComponent[of FitHair2HeadScript]()
                var fitScript = acc.GetComponent<FitHair2HeadScript>();
                // Original:			if fitScript != null and fitScript.NeedClone:
                if (fitScript != null && fitScript.NeedClone) {
                    // Original:				common.CacuTime = Time.time
                    common.CacuTime = Time.time;
                    // Original:				yield fitScript.ReBakeMesh_y(false)
                    yield return this.StartCoroutine(fitScript.ReBakeMesh_y(false));
                    // Original:				if common.isIos:
                    if (common.isIos) {
                        // Original:					yield common.WaitFrame()
                        yield return this.StartCoroutine(common.WaitFrame());
                    }
                }
            }
            // Null slots, and slots without a cloning fit script, are skipped without a bake or a
            // frame wait.
            accNumA++;
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for i in range(1, AccessoriesSpecial.Length):
        for (var i = 1; i < this.GetComponent<SuitSlotScript>().AccessoriesSpecial.Length; i++) {
            // Original:		acc as GameObject = AccessoriesSpecial[i]
            var acc = this.GetComponent<SuitSlotScript>().AccessoriesSpecial[i];
            // Original:		if acc != null:
            if (acc != null) {
                // Original:			cmplxAcc as ComplexAcc = acc.GetComponent[of ComplexAcc]()
                var cmplxAcc = acc.GetComponent<ComplexAcc>();
                // Original:			if cmplxAcc != null:
                if (cmplxAcc != null) {
                    // Original:				cmplxAcc.ClearBake()
                    cmplxAcc.ClearBake();
                }
            }
        }
        // Original:	phyTog = GetComponent[of SuitSlotScript]().HasLight
        var phyTog = this.GetComponent<SuitSlotScript>().HasLight;
        // Original:	HairLineButton.gameObject.SetActive(HasHair)
        this.HairLineButton.gameObject.SetActive(this.HasHair);
        // Original:	HasLightPanel.gameObject.SetActive(phyTog)
        this.HasLightPanel.gameObject.SetActive(phyTog);
        // Original:	NoLightPanel.gameObject.SetActive(not phyTog)
        this.NoLightPanel.gameObject.SetActive(!phyTog);
        // Original:	print("------F+RebakeMesh")
        print("------F+RebakeMesh");
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	theCam.enabled = true
        this.theCam.enabled = true;
        // Original:	print("---293---SetMat")
        print("---293---SetMat");
        // Original:	originMat = (FlatMat, FlatRedMat, FlatBlackMat)
        var originMat = new Material[] { this.FlatMat, this.FlatRedMat, this.FlatBlackMat };
        // Original:	RenderTimeStart = Time.time
        this.RenderTimeStart = Time.time;
        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	GetComponent[of HairModifyScript]().ShowPanelTool(false)
        this.GetComponent<HairModifyScript>().ShowPanelTool(false);
        // Original:	accMats as (Material) = GetAccessoriesMats()
        var accMats = this.GetAccessoriesMats();
        // Original:	AccMeshs = GetAccessoriesMeshs()
        this.AccMeshs = this.GetAccessoriesMeshs();
        // Original:	PaintMeshs = GetPaintMeshs()
        this.PaintMeshs = this.GetPaintMeshs();
        // Original:	emissionColors as (Color) = array(typeof(Color), accMats.Length)
        var emissionColors = new Color[accMats.Length];
        // Original:	for i in range(0, accMats.Length):
        for (var i = 0; i < accMats.Length; i++) {
            // Original:		if accMats[i].HasProperty("_EmissionColor"):
            if (accMats[i].HasProperty("_EmissionColor")) {
                // Original:			emissionColors[i] = accMats[i].GetColor("_EmissionColor")
                emissionColors[i] = accMats[i].GetColor("_EmissionColor");
            }
        }
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        // Original:	lines.gameObject.SetActive(false)
        this.lines.gameObject.SetActive(false);
        // Extra 2D bit added to the camera mask while the initial settings are prepared. Stages
        // further down replace the whole mask rather than building on this one.
        var cullingMask2D = 32768;
        // The bits are ORed together, so the 2D layer renders in addition to the base mask. Clear
        // flags are switched to solid colour next, which means background colour changes later
        // decide what fills uncovered pixels.
        this.theCam.cullingMask = cullingMask | cullingMask2D;
        // Original:	theCam.clearFlags=CameraClearFlags.SolidColor
        this.theCam.clearFlags = CameraClearFlags.SolidColor;
        // Original:	HairObjs = array(Transform, 0)
        this.HairObjs = new Transform[0];
        // Original:	for i in range(0, AccessoriesUnique.Length):
        for (var accNum = 0; accNum < this.GetComponent<SuitSlotScript>().AccessoriesUnique.Length; accNum++) {
            // Original:		acc as GameObject = AccessoriesUnique[accNum]
            var acc = this.GetComponent<SuitSlotScript>().AccessoriesUnique[accNum];
            // Original:		if acc != null:
            if (acc != null) {
                // Original:			fit2HairScript as FitHair2HeadScript = acc.GetComponent[of FitHair2HeadScript]()
                var fit2HairScript = acc.GetComponent<FitHair2HeadScript>();
                // Original:			if fit2HairScript != null and fit2HairScript.NeedClone:
                if (fit2HairScript != null && fit2HairScript.NeedClone) {
                    // Original:				fit2HairScript.ClearBakeCollide()
                    fit2HairScript.ClearBakeCollide();
                    // Original:				u = 0
                    var u = 0;
                    // Original:				hairObjects as (GameObject) = fit2HairScript.HairObjects
                    var hairObjects = fit2HairScript.HairObjects;
                    // Original:				hairObjectsRender as (Transform) = fit2HairScript.HairObjectsRender
                    var hairObjectsRender = fit2HairScript.HairObjectsRender;
                    // Original:				if hairObjectsRender[0].childCount > 0:
                    if (hairObjectsRender[0].childCount > 0) {
                        // Original:					u = 0
                        u = 0;
                        // Original:					while u < hairObjectsRender.Length:
                        while (u < hairObjectsRender.Length) {
                            // Original:						j = 0
                            var j = 0;
                            // Original:						while j < hairObjectsRender[0].childCount:
                            while (j < hairObjectsRender[0].childCount) {
                                // Original:							HairObjs = common.AppendTmArrayUnique(HairObjs, hairObjectsRender[u].GetChild(j))
                                this.HairObjs = common.AppendTmArrayUnique(this.HairObjs, hairObjectsRender[u].GetChild(j));
                                // Only hairObjectsRender[0].childCount sets the bound for every
                                // entry u. Each entry is assumed to have at least that many
                                // children, otherwise GetChild throws. AppendTmArrayUnique is used
                                // so that a transform reached twice is added only once.
                                j++;
                            }
                            // Without children, the render transforms themselves are collected.
                            // HairObjs later takes shadow-mode and renderer-enabled changes, and a
                            // renderer is expected on each entry.
                            u++;
                        }
                    } else {
                        // Original:					for tm as Transform in hairObjectsRender:
                        foreach (var tm in hairObjectsRender) {
                            // Original:						HairObjs = common.AppendTmArrayUnique(HairObjs, tm)
                            this.HairObjs = common.AppendTmArrayUnique(this.HairObjs, tm);
                        }
                    }
                }
            }
        }

        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	RenderSettings.reflectionIntensity = 1
        RenderSettings.reflectionIntensity = 1;
        // Original:	TheLights = CacuFace.GetComponent[of CaculateFaceScript]().SolvedLights
        this.TheLights = this.CacuFace.GetComponent<CaculateFaceScript>().SolvedLights;

        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	print("---399---SetMat Texture")
        print("---399---SetMat Texture");
        // The shadow image starts all black at render-area size. If lighting is on, the light
        // passes are expected to fill it. If lighting is off, it is replaced by a copy of
        // BlackImage.
        this.ShadowImage = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	ShadowImage.name = "ShadowImage"
        this.ShadowImage.name = "ShadowImage";
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	pixels = ShadowImage.GetPixels()
        var pixels = this.ShadowImage.GetPixels();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for i in range(0, pixels.Length):
        for (var i = 0; i < pixels.Length; i++) {
            // Original:		pixels[i] = Color(0, 0, 0)
            pixels[i] = new Color(0f, 0f, 0f);
        }
        // Original:	ShadowImage.SetPixels(pixels)
        this.ShadowImage.SetPixels(pixels);
        // Original:	ShadowImage.Apply()
        this.ShadowImage.Apply();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	pixels = null
        pixels = null;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // These four are declared outside the try so the restore code further down can reach them.
        // If the try throws partway, the values not yet set stay null or default. The later
        // restores then assign those values, for example a default ambient colour or a null
        // reflection cubemap.
        Material faceMat = null;
        // One entry per light, recorded before any pass toggles them. The state is written back
        // after the hairline matte capture and before the hairline colour capture.
        bool[] defaultLightState = null;
        // The scene ambient colour is saved here. Ambient is forced to black for the captures and
        // restored only near the end, after the hair materials are set.
        var ambientSave = default(Color);
        // The custom reflection is restored twice: once just before the reflection capture, so
        // that pass sees the real cubemap, and again at the end. In between it is set back to
        // BlackCubeMap for the remaining passes.
        Cubemap reflectionSave = null;
        // Original:	try:
        try {
            // Original:		faceMat as Material = FaceObj.material
            faceMat = this.FaceObj.material;
            // Original:		FaceObj.sharedMaterial = FaceBakedMat
            this.FaceObj.sharedMaterial = this.FaceBakedMat;
            // Original:		defaultLightState as (bool) = array(bool, TheLights.Length)
            defaultLightState = new bool[this.TheLights.Length];
            // Original:		for i in range(0, TheLights.Length):
            for (var i = 0; i < this.TheLights.Length; i++) {
                // Original:			defaultLightState[i] = TheLights[i].enabled
                defaultLightState[i] = this.TheLights[i].enabled;
            }
            // Original:		RenderSettings.ambientIntensity = 0
            RenderSettings.ambientIntensity = 0;
            // Original:		ambientSave as Color = RenderSettings.ambientLight
            ambientSave = RenderSettings.ambientLight;
            // Original:		RenderSettings.ambientLight = Color.black
            RenderSettings.ambientLight = Color.black;
            // Original:		reflectionSave as Cubemap = RenderSettings.customReflection
            reflectionSave = RenderSettings.customReflection;
            // Original:		RenderSettings.customReflection = BlackCubeMap
            RenderSettings.customReflection = this.BlackCubeMap;
            // Original:		imagePlane.enabled = false
            this.imagePlane.enabled = false;
        } catch (Exception e) {
            // Original:		print ("+-+-+-994+- crash [Render] set light")
            print("+-+-+-994+- crash [Render] set light");
            // Original:		Debug.LogException(e, self);
            Debug.LogException(e, this);
        }
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	print("+++Start init texture")
        print("+++Start init texture");
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Four scratch textures at render-area size. They are destroyed together after the light
        // stage whether or not lighting ran. Frame waits between allocations spread the memory
        // cost.
        var aoTopTex1 = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        var aoTopTex2 = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        var aoTopTex3 = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        var aoTopTex4 = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        this.BlackImage = new Texture2D(16, 16, TextureFormat.ARGB32, false, true);
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        // Original:	pixels = BlackImage.GetPixels()
        pixels = this.BlackImage.GetPixels();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for i in range(0, pixels.Length):
        for (var i = 0; i < pixels.Length; i++) {
            // Original:		pixels[i] = Color(0, 0, 0, 0)
            pixels[i] = new Color(0f, 0f, 0f, 0f);
        }
        // Original:	BlackImage.SetPixels(pixels)
        this.BlackImage.SetPixels(pixels);
        // Original:	BlackImage.Apply()
        this.BlackImage.Apply();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	print("+++Start init hair")
        print("+++Start init hair");
        // Original:	for i in range(0, accMats.Length):
        for (var i = 0; i < accMats.Length; i++) {
            // Original:		accMats[i].SetColor("_EmissionColor", Color.black)
            accMats[i].SetColor("_EmissionColor", Color.black);
        }
        // Original:	faceEmiOrigin = FaceMat.GetColor("_EmissionColor")
        var faceEmiOrigin = this.FaceMat.GetColor("_EmissionColor");
        // Original:	FaceMat.SetColor("_EmissionColor", Color.black)
        this.FaceMat.SetColor("_EmissionColor", Color.black);
        // Original:	faceBakedEmiOrigin as Color = FaceBakedMat.GetColor("_EmissionColor")
        var faceBakedEmiOrigin = this.FaceBakedMat.GetColor("_EmissionColor");
        // Original:	FaceObj.sharedMaterial.SetColor("_EmissionColor", Color.black)
        this.FaceObj.sharedMaterial.SetColor("_EmissionColor", Color.black);
        // Original:	FaceBakedMat.SetColor("_EmissionColor", Color.black)
        this.FaceBakedMat.SetColor("_EmissionColor", Color.black);
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        // Original:	TmpPlane = Instantiate[of Transform](PlaneHair, PlaneHair.position, PlaneHair.rotation)
        this.TmpPlane = GameObject.Instantiate(this.PlaneHair, this.PlaneHair.position, this.PlaneHair.rotation) as Transform;
        // Original:	TmpPlane.SetParent(PlaneHair.parent)
        this.TmpPlane.SetParent(this.PlaneHair.parent);
        // Original:	TmpPlane.gameObject.layer = 14
        this.TmpPlane.gameObject.layer = 14;
        // Original:	TmpPlane.localPosition = Vector3(0, 0, 0.0)
        this.TmpPlane.localPosition = new Vector3(0f, 0f, 0.0f);
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        // Original:	tmpCamObj as GameObject = Instantiate(theCam2D.gameObject, theCam2D.transform.position, theCam2D.transform.rotation)
        var tmpCamObj = GameObject.Instantiate(this.theCam2D.gameObject, this.theCam2D.transform.position, this.theCam2D.transform.rotation) as GameObject;
        // Original:	tmpCam2D = tmpCamObj.GetComponent[of Camera]()
        this.tmpCam2D = tmpCamObj.GetComponent<Camera>();
        // Original:	tmpCam2D.transform.SetParent(PlaneHair.parent)
        this.tmpCam2D.transform.SetParent(this.PlaneHair.parent);
        // Original:	tmpCam2D.transform.localPosition = Vector3(0, 0, 10)
        this.tmpCam2D.transform.localPosition = new Vector3(0f, 0f, 10);
        // Original:	tmpCam2D.orthographicSize = TmpPlane.localScale.z * 5
        this.tmpCam2D.orthographicSize = this.TmpPlane.localScale.z * 5;
        // Original:	for i in range(0, AccMeshs.Length):
        for (var i = 0; i < this.AccMeshs.Length; i++) {
            // Original:		print(AccMeshs[i])
            print(this.AccMeshs[i]);
            // Original:		matSwitcher as MatInRenderScript = AccMeshs[i].GetComponent[of MatInRenderScript]()
            var matSwitcher = this.AccMeshs[i].GetComponent<MatInRenderScript>();
            // Original:		if matSwitcher != null:
            if (matSwitcher != null) {
                // Original:			matSwitcher.SwitchToLight()
                matSwitcher.SwitchToLight();
            }
        }
        // Original:	print("+++Cam2DRenderAOQuick2503")
        print("+++Cam2DRenderAOQuick2503");
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // A temporary target at render-area size with a 16-bit depth buffer, linear read/write and
        // no MSAA.
        var aotar = RenderTexture.GetTemporary((int)renderAreaSize.x, (int)renderAreaSize.y, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
        // Original:	aotar.name = "Cam2DRenderAOQuick2503"
        aotar.name = "Cam2DRenderAOQuick2503";
        // Original:	RenderTexture.ReleaseTemporary(aotar)
        RenderTexture.ReleaseTemporary(aotar);
        // Original:	aotar.MarkRestoreExpected()
        aotar.MarkRestoreExpected();
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // The read rectangle starts at the origin and covers the full render area.
        var readArea = new Rect(0f, 0f, renderAreaSize.x, renderAreaSize.y);
        // Original:	accMeshHairs = GetAccessoriesHairMeshs()
        var accMeshHairs = this.GetAccessoriesHairMeshs();
        // Original:	yield common.HoldFrame()
        yield return this.StartCoroutine(common.HoldFrame());
        // Original:	if phyTog :
        if (phyTog) {
            // Original:		print("+++RenderPartAO_y")
            print("+++RenderPartAO_y");
            // Original:		yield RenderPartAO_y();
            yield return this.StartCoroutine(this.RenderPartAO_y());
            // Original:		for i in range(0, accMeshHairs.Length):
            for (var i = 0; i < accMeshHairs.Length; i++) {
                // Original:			matswitcher as MatInRenderScript = accMeshHairs[i].GetComponent[of MatInRenderScript]()
                var matswitcher = accMeshHairs[i].GetComponent<MatInRenderScript>();
                // Original:			if matswitcher != null:
                if (matswitcher != null) {
                    // Original:				print("+-+-acn" +matswitcher.gameObject.name)
                    print("+-+-acn" + matswitcher.gameObject.name);
                    // Original:				matswitcher.SwitchToLight()
                    matswitcher.SwitchToLight();
                }
            }

            // This stays 0 if the loop never reaches its assignment. After the loop it replaces
            // the entire 2D camera mask rather than being added to it.
            var lightCullingMask2D = 0;
            // Original:		for t in range(0, 6):
            for (var t = 0; t < 6; t++) {
                // Original:			print("++1054++light Start" + t)
                print("++1054++light Start" + t);
                // Original:		LightColors[t] = TheLights[t].color
                this.LightColors[t] = this.TheLights[t].color;
                // Only light t is enabled and forced to per-pixel. All other lights are disabled
                // and set to vertex mode, and shadows are off for every light. This isolates one
                // light's contribution in each pass. Six passes assume TheLights and LightColors
                // hold at least six entries.
                for (var j = 0; j < this.TheLights.Length; j++) {
                    // Original:			if t == j:
                    if (t == j) {
                        // Original:				TheLights[j].enabled = true
                        this.TheLights[j].enabled = true;
                        // Shadows are turned off here and also for every other light in this loop.
                        // Shadow casting for this pass is controlled through the renderers'
                        // shadowCastingMode below.
                        this.TheLights[j].shadows = LightShadows.None;
                        this.TheLights[j].renderMode = LightRenderMode.ForcePixel;
                    } else {
                        // Original:				TheLights[j].enabled = false
                        this.TheLights[j].enabled = false;
                        this.TheLights[j].shadows = LightShadows.None;
                        // Vertex mode on the disabled lights avoids leaving them as pixel lights
                        // once they are re-enabled later.
                        this.TheLights[j].renderMode = LightRenderMode.ForceVertex;
                    }
                }
                // Original:		print("++++Light+" + TheLights[t].renderMode)
                print("++++Light+" + this.TheLights[t].renderMode);
                // Original:		yield common.WaitFrame()
                yield return this.StartCoroutine(common.WaitFrame());
                // Hair, accessory and paint meshes are switched to shadows-only before the face is
                // baked, so they shape shadows without being drawn.
                print("++1075++hair hide" + t);
                // Original:			for i in range(0, HairObjs.Length):
                for (var i = 0; i < this.HairObjs.Length; i++) {
                    // Original:				HairObjs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.ShadowsOnly
                    this.HairObjs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }
                // Original:			for i in range(0, AccMeshs.Length):
                for (var i = 0; i < this.AccMeshs.Length; i++) {
                    // Original:				AccMeshs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.ShadowsOnly
                    this.AccMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }
                // Original:			for i in range(0, PaintMeshs.Length):
                for (var i = 0; i < this.PaintMeshs.Length; i++) {
                    // Original:				PaintMeshs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.ShadowsOnly
                    this.PaintMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }
                // Original:			originRotation = TheLights[t].transform.localRotation
                var originRotation = this.TheLights[t].transform.localRotation;
                // Original:			originMask = TheLights[t].cullingMask
                var originMask = this.TheLights[t].cullingMask;
                // Original:			FaceObj.material = FaceBakedMat
                this.FaceObj.material = this.FaceBakedMat;
                // Reassigned on every pass, so after the loop the 2D mask is this value whenever
                // at least one pass ran.
                lightCullingMask2D = 256;
                // Original:			TheLights[t].color = Color.gray * 0.5f
                this.TheLights[t].color = Color.gray * 0.5f;
                // Original:			TheLights[t].cullingMask = originMask
                this.TheLights[t].cullingMask = originMask;
                // The light colour is set to half grey for the capture, and the real colour saved
                // in LightColors[t] is written back after the pass. The culling mask is reset to
                // the value read before the pass.
                this.TheLights[t].renderMode = LightRenderMode.ForcePixel;
                // Original:			print("++497++hair show" + t)
                print("++497++hair show" + t);
                // Original:			if common.isIos:
                if (common.isIos) {
                    // Original:				yield common.WaitFrame()
                    yield return this.StartCoroutine(common.WaitFrame());
                }
                // Original:			theCam.cullingMask= cullingMask
                this.theCam.cullingMask = cullingMask;
                // Original:			for i in range(0, HairObjs.Length):
                for (var i = 0; i < this.HairObjs.Length; i++) {
                    // Original:				HairObjs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.On
                    this.HairObjs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
                }
                // Original:			for i in range(0, AccMeshs.Length):
                for (var i = 0; i < this.AccMeshs.Length; i++) {
                    // Original:				AccMeshs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.On
                    this.AccMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
                }
                // Original:			for i in range(0, PaintMeshs.Length):
                for (var i = 0; i < this.PaintMeshs.Length; i++) {
                    // Original:				PaintMeshs[i].GetComponent[of Renderer]().shadowCastingMode = ShadowCastingMode.Off
                    this.PaintMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
                }
                // Original:			FaceObj.material = FlatBlackMat
                this.FaceObj.material = this.FlatBlackMat;
                // Original:			if common.isIos:
                if (common.isIos) {
                    // Original:				yield common.WaitFrame()
                    yield return this.StartCoroutine(common.WaitFrame());
                }
                // Original:			if TheLights[t] != BightLight:
                if (this.TheLights[t] != this.BightLight) {
                    // Ordinary lights are rendered with their own culling mask. BightLight uses
                    // the full-render path with the camera's base mask.
                    print("+-+-+-+-not BightLight");
                    // Original:				yield RenderPartLight_y(t, maxLength, originMask)
                    yield return this.StartCoroutine(this.RenderPartLight_y(t, maxLength, originMask));
                }
                else {
                    print("+-+-+-+-BightLight");
                    // Original:				yield RenderPartLightFull_y(t, maxLength, cullingMask)
                    yield return this.StartCoroutine(this.RenderPartLightFull_y(t, maxLength, cullingMask));
                }
                // Original:			print("++++LightRender" + t)
                print("++++LightRender" + t);
                // Original:			theCam.cullingMask= cullingMask
                this.theCam.cullingMask = cullingMask;
                // Original:			yield common.WaitFrame()
                yield return this.StartCoroutine(common.WaitFrame());
                // Original:		TheLights[t].color = LightColors[t]
                this.TheLights[t].color = this.LightColors[t];
                // Original:		print("+++light finish" + t)
                print("+++light finish" + t);
            }
            // Original:	yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
            // Applied once after all six passes, so the 2D camera uses the mask from the last
            // pass.
            this.theCam2D.cullingMask = lightCullingMask2D;
            // Original:		print("+++F+HairImage")
            print("+++F+HairImage");
        }
        else {
            // Original:		for i in range(0, 6):
            for (int i = 0; i < 6; i++) {
                // Original:			HairLightImage[i] = Texture2D(BlackImage)
                this.HairLightImage[i] = GameObject.Instantiate(this.BlackImage);
                // Original:			LightColors[i] = TheLights[i].color
                this.LightColors[i] = this.TheLights[i].color;
            }
            // Original:		ShadowImage = Texture2D(BlackImage)
            this.ShadowImage = GameObject.Instantiate(this.BlackImage);
            // Original:		OccImage = Texture2D(WhiteImage)
            this.OccImage = GameObject.Instantiate(this.WhiteImage);
            // Original:		theCam.cullingMask= cullingMask
            this.theCam.cullingMask = cullingMask;
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }

        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // The scratch textures are freed on both branches. This happens before the long clear so
        // the memory can be reclaimed there.
        GameObject.Destroy(aoTopTex1);
        GameObject.Destroy(aoTopTex2);
        GameObject.Destroy(aoTopTex3);
        GameObject.Destroy(aoTopTex4);
        // Original:	yield common.WaitAndLongClear()
        yield return this.StartCoroutine(common.WaitAndLongClear());
        // Original:	for i in range(0, accMeshHairs.Length):
        for (var i = 0; i < accMeshHairs.Length; i++) {
            // Original:		matswitcher as MatInRenderScript = accMeshHairs[i].GetComponent[of MatInRenderScript]()
            var matswitcher = accMeshHairs[i].GetComponent<MatInRenderScript>();
            // Original:		if matswitcher != null:
            if (matswitcher != null) {
                // Original:			print("+-+-acn" + matswitcher.gameObject.name)
                print("+-+-acn" + matswitcher.gameObject.name);
                // Original:			matswitcher.SwitchToLight()
                matswitcher.SwitchToLight();
            }
        }
        // Original:	for i in range(0, TheLights.Length):
        for (var i = 0; i < this.TheLights.Length; i++) {
            // Original:		TheLights[i].enabled = false
            this.TheLights[i].enabled = false;
            // After the light stage every light is disabled and set to vertex mode with no
            // shadows. The saved defaultLightState is what re-enables them later.
            this.TheLights[i].shadows = LightShadows.None;
            this.TheLights[i].renderMode = LightRenderMode.ForceVertex;
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Accessory emission is restored and accessory meshes are switched to their reflect
        // material before the reflection capture.
        print("++624++Start cap reflect" + this.TheLights.Length);
        // Original:	for i in range(0, accMats.Length):
        for (var i = 0; i < accMats.Length; i++) {
            // Original:		accMats[i].SetColor("_EmissionColor", emissionColors[i])
            accMats[i].SetColor("_EmissionColor", emissionColors[i]);
        }
        // Original:	for i in range(0, AccMeshs.Length):
        for (var i = 0; i < this.AccMeshs.Length; i++) {
            // Original:		matSwitcher as MatInRenderScript = AccMeshs[i].GetComponent[of MatInRenderScript]()
            var matSwitcher = this.AccMeshs[i].GetComponent<MatInRenderScript>();
            // Original:		if matSwitcher != null:
            if (matSwitcher != null) {
                // Original:			matSwitcher.SwitchToReflect()
                matSwitcher.SwitchToReflect();
            }
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	RenderSettings.customReflection = reflectionSave
        RenderSettings.customReflection = reflectionSave;
        // Original:	common.CacuTime = Time.time
        common.CacuTime = Time.time;
        // Original:	theCam.cullingMask= cullingMask
        this.theCam.cullingMask = cullingMask;
        // Original:	theCam.enabled = true
        this.theCam.enabled = true;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	yield ScaleCapAndBack_y(theCam, maxLength, imageSize.x, imageSize.y)
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, maxLength, (int)imageSize.x, (int)imageSize.y));
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	ReflectImage = Texture2D(TMPImage)
        this.ReflectImage = GameObject.Instantiate(this.TMPImage);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	ReflectImage.name = "ReflectImage"
        this.ReflectImage.name = "ReflectImage";
        // Original:	RenderSettings.customReflection = BlackCubeMap
        RenderSettings.customReflection = this.BlackCubeMap;
        // Original:	theCam.clearFlags = cullingOld
        this.theCam.clearFlags = cullingOld;
        // Original:	imagePlane.enabled = true
        this.imagePlane.enabled = true;
        // Original:	FaceObj.material = FlatMat
        this.FaceObj.material = this.FlatMat;
        // Original:	Proj.enabled = true
        this.Proj.enabled = true;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for i in range(0, HairObjs.Length):
        for (var i = 0; i < this.HairObjs.Length; i++) {
            // Original:		HairObjs[i].GetComponent[of Renderer]().enabled = false
            this.HairObjs[i].GetComponent<Renderer>().enabled = false;
        }
        // From this point, cullingMask2D and cullingMask2D2 name the two 2D bits that the face,
        // mask and matte passes add or strip.
        cullingMask2D = 65536;
        var cullingMask2D2 = 32768;
        // The face capture uses only this single mask bit, with hair renderers disabled just
        // above.
        this.theCam.cullingMask = 1024;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // This allocation is replaced by the TMPImage copy below. FaceImage's pixels are read into
        // pixelsF, which feeds the colour bias and is written back after the bias is computed.
        this.FaceImage = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	yield ScaleCapAndBack_y(theCam, 1, imageSize.x, imageSize.y)
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, (int)imageSize.x, (int)imageSize.y));
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	FaceImage = Texture2D(TMPImage)
        this.FaceImage = GameObject.Instantiate(this.TMPImage);
        // Original:	FaceImage.name = "FaceImage"
        this.FaceImage.name = "FaceImage";
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	pixelsF = FaceImage.GetPixels()
        var pixelsF = this.FaceImage.GetPixels();
        // Both 2D bits are stripped from the base mask, and hair renderers are re-enabled with
        // shadows on, to prepare for the mask pass.
        this.theCam.cullingMask = cullingMask & ~cullingMask2D & ~cullingMask2D2;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for x in HairObjs:
        foreach (var x in this.HairObjs) {
            // Original:		x.GetComponent[of Renderer]().enabled = true
            x.GetComponent<Renderer>().enabled = true;
            // Shadow casting is set back on here because the light passes left it altered.
            x.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
        }
        // Original:	RenderSettings.ambientIntensity = 0
        RenderSettings.ambientIntensity = 0;
        // Original:	FaceObj.material = FlatMat
        this.FaceObj.material = this.FlatMat;
        // Original:	imagePlane.material = FlatMat
        this.imagePlane.material = this.FlatMat;
        // Original:	Proj.enabled = false
        this.Proj.enabled = false;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // The mask pass renders the base mask plus both 2D bits against a white background set
        // further down.
        this.theCam.cullingMask = cullingMask | cullingMask2D | cullingMask2D2;
        // Original:	for i in range(0, accMats.Length):
        for (var i = 0; i < accMats.Length; i++) {
            // Original:		accMats[i].SetColor("_EmissionColor", Color.black)
            accMats[i].SetColor("_EmissionColor", Color.black);
        }
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // This allocation is replaced by the TMPImage copy taken after the mask capture.
        this.MaskImage = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	MaskImage.name = "MaskImage"
        this.MaskImage.name = "MaskImage";
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	theCam.backgroundColor = Color(1,1,1,1)
        this.theCam.backgroundColor = new Color(1, 1, 1, 1);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	yield ScaleCapAndBack_y(theCam, maxLength, imageSize.x, imageSize.y)
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, maxLength, (int)imageSize.x, (int)imageSize.y));
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	MaskImage = Texture2D(TMPImage)
        this.MaskImage = GameObject.Instantiate(this.TMPImage);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	MaskImage.name = "MaskImage"
        this.MaskImage.name = "MaskImage";
        // Original:	print("+++++HairLineColorImage")
        print("+++++HairLineColorImage");
        // Original:	imagePlane.material = FlatRedMat
        this.imagePlane.material = this.FlatRedMat;
        // Original:	imagePlane.gameObject.SetActive(false)
        this.imagePlane.gameObject.SetActive(false);
        // Original:	theCam.backgroundColor = Color(1,0,0,0)
        this.theCam.backgroundColor = new Color(1, 0, 0, 0);
        // Both hairline images are allocated at render-area size, then replaced by TMPImage
        // copies. The matte's green channel later weights each pixel of the colour bias. Pixels
        // whose weight is 0.01 or less are ignored. The loop also yields a frame about every 1/50
        // of the pixels.
        this.HairLineColorImage = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	HairLineColorImage.name = "HairLineColorImage"
        this.HairLineColorImage.name = "HairLineColorImage";
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // The colour bias is computed per channel as Σ(hair·k)/Σ(face·k), where k =
        // matte.g·face.r·hair.r. With one pixel where matte.g=1, face=(0.5,0.4,0.3) and
        // hair=(0.6,0.5,0.4), k=0.3 and the bias is (1.2,1.25,1.333). When lighting is off, the
        // bias is 0.5 on every channel. The value is halved when it is written to _Color1.
        this.HairLineMatteImage = new Texture2D((int)renderAreaSize.x, (int)renderAreaSize.y, TextureFormat.RGB24, false, true);
        // Original:	HairLineMatteImage.name = "HairLineMatteImage"
        this.HairLineMatteImage.name = "HairLineMatteImage";
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	for x in HairObjs:
        foreach (var x in this.HairObjs) {
            // Original:		x.GetComponent[of Renderer]().enabled = false
            x.GetComponent<Renderer>().enabled = false;
        }
        // Original:	if HasHair:
        if (this.HasHair) {
            // The face matte colour depends on whether hair was found. It is white with hair and
            // yellow without, which changes the matte image that the colour bias and hair material
            // read.
            this.FaceMatteMat.SetColor("_MainColor", new Color(1, 1, 1, 1));
        }
        else {
            // Original:		FaceMatteMat.SetColor("_MainColor", Color(1,1,0,1))
            this.FaceMatteMat.SetColor("_MainColor", new Color(1, 1, 0, 1));
        }
        // Original:	FaceObj.material = FaceMatteMat
        this.FaceObj.material = this.FaceMatteMat;
        // Original:	theCam.cullingMask = theCam.cullingMask & ~cullingMask2D & ~cullingMask2D2
        this.theCam.cullingMask = this.theCam.cullingMask & ~cullingMask2D & ~cullingMask2D2;
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	print("+++++HairLineMatteImage")
        print("+++++HairLineMatteImage");
        // Original:	yield ScaleCapAndBack_y(theCam, 1, imageSize.x, imageSize.y)
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, (int)imageSize.x, (int)imageSize.y));
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	HairLineMatteImage = Texture2D(TMPImage)
        this.HairLineMatteImage = GameObject.Instantiate(this.TMPImage);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	HairLineMatteImage.name = "HairLineMatteImage"
        this.HairLineMatteImage.name = "HairLineMatteImage";
        // Original:	imagePlane.gameObject.SetActive(true)
        this.imagePlane.gameObject.SetActive(true);
        // Original:	FaceObj.material = FaceBakedMat
        this.FaceObj.material = this.FaceBakedMat;
        // Original:	imagePlane.material = PhotoMat
        this.imagePlane.material = this.PhotoMat;
        // Original:	theCam.backgroundColor = Color(1,1,1,1)
        this.theCam.backgroundColor = new Color(1, 1, 1, 1);
        // Original:	RenderSettings.ambientIntensity = 0.3
        RenderSettings.ambientIntensity = 0.3f;
        // Original:	for i in range(0, TheLights.Length):
        for (var i = 0; i < this.TheLights.Length; i++) {
            // Original:		TheLights[i].enabled = defaultLightState[i]
            this.TheLights[i].enabled = defaultLightState[i];
        }
        // Original:	common.CacuTime = Time.time
        common.CacuTime = Time.time;
        // Original:	print("+++++HairLineColorImage")
        print("+++++HairLineColorImage");
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	yield ScaleCapAndBack_y(theCam, 1, imageSize.x, imageSize.y)
        yield return this.StartCoroutine(this.ScaleCapAndBack_y(this.theCam, 1, (int)imageSize.x, (int)imageSize.y));
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	HairLineColorImage = Texture2D(TMPImage)
        this.HairLineColorImage = GameObject.Instantiate(this.TMPImage);
        // Original:	HairLineColorImage.name = "HairLineColorImage"
        this.HairLineColorImage.name = "HairLineColorImage";
        // Original:	theCam.targetTexture = null
        this.theCam.targetTexture = null;
        // Original:	RenderTexture.active = null
        RenderTexture.active = null;
        // Original:	theCam.enabled = false
        this.theCam.enabled = false;
        // Original:	print("-r")
        print("-r");
        // Original:	FaceObj.material = faceMat
        this.FaceObj.material = faceMat;
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	print("+++++bias color")
        print("+++++bias color");
        // Original:	hairColorPixels as (Color) = HairLineColorImage.GetPixels()
        var hairColorPixels = this.HairLineColorImage.GetPixels();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	hairMaskPixels as (Color) = HairLineMatteImage.GetPixels()
        var hairMaskPixels = this.HairLineMatteImage.GetPixels();
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	colorSka as Vector3 = Vector3(0, 0, 0)
        var colorSka = new Vector3(0, 0, 0);
        // Original:	colorSkb as Vector3 = Vector3(0, 0, 0)
        var colorSkb = new Vector3(0, 0, 0);
        // Original:	colorSw as single = 0.0
        var colorSw = 0.0f;
        // Original:	pixelid as int = 0
        var pixelid = 0;
        // Original:	colorBias = Vector3(0.5, 0.5, 0.5)
        var colorBias = new Vector3(0.5f, 0.5f, 0.5f);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	if phyTog:
        if (phyTog) {
            // Original:		for i in range(0, hairColorPixels.Length):
            for (var i = 0; i < hairColorPixels.Length; i++) {
                // Original:			w as single = hairMaskPixels[i].g
                var w = hairMaskPixels[i].g;
                // Original:			orginColor as Vector3 = Vector3(pixelsF[i].r, pixelsF[i].g, pixelsF[i].b)
                var orginColor = new Vector3(pixelsF[i].r, pixelsF[i].g, pixelsF[i].b);
                // Original:			hairColor as Vector3 = Vector3(hairColorPixels[i].r, hairColorPixels[i].g, hairColorPixels[i].b)
                var hairColor = new Vector3(hairColorPixels[i].r, hairColorPixels[i].g, hairColorPixels[i].b);
                // Original:			if(w>0.01):
                if (!(w <= 0.01f)) {
                    // Original:				colorSka += orginColor*w*orginColor.x*hairColor.x
                    colorSka += orginColor * w * orginColor.x * hairColor.x;
                    // Original:				colorSkb += hairColor*w*orginColor.x*hairColor.x
                    colorSkb += hairColor * w * orginColor.x * hairColor.x;
                    // Original:				colorSw += w*orginColor.x*hairColor.x
                    colorSw += w * orginColor.x * hairColor.x;
                }
                // Original:				pixelid += 1
                pixelid++;
                // Original:				if(pixelid>hairColorPixels.Length/50):
                if (pixelid > hairColorPixels.Length / 50) {
                    // Original:					pixelid = 0
                    pixelid = 0;
                    // Original:					yield common.WaitFrame()
                    yield return this.StartCoroutine(common.WaitFrame());
                }
            }
            // Original:			colorBias = Vector3(colorSkb.x/colorSka.x, colorSkb.y/colorSka.y, colorSkb.z/colorSka.z)
            colorBias = new Vector3(colorSkb.x / colorSka.x, colorSkb.y / colorSka.y, colorSkb.z / colorSka.z);
        }
        else {

            // Original:			colorSka = Vector3(0.5, 0.5, 0.5)
            colorSka = new Vector3(0.5f, 0.5f, 0.5f);
            // Original:			colorSkb = Vector3(0.5, 0.5, 0.5)
            colorSkb = new Vector3(0.5f, 0.5f, 0.5f);
            // Original:			colorBias = Vector3(0.5, 0.5, 0.5)
            colorBias = new Vector3(0.5f, 0.5f, 0.5f);
            // Original:			colorSw = 0.5
            colorSw = 0.5f;
        }

        // Original:		print("++++ColorPhoto/Cw" + (colorSka/colorSw))
        print("++++ColorPhoto/Cw" + (colorSka / colorSw));
        // Original:		print("++++ColorBaked/Cw" + (colorSkb/colorSw))
        print("++++ColorBaked/Cw" + (colorSkb / colorSw));
        // Original:		print("++++ColorBias/Cw" + (colorBias))
        print("++++ColorBias/Cw" + colorBias);
        // Original:		if common.isIos:
        if (common.isIos) {
            // Original:			yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:		for i in range(0, HairObjs.Length):
        for (var i = 0; i < this.HairObjs.Length; i++) {
            // Original:			HairObjs[i].GetComponent[of Renderer]().enabled = true
            this.HairObjs[i].GetComponent<Renderer>().enabled = true;
        }
        // Original:		Proj.enabled = true
        this.Proj.enabled = true;
        // Original:		yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	theCam.backgroundColor = Color(0,0,0,0)
        this.theCam.backgroundColor = new Color(0, 0, 0, 0);
        // Original:	imagePlane.material = PhotoMat
        this.imagePlane.material = this.PhotoMat;
        // Original:	FaceObj.material = FaceMat
        this.FaceObj.material = this.FaceMat;
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	FaceImage.SetPixels(pixelsF);
        this.FaceImage.SetPixels(pixelsF);
        // Original:	FaceImage.Apply(false)
        this.FaceImage.Apply(false);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	GetComponent[of WaitingLogoScript]().StartWaiting()
        this.GetComponent<WaitingLogoScript>().StartWaiting();
        // Original:	for i in range(0, accMats.Length):
        for (var i = 0; i < accMats.Length; i++) {
            // Original:		accMats[i].SetColor("_EmissionColor", emissionColors[i])
            accMats[i].SetColor("_EmissionColor", emissionColors[i]);
        }
        // Original:	print("+++++SetHairMat(2)")
        print("+++++SetHairMat(2)");
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	hairRender as Renderer = ImgPlanes[6].GetComponent[of Renderer]()
        var hairRender = this.ImgPlanes[6].GetComponent<Renderer>();
        // Original:	plannedz = -0.11
        var plannedz = -0.11f;
        // Original:	plannedPos as Vector3 = ImgPlanes[6].localPosition
        var plannedPos = this.ImgPlanes[6].localPosition;
        // Original:	plannedPos.z = plannedz
        plannedPos.z = plannedz;
        // Original:	ImgPlanes[6].localPosition = plannedPos
        this.ImgPlanes[6].localPosition = plannedPos;
        // Original:	ShaderName as string = hairRender.material.shader.name
        var ShaderName = hairRender.material.shader.name;
        // Original:	shader as Shader = Shader.Find(ShaderName)
        var shader = Shader.Find(ShaderName);
        // Original:	hairRender.material.shader = shader
        hairRender.material.shader = shader;
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	hairRender.material.SetTexture("_MainTex", FaceImage)
        hairRender.material.SetTexture("_MainTex", this.FaceImage);
        // Original:	hairRender.material.SetTexture("_MainMask", HairLineMatteImage)
        hairRender.material.SetTexture("_MainMask", this.HairLineMatteImage);
        // Original:	hairRender.material.SetTexture("_Decal1Color", HairLineColorImage)
        hairRender.material.SetTexture("_Decal1Color", this.HairLineColorImage);
        // Original:	hairRender.material.SetColor("_Color1", Color(colorBias.x, colorBias.y, colorBias.z)*0.5)
        hairRender.material.SetColor("_Color1", new Color(colorBias.x, colorBias.y, colorBias.z) * 0.5f);
        // Original:	print("ColorBias" + colorBias)
        print("ColorBias" + colorBias);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	itransScale as single = TestObj.transform.localScale.y*imageSize.x/imageSize.y
        var itransScale = this.TestObj.transform.localScale.y * imageSize.x / imageSize.y;
        // Original:	TestObj.transform.localScale.x = itransScale
        var testScale = this.TestObj.transform.localScale;
        // Only the x scale changes, set to y·width/height so the object matches the image aspect.
        // For example, y=1 with a 1080x1440 image gives x=0.75.
        testScale.x = itransScale;
        this.TestObj.transform.localScale = testScale;
        // Original:	PShadow as Material = PlaneShadow.GetComponent[of Renderer]().material
        var PShadow = this.PlaneShadow.GetComponent<Renderer>().material;
        // Original:	PHair as Material = PlaneHair.GetComponent[of Renderer]().material
        var PHair = this.PlaneHair.GetComponent<Renderer>().material;
        // Original:	PShadow.SetTexture("_ShadowMask", ShadowImage)
        PShadow.SetTexture("_ShadowMask", this.ShadowImage);
        // Original:	PShadow.SetTexture("_MainTex", MaskImage)
        PShadow.SetTexture("_MainTex", this.MaskImage);
        // Original:	PShadow.SetTexture("_AOMap", OccImage)
        PShadow.SetTexture("_AOMap", this.OccImage);
        // Original:	PHair.SetTexture("_ReflectMap", ReflectImage)
        PHair.SetTexture("_ReflectMap", this.ReflectImage);
        // Original:	PHair.SetColor("_Hair1Color",LightColors[0])
        PHair.SetColor("_Hair1Color", this.LightColors[0]);
        // Original:	PHair.SetTexture("_Hair1Map", HairLightImage[0])
        PHair.SetTexture("_Hair1Map", this.HairLightImage[0]);
        // Original:	PHair.SetColor("_Hair2Color",LightColors[1])
        PHair.SetColor("_Hair2Color", this.LightColors[1]);
        // Original:	PHair.SetTexture("_Hair2Map", HairLightImage[1])
        PHair.SetTexture("_Hair2Map", this.HairLightImage[1]);
        // Original:	PHair.SetColor("_Hair3Color",LightColors[2])
        PHair.SetColor("_Hair3Color", this.LightColors[2]);
        // Original:	PHair.SetTexture("_Hair3Map", HairLightImage[2])
        PHair.SetTexture("_Hair3Map", this.HairLightImage[2]);
        // Original:	PHair.SetColor("_Hair4Color",LightColors[3])
        PHair.SetColor("_Hair4Color", this.LightColors[3]);
        // Original:	PHair.SetTexture("_Hair4Map", HairLightImage[3])
        PHair.SetTexture("_Hair4Map", this.HairLightImage[3]);
        // Original:	PHair.SetColor("_Hair5Color",LightColors[4])
        PHair.SetColor("_Hair5Color", this.LightColors[4]);
        // Original:	PHair.SetTexture("_Hair5Map", HairLightImage[4])
        PHair.SetTexture("_Hair5Map", this.HairLightImage[4]);
        // Original:	PHair.SetColor("_Hair6Color",LightColors[5])
        PHair.SetColor("_Hair6Color", this.LightColors[5]);
        // Original:	PHair.SetTexture("_Hair6Map", HairLightImage[5])
        PHair.SetTexture("_Hair6Map", this.HairLightImage[5]);
        // Original:	PHair.SetTexture("_AOMap", OccImage)
        PHair.SetTexture("_AOMap", this.OccImage);
        // Original:	PlaneShadow.GetComponent[of Renderer]().enabled = true
        this.PlaneShadow.GetComponent<Renderer>().enabled = true;
        // Original:	PlaneHair.GetComponent[of Renderer]().enabled = true
        this.PlaneHair.GetComponent<Renderer>().enabled = true;

        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	RenderSettings.customReflection = reflectionSave
        RenderSettings.customReflection = reflectionSave;
        // Original:	RenderSettings.ambientIntensity = 0.3f
        RenderSettings.ambientIntensity = 0.3f;
        // Original:	RenderSettings.ambientLight = ambientSave
        RenderSettings.ambientLight = ambientSave;
        // Original:	FaceObj.material= FaceBakedMat
        this.FaceObj.material = this.FaceBakedMat;
        // Original:	for i in range(0, TheLights.Length):
        for (var i = 0; i < this.TheLights.Length; i++) {
            // Original:		TheLights[i].enabled = true
            this.TheLights[i].enabled = true;
        }
        // Original:	FaceMat.SetColor("_EmissionColor", faceEmiOrigin)
        this.FaceMat.SetColor("_EmissionColor", faceEmiOrigin);
        // Original:	FaceBakedMat.SetColor("_EmissionColor", faceBakedEmiOrigin)
        this.FaceBakedMat.SetColor("_EmissionColor", faceBakedEmiOrigin);
        // Original:	FaceObj.sharedMaterial.SetColor("_EmissionColor", faceBakedEmiOrigin)
        this.FaceObj.sharedMaterial.SetColor("_EmissionColor", faceBakedEmiOrigin);
        // Original:	yield common.WaitAndLongClear()
        yield return this.StartCoroutine(common.WaitAndLongClear());
        // Original:	GetComponent[of CameraControllScript]().SwitchCamera(0)
        this.GetComponent<CameraControllScript>().SwitchCamera(0f);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	RenderTimeEnd = Time.time
        this.RenderTimeEnd = Time.time;
        // Original:	renderTimeText.text = "Time:" + (RenderTimeEnd - RenderTimeStart)
        this.renderTimeText.text = "Time:" + (this.RenderTimeEnd - this.RenderTimeStart);
        // Original:	UIpanel.gameObject.SetActive(true)
        this.UIpanel.gameObject.SetActive(true);
        // Original:	theCam.cullingMask = cullingMask
        this.theCam.cullingMask = cullingMask;
        // Original:	Destroy(TMPImage)
        GameObject.Destroy(this.TMPImage);
        // Original:	Destroy(TmpPlane.gameObject)
        GameObject.Destroy(this.TmpPlane.gameObject);
        // Original:	Destroy(tmpCam2D.gameObject)
        GameObject.Destroy(this.tmpCam2D.gameObject);
        // Original:	Destroy(HMaskImage)
        GameObject.Destroy(this.HMaskImage);
        // Original:	if common.isIos:
        if (common.isIos) {
            // Original:		yield common.WaitFrame()
            yield return this.StartCoroutine(common.WaitFrame());
        }
        // Original:	FaceObj.sharedMaterial = FaceViewMat
        this.FaceObj.sharedMaterial = this.FaceViewMat;
        // Original:	theCam.targetTexture = null
        this.theCam.targetTexture = null;
        // Original:	RenderTexture.active = null
        RenderTexture.active = null;
        // Original:	theCam.enabled = false
        this.theCam.enabled = false;
        // Original:	theCam2D.targetTexture = null
        this.theCam2D.targetTexture = null;
        // Original:	theCam2D.enabled = false
        this.theCam2D.enabled = false;
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	GetComponent[of UISwitchScript]().SwitchUI(5)
        this.GetComponent<UISwitchScript>().SwitchUI(new int[] { 5 });
        // Original:	common.Rendering = false
        common.Rendering = false;
        // Original:	common.CacuTime = Time.time
        common.CacuTime = Time.time;
        // Original:	if BightLight == null:
        if (this.BightLight == null) {
            // Original:		BightLight = TheLights[5]
            this.BightLight = this.TheLights[5];
        }
        // BightLight falls back to the sixth light if unset. Its mode is set to vertex with no
        // shadows after the render, matching the other lights.
        this.BightLight.GetComponent<Light>().renderMode = LightRenderMode.ForceVertex;
        this.BightLight.GetComponent<Light>().shadows = LightShadows.None;
        // Original:	for i in range(0, TurnOffInRender.Length):
        for (var i = 0; i < this.TurnOffInRender.Length; i++) {
            // Original:		TurnOffInRender[i].isOn = TurnOffInRenderState[i]
            this.TurnOffInRender[i].isOn = this.TurnOffInRenderState[i];
        }
        // Original:	if common.isIos:
        if (common.isIos) {
            // On iOS the suit is saved and all slots are emptied. On other platforms the cloned
            // hair bakes are cleared and the hair is only hidden from view.
            Debug.Log("RenderDelAccs");
            // Original:		yield GetComponent[of SaveLoadSuitJSScript]().SaveSuitProce(false, false)
            yield return this.StartCoroutine(this.GetComponent<SaveLoadSuitJSScript>().SaveSuitProce(false, false));
            // Original:		yield GetComponent[of SuitSlotScript]().EmptyAll_y()
            yield return this.StartCoroutine(this.GetComponent<SuitSlotScript>().EmptyAll_y());
        }
        else {
            Debug.Log("RenderHideAccs");
            for (var i = 0; i < this.GetComponent<SuitSlotScript>().AccessoriesUnique.Length; i++) {
                var o = this.GetComponent<SuitSlotScript>().AccessoriesUnique[i];
                if (o != null) {
                    var fitScript = o.GetComponent<FitHair2HeadScript>();
                    // Only accessories with a cloning fit script have their bake cleared. Other
                    // slots are left as they are.
                    if (fitScript != null && fitScript.NeedClone) {
                        fitScript.ClearBakeMesh();
                        fitScript.HideHairViewOnly();
                    }
                }
            }
        }
        // The pause comes before the asset unload and GC.Collect, so the destroyed textures and
        // objects are released first.
        yield return this.StartCoroutine(common.WaitIosSeconds());
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	yield Resources.UnloadUnusedAssets()
        yield return Resources.UnloadUnusedAssets();
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
        // Original:	System.GC.Collect()
        GC.Collect();
        // Original:	print("+++++++++F render")
        print("+++++++++F render");
        // Original:	yield WaitForEndOfFrame()
        yield return new WaitForEndOfFrame();
        // Stamps are reinitialised last, after memory is freed and the UI has switched.
        yield return this.StartCoroutine(common.WaitIosSeconds());
        // Original:	yield StampControl.GetComponent[of StampControllScript]().InitStamp()
        yield return this.StartCoroutine(this.StampControl.GetComponent<StampControllScript>().InitStamp());
        // Original:	yield common.WaitFrame()
        yield return this.StartCoroutine(common.WaitFrame());
    }
}
