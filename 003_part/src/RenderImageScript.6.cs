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
            /// Resumable coroutine body for one light, indexed by cmi. _state holds the step to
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
                            for (cly = 0; cly < cml.TheLights.Length; cly++)
                            {
                                if (cmi == cly)
                                {
                                    ((Behaviour)cml.TheLights[cly]).enabled = true;
                                    cml.TheLights[cly].shadows = LightShadows.Hard;
                                    cml.TheLights[cly].renderMode = LightRenderMode.ForcePixel;
                                }
                                else
                                {
                                    ((Behaviour)cml.TheLights[cly]).enabled = false;
                                    cml.TheLights[cly].shadows = LightShadows.None;
                                    cml.TheLights[cly].renderMode = LightRenderMode.ForceVertex;
                                }
                            }
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++++Light+", (object)cml.TheLights[cmi].renderMode));
                            // Wait one frame so the light changes are in effect before the first
                            // render.
                            return Yield(3, cml.StartCoroutine(common.WaitFrame()));
                        case 3:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1377++hair hide", (object)cmi));
                            // ShadowsOnly keeps hair, accessories and paint meshes casting onto
                            // the face while their own surfaces do not appear in the shadow
                            // captures.
                            for (cly = 0; cly < cml.HairObjs.Length; cly++)
                            {
                                ((Component)cml.HairObjs[cly]).GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            for (cly = 0; cly < cml.AccMeshs.Length; cly++)
                            {
                                ((Component)cml.AccMeshs[cly]).GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            for (cly = 0; cly < cml.PaintMeshs.Length; cly++)
                            {
                                ((Component)cml.PaintMeshs[cly]).GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                            }
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1390++Start cap shadow", (object)cmi));
                            ((Behaviour)cml.theCam).enabled = false;
                            ((Behaviour)((Component)cml.theCam).GetComponent<BlurOptimized>()).enabled = true;
                            // On iOS each step gets an extra frame wait. Elsewhere the code falls
                            // straight through to the next state in the same call.
                            if (common.isIos)
                            {
                                return Yield(4, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 4;
                            continue;
                        case 4:
                            // The light's starting rotation is saved here. Every tilt below is
                            // undone by restoring clz, so this must run before any RotateAround.
                            clz = ((Component)cml.TheLights[cmi]).transform.localRotation;
                            // The original culling mask is kept so it can be put back after the
                            // passes that switch the light to mask 256.
                            cma = cml.TheLights[cmi].cullingMask;
                            cml.FaceObj.material = cml.FaceShadowMat;
                            // cmb snapshots a mask value that is written to theCam2D.cullingMask
                            // after the shadow loop and after the hair capture.
                            cmb = 256;
                            if (common.isIos)
                            {
                                return Yield(5, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 5;
                            continue;
                        case 5:
                            // cly now becomes the shadow pass counter, 0 to 3. No loop reuses it
                            // between here and state 22, so the count survives every yield in
                            // between.
                            cly = 0;
                            return StartShadowPass();
                        case 6:
                            // Capture 1 of this tilt renders with the light's original culling
                            // mask.
                            MonoBehaviour.print((object)RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("+++1426+cap shadow 1+",
                                 (object)cml.ScaleFc), "w"), (object)clt));
                            cml.TheLights[cmi].cullingMask = cma;
                            return Yield(7, cml.StartCoroutine(common.WaitFrame()));
                        case 7:
                            // The scaled capture is presumably what fills TMPImage, which is
                            // copied right after. Its size is the Jmap size times ScaleFc, for
                            // example 512 x 512 at ScaleFc 2 gives 1024 x 1024.
                            return Yield(8, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, 1, (int)clt, (int)clu)));
                        case 8:
                            if (common.isIos)
                            {
                                return Yield(9, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 9;
                            continue;
                        case 9:
                            // TMPImage is copied because the next capture overwrites it. cmd keeps
                            // the original-mask shadow for this tilt.
                            cmd = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(10, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 10;
                            continue;
                        case 10:
                            // Capture 2 of the same tilt uses mask 256 only, so cme holds the
                            // shadow cast by that layer alone.
                            cml.TheLights[cmi].cullingMask = 256;
                            return Yield(11, cml.StartCoroutine(common.WaitFrame()));
                        case 11:
                            MonoBehaviour.print((object)"+++1443+cap shadow 2+");
                            if (common.isIos)
                            {
                                return Yield(12, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 12;
                            continue;
                        case 12:
                            return Yield(13, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, 1, (int)clt, (int)clu)));
                        case 13:
                            if (common.isIos)
                            {
                                return Yield(14, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 14;
                            continue;
                        case 14:
                            cme = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            return Yield(15, cml.StartCoroutine(common.WaitAndLongClear()));
                        case 15:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1453++cap shadow", (object)cmi));
                            ((Component)cml.FaceCropBase).gameObject.SetActive(true);
                            ((Component)cml.PlaneHair.parent).gameObject.SetActive(true);
                            if (common.isIos)
                            {
                                return Yield(16, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 16;
                            continue;
                        case 16:
                            ((Behaviour)cml.tmpCam2D).enabled = true;
                            // 16384 is bit 14, matching layer 14 given to TmpPlane below, so
                            // tmpCam2D renders only that plane.
                            cml.tmpCam2D.cullingMask = 16384;
                            if (common.isIos)
                            {
                                return Yield(17, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 17;
                            continue;
                        case 17:
                            ((Component)cml.TmpPlane).gameObject.layer = 14;
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().enabled = true;
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material = cml.ShadowGenMat;
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_MainTex",
                                 (Texture)cml.ShadowImage);
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_Decal1Color",
                                 (Texture)cmd);
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_Decal2Color",
                                 (Texture)cme);
                            // The frame wait lets the material and texture bindings take effect
                            // before the plane is rendered.
                            return Yield(18, cml.StartCoroutine(common.WaitFrame()));
                        case 18:
                            if (common.isIos)
                            {
                                return Yield(19, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 19;
                            continue;
                        case 19:
                            // Temporary target at render-area size with a 16-bit depth buffer and
                            // linear colour. It is returned with ReleaseTemporary once it has been
                            // read back.
                            cmf = RenderTexture.GetTemporary((int)clv, (int)clw, 16, RenderTextureFormat.ARGB32,
                                 RenderTextureReadWrite.Linear, 1);
                            cmf.name = "Cam2DRenderLightFull1893";
                            cml.tmpCam2D.targetTexture = cmf;
                            // Wait a frame so tmpCam2D has actually rendered into cmf before
                            // ReadPixels runs.
                            return Yield(20, cml.StartCoroutine(common.WaitFrame()));
                        case 20:
                            RenderTexture.active = cmf;
                            // ReadPixels reads from RenderTexture.active, so that must be set
                            // first. clx spans the full render area from the origin, and Apply
                            // uploads the CPU pixels to the GPU.
                            cml.ShadowImage.ReadPixels(clx, 0, 0);
                            cml.ShadowImage.Apply();
                            ((Behaviour)cml.tmpCam2D).enabled = false;
                            cml.tmpCam2D.targetTexture = null;
                            RenderTexture.ReleaseTemporary(cmf);
                            return Yield(21, cml.StartCoroutine(common.WaitFrame()));
                        case 21:
                            if (common.isIos)
                            {
                                return Yield(22, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 22;
                            continue;
                        case 22:
                            // Four tilt passes run in total. StartShadowPass chains back to state
                            // 6, so states 6 to 22 repeat once per tilt.
                            cly++;
                            if (cly < 4)
                            {
                                return StartShadowPass();
                            }
                            return Yield(23, cml.StartCoroutine(common.WaitAndLongClear()));
                        case 23:
                            // The pass loop has ended, so the camera mask, the light rotation and
                            // the blur effect are reset.
                            cml.theCam2D.cullingMask = cmb;
                            ((Component)cml.TheLights[cmi]).transform.localRotation = clz;
                            ((Behaviour)((Component)cml.theCam).GetComponent<BlurOptimized>()).enabled = false;
                            cml.theCam.targetTexture = null;
                            return Yield(24, cml.StartCoroutine(common.WaitFrame()));
                        case 24:
                            // Hair lighting is captured with a dimmed grey light. The light's real
                            // colour is applied again only after the fourth hair capture.
                            cml.TheLights[cmi].color = Color.gray * 0.5f;
                            cml.TheLights[cmi].cullingMask = cma;
                            cml.TheLights[cmi].renderMode = LightRenderMode.ForcePixel;
                            cml.FaceObj.material = cml.FlatBlackMat;
                            if (common.isIos)
                            {
                                return Yield(25, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 25;
                            continue;
                        case 25:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1514++hair show", (object)cmi));
                            // cmk is applied to the main camera's culling mask here. Hair and
                            // accessories cast shadows normally from now on, while paint meshes
                            // stop casting.
                            cml.theCam.cullingMask = cmk;
                            for (cly = 0; cly < cml.HairObjs.Length; cly++)
                            {
                                ((Component)cml.HairObjs[cly]).GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.On;
                            }
                            for (cly = 0; cly < cml.AccMeshs.Length; cly++)
                            {
                                ((Component)cml.AccMeshs[cly]).GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.On;
                            }
                            for (cly = 0; cly < cml.PaintMeshs.Length; cly++)
                            {
                                ((Component)cml.PaintMeshs[cly]).GetComponent<Renderer>().shadowCastingMode =
                                     ShadowCastingMode.Off;
                            }
                            return Yield(26, cml.StartCoroutine(common.WaitFrame()));
                        case 26:
                            // Hair tilt 1 is 15 degrees about the light's right axis.
                            cml.TheLights[cmi].cullingMask = cma;
                            ((Component)cml.TheLights[cmi]).transform.RotateAround(((Component)cml.TheLights[
                                cmi]).transform.position, ((Component)cml.TheLights[cmi]).transform.right,
                                 15);
                            return Yield(27, cml.StartCoroutine(common.WaitFrame()));
                        case 27:
                            return Yield(28, cml.StartCoroutine(common.WaitAndLongClear()));
                        case 28:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1544++cap hair1:", (object)cmi));
                            if (common.isIos)
                            {
                                return Yield(29, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 29;
                            continue;
                        case 29:
                            return Yield(30, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, cmj, (int)
                                 clt, (int)clu)));
                        case 30:
                            if (common.isIos)
                            {
                                return Yield(31, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 31;
                            continue;
                        case 31:
                            // cme holds the +15 right tilt and cmd (after the -30 step) the net
                            // -15 right tilt. cmg and cmh below do the same about the up axis.
                            // These map to _Hair1Map, _MainTex, _Hair2Map and _Hair3Map.
                            cme = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(32, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 32;
                            continue;
                        // A -30 turn from the +15 position gives a net tilt of -15.
                        case 32:
                            ((Component)cml.TheLights[cmi]).transform.RotateAround(((Component)cml.TheLights[
                                cmi]).transform.position, ((Component)cml.TheLights[cmi]).transform.right,
                                 -30);
                            return Yield(33, cml.StartCoroutine(common.WaitFrame()));
                        case 33:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1556++cap hair2:", (object)cmi));
                            return Yield(34, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, cmj, (int)
                                 clt, (int)clu)));
                        case 34:
                            if (common.isIos)
                            {
                                return Yield(35, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 35;
                            continue;
                        case 35:
                            cmd = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(36, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 36;
                            continue;
                        // Restoring clz before turning about up keeps the right-axis tilt from
                        // adding to this one.
                        case 36:
                            ((Component)cml.TheLights[cmi]).transform.localRotation = clz;
                            ((Component)cml.TheLights[cmi]).transform.RotateAround(((Component)cml.TheLights[
                                cmi]).transform.position, ((Component)cml.TheLights[cmi]).transform.up,
                                 15);
                            return Yield(37, cml.StartCoroutine(common.WaitFrame()));
                        case 37:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1563++cap hair3:", (object)cmi));
                            return Yield(38, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, cmj, (int)
                                 clt, (int)clu)));
                        case 38:
                            if (common.isIos)
                            {
                                return Yield(39, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 39;
                            continue;
                        case 39:
                            cmg = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(40, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 40;
                            continue;
                        case 40:
                            ((Component)cml.TheLights[cmi]).transform.RotateAround(((Component)cml.TheLights[
                                cmi]).transform.position, ((Component)cml.TheLights[cmi]).transform.up,
                                 -30);
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1571++cap hair4:", (object)cmi));
                            if (common.isIos)
                            {
                                return Yield(41, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 41;
                            continue;
                        case 41:
                            return Yield(42, cml.StartCoroutine(cml.ScaleCapAndBack_y(cml.theCam, cmj, (int)
                                 clt, (int)clu)));
                        case 42:
                            if (common.isIos)
                            {
                                return Yield(43, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 43;
                            continue;
                        case 43:
                            cmh = UnityEngine.Object.Instantiate<Texture2D>(cml.TMPImage);
                            if (common.isIos)
                            {
                                return Yield(44, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 44;
                            continue;
                        case 44:
                            ((Component)cml.TheLights[cmi]).transform.localRotation = clz;
                            // All hair captures are done, so the saved rotation and this light's
                            // configured colour are restored.
                            cml.TheLights[cmi].color = cml.LightColors[cmi];
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1579++cap hair", (object)cmi));
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().enabled = true;
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material = cml.HairLightMat;
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_MainTex", (Texture)cmd);
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_Hair1Map", (Texture)cme);
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_Hair2Map", (Texture)cmg);
                            ((Component)cml.TmpPlane).GetComponent<Renderer>().material.SetTexture("_Hair3Map", (Texture)cmh);
                            ((Behaviour)cml.tmpCam2D).enabled = true;
                            cml.tmpCam2D.cullingMask = 16384;
                            // The plane takes the hair plane's scale so the combined image covers
                            // the same area as PlaneHair.
                            cml.TmpPlane.localScale = cml.PlaneHair.localScale;
                            if (common.isIos)
                            {
                                return Yield(45, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 45;
                            continue;
                        case 45:
                            MonoBehaviour.print((object)(cml.TmpPlane.localScale * 20));
                            MonoBehaviour.print((object)cml.RenderArea);
                            return Yield(46, cml.StartCoroutine(common.WaitAndLongClear()));
                        case 46:
                            // Destination for the combined hair light. It has no mipmaps, and its
                            // size is the render area times ScaleFc, the same as the readback rect
                            // clx.
                            cml.HairImage = new Texture2D((int)clv, (int)clw, TextureFormat.RGB24, false, true);
                            cml.HairImage.name = "HairImage";
                            return Yield(47, cml.StartCoroutine(common.WaitFrame()));
                        case 47:
                            if (common.isIos)
                            {
                                return Yield(48, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 48;
                            continue;
                        case 48:
                            if (common.isIos)
                            {
                                return Yield(49, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 49;
                            continue;
                        case 49:
                            if (common.isIos)
                            {
                                return Yield(50, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 50;
                            continue;
                        case 50:
                            cmf = RenderTexture.GetTemporary((int)clv, (int)clw, 16, RenderTextureFormat.ARGB32,
                                 RenderTextureReadWrite.Linear, 1);
                            cml.tmpCam2D.targetTexture = cmf;
                            MonoBehaviour.print((object)"+++1604+HairImage");
                            return Yield(51, cml.StartCoroutine(common.WaitFrame()));
                        case 51:
                            RenderTexture.active = cmf;
                            // The active target must be the temporary texture during ReadPixels.
                            // It is cleared afterwards so later rendering does not read a released
                            // texture.
                            cml.HairImage.ReadPixels(clx, 0, 0);
                            cml.HairImage.Apply();
                            RenderTexture.active = null;
                            cml.tmpCam2D.targetTexture = null;
                            RenderTexture.ReleaseTemporary(cmf);
                            if (common.isIos)
                            {
                                return Yield(52, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 52;
                            continue;
                        case 52:
                            if (common.isIos)
                            {
                                return Yield(53, cml.StartCoroutine(common.WaitFrame()));
                            }
                            resume = 53;
                            continue;
                        case 53:
                            cml.theCam2D.cullingMask = cmb;
                            ((Behaviour)cml.tmpCam2D).enabled = false;
                            MonoBehaviour.print((object)"+++F+HairImage");
                            return Yield(54, cml.StartCoroutine(common.WaitFrame()));
                        case 54:
                            // A copy is stored per light index, so HairImage can be replaced on
                            // the next run without changing earlier results. Apply(false) uploads
                            // without rebuilding mipmaps.
                            cml.HairLightImage[cmi] = UnityEngine.Object.Instantiate<Texture2D>(cml.HairImage);
                            cml.HairLightImage[cmi].Apply(false);
                            cml.HairLightImage[cmi].name = RuntimeServices.op_Addition("HairLightImage",
                                 (object)cmi);
                            // The four hair captures are no longer needed once combined, so they
                            // are destroyed to free their texture memory.
                            UnityEngine.Object.Destroy((UnityEngine.Object)cmd);
                            UnityEngine.Object.Destroy((UnityEngine.Object)cme);
                            UnityEngine.Object.Destroy((UnityEngine.Object)cmg);
                            UnityEngine.Object.Destroy((UnityEngine.Object)cmh);
                            return Yield(55, cml.StartCoroutine(common.WaitFrame()));
                        case 55:
                            return Yield(56, cml.StartCoroutine(common.WaitIosSeconds()));
                        case 56:
                            // Unused assets are unloaded first and the managed heap is collected
                            // next, with iOS waits around both.
                            return Yield(57, Resources.UnloadUnusedAssets());
                        case 57:
                            System.GC.Collect();
                            return Yield(58, cml.StartCoroutine(common.WaitIosSeconds()));
                        case 58:
                            YieldDefault(1);
                            return false;
                        default:
                            MonoBehaviour.print((object)RuntimeServices.op_Addition("++1349++Start cap hair", (object)cmi));
                            // The capture size comes from Jmap and the readback size from
                            // RenderArea, both scaled by ScaleFc. For example, a 300 x 400 area at
                            // ScaleFc 2 gives a 600 x 800 read rect.
                            cls = ((Component)cml).GetComponent<hh>().Jmap;
                            clt = ((Texture)cls).width * cml.ScaleFc;
                            clu = ((Texture)cls).height * cml.ScaleFc;
                            clv = cml.RenderArea.width * cml.ScaleFc;
                            clw = cml.RenderArea.height * cml.ScaleFc;
                            clx = new Rect(0, 0, clv, clw);
                            // The face uses the baked material until the shadow passes switch it
                            // to FaceShadowMat.
                            cml.FaceObj.sharedMaterial = cml.FaceBakedMat;
                            return Yield(2, cml.StartCoroutine(common.WaitAndLongClear()));
                    }
                }
            }

            /// <summary>
            /// Applies the tilt for shadow pass cly, then waits and resumes at state 6. cmc copies
            /// the counter so the tilt choice does not depend on later changes to cly.
            /// </summary>
            private bool StartShadowPass()
            {
                cmc = cly;
                Transform lightTransform = ((Component)cml.TheLights[cmi]).transform;
                // Pass 0 tilts +15 about the right axis.
                if (cmc == 0)
                {
                    lightTransform.RotateAround(lightTransform.position, lightTransform.right, 15);
                }
                else if (cmc == 1)
                {
                    // Pass 1 builds on pass 0, so -30 leaves a net -15 about the right axis.
                    lightTransform.RotateAround(lightTransform.position, lightTransform.right, -30);
                }
                else if (cmc == 2)
                {
                    // Pass 2 first resets to the saved rotation so the right-axis tilt is dropped,
                    // then tilts +15 about the up axis.
                    lightTransform.localRotation = clz;
                    lightTransform.RotateAround(lightTransform.position, lightTransform.up, 15);
                }
                else if (cmc == 3)
                {
                    // Pass 3 builds on pass 2, giving a net -15 about the up axis. Passes never
                    // reset the rotation after pass 3; state 23 does that.
                    lightTransform.RotateAround(lightTransform.position, lightTransform.up, -30);
                }
                return Yield(6, cml.StartCoroutine(common.WaitAndLongClear()));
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
