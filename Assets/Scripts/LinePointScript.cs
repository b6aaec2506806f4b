/*
 * Manages the editable lines. Start caches every line in AllLines: the JsonParent children, then
 * the EarLine entries. The other methods read that cache. GetAllLiteProp turns the LiteLineScript
 * flags into key points whose LitPointScript lists in-between points and weights, and
 * LiteShiftPoint uses those lists to drag neighbors along with a moved key. FitPointToLine instead
 * snaps the in-between points onto a Catmull-Rom curve through the keys, built by
 * PathControlPointGenerator and sampled by Interp. PickLine swaps line materials, and Update
 * glides imageFlash toward imageFlashP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[System.Serializable]
public class LinePointScript : MonoBehaviour {
	public Transform JsonParent;
	public Material PickLineMat;
	public Material LineMat;
	public Material EarLineMat;
	public Material PointMat;
	public Material PointMat2;
	public Transform[] EarLine;
	public Transform[] RelaxLine;
	public Transform LinePicked;
	public Color[] LineColor;
	public Transform[] AllLines;
	public RectTransform imageFlash;
	public RectTransform imageFlashP;
	public bool LiteShift;
	public bool Inited;
	public Transform CacuFace;
	public Transform[] GetAllLine() {
		Transform[] Alines = new Transform[0] as Transform[];
		for(int i=0;i<JsonParent.childCount;i++){
			Alines = common.AppendTmArray(Alines,JsonParent.GetChild(i));
		}
		
		for(int i=0;i<EarLine.Length;i++){
			Alines = common.AppendTmArray(Alines,EarLine[i]);
		}
		AllLines = Alines;
		return Alines;
	}
	/// <summary>
	/// Only lines on layer 4 whose DrawLineScript shows them count, and a point shared by two lines
	/// is added once.
	/// </summary>
	public Transform[] GetAllLitePoint() {
		Transform[] Alines = new Transform[0] as Transform[];
		for(int i=0;i<AllLines.Length;i++){
			if(AllLines[i].gameObject.layer == 4 && AllLines[i].GetComponent<DrawLineScript>().ShowLine){
				Transform[] pts = AllLines[i].GetComponent<DrawLineScript>().Target;
				for(int j=0;j<pts.Length;j++){
					if(pts[j].GetComponent<LitPointScript>() != null){
						Alines = common.AppendTmArrayUnique(Alines,pts[j]);
					}
				}
			}
		}
		return Alines;
	}
	public void GetAllLiteProp() {
		print("+++++GetAllLiteProp");
		// Runs once, since a second pass would append every neighbor and weight again.
		if(!Inited){
			for(int i=0;i<AllLines.Length;i++){
				
				Transform[] pts = AllLines[i].GetComponent<DrawLineScript>().Target;
				
				// Hairlines use their full points list rather than the current page's window, so
				// flag indices match the whole line.
				if(AllLines[i].GetComponent<HairlineVisibleScript>() != null){
					pts = AllLines[i].GetComponent<HairlineVisibleScript>().points;
				}
				print("+++++line" + i + "-" + pts.Length);
				
				if(AllLines[i].GetComponent<LiteLineScript>() != null){
					bool[] ptsS = AllLines[i].GetComponent<LiteLineScript>().IsPointLite;
					var IDS = new int[0];
					for(int k=0;k<ptsS.Length;k++){
						if(ptsS[k]){IDS = common.AppendIntArray(IDS,k);}
					}
					print(IDS.Length);
					for(int j=0;j<IDS.Length;j++){
						var temP = pts[IDS[j]].GetComponent<LitPointScript>();
						if(temP == null){temP = pts[IDS[j]].gameObject.AddComponent<LitPointScript>();}
						temP.isLite = true;
						// For points between the previous key and this one, the weight is the
						// distance to the previous key over the sum of both distances. A point 1
						// from the previous key and 3 from this one gets 0.25.
						if(j>0){
							for(int t=(IDS[j-1] + 1);t<IDS[j];t++){
								temP.TargetPoint = common.AppendTmArray(temP.TargetPoint,pts[t]);
								var TempW = (pts[t].position - pts[IDS[j - 1]].position).magnitude/((pts[t].position - pts[IDS[j-1]].position).magnitude + (pts[t].position - pts[IDS[j]].position).magnitude);
								temP.TargetWeight = common.AppendFloatArray(temP.TargetWeight,TempW);
							}
							
						}
						// Points up to the next key get the mirrored weight, so each in-between
						// point's two weights add up to 1. Points before the first key or after
						// the last get none.
						if(j<IDS.Length-1){
							for(int t=(IDS[j] + 1);t<IDS[j+1];t++){
								temP.TargetPoint = common.AppendTmArray(temP.TargetPoint,pts[t]);
								var TempW = (pts[t].position - pts[IDS[j+1]].position).magnitude/((pts[t].position - pts[IDS[j+1]].position).magnitude + (pts[t].position - pts[IDS[j]].position).magnitude);
								temP.TargetWeight = common.AppendFloatArray(temP.TargetWeight,TempW);
							}
						}
					}
				}
			}
			Inited = true;
		}
	}
	/// <summary>
	/// Catmull-Rom sample: t from 0 to 1 spans Length-3 sections, and Min keeps t=1 in the last
	/// section with u=1. With 5 points, t=0.75 gives currPt 1 and u 0.5, using pts[1..4]. Needs at
	/// least 4 points.
	/// </summary>
	public Vector3 Interp(Vector3[] pts,float t) {
		int numSections = pts.Length - 3;
		var currPt = Mathf.Min(Mathf.FloorToInt(t*numSections *1),numSections - 1);
		var u = t * numSections *1 - currPt;
		var a = pts[currPt];
		var b = pts[currPt + 1];
		var c = pts[currPt + 2];
		var d = pts[currPt + 3];
		return .5f * (
	         (-a + 3f * b - 3f * c + d) * (u * u * u)
	         + (2f * a - 5f * b + 4f * c - d) * (u * u)
	         + (-a + c) * u + 2f * b
	     );
	}
	public void ArrayCopy1(Vector3[] Ar1,int Id1,Vector3[] Ar2,int Id2,int Leng) {
		for(int i=0;i<Leng;i++){
			Ar2[Id2 + i] = Ar1[Id1 + i];
		}
	}
	public void ArrayCopy2(Vector3[] Ar1,Vector3[] Ar2,int Leng) {
		for(int i=0;i<Leng;i++){
			Ar2[i] = Ar1[i];
		}
	}
	/// <summary>
	/// Pads the path with one point at each end, reflected from its neighbor, so the curve reaches
	/// the first and last points: 0,1,3 becomes -1,0,1,3,5. Needs at least 2 points.
	/// </summary>
	public Vector3[] PathControlPointGenerator(Vector3[] path) {
		Vector3[] TempPoints = null;
		Vector3[] Outline = null;
		TempPoints = path;
		const int OFFSET = 2;
		Outline = new Vector3[TempPoints.Length + OFFSET];
		ArrayCopy1(TempPoints,0,Outline,1,TempPoints.Length);
		Outline[0] = Outline[1] + (Outline[1] - Outline[2]);
		Outline[Outline.Length - 1] = Outline[Outline.Length - 2] + (Outline[
				Outline.Length - 2
			] - Outline[
				Outline.Length - 3
			]);
		// A closed path, where first equals last, instead wraps each pad to the point beside the
		// opposite end so the join stays smooth.
		if(Outline[1] == Outline[Outline.Length - 2]){
			Vector3[] TmpLine = new Vector3[Outline.Length];
			ArrayCopy2(Outline,TmpLine,Outline.Length);
			TmpLine[0] = TmpLine[TmpLine.Length - 3];
			TmpLine[TmpLine.Length - 1] = TmpLine[2];
			Outline = new Vector3[TmpLine.Length];
			ArrayCopy2(TmpLine,Outline,TmpLine.Length);
		}
		return Outline;
	}
	/// <summary>
	/// Moves the in-between points onto the curve through the key points. Spacing follows index,
	/// not distance. With keys at 0, 4 and 8, point 2 gets tp1=0.5 and tp2=0.25. IsPointLite must
	/// be at least as long as the line's full points array.
	/// </summary>
	public void FitPointToLine(Transform Fline) {
		print("++FitPointToLine");
		Transform[] Sufs = new Transform[0];
		var points = Fline.GetComponent<DrawLineScript>().Target;
		if(Fline.GetComponent<HairlineVisibleScript>() != null){
			points = Fline.GetComponent<HairlineVisibleScript>().points;
		}
		var ptsS = Fline.GetComponent<LiteLineScript>().IsPointLite;
		var IDS = new int[0];
		var oripts = new Vector3[0];
		for(int k=0;k<points.Length;k++){
			if(ptsS[k]){IDS = common.AppendIntArray(IDS,k);oripts = common.AppendVc3Array(oripts,points[k].position);}
		}
		// Padding gives keys+2 control points, so Interp has one section per pair of adjacent
		// keys. Dividing by keys-1 maps span j-1 onto its section. Key points themselves are never
		// moved.
		var tempPath = PathControlPointGenerator(oripts);
		for(int j=1;j<IDS.Length;j++){
			for(int t=(IDS[j-1] + 1);t<IDS[j];t++){
				var tp1 = 1f * (j - 1.0f)+ 1f * (t - IDS[j-1])/(IDS[j]-IDS[j-1]);
				var tp2 = tp1/ (IDS.Length - 1);
				print("i" + j + "j" + t + "+" + tp2);
				points[t].position = Interp(tempPath,tp2);
			}
		}
	}
	/// <summary>
	/// Tags each point with its line, and a point on several lines keeps the one with the highest
	/// LineOrder. This reads Target, so a hairline only covers its current window.
	/// </summary>
	public void FitLinePoint() {
		var lines = AllLines;
		for(int i = 0;i<lines.Length;i++){
			var line = lines[i];
			var pts = line.GetComponent<DrawLineScript>().Target;
			for(int j = 0;j<pts.Length;j++){
				var pt = pts[j];
				var pView = pt.GetComponent<PointInLineScript>();
				if(pView == null){
					pView = pt.gameObject.AddComponent<PointInLineScript>();
					pView.InLine = line;
				}else{
					var lastOrder = pView.InLine.GetComponent<DrawLineScript>().LineOrder;
					var newOrder = line.GetComponent<DrawLineScript>().LineOrder;
					if(newOrder > lastOrder){
						pView.InLine = line;
					}
				}
				// Sets the world x-scale to 0.6 whatever the parents: lossyScale.x 2 with
				// localScale 1 gives 0.3.
				pt.localScale = pt.localScale/pt.lossyScale.x * 0.6f;
				if(common.CreateModel){
					pt.GetComponent<Renderer>().material = PointMat;
				}else{
					pt.GetComponent<Renderer>().material = PointMat2;
				}
			}
		}
		if(common.CreateModel){
			LinePicked.GetComponent<flashColorScript>().Color2 = LineColor[0];
		}else{
			LinePicked.GetComponent<flashColorScript>().Color2 = LineColor[1];
		}
	}
		/// <summary>
		/// Waits two frame ends, so the list is read after Update calls that may change ShowLine
		/// and Target have run.
		/// </summary>
		public IEnumerator RefPickLine() {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			CacuFace.GetComponent<CaculateFaceScript>().ShiftActivePoints = GetAllLitePoint();
			CacuFace.GetComponent<CaculateFaceScript>().RefPickLine();
		}
	public void PickLine(Transform Fline) {
		for(int i=0;i<AllLines.Length;i++){
			var l = AllLines[i];
			var lr = l.GetComponent<LineRenderer>();
			if(l == Fline){
				lr.material = PickLineMat;
			}else{
				lr.material = LineMat;
				for(int j=0;j<EarLine.Length;j++){
					if(l == EarLine[j]){
						lr.material = EarLineMat;
					}
				}
			}
		}
		// A null pick matches no line, which leaves all lines unpicked and turns LiteShift on.
		LiteShift = Fline == null;
		// The mouse position is scaled to a 480-wide reference. On a 960-wide screen, (480,300)
		// gives (240,150) minus (136,45), which is (104,105).
		imageFlash.anchoredPosition = (Vector2)(Input.mousePosition / Screen.width * 480f) - new Vector2(136,45);
		
	}
	public void LiteShiftPoint(Transform Fobj,Vector3 Fmoved) {
		var lite = Fobj.GetComponent<LitPointScript>();
		var cacuface = CacuFace.GetComponent<CaculateFaceScript>();
		// Each neighbor moves by its weight, so 0.25 of a (4,0,0) move is (1,0,0).
		if(lite != null && lite.TargetPoint != null){
			for(int i=0;i<lite.TargetPoint.Length;i++){
				var shiftPt = lite.TargetPoint[i];
				shiftPt.position += Fmoved * lite.TargetWeight[i];
				var modLocator = shiftPt.GetComponent<ModLocatorScript>();
				if(modLocator != null){
					// A too-short PinIt is replaced, dropping its earlier flags, and the current
					// page is pinned only for rendered points.
					if(modLocator.PinIt == null || modLocator.PinIt.Length < cacuface.PageCount){modLocator.PinIt = new bool[cacuface.PageCount];}
					if(shiftPt.GetComponent<Renderer>().enabled){
						modLocator.PinIt[cacuface.CurrentPage] = true;
					}
				}
			}
		}
	}
	public void Start () {
		GetAllLine();
	}
	public void Update () {
		// Step speed uses the same 480 reference: 960 wide at 60 fps gives 4*80/60, about 5.3
		// units a frame. Within one step the image snaps to the target instead of overshooting.
		var speed = (8f)/ Screen.width * 480 * Time.deltaTime * 80;
		if((imageFlash.anchoredPosition - imageFlashP.anchoredPosition).magnitude < speed){
			imageFlash.anchoredPosition = imageFlashP.anchoredPosition;
		}else{
			imageFlash.anchoredPosition = imageFlash.anchoredPosition + (imageFlashP.anchoredPosition - imageFlash.anchoredPosition).normalized * speed;
		}
		
	}
	public void Main () {
	}
}
