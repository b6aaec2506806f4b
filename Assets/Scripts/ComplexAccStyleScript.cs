/*
 * Clones and rebakes a style's mesh through the FitHair2HeadScript on the same object, as a
 * coroutine. GetBakedPart_y clones once per style, maps each style part to the baked transform at
 * the same index, then rebakes once. The StyleCloned and StyleBaked flags make later calls skip
 * finished stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ComplexAccStyleScript : MonoBehaviour {
	public Transform[] StyleParts;
	public Transform[] StylePartsBaked;
	public Transform StylePartsData;
	public int[] StylePartsSlots;
	public int StyleLayer;
	public Material[] StyleMats;
	public string StyleURL;
	public Sprite StyleThumb;
	
	public bool StyleCloned = false;
	public bool StyleBaked = false;
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void GetBakedPart(){ StartCoroutine(GetBakedPart_y());}
	/// <summary>
	/// Refits and rebakes without reading or setting the clone or bake flags, so it can run any
	/// number of times.
	/// </summary>
	public IEnumerator JustBakedPart_y()
	{
		FitHair2HeadScript Fts = GetComponent<FitHair2HeadScript>();
		Fts.FitHair();
		yield return StartCoroutine(Fts.ReBakeMeshNoMat_y(true));
	}
	
	public IEnumerator GetBakedPart_y()
	{
		Debug.Log("GetBakedPart_y"+gameObject.name);
		FitHair2HeadScript Fts = GetComponent<FitHair2HeadScript>();
		// Clone as late as possible
		if(!StyleCloned)
		{
			common.proceValue += 1;
			if(!Fts.Cloned)
			{
				// Cloned is set before the first yield, so a second call that starts while this
				// one waits does not clone again.
				Fts.Cloned = true;
				yield return StartCoroutine(common.WaitFrame());
				yield return StartCoroutine(Fts.CloneMesh_y());
				yield return StartCoroutine(common.WaitFrame());
			}
			
			Debug.Log("AfterGetBakedPart_y"+gameObject.name);
			
			// replace
			Fts.NeedClone = true;
			Fts.Cloned = true;
			StyleCloned = true;
			yield return StartCoroutine(common.WaitFrame());
			
			// Also need to replace StyleParts by StylePartsBaked to in referene of names of bone
			// Check what bake transforms
			Transform[] Tsource = GetComponent<FitHair2HeadScript>().GetHairPart(Fts.HairObjects[0]);
			Transform[] Tbaked = GetComponent<FitHair2HeadScript>().GetHairPart(Fts.HairObjectsRender[0]);
			
			StyleParts = StylePartsData.GetComponent<Array2DCScript>().Tms;
			
			Transform[] SB = new Transform[StyleParts.Length];
			// Matches each style part by reference against the source hair parts and takes the
			// baked part at the same index. For example, a part found at Tsource[2] becomes
			// Tbaked[2]. Parts with no match stay null.
			for(int i=0;i<StyleParts.Length;i++)
			{
				for(int j=0;j<Tsource.Length;j++)
					if(StyleParts[i] == Tsource[j])
						SB[i] = Tbaked[j];
			}
			StylePartsBaked = SB;
			
			GetComponent<Array2DCScript>().Tms = SB;
		}
		
		if(!StyleBaked)
		{
			yield return StartCoroutine(Fts.ReBakeMeshF_y(true));
			StyleBaked = true;
		}
		Debug.Log("F+GetBakedPart_y"+gameObject.name);
		yield return null;
	}
}
