/*
 * At start it draws a 30-vertex helix on the attached LineRenderer, circling by sine and cosine of
 * i*0.2 and rising 0.2 per vertex.
 */
using UnityEngine;
[System.Serializable]
public class LineTestScript : MonoBehaviour {
	public void Start () {
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
	    lineRenderer.SetVertexCount(30);
	    for(float i=0;i<30f;i+=1f){
			Vector3 pos = new Vector3(Mathf.Sin(i * 0.2f), i/5.0f, Mathf.Cos(i * 0.2f));
	        lineRenderer.SetPosition((int)i, pos);
		}
	}
	public void Update () {
	}
	public void Main () {
	}
}
