using System;
using Boo.Lang;
using UnityEngine;

public partial class RenderImageScript : MonoBehaviour
{
#if OTHER_VERSION
    internal sealed partial class SolveLightGenerator
    {
        internal sealed partial class SolveLightEnumerator
        {
            public override bool MoveNext()
            {
                // The states chain from the initial setup (no case) to state 10 in order. A
                // missing HoldFrame or WaitFrame between them means a ReadPixels may capture a
                // frame that has not been rendered yet.
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // On iOS one extra frame is waited before the normal render target is
                        // bound.
                        if (common.isIos)
                        {
                            return Yield(3, owner.StartCoroutine(common.WaitFrame()));
                        }
                        return RenderNormalPic();
                    case 3:
                        return RenderNormalPic();
                    case 4:
                        // ReadPixels copies from RenderTexture.active, so the temporary texture
                        // must be made active first.
                        RenderTexture.active = normalTarget;
                        owner.DirLightNormalPic.ReadPixels(new Rect(0f, 0f, picWidth, picHeight), 0, 0);
                        owner.DirLightNormalPic.Apply();
                        return Yield(5, owner.StartCoroutine(common.HoldFrame()));
                    case 5:
                        // The camera is detached and the temporary released only after HoldFrame,
                        // so the texture stays valid until the read finishes.
                        owner.theCam.targetTexture = null;
                        RenderTexture.active = null;
                        RenderTexture.ReleaseTemporary(normalTarget);
                        owner.theCam.enabled = false;
                        tmpCam2DObject = UnityEngine.Object.Instantiate(owner.theCam2D.gameObject, owner.theCam2D.transform.position, owner.theCam2D.transform.rotation);
                        owner.TmpPlane = UnityEngine.Object.Instantiate(owner.PlaneHair, owner.PlaneHair.position, owner.PlaneHair.rotation);
                        owner.TmpPlane.SetParent(owner.PlaneHair.parent);
                        // Layer 14 matches cullingMask 16384 (1 << 14) set below, so tmpCam2D
                        // renders only the temporary plane.
                        owner.TmpPlane.gameObject.layer = 14;
                        owner.TmpPlane.localPosition = new Vector3(0f, 0f, 0f);
                        owner.TmpPlane.GetComponent<Renderer>().enabled = true;
                        owner.TmpPlane.GetComponent<Renderer>().sharedMaterial = owner.SolveLightMat;
                        owner.SolveLightMat.SetTexture("_MainTex", jmap);
                        owner.SolveLightMat.SetTexture("_Normal", owner.DirLightNormalPic);
                        owner.tmpCam2D = tmpCam2DObject.GetComponent<Camera>();
                        owner.tmpCam2D.transform.SetParent(owner.PlaneHair.parent);
                        owner.tmpCam2D.transform.localPosition = new Vector3(0f, 0f, 10f);
                        // This fits the plane into the orthographic view. An orthographic size of
                        // scale.z * 5 covers the 10-unit default plane at that scale.
                        owner.tmpCam2D.orthographicSize = owner.TmpPlane.localScale.z * 5;
                        owner.tmpCam2D.enabled = true;
                        owner.tmpCam2D.cullingMask = 16384;
                        // A transparent background keeps the alpha of unrendered pixels at zero in
                        // each light picture.
                        owner.tmpCam2D.backgroundColor = new Color(0f, 0f, 0f, 0f);
                        owner.tmpCam2D.transform.parent.parent.gameObject.SetActive(true);
                        lightPic = new Texture2D((int)picWidth, (int)picHeight, TextureFormat.ARGB32, false, true);
                        return Yield(6, owner.StartCoroutine(common.HoldFrame()));
                    case 6:
                        i = 0;
                        return NextLightPic();
                    case 7:
                        lightTarget = RenderTexture.GetTemporary((int)picWidth, (int)picHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                        lightTarget.name = "Cam2DRenderSolveLight792";
                        lightTarget.hideFlags = HideFlags.None;
                        owner.tmpCam2D.targetTexture = lightTarget;
                        return Yield(8, owner.StartCoroutine(common.WaitFrame()));
                    case 8:
                        RenderTexture.active = lightTarget;
                        lightPic.ReadPixels(new Rect(0f, 0f, picWidth, picHeight), 0, 0);
                        lightPic.Apply();
                        // lightPic is reused on every pass, so a copy is stored for each direction.
                        // These copies are destroyed in case 10.
                        owner.DirLightPic[i] = UnityEngine.Object.Instantiate(lightPic);
                        RenderTexture.active = null;
                        owner.tmpCam2D.targetTexture = null;
                        RenderTexture.ReleaseTemporary(lightTarget);
                        i++;
                        return NextLightPic();
                    case 9:
                        // This sums one fifth of each direction's colour, starting from the 0.02
                        // floor set in NextLightPic. The floor keeps the division in
                        // NextLightColor away from zero.
                        colorSum += owner.DirLightColors[i] / 5f;
                        i++;
                        return NextLightColor();
                    case 10:
                        // This loop covers exactly six lights, so TheLights needs at least six
                        // entries. The restore loop below covers the full length.
                        for (i = 0; i < 6; i++)
                        {
                            lightDir = owner.TheLights[i].transform.parent.transform.InverseTransformDirection(owner.TheLights[i].transform.forward * -1f);
                            // The light direction is biased away from +z and renormalised. For
                            // example, straight-on (0,0,1) becomes (0,0,1), while (1,0,0) becomes
                            // about (0.91,0,-0.41), which lowers the frontal weight.
                            lightDir = (lightDir - new Vector3(0f, 0f, 0.45f)).normalized;
                            MonoBehaviour.print(lightDir * 100f);
                            // Each light keeps 10% of its current colour. The directional colours
                            // are then added, weighted by the components of the biased direction:
                            // x picks colour 1 or 0 by sign, y picks colour 2 or 3, and z adds
                            // colour 4.
                            owner.TheLights[i].color *= 0.1f;
                            if (lightDir.x > 0f)
                            {
                                owner.TheLights[i].color += owner.DirLightColors[1] * lightDir.x;
                            }
                            else
                            {
                                owner.TheLights[i].color += owner.DirLightColors[0] * lightDir.x * -1f;
                            }
                            if (lightDir.y > 0f)
                            {
                                owner.TheLights[i].color += owner.DirLightColors[2] * lightDir.y;
                            }
                            else
                            {
                                owner.TheLights[i].color += owner.DirLightColors[3] * lightDir.y * -1f;
                            }
                            // lightDir.z can be negative here, which takes colour away.
                            owner.TheLights[i].color += owner.DirLightColors[4] * lightDir.z;
                            owner.LightColors[i] = owner.TheLights[i].color;
                        }
                        owner.FaceObj.sharedMaterial = preFaceMat;
                        for (i = 0; i < owner.TheLights.Length; i++)
                        {
                            owner.TheLights[i].enabled = prevLightState[i];
                        }
                        owner.SetBrightLight();
                        // The per-direction pictures exist only to derive the colours, so they are
                        // freed once LightColors is set.
                        for (i = 0; i < owner.DirLightPic.Length; i++)
                        {
                            UnityEngine.Object.Destroy(owner.DirLightPic[i]);
                        }
                        UnityEngine.Object.Destroy(owner.DirLightNormalPic);
                        MonoBehaviour.print("+++F+SolveLightByShader");
                        YieldDefault(1);
                        return false;
                }
                MonoBehaviour.print("++++SolveLightByShader");
                // Each index of dirR, dirG and dirB picks one shading direction for SolveLightMat:
                // index 0 is +R (+x), 1 is -R, 2 is +G (+y), 3 is -G, and 4 is +B (z). Case 10
                // reads DirLightColors with this same order, so the three arrays must stay aligned
                // with it.
                dirR = new int[5] { 1, -1, 0, 0, 0 };
                dirG = new int[5] { 0, 0, 1, -1, 0 };
                dirB = new int[5] { 0, 0, 0, 0, 1 };
                owner.DirLightColors = new Color[5];
                owner.DirLightPic = new Texture2D[5];
                jmap = owner.GetComponent<hh>().Jmap;
                // The passes render at half the Jmap resolution. For example, a 2048x1536 Jmap
                // gives 1024x768 textures and ReadPixels rects.
                picWidth = jmap.width * 0.5f;
                picHeight = jmap.height * 0.5f;
                preFaceMat = owner.FaceObj.sharedMaterial;
                prePhotoMat = owner.imagePlane.sharedMaterial;
                // The enabled state of every light is saved here and restored in case 10. The
                // lights are turned off so that only the normal pass adds shading.
                prevLightState = new bool[owner.TheLights.Length];
                owner.theCam.enabled = true;
                for (i = 0; i < owner.TheLights.Length; i++)
                {
                    prevLightState[i] = owner.TheLights[i].enabled;
                    owner.TheLights[i].enabled = false;
                }
                layerMask = 99618;
                owner.theCam.cullingMask = 256;
                // Mid-grey is the background for the normal pass, so empty pixels read as an
                // unlit, neutral normal.
                owner.theCam.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                owner.FaceObj.sharedMaterial = owner.FaceNormalMat;
                owner.DirLightNormalPic = new Texture2D((int)picWidth, (int)picHeight, TextureFormat.RGB24, false, true);
                return Yield(2, owner.StartCoroutine(common.WaitFrame()));
            }

