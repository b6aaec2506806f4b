/*
 * Holds app-wide static state and static helpers for other scripts: selection and progress fields,
 * array-append utilities, a JSON dump of a local position, pixel-index and RGB/HSV colour
 * conversions, wait coroutines and mouse raycast helpers. Every field is static, so all scripts
 * read and write the same values and no instance is needed. Of the members here, only the wait
 * coroutines write shared state: each counted step adds one to proceValue and stamps CacuTime, so
 * readers of those fields see progress advance and when the latest step happened. On iOS the clear
 * coroutines also unload unused assets and force a garbage collection between frames.
 */
using UnityEngine;
using System.Collections;
using LitJson;

[System.Serializable]
public class common : MonoBehaviour
{
    [System.NonSerialized]
    public static bool		SelectEnable;
    [System.NonSerialized]
    public static Transform	CurrentSelected;	
    [System.NonSerialized]
    public static Transform	PreSelected;
    [System.NonSerialized]
    public static int		CurrentStep;
    [System.NonSerialized]
    public static int		CurrentProce;
    [System.NonSerialized]
    public static bool		Rendering;
    [System.NonSerialized]
    public static bool		ShowHelp;
    [System.NonSerialized]
    public static bool		Asking;
    [System.NonSerialized]
    public static bool		Waiting;
    [System.NonSerialized]
    public static bool      RenderWaiting;
    [System.NonSerialized]
    public static bool		AvatarSaved;
    [System.NonSerialized]
    public static bool		CreateModel;
    /// <summary>
    /// Set to Time.time by WaitFrame and HoldFrame, and to Time.time plus half a second by the iOS
    /// wait helpers, so it marks the most recent wait step.
    /// </summary>
    [System.NonSerialized]
    public static float		CacuTime;
    /// <summary>
    /// These default to 0, 100, 0 and 100; of them only proceValue is changed in this class, by the
    /// wait coroutines below.
    /// </summary>
    [System.NonSerialized]
    public static float		proceStart = 0;
    [System.NonSerialized]
    public static float		proceEnd = 100;
    [System.NonSerialized]
    public static float		proceValue = 0;
    [System.NonSerialized]
    public static float		proceValueM = 100;

    [System.NonSerialized]
    public static string	    faceMapPath;
    [System.NonSerialized]
    public static string[]	PicturePath;
    [System.NonSerialized]
    public static string	Lang;    //局部化语言选择
    [System.NonSerialized]
    public static Texture2D[]	Photos;
    [System.NonSerialized]
    public static int		ImageWidth;		//捏图图片宽度
    [System.NonSerialized]
    public static int		ImageHeight;		//捏图图片高度 
    [System.NonSerialized]
    public static bool		isIos;
    [System.NonSerialized]
    public static bool		isHram;
    [System.NonSerialized]
    public static bool		isPayed;
    [System.NonSerialized]
    public static int		MovingPanel = 0;

