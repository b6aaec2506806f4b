/*
 * Keeps a set of transforms on a fixed layer and manages procedural materials. RestoreLayer puts
 * every NeedRestore object on theLayer, and Update then reapplies that layer each frame.
 * GetAllProMat copies ProMatObj's material once per preset text object, stores the copy in
 * ProMats, and has that object's ProMat2MatScript apply its preset. GetMatPreset and SetMatPreset
 * move preset strings between ProMats and the text meshes by index, so these arrays must line up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ClickAndSelectScript : MonoBehaviour
{
	public int theLayer = 0;
	public Transform[] NeedRestore;
	public bool RestoreIt = false;
	public Material[] Mats;
	public int[] MatsGroup;
	public int[] ColorMatGroup;
	public int[] ColorChannelGroup;
	public int[] ValueChannelGroup;
	public ProceduralMaterial[] ProMats;
	public TextMesh[] MatPresetTextObj;
	public ProceduralMaterial newProMat;
	public Transform ProMatObj;
	
	public bool HasLight = true;
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	public void SelectThis ()
	{
	}
	
	public void RestoreLayer ()
	{
		for (int i = 0; i< NeedRestore.Length;i++)NeedRestore[i].gameObject.layer = theLayer;
		// Once this flag is set, Update forces the layer every frame, so later layer changes to
		// these objects are overwritten.
		RestoreIt = true;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (RestoreIt) {
			for (int i = 0; i< NeedRestore.Length;i++)NeedRestore[i].gameObject.layer = theLayer;
		}
	}
	
	public IEnumerator RebuildShader ()
	{
		common.CacuTime = Time.time;
		// Each rebuild is followed by an end-of-frame wait, so one material rebuilds per frame.
		yield return new WaitForEndOfFrame();
		print ("+++Rebuild ProceduralMaterial");
		for (int i = 0; i<ProMats.Length;i++){
			ProceduralMaterial TPro = ProMats[i];
			print ("+++Rebuild ProMaterial:"+ i + ":" + TPro);
			print ("+++isSupported:" + ProceduralMaterial.isSupported );
			print ("+++CachedDataAvailable:" + TPro.isCachedDataAvailable );
			TPro.RebuildTextures();
			common.CacuTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		print ("+++Rebuild Shader");
		for (int i = 0; i<Mats.Length;i++){
			Material tMat = Mats[i];
		}
		yield return null;
	}
	
	public void GetMatPreset ()
	{
		for (int i = 0; i<ProMats.Length;i++){
			ProceduralMaterial TPro = ProMats[i];
			MatPresetTextObj[i].text = TPro.preset;
			print (TPro.preset);
		}
	}
	
	public void SetMatPreset ()
	{
		print ("++SetMatPreset");
		for (int i = 0; i<ProMats.Length;i++){
			print(MatPresetTextObj[i].text);
			ProMats[i].preset = MatPresetTextObj[i].text;
		}
		print ("+FSetMatPreset");
	}
	
	public void DupProMat ()
	{
		newProMat = ProMatObj.GetComponent<Renderer>().material as ProceduralMaterial;
	}
	
	public void GetAllProMat ()
	{
		for (int i = 0; i<MatPresetTextObj.Length;i++){
			DupProMat();
			// Instantiate makes a separate copy, so each text object gets its own material instead
			// of sharing one.
			MatPresetTextObj[i].GetComponent<ProMat2MatScript>().ProMat = (ProceduralMaterial)Instantiate(newProMat);
			ProMats[i]=MatPresetTextObj[i].GetComponent<ProMat2MatScript>().ProMat;
			newProMat = null;
			MatPresetTextObj[i].GetComponent<ProMat2MatScript>().SetMatPreset();
		}
	}
}
