using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public partial class RenderImageScript : MonoBehaviour
{
	/// <summary>
	/// Replaces hair shaders on one renderer with occlusion variants; ftype 1 picks AOFullMat for
	/// NewPBRTrans, any other value picks AONoneMat. Materials whose shader matches none of the
	/// names are left as they are.
	/// </summary>
	public virtual void SetAoMat(int ftype, Transform tobj)
	{
		var TmpMat = tobj.GetComponent<Renderer>().sharedMaterials;
		int i;
		for (i = 0; i < TmpMat.Length; i++)
		{
			var tshader = TmpMat[i].shader;
			print("++--" + TmpMat[i].name + tshader.name);
			// Each slot gets its own material copy, so the shader swap never touches the shared
			// asset that other renderers may use.
			var ttmpmat = UnityEngine.Object.Instantiate(TmpMat[i]);
			var ttrans = false;
			var fn = tshader.name;

			if (fn == ("Shader Forge/HairSpecSimpleTransCutFade"))
			{
				ttmpmat.shader = Shader.Find("Shader Forge/NewPBRcutfadeAO");
				ttrans = true;
			}
			else if (fn == ("Mantis Shader/HairSpecSimpleATransBVertOffseLayerPaintCutFade1"))
			{
				ttmpmat.shader = Shader.Find("Mantis Shader/NewPBRVertOffsetPaintCut");
				ttrans = true;
			}
			else if (fn == ("Mantis Shader/HairSpecSimpleTransCutFadeVertOffSet"))
			{
				ttmpmat.shader = Shader.Find("Mantis Shader/NewPBRcutfadeVertOffset");
				ttrans = true;
			}
			else if (fn == "Shader Forge/NewPBRTrans")
			{
				if (ftype == 1)
				{
					// The copy made above is dropped here and replaced by a copy of the preset
					// occlusion material.
					ttmpmat = UnityEngine.Object.Instantiate(AOFullMat);
				}
				else
				{
					ttmpmat = UnityEngine.Object.Instantiate(AONoneMat);
				}
				ttrans = true;
			}
			else if (fn == "Shader Forge/Multiplay")
			{
				ttmpmat = UnityEngine.Object.Instantiate(AONoneMat);
				ttrans = true;
			}

			if (ttrans)
			{
				TmpMat[i] = ttmpmat;
			}
		}

		// sharedMaterials returns a copy of the array, so the edited array has to be assigned back
		// before the renderer shows the change.
		tobj.GetComponent<Renderer>().sharedMaterials = TmpMat;

		for (i = 0; i < tobj.GetComponent<Renderer>().sharedMaterials.Length; i++)
		{
			print("++---" + tobj.GetComponent<Renderer>().sharedMaterials[i].name);
		}
	}

#if OTHER_VERSION
	public virtual IEnumerator RenderPartAO_y()
	{
		Cam3D.localEulerAngles = new Vector3(90, 0, 0);
		Cam3D.localPosition = new Vector3(0, GetComponent<hh>().CamY, 0);
		
		Texture2D Pic;
		Vector3 TmpRot;
		
		print("++1261++Start AOPart" + UnityEngine.Time.time);
		
		TmpRot = Cam3D.localEulerAngles;
		// The camera is turned once and put back after a frame, so the view is refreshed before
		// capture.
		Cam3D.localEulerAngles = new Vector3(360, 0, 0);
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		Cam3D.localEulerAngles = TmpRot;
		print("++1295++Termp1 AOPart" + UnityEngine.Time.time);
		int i;

		var tmpcam = Cam3D;
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		
		print("++1321++AO1:" + UnityEngine.Time.time);
		
		// The capture size scales with 2 - ScaleFc; with ScaleFc 0.5 and a 1000-wide area it is
		// 1500 wide, while the later TMPImage capture is 500 wide.
		Pic = ScaleCapCam(tmpcam, RenderArea.width * (2 - ScaleFc), RenderArea.height * (2 - ScaleFc));
		
		
		common.proceValue += 1;
		
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		print("++1324++AO2:" + UnityEngine.Time.time);
		// The capture is copied so HairImage keeps its own texture, which RenderImageFull destroys
		// later.
		HairImage = Instantiate(Pic);
		HairImage.Apply(false);
		HairImage.name = "NorberixHairImage";
		
		
		
		for (i = 0; i < ImgPlanes.Length; i++)
		{
			ImgPlanes[i].gameObject.SetActive(false);
		}
		
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		
		
		// Only planes 2 and 1 are turned on and switched to occlusion materials for this capture;
		// every plane is hidden again once it is taken.
		ImgPlanes[2].gameObject.SetActive(true);
		ImgPlanes[1].gameObject.SetActive(true);
		var tmpobj = ImgPlanes[2];
		SetAoMat(1, tmpobj.transform);
		
		tmpobj = ImgPlanes[1];
		SetAoMat(1, tmpobj.transform);
		
		
		print("++1335++AO3:" + UnityEngine.Time.time);
		common.proceValue += 1;
		TMPImage = ScaleCapCam(tmpcam, RenderArea.width * ScaleFc, RenderArea.height * ScaleFc);
		TMPImage.Apply(false);
		TMPImage.name = "NorberixMainTestImage";
		
		for (i = 0; i < ImgPlanes.Length; i++)
		{
			ImgPlanes[i].gameObject.SetActive(false);
		}
		
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
	}
#endif

	/// <summary>
	/// Applies the saved culling mask to light lid, captures through theCam at photo size times
	/// ScaleFc and stores a copy of TMPImage as HairLightImage[lid].
	/// </summary>
	public virtual IEnumerator RenderPartLight_y(int lid, float ScaleFactor, int PreCullingMask)
	{
		print("++1321+++RenderPartLight" + lid);
		
		Texture2D Photoimage = GetComponent<hh>().Jmap;
		
		float ImageWidth =  Photoimage.width * ScaleFc;
		float ImageHeight =  Photoimage.height * ScaleFc;
		
		print("++1321++Start cap hair" + lid);
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		
		
		
		// The mask is set only after a frame has passed, so the frame that just rendered still
		// used the previous mask.
		TheLights[lid].cullingMask = PreCullingMask;
		common.CacuTime = UnityEngine.Time.time;
		
		print("++1335++cap hair1:" + lid);
		
		common.CacuTime = UnityEngine.Time.time;
		common.proceValue += 1;
		yield return StartCoroutine(ScaleCapAndBack_y(theCam, ScaleFactor, (int)ImageWidth, (int)ImageHeight));
		yield return StartCoroutine(common.WaitFrame());
		
		// TMPImage is overwritten by the next capture, so each light slot keeps its own copy.
		HairLightImage[lid] = Instantiate(TMPImage);
		HairLightImage[lid].Apply(false);
		HairLightImage[lid].name = "HairLightImage" + lid;
		print("++1351++F+RenderPartLight" + lid);
	}

#if OTHER_VERSION
	/// <summary>
	/// The intensity index is one ahead of the image index, so DirLightIntensitys must hold at
	/// least ii + 2 entries.
	/// </summary>
	public virtual IEnumerator RenderPartLightFull_y(int ii, float ScaleFactor, int PreCamCullMask)
	{
		var Photoimage = GetComponent<hh>().Jmap;
		
		var ImageWidth = Photoimage.width * ScaleFc;
		var ImageHeight = Photoimage.height * ScaleFc;
		// Windows and iOS wait one more frame before and after capture.
		if (common.isWindows || common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		DirLighting.intensity = DirLightIntensitys[ii + 1];
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(ScaleCapAndBack_y(theCam, ScaleFactor, (int)ImageWidth, (int)ImageHeight));
		if (common.isWindows || common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		HairLightImage[ii] = Instantiate(TMPImage);
		HairLightImage[ii].Apply(false);
		HairLightImage[ii].name = "HairLightImage" + ii;
	}
#endif
	// RenderPartLightFull_y of this version is the generator PartLightFullGenerator
	// (RenderImageScript.PartLightGenerators.cs and RenderImageScript.PartLightFull.cs).
	public virtual IEnumerator RenderPartLightFull_y(int ii, float ScaleFactor, int PreCamCullMask)
	{
		return new PartLightFullGenerator(ii, ScaleFactor, PreCamCullMask, this).GetEnumerator();
	}

	public virtual IEnumerator RenderImage_y()
	{
		print("++++RenderImage");
		common.Rendering = true;
		GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().ShowNoBrush(true);
		GetComponent<WaitingLogoScript>().StartWaiting();
		yield return StartCoroutine(RenderImageAOQuick_y());
		ShowWaterMark(true);
	}

	/// <summary>
	/// The images are saved first, then every capture texture is destroyed so its memory can be
	/// freed before the next filter scene.
	/// </summary>
	public virtual IEnumerator RenderImageFull()
	{
		yield return StartCoroutine(SaveImage_y());
		
		int i;
		for (i = 0; i < HairLightImage.Length; i++)
		{
			UnityEngine.Object.Destroy(HairLightImage[i]);
		}
		
		UnityEngine.Object.Destroy(HairImage);
		UnityEngine.Object.Destroy(MaskImage);
		UnityEngine.Object.Destroy(ShadowImage);
		UnityEngine.Object.Destroy(FaceImage);
		UnityEngine.Object.Destroy(OccImage);
		UnityEngine.Object.Destroy(ReflectImage);
		UnityEngine.Object.Destroy(HairLineColorImage);
		UnityEngine.Object.Destroy(HairLineMatteImage);
		UnityEngine.Object.Destroy(GetComponent<TimeSlider>().RefImages[0]);
		yield return StartCoroutine(StampControl.GetComponent<StampControllScript>().KillStamps_y());
		yield return StartCoroutine(common.WaitFrame());
		
		// Unused assets are unloaded only after the textures above were destroyed and a frame has
		// passed, so they are no longer referenced.
		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
		System.GC.Collect();
		
		
		
		print("++++ActivateFlash3");
		if (!GetComponent<IsAndoridScript>().InPc)
			SDK.ActivateFlash2();
		
		
		yield return new WaitForEndOfFrame();
		
		// Setting this flag is the last step, after memory is released, so the scene change starts
		// from a freed state.
		GetComponent<FlowSetScript>().startUpScript.GetComponent<SceneManagerScript>().GotoFilterb = true;
	}

	/// <summary>
	/// Swapping the second and third index of each triangle reverses its winding, which flips the
	/// face normals. A trailing count of indices that is not a multiple of three is left untouched.
	/// </summary>
	public virtual void FlipMeshNormal(Mesh tmesh)
	{
		var	tarr = tmesh.triangles;
		
		var i = 0;
		for (i = 0; i < tarr.Length / 3; i++)
		{
			var tt = tarr[i * 3 + 1];
			tarr[i * 3 + 1] = tarr[i * 3 + 2];
			tarr[i * 3 + 2] = tt;
		}
		
		tmesh.triangles = tarr;
	}

	public virtual void StartBeforeRender()
	{
		StartCoroutine(BeforeRender_y());
	}

	public virtual void StartRender()
	{
		GetComponent<AdjustLightScript>().ReAddEvents();
		StartCoroutine(RenderImageProce_y());
		print(common.Rendering);
	}

	public virtual IEnumerator RenderImageProce_y()
	{
		yield return StartCoroutine(BeforeRender_y());
		yield return StartCoroutine(RenderImage_y());
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

#if OTHER_VERSION
	public virtual void TestAO1()
	{
		StartCoroutine(TestAO());
	}

	public virtual IEnumerator TestAO()
	{
		Cam3D.localEulerAngles = new Vector3(90, 0, 0);
		Cam3D.localPosition = new Vector3(0, GetComponent<hh>().CamY, 0);
		
		Texture2D Pic;
		Vector3 TmpRot;
		
		print("++1261++Start AOPart" + UnityEngine.Time.time);
		
		TmpRot = Cam3D.localEulerAngles;
		Cam3D.localEulerAngles = new Vector3(360, 0, 0);
		
		common.proceValue += 1;
		
		common.CacuTime = UnityEngine.Time.time;
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		Cam3D.localEulerAngles = TmpRot;
		print("++1295++Termp1 AOPart" + UnityEngine.Time.time);

		int i;
		
		var tmpcam = Cam3D;
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		
		
		print("++1321++AO1:" + UnityEngine.Time.time);
		
		Pic = ScaleCapCam(tmpcam, RenderArea.width * 1, RenderArea.height * 1);
		
		
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
		print("++1324++AO2:" + UnityEngine.Time.time);
		TMPImage = Instantiate(Pic);
		TMPImage.Apply(false);
		TMPImage.name = "NorberixHairImage";
		
		
		var tmparr = new Material[HairMaterials.Length];
		for (i = 0; i < HairMaterials.Length; i++)
		{
			tmparr[i] = HairMaterials[i][0];
		}

		// Queues are shifted by -50 here and again below, so the hair materials end up 100 lower
		// in total.
		SetShaderRenderQueue(tmparr, -50);
		
		for (i = 0; i < ArBaseMats.Length; i++)
		{
			// Empty slots in ArBaseMats are skipped.
			if (ArBaseMats[i] != null)
				ArBaseMats[i].mainTexture = Pic;
			
		}

		ShowWaterMark(false);

		SetShaderRenderQueue(tmparr, -50);
		
		for (i = 0; i < ImgPlanes.Length; i++)
		{
			ImgPlanes[i].gameObject.SetActive(false);
		}
		
		TmpTestPlane.SetActive(false);
		common.proceValue += 1;
		common.CacuTime = UnityEngine.Time.time;
		
		yield return StartCoroutine(common.WaitFrame());
		common.CacuTime = UnityEngine.Time.time;
	}
#endif


	public virtual void TestRender1()
	{
		StartCoroutine(TestRender());
	}

	/// <summary>
	/// Renders one 512x512 frame with HBAO on into a temporary target and shows it in TestImage.
	/// </summary>
	public virtual IEnumerator TestRender()
	{
		TMPImage = new Texture2D(512, 512, TextureFormat.ARGB32, false, true);
		RenderTexture CamRenderTexture;

		CamRenderTexture = RenderTexture.GetTemporary(512, 512, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 1);
		theCam.enabled = true;
		theCam.GetComponent<HBAO>().enabled = true;
		theCam.targetTexture = CamRenderTexture;

		common.proceValue += 1;
		// Pixels are read only at end of frame, after the camera has drawn into its target.
		yield return new WaitForEndOfFrame();

		// ReadPixels reads from the active render texture, so it has to be set before the read.
		RenderTexture.active = CamRenderTexture;
		TMPImage.ReadPixels(new Rect(0, 0, 512, 512), 0, 0);
		TMPImage.Apply();

		TestImage.texture = TMPImage;
	}
}
