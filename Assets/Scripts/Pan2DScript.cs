using UnityEngine;

[System.Serializable]
public class Pan2DScript : MonoBehaviour
{
	public Transform CacuFace;
	public Camera Camera2D;
	/// <summary>
	/// Fires only if this object has a collider.
	/// </summary>
	public void OnMouseDown(){
    print("xx");
}
public void OnMouseOver(){
    print("xx");
}
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void OnGui ()
	{
	}
}
