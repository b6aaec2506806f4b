/*
 * Saves and restores a face model built from the node transforms held by CaculateFaceScript.
 * StartSave launches a multi-frame coroutine that writes the baked face map as a JPG and renders a
 * 256x256 thumbnail through Camera3Dview. It then serializes every node's local position plus
 * FaceScale via GetJson and, outside PC mode, passes the JSON and both file names to
 * SDK.ActivateFaceSave. Loading parses that JSON, moves each node back to its stored position,
 * then reads the face map file and assigns it to the face materials. Both paths update the shared
 * common fields between frames.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using Object = UnityEngine.Object;


[System.Serializable]
public class SaveModelScript : MonoBehaviour {
public Transform cacuface;
 
public string ModelJson;
public Camera Camera3Dview;
public RectTransform Allpanel;

/// <summary>
/// Linear search giving the index of the first element equal to ele, or -1 when absent or Arr is
/// empty; e.g. {"a","b","b"} with "b" gives 1.
/// </summary>
public virtual int FindStrItem(string[] Arr, string ele)
{
	int num = -1;
	for (int i = 0; i < Arr.GetLength(0); i++) {
        if (Arr[i] == ele)
        {
            num = i;
            break;
        }
	}
	return num;
}
public virtual void Start() {
}
/// <summary>
/// Wraps one node as {name: {x, y, z}} with each coordinate stored as a float string, so readers
/// must parse it back; the outer name key lets GetJson lift the inner object out.
/// </summary>
public virtual JsonData GetObjPosJson(Transform nodeTM) {
	JsonData jsonobj=new JsonData();
	JsonData json1=new JsonData();
	json1["x"]=(nodeTM.localPosition.x).ToString();
    json1["y"] = (nodeTM.localPosition.y).ToString();
	json1["z"]=(nodeTM.localPosition.z).ToString();
	jsonobj[nodeTM.name]=json1;
return jsonobj;
}
/// <summary>
/// Builds {"position": {nodeName: {x,y,z}, ...}, "FaceScale": "..."} from the left, mid and right
/// node arrays in that order; a later node with the same name overwrites an earlier entry.
/// </summary>
public virtual string GetJson() {
	JsonData jsonData = new JsonData();
	// Starts as an empty JsonData so the name indexer below can add keys to it.
	jsonData["position"]=new JsonData();
	Transform[] Lnodestms=(cacuface.GetComponent<CaculateFaceScript>().Left_node) as Transform[];
	print("++lnodes:"+Lnodestms.GetLength(0));
	for(int i=0;i<Lnodestms.GetLength(0);i++)
			{

				JsonData sonjson1=GetObjPosJson(Lnodestms[i]);
				jsonData["position"][Lnodestms[i].name]=sonjson1[Lnodestms[i].name];


			}
	Transform[] Mnodestms=(cacuface.GetComponent<CaculateFaceScript>().Mid_node) as Transform[];
	print("++mnodes:"+Mnodestms.GetLength(0));
	for(int i=0;i<Mnodestms.GetLength(0);i++)
			{

				JsonData sonjson1=GetObjPosJson(Mnodestms[i]);
				jsonData["position"][Mnodestms[i].name]=sonjson1[Mnodestms[i].name];


			}
	Transform[] Rnodestms=(cacuface.GetComponent<CaculateFaceScript>().Right_node) as Transform[];
	print("++rnodes:"+Rnodestms.GetLength(0));
	for(int i=0;i<Rnodestms.GetLength(0);i++)
			{

				JsonData sonjson1=GetObjPosJson(Rnodestms[i]);
				jsonData["position"][Rnodestms[i].name]=sonjson1[Rnodestms[i].name];


			}
			// FaceScale is stored beside "position", not inside it.
			float fscale=cacuface.GetComponent<CaculateFaceScript>().FaceScale;
			jsonData["FaceScale"]=fscale.ToString();
return JsonMapper.ToJson(jsonData);
}

public virtual IEnumerator SaveModelJson() {
			Texture2D finalImage=transform.GetComponent<BakeFaceTextureScript>().FinalFaceMap;
			
			// One GUID names both files, FaceMap_<guid>.jpg and person_<guid>.jpg, so the pair can
			// be matched; common.faceMapPath keeps only the file name, relative to
			// persistentDataPath.
			System.Guid theGuid = System.Guid.NewGuid();
		string ImagePath = Application.persistentDataPath+"/FaceMap_"+theGuid+".jpg";
		print ("++ImagePath222"+ImagePath);

		common.faceMapPath="FaceMap_"+theGuid+".jpg";
		common.CacuTime=Time.time;
			yield return new WaitForEndOfFrame();
		print ("+++++++++++++write face map");
			byte[] ImageByte =finalImage.EncodeToJPG();
		print ("+-+-+-+-+-write face map");
			System.IO.File.WriteAllBytes(ImagePath, ImageByte);
		print ("--------------write face map");


				// Camera position and field of view are saved here and restored after the
				// thumbnail, because the capture moves the camera's parent to the origin and
				// narrows the FOV to 20.
				Vector3 prepos=Camera3Dview.transform.parent.localPosition;
				float Prefov=Camera3Dview.fieldOfView;
		int ImageWidth = 256;
		int ImageHeight = 256;
		Texture2D faceThumb = new Texture2D(ImageWidth, ImageHeight,TextureFormat.ARGB32, false,true);
		yield return new WaitForEndOfFrame();
		// Temporary render texture sized to the thumbnail with a 16-bit depth buffer and linear
		// read/write; it is released once the pixels are copied.
		RenderTexture CamRenderTexture = RenderTexture.GetTemporary(ImageWidth, ImageHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);

		Camera3Dview.fieldOfView = 20;
		Camera3Dview.transform.parent.localPosition=new Vector3(0,0,0);
		int preCullMask = Camera3Dview.cullingMask;
		// Only layer 8 is rendered for the thumbnail; the previous mask is restored after capture.
		Camera3Dview.cullingMask = (1 << 8);
		common.CacuTime=Time.time;
		Camera3Dview.targetTexture = CamRenderTexture;


		// The frame must finish rendering into CamRenderTexture before ReadPixels copies from it.
		yield return new WaitForEndOfFrame();
		RenderTexture.active = CamRenderTexture;
		
		// ReadPixels reads from RenderTexture.active, which is why it is set just above;
		// Apply(false) uploads without generating mipmaps.
		faceThumb.ReadPixels(new Rect(0, 0, ImageWidth, ImageHeight), 0, 0);
		faceThumb.Apply(false);
		yield return new WaitForEndOfFrame();
		RenderTexture.active = null;
		Camera3Dview.targetTexture = null;
		RenderTexture.ReleaseTemporary(CamRenderTexture);
					yield return new WaitForEndOfFrame();

		Camera3Dview.cullingMask = preCullMask;
		print ("++++++++++++++write thumb");

			byte[] ThumbByte =faceThumb.EncodeToJPG();
		string ThumbPath = Application.persistentDataPath+"/person_"+theGuid+".jpg";
			System.IO.File.WriteAllBytes(ThumbPath, ThumbByte);
		print ("--------------write thumb");

		string theJson =GetJson();
		
		
		Camera3Dview.fieldOfView =Prefov;
		Camera3Dview.transform.parent.localPosition=prepos;

		print ("ModelJson:"+theJson);
		common.CacuTime=Time.time;
		 yield return new WaitForEndOfFrame();
		 // In PC mode the files are still written but the SDK call is skipped and only a log line
		 // is printed.
		 if(!this.GetComponent<IsAndoridScript>().InPc){
		 	SDK.ActivateFaceSave (theJson,"person_"+theGuid+".jpg","FaceMap_"+theGuid+".jpg");
		 	print ("++++++++SDK.ActivateFaceSave");
		 }else{
		 	print ("++++++++SDK.ActivateFaceSaveElse");
		 }


		common.CacuTime=Time.time;
		yield return new WaitForEndOfFrame();

		 // Set last, after the files are written and the SDK call is made, so code watching
		 // AvatarSaved sees a finished save.
		 common.AvatarSaved=true;
		yield return new WaitForEndOfFrame();
		
	
		print("++++end SaveModelJson");

		
			
 }
/// <summary>
/// Expects JSON in the shape GetJson produces, and FaceMapPath as a file name relative to
/// persistentDataPath. common.proceValue is raised five times, once per step, each followed by a
/// frame yield or the file read.
/// </summary>
public virtual IEnumerator LoadModelJsonString(string ModelJson,string FaceMapPath) {
	UnityEngine.UI.Text text=this.GetComponent<SolveModeScript>().CoverText;

		text.text=ModelJson;
	CaculateFaceScript cacuscript=cacuface.GetComponent<CaculateFaceScript>();
	int numnodes=(cacuscript.Left_node as Transform[]).GetLength(0)+(cacuscript.Mid_node as Transform[]).GetLength(0)+(cacuscript.Right_node as Transform[]).GetLength(0);

	yield return new WaitForEndOfFrame ();
	text.text = "z2";
	print ("+++inite facemodel json");
	JsonData jsonData=JsonMapper.ToObject(ModelJson);
	print ("++++json count"+jsonData.Count);
	common.CacuTime=Time.time;
	common.proceValue=common.proceValue+1;
	yield return new WaitForEndOfFrame ();
	// A node whose lookup throws is logged and keeps its current position, so one missing or
	// malformed entry doesn't stop the rest.
	for(int i=0;i<(cacuscript.Left_node as Transform[]).GetLength(0);i++)
			{
				try{
					Vector3 nodetm=this.GetComponent<Pjson>().getModelByName(jsonData,cacuscript.Left_node[i].name);
				    cacuscript.Left_node[i].localPosition=nodetm;
				   print("Left_node["+i+"].localPosition"+cacuscript.Left_node[i].name+nodetm);
									
									}catch(System.Exception e)
									{
 										print("++++Error+left+"+cacuscript.Left_node[i].name);
									}

			}
			common.CacuTime=Time.time;
			common.proceValue=common.proceValue+1;
			yield return new WaitForEndOfFrame ();
			for(int i=0;i<(cacuscript.Mid_node as Transform[]).GetLength(0);i++)
			{
				try{
					Vector3 nodetm=this.GetComponent<Pjson>().getModelByName(jsonData,cacuscript.Mid_node[i].name);
				    cacuscript.Mid_node[i].localPosition=nodetm;
				   print("Mid_node["+i+"].localPosition"+cacuscript.Mid_node[i].name+nodetm);
				   
									
									}catch(System.Exception e)
									{
 										print("++++Error+Mid+"+cacuscript.Mid_node[i].name);
 										
									}

			}
			common.CacuTime=Time.time;
			common.proceValue=common.proceValue+1;
			yield return new WaitForEndOfFrame ();
			for(int i=0;i<(cacuscript.Right_node as Transform[]).GetLength(0);i++)
			{
				try{
					Vector3 nodetm=this.GetComponent<Pjson>().getModelByName(jsonData,cacuscript.Right_node[i].name);
				    cacuscript.Right_node[i].localPosition=nodetm;
				   print("Right_node["+i+"].localPosition"+cacuscript.Right_node[i].name+nodetm);
				   
									
									}catch(System.Exception e)
									{
 										print("++++Error+Right+"+cacuscript.Right_node[i].name);
 										
									}

			}
			common.CacuTime=Time.time;
			common.proceValue=common.proceValue+1;
			yield return new WaitForEndOfFrame ();
			string slash="/";
			string filepath=Application.persistentDataPath+slash+FaceMapPath;
			string header=string.Empty;
			if(this.GetComponent<IsAndoridScript>().InPc)header="c:/";
			print("++++MapPath:"+filepath);
			common.CacuTime=Time.time;
			common.proceValue=common.proceValue+1;
 			WWW localUrl = new WWW("file://"+header+filepath);
 			// Yielding the WWW suspends until the file is read; an error is only logged and
 			// execution continues with localUrl.texture.
 			yield return localUrl;
			if(!string.IsNullOrEmpty(localUrl.error))print("+++++++++++++++FaceMap fail:"+localUrl.error);
			Texture2D faceMapTexture = localUrl.texture;
			faceMapTexture.name="FaceMapTexture";

			// The loaded texture replaces the baked face map and becomes the main texture of
			// FaceMat and FaceViewMat and FaceMat's emission map; UpdateMesh runs between these
			// assignments.
			this.GetComponent<BakeFaceTextureScript>().FinalFaceMap = faceMapTexture;
			this.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = faceMapTexture;	
			cacuface.GetComponent<CaculateFaceScript>().UpdateMesh();
			this.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture=faceMapTexture;
			this.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap",faceMapTexture);
}
/// <summary>
/// Returns at once; loading goes through LoadModelJsonString.
/// </summary>
public virtual void LoadModelJson() {
	return;
}

public virtual void Update() {
}
/// <summary>
/// The coroutine spans several frames, so callers should watch common.AvatarSaved rather than rely
/// on this call's return.
/// </summary>
public virtual void StartSave()
{
	StartCoroutine(SaveModelJson());
}
}
