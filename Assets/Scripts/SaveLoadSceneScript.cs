/*
 * Serializes the editable scene to a JSON string and restores it. SaveScene switches the
 * TimeSlider page first, then records every child of the three point parents by name, the 2D point
 * parent's transform, the 3D camera and image plane transforms, and the solved lights, and passes
 * the string to SDK unless it is running on PC. LoadScene parses such a string, resets the pages,
 * rebuilds the point mesh and writes the values back by child name, restoring the 2D point parent
 * before its children. Numbers are stored as strings and read back with UnityBuiltins.parseFloat,
 * and both paths set JustRead.
 */
using System;
using UnityEngine;
using LitJson;
using UnityScript.Lang;

[Serializable]
public class SaveLoadSceneScript : MonoBehaviour
{
	/// <summary>
	/// Object that carries the CaculateFaceScript whose SolvedLights are saved and rebuilt.
	/// </summary>
	public Transform cacuFace;
	public Transform PT3dParent;
	public Transform PT2dParent;
	public Transform ST2dParent;
	public Transform Camera3D;
	public Camera Camera2D;
	public Transform Plane3D;
	
	/// <summary>
	/// Set to true by both SaveScene and LoadScene; nothing in this class reads or clears it.
	/// </summary>
	public bool JustRead = false;
	
	// Use this for initialization
	public virtual void Start ()
	{
	}
	
	//不能json设定比例和有些物体初始值
	public virtual void GetObjJsonPos (JsonData AllnodeJson, Transform nodeTM, string Fname)
	{
		// Throws if Fname is absent or a coordinate is not numeric; LoadScene catches this for
		// each child separately.
		JsonData obj2Json  = AllnodeJson[Fname];
		// Only the local position changes, and rotation and scale keep their values. Each axis is
		// written back as soon as it is parsed, so a failure on y or z leaves the earlier axes
		// already applied.
		Vector3 pos = nodeTM.localPosition;
		pos.x = UnityBuiltins.parseFloat(obj2Json["x"].ToString());
		nodeTM.localPosition = pos;
		pos.y = UnityBuiltins.parseFloat(obj2Json["y"].ToString());
		nodeTM.localPosition = pos;
		pos.z = UnityBuiltins.parseFloat(obj2Json["z"].ToString());
		nodeTM.localPosition = pos;
	
	}
	public virtual void GetObjJsonCamPos (JsonData AllnodeJson, Transform nodeTM, string Fname)
	{
	   // Copies the saved original position (ox, oy, oz) into PosCam[0] and the saved position (x,
	   // y, z) into PosCam[1]; objects without a PostionInTime are skipped.
	   JsonData obj2Json  = AllnodeJson[Fname];
	   PostionInTime jjj = nodeTM.GetComponent( typeof(PostionInTime)) as PostionInTime;
	   if(jjj !=null){
	
	   var jjj2 = jjj.PosCam;
	   if(jjj2 != null || jjj2.Length >1){
	   // Any exception here, such as a missing key or a PosCam shorter than two elements, is
	   // swallowed, and the axes already written stay applied.
	   try{
		   jjj.PosCam[0].x  = UnityBuiltins.parseFloat(obj2Json["ox"].ToString());
		   jjj.PosCam[0].y  = UnityBuiltins.parseFloat(obj2Json["oy"].ToString());
		   jjj.PosCam[0].z  = UnityBuiltins.parseFloat(obj2Json["oz"].ToString());
		   
		   jjj.PosCam[1].x  = UnityBuiltins.parseFloat(obj2Json["x"].ToString());
		   jjj.PosCam[1].y = UnityBuiltins.parseFloat(obj2Json["y"].ToString());
		   jjj.PosCam[1].z  = UnityBuiltins.parseFloat(obj2Json["z"].ToString());
	   }catch(Exception){}
	   }
	   }
	   
	}
	
