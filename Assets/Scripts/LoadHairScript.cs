/*
 * Builds a row of hair thumbnail buttons and swaps the displayed hair model on a click.
 * StartSelectHair clones a template button per thumbnail and gives each its index. A click runs
 * ShowHair, which clears HairParent, loads the chosen asset from Resources, fits it to the head
 * bones, hands its meshes to HairModifyScript and shows as many morph sliders as the mesh has
 * blend shapes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;  

[System.Serializable]
public class LoadHairScript : MonoBehaviour {
	public GameObject[] HairObjs;
	public string[] HairAssetNames;
	public Sprite[] HairThumbs;
	public RectTransform HairButton;
	public Transform HeadBoneParent;
	public RectTransform StartSelectButton;
	public Transform HairParent;
	public Transform cacuface;
	public RectTransform[] HairButtons;
	public RectTransform[] HairMorphSliders;
	
	// Use this for initialization
	public void Start () {
		StartSelectHair();
		
	}
	
	public void StartSelectHair ()
	{
		HairButtons=new RectTransform[HairThumbs.Length];
		cacuface.GetComponent<CaculateFaceScript>().NaviMode=true;
		for(var j=0;j<HairThumbs.Length;j++)
		{
			RectTransform HBTranf=null;
			if(j==0)
				HBTranf=HairButton;
			else
			{
				HBTranf= Instantiate(HairButton,HairButton.position,HairButton.rotation);
				HBTranf.SetParent(HairButton.parent);
				HBTranf.localScale=HairButton.localScale;
				// The step scales with screen width: at 480 pixels wide each clone sits 190 units
				// right of the previous one, and at 960 the step is 380.
				HBTranf.localPosition=HairButton.localPosition+ new Vector3(190f*j/480*Screen.width,0,0);
			}
			HairButtons[j]=HBTranf;
			HBTranf.GetComponent<LoadHairButtonScript>().HairID=j;
			HBTranf.GetComponent<Image>().sprite=HairThumbs[j];
		}

	}
	
	public void ShowPanel()
	{

		for(var j=0;j<HairObjs.Length;j++)
		{
			// Clearing first keeps reopening the panel from stacking duplicate LoadThisHair
			// handlers when Start adds one again.
			HairButtons[j].GetComponent<Button>().onClick.RemoveAllListeners();
			HairButtons[j].GetComponent<LoadHairButtonScript>().Start();
		}
		GetComponent<UISwitchScript>().SwitchUI(new int[]{2});
		GetComponent<CameraControllScript>().SwitchCamera(1.0f);


	}
	public void FinishSelectHair ()
	{
		cacuface.GetComponent<CaculateFaceScript>().NaviMode=true;
		GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
	}
	

	
	
	
	public IEnumerator ShowHair (int Sid)
	{
		// Destroy is deferred to the end of the frame, so indexing by childCount stays valid while
		// the loop runs.
		for(var j=0;j<HairParent.childCount;j++)
			Destroy(HairParent.GetChild(j).gameObject);

		for(var i=0;i<HairObjs.Length;i++)
		if(Sid==i)
		{
			GameObject FbxHair =Resources.Load(HairAssetNames[i],typeof (GameObject)) as GameObject;  

			HairObjs[i]= Instantiate(FbxHair, Vector3.zero, transform.rotation);
			var FbxHair2=Resources.Load(HairAssetNames[i]);
			FitHair2HeadScript HairFit =HairObjs[i].GetComponent<FitHair2HeadScript>();
			HairFit.HeadBoneParent=HeadBoneParent;
			HairFit.PairHairBone();
			GetComponent<HairModifyScript>().hairModel=HairFit.HairObjects;
			HairObjs[i].transform.SetParent(HairParent);
			
			for(var k=0;k<HairMorphSliders.Length;k++)
			{
				var headobj=HairObjs[i].GetComponent<FitHair2HeadScript>().HairObjects[0];
				// Slider k stays visible only when k is below the first hair mesh's blend shape
				// count; for example, 2 shapes with 4 sliders leaves sliders 0 and 1 shown.
				var MorphNum =headobj.gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh.blendShapeCount;
				
				HairMorphSliders[k].gameObject.SetActive(k<MorphNum);
			}
		}

		Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
		
	}
	
	public void Update () {
	
	}
}
