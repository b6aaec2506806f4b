using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class RenderImageScript : MonoBehaviour {
	public Texture2D HairImage;
	public Texture2D[] HairLightImage;
	public Color[] LightColors;

	public Texture2D 	MaskImage;
	public Texture2D 	HMaskImage;
	public Texture2D 	ShadowImage;
	public Texture2D 	OccImage;

	public Texture2D 	FaceImage;
	public Texture2D 	ReflectImage;
	public Texture2D 	HairLineColorImage;
	public Texture2D 	HairLineMatteImage;
	public Texture2D 	finalImage;
	public Texture2D 	TMPImage;


	public Renderer 	imagePlane;
	public Renderer 	TestObj ;
	public Transform PlaneShadow ;
	public Transform 	PlaneHair;
	public Transform 	PlaneHairTest;
	public Transform 	CacuFace ;

	public bool 	UpDown;
	public Light[] TheLights ;
	public Material 	FaceMat;
	public Material 	FaceViewMat;
	public Material 	FaceBakedMat;
	public Material 	FaceShadowMat;
	public Material 	FaceMatteMat;
	public Material 	PhotoMat;
	public Material 	FlatMat;
	public Material 	FlatBlackMat;
	public Material 	FlatRedMat;
	public Material 	hairPMat;
	public Material 	ShadowPMat;
	public Material 	HairLightMat;
	public Material 	ShadowGenMat;
	public Material 	AoGenMat;
	public float ScaleFc = 0.8f ;

	public Material 	FaceHaLineMat;
	public Material 	UpMaskMat;
	public Transform 	HairParent;
	public Transform 	HeadParent;
	public Renderer 	FaceObj;
	public RectTransform 	UIpanel;
	public Projector 	Proj;
	public Transform 	lines;

	public RectTransform 	renderTimePanel;
	public UnityEngine.UI.Text 	renderTimeText;
	public float 	RenderTimeStart;
	public float 	RenderTimeEnd;


	public Transform 	Stt;
	public Transform 	AccParent;
	public Camera 	theCam;
	public Camera 	theCam2D;
	public Transform 	HairImageBase;
	public Transform 	StampControl;
	public Rect 	RenderArea;
	public Vector2 RenderScale;

	public Transform[] ImgPlanes;
	public Transform 	FaceCropBase;
	public Transform 	HeadSphere;
	public Cubemap BlackCubeMap;

	public Texture2D[] bolderImage;
	public Material[] bolderMat;
	public string[] bolderChannel;
	public Transform[] bolderObj;
	public string[] bolderObjChannel;
	public Transform TmpPlane;
	public Camera tmpCam2D ;

	public  bool HasHair ;

	public RectTransform HairLineButton;
	public RectTransform HasLightPanel;
	public RectTransform NoLightPanel;
	public Light BightLight ;
	public Texture2D BlackImage;
	public Texture2D WhiteImage;
	public Transform[] HairObjs ;
	public Transform[] AccMeshs ;
	public Transform[] PaintMeshs ;
	public Material FaceNormalMat ;
	public Material SolveLightMat ;
	public Material AOFullMat ;
	public Material AONoneMat ;

	public Color[] DirLightColors;

	public Texture2D DirLightNormalPic;
	public Texture2D[] DirLightPic;

	public UnityEngine.UI.RawImage TestImage;
	public Camera TestCam;

	public UnityEngine.UI.Toggle[] TurnOffInRender;
	public bool[] TurnOffInRenderState;
	public float AOScaleFactor = 1.0f ;
	public Transform 	WaterMarkPos ;
	public Transform 	WaterMarkObj;

	public virtual void Start () {
	}

	/// <summary>
	/// A null array yields a one-element array. Otherwise every call copies the whole array, so
	/// appending n items costs O(n^2).
	/// </summary>
	public virtual Material[] AppendMatArray (Material[] MatAr  , Material elem  ) {
		if( MatAr == null ){ return new Material[] { elem }; }
		else {
			var a = new UnityScript.Lang.Array(MatAr);
			a.Add(elem);
			Material[] add = (a.ToBuiltin(typeof(Material)) as Material[]) ;


			return add ;
		}

	}



	/// <summary>
	/// This is a CPU resample; scaleFactor must be above zero. The new size is ceil(size *
	/// scaleFactor). For example, 1000 wide at 0.2 gives 200. Source indices are clamped to the
	/// last row and column, so edge pixels repeat.
	/// </summary>
	public virtual Texture2D ScaleTextureBilinear (Texture2D originalTexture  , float scaleFactor  ) {
		print("+++++ScaleTextureBilinear");
		var newTexture = new Texture2D(Mathf.CeilToInt( originalTexture.width * scaleFactor) , Mathf.CeilToInt(originalTexture.height * scaleFactor));
		print(("+++++SmallTexture:width:" + newTexture.width) + ",height:" + newTexture.height);
		var texelPitchX = 1.0f / scaleFactor;
		var texelPitchY = 1.0f / scaleFactor;
		var maxOriginalX = originalTexture.width - 1;
		var maxOriginalY = originalTexture.height - 1;
		var originalX = 0f;
		var originalY = 0f;
		for(var newY = 0; newY < newTexture.height; newY++ ) {
			for(var newX = 0; newX < newTexture.width; newX++ ) {
				originalX = newX * 1.0f * texelPitchX;
				originalY = newY * 1.0f * texelPitchY;
				int originalX0 = Mathf.Min(maxOriginalX , Mathf.FloorToInt(originalX));
				int originalY0 = Mathf.Min(maxOriginalY , Mathf.FloorToInt(originalY));
				int originalX1 = Mathf.Min(maxOriginalX , originalX0 + 1);
				int originalY1 = Mathf.Min(maxOriginalY , originalY0 + 1);

				var dx = originalX - originalX0;
				var dy = originalY - originalY0;

				var w00 = (1.0f - dx) * (1.0f - dy);
				var w10 = dx * (1.0f - dy);
				var w01 = (1.0f - dx) * dy;
				var w11 = dx * dy;

				var color00 = originalTexture.GetPixel(originalX0 , originalY0);
				var color10 = originalTexture.GetPixel(originalX1 , originalY0);
				var color01 = originalTexture.GetPixel(originalX0 , originalY1);
				var color11 = originalTexture.GetPixel(originalX1 , originalY1);

				var interpolatedColor = new Color(
						Mathf.Clamp01(color00.r * w00 + color10.r * w10 + color01.r * w01 + color11.r * w11),
						Mathf.Clamp01(color00.g * w00 + color10.g * w10 + color01.g * w01 + color11.g * w11),
						Mathf.Clamp01(color00.b * w00 + color10.b * w10 + color01.b * w01 + color11.b * w11),
						Mathf.Clamp01(color00.a * w00 + color10.a * w10 + color01.a * w01 + color11.a * w11));
				newTexture.SetPixel(newX , newY , interpolatedColor);
			}
		}
		print("++++F+ScaleTextureBilinear");
		return newTexture;
	}


	/// <summary>
	/// This draws originalTexture on TmpPlane with tmpCam2D and reads it back at TargetWidth x
	/// TargetHeight. The GPU's bilinear filtering does the resampling. The result is stored in
	/// TMPImage, not returned.
	/// </summary>
	public virtual 	IEnumerator ScaleCapTextureBilinear (Texture2D originalTexture  , int TargetWidth  , int TargetHeight  ) {
		print("+++++ScaleTextureBilinear");
		originalTexture.filterMode = FilterMode.Bilinear;
		var newTexture = new Texture2D( TargetWidth , TargetHeight , TextureFormat.RGB24 , false , true );

		yield return StartCoroutine(common.HoldFrame());

		this.TmpPlane.GetComponent<Renderer>().enabled = true;
		this.TmpPlane.GetComponent<Renderer>().material = Instantiate(this.PhotoMat);
		this.TmpPlane.GetComponent<Renderer>().material.SetTexture("_MainTex", originalTexture);

		// Layer 14 is the only layer in tmpCam2D's culling mask, so only this plane is captured.
		// Its two parents are activated as well, because an inactive ancestor hides the plane.
		this.TmpPlane.gameObject.layer = 14;
		this.TmpPlane.gameObject.SetActive( true );
		this.TmpPlane.parent.gameObject.SetActive( true );
		this.TmpPlane.parent.parent.gameObject.SetActive( true );

		print(((("++++++RenderWidth:" + TargetWidth) + "+RenderHight:") + TargetHeight));
		this.tmpCam2D.enabled = true;
		this.tmpCam2D.cullingMask = (1 << 14) ;

		yield return StartCoroutine(common.HoldFrame());

		// The temporary target uses linear read/write, matching the linear Texture2D it is read
		// into.
		var Cam2DRenderTexture = RenderTexture.GetTemporary(TargetWidth, TargetHeight, 16 , RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
		Cam2DRenderTexture.name = "Cam2DScaleB227";
		this.tmpCam2D.targetTexture = Cam2DRenderTexture ;
		yield return StartCoroutine(common.HoldFrame());

		RenderTexture.active = Cam2DRenderTexture;
		newTexture.ReadPixels(new Rect(0, 0, TargetWidth , TargetHeight ), 0, 0);
		newTexture. Apply();
		yield return StartCoroutine(common.HoldFrame());

		this.tmpCam2D.targetTexture = null ;
		RenderTexture.active = null;
		print("++++F+ScaleCapTextureBilinear");
		RenderTexture.ReleaseTemporary( Cam2DRenderTexture );
		DestroyImmediate( Cam2DRenderTexture );
		TMPImage = newTexture;
	}


	/// <summary>
	/// This builds an OpenGL-style off-centre perspective matrix. Equal left and right, equal top
	/// and bottom, or equal near and far all divide by zero.
	/// </summary>
	public virtual 	Matrix4x4 PerspectiveOffCenter ( float left , float right , float bottom , float top , float near , float far  ) {
		var x = 2.0f * near / (right - left);
		var y = 2.0f * near / (top - bottom);
		var a = (right + left) / (right - left);
		var b = (top + bottom) / (top - bottom);
		var c = -(far + near) / (far - near);
		var d = -(2.0f * far * near) / (far - near);
		var e = -1.0f;
		Matrix4x4 m = new Matrix4x4();
		m [0, 0] = x;
		m [0, 1] = 0;
		m [0, 2] = a;
		m [0, 3] = 0;
		m [1, 0] = 0;
		m [1, 1] = y;
		m [1, 2] = b;
		m [1, 3] = 0;
		m [2, 0] = 0;
		m [2, 1] = 0;
		m [2, 2] = c;
		m [2, 3] = d;
		m [3, 0] = 0;
		m [3, 1] = 0;
		m [3, 2] = e;
		m [3, 3] = 0;
		return m;
	}

	public virtual 	void CamRenderTM ( Camera cam  , int ImageWidth  , int ImageHeight  ) {
		print("+++++CamRenderTM");
		// This is the full height of the frustum at the near plane, 2 * near * tan(fov / 2). With
		// near 0.3 and a fov of 60 degrees it is about 0.346.
		var vExtentY = cam.nearClipPlane * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2 ;
		// The width comes from the photo's aspect ratio, not from the camera's own aspect, so the
		// crop lines up with photo pixels.
		var vExtentX = vExtentY * ImageWidth / ImageHeight ;

		// RenderArea is in photo pixels. Scaling it by ScaleFc and dividing by the image size
		// gives a fraction, and subtracting 0.5 centres it, so the photo spans -0.5 to 0.5. For
		// example, width 1000, xMin 250 and ScaleFc 0.8 give 200/1000 - 0.5 = -0.3.
		var left = 1.0f * RenderArea.xMin * ScaleFc / ImageWidth - 0.5f   ;    
		var right = 1.0f * RenderArea.xMax * ScaleFc / ImageWidth - 0.5f  ;  

		// The vertical fractions are negated, so a larger yMin gives a smaller value. This flips
		// the sign relative to the horizontal axis.
		var bottom = 0- (1.0f * RenderArea.yMin * ScaleFc / ImageHeight- 0.5f);    
		var top = 0- (1.0f * RenderArea.yMax * ScaleFc / ImageHeight- 0.5f); 

		// Multiplying the centred fractions by the near-plane extents turns the crop rectangle
		// into frustum bounds on the near plane.
		var ResetUp1 = vExtentX * left ; 
		var ResetUp2 = vExtentX * right ; 
		var ResetUp3 = vExtentY * top ; 
		var ResetUp4 = vExtentY * bottom ;  

		var m = PerspectiveOffCenter(    ResetUp1, 
				ResetUp2, 
				ResetUp3, 
				ResetUp4, 
				cam.nearClipPlane,
				cam.farClipPlane);
		// This overrides the camera's automatic projection. It stays in force until
		// ResetProjectionMatrix is called at the end of ScaleCapAndBack_y.
		cam.projectionMatrix = m;


		print("++++F+CamRenderTM");

	}

	/// <summary>
	/// This renders RenderCam cropped to RenderArea at ScaleFactor times the final size, then
	/// brings the result back to the final size. The result is left in TMPImage. For example, a
	/// 500x400 area with ScaleFc 0.8 and a factor of 2 is captured at 800x640 and rescaled to
	/// 400x320.
	/// </summary>
	public virtual 	IEnumerator ScaleCapAndBack_y ( Camera RenderCam  , float ScaleFactor  ,  int ImageWidth   , int ImageHeight  ) {
		// The previous TMPImage is destroyed first because this call always assigns a new one.
		Destroy(TMPImage) ;
		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());
		print("+++++ScaleCapAndBack_y");
		var RenderWidth= RenderArea.width * ScaleFc;
		var RenderHight= RenderArea.height * ScaleFc;
		// The size is floored so the Texture2D and RenderTexture sizes are whole pixels. The same
		// values are later cast to int.
		var RenderWidthScaled= Mathf.Floor(RenderWidth * ScaleFactor);
		var RenderHightScaled= Mathf.Floor(RenderHight * ScaleFactor);

		print(((((("+++++ScaleFactor:" + ScaleFactor) + "+RenderWidthScaled:") + RenderWidthScaled) + "+RenderHightScaled:") + RenderHightScaled));
		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());

		var TmpTex = new Texture2D( (int)RenderWidthScaled , (int)RenderHightScaled , TextureFormat.RGB24 , false , true );
		yield return StartCoroutine(common.WaitFrame());
		print("++++CamTM");
		// The off-centre projection must be set before the camera renders into the texture.
		// Otherwise the capture shows the full view instead of the crop.
		CamRenderTM(RenderCam,ImageWidth,ImageHeight);
		RenderCam.targetTexture = null ;
		yield return StartCoroutine(common.WaitAndClear());


		var CamRenderTexture = new RenderTexture((int)RenderWidthScaled , (int)RenderHightScaled , 16 , RenderTextureFormat.ARGB32 , RenderTextureReadWrite.Default);
		RenderTexture.active = CamRenderTexture;
		RenderCam.targetTexture = CamRenderTexture ;
		yield return StartCoroutine(common.WaitFrame());
		RenderCam.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		CamRenderTexture.name = "Cam3DScaleB315";

		print("++++CapBig");

		RenderCam.targetTexture = CamRenderTexture ;

		RenderCam.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = CamRenderTexture;
		// The capture is read while CamRenderTexture is the active render texture. ReadPixels
		// copies from whatever is active.
		TmpTex. ReadPixels(new Rect(0, 0, 
					RenderWidthScaled, 
					RenderHightScaled ), 0, 0);

		TmpTex.Apply();
		RenderTexture.active = null;

		RenderTexture.active = CamRenderTexture;
		RenderCam.enabled = false;
		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());
		RenderCam.targetTexture = null;
		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());
		Destroy( CamRenderTexture );
		print("+++F+CapBig");
		yield return StartCoroutine(common.WaitFrame());
		print("++++ScaleCap");

		// This is an exact float comparison. Any factor other than exactly 1 takes the rescale
		// pass, and only in that pass is TmpTex destroyed after copying.
		if( ScaleFactor == 1)
			TMPImage = TmpTex;
		else {
			yield return StartCoroutine(ScaleCapTextureBilinear(TmpTex  ,  (int)RenderWidth  , (int)RenderHight ));
			yield return new WaitForEndOfFrame();
			Destroy (TmpTex);
		}
		print("++++TMPImage.Apply");
		TMPImage.Apply();

		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());
		RenderCam.ResetProjectionMatrix();
		if (common.isIos)		yield return StartCoroutine(common.WaitFrame());
		yield return new WaitForEndOfFrame();
		print("++++F+ScaleCapAndBack_y");
	}

	/// <summary>
	/// The output size is the photo size from hh.Jmap. Layer 17 is added to theCam2D's mask for
	/// this capture. The JPEG always goes to rendering.jpg under persistentDataPath and replaces
	/// the previous file.
	/// </summary>
	public virtual 	IEnumerator SaveImage_y () {
		print("++++SaveImage");
		var Photoimage = GetComponent<hh>().Jmap;
		var ImageWidth = Photoimage.width;
		var ImageHeight = Photoimage.height;
		print(ImageWidth);
		print(ImageHeight);
		yield return StartCoroutine(common.WaitAndLongClear());
		var RfinalImage = new Texture2D( ImageWidth , ImageHeight , TextureFormat.ARGB32 , false , true );
		RfinalImage.name = "RfinalImage" ;
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitIosSeconds());

		var CamRenderTexture = new RenderTexture( ImageWidth ,  ImageHeight , 16 , RenderTextureFormat.ARGB32 , RenderTextureReadWrite.Linear);
		theCam2D.enabled = true;
		theCam2D.targetTexture = CamRenderTexture;
		CamRenderTexture.Create();
		theCam2D.cullingMask = theCam2D.cullingMask | 1 << 17   ;

		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = CamRenderTexture ;
		RfinalImage.ReadPixels(new Rect(0, 0, 
					ImageWidth, 
					ImageHeight), 0, 0);
		RfinalImage. Apply(false);
		yield return StartCoroutine(common.WaitFrame());
		var ImagePath = Application.persistentDataPath + "/rendering.jpg";
		theCam2D.enabled = false;
		theCam2D.enabled = false;
		RenderTexture.active = null;
		Destroy( CamRenderTexture );

		yield return StartCoroutine(common.WaitFrame());


		byte[] ImageByte = RfinalImage.EncodeToJPG();
		yield return StartCoroutine(common.WaitFrame());
		// The file is written only after the camera and render texture are released. The image
		// is kept in TMPImage for the filter step.
		System.IO.File.WriteAllBytes(ImagePath, ImageByte);
		TMPImage = RfinalImage;
		yield return new WaitForSeconds(0.2f);
		yield return StartCoroutine(common.WaitFrame());
		// Unused assets are unloaded and a collection is forced here to lower peak memory after
		// the full-size texture is freed.
		yield return Resources.UnloadUnusedAssets();
		yield return StartCoroutine(common.WaitFrame());
		System.GC.Collect();
		yield return StartCoroutine(common.WaitFrame());

		yield return new WaitForSeconds(0.2f); 
		print("+++F+SaveImage");
	}
	public virtual 	IEnumerator SaveImageOnly () {
		print("++++SaveImageOnly");
		yield return StartCoroutine(SaveImage_y());
		yield return new WaitForEndOfFrame();
		SDK.ActivateSaveImage();
		print("+++F+SaveImageOnly");
	}

	public virtual 	IEnumerator SaveImageGotoFilter () {
		yield return StartCoroutine(SaveImage_y());
		yield return new WaitForEndOfFrame();
		// TMPImage holds the image SaveImage_y just wrote.
		GetComponent<ImageSaveScript>().SaveImageList(TMPImage);
	}

	/// <summary>
	/// This expects SolvedLights to hold at least six lights. It picks the one with the largest
	/// colour component, ignoring alpha. The comparison is strict, so on a tie the earlier light
	/// wins. All lights go to vertex lighting, and only the brightest is switched to per-pixel.
	/// </summary>
	public virtual 	void SetBrightLight () {
		TheLights = CacuFace.GetComponent<CaculateFaceScript>().SolvedLights ;
		var BrightLight = TheLights[0];
		var MaxCol = new Color(0, 0, 0, 0);

		for(int j=0;j<6;j++) {

			TheLights[j].gameObject.SetActive((true));
			TheLights[j].GetComponent<Light>().enabled = true;


			var CurCol = TheLights[j].GetComponent<Light>().color ;
			CurCol.a = 0 ;
			TheLights[j].GetComponent<Light>().renderMode = LightRenderMode.ForceVertex;

			if (! (CurCol.maxColorComponent <= MaxCol.maxColorComponent)) {
				BrightLight = TheLights[j];
				MaxCol = CurCol ;
			}
		}
		RenderSettings.ambientIntensity= 0.2f;
		BrightLight.GetComponent<Light>().renderMode = LightRenderMode.ForcePixel ;

		BightLight = BrightLight ;
	}



	public virtual 	IEnumerator SaveImageAndRelease () {
		print("++++SaveImageAndRelease");

		yield return StartCoroutine(SaveImage_y());
		yield return new WaitForEndOfFrame();
		SDK.ActivateSaveImage();

		print("++++F+SaveImageAndRelease");
	}
	public virtual 	void ShowWaterMark ( bool bol  ) {
		WaterMarkObj.gameObject.SetActive( bol );
		WaterMarkObj.position = WaterMarkPos.position ;
	}
	public virtual 	void StartSave () {
		StartCoroutine(SaveImageGotoFilter());
	}

	public virtual 	IEnumerator RefreshHairMat ( Material[] HairMaterials  ) {
		print("++++RefreshHairMat");
		yield return StartCoroutine(common.HoldFrame());
		// This checks both for a null array and for a destroyed first material. It writes
		// _Metallic back with its current value unchanged.
		if ((!(HairMaterials == null) && ! (! HairMaterials[0]))) {
			yield return StartCoroutine(common.HoldFrame());
			HairMaterials[0].SetFloat("_Metallic", HairMaterials[0].GetFloat("_Metallic") );
			yield return StartCoroutine(common.HoldFrame());
			yield return StartCoroutine(common.HoldFrame());
		}
		yield return StartCoroutine(common.HoldFrame());

		print("++++F+RefreshHairMat");
	}
	public virtual 	void SetShadowIntensity ( float  Sint  ) {
		// The shadow alpha is half of Sint, so Sint 1 gives alpha 0.5.
		PlaneShadow.GetComponent<Renderer>().material.SetColor("_ShadowColor", new Color(0 , 0 , 0 , Sint * 0.5f)); 
	}

	public virtual 	Material[] GetAccessoriesMats () {
		Material[] AccMats = new Material[0];
		var ssobj = GetComponent<SuitSlotScript>();
		var AccEntry1 = ssobj.GetAllAccsOnly();

		for(int i=0;i<AccEntry1.Length;i++) {


			if (AccEntry1[i].GetComponent<ClickAndSelectScript>()) {
				var MatSel = 		AccEntry1[i] .GetComponent<ClickAndSelectScript>().Mats;

				for(int j=0;j<MatSel.Length;j++) {
					AccMats = AppendMatArray( AccMats, MatSel [j] ) ;

				}
			}
		}

		return AccMats ;

	}


	/// <summary>
	/// AppendTmArrayUnique keeps each transform once even when accessories share meshes.
	/// </summary>
	public virtual 	Transform[] GetAccessoriesMeshs () {
		Transform[] EmptyTmAr = new Transform[0];





		var AccMeshs2 = EmptyTmAr ;
		var ssobj = GetComponent<SuitSlotScript>();
		var AccEntry1 = ssobj.GetAllAccsInside();

		for(int i=0;i<AccEntry1.Length;i++) {

			if (AccEntry1[i].GetComponent<ClickAndSelectScript>()) {

				var MeshSel2 = 		AccEntry1[i] .GetComponent<ClickAndSelectScript>().NeedRestore;

				for(int j2 =0;j2<MeshSel2.Length;j2++) {

					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , MeshSel2 [j2] ) ;

				}
			}
		}
		return AccMeshs2 ;
	}

	public virtual 	Transform[] GetAccessoriesHairMeshs () {
		Transform[] EmptyTmAr = new Transform[0];





		var AccMeshs2 = EmptyTmAr ;
		var ssobj = GetComponent<SuitSlotScript>();
		var AccEntry1 = ssobj.GetAllAccsInside();

		for(int i=0;i<AccEntry1.Length;i++) {


			// For cloned fitted hair, the parts of both the render hair and the source hair are
			// gathered. Other accessories fall back to NeedRestore.
			if (AccEntry1[i].GetComponent<FitHair2HeadScript>()!= null && AccEntry1[i].GetComponent<FitHair2HeadScript>().Cloned) {
				var CurrentHair = AccEntry1[i].GetComponent<FitHair2HeadScript>().HairObjectsRender[0];
				var HairParts = AccEntry1[i] .GetComponent<FitHair2HeadScript>().GetHairPart(CurrentHair);
				for(int j2 =0;j2<HairParts.Length;j2++) {
					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , HairParts [j2] ) ;
				}
				var CurrentHairObj = AccEntry1[i].GetComponent<FitHair2HeadScript>().HairObjects[0];
				var HairParts2 = AccEntry1[i] .GetComponent<FitHair2HeadScript>().GetHairPart(CurrentHairObj);
				for(int j2 =0;j2<HairParts2.Length;j2++) {
					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , HairParts2 [j2] ) ;

				}

			}else if (AccEntry1[i].GetComponent<ClickAndSelectScript>()) {




				var MeshSel2 = 		AccEntry1[i] .GetComponent<ClickAndSelectScript>().NeedRestore;

				for(int j2 =0;j2<MeshSel2.Length;j2++) {

					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , MeshSel2 [j2] ) ;

				}
			}
		}
		return AccMeshs2 ;
	}

	public virtual 	Transform[] GetAccessoriesHairMeshsOld () {
		Transform[] EmptyTmAr = new Transform[0];




		var AccMeshs2 = EmptyTmAr ;
		var ssobj = GetComponent<SuitSlotScript>();
		var AccEntry1 = ssobj.GetAllAccsInside();

		for(int i=0;i<AccEntry1.Length;i++) {


			if (AccEntry1[i].GetComponent<FitHair2HeadScript>()!= null && AccEntry1[i].GetComponent<FitHair2HeadScript>().Cloned) {
				var CurrentHair = AccEntry1[i].GetComponent<FitHair2HeadScript>().HairObjectsRender[0];
				var HairParts = AccEntry1[i] .GetComponent<FitHair2HeadScript>().GetHairPart(CurrentHair);
				for(int j2 =0;j2<HairParts.Length;j2++) {
					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , HairParts [j2] ) ;

				}

			}else if (AccEntry1[i].GetComponent<ClickAndSelectScript>()) {



				var MeshSel2 = 		AccEntry1[i] .GetComponent<ClickAndSelectScript>().NeedRestore;

				for(int j2 =0;j2<MeshSel2.Length;j2++) {

					AccMeshs2 = common.AppendTmArrayUnique( AccMeshs2 , MeshSel2 [j2] ) ;

				}
			}
		}
		return AccMeshs2 ;
	}
	public virtual 	Transform[] GetPaintMeshs () {
		var Paint = GetComponent<FacePaintingScript>();
		var PaintMeshs1 = Paint.FacePaintMesh ;
		return PaintMeshs1 ;
	}

