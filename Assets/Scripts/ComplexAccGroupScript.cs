using UnityEngine;

/// <summary>
/// Holds one accessory group's layers with their shared colour, material values and materials, plus
/// the style object applied to them.
/// </summary>
[System.Serializable]
public class ComplexAccGroupScript : MonoBehaviour {
	public Transform [] GroupLayers;
	public Color GroupColor;
	public float [] GroupMatValue;
	public string [] GroupMatValueName;
	
	public Transform GroupStyleObj;
	
	public Material [] GroupMats;
	public Material [] StyleMats;
	
	public bool IsEraser = false;
		
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
