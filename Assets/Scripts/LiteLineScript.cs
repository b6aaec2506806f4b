using UnityEngine;
[System.Serializable]
public class LiteLineScript : MonoBehaviour {
	/// <summary>
	/// One flag per point of the whole line. True marks a key point the curve passes through.
	/// </summary>
	public bool[] IsPointLite;
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
