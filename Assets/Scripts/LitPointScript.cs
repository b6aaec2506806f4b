/*
 * Key-point data: in-between points and their move weights, index for index.
 */
using UnityEngine;
[System.Serializable]
public class LitPointScript : MonoBehaviour {
	public bool isLite;
	public Transform[] TargetPoint;
	public float[] TargetWeight;
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
