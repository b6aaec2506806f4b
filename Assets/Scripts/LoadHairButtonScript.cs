/*
 * Wires the attached button so a click starts the ShowHair coroutine on GlobalControl's
 * LoadHairScript for the hair at index HairID.
 */
using UnityEngine;
using UnityEngine.UI;//Requires this directive
using LitJson;  

[System.Serializable]
public class LoadHairButtonScript : MonoBehaviour {
	public int HairID;
	public Transform GlobalControl;

	public void Start () {
		Button btn = GetComponent<Button>();
		btn.onClick.AddListener(LoadThisHair);
	}
	
	public void LoadThisHair ()
	{
		StartCoroutine(GlobalControl.GetComponent<LoadHairScript>().ShowHair(HairID));
	}
}
