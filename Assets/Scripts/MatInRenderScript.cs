/*
 * Swaps the sibling Renderer's shared material array between a backup set and several alternative
 * sets. Every switch and the restore do nothing when their array is empty, so an unset set leaves
 * the current materials in place.
 */
using UnityEngine;
[System.Serializable]
public class MatInRenderScript : MonoBehaviour {

	public Material[] MatInReflect;
	public Material[] MatInLight;
	public Material[] MatInAOFace;
	public Material[] MatInAOAccs;
	public Material[] MatBackUp;
	public Material[] MatMaskStyled;
	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Each array is filled only while it is still empty, so later calls keep the first snapshot.
	/// </summary>
	public void BackUpMaskMat(){
        if(MatBackUp.Length<1)
           MatBackUp=GetComponent<Renderer>().sharedMaterials;
        if(MatMaskStyled.Length<1)
           MatMaskStyled=GetComponent<Renderer>().sharedMaterials;
	}
	public void BackUpMat(){
		MatBackUp=GetComponent<Renderer>().sharedMaterials;
	}
	
	public void RestoreMat(){
		if(MatBackUp.Length>0)
			GetComponent<Renderer>().sharedMaterials=MatBackUp;
	}

	public void SwitchToReflect(){
		if(MatInReflect.Length>0)
			GetComponent<Renderer>().sharedMaterials=MatInReflect;
	}
	
	public void SwitchToLight(){
		if(MatInLight.Length>0)
			GetComponent<Renderer>().sharedMaterials=MatInLight;
	}

	public void SwitchToAOFace(){
		if(MatInAOFace.Length>0)
			GetComponent<Renderer>().sharedMaterials=MatInAOFace;
	}
	
	public void SwitchToAOAccs(){
		if(MatInAOAccs.Length>0)
			GetComponent<Renderer>().sharedMaterials=MatInAOAccs;
	}
}
