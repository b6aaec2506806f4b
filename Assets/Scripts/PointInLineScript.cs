/*
 * Records which line a point is drawn under; FitLinePoint keeps the highest-order line.
 */
using UnityEngine;
[System.Serializable]
public class PointInLineScript : MonoBehaviour {
	public Transform InLine;
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
