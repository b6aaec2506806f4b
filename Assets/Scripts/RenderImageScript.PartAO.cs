/*
 * Bakes several ambient-occlusion captures of the head and combines them into OccImage.
 * RenderPartAO_y switches lights, face paint and hair or accessory materials into AO modes, then
 * five times renders theCam with its HBAO component into aoTarget and reads the result into
 * TMPImage. TMPImage is shown on TestObj, and tmpCam2D, masked to TestObj's layer, re-renders it
 * into an area-sized texture. The five area textures are bound on AoGenMat, drawn on TmpPlane and
 * captured into OccImage. Afterwards it restores accessory materials, face paint, layers and
 * TestObj's material, and destroys the intermediate textures; common.proceValue is advanced as
 * progress along the way.
 */
using UnityEngine;
using System.Collections;

public partial class RenderImageScript : MonoBehaviour
{
	/// <summary>
	/// Must be started with StartCoroutine, because every step yields nested coroutines from
	/// common; the many WaitFrame calls, some of them on iOS only, space out state changes and
	/// reads across frames. Its result is left in OccImage and in the textures bound on AoGenMat.
	/// </summary>
	public IEnumerator RenderPartAO_y()
	{
		print("+++1166+RenderPartAO" + AOScaleFactor);
		yield return StartCoroutine(common.HoldFrame());

		// Every capture size is derived from the joint map scaled by AOScaleFactor, and the area
		// size from RenderArea. For example, a 1024x1024 Jmap with AOScaleFactor 0.5 gives 512x512
		// 3D captures; the later int casts truncate, so 333 * 0.5 = 166.5 becomes 166.
		Texture jointMap = GetComponent<hh>().Jmap;
		float scaledWidth = jointMap.width * AOScaleFactor;
		float scaledHeight = jointMap.height * AOScaleFactor;
		float areaWidth = RenderArea.width * AOScaleFactor;
		float areaHeight = RenderArea.height * AOScaleFactor;
		// TestObj goes on layer 14, the only layer tmpCam2D renders once its mask is 16384 (1 <<
		// 14). TmpPlane stays on layer 1 until the final composite moves it to layer 15.
		TestObj.gameObject.layer = 14;
		TmpPlane.gameObject.layer = 1;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}

		// Every light in TheLights is disabled, has its shadows removed and is forced to vertex
		// mode for the AO captures; this coroutine does not turn them back on.
		for (int i = 0; i < TheLights.Length; i++)
		{
			TheLights[i].enabled = false;
			TheLights[i].shadows = LightShadows.None;
			TheLights[i].renderMode = LightRenderMode.ForceVertex;
		}
		// GetAccessoriesHairMeshs is called twice. The first array drives the face and accessory
		// passes (SetAoMat and the MatInRenderScript switches), and the second drives the SetAoCut
		// passes.
		var accessories = GetComponent<SuitSlotScript>().GetAllAccsOnly();
		var hairMeshesFace = GetAccessoriesHairMeshs();
		var hairMeshesCut = GetAccessoriesHairMeshs();
		yield return StartCoroutine(common.WaitAndLongClear());