            private bool RenderNormalPic()
            {
                normalTarget = RenderTexture.GetTemporary((int)picWidth, (int)picHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                normalTarget.name = "Cam3DSolveLight731";
                owner.theCam.targetTexture = normalTarget;
                return Yield(4, owner.StartCoroutine(common.WaitFrame()));
            }

            private bool NextLightPic()
            {
                // One render pass runs per direction: i counts 0 to 4, and each pass goes
                // through states 7 and 8 back to here.
                if (i < 5)
                {
                    owner.DirLightPic[i] = new Texture2D((int)picWidth, (int)picHeight, TextureFormat.ARGB32, false, true);
                    common.CacuTime = Time.time;
                    common.proceValue++;
                    owner.SolveLightMat.SetFloat("_R", dirR[i]);
                    owner.SolveLightMat.SetFloat("_G", dirG[i]);
                    owner.SolveLightMat.SetFloat("_B", dirB[i]);
                    return Yield(7, owner.StartCoroutine(common.HoldFrame()));
                }
                // After the fifth pass the temporary camera and plane are no longer needed, so
                // both are destroyed before the colours are averaged.
                UnityEngine.Object.Destroy(owner.tmpCam2D.gameObject);
                UnityEngine.Object.Destroy(owner.TmpPlane.gameObject);
                colorSum = new Color(0.02f, 0.02f, 0.02f);
                i = 0;
                return NextLightColor();
            }

            private bool NextLightColor()
            {
                if (i < 5)
                {
                    return Yield(9, owner.StartCoroutine(owner.ColorFromPic(owner.DirLightPic[i], i)));
                }
                for (i = 0; i < 5; i++)
                {
                    // Each channel is divided by the averaged total and by 3, so the result is
                    // relative to the overall brightness. For example, r = 0.6 with colorSum.r = 0.2
                    // gives 1.0.
                    owner.DirLightColors[i].r = owner.DirLightColors[i].r / colorSum.r / 3;
                    owner.DirLightColors[i].g = owner.DirLightColors[i].g / colorSum.g / 3;
                    owner.DirLightColors[i].b = owner.DirLightColors[i].b / colorSum.b / 3;
                }
                return Yield(10, owner.StartCoroutine(common.HoldFrame()));
            }
        }
    }
#endif