	public virtual JsonData GetObjTMJson (Transform nodeTM)
	{
		// Builds {position, rotation, Scale} from local values, with each axis stored as a string
		// and rotation stored as Euler angles; GetObjJsonTM reads this exact shape back, including
		// the capital-S "Scale" key.
		JsonData objJson = new JsonData();
		
		JsonData positionJson = new JsonData();
		positionJson["x"] = nodeTM.localPosition.x.ToString();
		positionJson["y"] = nodeTM.localPosition.y.ToString();
		positionJson["z"] = nodeTM.localPosition.z.ToString();
		objJson["position"]  = positionJson;
		
		JsonData rotationJson = new JsonData();
		rotationJson["x"] = nodeTM.localEulerAngles.x.ToString();
		rotationJson["y"] = nodeTM.localEulerAngles.y.ToString();
		rotationJson["z"] = nodeTM.localEulerAngles.z.ToString();
		objJson["rotation"]  = rotationJson;
		
		
		JsonData ScaleJson = new JsonData();
		ScaleJson["x"] = nodeTM.localScale.x.ToString();
		ScaleJson["y"] = nodeTM.localScale.y.ToString();
		ScaleJson["z"] = nodeTM.localScale.z.ToString();
		objJson["Scale"]  = ScaleJson;
		
		
		return objJson;
	}
	public virtual void GetObjJsonTM (JsonData AllnodeJson, Transform nodeTM, string Fname)
	{
		// Reverses GetObjTMJson: rotation first, then position, then scale, each taken from its
		// named sub-object.
		JsonData obj2Json  = AllnodeJson[Fname];
		JsonData positionJson  = obj2Json["position"];
		JsonData rotationJson  = obj2Json["rotation"];
		
		float x1 = UnityBuiltins.parseFloat(rotationJson["x"].ToString());
		float y1 = UnityBuiltins.parseFloat(rotationJson["y"].ToString());
		float z1 = UnityBuiltins.parseFloat(rotationJson["z"].ToString());
		// Position is local, so applying rotation before it does not change where the object ends
		// up.
		nodeTM.localEulerAngles = new Vector3(x1, y1, z1);
		
		Vector3 pos = nodeTM.localPosition;
		pos.x = UnityBuiltins.parseFloat(positionJson["x"].ToString());
		nodeTM.localPosition = pos;
		pos.y = UnityBuiltins.parseFloat(positionJson["y"].ToString());
		nodeTM.localPosition = pos;
		pos.z = UnityBuiltins.parseFloat(positionJson["z"].ToString());
		nodeTM.localPosition = pos;
	
		JsonData ScaleJson  = obj2Json["Scale"];
		Vector3 scale = nodeTM.localScale;
		scale.x =  UnityBuiltins.parseFloat(ScaleJson["x"].ToString());
		nodeTM.localScale = scale;
		scale.y = UnityBuiltins.parseFloat(ScaleJson["y"].ToString());
		nodeTM.localScale = scale;
		scale.z =  UnityBuiltins.parseFloat(ScaleJson["z"].ToString());
		nodeTM.localScale = scale;
			
	}
	public virtual JsonData GetLightJson (Light nodeTM)
	{
		// Uses the same position and rotation shape as GetObjTMJson, plus Color (r, g, b as
		// strings, with no alpha) and enabled stored as a JSON boolean.
		JsonData objJson = new JsonData();
		
		JsonData positionJson = new JsonData();
		positionJson["x"] = nodeTM.transform.localPosition.x.ToString();
		positionJson["y"] = nodeTM.transform.localPosition.y.ToString();
		positionJson["z"] = nodeTM.transform.localPosition.z.ToString();
		objJson["position"]  = positionJson;
		
		JsonData rotationJson = new JsonData();
		rotationJson["x"] = nodeTM.transform.localEulerAngles.x.ToString();
		rotationJson["y"] = nodeTM.transform.localEulerAngles.y.ToString();
		rotationJson["z"] = nodeTM.transform.localEulerAngles.z.ToString();
		objJson["rotation"]  = rotationJson;
		
		
		JsonData ColorJson = new JsonData();
		var color = nodeTM.color;
		
		ColorJson["r"] = color.r.ToString();
		ColorJson["g"] = color.g.ToString();
		ColorJson["b"] = color.b.ToString();
		objJson["Color"]  = ColorJson;
		
		
		objJson["enabled"] = nodeTM.enabled;
		return objJson;
	}
	public virtual void GetJsonLight (JsonData AllnodeJson, Light nodeLight, int id)
	{
		print("--------light json");
		Transform nodeTM = nodeLight.transform;
		// id indexes the saved Lights array, so lights are matched to saved entries by order, not
		// by name.
		JsonData obj2Json  = AllnodeJson[id];
		JsonData positionJson  = obj2Json["position"];
		JsonData rotationJson  = obj2Json["rotation"];
		
		
		float x1 = UnityBuiltins.parseFloat(rotationJson["x"].ToString());
		float y1 = UnityBuiltins.parseFloat(rotationJson["y"].ToString());
		float z1 = UnityBuiltins.parseFloat(rotationJson["z"].ToString());
		nodeTM.localEulerAngles = new Vector3(x1, y1, z1);
		
		Vector3 pos = nodeTM.localPosition;
		pos.x = UnityBuiltins.parseFloat(positionJson["x"].ToString());
		nodeTM.localPosition = pos;
		pos.y = UnityBuiltins.parseFloat(positionJson["y"].ToString());
		nodeTM.localPosition = pos;
		pos.z = UnityBuiltins.parseFloat(positionJson["z"].ToString());
		nodeTM.localPosition = pos;
		
		JsonData ColorJson  = obj2Json["Color"];
		// Starts from white so that alpha stays 1, because only r, g and b are saved.
		var newcolor = Color.white;
		newcolor.r = UnityBuiltins.parseFloat(ColorJson["r"].ToString());
		newcolor.g = UnityBuiltins.parseFloat(ColorJson["g"].ToString());
		newcolor.b = UnityBuiltins.parseFloat(ColorJson["b"].ToString());
		nodeLight.color = newcolor;
		// Each restored light is switched on; the saved "enabled" value is not read here.
		nodeLight.enabled = true;
	}
	
