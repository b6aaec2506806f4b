using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using Boo.Lang.Runtime;
using UnityStandardAssets.ImageEffects;


public partial class RenderImageScript : MonoBehaviour
{
    internal sealed partial class PartLightFullGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal sealed partial class PartLightFullEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Resumable coroutine body for one light, indexed by lightIndex. _state holds the step to
            /// resume at. State 1 means finished, and any unlisted state (including the first call)
            /// runs the setup in the default branch.
            /// </summary>
            public override bool MoveNext()
            {
                // A local copy lets steps that skip a wait set resume and continue within the same
                // MoveNext call, without returning to Unity.
                int resume = _state;
                while (true)
                {
                    switch (resume)
                    {
                        // Terminal state: once the last step has yielded the default, further
                        // MoveNext calls report completion.
                        case 1:
                            return false;
                        case 2:
                            // Only the captured light stays enabled, with hard per-pixel shadows.
                            // All others are disabled, shadowless and vertex-lit so they add
                            // nothing to the captures.
                            for (i = 0; i < owner.TheLights.Length; i++)
                            {
                                if (lightIndex == i)
                                {
                                    owner.TheLights[i].enabled = true;
                                    owner.TheLights[i].shadows = LightShadows.Hard;
                                    owner.TheLights[i].renderMode = LightRenderMode.ForcePixel;
                                }
                                else
                                {
                                    owner.TheLights[i].enabled = false;
                                    owner.TheLights[i].shadows = LightShadows.None;
                                    owner.TheLights[i].renderMode = LightRenderMode.ForceVertex;
                                }
                            }
                            MonoBehaviour.print(RuntimeServices.op_Addition("++++Light+", owner.TheLights[lightIndex].renderMode));
                            // Wait one frame so the light changes are in effect before the first
                            // render.
                            return Yield(3, owner.StartCoroutine(common.WaitFrame()));
                        case 3:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1377++hair hide", lightIndex));
                            // ShadowsOnly keeps hair, accessories and paint meshes casting onto
                            // the face while their own surfaces do not appear in the shadow
                            // captures.
                            for (i = 0; i < owner.HairObjs.Length; i++)
                            {
                                owner.HairObjs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            for (i = 0; i < owner.AccMeshs.Length; i++)
                            {
                                owner.AccMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            for (i = 0; i < owner.PaintMeshs.Length; i++)
                            {
                                owner.PaintMeshs[i].GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1390++Start cap shadow", lightIndex));
                            owner.theCam.enabled = false;
                            owner.theCam.GetComponent<BlurOptimized>().enabled = true;
                            // On iOS each step gets an extra frame wait. Elsewhere the code falls
                            // straight through to the next state in the same call.
                            if (common.isIos)
                            {
                                return Yield(4, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 4;
                            continue;
                        case 4:
                            // The light's starting rotation is saved here. Every tilt below is
                            // undone by restoring savedRotation, so this must run before any RotateAround.
                            savedRotation = owner.TheLights[lightIndex].transform.localRotation;
                            // The original culling mask is kept so it can be put back after the
                            // passes that switch the light to mask 256.
                            lightCullingMask = owner.TheLights[lightIndex].cullingMask;
                            owner.FaceObj.material = owner.FaceShadowMat;
                            // cam2DCullingMask snapshots a mask value that is written to theCam2D.cullingMask
                            // after the shadow loop and after the hair capture.
                            cam2DCullingMask = 256;
                            if (common.isIos)
                            {
                                return Yield(5, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 5;
                            continue;
                        case 5:
                            // i now becomes the shadow pass counter, 0 to 3. No loop reuses it
                            // between here and state 22, so the count survives every yield in
                            // between.
                            i = 0;
                            return StartShadowPass();
                        case 6:
                            // Capture 1 of this tilt renders with the light's original culling
                            // mask.
                            MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+++1426+cap shadow 1+",
                                 owner.ScaleFc), "w"), jmapWidth));
                            owner.TheLights[lightIndex].cullingMask = lightCullingMask;
                            return Yield(7, owner.StartCoroutine(common.WaitFrame()));
                        case 7:
                            // The scaled capture is presumably what fills TMPImage, which is
                            // copied right after. Its size is the Jmap size times ScaleFc, for
                            // example 512 x 512 at ScaleFc 2 gives 1024 x 1024.
                            return Yield(8, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, 1, (int)jmapWidth, (int)jmapHeight)));
                        case 8:
                            if (common.isIos)
                            {
                                return Yield(9, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 9;
                            continue;
                        case 9:
                            // TMPImage is copied because the next capture overwrites it. captureA keeps
                            // the original-mask shadow for this tilt.
                            captureA = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(10, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 10;
                            continue;
                        case 10:
                            // Capture 2 of the same tilt uses mask 256 only, so captureB holds the
                            // shadow cast by that layer alone.
                            owner.TheLights[lightIndex].cullingMask = 256;
                            return Yield(11, owner.StartCoroutine(common.WaitFrame()));
                        case 11:
                            MonoBehaviour.print("+++1443+cap shadow 2+");
                            if (common.isIos)
                            {
                                return Yield(12, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 12;
                            continue;
                        case 12:
                            return Yield(13, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, 1, (int)jmapWidth, (int)jmapHeight)));
                        case 13:
                            if (common.isIos)
                            {
                                return Yield(14, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 14;
                            continue;
                        case 14:
                            captureB = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            return Yield(15, owner.StartCoroutine(common.WaitAndLongClear()));
                        case 15:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1453++cap shadow", lightIndex));
                            owner.FaceCropBase.gameObject.SetActive(true);
                            owner.PlaneHair.parent.gameObject.SetActive(true);
                            if (common.isIos)
                            {
                                return Yield(16, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 16;
                            continue;
                        case 16:
                            owner.tmpCam2D.enabled = true;
                            // 16384 is bit 14, matching layer 14 given to TmpPlane below, so
                            // tmpCam2D renders only that plane.
                            owner.tmpCam2D.cullingMask = 16384;
                            if (common.isIos)
                            {
                                return Yield(17, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 17;
                            continue;
                        case 17:
                            owner.TmpPlane.gameObject.layer = 14;
                            owner.TmpPlane.GetComponent<Renderer>().enabled = true;
                            owner.TmpPlane.GetComponent<Renderer>().material = owner.ShadowGenMat;
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_MainTex",
                                 owner.ShadowImage);
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Decal1Color",
                                 captureA);
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Decal2Color",
                                 captureB);
                            // The frame wait lets the material and texture bindings take effect
                            // before the plane is rendered.
                            return Yield(18, owner.StartCoroutine(common.WaitFrame()));
                        case 18:
                            if (common.isIos)
                            {
                                return Yield(19, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 19;
                            continue;
                        case 19:
                            // Temporary target at render-area size with a 16-bit depth buffer and
                            // linear colour. It is returned with ReleaseTemporary once it has been
                            // read back.
                            tempTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32,
                                 RenderTextureReadWrite.Linear, 1);
                            tempTarget.name = "Cam2DRenderLightFull1893";
                            owner.tmpCam2D.targetTexture = tempTarget;
                            // Wait a frame so tmpCam2D has actually rendered into tempTarget before
                            // ReadPixels runs.
                            return Yield(20, owner.StartCoroutine(common.WaitFrame()));
                        case 20:
                            RenderTexture.active = tempTarget;
                            // ReadPixels reads from RenderTexture.active, so that must be set
                            // first. areaRect spans the full render area from the origin, and Apply
                            // uploads the CPU pixels to the GPU.
                            owner.ShadowImage.ReadPixels(areaRect, 0, 0);
                            owner.ShadowImage.Apply();
                            owner.tmpCam2D.enabled = false;
                            owner.tmpCam2D.targetTexture = null;
                            RenderTexture.ReleaseTemporary(tempTarget);
                            return Yield(21, owner.StartCoroutine(common.WaitFrame()));
                        case 21:
                            if (common.isIos)
                            {
                                return Yield(22, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 22;
                            continue;
                        case 22:
                            // Four tilt passes run in total. StartShadowPass chains back to state
                            // 6, so states 6 to 22 repeat once per tilt.
                            i++;
                            if (i < 4)
                            {
                                return StartShadowPass();
                            }
                            return Yield(23, owner.StartCoroutine(common.WaitAndLongClear()));
                        case 23:
                            // The pass loop has ended, so the camera mask, the light rotation and
                            // the blur effect are reset.
                            owner.theCam2D.cullingMask = cam2DCullingMask;
                            owner.TheLights[lightIndex].transform.localRotation = savedRotation;
                            owner.theCam.GetComponent<BlurOptimized>().enabled = false;
                            owner.theCam.targetTexture = null;
                            return Yield(24, owner.StartCoroutine(common.WaitFrame()));
                        case 24:
                            // Hair lighting is captured with a dimmed grey light. The light's real
                            // colour is applied again only after the fourth hair capture.
                            owner.TheLights[lightIndex].color = Color.gray * 0.5f;
                            owner.TheLights[lightIndex].cullingMask = lightCullingMask;
                            owner.TheLights[lightIndex].renderMode = LightRenderMode.ForcePixel;
                            owner.FaceObj.material = owner.FlatBlackMat;
                            if (common.isIos)
                            {
                                return Yield(25, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 25;
                            continue;
                        case 25:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1514++hair show", lightIndex));
                            // preCamCullMask is applied to the main camera's culling mask here. Hair and
                            // accessories cast shadows normally from now on, while paint meshes
                            // stop casting.
                            owner.theCam.cullingMask = preCamCullMask;
                            for (i = 0; i < owner.HairObjs.Length; i++)
                            {
                                owner.HairObjs[i].GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.On;
                            }
                            for (i = 0; i < owner.AccMeshs.Length; i++)
                            {
                                owner.AccMeshs[i].GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.On;
                            }
                            for (i = 0; i < owner.PaintMeshs.Length; i++)
                            {
                                owner.PaintMeshs[i].GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.Off;
                            }
                            return Yield(26, owner.StartCoroutine(common.WaitFrame()));
                        case 26:
                            // Hair tilt 1 is 15 degrees about the light's right axis.
                            owner.TheLights[lightIndex].cullingMask = lightCullingMask;
                            owner.TheLights[lightIndex].transform.RotateAround(owner.TheLights[
                                lightIndex].transform.position, owner.TheLights[lightIndex].transform.right,
                                 15);
                            return Yield(27, owner.StartCoroutine(common.WaitFrame()));
                        case 27:
                            return Yield(28, owner.StartCoroutine(common.WaitAndLongClear()));
                        case 28:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1544++cap hair1:", lightIndex));
                            if (common.isIos)
                            {
                                return Yield(29, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 29;
                            continue;
                        case 29:
                            return Yield(30, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, scaleFactor, (int)
                                 jmapWidth, (int)jmapHeight)));
                        case 30:
                            if (common.isIos)
                            {
                                return Yield(31, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 31;
                            continue;
                        case 31:
                            // captureB holds the +15 right tilt and captureA (after the -30 step) the net
                            // -15 right tilt. captureC and captureD below do the same about the up axis.
                            // These map to _Hair1Map, _MainTex, _Hair2Map and _Hair3Map.
                            captureB = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(32, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 32;
                            continue;
                        // A -30 turn from the +15 position gives a net tilt of -15.
                        case 32:
                            owner.TheLights[lightIndex].transform.RotateAround(owner.TheLights[
                                lightIndex].transform.position, owner.TheLights[lightIndex].transform.right,
                                 -30);
                            return Yield(33, owner.StartCoroutine(common.WaitFrame()));
                        case 33:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1556++cap hair2:", lightIndex));
                            return Yield(34, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, scaleFactor, (int)
                                 jmapWidth, (int)jmapHeight)));
                        case 34:
                            if (common.isIos)
                            {
                                return Yield(35, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 35;
                            continue;
                        case 35:
                            captureA = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(36, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 36;
                            continue;
                        // Restoring savedRotation before turning about up keeps the right-axis tilt from
                        // adding to this one.
                        case 36:
                            owner.TheLights[lightIndex].transform.localRotation = savedRotation;
                            owner.TheLights[lightIndex].transform.RotateAround(owner.TheLights[
                                lightIndex].transform.position, owner.TheLights[lightIndex].transform.up,
                                 15);
                            return Yield(37, owner.StartCoroutine(common.WaitFrame()));
                        case 37:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1563++cap hair3:", lightIndex));
                            return Yield(38, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, scaleFactor, (int)
                                 jmapWidth, (int)jmapHeight)));
                        case 38:
                            if (common.isIos)
                            {
                                return Yield(39, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 39;
                            continue;
                        case 39:
                            captureC = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(40, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 40;
                            continue;
                        case 40:
                            owner.TheLights[lightIndex].transform.RotateAround(owner.TheLights[
                                lightIndex].transform.position, owner.TheLights[lightIndex].transform.up,
                                 -30);
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1571++cap hair4:", lightIndex));
                            if (common.isIos)
                            {
                                return Yield(41, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 41;
                            continue;
                        case 41:
                            return Yield(42, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, scaleFactor, (int)
                                 jmapWidth, (int)jmapHeight)));
                        case 42:
                            if (common.isIos)
                            {
                                return Yield(43, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 43;
                            continue;
                        case 43:
                            captureD = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(44, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 44;
                            continue;
                        case 44:
                            owner.TheLights[lightIndex].transform.localRotation = savedRotation;
                            // All hair captures are done, so the saved rotation and this light's
                            // configured colour are restored.
                            owner.TheLights[lightIndex].color = owner.LightColors[lightIndex];
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1579++cap hair", lightIndex));
                            owner.TmpPlane.GetComponent<Renderer>().enabled = true;
                            owner.TmpPlane.GetComponent<Renderer>().material = owner.HairLightMat;
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_MainTex", captureA);
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair1Map", captureB);
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair2Map", captureC);
                            owner.TmpPlane.GetComponent<Renderer>().material.SetTexture("_Hair3Map", captureD);
                            owner.tmpCam2D.enabled = true;
                            owner.tmpCam2D.cullingMask = 16384;
                            // The plane takes the hair plane's scale so the combined image covers
                            // the same area as PlaneHair.
                            owner.TmpPlane.localScale = owner.PlaneHair.localScale;
                            if (common.isIos)
                            {
                                return Yield(45, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 45;
                            continue;
                        case 45:
                            MonoBehaviour.print(owner.TmpPlane.localScale * 20);
                            MonoBehaviour.print(owner.RenderArea);
                            return Yield(46, owner.StartCoroutine(common.WaitAndLongClear()));
                        case 46:
                            // Destination for the combined hair light. It has no mipmaps, and its
                            // size is the render area times ScaleFc, the same as the readback rect
                            // areaRect.
                            owner.HairImage = new Texture2D((int)areaWidth, (int)areaHeight, TextureFormat.RGB24, false, true);
                            owner.HairImage.name = "HairImage";
                            return Yield(47, owner.StartCoroutine(common.WaitFrame()));
                        case 47:
                            if (common.isIos)
                            {
                                return Yield(48, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 48;
                            continue;
                        case 48:
                            if (common.isIos)
                            {
                                return Yield(49, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 49;
                            continue;
                        case 49:
                            if (common.isIos)
                            {
                                return Yield(50, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 50;
                            continue;
                        case 50:
                            tempTarget = RenderTexture.GetTemporary((int)areaWidth, (int)areaHeight, 16, RenderTextureFormat.ARGB32,
                                 RenderTextureReadWrite.Linear, 1);
                            owner.tmpCam2D.targetTexture = tempTarget;
                            MonoBehaviour.print("+++1604+HairImage");
                            return Yield(51, owner.StartCoroutine(common.WaitFrame()));
                        case 51:
                            RenderTexture.active = tempTarget;
                            // The active target must be the temporary texture during ReadPixels.
                            // It is cleared afterwards so later rendering does not read a released
                            // texture.
                            owner.HairImage.ReadPixels(areaRect, 0, 0);
                            owner.HairImage.Apply();
                            RenderTexture.active = null;
                            owner.tmpCam2D.targetTexture = null;
                            RenderTexture.ReleaseTemporary(tempTarget);
                            if (common.isIos)
                            {
                                return Yield(52, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 52;
                            continue;
                        case 52:
                            if (common.isIos)
                            {
                                return Yield(53, owner.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 53;
                            continue;
                        case 53:
                            owner.theCam2D.cullingMask = cam2DCullingMask;
                            owner.tmpCam2D.enabled = false;
                            MonoBehaviour.print("+++F+HairImage");
                            return Yield(54, owner.StartCoroutine(common.WaitFrame()));
                        case 54:
                            // A copy is stored per light index, so HairImage can be replaced on
                            // the next run without changing earlier results. Apply(false) uploads
                            // without rebuilding mipmaps.
                            owner.HairLightImage[lightIndex] = UnityEngine.Object.Instantiate<Texture2D>(owner.HairImage);
                            owner.HairLightImage[lightIndex].Apply(false);
                            owner.HairLightImage[lightIndex].name = RuntimeServices.op_Addition("HairLightImage",
                                 lightIndex);
                            // The four hair captures are no longer needed once combined, so they
                            // are destroyed to free their texture memory.
                            UnityEngine.Object.Destroy(captureA);
                            UnityEngine.Object.Destroy(captureB);
                            UnityEngine.Object.Destroy(captureC);
                            UnityEngine.Object.Destroy(captureD);
                            return Yield(55, owner.StartCoroutine(common.WaitFrame()));
                        case 55:
                            return Yield(56, owner.StartCoroutine(common.WaitIosSeconds()));
                        case 56:
                            // Unused assets are unloaded first and the managed heap is collected
                            // next, with iOS waits around both.
                            return Yield(57, Resources.UnloadUnusedAssets());
                        case 57:
                            System.GC.Collect();
                            return Yield(58, owner.StartCoroutine(common.WaitIosSeconds()));
                        case 58:
                            YieldDefault(1);
                            return false;
                        default:
                            MonoBehaviour.print(RuntimeServices.op_Addition("++1349++Start cap hair", lightIndex));
                            // The capture size comes from Jmap and the readback size from
                            // RenderArea, both scaled by ScaleFc. For example, a 300 x 400 area at
                            // ScaleFc 2 gives a 600 x 800 read rect.
                            jmap = owner.GetComponent<hh>().Jmap;
                            jmapWidth = jmap.width * owner.ScaleFc;
                            jmapHeight = jmap.height * owner.ScaleFc;
                            areaWidth = owner.RenderArea.width * owner.ScaleFc;
                            areaHeight = owner.RenderArea.height * owner.ScaleFc;
                            areaRect = new Rect(0, 0, areaWidth, areaHeight);
                            // The face uses the baked material until the shadow passes switch it
                            // to FaceShadowMat.
                            owner.FaceObj.sharedMaterial = owner.FaceBakedMat;
                            return Yield(2, owner.StartCoroutine(common.WaitAndLongClear()));
                    }
                }
            }

            /// <summary>
            /// Applies the tilt for shadow pass i, then waits and resumes at state 6. shadowPass copies
            /// the counter so the tilt choice does not depend on later changes to i.
            /// </summary>
            private bool StartShadowPass()
            {
                shadowPass = i;
                Transform lightTransform = owner.TheLights[lightIndex].transform;
                // Pass 0 tilts +15 about the right axis.
                if (shadowPass == 0)
                {
                    lightTransform.RotateAround(lightTransform.position, lightTransform.right, 15);
                }
                else if (shadowPass == 1)
                {
                    // Pass 1 builds on pass 0, so -30 leaves a net -15 about the right axis.
                    lightTransform.RotateAround(lightTransform.position, lightTransform.right, -30);
                }
                else if (shadowPass == 2)
                {
                    // Pass 2 first resets to the saved rotation so the right-axis tilt is dropped,
                    // then tilts +15 about the up axis.
                    lightTransform.localRotation = savedRotation;
                    lightTransform.RotateAround(lightTransform.position, lightTransform.up, 15);
                }
                else if (shadowPass == 3)
                {
                    // Pass 3 builds on pass 2, giving a net -15 about the up axis. Passes never
                    // reset the rotation after pass 3; state 23 does that.
                    lightTransform.RotateAround(lightTransform.position, lightTransform.up, -30);
                }
                return Yield(6, owner.StartCoroutine(common.WaitAndLongClear()));
            }
        }
    }
#if OTHER_VERSION
    [Serializable]
    internal sealed partial class ImageAOQuickGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {

        internal RenderImageScript script;

        /// <summary>
        /// Keeps the owning script so every enumerator it creates works on the same component.
        /// </summary>
        public ImageAOQuickGenerator(RenderImageScript self_)
        {
            script = self_;

        }

        /// <summary>
        /// Each enumeration gets a new ImageAOQuickEnumerator with its own field state, so enumerating again starts
        /// over instead of resuming.
        /// </summary>
        public override IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new RenderImageScript.ImageAOQuickGenerator.ImageAOQuickEnumerator(script);
        }

        [Serializable]
        internal sealed partial class ImageAOQuickEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {

            internal int index;

            internal Texture2D baseTexture;

            internal Vector3[] vertices;

            internal float value1;

            internal float value2;

            internal float value3;

            internal float value4;

            internal float value5;

            internal float value6;


            internal CameraClearFlags clearFlags;

            internal int cullingMask;

            internal Transform targetTransform;

            internal FitHair2HeadScript fitHair2Head;

            internal ComplexAcc complexAcc;

            internal bool flag;

            internal Material[] materials;

            internal Material[] savedMaterials;

            internal Color[] colors;

            internal int loopIndex;

            internal int innerIndex;

            internal Transform[] transforms;


            internal Transform[] childTransforms;

            internal int count;

            internal Color[] savedColors;

            internal Material material;

            internal bool[] flags;

            internal Color color;

            internal Cubemap cubemap;

            internal Texture2D texture1;

            internal Texture2D texture2;

            internal Texture2D texture3;

            internal Texture2D texture4;

            internal Color[] pixels;

            internal int pixelIndex;

            internal Color color1;

            internal Color color2;

            internal GameObject tempObject;

            internal MatInRenderScript matInRender;

            internal RenderTexture renderTexture;

            internal Rect readRect;

            internal Transform[] otherTransforms;

            internal Quaternion rotation;

            internal int index1;

            internal int index2;

            internal int index3;

            internal int index4;

            internal int index5;

            internal int index6;

            internal Color[] pixels1;

            internal Color[] pixels2;

            internal Color[] pixels3;

            internal Vector3 vector1;

            internal Vector3 vector2;

            internal float value7;

            internal int index7;

            internal int index8;

            internal Vector3 vector3;

            internal float value8;

            internal Vector3 vector4;

            internal Vector3 vector5;

            internal Renderer targetRenderer;

            internal Material rendererMaterial;

            internal string shaderName;

            internal Shader shader;

            internal Material material1;

            internal Material material2;

            internal int index9;

            internal float value9;

            internal Vector3 vector6;

            internal float value10;

            internal Vector3 vector7;


            internal RenderImageScript script;

            public ImageAOQuickEnumerator(RenderImageScript self_)
            {
                script = self_;

            }
        }
    }
#endif
}