    [Serializable]
    internal sealed class BeforeRenderGenerator : GenericGenerator<YieldInstruction>
    {
        internal RenderImageScript self;

        public BeforeRenderGenerator(RenderImageScript self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal Texture2D jmap;

            internal float photoWidth;

            internal float photoHeight;

            internal int i;

            internal Material preFaceMat;

            internal Material prePhotoMat;

            internal bool[] prevLightState;

            internal int toggleIndex;

            internal bool topMask;

            internal int layerMask;

            internal Material preHeadMat;

            internal RenderTexture tmpcam3D;

            internal float minX;

            internal int maxX;

            internal float minY;

            internal int maxY;

            internal int borderId;

            internal int x;

            internal int y;

            internal Color pix;

            internal float fullWidth;

            internal float fullHeight;

            internal float right;

            internal float left;

            internal float top;

            internal float bottom;

            internal float swap;

            internal Texture2D borderImage;

            internal float areaWidth;

            internal float areaHeight;

            internal int dirX;

            internal int dirY;

            internal Vector3 rectLocalPos;

            internal Vector3 planeAreaPos;

            internal Vector3 planeAreaScale;

            internal RenderImageScript self;

            public Enumerator(RenderImageScript self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        return Yield(3, self.StartCoroutine(common.HoldFrame()));
                    case 3:
                        topMask = false;
                        layerMask = 99618;
                        self.theCam.cullingMask = 1024;
                        self.theCam.backgroundColor = new Color(1f, 0f, 0f, 1f);
                        // The first HMaskImage created here is replaced in state 4 before any
                        // pixels are read.
                        self.HMaskImage = new Texture2D((int)photoWidth, (int)photoHeight, TextureFormat.RGB24, false, true);
                        preHeadMat = self.imagePlane.material;
                        self.HMaskImage.name = "HMaskImage";
                        self.imagePlane.material = self.UpMaskMat;
                        tmpcam3D = RenderTexture.GetTemporary((int)photoWidth, (int)photoHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                        tmpcam3D.name = "Cam3DBeforeRender881";
                        self.theCam.targetTexture = tmpcam3D;
                        self.theCam.enabled = true;
                        return Yield(4, self.StartCoroutine(common.WaitFrame()));
                    case 4:
                        self.HeadSphere.GetComponent<Renderer>().enabled = true;
                        self.FaceObj.material = self.FlatMat;
                        self.imagePlane.material = self.FlatRedMat;
                        RenderTexture.active = null;
                        self.theCam.targetTexture = null;
                        RenderTexture.ReleaseTemporary(tmpcam3D);
                        MonoBehaviour.print("------CamRenderTextureAtcive");
                        self.HMaskImage = new Texture2D((int)photoWidth, (int)photoHeight, TextureFormat.RGB24, false, true);
                        self.HMaskImage.name = "HMaskImage";
                        // The second mask render adds layers 12 and 0 to the saved mask.
                        // HeadSphere, FlatMat and FlatRedMat are used so that the head area
                        // differs from the red background in the red channel.
                        self.theCam.cullingMask = layerMask | 4096 | 1;
                        tmpcam3D = RenderTexture.GetTemporary((int)photoWidth, (int)photoHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                        tmpcam3D.name = "Cam3DBeforeRender925";
                        self.theCam.targetTexture = tmpcam3D;
                        return Yield(5, self.StartCoroutine(common.WaitFrame()));
                    case 5:
                        RenderTexture.active = tmpcam3D;
                        self.HMaskImage.ReadPixels(new Rect(0f, 0f, photoWidth, photoHeight), 0, 0);
                        self.HMaskImage.Apply();
                        // WaitForEndOfFrame lets Apply finish before the mask is scanned.
                        return Yield(6, new WaitForEndOfFrame());
                    case 6:
                        FitRenderArea();
                        return Yield(7, self.StartCoroutine(common.WaitFrame()));
                    case 7:
                        MonoBehaviour.print("+++F+BeforeRender");
                        YieldDefault(1);
                        return false;
                }
                self.GetComponent<WaitingLogoScript>().StartWaiting();
                jmap = self.GetComponent<hh>().Jmap;
                // ScaleFc is forced to 1, so the photo size is always half the Jmap size.
                self.ScaleFc = 1;
                photoWidth = jmap.width * 0.5f * self.ScaleFc;
                photoHeight = jmap.height * 0.5f * self.ScaleFc;
                preFaceMat = self.FaceObj.sharedMaterial;
                prePhotoMat = self.imagePlane.sharedMaterial;
                prevLightState = new bool[self.TheLights.Length];
                self.theCam.enabled = false;
                for (i = 0; i < self.TheLights.Length; i++)
                {
                    prevLightState[i] = self.TheLights[i].enabled;
                    self.TheLights[i].enabled = false;
                }
                RenderTexture.active = null;
                // The UI toggles are saved in TurnOffInRenderState and switched off during the
                // render. This method does not turn them back on.
                for (toggleIndex = 0; toggleIndex < self.TurnOffInRender.Length; toggleIndex++)
                {
                    self.TurnOffInRenderState[toggleIndex] = self.TurnOffInRender[toggleIndex].isOn;
                    self.TurnOffInRender[toggleIndex].isOn = false;
                }
                self.GetComponent<WaitingLogoScript>().StartWaiting();
                return Yield(2, self.StartCoroutine(self.GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().GetAllBrush_y()));
            }

            private void FitRenderArea()
            {
                // The bounds start inverted. If no head pixel is found, the min values stay above
                // the max values, and the swaps below handle the reversed rectangle.
                minX = photoWidth;
                maxX = 0;
                minY = photoHeight;
                maxY = 0;
                self.theCam.backgroundColor = new Color(0f, 0f, 0f, 0f);
                borderId = 0;
                // A 20-pixel margin is skipped on every side, so edge artefacts never widen the
                // box. Pixels with red below 0.6 count as head.
                for (x = 20; x < photoWidth - 20; x++)
                {
                    for (y = 20; y < photoHeight - 20; y++)
                    {
                        pix = self.HMaskImage.GetPixel(x, y);
                        if (pix.r < 0.6f)
                        {
                            if (minX > x)
                            {
                                minX = x;
                            }
                            if (maxX < x)
                            {
                                maxX = x;
                            }
                            if (minY > y)
                            {
                                minY = y;
                            }
                            if (maxY < y)
                            {
                                maxY = y;
                            }
                        }
                    }
                }
                MonoBehaviour.print("++DestroyRenderTexture");
                self.theCam.targetTexture = null;
                RenderTexture.active = null;
                RenderTexture.ReleaseTemporary(tmpcam3D);
                UnityEngine.Object.DestroyImmediate(tmpcam3D);
                MonoBehaviour.print("++unload");
                Resources.UnloadUnusedAssets();
                GC.Collect();
                for (i = 0; i < self.TheLights.Length; i++)
                {
                    self.TheLights[i].enabled = prevLightState[i];
                }
                fullWidth = photoWidth * 2;
                fullHeight = photoHeight * 2;
                MonoBehaviour.print(minX);
                MonoBehaviour.print(maxX);
                MonoBehaviour.print(minY);
                MonoBehaviour.print(maxY);
                // The box is grown by 5% of its extent, scaled back to full resolution (x2),
                // padded by 60 pixels, and clamped to the photo. For example, minX 100 and maxX
                // 300 on a 512-wide half image give left = (100-10)*2-60 = 120 and right = 680.
                right = Mathf.Floor(Mathf.Min((maxX + (maxX - minX) * 0.05f) * 2 + 60, fullWidth));
                left = Mathf.Floor(Mathf.Max((minX - (maxX - minX) * 0.05f) * 2 - 60, 0f));
                top = Mathf.Floor(Mathf.Min((maxY + (maxY - minY) * 0.05f) * 2 + 60, fullHeight));
                bottom = Mathf.Floor(Mathf.Max((minY - (maxY - minY) * 0.05f) * 2 - 60, 0f));
                MonoBehaviour.print("++UpDown:" + topMask);
                self.RenderArea.xMax = right;
                self.RenderArea.xMin = left;
                // The mask's y runs from the bottom, while RenderArea's y runs from the top, so
                // both edges are flipped.
                self.RenderArea.yMin = fullHeight - top;
                self.RenderArea.yMax = fullHeight - bottom;
                if (self.RenderArea.xMax < self.RenderArea.xMin)
                {
                    swap = self.RenderArea.xMax;
                    self.RenderArea.xMax = self.RenderArea.xMin;
                    self.RenderArea.xMin = swap;
                }
                if (self.RenderArea.yMax < self.RenderArea.yMin)
                {
                    swap = self.RenderArea.yMax;
                    self.RenderArea.yMax = self.RenderArea.yMin;
                    self.RenderArea.yMin = swap;
                }
                // borderId is a 4-bit mask of the edges the area touches: 1 for right, 2 for top
                // (yMin), 4 for left, and 8 for bottom. bolderImage therefore needs 16 entries.
                if (self.RenderArea.xMin < 1)
                {
                    borderId += 4;
                }
                if (self.RenderArea.xMax > fullWidth - 1)
                {
                    borderId++;
                }
                if (self.RenderArea.yMin < 1)
                {
                    borderId += 2;
                }
                if (self.RenderArea.yMax > fullHeight - 1)
                {
                    borderId += 8;
                }
                MonoBehaviour.print("BolderID" + borderId);
                borderImage = self.bolderImage[borderId];
                for (i = 0; i < self.bolderMat.Length; i++)
                {
                    self.bolderMat[i].SetTexture(self.bolderChannel[i], borderImage);
                }
                for (i = 0; i < self.bolderObj.Length; i++)
                {
                    self.bolderObj[i].GetComponent<Renderer>().sharedMaterial.SetTexture(self.bolderObjChannel[i], borderImage);
                }
                MonoBehaviour.print("+++++RenderArea" + self.RenderArea);
                areaWidth = self.RenderArea.width;
                areaHeight = self.RenderArea.height;
                MonoBehaviour.print("++++AreaCenter" + self.RenderArea.center);
                dirX = -1;
                dirY = -1;
                // The offset of the area centre from the photo centre is normalised to -0.5..0.5,
                // with both axes negated. For example, a centre at x = 600 in a 1024-wide photo
                // gives -0.0859.
                rectLocalPos = Vector3.Scale(new Vector3(dirX * self.RenderArea.center.x, dirY * self.RenderArea.center.y, 0f) - new Vector3(dirX * fullWidth * 0.5f, dirY * fullHeight * 0.5f, 0f), new Vector3(1f / fullWidth, 1f / fullHeight, 1f));
                MonoBehaviour.print("++++RectLocalPos" + rectLocalPos);
                planeAreaPos = Vector3.Scale(rectLocalPos, self.TestObj.transform.localScale);
                MonoBehaviour.print("++++PlaneAreaPos" + planeAreaPos);
                // The depth axis uses the height ratio because the plane's z scale is its vertical
                // extent.
                planeAreaScale = Vector3.Scale(new Vector3(areaWidth / fullWidth, areaHeight / fullHeight, areaHeight / fullHeight), self.TestObj.transform.localScale);
                MonoBehaviour.print("++++PlaneAreaScale" + planeAreaScale);
                // The factor 10 converts the normalised offset into units of the 10-unit default
                // plane.
                self.FaceCropBase.localPosition = planeAreaPos * 10f;
                MonoBehaviour.print("++++for");
                // Each restore step sits in its own try block, so a failure in one still lets the
                // materials and memory cleanup run.
                try
                {
                    for (i = 0; i < self.ImgPlanes.Length; i++)
                    {
                        self.ImgPlanes[i].localScale = planeAreaScale;
                        MonoBehaviour.print("++++ImgPlanes" + i + "localScale" + planeAreaScale);
                    }
                }
                catch (Exception a)
                {
                    Debug.LogException(a, self);
                }
                try
                {
                    MonoBehaviour.print("++++FaceObj.material\t= PreFaceMat");
                    self.FaceObj.sharedMaterial = preFaceMat;
                    MonoBehaviour.print("++++imagePlane.material\t= PrePhotoMat");
                    self.imagePlane.material = prePhotoMat;
                    MonoBehaviour.print("++++HeadSphere");
                    self.HeadSphere.GetComponent<Renderer>().enabled = false;
                    MonoBehaviour.print("++++FaceObj.material\t= PreFaceMat");
                    common.CacuTime = Time.time;
                }
                catch (Exception b)
                {
                    MonoBehaviour.print("+-+-+-crash [BeforeRender] Setmat 620");
                    Debug.LogException(b, self);
                }
                try
                {
                    MonoBehaviour.print("++++Resources.UnloadUnusedAssets()");
                    Resources.UnloadUnusedAssets();
                    MonoBehaviour.print("++++System.GC.Collect()");
                    GC.Collect();
                }
                catch (Exception g)
                {
                    MonoBehaviour.print("+-+-+-crash [BeforeRender] unload + 634");
                    Debug.LogException(g, self);
                }
                MonoBehaviour.print("++++yield");
            }
        }
    }

#if OTHER_VERSION
    [Serializable]
    internal sealed partial class PartAOGenerator : GenericGenerator<YieldInstruction>
    {
        internal RenderImageScript owner;

