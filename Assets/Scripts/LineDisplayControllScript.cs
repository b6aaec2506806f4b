/*
 * UI hooks that set the alpha of a shared line material and the width of every child's
 * LineRenderer.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class LineDisplayControllScript : MonoBehaviour {
	public Material lineMat;
	public void LineOpacity(float opa) {
		lineMat.color = new Color(lineMat.color.r,lineMat.color.g,lineMat.color.b,opa);
	}
	public void LineThick(float Thi) {
		int i = 0;
		for(i=0;i<transform.childCount;i++){
			// Each child must carry a LineRenderer; a value of 5 gives width 0.5 at both ends.
			transform.GetChild(i).GetComponent<LineRenderer>().SetWidth(Thi/10,Thi/10);
		}
	}
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