		// uniqueAccs skips repeated accessories, so an input of [A, B, A] processes A and B once
		// and leaves uniqueAccs as [A, B]. The same list drives the restore loop at the end, so
		// both loops touch the same objects.
		Transform[] uniqueAccs = new Transform[0];
		for (int c = 0; c < accessories.Length; c++)
		{
			bool contained = false;
			for (int j = 0; j < uniqueAccs.Length; j++)
			{
				// Casting to Object makes the comparison use Unity's object equality rather than a
				// Transform-level one.
				contained = contained || (Object)uniqueAccs[j] == (Object)accessories[c];
			}
			if (!contained)
			{
				yield return StartCoroutine(common.WaitFrame());
				FitHair2HeadScript fit = accessories[c].GetComponent<FitHair2HeadScript>();
				// Only accessories whose FitHair2HeadScript reports NeedClone and Cloned get AO
				// materials here. Both the first render copy and the first original hair object
				// are handled, and any later array elements are ignored.
				if (fit != null && fit.NeedClone && fit.Cloned)
				{
					var parts = fit.GetHairPart(fit.HairObjectsRender[0]);
					for (int p = 0; p < parts.Length; p++)
					{
						MatInRenderScript matIn = parts[p].GetComponent<MatInRenderScript>();
						// MatInRenderScript is added lazily and records the renderer's current
						// sharedMaterials as both MatInReflect and MatInLight before SetAoMat
						// replaces them. The restore loop writes MatInReflect back. A component
						// that already exists keeps whatever arrays it held.
						if (matIn == null)
						{
							matIn = parts[p].gameObject.AddComponent<MatInRenderScript>();
							Material[] materials = parts[p].GetComponent<Renderer>().sharedMaterials;
							matIn.MatInReflect = materials;
							matIn.MatInLight = materials;
						}
						SetAoMat(0, parts[p]);
					}
					parts = fit.GetHairPart(fit.HairObjects[0]);
					for (int p = 0; p < parts.Length; p++)
					{
						MatInRenderScript matIn = parts[p].GetComponent<MatInRenderScript>();
						if (matIn == null)
						{
							matIn = parts[p].gameObject.AddComponent<MatInRenderScript>();
							Material[] materials = parts[p].GetComponent<Renderer>().sharedMaterials;
							matIn.MatInReflect = materials;
							matIn.MatInLight = materials;
						}
						SetAoMat(0, parts[p]);
					}
					// Matched by HideViewFlipBake in the restore loop, under the same condition.
					fit.ShowViewFlipBake();
				}
				yield return StartCoroutine(common.WaitFrame());
				uniqueAccs = common.AppendTmArrayUnique(uniqueAccs, accessories[c]);
			}
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitAndLongClear());

		// Face paint meshes are deactivated for all captures and reactivated near the end.
		var facePaintMeshes = GetComponent<FacePaintingScript>().FacePaintMesh;
		for (int i = 0; i < facePaintMeshes.Length; i++)
		{
			facePaintMeshes[i].gameObject.SetActive(false);
		}
		theCam.enabled = false;
		yield return StartCoroutine(common.WaitFrame());

		print("+++1346+SetAoMat");
		// First pass (face with hair). A mesh uses its prepared MatInAOFace set when one exists
		// and is non-empty; otherwise, including meshes without MatInRenderScript, SetAoMat mode 0
		// assigns the AO material.
		for (int i = 0; i < hairMeshesFace.Length; i++)
		{
			MatInRenderScript matIn = hairMeshesFace[i].GetComponent<MatInRenderScript>();
			if (matIn != null)
			{
				if (matIn.MatInAOFace != null && matIn.MatInAOFace.Length > 0)
				{
					matIn.SwitchToAOFace();
				}
				else
				{
					SetAoMat(0, hairMeshesFace[i]);
				}
			}
			else
			{
				SetAoMat(0, hairMeshesFace[i]);
			}
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}

		theCam.enabled = false;
		print("+++1361+SwitchToAOFace");
		theCam.enabled = false;
		RenderTexture halfTarget = RenderTexture.GetTemporary((int)(scaledWidth * 0.5f), (int)(scaledHeight * 0.5f), 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 1);
		halfTarget.name = "Cam3DRenderPartAO1379";
		theCam.targetTexture = halfTarget;
		// proceValue is a progress counter that this coroutine advances three times.
		common.proceValue += 1;
		RenderTexture.ReleaseTemporary(halfTarget);
		print("+++1382+RenderTexture.GetTemporary");
		yield return StartCoroutine(common.WaitIosSeconds1());

