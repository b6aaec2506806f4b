using UnityEngine;
using UnityEngine.UI;//Requires this directive
using LitJson;  

[System.Serializable]
public class MorphSliderScript : MonoBehaviour {
	public int MorphID;
	public Text MorphName;
	public Transform GlobalControl;
	
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	/// <summary>
	/// Called by the slider with its value; MorphID selects which hair shape HairModifyScript
	/// changes.
	/// </summary>
	public void SetMorph(float v)
	{
		HairModifyScript HMS=GlobalControl.GetComponent<HairModifyScript>();
		HMS.HairMorph(MorphID,v);
	}
}