#if OTHER_VERSION
	/// <summary>
	/// The light colour stays mid grey until sampling finishes. The picture is scaled to 200 pixels
	/// wide first. The weight is s^2 * 100 * clamp01(1 - l) * 50, so saturated, dark pixels win.
	/// For example, s 0.5 and l 0.4 give 25 * 0.6 * 50 = 750. Because the test is "&lt;", a later
	/// pixel with an equal weight replaces an earlier one.
	/// </summary>
	public virtual 	IEnumerator ColorFromPic ( Texture2D Pic  , int lid  ) {

		DirLightColors[lid]= new Color(0.5f , 0.5f , 0.5f , 0);

		print("+++++ColorFromPic");


		var PicMaxPointWeight = new Color(0  , 0  ,0, 0 );
		var MaxPixWeight = 0f ; 
		yield return StartCoroutine(common.HoldFrame());
		var SmallPic2 = ScaleTextureBilinear( Pic , 200f/Pic.width) ;
		yield return StartCoroutine(common.HoldFrame());
		var ColAr = SmallPic2.GetPixels() ;
		yield return StartCoroutine(common.HoldFrame());
		print(ColAr.Length); 

		for(var i=0; i<ColAr.Length;i++) {
			var ColHSV  = common.GetHSV(ColAr[i]) ;
			var PixWeight = ColHSV.s * ColHSV.s *100   ;
			PixWeight *= Mathf.Clamp01(1-ColHSV.l ) * 50  ;

			if (PixWeight < MaxPixWeight  )continue ; 
			MaxPixWeight = PixWeight ; 
			print(PicMaxPointWeight);
			PicMaxPointWeight = ColAr[i] ; 
		}
		print(PicMaxPointWeight) ;
		yield return StartCoroutine(common.HoldFrame());
		// A small 0.01 is added to every channel so the chosen colour is never pure black.
		var NewColor = common.AddColor( PicMaxPointWeight , new Color(0.01f , 0.01f ,0.01f ) ) ;
		DirLightColors[lid]= NewColor;
	}
	public virtual 	void SolveLightByShader1 () {
		StartCoroutine(SolveLightByShader());
	}
	public virtual 	IEnumerator SolveLightByShader () {
		print("++++SolveLightByShader");
		// The AR light picture is switched off while its colour is sampled, then switched back on.
		LightFromAR.LightFromARPicOn = false;
		yield return StartCoroutine(common.HoldTime(0.1f));
		yield return StartCoroutine(this.ColorFromPic(LightFromAR.LightRGB_DirPic, 0));


		LightFromAR.LightFromARPicOn = true;
		yield return StartCoroutine(common.HoldTime(0.1f));
		var ssobj = this.GetComponent<SuitSlotScript>();						print("+++++found 1");
		var AccEntry1 = ssobj.GetAllAccsInside();
		// The first face paint mesh is treated like an accessory so it gets the same light
		// colours. Every entry is expected to carry a ClickAndSelectScript.
		if ( this.GetComponent<FacePaintingScript>().FacePaintMesh.Length!=0) {
			AccEntry1 = common.AppendTmArrayUnique(AccEntry1, this.GetComponent<FacePaintingScript>().FacePaintMesh[0]);
		}
		for(var i2=0; i2<AccEntry1.Length;i2++) {
			var MeshSel = AccEntry1[i2].GetComponent<ClickAndSelectScript>().NeedRestore;
			for(var j2=0;j2<MeshSel.Length;j2++) {
				var rend1 = MeshSel [j2].GetComponent<Renderer>();
				if( rend1 == null)	continue ;
				for(int i5=0;i5<rend1.materials.Length;i5++) {
					rend1.materials[i5].SetColor( "DirLightCol0",DirLightColors[0]);
					if (rend1.materials[i5].HasProperty("_LightColor0")) {
						rend1.materials[i5].SetColor("_LightColor0",Color.white);
					}
					// Only light 1 is passed through HSLColor. The others are set as sampled.
					var vectx = common.HSLColor(DirLightColors[1]) ; 
					rend1.materials[i5].SetColor("DirLightCol1",vectx);
					rend1.materials[i5].SetColor("DirLightCol2",DirLightColors[2]);
					rend1.materials[i5].SetColor("DirLightCol3",DirLightColors[3]);
					rend1.materials[i5].SetTexture("DirLightPic0",DirLightPic[0]);
					rend1.materials[i5].SetTexture("DirLightPic1",DirLightPic[1]);
					rend1.materials[i5].SetTexture("DirLightPic2",DirLightPic[2]);
					rend1.materials[i5].SetTexture("DirLightPic3",DirLightPic[3]);
				}
			}
		}
		yield return StartCoroutine(common.HoldFrame());
		// A running ShowMask is stopped before restarting, so two copies never run at once.
		StopCoroutine("ShowMask");
		yield return StartCoroutine("ShowMask");
		yield return StartCoroutine(common.HoldFrame());

		print("+++F+SolveLightByShader");
	}
	public virtual 	IEnumerator BeforeRender_y () {
		print("++++BeforeRender");

		yield return StartCoroutine(common.HoldFrame());

		TheLights = CacuFace.GetComponent<CaculateFaceScript>().SolvedLights ;


		var ssobj = GetComponent<SuitSlotScript>();						print("+++++found 1");
		var AccEntry1 = ssobj.GetAllAccsInside();						print("+++++found 2");


		if( GetComponent<FacePaintingScript>().FacePaintMesh.Length!=0 ){ 
			Transform[] FaceInAO = new Transform[1];
			FaceInAO[0] = GetComponent<FacePaintingScript>().FacePaintMesh[0] ; 
			AccEntry1 = common.AppendTmArray(AccEntry1,FaceInAO);
		}
		var Meshs2 = new Transform[0] ; 
		for(int i2=0; i2<AccEntry1.Length;i2++) {
			var MeshSel = 	AccEntry1[i2] .GetComponent<ClickAndSelectScript>().NeedRestore;
			// NeedRestore must have at least one element. Only its first mesh has its cutoff
			// lowered.
			SetAoCut(1, MeshSel[0]);
			AccEntry1[i2].GetComponent<ClickAndSelectScript>().SwitchEffect(2);
			for(int j2 =0;j2<MeshSel.Length;j2++) Meshs2 = common.AppendTmArrayUnique( Meshs2 , MeshSel [j2] ) ;
		}

		for(int i=0; i<Meshs2.Length;i++) {


			var rend1 = Meshs2[i].GetComponent<Renderer>();
			if (rend1 == null) {
				Meshs2[i].gameObject.SetActive(false);
				continue ;
			}

			rend1.material = common.SettingMatScale( rend1.material) ; 
			rend1.material = common.SettingMatHmask( rend1.material) ; 
		}

		// Whether there is hair is read from whether the first solved light is active.
		HasHair =  TheLights[0].gameObject.activeSelf ;



		HairImageBase.gameObject.SetActive(true)  ;

		if(HasHair)		SetBrightLight() ;
		yield return StartCoroutine(SolveLightByShader());  ;   

		if(HasHair) {
			// All six lights are off while ShowMask runs. Afterwards only the brightest is turned
			// back on.
			for(var i1=0;i1<6;i1++) {
				TheLights[i1].GetComponent<Light>().enabled = false ;
			}
			yield return StartCoroutine(ShowMask());
			BightLight.GetComponent<Light>().enabled = true;
		}


		for(int i2=0; i2<TheLights.Length;i2++) {
			var rend1 = TheLights[i2].GetComponent<Light>();
			rend1.renderMode = LightRenderMode.ForcePixel ;
		}
		RenderSettings.ambientIntensity = 0.2f ;

		// This is started without waiting, so BeforeRender_y can finish first.
		StartCoroutine(SetShadowIntensityDelay());
		yield return StartCoroutine(common.WaitFrame());


		print("+++++++BeforeRenderOK");


	}
#endif
	// BeforeRender_y of this version is the generator BeforeRenderGenerator (RenderImageScript.BeforeRender.cs).
	public virtual 	IEnumerator BeforeRender_y () {
		return new BeforeRenderGenerator(this).GetEnumerator();
	}
	/// <summary>
	/// Every _Cutoff is halved toward zero, for example 0.6 becomes 0.3. Repeated calls keep
	/// halving. The materials array is a copy, so it is assigned back.
	/// </summary>
	public virtual 	void SetAoCut ( int ftype1  , Transform tobj  ) {
		var rend1 = tobj.GetComponent<Renderer>();
		var mat = rend1.materials;
		for(int i=0;i<mat.Length;i++) {
			if (mat[i].HasProperty("_Cutoff")) {

				var curAOCutOffset = mat[i].GetFloat("_Cutoff");
				var NewAOCutOffset = Mathf.Lerp(curAOCutOffset  , 0   , 0.5f );
				mat[i].SetFloat("_Cutoff",NewAOCutOffset ) ;
			}
		}
		rend1.materials = mat;
	}
}
