/*
 * Bakes a face texture from photographs. For each page it aligns the face mesh to the photo, then
 * projects each mesh triangle that faces the solved camera into UV space. Each covered texel gets
 * the photo colour seen at that surface point, divided by an estimate of the lighting there.
 * BakeFace_y drives this as a coroutine, using getHitColor to sample the photo plane and
 * GetTriArea to bound each triangle's texels; the per-page maps are then blended on a canvas,
 * captured through a camera, passed through a procedural material and captured again before being
 * assigned to the face materials. It yields between steps so other components can update and
 * common.proceValue can report progress.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BakeFaceTextureScript : MonoBehaviour
{
    public GameObject FaceMesh;
    public GameObject faceObj;
    /// <summary>
    /// One baked map per page; indices 0, 1 and 2 are read after baking, so the array needs at
    /// least three slots.
    /// </summary>
    public Texture2D[] FaceMap;
    public Texture2D FinalFaceMap;
    public Texture2D faceIllumMap;
    public Texture2D FaceMask;
    public Texture2D FaceMaskB;
    public Texture2D FaceBg;
    public Material FaceMat;
    public Material FaceViewMat;
    public Material PhotoMat;
    /// <summary>
    /// Overwritten with FaceMaskB's width when baking starts; every texture here is treated as
    /// bmpWidth by bmpWidth.
    /// </summary>
    public int bmpWidth = 128;

    public Camera SolvedCamera;
    public GameObject SolvedImagePlane;

    public Transform GlobalControl;
    public Transform cacuFace;
    /// <summary>
    /// Replaced at bake time by the lights held by the CaculateFaceScript on cacuFace.
    /// </summary>
    public Light[] SolvedLights;
    /// <summary>
    /// Index of the page being baked; it selects the FaceMap slot that is written.
    /// </summary>
    public int CurrentPage = 0;

    public int FrontP = 1;

    public Color BgColor = new Color(0.763f, 0.627f, 0.52f);
    /// <summary>
    /// Fed to the blend material as _PreColor.
    /// </summary>
    public Color BgColorPreSet = new Color(0.763f, 0.627f, 0.52f);

    /// <summary>
    /// Renders FaceMapCanvas into a temporary RenderTexture; it is enabled only while a capture is
    /// pending.
    /// </summary>
    public Camera CamFaceMap;
    public Material FaceMapMat;
    public Transform FaceMapCanvas;

    /// <summary>
    /// Receives the blended map as its FaceMap input; its rebuilt output is shown through
    /// FaceCartonMat.
    /// </summary>
    public ProceduralMaterial FaceCartonMaker;
    public Material FaceCartonMat;

    /// <summary>
    /// Returns a new array with elem added at the end, or a one-element array when Vc3Ar is null or
    /// empty.
    /// </summary>
    public virtual Vector3[] AppendVc3Array(Vector3[] Vc3Ar, Vector3 elem)
    {
        Vector3[] target = Vc3Ar;
        if ((Vc3Ar == null) || (Vc3Ar.Length == 0))
        {
            target = new Vector3[] { elem };
        }
        else
        {
            UnityScript.Lang.Array elemArr = new UnityScript.Lang.Array(Vc3Ar);
            elemArr.Add(elem);
            target = elemArr.ToBuiltin(typeof(Vector3)) as Vector3[];
        }
        return target;
    }

    /// <summary>
    /// Casts a ray from the solved camera through Tpt onto the plane's collider and reads the photo
    /// pixel at the hit's texture coordinate, with v flipped; it prints the uv and the colour as it
    /// goes.
    /// </summary>
    public virtual Color getHitColorOld(Vector3 Tpt, GameObject imgPlane)
    {
        Vector3 trueRayOri = SolvedCamera.transform.position;
        Vector3 trueRayDir = Tpt - SolvedCamera.transform.position;
        Ray trueRay = new Ray(trueRayOri, trueRayDir);
        RaycastHit rayinfo = new RaycastHit();
        if (imgPlane.GetComponent<Collider>().Raycast(trueRay, out rayinfo, 500f))
        {
        }
        Texture2D photomap = (imgPlane.GetComponent<Renderer>().material.mainTexture) as Texture2D;
        Vector2 uv = rayinfo.textureCoord;
        print(uv * 100);
        print(photomap.GetPixel((int)(photomap.width * uv.x), (int)(photomap.height * (1 - uv.y))));
        return photomap.GetPixel((int)(photomap.width * uv.x), (int)(photomap.height * (1 - uv.y)));
    }

    /// <summary>
    /// Samples the photo at the point where the line from the solved camera through Tpt crosses the
    /// image plane, found analytically in the plane's local space instead of by raycast.
    /// </summary>
    public virtual Color getHitColor(Vector3 Tpt, GameObject imgPlane)
    {
        Vector3 trueRayOri = imgPlane.transform.InverseTransformPoint(SolvedCamera.transform.position);
        Vector3 trueRayEnd = imgPlane.transform.InverseTransformPoint(Tpt);
        // Solves ori.y + t*(end.y - ori.y) = 0 for t, giving the crossing with the local y = 0
        // plane; the point need not lie between the camera and Tpt.
        Vector3 intersecPt = (trueRayEnd - trueRayOri) * (trueRayOri.y / (trueRayOri - trueRayEnd).y) + trueRayOri;
        Texture2D photo = (imgPlane.GetComponent<Renderer>().material.mainTexture) as Texture2D;
        // Maps local x and z in -5..5 to u and v in 1..0, so the local origin gives uv (0.5, 0.5),
        // the centre pixel, and x = 5 gives u = 0.
        Vector2 uv = new Vector2(0.5f - intersecPt.x * 0.1f, 0 - (intersecPt.z * 0.1f - 0.5f));
        return photo.GetPixel((int)(photo.width * uv.x), (int)(photo.height * uv.y));
    }

    /// <summary>
    /// Returns the bounding box of the vertices' x and y in pixels, that is, UV times bmpWidth.
    /// </summary>
    public virtual Rect GetTriArea(Vector3[] Verts)
    {
        // The starting edges lie outside 0..bmpWidth (xMax is bmpWidth + 90), so the first vertex
        // overwrites all four. With UVs (0.1,0.2), (0.3,0.1), (0.2,0.4) and bmpWidth 128, the
        // result is x 12.8 to 38.4 and y 12.8 to 51.2.
        Rect AreaRect = new Rect(-10, -10, bmpWidth + 100, bmpWidth + 100);
        for (int vindex = 0; vindex < Verts.Length; vindex++)
        {
            if ((AreaRect.xMin < 0) || (AreaRect.xMin > Verts[vindex].x * bmpWidth))
            {
                AreaRect.xMin = Verts[vindex].x * bmpWidth;
            }
            if ((AreaRect.xMax > bmpWidth) || (AreaRect.xMax < Verts[vindex].x * bmpWidth))
            {
                AreaRect.xMax = Verts[vindex].x * bmpWidth;
            }
            if ((AreaRect.yMin < 0) || (AreaRect.yMin > Verts[vindex].y * bmpWidth))
            {
                AreaRect.yMin = Verts[vindex].y * bmpWidth;
            }
            if ((AreaRect.yMax > bmpWidth) || (AreaRect.yMax < Verts[vindex].y * bmpWidth))
            {
                AreaRect.yMax = Verts[vindex].y * bmpWidth;
            }
        }
        // Puts the edges back in order if the updates left a minimum above its maximum.
        if (AreaRect.xMin > AreaRect.xMax)
        {
            float tmpSwap = AreaRect.xMin;
            AreaRect.xMin = AreaRect.xMax;
            AreaRect.xMax = tmpSwap;
        }
        if (AreaRect.yMin > AreaRect.yMax)
        {
            float tmpSwap = AreaRect.yMin;
            AreaRect.yMin = AreaRect.yMax;
            AreaRect.yMax = tmpSwap;
        }
        return AreaRect;
    }

    /// <summary>
    /// Runs over several frames: bakes each page's photo onto the face UVs, adds a mirrored third
    /// map when there are two pages, then blends and stylises the maps into FinalFaceMap.
    /// </summary>
    public virtual IEnumerator BakeFace_y()
    {
        bmpWidth = FaceMaskB.width;
        Mesh fcMesh = FaceMesh.GetComponent<MeshFilter>().mesh;
        // Writes the skinned face's current pose into the MeshFilter mesh whose vertices, normals
        // and UVs are read below.
        faceObj.GetComponent<SkinnedMeshRenderer>().BakeMesh(fcMesh);
        Transform fcMeshTrans = FaceMesh.transform;

        int CurP = this.GetComponent<TimeSlider>().PageCount;
        SolvedLights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;

        Texture2D maskMap = new Texture2D(bmpWidth, bmpWidth, TextureFormat.ARGB32, false, true);
        // Fully transparent pixels, reused to clear maskMap before each page and after the loop.
        Color32[] Tpixels = maskMap.GetPixels32();
        for (int i = 0; i < Tpixels.Length; i++)
        {
            Tpixels[i] = new Color(0, 0, 0, 0);
        }
        for (int page = 0; page < CurP; page++)
        {
            CurrentPage = page;
            GlobalControl.GetComponent<TimeSlider>().SwitchPage(CurrentPage);
            SolvedImagePlane.GetComponent<Renderer>().material = PhotoMat;
            // The frame waits let the page switch, the 2D alignment passes and the mesh update
            // take effect before the mesh is sampled.
            yield return StartCoroutine(common.WaitFrame());
            
            for (int i = 1; i < 5; i++)
            {
                cacuFace.GetComponent<CaculateFaceScript>().Align2D();
            }
            cacuFace.GetComponent<CaculateFaceScript>().justPutAll2dto3d();
            yield return StartCoroutine(common.WaitFrame());
            
            cacuFace.GetComponent<CaculateFaceScript>().UpdateMesh();
            yield return StartCoroutine(common.WaitFrame());
            

            Vector3[] Verts = fcMesh.vertices;
            Vector3[] norms = fcMesh.normals;
            int[] trinums = fcMesh.triangles;
            Vector2[] uvs = fcMesh.uv;

            FaceMap[CurrentPage] = new Texture2D(bmpWidth, bmpWidth, TextureFormat.ARGB32, false, true);
            // maskMap is reused for every page, so texels left by the previous page are cleared
            // first.
            maskMap.SetPixels32(Tpixels);
            int SpPt = 0;
            for (int num = 0; num < trinums.Length / 3; num++)
            {

                // The centroid and averaged normal decide whether the whole triangle is baked.
                Vector3 trigPt = (Verts[trinums[num * 3]] + Verts[trinums[num * 3 + 1]] + Verts[trinums[num * 3 + 2]]) / 3;
                Vector3 objTloc = fcMeshTrans.TransformPoint(trigPt);
                Vector3 objTnor = (norms[trinums[num * 3]] + norms[trinums[num * 3 + 1]] + norms[trinums[num * 3 + 2]]) / 3;
                Vector3 normT = (fcMeshTrans.TransformDirection(objTnor)).normalized;
                Vector3 viewV = (objTloc - SolvedCamera.transform.position).normalized;
                bool Overa = false;
                // For unit vectors, |v - n| > 1.5 means the cosine of the angle between them is
                // below -0.125, roughly above 97 degrees. Since viewV points from the camera to
                // the surface, only triangles turned toward the camera are baked.
                if (!((viewV - normT).magnitude <= 1.5f))
                {
                    int[] TrisUV = new int[]{trinums[num * 3],
		    trinums[num * 3 + 1],
		    trinums[num * 3 + 2]};
                    int[] TrisXY = new int[]{trinums[num * 3],
		    trinums[num * 3 + 1],
		    trinums[num * 3 + 2]};
                    Vector3[] Tris2D = new Vector3[3];
                    Vector3[] TriLoc = new Vector3[3];
                    Vector3[] TriNor = new Vector3[3];
                    Color[] TriLih = new Color[3];
                    for (int i = 0; i < 3; i++)
                    {
                        Vector3 T2Dloc = new Vector3(uvs[TrisUV[i]].x, uvs[TrisUV[i]].y, 0f);
                        Tris2D[i] = T2Dloc;
                        TriLoc[i] = fcMeshTrans.TransformPoint(Verts[TrisXY[i]]);
                        TriNor[i] = fcMeshTrans.TransformDirection(norms[TrisXY[i]]);
                        Color temCol = new Color(0, 0, 0);
                        Vector3 surNor = TriNor[i];
                        for (int c = 0; c < SolvedLights.Length; c++)
                        {
                            Vector3 LightRay = SolvedLights[c].transform.forward * (-1);
                            float shadeAngle = Vector3.Angle(surNor, LightRay);
                            if (!(shadeAngle >= 100f))
                            {
                                temCol = temCol + SolvedLights[c].color * (100 - shadeAngle) / 100;
                            }
                        }
                        // Each light within 100 degrees of the vertex normal adds its colour
                        // scaled by (100 - angle)/100, then ambient 0.6 is added and the sum
                        // divided by 1.6: one white light head-on gives 1, and no light gives
                        // 0.375.
                        TriLih[i] = (temCol + new Color(0.6f, 0.6f, 0.6f)) / 1.6f;
                    }

                    Rect AreaRect = GetTriArea(Tris2D);
                    // E1 maps weights (u, v) to T2 + u*(T0 - T2) + v*(T1 - T2) in UV space; the
                    // (0,0,1) column keeps it invertible, so E1inv turns a texel into the weights
                    // of vertices 0 and 1, with vertex 2 getting 1 - u - v.
                    Matrix4x4 E1 = new Matrix4x4();
                    E1.SetColumn(0, (Tris2D[0] - Tris2D[2]));
                    E1.SetColumn(1, (Tris2D[1] - Tris2D[2]));
                    E1.SetColumn(2, new Vector4(0, 0, 1, 0));
                    E1.SetColumn(3, new Vector4(Tris2D[2].x, Tris2D[2].y, Tris2D[2].z, 1));

                    // E2 applies the same weights to the world-space corners; z is zeroed before
                    // use, so the normal column adds nothing.
                    Matrix4x4 E2 = new Matrix4x4();
                    E2.SetColumn(0, (TriLoc[0] - TriLoc[2]));
                    E2.SetColumn(1, (TriLoc[1] - TriLoc[2]));
                    E2.SetColumn(2, normT);
                    E2.SetColumn(3, TriLoc[2]);

                    Matrix4x4 E1inv = E1.inverse;
                    // Scans the bounding box widened by one texel on each side.
                    for (int i = (int)(AreaRect.xMin - 1); i <= AreaRect.xMax + 1; i++)
                    {
                        for (float j = AreaRect.yMin - 1; j <= AreaRect.yMax + 1; j++)
                        {
                            Vector3 _UV = E1inv.MultiplyPoint3x4(new Vector3(i * 1f / bmpWidth,
              j * 1f / bmpWidth,
              0));
                            _UV.z = 0;
                            // Accepts texels slightly outside the triangle (weights down to -0.15,
                            // sum up to 1.15), so neighbouring triangles overlap at UV edges.
                            if ((!(_UV.x < -0.15f)) && (!(_UV.y < -0.15f)) && (!(_UV.x + _UV.y > 1.15f)))
                            {
                                Vector3 _3Dloc = E2.MultiplyPoint3x4(_UV);
                                Color hitCol = getHitColor(_3Dloc, SolvedImagePlane);
                                Vector3 triVNor = TriNor[0] * _UV[0] + TriNor[1] * _UV[1] + TriNor[2] * (1 - _UV[0] - _UV[1]);
                                float AngleFade = (Mathf.Asin(((_3Dloc - SolvedCamera.transform.position).normalized - (triVNor.normalized)).magnitude / 2) * 57.29578f - 50) / 40;
                                int SurAlpha = 0;
                                if (!(AngleFade <= 0))
                                {
                                    SurAlpha = (int)((Mathf.Cos(Mathf.PI * (1f - AngleFade)) + 1) / 2);
                                }
                                // The alpha grows as the surface faces the camera: |v - n| of 1.45
                                // gives 0, 1.95 gives 1.0 and the maximum of 2 gives 1.1; negative
                                // values are clamped to 0 below.
                                hitCol.a = (((_3Dloc - SolvedCamera.transform.position).normalized - (triVNor.normalized)).magnitude - 1.45f) * 2;
                                Color corLight = (TriLih[0] - TriLih[2]) * _UV.x + (TriLih[1] - TriLih[2]) * _UV.y + TriLih[2];
                                Color TarCol = corLight * (2 - hitCol.a) * 0.9f;
                                // Dividing by the estimated light removes shading from the photo
                                // colour. With corLight 1 and alpha 1, TarCol is 0.9, so a photo
                                // value of 0.45 becomes 0.5.
                                Color ResuCol = new Color(hitCol.r / TarCol.r, hitCol.g / TarCol.g, hitCol.b / TarCol.b, hitCol.a);
                                ResuCol.a = (hitCol.a);
                                if (!(ResuCol.a >= 0))
                                {
                                    ResuCol.a = 0;
                                }
                                maskMap.SetPixel(i, (int)j, ResuCol);
                                Overa = true;
                            }
                        }
                    }
                }
                else
                {
                    Overa = true;
                }
                // num counts triangles but the divisor is a hundredth of the index count, so SpPt
                // steps about 33 times per page. With 30000 indices, it steps every 300 triangles,
                // and each step bumps progress and waits a frame.
                if (SpPt < num / (trinums.Length / 100))
                {
                    SpPt = num / (trinums.Length / 100);
                    common.CacuTime = Time.time;
                    common.proceValue += 1;
                    yield return new WaitForEndOfFrame();
                    print("++bake+" + CurrentPage + "+" + num);
                }
            }
            maskMap.Apply();
            // Stores a copy, so clearing and reusing maskMap does not alter the page's map.
            FaceMap[CurrentPage] = Instantiate(maskMap);
            FaceMap[CurrentPage].Apply();
            common.proceValue += 1;
            cacuFace.GetComponent<CaculateFaceScript>().LoadFramePos3D(CurrentPage);
            yield return new WaitForEndOfFrame();
        }
        maskMap.SetPixels32(Tpixels);
        // With two pages, slot 2 becomes slot 1 mirrored left to right: pixel (i, j) takes
        // (bmpWidth - 1 - i, j).
        if (CurP == 2)
        {
            FaceMap[2] = Instantiate(FaceMap[1]);
        }
        if (CurP == 2)
        {
            for (int i = 0; i < bmpWidth; i++)
            {
                for (int j = 0; j < bmpWidth; j++)
                {
                    Color pcol = FaceMap[1].GetPixel(bmpWidth - 1 - i, j);
                    FaceMap[2].SetPixel(i, j, pcol);
                }
            }
            FaceMap[2].Apply();
            common.proceValue += 1;
            yield return new WaitForEndOfFrame();
        }

        
        Color[] MA_d1d = FaceMap[0].GetPixels();
        Color[] MA_d2d = FaceMap[1].GetPixels();
        Color[] MA_d3d = FaceMap[2].GetPixels();
        yield return new WaitForEndOfFrame();

        Color[] tCplh = FaceBg.GetPixels();
        Color tMCol = new Color(0.763f, 0.627f, 0.52f);
        Color[] FMask = FaceMask.GetPixels();
        Color[] FMaskB = FaceMaskB.GetPixels();
        int TesNum = 0;
	
        tMCol = new Color (0,0,0);
        float AvCount = 0;
        // Averages the three maps inside FaceMaskB, where red is above 0.1, weighting each texel
        // by its alpha; the maps must match FaceMaskB in size.
        for (int i = 0; i < FMaskB.Length; i++)
        {
            if (!(FMaskB[i].r <= 0.1f))
            {
                tMCol = tMCol + MA_d1d[i]*MA_d1d[i].a + MA_d2d[i] * MA_d2d[i].a + MA_d3d[i] * MA_d3d[i].a;
                AvCount += MA_d1d[i].a + MA_d2d[i].a + MA_d3d[i].a;
            }
        }
        // The summed weight is the divisor, so the average is undefined if no masked texel has
        // alpha.
        tMCol = tMCol / AvCount;
        tMCol = tMCol * 0.8f;
        Color tCol = Color.Lerp(tMCol,BgColorPreSet,0.8f);
        FaceMapMat.SetColor("_MainColor", tMCol);
        FaceMapMat.SetColor("_PreColor", BgColorPreSet);
        FaceMapMat.SetTexture("_Decal1Color", FaceMap[0]);
        FaceMapMat.SetTexture("_Decal2Color", FaceMap[1]);
        FaceMapMat.SetTexture("_Decal3Color", FaceMap[2]);
        FaceMapCanvas.GetComponent<Renderer>().material = FaceMapMat;
        // The canvas shows the blend of the three maps, and CamFaceMap renders it into this
        // texture during the frame waited on below.
        RenderTexture IFRT = new RenderTexture(bmpWidth, bmpWidth, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
        CamFaceMap.enabled = true;
        CamFaceMap.targetTexture = IFRT;
        IFRT.Create();
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
    
        RenderTexture.active = IFRT;
        // ReadPixels copies from RenderTexture.active into maskMap, turning the blended render
        // into a readable texture.
        maskMap.ReadPixels(new Rect(0, 0, bmpWidth, bmpWidth), 0, 0);
        maskMap.Apply();
        CamFaceMap.targetTexture = null;
        RenderTexture.active = null;
        Destroy(IFRT);
        CamFaceMap.enabled = false;
        yield return new WaitForEndOfFrame();
    
        tCplh = null;
        MA_d1d = null;
        MA_d2d = null;
        MA_d3d = null;
        // The blended map is fed to the procedural material; the frame and one-second waits below
        // give RebuildTextures time before the canvas is captured with FaceCartonMat.
        FaceCartonMaker.SetProceduralTexture("FaceMap", maskMap);
        FaceCartonMaker.RebuildTextures();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(1);
        FaceMapCanvas.GetComponent<Renderer>().material = FaceCartonMat;
        IFRT = new RenderTexture(bmpWidth, bmpWidth, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
        CamFaceMap.enabled = true;
        CamFaceMap.targetTexture = IFRT;
        IFRT.Create();
        common.proceValue += 1;
        yield return new WaitForEndOfFrame();
    
        RenderTexture.active = IFRT;
        maskMap.ReadPixels(new Rect(0, 0, bmpWidth, bmpWidth), 0, 0);
        maskMap.Apply();
        // FinalFaceMap refers to maskMap itself, so it holds the second capture.
        FinalFaceMap = maskMap;
        yield return new WaitForEndOfFrame();
    
        SolvedImagePlane.GetComponent<Renderer>().material = PhotoMat;
        // The final map serves as both albedo and emission on FaceMat; the slider then returns to
        // page 0.
        FaceMat.mainTexture = FinalFaceMap;
        FaceMat.SetTexture("_EmissionMap", FinalFaceMap);
        FaceViewMat.mainTexture = FinalFaceMap;
        GlobalControl.GetComponent<TimeSlider>().SwitchPage(0);
    }

    // Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
