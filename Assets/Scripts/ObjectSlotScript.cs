/*
 * Holds the editable state of one selectable object (colours, values, morph weights, localized
 * names) and writes changes onto materials and meshes taken from the sibling ClickAndSelectScript.
 * The colour and value setters map a ColorID through ColorMatGroup to a material group. They apply
 * the change to each material whose MatsGroup entry equals that group, then record the result in
 * ObjectColor. SetMorph sends a morph to PoseMorphScript when that index has a pose target, and
 * otherwise to blend shapes. SetLang picks entries from the locale arrays by index.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSlotScript : MonoBehaviour {
	public string ObjectName;
	public string[] ObjectNamesLocale;
	
	public string ObjectID;
	public int ObjectSlot=0;
	public int[]  ObjectSlotIDs;
	public int[]  ObjectSpecSlotIDs;	
	public int[]  ObjectOverSlotIDs;
	public Color[] ObjectColor;
	public float[] ObjectValue;
	public Vector2[] ObjectValueRange;
	public float[] ObjectMorph;

	public string ObjectUrl;
	public string ObjectThumbUrl;
	public Sprite ObjectThumb;
    public Sprite[] MatThumb;
    public Sprite[] MatGroupThumb;
    public Sprite[] ColorChannelThumb;

	public string[] ObjectMorphNames;
	public Transform[] ObjectMorphNamesLocale;
	public bool InsideOtherObject;

	public Transform[] WithAccs;
	public Transform[] FreeMoves;

	public string[] ColorChannelNames={"_Color","_EmissionColor","_SpecColor"};
	public string[] ColorChannelNamesText={"Color","Emission","SpecColor"};
	public Transform[] ColorChannelNamesTextLocale;

	public string[] ValueChannelNames={"_Color","_SpecValue","_SpecColor"};
	public string[] ValueChannelNamesText={"Color","SpecValue","SpecColor" };
	public Transform[] ValueChannelNamesTextLocale;
	
	/// <summary>
	/// Per value channel, this gives the colour component to overwrite, or -1 to set a float
	/// property instead.
	/// </summary>
	public int[] ValueChannelSub={-1,-1,3};
	public Transform BrushShave;
	public Sprite BrushShaveThumb;

	public int ReqVer =0;
	public float DataVer;

	public virtual void TintMat(Color theColor){

		Material[] theMats=GetComponent<ClickAndSelectScript>().Mats;

		// Alpha is forced to 1 and the colour is stored in slot 0. A material that throws is
		// skipped, so the rest are still tinted.
		theColor.a=1;
		ObjectColor[0]=theColor;
		for(int i=0;i<theMats.Length;i++){
			try{
        	    theMats[i].color=theColor;
			}catch(System.Exception){
			}
		}
	}

	public virtual void SetSpecValueChannel(float theValue, int MatID){
		Material[]  theMats=GetComponent<ClickAndSelectScript>().Mats;

		print ("SetSpecValueChannel"+MatID);
		int[] MatGroups=GetComponent<ClickAndSelectScript>().MatsGroup;
		// Materials are matched by position: MatsGroup[i] is the group of Mats[i], and every
		// material in group MatID gets the float.
		for(int i=0;i<MatGroups.Length;i++)
			if(MatGroups[i]==MatID){
				print("s"+i+""+theValue);
			    theMats[i].SetFloat("_SpecValue",theValue);
			}
	}
	public virtual void SetSpecGlossChannel(float theValue, int MatID){
		Material[] theMats=GetComponent<ClickAndSelectScript>().Mats;
		
		print ("SetSpecGlossChannel"+MatID);
		int[] MatGroups=GetComponent<ClickAndSelectScript>().MatsGroup;
		for(int i=0;i<MatGroups.Length;i++)
			if(MatGroups[i]==MatID){
				print("s"+i+""+theValue);
				theMats[i].SetFloat("_GlossValue",theValue);
		}
	}

	public virtual void SetValueChannel(float theValue, int ColorID){
		print("++++SetValueChannel"+theValue+"id"+ColorID);
		Material[]  theMats=GetComponent<ClickAndSelectScript>().Mats;
		int[] MatGroups=GetComponent<ClickAndSelectScript>().MatsGroup;
		int[] ColorMatGroup=GetComponent<ClickAndSelectScript>().ColorMatGroup;
		int[] ValueChannelGroup=GetComponent<ClickAndSelectScript>().ValueChannelGroup;
		
		// Missing map entries default to 0. A ColorID past the end of ColorMatGroup targets group
		// 0, and a material past the end of MatsGroup counts as group 0.
		int theGroupID=0;
		if(ColorMatGroup.Length>ColorID)
			theGroupID=ColorMatGroup[ColorID];

		Color tempC2=ObjectColor[ColorID];
		for(int i=0;i<theMats.Length;i++){
			int MatGID=0;
			if(MatGroups.Length>i)
				MatGID=MatGroups[i];
			if(theGroupID==MatGID){
				int theChannelId=0;
				if(ValueChannelGroup.Length>ColorID)
					theChannelId=ValueChannelGroup[ColorID];

				// With the default {-1,-1,3}, channel 2 reads _SpecColor, puts theValue into
				// component 3 (alpha) and writes it back. Channels 0 and 1 call SetFloat on _Color
				// or _SpecValue.
				if(ValueChannelSub[theChannelId]>=0){
					Color tempC =theMats[i].GetColor(ValueChannelNames[theChannelId]);
		            tempC2=tempC;
					tempC2[ValueChannelSub[theChannelId]]=theValue;
					theMats[i].SetColor(ValueChannelNames[theChannelId],tempC2);
				}else
					theMats[i].SetFloat(ValueChannelNames[theChannelId],theValue);
			}
		}
		// ObjectColor records the colour of the last matching material; it is kept when nothing
		// matched or the float path was taken.
		ObjectColor[ColorID]=tempC2;
	}
	
	
	public virtual void TintMatChannel(Color theColor, int ColorID){
		
		print("++++TintMatChannel"+theColor+"id"+ColorID);
		Material[]  theMats=GetComponent<ClickAndSelectScript>().Mats;
		int[] MatGroups=GetComponent<ClickAndSelectScript>().MatsGroup;
		int[] ColorMatGroup=GetComponent<ClickAndSelectScript>().ColorMatGroup;
		int[] ColorChannelGroup=GetComponent<ClickAndSelectScript>().ColorChannelGroup;

		int theGroupID=0;
		if(ColorMatGroup.Length>ColorID)
			theGroupID=ColorMatGroup[ColorID];

		// Each target material keeps its own existing alpha, so only RGB changes. The stored
		// ObjectColor takes the alpha of the last matched material, or keeps its previous alpha if
		// no material matched.
		theColor.a=ObjectColor[ColorID].a;
		for(int i=0;i<theMats.Length;i++){
			int MatGID=0;
			if(MatGroups.Length>i)
				MatGID=MatGroups[i];
			if(theGroupID==MatGID){
				int theChannelId=0;
				if(ColorChannelGroup.Length>ColorID)
					theChannelId=ColorChannelGroup[ColorID];
				Color temp =theMats[i].GetColor(ColorChannelNames[theChannelId]);
				print("d:"+ColorChannelNames[theChannelId]+"+"+temp.a);
				theColor.a=temp.a;
				theMats[i].SetColor(ColorChannelNames[theChannelId],theColor);
			}
		}
		ObjectColor[ColorID]=theColor;
	}

	public void SetMorph(int Mid,float mv){
		// Mid must be a valid ObjectMorph index; out-of-range ids are ignored entirely.
		if(ObjectMorph.Length>=Mid+1){
			print ("+++SetMorph+PoseMorph"+Mid+"v"+mv);
			Transform[] TheMorphSkins=GetComponent<ClickAndSelectScript>().NeedRestore;

			PoseMorphScript PMS=GetComponent<PoseMorphScript>();
			// With a pose target, mv is read as a percentage: 50 becomes a pose weight of 0.5.
			// Otherwise mv goes unchanged as a blend shape weight to each NeedRestore skin that
			// has more than Mid shapes, and errors on a skin are swallowed.
			if(PMS!=null && PMS.PosAxisPose[Mid]!=null ){
				print ("+++SetPoseMorph");
				try{
					PMS.SetPoseMorph(Mid,mv/100f);
				}catch(System.Exception){}
			}else{
				for(int i=0;i<TheMorphSkins.Length;i++){
					try{
						if(Mid < TheMorphSkins[i].GetComponent<SkinnedMeshRenderer>().sharedMesh.blendShapeCount)
							TheMorphSkins[i].GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(Mid,mv);
					}catch(System.Exception){}
				}
			}
			ObjectMorph[Mid]=mv;
		}
	}

	public void SetLang(int langid){
		print("+++SetLang"+langid);
		int lid=langid;

		// Each locale array is indexed by langid on its own and falls back to entry 0 when langid
		// is past its end. An empty locale array leaves the current value untouched.
		if(ObjectMorphNamesLocale.Length>0){
			if(lid>=ObjectMorphNamesLocale.Length)
				lid=0;
			ObjectMorphNames=ObjectMorphNamesLocale[lid].GetComponent<Array2DScript>().Strs;
		}
		
		lid=langid;
		if(ObjectNamesLocale.Length>0){
			if(lid>=ObjectNamesLocale.Length)
				lid=0;
			ObjectName=ObjectNamesLocale[lid];
		}
		lid=langid;
		if(ColorChannelNamesTextLocale.Length>0){
			if(lid>=ColorChannelNamesTextLocale.Length)
				lid=0;
			ColorChannelNamesText=ColorChannelNamesTextLocale[lid].GetComponent<Array2DScript>().Strs;
		}

		ClickAndSelectScript CS=GetComponent<ClickAndSelectScript>();
		// The language is also passed on to the ProMat2MatScript of the first preset text object.
		if(CS.MatPresetTextObj.Length>0)
			CS.MatPresetTextObj[0].GetComponent<ProMat2MatScript>().SetLang(langid);
	}

}
