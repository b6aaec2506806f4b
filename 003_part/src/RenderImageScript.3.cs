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
                            return Yield(3, cij.StartCoroutine(common.WaitFrame()));
                        }
                        return RenderNormalPic();
                    case 3:
                        return RenderNormalPic();
                    case 4:
                        // ReadPixels copies from RenderTexture.active, so the temporary texture
                        // must be made active first.
                        RenderTexture.active = cid;
                        cij.DirLightNormalPic.ReadPixels(new Rect(0f, 0f, chw, chx), 0, 0);
                        cij.DirLightNormalPic.Apply();
                        return Yield(5, cij.StartCoroutine(common.HoldFrame()));
                    case 5:
                        // The camera is detached and the temporary released only after HoldFrame,
                        // so the texture stays valid until the read finishes.
                        cij.theCam.targetTexture = null;
                        RenderTexture.active = null;
                        RenderTexture.ReleaseTemporary(cid);
                        cij.theCam.enabled = false;
                        cie = UnityEngine.Object.Instantiate(cij.theCam2D.gameObject, cij.theCam2D.transform.position, cij.theCam2D.transform.rotation);
                        cij.TmpPlane = UnityEngine.Object.Instantiate(cij.PlaneHair, cij.PlaneHair.position, cij.PlaneHair.rotation);
                        cij.TmpPlane.SetParent(cij.PlaneHair.parent);
                        // Layer 14 matches cullingMask 16384 (1 << 14) set below, so tmpCam2D
                        // renders only the temporary plane.
                        cij.TmpPlane.gameObject.layer = 14;
                        cij.TmpPlane.localPosition = new Vector3(0f, 0f, 0f);
                        cij.TmpPlane.GetComponent<Renderer>().enabled = true;
                        cij.TmpPlane.GetComponent<Renderer>().sharedMaterial = cij.SolveLightMat;
                        cij.SolveLightMat.SetTexture("_MainTex", chv);
                        cij.SolveLightMat.SetTexture("_Normal", cij.DirLightNormalPic);
                        cij.tmpCam2D = cie.GetComponent<Camera>();
                        cij.tmpCam2D.transform.SetParent(cij.PlaneHair.parent);
                        cij.tmpCam2D.transform.localPosition = new Vector3(0f, 0f, 10f);
                        // This fits the plane into the orthographic view. An orthographic size of
                        // scale.z * 5 covers the 10-unit default plane at that scale.
                        cij.tmpCam2D.orthographicSize = cij.TmpPlane.localScale.z * 5;
                        cij.tmpCam2D.enabled = true;
                        cij.tmpCam2D.cullingMask = 16384;
                        // A transparent background keeps the alpha of unrendered pixels at zero in
                        // each light picture.
                        cij.tmpCam2D.backgroundColor = new Color(0f, 0f, 0f, 0f);
                        cij.tmpCam2D.transform.parent.parent.gameObject.SetActive(true);
                        cif = new Texture2D((int)chw, (int)chx, TextureFormat.ARGB32, false, true);
                        return Yield(6, cij.StartCoroutine(common.HoldFrame()));
                    case 6:
                        cib = 0;
                        return NextLightPic();
                    case 7:
                        cig = RenderTexture.GetTemporary((int)chw, (int)chx, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                        cig.name = "Cam2DRenderSolveLight792";
                        cig.hideFlags = HideFlags.None;
                        cij.tmpCam2D.targetTexture = cig;
                        return Yield(8, cij.StartCoroutine(common.WaitFrame()));
                    case 8:
                        RenderTexture.active = cig;
                        cif.ReadPixels(new Rect(0f, 0f, chw, chx), 0, 0);
                        cif.Apply();
                        // cif is reused on every pass, so a copy is stored for each direction.
                        // These copies are destroyed in case 10.
                        cij.DirLightPic[cib] = UnityEngine.Object.Instantiate(cif);
                        RenderTexture.active = null;
                        cij.tmpCam2D.targetTexture = null;
                        RenderTexture.ReleaseTemporary(cig);
                        cib++;
                        return NextLightPic();
                    case 9:
                        // This sums one fifth of each direction's colour, starting from the 0.02
                        // floor set in NextLightPic. The floor keeps the division in
                        // NextLightColor away from zero.
                        cih += cij.DirLightColors[cib] / 5f;
                        cib++;
                        return NextLightColor();
                    case 10:
                        // This loop covers exactly six lights, so TheLights needs at least six
                        // entries. The restore loop below covers the full length.
                        for (cib = 0; cib < 6; cib++)
                        {
                            cii = cij.TheLights[cib].transform.parent.transform.InverseTransformDirection(cij.TheLights[cib].transform.forward * -1f);
                            // The light direction is biased away from +z and renormalised. For
                            // example, straight-on (0,0,1) becomes (0,0,1), while (1,0,0) becomes
                            // about (0.91,0,-0.41), which lowers the frontal weight.
                            cii = (cii - new Vector3(0f, 0f, 0.45f)).normalized;
                            MonoBehaviour.print(cii * 100f);
                            // Each light keeps 10% of its current colour. The directional colours
                            // are then added, weighted by the components of the biased direction:
                            // x picks colour 1 or 0 by sign, y picks colour 2 or 3, and z adds
                            // colour 4.
                            cij.TheLights[cib].color *= 0.1f;
                            if (cii.x > 0f)
                            {
                                cij.TheLights[cib].color += cij.DirLightColors[1] * cii.x;
                            }
                            else
                            {
                                cij.TheLights[cib].color += cij.DirLightColors[0] * cii.x * -1f;
                            }
                            if (cii.y > 0f)
                            {
                                cij.TheLights[cib].color += cij.DirLightColors[2] * cii.y;
                            }
                            else
                            {
                                cij.TheLights[cib].color += cij.DirLightColors[3] * cii.y * -1f;
                            }
                            // cii.z can be negative here, which takes colour away.
                            cij.TheLights[cib].color += cij.DirLightColors[4] * cii.z;
                            cij.LightColors[cib] = cij.TheLights[cib].color;
                        }
                        cij.FaceObj.sharedMaterial = chy;
                        for (cib = 0; cib < cij.TheLights.Length; cib++)
                        {
                            cij.TheLights[cib].enabled = cia[cib];
                        }
                        cij.SetBrightLight();
                        // The per-direction pictures exist only to derive the colours, so they are
                        // freed once LightColors is set.
                        for (cib = 0; cib < cij.DirLightPic.Length; cib++)
                        {
                            UnityEngine.Object.Destroy(cij.DirLightPic[cib]);
                        }
                        UnityEngine.Object.Destroy(cij.DirLightNormalPic);
                        MonoBehaviour.print("+++F+SolveLightByShader");
                        YieldDefault(1);
                        return false;
                }
                MonoBehaviour.print("++++SolveLightByShader");
                // Each index of chs, cht and chu picks one shading direction for SolveLightMat:
                // index 0 is +R (+x), 1 is -R, 2 is +G (+y), 3 is -G, and 4 is +B (z). Case 10
                // reads DirLightColors with this same order, so the three arrays must stay aligned
                // with it.
                chs = new int[5] { 1, -1, 0, 0, 0 };
                cht = new int[5] { 0, 0, 1, -1, 0 };
                chu = new int[5] { 0, 0, 0, 0, 1 };
                cij.DirLightColors = new Color[5];
                cij.DirLightPic = new Texture2D[5];
                chv = cij.GetComponent<hh>().Jmap;
                // The passes render at half the Jmap resolution. For example, a 2048x1536 Jmap
                // gives 1024x768 textures and ReadPixels rects.
                chw = chv.width * 0.5f;
                chx = chv.height * 0.5f;
                chy = cij.FaceObj.sharedMaterial;
                chz = cij.imagePlane.sharedMaterial;
                // The enabled state of every light is saved here and restored in case 10. The
                // lights are turned off so that only the normal pass adds shading.
                cia = new bool[cij.TheLights.Length];
                cij.theCam.enabled = true;
                for (cib = 0; cib < cij.TheLights.Length; cib++)
                {
                    cia[cib] = cij.TheLights[cib].enabled;
                    cij.TheLights[cib].enabled = false;
                }
                cic = 99618;
                cij.theCam.cullingMask = 256;
                // Mid-grey is the background for the normal pass, so empty pixels read as an
                // unlit, neutral normal.
                cij.theCam.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                cij.FaceObj.sharedMaterial = cij.FaceNormalMat;
                cij.DirLightNormalPic = new Texture2D((int)chw, (int)chx, TextureFormat.RGB24, false, true);
                return Yield(2, cij.StartCoroutine(common.WaitFrame()));
            }

            private bool RenderNormalPic()
            {
                cid = RenderTexture.GetTemporary((int)chw, (int)chx, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                cid.name = "Cam3DSolveLight731";
                cij.theCam.targetTexture = cid;
                return Yield(4, cij.StartCoroutine(common.WaitFrame()));
            }

            private bool NextLightPic()
            {
                // One render pass runs per direction: cib counts 0 to 4, and each pass goes
                // through states 7 and 8 back to here.
                if (cib < 5)
                {
                    cij.DirLightPic[cib] = new Texture2D((int)chw, (int)chx, TextureFormat.ARGB32, false, true);
                    common.CacuTime = Time.time;
                    common.proceValue++;
                    cij.SolveLightMat.SetFloat("_R", (float)chs[cib]);
                    cij.SolveLightMat.SetFloat("_G", (float)cht[cib]);
                    cij.SolveLightMat.SetFloat("_B", (float)chu[cib]);
                    return Yield(7, cij.StartCoroutine(common.HoldFrame()));
                }
                // After the fifth pass the temporary camera and plane are no longer needed, so
                // both are destroyed before the colours are averaged.
                UnityEngine.Object.Destroy(cij.tmpCam2D.gameObject);
                UnityEngine.Object.Destroy(cij.TmpPlane.gameObject);
                cih = new Color(0.02f, 0.02f, 0.02f);
                cib = 0;
                return NextLightColor();
            }

            private bool NextLightColor()
            {
                if (cib < 5)
                {
                    return Yield(9, cij.StartCoroutine(cij.ColorFromPic(cij.DirLightPic[cib], cib)));
                }
                for (cib = 0; cib < 5; cib++)
                {
                    // Each channel is divided by the averaged total and by 3, so the result is
                    // relative to the overall brightness. For example, r = 0.6 with cih.r = 0.2
                    // gives 1.0.
                    cij.DirLightColors[cib].r = cij.DirLightColors[cib].r / cih.r / 3;
                    cij.DirLightColors[cib].g = cij.DirLightColors[cib].g / cih.g / 3;
                    cij.DirLightColors[cib].b = cij.DirLightColors[cib].b / cih.b / 3;
                }
                return Yield(10, cij.StartCoroutine(common.HoldFrame()));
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
        internal RenderImageScript cjv;

        public PartAOGenerator(RenderImageScript self_)
        {
            cjv = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new PartAOEnumerator(cjv);
        }

        [Serializable]
        internal sealed partial class PartAOEnumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal Texture2D cjw;

            internal float cjx;

            internal float cjy;

            internal float cjz;

            internal float cka;

            internal Transform[] ckb;

            internal int ckc;

            internal Transform[] ckd;

            internal Transform[] cke;

            internal Transform[] ckf;

            internal Transform[] ckg;

            internal Transform[] ckh;

            internal bool cki;

            internal int ckj;

            internal FitHair2HeadScript ckk;

            internal Transform[] ckl;

            internal int ckm;

            internal MatInRenderScript ckn;

            internal Material[] cko;

            internal Transform[] ckp;

            internal MatInRenderScript ckq;

            internal RenderTexture ckr;

            internal RenderTexture cks;

            internal Rect ckt;

            internal Texture2D cku;

            internal RenderTexture ckv;

            internal Texture2D ckw;

            internal Texture2D ckx;

            internal Texture2D cky;

            internal Texture2D ckz;

            internal RenderImageScript cla;

            public PartAOEnumerator(RenderImageScript self_)
            {
                cla = self_;
            }
        }
    }
#endif
}