		theCam.gameObject.SetActive(true);
		yield return StartCoroutine(common.WaitFrame());
		common.proceValue += 1;
		yield return StartCoroutine(common.WaitFrame());
		print("+++1378+TMPImage");
		yield return StartCoroutine(common.WaitFrame());
		// TMPImage is RGB24, without mipmaps and linear, at the full scaled size; it receives each
		// 3D capture before that capture is shown on TestObj.
		TMPImage = new Texture2D((int)scaledWidth, (int)scaledHeight, TextureFormat.RGB24, false, true);
		yield return StartCoroutine(common.WaitFrame());
		print("+++1380+NewTMPImage");
		RenderTexture.active = null;
		theCam.targetTexture = null;
		yield return StartCoroutine(common.WaitAndLongClear());
		print("+++1382+Resources.UnloadUnusedAssets");
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitFrame());

		// aoTarget is the one render texture that every theCam capture reuses. It has a 16-bit
		// depth buffer, and it is destroyed only at the end.
		RenderTexture aoTarget = new RenderTexture((int)scaledWidth, (int)scaledHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		yield return StartCoroutine(common.WaitFrame());
		theCam.targetTexture = aoTarget;
		// GL.Clear with clearDepth false and clearColor true fills only the color of the active
		// target, with white.
		GL.Clear(false, true, Color.white);
		RenderTexture.active = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		theCam.enabled = true;
		print("+++1390+BeforeAOReadPixels");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		theCam.targetTexture = aoTarget;
		RenderTexture.active = aoTarget;
		// HBAO is switched on just before each read and off right after it, so the effect only
		// runs during the capture frames.
		theCam.GetComponent<HBAO>().enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		print("+++1390+HBAOOn");
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		print("+++1390+SetRenderTexture.active");
		RenderTexture.active = aoTarget;
		print("+++1391+AOReadPixels");
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		// ReadPixels copies from RenderTexture.active, starting at the bottom-left, into TMPImage.
		// Apply uploads the copy, so that TestObj's material shows the new pixels.
		TMPImage.ReadPixels(new Rect(0f, 0f, scaledWidth, scaledHeight), 0, 0);
		TMPImage.Apply();
		print("+++1394+F+AOReadPixels");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		theCam.enabled = false;
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = null;
		theCam.targetTexture = null;
		print("+++1394+FF+AOReadPixels");
		yield return StartCoroutine(common.WaitFrame());

		// areaRect starts at the origin and matches the size of every area-sized temporary target,
		// so each area read takes the whole tmpCam2D image.
		Rect areaRect = new Rect(0f, 0f, areaWidth, areaHeight);
		// TestObj gets its own instance of PhotoMat, so setting _MainTex leaves the PhotoMat asset
		// unchanged; the shared PhotoMat is put back at the end.
		TestObj.GetComponent<Renderer>().material = Instantiate<Material>(PhotoMat);
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		print("+++1570+F+Cam2DRenderTexture");
		TestObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TMPImage);
		yield return StartCoroutine(common.WaitAndLongClear());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		tmpCam2D.cullingMask = 16384;
		// Activates the object two levels above tmpCam2D, and hides the stamp component so that it
		// does not appear in the area captures.
		tmpCam2D.transform.parent.parent.gameObject.SetActive(true);
		StampControl.GetComponent<StampControllScript>().StampComp.gameObject.SetActive(false);
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		print(RenderArea);
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		print("+++1414+AoFaceImage");
		yield return StartCoroutine(common.WaitAndLongClear());

		// faceHairAo is the first of five area-sized textures. Each one is filled the same way:
		// get a Linear temporary target, render tmpCam2D into it, read it, then release it.
		Texture2D faceHairAo = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		print("+++1417+RenderTexture.GetTemporary");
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
		tmpCam2D.cullingMask = 16384;
		yield return StartCoroutine(common.HoldFrame());
		RenderTexture areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1452";
		tmpCam2D.targetTexture = areaTarget;
		tmpCam2D.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		faceHairAo.ReadPixels(areaRect, 0, 0);
		faceHairAo.Apply();
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		yield return StartCoroutine(common.WaitFrame());

		// Each area texture is bound on AoGenMat as soon as it is read; all five are bound again
		// together before the composite.
		AoGenMat.SetTexture("_AOFaceHair", faceHairAo);
		// Second pass: the cut hair meshes switch to SetAoCut mode 1, and MatInRenderScript is
		// created with their current materials when missing, as for the accessories.
		for (int i = 0; i < hairMeshesCut.Length; i++)
		{
			MatInRenderScript matIn = hairMeshesCut[i].GetComponent<MatInRenderScript>();
			if (matIn == null)
			{
				matIn = hairMeshesCut[i].gameObject.AddComponent<MatInRenderScript>();
				matIn.MatInReflect = hairMeshesCut[i].GetComponent<Renderer>().sharedMaterials;
				matIn.MatInLight = hairMeshesCut[i].GetComponent<Renderer>().sharedMaterials;
			}
			SetAoCut(1, hairMeshesCut[i]);
			if (common.isIos)
			{
				yield return StartCoroutine(common.WaitFrame());
			}
		}
		print("+++1562+SetAOCut");
		yield return StartCoroutine(common.HoldFrame());
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitAndLongClear());

		// Here the active target is set before GL.Clear, so the white clear lands on aoTarget
		// before theCam draws the second capture.
		RenderTexture.active = aoTarget;
		GL.Clear(false, true, Color.white);
		theCam.targetTexture = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		theCam.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = true;
		print("+++1622+CapAo2");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		// The second capture overwrites TMPImage in place. TestObj is then pointed at it again, so
		// tmpCam2D renders the new image.
		TMPImage.ReadPixels(new Rect(0f, 0f, scaledWidth, scaledHeight), 0, 0);
		TMPImage.Apply();
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.enabled = false;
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
		TestObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TMPImage);
		print(RenderArea);
		print("+++1478+UnloadUnusedAssets");
		yield return StartCoroutine(common.WaitAndLongClear());
		print("+++1479+Cam2DRenderTexture");
		yield return StartCoroutine(common.WaitFrame());

		// faceHairAoA takes the second pass and is bound as _AOFaceHairA.
		Texture2D faceHairAoA = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		yield return StartCoroutine(common.WaitFrame());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		tmpCam2D.enabled = true;
		RenderTexture.active = null;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1505";
		tmpCam2D.targetTexture = areaTarget;
		tmpCam2D.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		faceHairAoA.ReadPixels(areaRect, 0, 0);
		faceHairAoA.Apply();
		print("+++1479+AoFaceImage1");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		yield return StartCoroutine(common.WaitFrame());

		AoGenMat.SetTexture("_AOFaceHairA", faceHairAoA);
		// SetAoCut mode 1 is applied to the cut hair meshes again before the third capture, and a
		// fresh TMPImage is then allocated for it.
		for (int i = 0; i < hairMeshesCut.Length; i++)
		{
			SetAoCut(1, hairMeshesCut[i]);
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitIosSeconds());
		print("+++1622+SetAOCut");
		yield return StartCoroutine(common.WaitFrame());
		TMPImage = new Texture2D((int)scaledWidth, (int)scaledHeight, TextureFormat.RGB24, false, true);
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitAndLongClear());

		RenderTexture.active = aoTarget;
		GL.Clear(false, true, Color.white);
		theCam.targetTexture = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		theCam.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = true;
		print("+++1517+RenderTexture.active");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		TMPImage.ReadPixels(new Rect(0f, 0f, scaledWidth, scaledHeight), 0, 0);
		TMPImage.Apply();
		print("+++1517+RenderTextureCap");
		theCam.GetComponent<HBAO>().enabled = false;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = null;
		yield return StartCoroutine(common.WaitFrame());
		TestObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TMPImage);
		print("+++1913+AoFaceImage2");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitAndLongClear());

		// faceHairAoB takes the third pass, bound as _AOFaceHairB.
		Texture2D faceHairAoB = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		tmpCam2D.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1556";
		tmpCam2D.targetTexture = areaTarget;
		tmpCam2D.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		faceHairAoB.ReadPixels(areaRect, 0, 0);
		faceHairAoB.Apply();
		tmpCam2D.enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		AoGenMat.SetTexture("_AOFaceHairB", faceHairAoB);
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		print("+++F+AoFaceImage2");
		yield return StartCoroutine(common.WaitFrame());

		// Fourth pass (hair): each mesh with MatInRenderScript first switches to its light set,
		// then to MatInAOAccs when that is non-empty; otherwise SetAoMat mode 1 is used.
		for (int i = 0; i < hairMeshesFace.Length; i++)
		{
			MatInRenderScript matIn = hairMeshesFace[i].GetComponent<MatInRenderScript>();
			if (matIn != null)
			{
				matIn.SwitchToLight();
				if (matIn.MatInAOAccs != null && matIn.MatInAOAccs.Length > 0)
				{
					matIn.SwitchToAOAccs();
				}
				else
				{
					SetAoMat(1, hairMeshesFace[i]);
				}
			}
			else
			{
				SetAoMat(1, hairMeshesFace[i]);
			}
		}
		print("+++++SetAoMat");
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitAndLongClear());
		TMPImage = new Texture2D((int)scaledWidth, (int)scaledHeight, TextureFormat.RGB24, false, true);
		print("+++1753+AoFaceImage3");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitFrame());

		RenderTexture.active = aoTarget;
		GL.Clear(false, true, Color.white);
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.targetTexture = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		theCam.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		TMPImage.ReadPixels(new Rect(0f, 0f, scaledWidth, scaledHeight), 0, 0);
		TMPImage.Apply();
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.enabled = false;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitAndLongClear());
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
		TestObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TMPImage);
		print("+++++AoHairImage");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitIosSeconds());

		// hairAo takes the fourth pass and is bound as _AOhair.
		Texture2D hairAo = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		yield return StartCoroutine(common.WaitFrame());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		tmpCam2D.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1615";
		tmpCam2D.targetTexture = areaTarget;
		tmpCam2D.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		hairAo.ReadPixels(areaRect, 0, 0);
		hairAo.Apply();
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		print("++++F+AoHairImage");
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		AoGenMat.SetTexture("_AOhair", hairAo);
		yield return StartCoroutine(common.WaitFrame());

		theCam.targetTexture = aoTarget;
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		// The fifth capture limits theCam to layer 8 (256 = 1 << 8); no materials change before
		// it.
		theCam.cullingMask = 256;
		theCam.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		theCam.GetComponent<HBAO>().enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = aoTarget;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		RenderTexture.active = aoTarget;
		TMPImage.ReadPixels(new Rect(0f, 0f, scaledWidth, scaledHeight), 0, 0);
		TMPImage.Apply();
		theCam.enabled = false;
		RenderTexture.active = null;
		theCam.targetTexture = null;
		yield return StartCoroutine(common.WaitAndLongClear());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		TestObj.GetComponent<Renderer>().material.SetTexture("_MainTex", TMPImage);
		yield return StartCoroutine(common.WaitFrame());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		yield return StartCoroutine(common.WaitIosSeconds());

		print("+++++AoFaceOnlyImage");
		// faceOnlyAo takes the fifth pass and is bound as _AOFaceOnly.
		Texture2D faceOnlyAo = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		yield return StartCoroutine(common.WaitFrame());
		tmpCam2D.enabled = true;
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1643";
		tmpCam2D.targetTexture = areaTarget;
		tmpCam2D.enabled = true;
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		faceOnlyAo.ReadPixels(areaRect, 0, 0);
		faceOnlyAo.Apply();
		AoGenMat.SetTexture("_AOFaceOnly", faceOnlyAo);
		theCam.GetComponent<HBAO>().enabled = false;
		theCam.GetComponent<Camera>().enabled = false;
		theCam.targetTexture = null;
		RenderTexture.active = null;
		yield return StartCoroutine(common.WaitFrame());
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		Destroy(TMPImage);
		Destroy(halfTarget);
		yield return StartCoroutine(common.WaitFrame());

		// All five area captures are rebound here, so AoGenMat carries the textures from this run
		// when TmpPlane draws it.
		AoGenMat.SetTexture("_AOFaceHair", faceHairAo);
		AoGenMat.SetTexture("_AOFaceHairA", faceHairAoA);
		AoGenMat.SetTexture("_AOFaceHairB", faceHairAoB);
		AoGenMat.SetTexture("_AOFaceOnly", faceOnlyAo);
		AoGenMat.SetTexture("_AOhair", hairAo);
		// TmpPlane is centered, shown with AoGenMat and moved to layer 15. tmpCam2D's mask 32768
		// (1 << 15) then renders only the plane and no longer TestObj.
		TmpPlane.localPosition = new Vector3(0f, 0f, 0f);
		TmpPlane.GetComponent<Renderer>().enabled = true;
		TmpPlane.GetComponent<Renderer>().sharedMaterial = AoGenMat;
		TmpPlane.gameObject.layer = 15;
		tmpCam2D.enabled = true;
		tmpCam2D.cullingMask = 32768;
		// CacuTime records when the composite step started, by Time.time.
		common.CacuTime = Time.time;
		common.proceValue += 1;
		print(RenderArea);
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		yield return StartCoroutine(common.WaitAndLongClear());

		// OccImage holds the final combined occlusion at area size; it is not destroyed here.
		OccImage = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
		OccImage.name = "OccImage";
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		if (common.isIos)
		{
			yield return StartCoroutine(common.WaitFrame());
		}
		StampControl.GetComponent<StampControllScript>().StampComp.gameObject.SetActive(false);
		areaTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
		areaTarget.name = "Cam2DRenderPartAO1686";
		tmpCam2D.targetTexture = areaTarget;
		print("++++HairImage");
		tmpCam2D.transform.parent.parent.gameObject.SetActive(true);
		yield return StartCoroutine(common.WaitFrame());
		RenderTexture.active = areaTarget;
		OccImage.ReadPixels(areaRect, 0, 0);
		OccImage.Apply();
		RenderTexture.active = null;
		tmpCam2D.targetTexture = null;
		RenderTexture.ReleaseTemporary(areaTarget);
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitIosSeconds());

		// TestObj goes back to the shared PhotoMat, which drops the instance used for the
		// captures.
		TestObj.GetComponent<Renderer>().sharedMaterial = PhotoMat;
		// Goes through the same accessories and condition as the setup loop. Each part that has
		// MatInRenderScript gets its MatInReflect materials back; parts without one are left
		// unchanged.
		for (int c = 0; c < uniqueAccs.Length; c++)
		{
			yield return StartCoroutine(common.WaitFrame());
			FitHair2HeadScript fit = uniqueAccs[c].GetComponent<FitHair2HeadScript>();
			if (fit != null && fit.NeedClone && fit.Cloned)
			{
				var parts = fit.GetHairPart(fit.HairObjectsRender[0]);
				for (int p = 0; p < parts.Length; p++)
				{
					MatInRenderScript matIn = parts[p].GetComponent<MatInRenderScript>();
					if (matIn != null)
					{
						parts[p].GetComponent<Renderer>().sharedMaterials = matIn.MatInReflect;
					}
				}
				parts = fit.GetHairPart(fit.HairObjects[0]);
				for (int p = 0; p < parts.Length; p++)
				{
					MatInRenderScript matIn = parts[p].GetComponent<MatInRenderScript>();
					if (matIn != null)
					{
						parts[p].GetComponent<Renderer>().sharedMaterials = matIn.MatInReflect;
					}
				}
				fit.HideViewFlipBake();
			}
			yield return StartCoroutine(common.WaitFrame());
		}
		for (int i = 0; i < facePaintMeshes.Length; i++)
		{
			facePaintMeshes[i].gameObject.SetActive(true);
		}
		// The intermediate area textures and aoTarget are destroyed only after OccImage has been
		// read from the composite.
		Destroy(faceHairAo);
		Destroy(faceHairAoA);
		Destroy(faceHairAoB);
		Destroy(faceOnlyAo);
		Destroy(hairAo);
		Destroy(aoTarget);
		yield return StartCoroutine(common.WaitFrame());

		tmpCam2D.enabled = false;
		// TestObj leaves layer 14 for layer 9 once the 2D captures are done.
		TestObj.gameObject.layer = 9;
		print("+++F+RenderPartAO");
		// The asset unload is yielded until it finishes, and then a full GC pass runs.
		yield return Resources.UnloadUnusedAssets();
		yield return StartCoroutine(common.WaitFrame());
		System.GC.Collect();
		yield return StartCoroutine(common.WaitIosSeconds());
	}
}
