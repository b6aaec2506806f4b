using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The face solver on the CacuFace object. A landmark's place on the photo is its uv on the 2-D
/// imagePlane (a 10x10 mesh in local x/y). The solved camera looks at the face model (this
/// transform, front +Z) with the photo's head pose, and the SolvedImagePlane (a 10x10 plane in local
/// x/z, read as uv = 0.5 - 0.1*x/z like BakeFaceTextureScript.getHitColor) fills its view, so the
/// ray through a landmark's point on that plane is the landmark's ray. The face nodes whose names are
/// landmark names are fitted onto those rays; the face mesh follows the nodes.
/// </summary>
[System.Serializable]
public class CaculateFaceScript : MonoBehaviour {
	public Transform GlobalControl;
	public int PageCount = 1;
	public int CurrentPage;
	public bool ShiftMode;
	public bool ShiftPickMode;
	public Transform[] ShiftActivePoints;
	public bool NaviMode;
	public bool ChangeHairOnly;
	public bool ProceCameraComplete;
	public bool localFaceDetect;
	public GameObject imagePlane;
	public GameObject SolvedImagePlane;
	public Camera SolvedCamera;
	public Camera Cam2D;
	public Projector FaceProjector;
	public GameObject FaceMesh;
	public Transform LightsParent;
	public int LightCount = 6;
	public Light[] SolvedLights;
	public Transform[] Left_node;
	public Transform[] Mid_node;
	public Transform[] Right_node;
	public float FaceScale = 1f;
	public float PickRadius = 30f;
	public Transform PickedLine;
	public Transform DragPoint;
	public bool Inited;

	[System.NonSerialized] public Vector3[] RestVerts;
	[System.NonSerialized] public Vector3[] RestNodes;
	[System.NonSerialized] public Transform[] PairNodes;
	[System.NonSerialized] public Transform[] PairMarks;
	[System.NonSerialized] public Vector3 DragOffset;
	[System.NonSerialized] public List<Transform[]> UndoPoints = new List<Transform[]>();
	[System.NonSerialized] public List<Vector3[]> UndoPos = new List<Vector3[]>();

	public virtual void TryInite() {
		if (Inited) return;
		Transform[] nodes = AllNodes();
		RestNodes = new Vector3[nodes.Length];
		for (int i = 0; i < nodes.Length; i++) RestNodes[i] = FaceMesh.transform.InverseTransformPoint(nodes[i].position);
		RestVerts = FaceMesh.GetComponent<MeshFilter>().mesh.vertices;
		CreatLights(LightCount);
		GlobalControl.GetComponent<LinePointScript>().GetAllLiteProp();
		Inited = true;
	}

	public virtual Transform[] AllNodes() {
		Transform[] nodes = new Transform[0];
		foreach (Transform[] group in new Transform[][] { Left_node, Mid_node, Right_node })
			for (int i = 0; i < group.Length; i++) nodes = common.AppendTmArray(nodes, group[i]);
		return nodes;
	}

	// The nodes named after a landmark, each with its landmark marker.
	public virtual void GetPairs() {
		hh h = GlobalControl.GetComponent<hh>();
		Transform[] nodes = AllNodes();
		PairNodes = new Transform[0];
		PairMarks = new Transform[0];
		for (int i = 0; i < nodes.Length; i++) {
			int id = h.FindStrItem(h.marksName, nodes[i].name);
			if (id < 0) continue;
			PairNodes = common.AppendTmArray(PairNodes, nodes[i]);
			PairMarks = common.AppendTmArray(PairMarks, h.marks[id]);
		}
	}

	public virtual float PhotoAspect() {
		return imagePlane.transform.localScale.x / imagePlane.transform.localScale.y;
	}

	public virtual Vector2 PhotoUV(Vector3 worldPt) {
		Vector3 l = imagePlane.transform.InverseTransformPoint(worldPt);
		return new Vector2(0.5f + l.x / 10, 0.5f + l.y / 10);
	}

	// The page the points show now (the page slider switches TimeSlider's page alone).
	public virtual int LivePage() {
		return GlobalControl.GetComponent<TimeSlider>().CurrentPage;
	}