	public virtual void TrySaveframePos (Transform Fele)
	{
		// Adds a PostionInTime when the object has none, then stores the current local position as
		// frame 0. A one-element array is created when no frames exist.
		var PI3T = Fele.GetComponent( typeof(PostionInTime)) as PostionInTime;
		if(PI3T ==null){
		PI3T = Fele.gameObject.AddComponent<PostionInTime>();
		}
		var PF = PI3T.PosFrame;
		if(PF!=null && PF.Length > 0){
		PF[0] = Fele.localPosition;
		}else{
		PI3T.PosFrame = new Vector3[] { Fele.localPosition} ;
		}
	}
	
	public virtual void TrySaveframeTm (Transform Fele)
	{
		// Frame 0 is a Transform; when there is no frame, a new empty GameObject is created to
		// hold the copied local position and rotation.
		var PI3T = Fele.GetComponent( typeof(TransformInTime)) as TransformInTime;
		if(PI3T ==null){
		PI3T = Fele.gameObject.AddComponent<TransformInTime>();
		}
		
		var PF = PI3T.TmFrame;
		if( PF.Length > 0){
		PF[0].localPosition = Fele.localPosition;
		PF[0].localRotation = Fele.localRotation;
		}else{
		  var go =new GameObject();
		  PI3T.TmFrame = new Transform[] { go.transform } ;
		  go.transform.localPosition = Fele.localPosition;
		  go.transform.localRotation = Fele.localRotation;
		
		}
	}
	
