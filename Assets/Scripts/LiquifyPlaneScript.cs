/*
 * Lets the user deform a plane mesh with a circular screen-space brush in one of three modes: move
 * vertices with the mouse, pull them back toward a snapshot of their start positions, or relax
 * them toward the average of their mesh neighbours. Inite must run first. It takes the snapshot,
 * makes the planes in PlaneObjs draw PlaneObj's mesh and, once per component, builds the neighbour
 * table that relaxing reads. Drag or UpdateX read the mouse, run the active mode and keep the
 * position for the next delta. Update and UpdateX fade the brush ring once a stroke ends.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class LiquifyPlaneScript : MonoBehaviour
{
    /// <summary>
    /// Cleared together with Zoom2DMode whenever UpdateX sees the left mouse button released.
    /// </summary>
    public bool Pan2DMode;

    public bool Zoom2DMode;

    /// <summary>
    /// Screen position of the mouse at the previous brush step; ShiftVerts turns its difference to
    /// CurMousePos into a world-space move, so every path that runs a mode stores the current
    /// position here afterwards.
    /// </summary>
    public Vector3 PreMousePos;

    public Vector3 CurMousePos;

    /// <summary>
    /// Copied from ShiftPressed at the end of each UpdateX pass.
    /// </summary>
    public bool PreShiftPressed;

    public bool ShiftPressed;

    /// <summary>
    /// UI ring drawn at the brush; its Image alpha also acts as fade state: 0.3 while a brush runs,
    /// 0.27 right after a stroke or resize, then falling to zero.
    /// </summary>
    public RectTransform ShiftBrush;

    /// <summary>
    /// SetShiftOn, SetBackOn and SetSmoothOn each set one of the three mode flags and clear the
    /// other two; Drag and UpdateX test them in the order shift, reverse, relax.
    /// </summary>
    public bool ShiftMode;

    public bool ReverseMode;

    public bool RelaxMode;

    /// <summary>
    /// The ring is drawn ShiftBrushRadius * Screen.height / 400 pixels wide, while the reach tested
    /// on vertices is ShiftBrushRadius / 480 * Screen.width pixels.
    /// </summary>
    public float ShiftBrushRadius;

    /// <summary>
    /// Strength multiplier applied to every per-vertex move on top of the distance falloff.
    /// </summary>
    public float ShiftBrushFlow;

    /// <summary>
    /// Camera used to project vertices and the mouse between world and screen space.
    /// </summary>
    public Camera Camera2D;

    public Transform PlaneObj;

    /// <summary>
    /// Planes pointed at PlaneObj's mesh during Inite so they show the same deformation.
    /// </summary>
    public Transform[] PlaneObjs;

    /// <summary>
    /// Local-space vertex positions captured at the start of Inite; the reverse brush pulls toward
    /// them, ReverseInite restores them, and their count sizes the neighbour tables.
    /// </summary>
    public Vector3[] VertPosInited;

    /// <summary>
    /// Needs at least six elements; element 0 is the template that building the table clones into
    /// elements 1 to 5. Slot k's Nums[v] holds neighbour k of vertex v plus one, and zero marks an
    /// empty slot.
    /// </summary>
    public Transform[] NeibVerts;

    /// <summary>
    /// Set after the neighbour table is built so later Inite runs skip rebuilding it.
    /// </summary>
    public bool Inited;

    public LiquifyPlaneScript()
    {
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Writes the snapshot back as the mesh's vertices, undoing all brushing.
    /// </summary>
    public virtual void ReverseInite()
    {
        Mesh mesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        mesh.vertices = VertPosInited;
    }

    /// <summary>
    /// Runs as a coroutine driven by IniteEnumerator; it must finish before brushing, since the
    /// modes need VertPosInited and relaxing needs the neighbour table.
    /// </summary>
    public virtual IEnumerator Inite()
    {
        return new IniteGenerator(this).GetEnumerator();
    }

    public virtual void SetShiftOn(bool Bol)
    {
        ShiftMode = true;
        ReverseMode = false;
        RelaxMode = false;
    }

    public virtual void SetBackOn(bool Bol)
    {
        ShiftMode = false;
        ReverseMode = true;
        RelaxMode = false;
    }

    public virtual void SetSmoothOn(bool Bol)
    {
        ShiftMode = false;
        ReverseMode = false;
        RelaxMode = true;
    }

    /// <summary>
    /// Stores the radius, centres the ring on screen and sets its alpha to 0.27, just under the
    /// 0.28 limit in Update, so the preview fades once the mouse button is up. Example: radius 48
    /// on an 800-pixel-high screen gives a 96-pixel ring.
    /// </summary>
    public virtual void SetBrushSize(float v)
    {
        ShiftBrushRadius = v;
        ShiftBrush.anchoredPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        ShiftBrush.sizeDelta = new Vector2(ShiftBrushRadius * Screen.height / 400f, ShiftBrushRadius * Screen.height / 400f);
        float floatValue = 0.27f;
        Color val = ShiftBrush.GetComponent<Image>().color;
        val.a = floatValue;
        ShiftBrush.GetComponent<Image>().color = val;
    }

    public virtual void SetBrushFlow(float v)
    {
        ShiftBrushFlow = v;
    }

    /// <summary>
    /// Collects the neighbours of vertex Vid from all six slots, undoing the plus-one encoding and
    /// skipping zeros. Example: slots holding 8, 3, 0, 0, 0, 0 give {7, 2}.
    /// </summary>
    public virtual int[] GetNeiborVerts(int Vid)
    {
        int[] NeibVs = new int[0];
        for (int i = 0; i < 6; i++)
        {
            int _NeibVs = NeibVerts[i].GetComponent<Array2DScript>().Nums[Vid];
            if (_NeibVs > 0)
            {
                NeibVs = common.AppendIntArray(NeibVs, _NeibVs - 1);
            }
        }
        return NeibVs;
    }

    /// <summary>
    /// Records V2 as a neighbour of V1 unless it is already present, writing into the slot whose
    /// index equals the current neighbour count. The link is one-way, so callers add both
    /// directions. Example: vertex 4 with neighbours {7, 2} gaining 9 gets Nums[4] = 10 in slot 2.
    /// </summary>
    public virtual void AddNeibor(int V1, int V2)
    {
        int[] NeibVs = GetNeiborVerts(V1);
        bool Exit = false;
        // Exit stays true once any stored neighbour equals V2.
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(NeibVs); i++)
        {
            bool _Exit = Exit;
            if (!Exit)
            {
                _Exit = NeibVs[i] == V2;
            }
            Exit = _Exit;
        }
        if (!Exit)
        {
            NeibVerts[UnityScript.Lang.Extensions.get_length(NeibVs)].GetComponent<Array2DScript>().Nums[V1] = V2 + 1;
        }
    }

    /// <summary>
    /// Coroutine that fills the neighbour table from the triangle list over several frames; it
    /// reads VertPosInited, so Inite's snapshot must exist first.
    /// </summary>
    public virtual IEnumerator GetAllNeibor_y()
    {
        return new GetAllNeiborGenerator(this).GetEnumerator();
    }

    /// <summary>
    /// Places the ring at the mouse, sizes it from the radius and sets alpha 0.3, which is above
    /// the 0.28 limit in Update, so the ring stays visible while a brush runs.
    /// </summary>
    public virtual void ShowCursor()
    {
        ShiftBrush.anchoredPosition = CurMousePos;
        int fl = -1;
        Vector3 pos = ShiftBrush.position;
        pos.z = fl;
        ShiftBrush.position = pos;
        ShiftBrush.sizeDelta = new Vector2(ShiftBrushRadius * Screen.height / 400f, ShiftBrushRadius * Screen.height / 400f);
        float floatValue = 0.3f;
        Color val = ShiftBrush.GetComponent<Image>().color;
        val.a = floatValue;
        ShiftBrush.GetComponent<Image>().color = val;
    }

    /// <summary>
    /// Adds each neighbour's world position divided by the neighbour count, giving their
    /// world-space average; a vertex with no stored neighbours yields the zero vector.
    /// </summary>
    public virtual Vector3 GetNeiborVertPos(int vid)
    {
        Mesh mymesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        Vector3[] vertPos = mymesh.vertices;
        int[] triangles = mymesh.triangles;
        int n = 0;
        int[] NeibVs = GetNeiborVerts(vid);
        Vector3 AimPos = new Vector3(0f, 0f, 0f);
        for (n = 0; n < UnityScript.Lang.Extensions.get_length(NeibVs); n++)
        {
            AimPos += PlaneObj.TransformPoint(vertPos[NeibVs[n]]) / UnityScript.Lang.Extensions.get_length(NeibVs);
        }
        return AimPos;
    }

    /// <summary>
    /// Reverse brush: pulls each vertex within reach toward its snapshot position by a fraction of
    /// the remaining gap. Example: weight per 0.5 with flow 1 moves 0.5 * 1 * 0.1 = 5% of the gap
    /// per call, so repeated calls close in on the snapshot.
    /// </summary>
    public virtual void ReversVerts()
    {
        ShowCursor();
        Mesh mymesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        Vector3[] vertPos = mymesh.vertices;
        int n;
        for (n = 0; n < UnityScript.Lang.Extensions.get_length(vertPos); n++)
        {
            Vector3 VertWordPos = PlaneObj.TransformPoint(vertPos[n]);
            Vector3 ModelVertScreenPos = Camera2D.WorldToScreenPoint(VertWordPos);
            // The vertex keeps its screen x and y but takes the mouse z, so the distance below is
            // measured only across the screen.
            Vector3 ModelVertScreenPos2 = new Vector3(ModelVertScreenPos.x, ModelVertScreenPos.y, CurMousePos.z);
            Vector3 distToMouse = CurMousePos - ModelVertScreenPos2;
            // Reach in pixels. Example: radius 48 on a 1920-pixel-wide screen gives 192, and a
            // vertex 96 pixels from the mouse gets weight per = (192 - 96) / 192 = 0.5, falling
            // linearly to zero at the edge.
            float DJRange = ShiftBrushRadius / 480f * Screen.width;
            if (!(distToMouse.magnitude >= DJRange))
            {
                Vector3 myOldpos = PlaneObj.TransformPoint(VertPosInited[n]);
                Vector3 WorldMoveVec = myOldpos - VertWordPos;
                float per = (DJRange - distToMouse.magnitude) / DJRange;
                ShiftVertPoint(n, WorldMoveVec * per * ShiftBrushFlow * 0.1f);
            }
        }
    }

    /// <summary>
    /// Relax brush: moves each vertex within reach toward the average of its neighbours by per *
    /// ShiftBrushFlow of the way.
    /// </summary>
    public virtual void RelaxVerts()
    {
        ShowCursor();
        Mesh mymesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        Vector3[] vertPos = mymesh.vertices;
        int n;
        for (n = 0; n < UnityScript.Lang.Extensions.get_length(vertPos); n++)
        {
            Vector3 VertWordPos = PlaneObj.TransformPoint(vertPos[n]);
            Vector3 ModelVertScreenPos = Camera2D.WorldToScreenPoint(VertWordPos);
            Vector3 ModelVertScreenPos2 = new Vector3(ModelVertScreenPos.x, ModelVertScreenPos.y, CurMousePos.z);
            Vector3 distToMouse = CurMousePos - ModelVertScreenPos2;
            float DJRange = ShiftBrushRadius / 480f * Screen.width;
            if (!(distToMouse.magnitude >= DJRange))
            {
                Vector3 aimPos = VertWordPos;
                // Vertices whose UV lies within 0.01 of any edge keep aimPos at their own
                // position, so their move is zero and the plane's border stays pinned.
                if (!(mymesh.uv[n].x <= 0.01f) && !(mymesh.uv[n].y <= 0.01f) && !(mymesh.uv[n].x >= 0.99f) && !(mymesh.uv[n].y >= 0.99f))
                {
                    aimPos = GetNeiborVertPos(n);
                }
                Vector3 WorldMoveVec = aimPos - VertWordPos;
                float per = (DJRange - distToMouse.magnitude) / DJRange;
                ShiftVertPoint(n, WorldMoveVec * per * ShiftBrushFlow);
            }
        }
    }

    /// <summary>
    /// Move brush: turns the mouse motion since the last step into a world vector and adds it,
    /// weighted by falloff and flow, to each vertex within reach. When PreMousePos equals
    /// CurMousePos the vector is zero and nothing moves.
    /// </summary>
    public virtual void ShiftVerts()
    {
        Vector3 PreMouseWorldPos = Camera2D.ScreenToWorldPoint(PreMousePos);
        Vector3 CurMouseWorldPos = Camera2D.ScreenToWorldPoint(CurMousePos);
        Vector3 WorldMousePos = CurMouseWorldPos - PreMouseWorldPos;
        print(RuntimeServices.op_Addition("++", WorldMousePos));
        ShowCursor();
        Mesh mymesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        Vector3[] vertPos = mymesh.vertices;
        int n;
        for (n = 0; n < UnityScript.Lang.Extensions.get_length(vertPos); n++)
        {
            Vector3 VertWordPos = PlaneObj.TransformPoint(vertPos[n]);
            Vector3 ModelVertScreenPos = Camera2D.WorldToScreenPoint(VertWordPos);
            Vector3 ModelVertScreenPos2 = new Vector3(ModelVertScreenPos.x, ModelVertScreenPos.y, CurMousePos.z);
            Vector3 distToMouse = CurMousePos - ModelVertScreenPos2;
            float DJRange = ShiftBrushRadius / 480f * Screen.width;
            if (!(distToMouse.magnitude >= DJRange))
            {
                float per = (DJRange - distToMouse.magnitude) / DJRange;
                ShiftVertPoint(n, WorldMousePos * per * ShiftBrushFlow);
            }
        }
    }

    /// <summary>
    /// Converts the world offset into PlaneObj's local space so the plane's rotation and scale are
    /// respected, then writes the whole vertex array back. Each call re-reads the mesh, so moves
    /// made earlier in the same pass are kept.
    /// </summary>
    public virtual void ShiftVertPoint(int Fvid, Vector3 Fmoved)
    {
        Mesh mymesh = PlaneObj.GetComponent<MeshFilter>().mesh;
        Vector3[] vertPos = mymesh.vertices;
        Vector3 MovVec3 = PlaneObj.InverseTransformVector(Fmoved);
        vertPos[Fvid] = vertPos[Fvid] + MovVec3;
        mymesh.vertices = vertPos;
    }

    /// <summary>
    /// Runs at most one mode for the current mouse position and then stores it, so the next call's
    /// shift delta covers only the motion since this one.
    /// </summary>
    public virtual void Drag()
    {
        CurMousePos = Input.mousePosition;
        if (ShiftMode)
            ShiftVerts();
        else if (ReverseMode)
            ReversVerts();
        else if (RelaxMode)
            RelaxVerts();
        PreMousePos = CurMousePos;
    }

    /// <summary>
    /// Starts a stroke with equal previous and current positions so the first shift delta is zero.
    /// </summary>
    public virtual void BeginDrag()
    {
        CurMousePos = Input.mousePosition;
        PreMousePos = CurMousePos;
    }

    /// <summary>
    /// Lowers the ring alpha from the painting value to 0.27 so Update starts fading it.
    /// </summary>
    public virtual void EndDrag()
    {
        CurMousePos = Input.mousePosition;
        PreMousePos = CurMousePos;
        if (ShiftBrush.GetComponent<Image>().color.a > 0.27f)
        {
            float floatValue = 0.27f;
            Color val = ShiftBrush.GetComponent<Image>().color;
            val.a = floatValue;
            ShiftBrush.GetComponent<Image>().color = val;
        }
    }

    /// <summary>
    /// Fades the ring only while its alpha is above 0 and below 0.28 and the left button is up. At
    /// 0.6 per second, 0.27 reaches zero in about 0.45 seconds, and the painting value 0.3 is never
    /// faded here.
    /// </summary>
    public virtual void Update()
    {
        if (ShiftBrush.GetComponent<Image>().color.a > 0f)
        {
            if (!(ShiftBrush.GetComponent<Image>().color.a >= 0.28f))
            {
                if (!Input.GetMouseButton(0))
                {
                    float floatValue = ShiftBrush.GetComponent<Image>().color.a - 0.6f * Time.deltaTime;
                    Color val = ShiftBrush.GetComponent<Image>().color;
                    val.a = floatValue;
                    ShiftBrush.GetComponent<Image>().color = val;
                }
            }
        }
    }

    /// <summary>
    /// Polling variant of Drag: does nothing while common.ShowHelp, Asking or Waiting is set. It
    /// brushes only with the left button held, fewer than two touches and the pointer inside a
    /// vertical band, then fades the ring whatever the button state.
    /// </summary>
    public virtual void UpdateX()
    {
        if (!common.ShowHelp && !common.Asking && !common.Waiting)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Pan2DMode = false;
                Zoom2DMode = false;
            }
            CurMousePos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                // On the press frame PreMousePos equals CurMousePos, so the shift delta starts at
                // zero.
                PreMousePos = CurMousePos;
            }
            // The band lies between 200/800 and 700/800 of the screen height; on an 800-pixel
            // screen that is y strictly between 200 and 700.
            if (Input.GetMouseButton(0) && !(CurMousePos.y <= 200f * Screen.height / 800f) && !(CurMousePos.y >= 700f * Screen.height / 800f) && Input.touchCount < 2)
            {
                if (ShiftMode)
                    ShiftVerts();
                else if (ReverseMode)
                    ReversVerts();
                else if (RelaxMode)
                    RelaxVerts();
            }
            if (ShiftBrush.GetComponent<Image>().color.a > 0f)
            {
                float floatValue = ShiftBrush.GetComponent<Image>().color.a - 0.6f * Time.deltaTime;
                Color val = ShiftBrush.GetComponent<Image>().color;
                val.a = floatValue;
                ShiftBrush.GetComponent<Image>().color = val;
            }
            PreMousePos = CurMousePos;
            PreShiftPressed = ShiftPressed;
        }
    }

    /// <summary>
    /// Generator behind Inite. Its enumerator steps through _state values: each Yield stores the
    /// next state and returns true, and state 1 marks the end.
    /// </summary>
    [System.Serializable]
    internal sealed class IniteGenerator : GenericGenerator<Coroutine>
    {
        internal LiquifyPlaneScript self;

        public IniteGenerator(LiquifyPlaneScript self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
        {
            return new IniteGenerator.IniteEnumerator(self);
        }

        [System.Serializable]
        internal sealed class IniteEnumerator : GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
        {
            internal Mesh mesh;

            internal int index;

            internal LiquifyPlaneScript self;

            public IniteEnumerator(LiquifyPlaneScript self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        {
                            return false;
                        }
                    // Reading .mesh in the first step gave the filter its own mesh instance, so
                    // sharedMesh is that instance and every plane in PlaneObjs draws the vertices
                    // the brushes change.
                    case 2:
                        {
                            index = 0;
                            for (; index < UnityScript.Lang.Extensions.get_length(self.PlaneObjs); index++)
                            {
                                self.PlaneObjs[index].GetComponent<MeshFilter>().mesh = self.PlaneObj.GetComponent<MeshFilter>().sharedMesh;
                            }
                            return Yield(3, self.StartCoroutine(common.WaitFrame()));
                        }
                    // The neighbour table is built only while Inited is false; otherwise Inited is
                    // set and the routine goes straight to the final wait.
                    case 3:
                        {
                            if (!self.Inited)
                            {
                                return Yield(4, self.StartCoroutine(self.GetAllNeibor_y()));
                            }
                            self.Inited = true;
                            return Yield(5, self.StartCoroutine(common.WaitFrame()));
                        }
                    case 4:
                        {
                            self.Inited = true;
                            return Yield(5, self.StartCoroutine(common.WaitFrame()));
                        }
                    case 5:
                        {
                            YieldDefault(1);
                            return false;
                        }
                    // First step: take the vertex snapshot before any brushing, then wait a frame
                    // via common.WaitFrame.
                    default:
                        {
                            print("++++LiquifyPlaneScriptInite");
                            mesh = self.PlaneObj.GetComponent<MeshFilter>().mesh;
                            self.VertPosInited = mesh.vertices;
                            return Yield(2, self.StartCoroutine(common.WaitFrame()));
                        }
                }
            }
        }
    }

    /// <summary>
    /// Generator behind GetAllNeibor_y. It prepares the six slots, then walks the triangles in
    /// batches, yielding between batches and bumping common.proceValue each time.
    /// </summary>
    [System.Serializable]
    internal sealed class GetAllNeiborGenerator : GenericGenerator<YieldInstruction>
    {
        internal LiquifyPlaneScript self;

        public GetAllNeiborGenerator(LiquifyPlaneScript self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new GetAllNeiborGenerator.GetAllNeiborEnumerator(self);
        }

        [System.Serializable]
        internal sealed class GetAllNeiborEnumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal int index;

            internal GameObject clone;

            internal Mesh mesh;

            internal Vector3[] vertices;

            internal int[] triangles;

            /// <summary>
            /// batch counts completed yields; batchSize is the number of triangles handled per
            /// batch after the first.
            /// </summary>
            internal int batch;

            internal int batchSize;

            internal LiquifyPlaneScript self;

            public GetAllNeiborEnumerator(LiquifyPlaneScript self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        {
                            return false;
                        }
                    case 2:
                        {
                            mesh = self.PlaneObj.GetComponent<MeshFilter>().mesh;
                            vertices = mesh.vertices;
                            triangles = mesh.triangles;
                            batch = 0;
                            return Yield(3, self.StartCoroutine(common.WaitFrame()));
                        }
                    case 3:
                        {
                            print("++++GetAllNeibor_PlaneMeshTris");
                            // Batches are smaller when common.isIos is set.
                            batchSize = 100;
                            if (common.isIos)
                            {
                                batchSize = 70;
                            }
                            else
                            {
                                batchSize = 100;
                            }
                            index = 0;
                            return ProcessTriangles();
                        }
                    // Resumes after a yield; index++ steps past the triangle handled just before
                    // yielding, because returning from inside the loop skipped the loop's own
                    // increment.
                    case 4:
                        {
                            batch++;
                            index++;
                            return ProcessTriangles();
                        }
                    case 5:
                        {
                            YieldDefault(1);
                            return false;
                        }
                    // Sizes slot 0 to the snapshot's vertex count and clones its object five times
                    // into slots 1 to 5 under the same parent.
                    default:
                        {
                            print("++++LiquifyGetAllNeibor_y");
                            self.NeibVerts[0].GetComponent<Array2DScript>().Nums = new int[UnityScript.Lang.Extensions.get_length(self.VertPosInited)];
                            for (index = 1; index < 6; index++)
                            {
                                clone = (GameObject)UnityEngine.Object.Instantiate(self.NeibVerts[0].gameObject, self.NeibVerts[0].transform.position, self.NeibVerts[0].transform.rotation);
                                self.NeibVerts[index] = clone.transform;
                                clone.transform.SetParent(self.NeibVerts[0].transform.parent);
                            }
                            return Yield(2, self.StartCoroutine(common.WaitFrame()));
                        }
                }
            }

            /// <summary>
            /// Adds all six directed edges of each triangle, with duplicates dropped by AddNeibor,
            /// and yields at end of frame whenever index exceeds batch * batchSize. Example with
            /// batchSize 100: batch 0 yields after triangles 0 and 1, batch 1 after 2 to 101, batch
            /// 2 after 102 to 201.
            /// </summary>
            private bool ProcessTriangles()
            {
                for (; index < UnityScript.Lang.Extensions.get_length(triangles) / 3; index++)
                {
                    self.AddNeibor(triangles[index * 3], triangles[index * 3 + 1]);
                    self.AddNeibor(triangles[index * 3], triangles[index * 3 + 2]);
                    self.AddNeibor(triangles[index * 3 + 1], triangles[index * 3 + 2]);
                    self.AddNeibor(triangles[index * 3 + 1], triangles[index * 3]);
                    self.AddNeibor(triangles[index * 3 + 2], triangles[index * 3]);
                    self.AddNeibor(triangles[index * 3 + 2], triangles[index * 3 + 1]);
                    if (index > batch * batchSize)
                    {
                        print(RuntimeServices.op_Addition("++++GetAllNeibor_PlaneMeshTris", index));
                        common.proceValue++;
                        common.CacuTime = Time.time;
                        return Yield(4, new WaitForEndOfFrame());
                    }
                }
                // All triangles are done: wait one more frame and finish through state 5.
                return Yield(5, self.StartCoroutine(common.WaitFrame()));
            }
        }
    }
}
