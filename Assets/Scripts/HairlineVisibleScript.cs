/*
 * Each frame it shows one page's window of a fixed point list. The current page comes from
 * CaculateFaceScript. Points with indices from StartIDs[pg] to EndIDs[pg] are rendered, unless
 * tagged "PThide", and the rest are hidden. The window becomes the DrawLineScript.Target of this
 * line, and exceptions are logged instead of thrown.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class HairlineVisibleScript : MonoBehaviour {
	public Transform[] points;
	public int[] StartIDs;
	public int[] EndIDs;
	public Transform cacuface;
	public void Start () {
	}
	public void SetLineObj(int pg) {
		try{
			var count = cacuface.GetComponent<CaculateFaceScript>().PageCount;
			// A page-count change resets every page to cover all points: 3 pages and 10 points
			// give 0..9 on each page.
			if(StartIDs.Length != count){
				StartIDs = new int[count];
				EndIDs = new int[count];
				for(int i=0;i<count;i++){
					StartIDs[i] = 0;
					EndIDs[i] = points.Length-1;
				}
			}
			int start = StartIDs[pg];
			int end = EndIDs[pg];
			// With start 2 and end 5 this holds 4 slots, and points[2] goes to slot 0.
			var Tpoints = new Transform[end-start+1];
			for(int i=0;i<points.Length;i++){
				if(i>=start && i<=end){
					Tpoints[i - start] = points[i];
					points[i].GetComponent<Renderer>().enabled = points[i].gameObject.tag != "PThide";
				}else{
					points[i].GetComponent<Renderer>().enabled = false;
				}	
			}
			GetComponent<DrawLineScript>().Target = Tpoints;
		}catch(System.Exception e){
			Debug.LogException(e,this);
		}
	}
	public void Update () {
		SetLineObj(cacuface.GetComponent<CaculateFaceScript>().CurrentPage);
	}
	public void Main () {
	}
}