        public PartAOGenerator(RenderImageScript self_)
        {
            owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new PartAOEnumerator(owner);
        }

        [Serializable]
        internal sealed partial class PartAOEnumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal Texture2D jointMap;

            internal float scaledWidth;

            internal float scaledHeight;

            internal float areaWidth;

            internal float areaHeight;

            internal Transform[] accessories;

            internal int i;

            internal Transform[] hairMeshesFace;

            internal Transform[] hairMeshesCutA;

            internal Transform[] hairMeshesCutB;

            internal Transform[] hairMeshesAccs;

            internal Transform[] uniqueAccs;

            internal bool contained;

            internal int j;

            internal FitHair2HeadScript fit;

            internal Transform[] parts;

            internal int p;

            internal MatInRenderScript matIn;

            internal Material[] materials;

            internal Transform[] facePaintMeshes;

            internal MatInRenderScript meshMatIn;

            internal RenderTexture halfTarget;

            internal RenderTexture aoTarget;

            internal Rect areaRect;

            internal Texture2D faceHairAo;

            internal RenderTexture areaTarget;

            internal Texture2D faceHairAoA;

            internal Texture2D faceHairAoB;

            internal Texture2D hairAo;

            internal Texture2D faceOnlyAo;

            internal RenderImageScript owner;

            public PartAOEnumerator(RenderImageScript self_)
            {
                owner = self_;
            }
        }
    }
#endif
}
