using UnityEngine;
using UnityEngine.UI;//Requires this directive
using LitJson;  

[System.Serializable]
public class ProMatSliderScript : MonoBehaviour {
	public int ProMatID;
	public Transform GlobalControl;
	public Text ParaName;
	
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	/// <summary>
	/// Called by the slider with its value; ProMatID selects which parameter ProMatScript changes.
	/// </summary>
	public void SetPara(float v)
	{
		ProMatScript PMS=GlobalControl.GetComponent<ProMatScript>();
		PMS.ChangePara(ProMatID,v);
	}
}