	public virtual JsonData GetObjPosCamJson (Transform Fnode, JsonData Fjson)
	{
		// Defaults to the current local position. When the object has a PostionInTime with PosCam,
		// element 0 is used instead, and any exception falls back to the default.
		var pos = Fnode.localPosition;
		try{
		PostionInTime jjj = Fnode.GetComponent( typeof(PostionInTime)) as PostionInTime;
		if(jjj){
		var jjj2 = jjj.PosCam;
		if(jjj2 != null || jjj2.Length >1){
		
		pos = jjj2[0];
		
		}
		}
		}catch(Exception){}
		// These ox/oy/oz keys are the ones GetObjJsonCamPos reads back into PosCam[0].
		Fjson["ox"] = pos.x.ToString();
		Fjson["oy"] = pos.y.ToString();
		Fjson["oz"] = pos.z.ToString();
		return Fjson;
	}
	public virtual void SaveScene (int cpage)
	{
	    // Runs before anything is read, so every value captured reflects the state after switching
	    // to page cpage.
	    GetComponent<TimeSlider>().SwitchPage(cpage);
		JsonData AllnodeJson = new JsonData();
		JustRead = true;
	
		
		
		JsonData PT3DParentJson = new JsonData();
		AllnodeJson["PT3D"] = PT3DParentJson;
		
		// Entries are keyed by child name, so when two children share a name only the last one
		// survives in the JSON.
		for( int i = 0;  i < PT3dParent.childCount ; i++){
		Transform obj = PT3dParent.GetChild(i);
		
		// common.GetObjPosJson gives the base entry, and GetObjPosCamJson then adds the ox/oy/oz
		// keys to it.
		JsonData obj2Json  = common.GetObjPosJson(obj);
		obj2Json = GetObjPosCamJson(obj, obj2Json);
		PT3DParentJson[obj.name] = obj2Json;
		
		
		}
		
		JsonData PT2DParentJson = new JsonData();
		AllnodeJson["PT2D"] = PT2DParentJson;
		for( int i = 0;  i < PT2dParent.childCount ; i++){
			Transform obj = PT2dParent.GetChild(i);
			JsonData obj2Json  = common.GetObjPosJson(obj);
			PT2DParentJson[obj.name] = obj2Json;
		}
		
		JsonData ST2DParentJson = new JsonData();
		AllnodeJson["ST2D"] = ST2DParentJson;
		for( int i = 0;  i < ST2dParent.childCount ; i++){
			Transform obj = ST2dParent.GetChild(i);
			JsonData obj2Json  = common.GetObjPosJson(obj);
			ST2DParentJson[obj.name] = obj2Json;
		}
		// The parent's own transform is saved separately so that LoadScene can restore it before
		// its children.
		AllnodeJson["PT2DParent"] = GetObjTMJson(PT2dParent);
		
		JsonData CamImageJson  = new JsonData();
		JsonData Cam3DJson  = new JsonData();
		Cam3DJson = GetObjTMJson(Camera3D);
		CamImageJson["Cam3D"] = Cam3DJson;
		
		JsonData Plane3DJson  = new JsonData();
		Plane3DJson = GetObjTMJson(Plane3D);
		CamImageJson["Plane3D"] = Plane3DJson;
		
		AllnodeJson["CamImage"] = CamImageJson;
		
		
		// Lights are written as a JSON array in SolvedLights order, and GetJsonLight relies on
		// that order when loading.
		var lights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
		AllnodeJson["Lights"] = new JsonData();
		
		for( int i = 0;  i < lights.Length ; i++){
		
		JsonData light  = new JsonData();
		light = GetLightJson(lights[i]);
		AllnodeJson["Lights"].Add(light);
		
		}
		
		// The lights' parent is taken from the first light, so this expects at least one solved
		// light.
		AllnodeJson["LightsParent"] = GetObjTMJson(lights[0].transform.parent);
		
		AllnodeJson["faceMap"] = common.faceMapPath;
		string str = AllnodeJson.ToJson();
		print("++++SceneJsonString++++");
		print(str);
	   // On PC the string is only printed; otherwise SDK receives it along with the page's picture
	   // path and the face map path.
	   if(GetComponent<IsAndoridScript>().InPc==false)
		SDK.ActivateSaveScene(str, common.PicturePath[cpage], common.faceMapPath);
		GetComponent<WaitingLogoScript>().showtext(0);
		
	}
	
