/*
 * Each frame it sets DrawLineScript.ShowLine from the current page's flag. A page-count change
 * resets every page to visible, and any exception, such as an out-of-range page, is swallowed.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class LineVisibleScript : MonoBehaviour {
	public bool[] VisiBol;
	public Transform cacuface;
	public void SetLineVis(int pg) {
		try{
			var count = cacuface.GetComponent<CaculateFaceScript>().PageCount;
			if(VisiBol.Length != count){
				VisiBol = new bool[count];
				for(int i=0;i<count;i++){
					VisiBol[i] = true;
				}
			}
			var vis = VisiBol[pg];
			GetComponent<DrawLineScript>().ShowLine = vis;
		}catch(System.Exception){
		}
	}
	public void Start () {
	}
	public void Update () {
		SetLineVis(cacuface.GetComponent<CaculateFaceScript>().CurrentPage);
	}
	public void Main () {
	}
}
