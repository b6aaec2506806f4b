using UnityEngine;
[System.Serializable]
public class LiteLineScript : MonoBehaviour {
	/// <summary>
	/// One flag per Target point. True marks a key point the curve passes through.
	/// </summary>
	public bool[] IsPointLite;
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