	public virtual void LoadScene (string SceneJsonString)
	{
		print("++++LoadScene++++");
		// The whole string is parsed up front, so malformed JSON throws before any part of the
		// scene changes.
		var AllnodeJson = JsonMapper.ToObject(SceneJsonString);
		JustRead = true;
		// Both page counters are reset to 0 and the face script is set to a single page before the
		// point mesh is rebuilt, so the loaded data lands on one page.
		cacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
		GetComponent<TimeSlider>().CurrentPage = 0;
		GetComponent<TimeSlider>().TrySavePosCam3D(1);
		
		cacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		cacuFace.GetComponent<CaculateFaceScript>().SetJsonPointMesh();
		
		int i = 0;
		
		var PT3DParentJson =  AllnodeJson["PT3D"];
		print("++++PT3DJson++++");
		// The loop runs over existing children, not over saved keys. Extra saved entries are
		// ignored, and a child with no entry is logged and left as it is.
		for( i = 0;  i < PT3dParent.childCount ; i++){
			Transform obj = PT3dParent.GetChild(i);
			try{
		    GetObjJsonPos(PT3DParentJson, obj, obj.name);
			GetObjJsonCamPos(PT3DParentJson, obj, obj.name);
			} catch(Exception)
			{
			print( "++++can't load:" + obj.name); 
			}
			
		}
		
		print("++++PT2DJson++++");
		
		GetObjJsonTM(AllnodeJson, PT2dParent, "PT2DParent");// parentTM 应该第一个读入
		
		var PT2DParentJson =  AllnodeJson["PT2D"];
		for( i = 0;  i < PT2dParent.childCount ; i++){
			Transform obj = PT2dParent.GetChild(i);
			try{
		    GetObjJsonPos(PT2DParentJson, obj, obj.name);
			} catch(Exception)
			{
			print( "++++can't load:" + obj.name); 
			}
			
		}
		
		
		print("++++ST2DJson++++");
		var ST2DParentJson =  AllnodeJson["ST2D"];
		for( i = 0;  i < ST2dParent.childCount ; i++){
			Transform obj = ST2dParent.GetChild(i);
			try{
		    GetObjJsonPos(ST2DParentJson, obj, obj.name);
			} catch(Exception)
			{
			print( "++++can't load:" + obj.name); 
			}
			
		}
		
		
		print("++++CamImageJson++++");
		var CamImageJson =  AllnodeJson["CamImage"];
		
		GetObjJsonTM(CamImageJson,  Camera3D, "Cam3D");
		
		GetObjJsonTM(CamImageJson,  Plane3D, "Plane3D");
		// The image plane's parent is scaled uniformly by the camera's distance from its parent's
		// origin; for example, a camera at local (0, 0, -10) gives a scale of 10 on every axis.
		var newscale = Camera3D.localPosition.magnitude;
		Plane3D.parent.localScale = new Vector3(newscale, newscale, newscale);
		
		
		
		
		
		// The lights are rebuilt before the saved entries are applied in order, so lightsJson must
		// not have more entries than SolvedLights.
		cacuFace.GetComponent<CaculateFaceScript>().CreatLights(10);
		var lights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
		var lightsJson =  AllnodeJson["Lights"];
		for( i = 0;  i < lightsJson.Count ; i++){
		  GetJsonLight(lightsJson, lights[i], i);
		}
		// Clears layers 11 and 4 from the 2D camera's culling mask; for example, a mask of -1 (all
		// layers) becomes -2065 once bits 2048 and 16 are removed.
		int l1 =1<<11;
		int l2 =1<<4;
		int mask = Camera2D.cullingMask;
		Camera2D.cullingMask = (int) (mask & ~l1 & ~l2);
		GetComponent<AdjustLightScript>().DuplicateButton();
		
		// The lights' parent transform is restored last, after the per-light local transforms.
		GetObjJsonTM(AllnodeJson, lights[0].transform.parent, "LightsParent");
		
	}
	
	public virtual void Update ()
	{
	    
	}
	
	
	public virtual void Main ()
	{
		
	}
}
