/*
 * Loads per-page face landmark data into marker transforms under markParent. IniteJson, run once
 * through TryIniteJson, collects the markers and their names and gives each one a PostionInTime
 * with one PosFrame slot per TimeSlider page. ReadJson must run after it: it parses JSONs[j] for
 * each page to fill PosFrame[j], places the markers using page 0, and reads a pose into CamAngle
 * when JSONsInfo[j] is long enough. fixAspect sets the image planes' width to match Jmap's aspect
 * ratio.
 */
using System;
using UnityEngine;
using LitJson; 

[Serializable]
public class hh : MonoBehaviour
{
	public String[] JSONs;
	public  GameObject imagePlane;
	public  GameObject imagePlaneBolder;
	public  GameObject imagePlane2;
	public  Camera CamRender;
	public  Transform markParent;
	public  Transform[] marks;
	public  String[] marksName;
	public  Texture2D Jmap;
	public  Vector3[] CamAngle;
	
	[NonSerialized]
	public String[] JSONsInfo;
	
	public bool inited = false;
	
	
	public virtual void StartPcTest ()
	{
		
	}
	
	/// <summary>
	/// Linear search that returns the first index equal to ele, or -1 when ele is absent.
	/// </summary>
	public virtual int FindStrItem (String[] Arr, String ele)
	{
		int id = -1;
		for( int i = 0;  i < Arr.Length ; i++){
			if(Arr[i] == ele){
				id = i;
				break;
			}
		}
		return id;
		
	}
	
	public virtual void fixAspect ()
	{
		// For example, a 1920×1080 map with a plane y scale of 1 gives an x scale of about 1.78.
		float ratio = 1.0f*Jmap.width/Jmap.height;
		float newsX = imagePlane.transform.localScale.y * ratio;
		var NewScale = imagePlane.transform.localScale;
		NewScale.x = newsX;
		imagePlane.transform.localScale = NewScale;
		
		float newsX2 = imagePlane2.transform.localScale.y * ratio;
		var NewScale2 = imagePlane2.transform.localScale;
		NewScale2.x = newsX2;
		imagePlane2.transform.localScale = NewScale2;
		
		common.ImageWidth = Jmap.width;
		common.ImageHeight = Jmap.height;
	}
	
	public virtual void IniteJson ()
	{
		print("+++++IniteJson");
		GetComponent<TimeSlider>().SetButtonImage();
		int PageCount = GetComponent<TimeSlider>().PageCount;
		
		marks = new Transform[markParent.childCount];
		marksName = new String[markParent.childCount];
		
		
		// Markers are offset by five times the plane's x and y scale, the same offset ReadJson
		// applies.
		markParent.localPosition = new Vector3(imagePlane.transform.localScale.x, imagePlane.transform.localScale.y,0)*5;
		for( int i = 0;  i < markParent.childCount ; i++){
			marks[i] = markParent.GetChild(i);
			marksName[i] = markParent.GetChild(i).name;
			marks[i].gameObject.AddComponent( typeof(PostionInTime));
			marks[i].GetComponent< PostionInTime>().PosFrame = new Vector3[PageCount];
		}
		print("++++F+IniteJson");
		inited = true;
	}
	
	public virtual void TryIniteJson ()
	{
		if(!inited){
		  IniteJson();
		}
	}
	
	public virtual void ReadJson ()
	{
		int PageCount2 = GetComponent<TimeSlider>().PageCount;
		markParent.localPosition = new Vector3(imagePlane.transform.localScale.x, imagePlane.transform.localScale.y,0)*5;
        CamAngle = new Vector3[PageCount2];
		for( int j = 0;  j < PageCount2 ; j++) {
			print(j);
	      print(JSONs[j]);
	      // Reads the first 83 marker names, so markParent needs at least 83 children and each
	      // child's name must be a landmark key in the JSON.
	      for( int i = 0;  i < 83 ; i++){
		
		   var json = JsonMapper.ToObject(JSONs[j]);
		   var pm_pos3d_new = GetComponent<Pjson>().getLandMarkByName(json, marksName[i]);
		
		   // Landmark x and y are swapped and y is negated, scaled by the plane, then divided by
		   // 10; for example, landmark (20, 30) with plane scale (1, 1) gives (-3, 2, 0).
		   marks[i].GetComponent< PostionInTime>().PosFrame[j] = new Vector3(-pm_pos3d_new.y*imagePlane.transform.localScale.y, pm_pos3d_new.x*imagePlane.transform.localScale.x, 0)/10;
		   if(j ==0)
		   marks[i].localPosition = new Vector3(-pm_pos3d_new.y*imagePlane.transform.localScale.y, pm_pos3d_new.x*imagePlane.transform.localScale.x, 0)/10;
	      
	      }
	      
	      // Info strings of 50 characters or fewer are skipped, which leaves that CamAngle entry
	      // at zero.
	      if(JSONsInfo[j].Length>50){
	      var json2 = JsonMapper.ToObject(JSONsInfo[j]);
	      var angle3 = GetComponent<Pjson>().getPose(json2);
	      CamAngle[j] = new Vector3(angle3.x, angle3.y, angle3.z);
	      }
	      
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	    
	}
	
	
	public virtual void Main ()
	{
		
	}
}