    /// <summary>
    /// Returns an array with elem added at the end, and a null input gives a one-element array, so
    /// callers must store the result back. The other non-unique Append helpers follow the same
    /// pattern for their element types.
    /// </summary>
    public static bool[] AppendBolArray(bool[] BolAr,bool elem)
    {
	    if (BolAr == null)
	    {
		    return (new bool[] {elem});
	    }
	    // The IEnumerable cast lets the UnityScript Array take the typed array's items; ToBuiltin
	    // then builds a typed array and the as-cast gives back bool[].
	    var arr = new UnityScript.Lang.Array((IEnumerable)BolAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(bool)) as bool[]);
    }

    public static Transform[] AppendTmArray(Transform[] TmAr,Transform elem)
    {
	    if (TmAr == null)
	    {
		    return (new Transform[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)TmAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(Transform)) as Transform[]);
    }
    
    public static RectTransform[] AppendRtmArray(RectTransform[] TmAr,RectTransform elem)
    {
	    if (TmAr == null)
	    {
		    return (new RectTransform[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)TmAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(RectTransform)) as RectTransform[]);
    }

    /// <summary>
    /// Appends only when no element compares equal under UnityEngine.Object ==; otherwise the same
    /// array instance is returned. The scan does not stop at the first match, so it always makes
    /// one full pass.
    /// </summary>
    public static Transform[] AppendTmArrayUnique(Transform[] TmAr,Transform elem)
    {
	    if (TmAr == null)
	    {
		    return (new Transform[]{elem});
	    }
	    var found = false;
	    for (var i = 0; i < TmAr.Length; i++)
	    {
		    found = found || TmAr[i] == elem;
	    }
	    if (found)
	    {
		    return (TmAr);
	    } else {
		    var arr = new UnityScript.Lang.Array((IEnumerable)TmAr);
		    arr.Add(elem);
		    return (arr.ToBuiltin(typeof(Transform)) as Transform[]);
	    }
    }

    public static AssetBundle[] AppendAbArray(AssetBundle[] TmAr,AssetBundle elem)
    {
	    if (TmAr == null)
	    {
		    return (new AssetBundle[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)TmAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(AssetBundle)) as AssetBundle[]);
    }

    public static Material[] AppendMatArray(Material[] MatAr,Material elem)
    {
	    if (MatAr == null)
	    {
		    return (new Material[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)MatAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(Material)) as Material[]);
    }

    public static Material[] AppendMatArrayUnique(Material[] MatAr,Material elem)
    {
	    if (MatAr == null)
	    {
		    return (new Material[]{elem});
	    }
	    var found = false;
	    for (var i = 0; i < MatAr.Length; i++)
	    {
		    found = found || MatAr[i] == elem;
	    }
	    if (found)
	    {
		    return (MatAr);
	    } else {
		    var arr = new UnityScript.Lang.Array((IEnumerable)MatAr);
		    arr.Add(elem);
		    return (arr.ToBuiltin(typeof(Material)) as Material[]);
	    }
    }

    public static int[] AppendIntArray(int[] IntAr,int elem)
    {
	    if (IntAr == null)
	    {
		    return (new int[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)IntAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(int)) as int[]);
    }

    public static int[] AppendIntArrayUnique(int[] IntAr,int elem)
    {
	    if (IntAr == null)
	    {
		    return (new int[]{elem});
	    }
	    var found = false;
	    for (var i = 0; i < IntAr.Length; i++)
	    {
		    found = found || IntAr[i] == elem;
	    }
	    if (found)
	    {
		    return (IntAr);
	    } else {
		    var arr = new UnityScript.Lang.Array((IEnumerable)IntAr);
		    arr.Add(elem);
		    return (arr.ToBuiltin(typeof(int)) as int[]);
	    }
    }

    public static float[] AppendFloatArray(float[] IntAr, float elem)
    {
	    if (IntAr == null)
	    {
		    return (new float[] { elem });
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)IntAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(float)) as float[]);
    }

    /// <summary>
    /// Uniqueness uses exact float ==, so values that differ only in the last bit are both kept,
    /// and NaN is appended every time because it never equals itself.
    /// </summary>
    public static float[] AppendFloatArrayUnique(float[] IntAr,float elem)
    {
	    if (IntAr == null)
	    {
		    return (new float[]{elem});
	    }
	    var found = false;
	    for (var i = 0; i < IntAr.Length; i++)
	    {
		    found = found || IntAr[i] == elem;
	    }
	    if (found)
	    {
		    return (IntAr);
	    } else {
		    var arr = new UnityScript.Lang.Array((IEnumerable)IntAr);
		    arr.Add(elem);
		    return (arr.ToBuiltin(typeof(float)) as float[]);
	    }
    }

    public static Vector3[] AppendVc3Array(Vector3[] Vc3Ar,Vector3 elem)
    {
	    if (Vc3Ar == null)
	    {
		    return (new Vector3[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)Vc3Ar);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(Vector3)) as Vector3[]);
    }

    public static string[] AppendStrArray(string[] IntAr,string elem)
    {
	    if (IntAr == null)
	    {
		    return (new string[] {elem});
	    }
	    var arr = new UnityScript.Lang.Array((IEnumerable)IntAr);
	    arr.Add(elem);
	    return (arr.ToBuiltin(typeof(string)) as string[]);
    }

    /// <summary>
    /// Values are strings from float.ToString() in the current culture, not JSON numbers, and the
    /// position is local (relative to the parent), so readers must parse them back.
    /// </summary>
    public static JsonData GetObjPosJson(Transform nodeTM)
    {
	    var jdata = new JsonData();
	    jdata["x"] = (nodeTM.localPosition.x).ToString();
	    jdata["y"] = (nodeTM.localPosition.y).ToString();
	    jdata["z"] = (nodeTM.localPosition.z).ToString();
	    return (jdata);
    }

    /// <summary>
    /// Treats PixI as a row-major index into an image ImgWidth pixels wide and returns (column,
    /// row, 0): width 640 and index 1300 give j = 2, i = 20. An ImgWidth of zero throws
    /// DivideByZeroException.
    /// </summary>
    public static Vector3 GetPixPos(int ImgWidth,int ImgHeight,int PixI)//获取当前像素点的坐标
    {
	    var j = PixI / ImgWidth;
	    var i = PixI - ImgWidth * j;
	    return (new Vector3(i,j));
    }

    /// <summary>
    /// Gives s = (max - min) / max and v = max over the RGB channels, ignoring alpha. Channels are
    /// expected in 0..1, since fmin starts at 1 and fmax at 0. Grey input, where s is 0, keeps h =
    /// 0.
    /// </summary>
    public static Vector3 ColorRGB2HSV(Color Fcolor)//Output H : 0(r) -> 1/3(g) -> 2/3(b) -> 1(r)
    {		
	    float fmax = 0;
	    float fmin = 1;
	    float h = 0;
	    float s = 0;
	    float v = 0;
	
	    var i = 0;
	    for (i = 0;i < 3;i++){
		    if (Fcolor[i] < fmin) fmin = Fcolor[i];
		    if (Fcolor[i] > fmax) fmax = Fcolor[i];
	    }
	    v = fmax;
	    if (fmax != 0) s = (fmax - fmin) / fmax;
	
	    if (s > 0){
		    var	RGBead = new Vector3(Fcolor[0],Fcolor[1],Fcolor[2]);		
			
		    // The matrix projects RGB onto a plane with red at 0, green at 120 and blue at 240
		    // degrees: x = r - g/2 - b/2, y = (√3/2)(g - b), z = r + g + b. Pure green gives x =
		    // -0.5, y ≈ 0.866, angle 2π/3 and h = 1/3.
		    var ConvertMat = new Matrix4x4();
		    ConvertMat.SetColumn(0, new Vector4(1,0,1,0));
		    ConvertMat.SetColumn(1, new Vector4(Mathf.Cos(Mathf.PI * 2 / 3), Mathf.Sin(Mathf.PI * 2 / 3), 1, 0));
		    ConvertMat.SetColumn(2, new Vector4(Mathf.Cos(Mathf.PI * 4 / 3), Mathf.Sin(Mathf.PI * 4 / 3), 1, 0));
		    ConvertMat.SetColumn(3, new Vector4(0,0,0,1));
	
		    var HSVColor = ConvertMat.MultiplyPoint3x4(RGBead);

		    float angle = 0;
		    Debug.Log(HSVColor*1000);
		    if (HSVColor.x == 0 && HSVColor.y == 0){
			    angle = 0;
		    } else {
				angle = Mathf.Atan2(HSVColor.y,HSVColor.x);
			}
		    // Atan2 returns -π..π, so negative angles wrap: pure blue gives h = -1/3, then 2/3.
		    // Orange (1, 0.5, 0) gives x 0.75, y ≈ 0.433, 30 degrees, h = 1/12.
		    h = angle / (Mathf.PI * 2);
		    if (h < 0 ) h++;
	    }

	    return (new Vector3(h,s,v));
    }

    /// <summary>
    /// Reverses ColorRGB2HSV. It maps the unit direction at angle h back through the inverse of the
    /// same matrix, stretches the result to span 0..1, blends toward white by 1 - s and scales by
    /// v. Alpha is always 1.
    /// </summary>
    public static Color ColorHSV2RGB(Vector3 Fcolor)//Input H : 0(r) -> 1/3(g) -> 2/3(b) -> 1(r)
    {
	
	    var ConvertMat = new Matrix4x4();
	    ConvertMat.SetColumn(0,new Vector4(1,0,1,0));
	    ConvertMat .SetColumn(1,new Vector4(Mathf.Cos(Mathf.PI * 2 / 3), Mathf.Sin(Mathf.PI * 2 / 3), 1, 0));
	    ConvertMat.SetColumn(2,new Vector4(Mathf.Cos(Mathf.PI * 4 / 3), Mathf.Sin(Mathf.PI * 4 / 3), 1, 0));
	    ConvertMat.SetColumn(3,new Vector4(0,0,0,1));
	
	    var	h = Fcolor[0];
	    var	s = Fcolor[1];
	    var	v = Fcolor[2];

	    // With z = 1 the inverse gives components summing to 1: h = 1/12 yields about (0.911,
	    // 0.333, -0.244).
	    var	color = new Vector3(Mathf.Cos(h*Mathf.PI * 2), Mathf.Sin(h*Mathf.PI * 2), 1);
	    var RGBColor =  ConvertMat.inverse.MultiplyPoint3x4 (color);

	    // Despite their names, maxe ends as the smallest component and mine as the largest.
	    float mine = -1;
	    float maxe = 2;
	    var i = 0;
	    for (i = 0;i < 3;i++){
		    if (RGBColor[i] < maxe) maxe = RGBColor[i];
		    if (RGBColor[i] > mine) mine = RGBColor[i];
	    }

	    // Subtracting the minimum and dividing by the spread turns the 30-degree example into (1,
	    // 0.5, 0). Then h = 0, s = 0.5, v = 0.8 gives (1, 0, 0) * 0.5 + 0.5 = (1, 0.5, 0.5), times
	    // 0.8 = (0.8, 0.4, 0.4).
	    RGBColor = ((RGBColor - new Vector3(maxe,maxe,maxe))/(mine - maxe) * s + new Vector3(1,1,1)*( 1 - s)) * v;
	    Debug.Log(RGBColor*100);
	    return (new Color(RGBColor[0],RGBColor[1],RGBColor[2],1));
    }

    /// <summary>
    /// Adds one progress step and stamps the time, then resumes at the end of the current frame.
    /// </summary>
    public static IEnumerator WaitFrame()
    {
	    proceValue += 1;
	    CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Like WaitFrame, but it only stamps CacuTime and does not advance proceValue.
    /// </summary>
    public static IEnumerator HoldFrame()
    {	
	    CacuTime = Time.time;
        yield return new WaitForEndOfFrame();
    }	

    /// <summary>
    /// On iOS it runs four WaitFrame steps, adding 4 to proceValue. It waits for the unused-asset
    /// unload to finish, then two more frames, then forces GC.Collect. Elsewhere it is one
    /// WaitFrame step.
    /// </summary>
    public static IEnumerator WaitAndClear()
    {
	    if (isIos)
	    {
		    yield return (WaitFrame());
            yield return ( Resources.UnloadUnusedAssets() );
            yield return (WaitFrame());
            yield return (WaitFrame());
            System.GC.Collect();
            yield return (WaitFrame());
	    } else {
            yield return (WaitFrame());
	    }
    }

    /// <summary>
    /// Runs on every platform despite its name: adds one step, sets CacuTime half a second ahead
    /// and resumes on the next frame.
    /// </summary>
    public static IEnumerator WaitIosSeconds()
    {
	    proceValue += 1;
	    CacuTime = (Time.time + 0.5f);
	    yield return null;
    }

    /// <summary>
    /// On iOS it adds two steps, each followed by a 0.08 second wait. Elsewhere it ends at once
    /// without yielding or changing state.
    /// </summary>
    public static IEnumerator WaitIosSeconds1()
    {
	    if (isIos)
	    {
		    proceValue += 1;
		    CacuTime = (Time.time + 0.5f);
		    yield return (new WaitForSeconds(0.08f));
		    proceValue += 1;
		    CacuTime = (Time.time + 0.5f);
		    yield return (new WaitForSeconds(0.08f));
	    }
    }

    public static IEnumerator WaitIosFrame()
    {
	    yield return null;
    }

    /// <summary>
    /// Only on iOS does it run one WaitFrame step; elsewhere it completes immediately.
    /// </summary>
    public static IEnumerator WaitIosFrame1()
    {
	    if (isIos)
	    {
            yield return (WaitFrame());

	    }
    }

    /// <summary>
    /// On iOS it wraps WaitAndClear in 0.1 second pauses, adding 4 to proceValue in total.
    /// Elsewhere it is one WaitFrame step.
    /// </summary>
    public static IEnumerator WaitAndLongClear()
    {
	    if (isIos)
	    {
		    yield return (new WaitForSeconds(0.1f));
		    yield return (WaitAndClear());
		    yield return (new WaitForSeconds(0.1f));

	    } else {
		    yield return (WaitFrame());
	    }
    }

    /// <summary>
    /// Casts a ray from the camera through the mouse position, up to 50 units, against layers in
    /// RayMask. The hit flag is only printed; a miss returns a default RaycastHit, so callers must
    /// test its collider for null.
    /// </summary>
    public static RaycastHit ClickIt(Camera TheCam,int RayMask)
    {
	    print("ClickIt");
	    RaycastHit TheHit = new RaycastHit();
	    var TheMouse	 = new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
	    var TheRay		 = TheCam.ScreenPointToRay(TheMouse);
	    var mhit 		 = Physics.Raycast(TheRay,out TheHit,50,RayMask);
	    print("ClickIt"+mhit);
	    return (TheHit);
    }

    /// <summary>
    /// Tests only TheObj's own collider, ignoring other colliders and layers, up to 50 units. A
    /// missing Collider or a miss returns the default RaycastHit.
    /// </summary>
    public static RaycastHit ClickItOnObj(Camera TheCam,Transform TheObj)
    {
	    print("ClickIt");
	    RaycastHit TheHit = new RaycastHit();
	    var TheMouse	 = new Vector3(Input.mousePosition.x,Input.mousePosition.y,0);
	    var TheRay		 = TheCam.ScreenPointToRay(TheMouse);
	    var cl		 	 = TheObj.GetComponent<Collider>();
	    if (cl != null)
	    {
		    var mhit 		 = cl.Raycast(TheRay,out TheHit,50);
		    print("ClickIt"+mhit);
	    }
	    return (TheHit);
    }
}