	// A point's photo uv on a page: its live place on the page shown, its PosFrame on the others.
	public virtual Vector2 PageUV(Transform pt, int page) {
		Vector3 lp = pt.localPosition;
		PostionInTime pit = pt.GetComponent<PostionInTime>();
		if (page != LivePage() && pit != null && pit.PosFrame != null && pit.PosFrame.Length > page) lp = pit.PosFrame[page];
		return PhotoUV(pt.parent != null ? pt.parent.TransformPoint(lp) : lp);
	}

	public virtual bool OnPhoto(Vector2 uv) {
		return uv.x >= 0 && uv.x <= 1 && uv.y >= 0 && uv.y <= 1;
	}

	// Camera-space ray (z = 1) through a photo uv.
	public virtual Vector3 UVRay(Vector2 uv) {
		float t = Mathf.Tan(SolvedCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2;
		return new Vector3((uv.x - 0.5f) * t * PhotoAspect(), (uv.y - 0.5f) * t, 1);
	}

	public virtual Vector2 CamUV(Vector3 worldPt) {
		Vector3 c = SolvedCamera.transform.InverseTransformPoint(worldPt);
		float t = Mathf.Tan(SolvedCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2;
		return new Vector2(c.x / c.z / t / PhotoAspect() + 0.5f, c.y / c.z / t + 0.5f);
	}

	// Puts the photo plane in the solved camera's view, behind the face, filling the view height; its
	// parent is scaled by the camera's distance, as a scene read back scales it.
	public virtual void PutPlane() {
		Transform cam = SolvedCamera.transform;
		Transform pl = SolvedImagePlane.transform;
		if (pl.parent != null) pl.parent.localScale = Vector3.one * cam.localPosition.magnitude;
		float dist = (transform.position - cam.position).magnitude * 2;
		float h = Mathf.Tan(SolvedCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * 2 * dist;
		pl.position = cam.position + cam.forward * dist;
		pl.rotation = cam.rotation * Quaternion.LookRotation(Vector3.down, Vector3.back);
		Vector3 ps = pl.parent != null ? pl.parent.lossyScale : Vector3.one;
		pl.localScale = new Vector3(h * PhotoAspect() / 10 / ps.x, 1 / ps.y, h / 10 / ps.z);
	}

	// A page's camera and plane are kept in their TransformInTime frames, which TimeSlider's page
	// switch also saves and loads.
	public virtual void SaveFrame(int page) {
		foreach (Transform t in new Transform[] { SolvedCamera.transform, SolvedImagePlane.transform }) {
			Transform f = t.GetComponent<TransformInTime>().TmFrame[page];
			f.localPosition = t.localPosition;
			f.localRotation = t.localRotation;
		}
	}

	public virtual void LoadFramePos3D(int page) {
		foreach (Transform t in new Transform[] { SolvedCamera.transform, SolvedImagePlane.transform }) {
			Transform f = t.GetComponent<TransformInTime>().TmFrame[page];
			t.localPosition = f.localPosition;
			t.localRotation = f.localRotation;
		}
		SolvedImagePlane.transform.parent.localScale = Vector3.one * SolvedCamera.transform.localPosition.magnitude;
	}

	// Moves the camera so that the fitted nodes' projections take the landmarks' place (mean) and
	// spread (RMS) on the page.
	public virtual void AlignPage(int page) {
		int n = PairNodes.Length;
		if (n == 0) return;
		Transform cam = SolvedCamera.transform;
		Vector3 C = Vector3.zero;
		Vector2 mq = Vector2.zero, mp = Vector2.zero;
		Vector2[] q = new Vector2[n], p = new Vector2[n];
		for (int i = 0; i < n; i++) {
			Vector3 c = cam.InverseTransformPoint(PairNodes[i].position);
			Vector3 r = UVRay(PageUV(PairMarks[i], page));
			q[i] = new Vector2(c.x / c.z, c.y / c.z);
			p[i] = new Vector2(r.x, r.y);
			C += c; mq += q[i]; mp += p[i];
		}
		C /= n; mq /= n; mp /= n;
		float sq = 0, sp = 0;
		for (int i = 0; i < n; i++) {
			sq += (q[i] - mq).sqrMagnitude;
			sp += (p[i] - mp).sqrMagnitude;
		}
		float z1 = sp > 0 ? C.z * Mathf.Sqrt(sq / sp) : C.z;
		cam.position = cam.TransformPoint(C - new Vector3(mp.x * z1, mp.y * z1, z1));
		PutPlane();
		SaveFrame(page);
	}

	// The camera of a page: turned by the inverse of the head pose (pitch, yaw, roll) around the
	// face, then placed by the landmarks.
	public virtual void SolveCam(int page) {
		hh h = GlobalControl.GetComponent<hh>();
		Vector3 ang = (h.CamAngle != null && h.CamAngle.Length > page) ? h.CamAngle[page] : Vector3.zero;
		Transform cam = SolvedCamera.transform;
		float dist = (cam.position - transform.position).magnitude;
		cam.rotation = transform.rotation * Quaternion.Inverse(Quaternion.Euler(ang.x, ang.y, ang.z)) * Quaternion.Euler(0, 180, 0);
		cam.position = transform.position - cam.forward * dist;
		for (int i = 0; i < 4; i++) AlignPage(page);
	}

	public virtual IEnumerator TestGetCam_y() {
		if (!localFaceDetect) GlobalControl.GetComponent<hh>().ReadJson();
		common.proceValue += 1;
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		SetJsonPointMesh();
		GetPairs();
		for (int p = 0; p < PageCount; p++) SolveCam(p);
		LoadFramePos3D(CurrentPage);
		ShiftMode = true;
		ProceCameraComplete = false;
		yield return new WaitForEndOfFrame();
	}

	public virtual IEnumerator TestGetCamOnly_y() {
		BeforeGetCamOnly();
		SolveCam(CurrentPage);
		AfterGetCamOnly();
		ProceCameraComplete = true;
		common.proceValue += 1;
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
	}

	public virtual IEnumerator BackToGetCam_y() {
		showProj(false);
		LoadFramePos3D(CurrentPage);
		ShiftMode = true;
		ProceCameraComplete = false;
		GlobalControl.GetComponent<CameraControllScript>().SwitchCamera(0);
		GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
		yield return new WaitForEndOfFrame();
	}

	// Keeps the camera held now (a loaded scene's, or the last solve) as the current page's camera.
	public virtual void BeforeGetCamOnly() {
		GetPairs();
		SaveFrame(CurrentPage);
	}

	public virtual void AfterGetCamOnly() {
		LoadFramePos3D(CurrentPage);
		if (FaceProjector.enabled) showProj(true);
	}

	public virtual IEnumerator GetModelAndLight_y() {
		GetPairs();
		if (!ProceCameraComplete) {
			for (int p = 0; p < PageCount; p++) SolveCam(p);
			LoadFramePos3D(CurrentPage);
			ProceCameraComplete = true;
		}
		for (int i = 0; i < 4; i++) Align2D();
		if (!ChangeHairOnly) justPutAll2dto3d();
		UpdateMesh();
		common.proceValue += 1;
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		SolveLights();
		if (ChangeHairOnly) {
			GlobalControl.GetComponent<SuitSlotScript>().ReFitAllAccs();
		} else {
			yield return StartCoroutine(GlobalControl.GetComponent<BakeFaceTextureScript>().BakeFace_y());
			LoadFramePos3D(CurrentPage);
		}
	}

	public virtual void Align2D() {
		if (PairNodes == null) GetPairs();
		LoadFramePos3D(LivePage());
		AlignPage(LivePage());
	}

	// Lifts each paired node onto its landmark's ray, keeping its depth from the camera.
	public virtual void justPutAll2dto3d() {
		if (PairNodes == null) GetPairs();
		Transform cam = SolvedCamera.transform;
		for (int i = 0; i < PairNodes.Length; i++) {
			Vector3 c = cam.InverseTransformPoint(PairNodes[i].position);
			PairNodes[i].position = cam.TransformPoint(UVRay(PageUV(PairMarks[i], LivePage())) * c.z);
		}
		Transform[] nodes = AllNodes();
		Vector3 mid = Vector3.zero, rest = Vector3.zero;
		for (int i = 0; i < nodes.Length; i++) {
			mid += FaceMesh.transform.InverseTransformPoint(nodes[i].position);
			rest += RestNodes[i];
		}
		mid /= nodes.Length; rest /= nodes.Length;
		float s = 0, s0 = 0;
		for (int i = 0; i < nodes.Length; i++) {
			s += (FaceMesh.transform.InverseTransformPoint(nodes[i].position) - mid).magnitude;
			s0 += (RestNodes[i] - rest).magnitude;
		}
		FaceScale = s / s0;
	}

	// Each vertex moves by the inverse-square-distance blend of the nodes' moves from their rest.
	public virtual void UpdateMesh() {
		Transform[] nodes = AllNodes();
		Transform ft = FaceMesh.transform;
		Vector3[] disp = new Vector3[nodes.Length];
		for (int j = 0; j < nodes.Length; j++) disp[j] = ft.InverseTransformPoint(nodes[j].position) - RestNodes[j];
		Vector3[] verts = new Vector3[RestVerts.Length];
		for (int v = 0; v < verts.Length; v++) {
			Vector3 sum = Vector3.zero;
			float ws = 0;
			for (int j = 0; j < nodes.Length; j++) {
				float w = 1f / ((RestVerts[v] - RestNodes[j]).sqrMagnitude + 1e-8f);
				sum += disp[j] * w;
				ws += w;
			}
			verts[v] = RestVerts[v] + sum / ws;
		}
		Mesh mesh = FaceMesh.GetComponent<MeshFilter>().mesh;
		mesh.vertices = verts;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		MeshCollider mc = FaceMesh.GetComponent<MeshCollider>();
		if (mc != null) mc.sharedMesh = mesh;
	}

	public virtual void Reset3D() {
		Transform[] nodes = AllNodes();
		for (int i = 0; i < nodes.Length; i++) nodes[i].position = FaceMesh.transform.TransformPoint(RestNodes[i]);
		FaceScale = 1f;
		UpdateMesh();
	}

	// n directional lights on a ring around the face, alternately above and below, facing it.
	public virtual void CreatLights(int n) {
		if (SolvedLights != null)
			for (int i = 0; i < SolvedLights.Length; i++)
				if (SolvedLights[i] != null) Destroy(SolvedLights[i].gameObject);
		SolvedLights = new Light[n];
		for (int i = 0; i < n; i++) {
			GameObject go = new GameObject("SolvedLight" + i);
			go.transform.parent = LightsParent;
			go.transform.localPosition = Quaternion.Euler((i % 2) * 60 - 30, 360f * i / n, 0) * Vector3.forward;
			go.transform.LookAt(LightsParent.position);
			Light l = go.AddComponent<Light>();
			l.type = LightType.Directional;
			l.color = Color.black;
			SolvedLights[i] = l;
		}
	}

	// A light's colour is the photo's colour on the face vertices it reaches, weighted by how
	// squarely it reaches them; only vertices the camera sees count.
	public virtual void SolveLights() {
		Texture2D photo = GlobalControl.GetComponent<hh>().Jmap;
		Mesh mesh = FaceMesh.GetComponent<MeshFilter>().mesh;
		Vector3[] vs = mesh.vertices;
		Vector3[] ns = mesh.normals;
		Transform ft = FaceMesh.transform;
		Color[] sum = new Color[SolvedLights.Length];
		float[] ws = new float[SolvedLights.Length];
		for (int v = 0; v < vs.Length; v++) {
			Vector3 w = ft.TransformPoint(vs[v]);
			Vector3 n = ft.TransformDirection(ns[v]).normalized;
			Vector2 uv = CamUV(w);
			if (Vector3.Dot(n, SolvedCamera.transform.position - w) <= 0 || !OnPhoto(uv)) continue;
			Color col = photo.GetPixel((int)(uv.x * photo.width), (int)(uv.y * photo.height));
			for (int l = 0; l < SolvedLights.Length; l++) {
				float k = Vector3.Dot(n, -SolvedLights[l].transform.forward);
				if (k <= 0) continue;
				sum[l] += col * k;
				ws[l] += k;
			}
		}
		for (int l = 0; l < SolvedLights.Length; l++)
			if (ws[l] > 0) SolvedLights[l].color = sum[l] / ws[l];
	}

	// Readies the landmark points for the page count: per-page slots, point look, line weights.
	public virtual void SetJsonPointMesh() {
		Transform[] marks = GlobalControl.GetComponent<hh>().marks;
		for (int i = 0; i < marks.Length; i++) {
			PostionInTime pit = marks[i].GetComponent<PostionInTime>();
			if (pit.PosFrame == null || pit.PosFrame.Length < PageCount) System.Array.Resize(ref pit.PosFrame, PageCount);
		}
		GlobalControl.GetComponent<LinePointScript>().FitLinePoint();
		GlobalControl.GetComponent<LinePointScript>().GetAllLiteProp();
	}

	public virtual Transform[] LinePoints(Transform line) {
		HairlineVisibleScript hv = line.GetComponent<HairlineVisibleScript>();
		return hv != null ? hv.points : line.GetComponent<DrawLineScript>().Target;
	}

	public virtual IEnumerator SaveAllOutLinePos() {
		Transform[] lines = GlobalControl.GetComponent<LinePointScript>().AllLines;
		for (int i = 0; i < lines.Length; i++) {
			Transform[] pts = LinePoints(lines[i]);
			for (int j = 0; j < pts.Length; j++) {
				PostionInTime pit = pts[j].GetComponent<PostionInTime>();
				if (pit == null) pit = pts[j].gameObject.AddComponent<PostionInTime>();
				if (pit.PosFrame == null || pit.PosFrame.Length < PageCount) System.Array.Resize(ref pit.PosFrame, PageCount);
				pit.PosFrame[LivePage()] = pts[j].localPosition;
			}
		}
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
	}

	public virtual void showProj(bool bol) {
		FaceProjector.enabled = bol;
		if (!bol) return;
		FaceProjector.transform.position = SolvedCamera.transform.position;
		FaceProjector.transform.rotation = SolvedCamera.transform.rotation;
		FaceProjector.fieldOfView = SolvedCamera.fieldOfView;
		FaceProjector.aspectRatio = PhotoAspect();
	}

	// Each hairline shows, on each page, the run of its points that lie on the photo.
	public virtual void GetHairLineVis() {
		Transform[] lines = GlobalControl.GetComponent<LinePointScript>().AllLines;
		for (int i = 0; i < lines.Length; i++) {
			HairlineVisibleScript hv = lines[i].GetComponent<HairlineVisibleScript>();
			if (hv == null) continue;
			hv.StartIDs = new int[PageCount];
			hv.EndIDs = new int[PageCount];
			for (int p = 0; p < PageCount; p++) {
				int s = -1, e = hv.points.Length - 1;
				for (int j = 0; j < hv.points.Length; j++) {
					if (!OnPhoto(PageUV(hv.points[j], p))) continue;
					if (s < 0) s = j;
					e = j;
				}
				hv.StartIDs[p] = Mathf.Max(s, 0);
				hv.EndIDs[p] = e;
			}
		}
	}

	// An ear line shows on a page when all its points lie on the photo.
	public virtual void GetEarLineVis() {
		Transform[] ears = GlobalControl.GetComponent<LinePointScript>().EarLine;
		for (int i = 0; i < ears.Length; i++) {
			LineVisibleScript lv = ears[i].GetComponent<LineVisibleScript>();
			if (lv == null) continue;
			Transform[] pts = LinePoints(ears[i]);
			lv.VisiBol = new bool[PageCount];
			for (int p = 0; p < PageCount; p++) {
				bool vis = pts.Length > 0;
				for (int j = 0; j < pts.Length; j++) vis = vis && OnPhoto(PageUV(pts[j], p));
				lv.VisiBol[p] = vis;
			}
		}
	}

	// World positions of the face mesh vertices painted green.
	public virtual Vector3[] GetVertGreenPos() {
		Mesh mesh = FaceMesh.GetComponent<MeshFilter>().mesh;
		Vector3[] vs = mesh.vertices;
		Color[] cols = mesh.colors;
		List<Vector3> res = new List<Vector3>();
		for (int i = 0; i < cols.Length; i++)
			if (cols[i].g > cols[i].r && cols[i].g > cols[i].b) res.Add(FaceMesh.transform.TransformPoint(vs[i]));
		return res.ToArray();
	}

	// The page changed or the lite points were refreshed: edit the new lite points, no line picked.
	public virtual void RefPickLine() {
		PickedLine = null;
		DragPoint = null;
		for (int i = 0; i < ShiftActivePoints.Length; i++) {
			ModLocatorScript ml = ShiftActivePoints[i].GetComponent<ModLocatorScript>();
			if (ml != null && (ml.PinIt == null || ml.PinIt.Length < PageCount)) System.Array.Resize(ref ml.PinIt, PageCount);
		}
	}

	public virtual Vector3 MouseWorld(Vector3 at) {
		Vector3 m = Input.mousePosition;
		m.z = Cam2D.WorldToScreenPoint(at).z;
		return Cam2D.ScreenToWorldPoint(m);
	}

	// The point nearest the mouse on screen, within PickRadius (in 480-wide units).
	public virtual Transform NearestPoint(Transform[] pts) {
		Transform best = null;
		float bestD = PickRadius * Screen.width / 480f;
		Vector2 m = Input.mousePosition;
		for (int i = 0; i < pts.Length; i++) {
			Vector3 s = Cam2D.WorldToScreenPoint(pts[i].position);
			float d = (new Vector2(s.x, s.y) - m).magnitude;
			if (d < bestD) { best = pts[i]; bestD = d; }
		}
		return best;
	}

	// Picks the line of the shown point under the mouse for whole-line editing, or none (lite mode).
	public virtual void PickLine() {
		LinePointScript lp = GlobalControl.GetComponent<LinePointScript>();
		Transform[] pts = new Transform[0];
		for (int i = 0; i < lp.AllLines.Length; i++) {
			DrawLineScript dl = lp.AllLines[i].GetComponent<DrawLineScript>();
			if (!dl.ShowLine) continue;
			for (int j = 0; j < dl.Target.Length; j++) pts = common.AppendTmArrayUnique(pts, dl.Target[j]);
		}
		Transform pt = NearestPoint(pts);
		PickedLine = pt != null ? pt.GetComponent<PointInLineScript>().InLine : null;
		lp.PickLine(PickedLine);
		ShiftActivePoints = PickedLine != null ? PickedLine.GetComponent<DrawLineScript>().Target : lp.GetAllLitePoint();
	}

	public virtual void BeginDrag() {
		DragPoint = NearestPoint(ShiftActivePoints);
		if (DragPoint == null) return;
		DragOffset = DragPoint.position - MouseWorld(DragPoint.position);
		Transform[] pts = new Transform[] { DragPoint };
		LitPointScript lite = DragPoint.GetComponent<LitPointScript>();
		if (PickedLine == null && lite != null && lite.TargetPoint != null)
			for (int i = 0; i < lite.TargetPoint.Length; i++) pts = common.AppendTmArray(pts, lite.TargetPoint[i]);
		Vector3[] pos = new Vector3[pts.Length];
		for (int i = 0; i < pts.Length; i++) pos[i] = pts[i].localPosition;
		UndoPoints.Add(pts);
		UndoPos.Add(pos);
	}

	public virtual void Drag() {
		if (DragPoint == null) return;
		Vector3 moved = MouseWorld(DragPoint.position) + DragOffset - DragPoint.position;
		DragPoint.position += moved;
		if (PickedLine == null) GlobalControl.GetComponent<LinePointScript>().LiteShiftPoint(DragPoint, moved);
		ModLocatorScript ml = DragPoint.GetComponent<ModLocatorScript>();
		if (ml != null) {
			if (ml.PinIt == null || ml.PinIt.Length < PageCount) System.Array.Resize(ref ml.PinIt, PageCount);
			ml.PinIt[CurrentPage] = true;
		}
	}

	// Ends the drag; a drag that moved nothing leaves no undo step.
	public virtual void EndDrag() {
		if (DragPoint == null) return;
		int last = UndoPoints.Count - 1;
		if (UndoPoints[last][0].localPosition == UndoPos[last][0]) {
			UndoPoints.RemoveAt(last);
			UndoPos.RemoveAt(last);
		}
		DragPoint = null;
	}

	// Undo button: puts the points of the last drag back.
	public virtual void Undo() {
		int last = UndoPoints.Count - 1;
		if (last < 0) return;
		for (int i = 0; i < UndoPoints[last].Length; i++) UndoPoints[last][i].localPosition = UndoPos[last][i];
		UndoPoints.RemoveAt(last);
		UndoPos.RemoveAt(last);
	}

	public virtual void ClearUndoHistory() {
		UndoPoints.Clear();
		UndoPos.Clear();
	}
}
