/*
 * Manages an accessory built from many numbered parts split into groups. Each group is a Transform
 * with an Array2DCScript whose Tms and Nums list the group's part transforms and those parts'
 * indices into Parts. PartInGroup and PartInGroupID are the reverse index: for part i they give
 * its group's position in PartsGroup and its slot in that group. The grouping methods blank a
 * part's old slot and point it at a target group, and UpdateGroup then rebuilds every group's
 * arrays from that reverse index. Style objects in StyleAccs supply baked per-part transforms and
 * materials, which ChangeStyle swaps into a group before UpdatGroupMat, UpdateGroup and
 * UpdateStyle refresh selection data, the index and visibility.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ComplexAcc : MonoBehaviour {

/// <summary>
/// Read only in AffectDefaultStyle_y, to take HeadBoneParent from its SaveLoadSuitJSScript.
/// </summary>
public Transform GlobalControll;
/// <summary>
/// Master part list: a part's index here is the value stored in group Nums arrays and the index
/// used in PartInGroup, PartInGroupID and PartsLMR.
/// </summary>
public Transform[] Parts;
public bool[] PartsEn;
/// <summary>
/// Symmetry code per part: 0 means no partner, and a part with code s is paired with every part
/// whose code is -s (see GetSymmPartByID).
/// </summary>
public int[] PartsLMR;
public int[] SymmetryID;
/// <summary>
/// Every entry must carry Array2DCScript and ComplexAccGroupScript; PartInGroup values index into
/// this array, so removing or reordering entries invalidates them.
/// </summary>
public Transform[] PartsGroup;
/// <summary>
/// Prefab cloned for each new group; it must have Array2DCScript and ComplexAccGroupScript
/// components.
/// </summary>
public Transform PartsGroupObj;
public Transform[] PartsLayerGroup;
/// <summary>
/// For part i, the index in PartsGroup of the group holding it.
/// </summary>
public int[] PartInGroup;
/// <summary>
/// For part i, its slot in that group's Tms and Nums arrays.
/// </summary>
public int[] PartInGroupID;
public Transform[] PartsNotInGroup;
/// <summary>
/// Index 0 is used as the default style and index 1 by ChangeToHideStyle_y; ChangeStyle adds any
/// new style here without duplicates.
/// </summary>
public Transform[] StyleAccs;//parts containers by each style
/// <summary>
/// Target of most editing calls; when null, AddToCurrentGroup, the ChangeTo*Style methods and
/// ChangeStyleByStyle_y do nothing.
/// </summary>
public Transform CurrenGroup;
public Transform CurrenLayerGroup;
public Material HoloMat;


	public ComplexAcc(){}

	public virtual void Start() {
	}

	// Update is called once per frame
	public virtual void Update () {
	}

//for get part of one by id symmetry with one part togther
	public virtual Transform[] GetSymmPartByTm(Transform PartObj){
		// id stays 0 when PartObj is not in Parts or has no PartsLMR entry, and GetSymmPartByID
		// returns an empty array for 0. The break makes the first match win.
		int id=0;
		for (int k=0;k<Parts.Length;k++){
			if (Parts[k]==PartObj&&PartsLMR.Length>k){
				 id=PartsLMR[k];
				 Debug.Log("ii"+k+"sid"+id);
				 break;
			}
		}
		
		return GetSymmPartByID(id);
	}

	/// <summary>
	/// Returns every part whose code is the negation of SymID. Example with the table from
	/// MakeDefaultGroup_y: SymID 5 matches index 56, because 51-56 = -5; SymID -5 matches index 17,
	/// because 17-12 = 5.
	/// </summary>
	public virtual Transform[] GetSymmPartByID(int SymID){
		Transform[] TheParts=new Transform[0];

		if (SymID!=0){
			for (int i=0;i<Parts.Length;i++){
				if (PartsLMR.Length>i&&PartsLMR[i]==SymID*-1){
					// The unique append keeps a transform listed twice in Parts from appearing
					// twice in the result.
					TheParts = common.AppendTmArrayUnique(TheParts, Parts[i]);
					Debug.Log("ii"+i+"sid"+PartsLMR[i]);
				}
			}
		}


		return TheParts;
	}

/// <summary>
/// Only empties every group's Tms and Nums; nothing is refilled here.
/// </summary>
public virtual void UpdateGroupFromID(){
for (int i=0;i<PartsGroup.Length;i++){
			PartsGroup[i].GetComponent<Array2DCScript>().Tms=new Transform[0];
			PartsGroup[i].GetComponent<Array2DCScript>().Nums=new int[0];
}
}
/// <summary>
/// Rebuilds every group's Tms and Nums purely from Parts and PartInGroup, in part order. Example:
/// PartInGroup {0,1,0} gives group 0 Tms {P0,P2} Nums {0,2}, group 1 {P1} {1}, and PartInGroupID
/// {0,0,1}.
/// </summary>
public virtual void UpdateGroup(){
	int i =0;
	Debug.Log("UpdateGroup");
	// save
	Transform[] Partsss=Parts;
	int[] PartInGroups=PartInGroup;
	int[] PartInGroupIDs=PartInGroupID;

for (i=0;i<PartsGroup.Length;i++){
			PartsGroup[i].GetComponent<Array2DCScript>().Tms=new Transform[0];
			PartsGroup[i].GetComponent<Array2DCScript>().Nums=new int[0];
}

// PartInGroup must have at least Parts.Length entries, each a valid PartsGroup index; null entries
// in Parts are appended like any other.
for (i=0;i<Partsss.Length;i++){
	int indo=PartInGroups[i];
					Transform[] ff2=PartsGroup[indo].GetComponent<Array2DCScript>().Tms;
					int[] ff3=PartsGroup[indo].GetComponent<Array2DCScript>().Nums;
					ff2 = common.AppendTmArray(ff2, Partsss[i]);
					ff3 = common.AppendIntArray(ff3, i);
					// The part's slot is the last index of the array it was just appended to.
					PartInGroupID[i]=ff2.Length-1;
					PartsGroup[indo].GetComponent<Array2DCScript>().Tms=ff2;
					PartsGroup[indo].GetComponent<Array2DCScript>().Nums=ff3;
						ff2=new Transform[0];
						ff3=new int[0];
}
	Parts=Partsss;
	PartInGroup=PartInGroups;
	PartInGroupID=PartInGroupIDs;
	Debug.Log("UpdateGroup_f");
}

/// <summary>
/// First reads every live slot (non-null transform, Nums at least 0) back into the reverse index,
/// so slots blanked with -2 or -1 are skipped; then sends parts left null to group 0 and rebuilds
/// all groups in part order, as UpdateGroup does.
/// </summary>
public virtual void UpdateGroupOld3(){
	Debug.Log("UpdateGroup");
	Transform[] Partsss=Parts;
	int[] PartInGroups=PartInGroup;
	int[] PartInGroupIDs=PartInGroupID;	

	for (int i=0;i<PartsGroup.Length;i++){
		Transform[] b11;
		int[] b12;
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;

					// Nums must be at least as long as Tms, and each kept Nums value must be a
					// valid Parts index.
					for (var j=0;j<b11.Length;j++){
						 if (b11[j]!=null && b12[j]>=0){
							Partsss[b12[j]]=b11[j];
							PartInGroups[b12[j]]=i;
							PartInGroupIDs[b12[j]]=j;
						}
				}
}

		for (var u=0;u<Partsss.Length;u++){
if (Partsss[u]==null){
			PartInGroups[u]=0;
}
		}

	for (var i=0;i<PartsGroup.Length;i++){
		PartsGroup[i].GetComponent<Array2DCScript>().Tms=new Transform[0];
	PartsGroup[i].GetComponent<Array2DCScript>().Nums=new int[0];	
	}

		for (var u=0;u<Partsss.Length;u++){
		int indo=PartInGroups[u];
					Transform[] ffs=PartsGroup[indo].GetComponent<Array2DCScript>().Tms;
					int[] ffsL=PartsGroup[indo].GetComponent<Array2DCScript>().Nums;
				ffs=common.AppendTmArray(ffs,Partsss[u]);
				 ffsL=common.AppendIntArray(ffsL,u);
		PartInGroupID[u]=ffs.Length-1;
	PartsGroup[indo].GetComponent<Array2DCScript>().Tms=ffs;
	PartsGroup[indo].GetComponent<Array2DCScript>().Nums=ffsL;
		}

	Parts=Partsss;
	PartInGroup=PartInGroups;
	PartInGroupID=PartInGroupIDs;
	Debug.Log("UpdateGroup_f");
}

/// <summary>
/// Works on fresh arrays sized to Parts: first compacts each group by dropping null or negative
/// slots, then fills the new Parts, PartInGroup and PartInGroupID from the compacted arrays, and
/// finally rebuilds the groups in part order.
/// </summary>
public virtual void UpdateGroupOld2(){
	Debug.Log("UpdateGroup");
	Transform[] Partsss=new Transform[Parts.Length];
	int[] PartInGroups=new int[Parts.Length];
	int[] PartInGroupIDs=new int[Parts.Length];
	Transform[] b11=null;
	int[] b12;
	int i;
	for (i=0;i<PartsGroup.Length;i++){
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
	Transform[] SelectParts=new Transform[0];
	int[] SelectPartIDs=new int[0];

					for (var j=0;j<b11.Length;j++){
						 if (b11[j]!=null && b12[j]>=0){
							SelectParts=common.AppendTmArray(SelectParts, b11[j]);
							var na=j;//place it in default new
					// Falls back to the slot position j when Nums is shorter than Tms.
					if (b12.Length>j){na=b12[j];}
							SelectPartIDs=common.AppendIntArray(SelectPartIDs, na);
						}
				}

					PartsGroup[i].GetComponent<Array2DCScript>().Tms=SelectParts;
				PartsGroup[i].GetComponent<Array2DCScript>().Nums=SelectPartIDs;
	}

	for (i=0;i<PartsGroup.Length;i++){
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
		for (int j=0;j<b11.Length;j++){
			int k=b12[j];
			Partsss[k]=b11[j];
			PartInGroups[k]=i;
			PartInGroupIDs[k]=j;
		}
}

// Parts that no group claims stay null and are assigned to group 0.
for (i=0;i<Partsss.Length;i++){
if (Partsss[i]==null){
			PartInGroups[i]=0;
}}

	for (i=0;i<PartsGroup.Length;i++){
		PartsGroup[i].GetComponent<Array2DCScript>().Tms=new Transform[0];
	PartsGroup[i].GetComponent<Array2DCScript>().Nums=new int[0];		
}

for (i=0;i<Partsss.Length;i++){
		int lastIndex=b11.Length-1;
		int indo=PartInGroups[i];
		b11=PartsGroup[indo].GetComponent<Array2DCScript>().Tms;
		b12=PartsGroup[indo].GetComponent<Array2DCScript>().Nums;
		b11=common.AppendTmArray(b11,Partsss[i]);
		b12=common.AppendIntArray(b12,i);
		PartInGroupID[i]=lastIndex;
		PartsGroup[indo].GetComponent<Array2DCScript>().Tms=b11;
		PartsGroup[indo].GetComponent<Array2DCScript>().Nums=b12;
}

	Parts=Partsss;
	PartInGroup=PartInGroups;
	PartInGroupID=PartInGroupIDs;
	Debug.Log("UpdateGroup_f");
}
/// <summary>
/// Same compact-then-index steps as UpdateGroupOld2 without the final rebuild; a group with an
/// empty Nums first gets identity indices 0..n-1 so its slot positions serve as part indices.
/// </summary>
public virtual void UpdateGroupOld1(){
	Debug.Log("UpdateGroup");
	Transform[] Partsss=new Transform[Parts.Length];
	int[] PartInGroups=new int[Parts.Length];
	int[] PartInGroupIDs=new int[Parts.Length];
	int i;
	for (i=0;i<PartsGroup.Length;i++){
		Transform[] b11;
		int[] b12;
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
	Transform[] SelectParts=new Transform[0];
	int[] SelectPartIDs=new int[0];
			if (b12.Length==0){
				b12=new int[b11.Length];
				for (var jj=0;jj<b11.Length;jj++){
					 b12[jj]=jj;
				}		
					 PartsGroup[i].GetComponent<Array2DCScript>().Nums=b12;
			}

					for (var j=0;j<b11.Length;j++){
						 if (b11[j]!=null && b12[j]>=0){
							SelectParts=common.AppendTmArray(SelectParts, b11[j]);
							var na=j;//place it in default new
					if (b12.Length>j){na=b12[j];}
							SelectPartIDs=common.AppendIntArray(SelectPartIDs, na);
						}
				}
					PartsGroup[i].GetComponent<Array2DCScript>().Tms=SelectParts;
				PartsGroup[i].GetComponent<Array2DCScript>().Nums=SelectPartIDs;
	}

	for (i=0;i<PartsGroup.Length;i++){
		Transform[] b11;
		int[] b12;
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
		for (var j=0;j<b11.Length;j++){
			// Slot j doubles as the part index when Nums has no entry for it.
			var k=j;//place it in default new
			if (b12.Length>j){k=b12[j];}
				Partsss[k]=b11[j];
				PartInGroups[k]=i;
				PartInGroupIDs[k]=j;
		}
}
	Parts=Partsss;
	PartInGroup=PartInGroups;
	PartInGroupID=PartInGroupIDs;
}
/// <summary>
/// Like UpdateGroupOld1, but a group left with no live parts is destroyed and removed from
/// PartsGroup before the reverse index is built.
/// </summary>
public virtual void UpdateGroupOld(){
	Debug.Log("UpdateGroup");
	Transform[] Partsss=new Transform[Parts.Length];
	int[] PartInGroups=new int[Parts.Length];
	int[] PartInGroupIDs=new int[Parts.Length];
	int i=0;
	for (i=0;i<PartsGroup.Length;i++){
		Transform[] b11;
		int[] b12;
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
	Transform[] SelectParts=new Transform[0];
	int[] SelectPartIDs=new int[0];
			if (b12.Length==0){
				b12=new int[b11.Length];
				for (var jj=0;jj<b11.Length;jj++){
					 b12[jj]=jj;
				}		
					 PartsGroup[i].GetComponent<Array2DCScript>().Nums=b12;
			}

					for (var j=0;j<b11.Length;j++){
						 if (b11[j]!=null && b12[j]>=0){
							SelectParts=common.AppendTmArray(SelectParts, b11[j]);
							var na=j;//place it in default new
					if (b12.Length>j){na=b12[j];}
							SelectPartIDs=common.AppendIntArray(SelectPartIDs, na);
						}
				}
					if (SelectParts==null||SelectParts.Length==0){
						UnityEngine.GameObject.Destroy(PartsGroup[i].gameObject);
						PartsGroup[i]=null;
					}else{
					PartsGroup[i].GetComponent<Array2DCScript>().Tms=SelectParts;
				PartsGroup[i].GetComponent<Array2DCScript>().Nums=SelectPartIDs;
					}
					
	}
	// PartsGroup is compacted before the index loop so that PartInGroup values match the new
	// positions after destroyed groups are removed.
	Transform[] b12b11=new Transform[0];
	 for (i=0;i<PartsGroup.Length;i++){
		if (PartsGroup[i]!=null){b12b11=common.AppendTmArray(b12b11, PartsGroup[i]);}
	 }
		PartsGroup=b12b11;	
	for (i=0;i<PartsGroup.Length;i++){
		Transform[] b11;
		int[] b12;
		Array2DCScript Comp=PartsGroup[i].GetComponent<Array2DCScript>();
	b11=Comp.Tms;
	b12=Comp.Nums;
		for (var j=0;j<b11.Length;j++){
			var k=j;//place it in default new
			if (b12.Length>j){k=b12[j];}
				Partsss[k]=b11[j];
				PartInGroups[k]=i;
				PartInGroupIDs[k]=j;
		}
	}
	Parts=Partsss;
	PartInGroup=PartInGroups;
	PartInGroupID=PartInGroupIDs;
}

/// <summary>
/// Silently ignored when no group is current.
/// </summary>
public virtual void AddToCurrentGroup(Transform TheObj){
	if (CurrenGroup!=null){
		AddToGroup(CurrenGroup, TheObj);
	}
}

/// <summary>
/// Waits for style 0 to finish baking, then puts all its baked parts in a single group with
/// identity Nums and style 0's materials. It fits every style to the head, restyles that group, and
/// fills PartsLMR.
/// </summary>
public virtual IEnumerator MakeDefaultGroup_y(){
	Debug.Log("MakeDefaultGroup_y");
	yield return StartCoroutine(StyleAccs[0].GetComponent<ComplexAccStyleScript>().GetBakedPart_y());
	Transform NewGroup=Instantiate(PartsGroupObj);
	NewGroup.SetParent(gameObject.transform);
	CurrenGroup=NewGroup;
	PartsGroup=new Transform[]{NewGroup};
	Array2DCScript GroupArr=NewGroup.GetComponent<Array2DCScript>();
	GroupArr.Tms=StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked;
	GroupArr.Mats=StyleAccs[0].GetComponent<Array2DCScript>().Mats;
	// Nums[i] = i and PartInGroupID[i] = i; PartInGroup stays all zeros because new int arrays
	// start at 0 and the only group is at index 0.
	GroupArr.Nums=new int[GroupArr.Tms.Length];
	PartInGroup=new int[GroupArr.Nums.Length];
	PartInGroupID=new int[GroupArr.Nums.Length];
	for (int i=0;i<GroupArr.Nums.Length;i++){
		GroupArr.Nums[i]=i;
		PartInGroupID[i]=i;
		GroupArr.Tms[i].GetComponent<Renderer>().sharedMaterials=GroupArr.Mats;
	}
	Parts=StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked;
	// The group colour is taken from the first material, so style 0 must have at least one
	// material.
	NewGroup.GetComponent<ComplexAccGroupScript>().GroupColor=GroupArr.Mats[0].color;
	UpdateGroup();
	yield return StartCoroutine(AffectDefaultStyle_y());
	yield return StartCoroutine(common.WaitFrame());
	// Indices 13..51 get codes 1..39 and 52..90 get -1..-39, so index 13 pairs with 52 and 51 with
	// 90; all other indices stay 0 (no partner).
	PartsLMR=new int[91];
	for (int i=13;i<52;i++){
		PartsLMR[i]=i-12;
	}
	for (int i=52;i<91;i++){
		PartsLMR[i]=51-i;
	}
	// Cleared so that later calls using CurrenGroup act only after a group is explicitly selected.
	CurrenGroup=null;
	Debug.Log("F+MakeDefaultGroup_y");
}

/// <summary>
/// The new group is appended last and becomes current; its arrays are whatever the prefab carries.
/// </summary>
public virtual void NewEmptyGroup(){
	Transform NewGroup=Instantiate(PartsGroupObj);
	CurrenGroup=NewGroup;
	PartsGroup=common.AppendTmArray(PartsGroup, NewGroup);
	NewGroup.SetParent(gameObject.transform);
}

/// <summary>
/// Swaps TheObj for the style part at the same index, hiding TheObj and showing that style part,
/// and moves it into the current group if it is not there yet. With no current group it only
/// returns StyleParts[0].
/// </summary>
public virtual Transform AddToGroupStyle(Transform TheObj, Transform TheStyle){
	Transform[] StyleParts=TheStyle.GetComponent<Array2DCScript>().Tms;
	Transform StylePart=StyleParts[0];
	if (CurrenGroup!=null){
		Transform TheGroup=CurrenGroup;
		int PartID=-2;
		bool InGroup=false;
		// Reset so the method returns null when TheObj is not in Parts; in that case a null entry
		// with ID -2 is appended to the group.
		StylePart=null;
		for (int k=0;k<Parts.Length;k++){
			if (Parts[k]==TheObj){
				PartID=k;
				int[] GroupNums=TheGroup.GetComponent<Array2DCScript>().Nums;
				for (int n=0;n<GroupNums.Length;n++){
					if (k==GroupNums[n]){InGroup=true;}
				}
				if (!InGroup){
					// Blanking the old slot with null and -2 marks it as dead for the compacting
					// passes, which skip null or negative slots.
					PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Tms[PartInGroupID[k]]=null;
					PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Nums[PartInGroupID[k]]=-2;
				}
				StylePart=StyleParts[k];
				TheObj.gameObject.SetActive(false);
				Debug.Log("+x531");
				StyleParts[k].gameObject.SetActive(true);
			}
		}
		if (!InGroup){
			Transform[] NewTms=common.AppendTmArray(TheGroup.GetComponent<Array2DCScript>().Tms, StylePart);
			int[] NewNums=common.AppendIntArray(TheGroup.GetComponent<Array2DCScript>().Nums, PartID);
			TheGroup.GetComponent<Array2DCScript>().Tms=NewTms;
			TheGroup.GetComponent<Array2DCScript>().Nums=NewNums;
		}
	}
	return StylePart;
}

public virtual void JoinCurrentGroup(Transform[] TheObjs){
	JoinGroup(CurrenGroup, TheObjs);
}

/// <summary>
/// Moves each object into TheGroup unless its part index is already in the group's Nums, collecting
/// the group arrays locally and storing them once at the end.
/// </summary>
public virtual void JoinGroup(Transform TheGroup, Transform[] TheObjs){
	Transform[] GroupTms=TheGroup.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=TheGroup.GetComponent<Array2DCScript>().Nums;
	for (int i=0;i<TheObjs.Length;i++){
		Transform TheObj=TheObjs[i];
		int PartID=-2;
		bool InGroup=false;
		for (int k=0;k<Parts.Length;k++){
			if (Parts[k]==TheObj){
				PartID=k;
				int[] Nums=TheGroup.GetComponent<Array2DCScript>().Nums;
				for (int n=0;n<Nums.Length;n++){
					if (k==Nums[n]){InGroup=true;}
				}
				if (!InGroup){
					PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Tms[PartInGroupID[k]]=null;
					PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Nums[PartInGroupID[k]]=-2;
					int GroupIndex=System.Array.IndexOf(PartsGroup, TheGroup);
					// The new slot is the current length, which is where the append below puts the
					// object; if TheGroup is not in PartsGroup, the reverse index is left
					// unchanged.
					if (GroupIndex>=0){PartInGroup[k]=GroupIndex;PartInGroupID[k]=GroupTms.Length;}
				}
			}
		}
		if (!InGroup){
			GroupTms=common.AppendTmArray(GroupTms, TheObj);
			GroupNums=common.AppendIntArray(GroupNums, PartID);
		}
	}
	TheGroup.GetComponent<Array2DCScript>().Tms=GroupTms;
	TheGroup.GetComponent<Array2DCScript>().Nums=GroupNums;
}

/// <summary>
/// Single-object form of JoinGroup: blanks the part's old slot, points the reverse index at
/// TheGroup, then appends it.
/// </summary>
public virtual void AddToGroup(Transform TheGroup, Transform TheObj){
	int PartID=-2;
	bool InGroup=false;
	for (int k=0;k<Parts.Length;k++){
		if (Parts[k]==TheObj){
			PartID=k;
			int[] Nums=TheGroup.GetComponent<Array2DCScript>().Nums;
			for (int n=0;n<Nums.Length;n++){
				if (k==Nums[n]){InGroup=true;}
			}
			if (!InGroup){
				PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Tms[PartInGroupID[k]]=null;
				PartsGroup[PartInGroup[k]].GetComponent<Array2DCScript>().Nums[PartInGroupID[k]]=-2;
				int GroupIndex=System.Array.IndexOf(PartsGroup, TheGroup);
				// Slot equals the current length, matching the index the append below creates.
				if (GroupIndex>=0){PartInGroup[k]=GroupIndex;PartInGroupID[k]=TheGroup.GetComponent<Array2DCScript>().Tms.Length;}
			}
		}
	}
	if (!InGroup){
		Transform[] NewTms=common.AppendTmArray(TheGroup.GetComponent<Array2DCScript>().Tms, TheObj);
		int[] NewNums=common.AppendIntArray(TheGroup.GetComponent<Array2DCScript>().Nums, PartID);
		TheGroup.GetComponent<Array2DCScript>().Tms=NewTms;
		TheGroup.GetComponent<Array2DCScript>().Nums=NewNums;
	}
}

/// <summary>
/// Bakes all styles, then creates a group named by its future index (with 3 groups it becomes
/// "Group3"). It moves the selected parts into that group and lets UpdateGroup rebuild every group
/// from PartInGroup.
/// </summary>
public virtual IEnumerator MakeNewGroup_y(Transform[] SelectParts, Color tcolor){
	Debug.Log("MakeNewGroup_y");
	for (int i=0;i<StyleAccs.Length;i++){
		yield return StartCoroutine(StyleAccs[i].GetComponent<ComplexAccStyleScript>().GetBakedPart_y());
	}
	Transform NewGroup=Instantiate(PartsGroupObj);
	NewGroup.name="Group"+PartsGroup.Length;
	NewGroup.SetParent(gameObject.transform);
	int[] SelectPartIDs=new int[SelectParts.Length];
	for (int i=0;i<Parts.Length;i++){
		for (int k=0;k<SelectParts.Length;k++){
			if (Parts[i]==SelectParts[k]){
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Tms[PartInGroupID[i]]=null;
				// Unlike the other move methods, the vacated slot is marked 0 here rather than -2.
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Nums[PartInGroupID[i]]=0;
				// PartsGroup.Length before the append at the end is exactly the index the new
				// group will occupy.
				PartInGroup[i]=PartsGroup.Length;
				SelectPartIDs[k]=i;
			}
		}
	}
	NewGroup.GetComponent<Array2DCScript>().Tms=SelectParts;
	NewGroup.GetComponent<Array2DCScript>().Nums=SelectPartIDs;
	NewGroup.GetComponent<ComplexAccGroupScript>().GroupColor=tcolor;
	PartsGroup=common.AppendTmArrayUnique(PartsGroup, NewGroup);
	CurrenGroup=NewGroup;
	// The Tms and Nums set above are replaced by the rebuild, which also recomputes PartInGroupID.
	UpdateGroup();
	Debug.Log("F+MakeNewGroup_y");
}

/// <summary>
/// Requires CurrenGroup with a GroupStyleObj. It marks selected part indices, moves them into the
/// current group, and replaces those Parts entries with the group style's baked parts. After
/// rebuilding the groups it either restyles from scratch (isnew) or reapplies the group's existing
/// materials.
/// </summary>
public virtual void AppendToGroupd(Transform[] SelectParts, bool isnew){
	int i=0;
	int k=0;
	Transform[] GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=CurrenGroup.GetComponent<Array2DCScript>().Nums;
	int BakedCount=StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked.Length;
	// Parts may be the same array object as style 0's StylePartsBaked, since MakeDefaultGroup_y
	// assigns it directly. This copy is written back at the end so that the writes into Parts
	// below leave style 0's list as it was.
	Transform[] DefaultBaked=new Transform[BakedCount];
	for (i=0;i<StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked.Length;i++){
		DefaultBaked[i]=StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked[i];
	}
	Transform GroupStyle=CurrenGroup.GetComponent<ComplexAccGroupScript>().GroupStyleObj;
	Transform[] StyleBaked=GroupStyle.GetComponent<ComplexAccStyleScript>().StylePartsBaked;
	int[] SelectPartIDs=new int[SelectParts.Length];
	bool[] Selected=new bool[Parts.Length];
	for (i=0;i<Parts.Length;i++){
		for (int n=0;n<SelectParts.Length;n++){
			if (Parts[i]==SelectParts[n]){
				Selected[i]=true;
				Debug.Log(i);
				for (k=0;k<StyleBaked.Length;k++){
					// Marks every index whose baked transform equals the one at i, including i
					// itself; StyleBaked must be at least as long as Parts.
					if (StyleBaked[k]==StyleBaked[i]){Selected[k]=true;}
				}
			}
		}
	}
	// Also accepts parts given as a style's baked transform: the grandparent must hold a
	// ComplexAccStyleScript, and each index where the part appears in that style's list is marked.
	for (int n=0;n<SelectParts.Length;n++){
		Transform PartStyle=SelectParts[n].parent.parent;
		Transform[] PartStyleBaked=PartStyle.GetComponent<ComplexAccStyleScript>().StylePartsBaked;
		for (k=0;k<PartStyleBaked.Length;k++){
			if (SelectParts[n]==PartStyleBaked[k]){Selected[k]=true;}
		}
	}
	SelectParts=new Transform[0];
	SelectPartIDs=new int[0];
	for (i=0;i<Parts.Length;i++){
		if (Selected[i]){
			// Parts already in the current group keep their slot; others have their old slot
			// blanked with -1.
			if (PartsGroup[PartInGroup[i]]!=CurrenGroup){
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Tms[PartInGroupID[i]]=null;
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Nums[PartInGroupID[i]]=-1;
			}
			SelectParts=common.AppendTmArray(SelectParts, Parts[i]);
			SelectPartIDs=common.AppendIntArray(SelectPartIDs, i);
		}
	}
	for (i=0;i<SelectParts.Length;i++){
		bool InGroup=false;
		for (k=0;k<GroupTms.Length;k++){
			if (!InGroup){
				// An entry counts as present only if both the transform and the part index match.
				InGroup=GroupTms[k]==SelectParts[i]&&GroupNums[k]==SelectPartIDs[i];
			}
		}
		if (!InGroup){
			GroupTms=common.AppendTmArray(GroupTms, SelectParts[i]);
			GroupNums=common.AppendIntArray(GroupNums, SelectPartIDs[i]);
		}
	}
	Debug.Log("xxx773"+StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked[0].gameObject.name);
	CurrenGroup.GetComponent<Array2DCScript>().Tms=GroupTms;
	CurrenGroup.GetComponent<Array2DCScript>().Nums=GroupNums;
	Debug.Log("xxx736"+StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked[0].gameObject.name);
	int GroupIndex=0;
	// Stays 0 if CurrenGroup is not found in PartsGroup.
	for (i=0;i<PartsGroup.Length;i++){
		if (PartsGroup[i]==CurrenGroup){GroupIndex=i;}
	}
	Transform[] NewParts=Parts;
	StyleBaked=GroupStyle.GetComponent<ComplexAccStyleScript>().StylePartsBaked;
	for (i=0;i<Selected.Length;i++){
		if (Selected[i]){
			// Each selected part becomes the group style's baked part at the same index, so the
			// rebuild below fills the group with style transforms.
			NewParts[i]=StyleBaked[i];
			PartInGroup[i]=GroupIndex;
		}
	}
	StyleAccs[0].GetComponent<ComplexAccStyleScript>().StylePartsBaked=DefaultBaked;
	StyleAccs[0].GetComponent<Array2DCScript>().Tms=DefaultBaked;
	CurrenGroup.GetComponent<Array2DCScript>().Tms=GroupTms;
	CurrenGroup.GetComponent<Array2DCScript>().Nums=GroupNums;
	Parts=NewParts;
	UpdateGroup();
	// isnew goes through ChangeStyle, which makes fresh material copies; otherwise the group's
	// current Mats are reapplied and visibility is refreshed.
	if (isnew){
		ChangeStyle(CurrenGroup, GroupStyle);
	}else{
		UpdateGroupStyle(CurrenGroup);
		UpdateStyle();
	}
}

/// <summary>
/// Maps each group slot to the style's transform at its Nums index. It then swaps every renderer
/// material slot whose backed-up original equals the style's nth material for the group's nth
/// material. Every Nums entry must be non-negative here.
/// </summary>
public virtual void UpdateGroupStyle(Transform GroupObj){
	Debug.Log("ChangeStyle");
	Transform TheStyle=GroupObj.GetComponent<ComplexAccGroupScript>().GroupStyleObj;
	Transform[] GroupTms=GroupObj.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=GroupObj.GetComponent<Array2DCScript>().Nums;
	Transform[] StyleTms=TheStyle.GetComponent<Array2DCScript>().Tms;
	Material[] StyleMats=TheStyle.GetComponent<Array2DCScript>().Mats;
	StyleAccs=common.AppendTmArrayUnique(StyleAccs, TheStyle);
	TheStyle.SetParent(StyleAccs[0].parent);
	for (int i=0;i<GroupTms.Length;i++){
		if (StyleTms.Length>GroupNums[i]){GroupTms[i]=StyleTms[GroupNums[i]];}
	}
	GroupObj.GetComponent<Array2DCScript>().Tms=GroupTms;
	Material[] GroupMats=GroupObj.GetComponent<Array2DCScript>().Mats;
	for (int i=0;i<GroupTms.Length;i++){
		MatInRenderScript MatInfo=GroupTms[i].GetComponent<MatInRenderScript>();
		// The backup is taken only on a part's first styling, so matching always uses the original
		// materials. Example: backup {A,B}, style mats {B}, group mats {B'} gives renderer slot 1
		// = B'.
		if (MatInfo==null){
			MatInfo=GroupTms[i].gameObject.AddComponent<MatInRenderScript>();
			MatInfo.MatBackUp=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
		}
		for (int m=0;m<MatInfo.MatBackUp.Length;m++){
			for (int n=0;n<StyleMats.Length;n++){
				if (MatInfo.MatBackUp[m]==StyleMats[n]){
					Material[] Shared=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
					Shared[m]=GroupMats[n];
					GroupTms[i].GetComponent<Renderer>().sharedMaterials=Shared;
					MatInfo.MatMaskStyled=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
				}
			}
		}
	}
}

/// <summary>
/// Same mapping and material copying as ChangeStyle, but without null-slot skipping, material
/// renaming or storing StyleMats, and it ends after refreshing selector materials without
/// rebuilding groups or visibility.
/// </summary>
public virtual void ChangeStylePart(Transform[] PartObj, Transform GroupObj, Transform TheStyle){
	Debug.Log("ChangeStyle");
	Transform[] GroupTms=GroupObj.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=GroupObj.GetComponent<Array2DCScript>().Nums;
	Transform[] StyleTms=TheStyle.GetComponent<Array2DCScript>().Tms;
	Material[] StyleMats=TheStyle.GetComponent<Array2DCScript>().Mats;
	StyleAccs=common.AppendTmArrayUnique(StyleAccs, TheStyle);
	TheStyle.SetParent(StyleAccs[0].parent);
	for (int i=0;i<GroupTms.Length;i++){
		if (StyleTms.Length>GroupNums[i]){GroupTms[i]=StyleTms[GroupNums[i]];}
	}
	GroupObj.GetComponent<Array2DCScript>().Tms=GroupTms;
	ComplexAccGroupScript GroupInfo=GroupObj.GetComponent<ComplexAccGroupScript>();
	Material[] NewMats=new Material[StyleMats.Length];
	for (int i=0;i<StyleMats.Length;i++){
		// Instantiated copies give each group its own materials, so colour and the
		// _SpecValue/_GlossValue settings affect only this group; GroupMatValue needs at least two
		// entries.
		NewMats[i]=Instantiate(StyleMats[i]);
		NewMats[i].color=GroupInfo.GroupColor;
		NewMats[i].SetFloat("_SpecValue", GroupInfo.GroupMatValue[0]);
		NewMats[i].SetFloat("_GlossValue", GroupInfo.GroupMatValue[1]);
	}
	for (int i=0;i<GroupTms.Length;i++){
		MatInRenderScript MatInfo=GroupTms[i].GetComponent<MatInRenderScript>();
		if (MatInfo==null){
			MatInfo=GroupTms[i].gameObject.AddComponent<MatInRenderScript>();
			MatInfo.MatBackUp=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
		}
		for (int m=0;m<MatInfo.MatBackUp.Length;m++){
			for (int n=0;n<StyleMats.Length;n++){
				if (MatInfo.MatBackUp[m]==StyleMats[n]){
					Material[] Shared=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
					Shared[m]=NewMats[n];
					GroupTms[i].GetComponent<Renderer>().sharedMaterials=Shared;
					MatInfo.MatMaskStyled=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
				}
			}
		}
	}
	GroupInfo.GroupStyleObj=TheStyle;
	GroupObj.GetComponent<Array2DCScript>().Mats=NewMats;
	UpdatGroupMat();
}

/// <summary>
/// Bakes the styles one after another, each finishing before the next starts.
/// </summary>
public virtual IEnumerator UpStyleBake_y(){
	for (int i=0;i<StyleAccs.Length;i++){
		yield return StartCoroutine(StyleAccs[i].GetComponent<ComplexAccStyleScript>().GetBakedPart_y());
	}
}

/// <summary>
/// Moves parts from other groups into the current group by transform, restyles it with its current
/// style, then rebuilds. SelectPartIDs stays 0 for parts already in the current group, but those
/// are skipped by the transform check.
/// </summary>
public virtual void AppendToGroupOld(Transform[] SelectParts){
	int i=0;
	int k=0;
	Transform[] GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=CurrenGroup.GetComponent<Array2DCScript>().Nums;
	for (i=0;i<GroupTms.Length;i++){
		Debug.Log("SelectParto"+GroupTms[i].gameObject.name);
	}
	Transform GroupStyle=CurrenGroup.GetComponent<ComplexAccGroupScript>().GroupStyleObj;
	int[] SelectPartIDs=new int[SelectParts.Length];
	for (i=0;i<Parts.Length;i++){
		for (int n=0;n<SelectParts.Length;n++){
			if (Parts[i]==SelectParts[n]){
				Debug.Log("SelectPartk"+SelectParts[n].gameObject.name);
				if (PartsGroup[PartInGroup[i]]!=CurrenGroup){
					PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Tms[PartInGroupID[i]]=null;
					PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Nums[PartInGroupID[i]]=-1;
					SelectPartIDs[n]=i;
				}
			}
		}
	}
	GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
	GroupNums=CurrenGroup.GetComponent<Array2DCScript>().Nums;
	for (i=0;i<SelectParts.Length;i++){
		bool InGroup=false;
		for (k=0;k<GroupTms.Length;k++){
			if (!InGroup){
				InGroup=GroupTms[k]==SelectParts[i];
			}
		}
		Debug.Log("SelectPartl"+SelectParts[i].gameObject.name);
		if (!InGroup){
			GroupTms=common.AppendTmArray(GroupTms, SelectParts[i]);
			GroupNums=common.AppendIntArray(GroupNums, SelectPartIDs[i]);
		}
	}
	for (i=0;i<GroupTms.Length;i++){
		Debug.Log("SelectPartp"+GroupTms[i].gameObject.name);
	}
	CurrenGroup.GetComponent<Array2DCScript>().Tms=GroupTms;
	CurrenGroup.GetComponent<Array2DCScript>().Nums=GroupNums;
	ChangeStyle(CurrenGroup, GroupStyle);
	UpdateGroup();
}

/// <summary>
/// Bakes all styles, then replaces the current group's contents with SelectParts outright, marking
/// the old slots with 0 before the rebuild.
/// </summary>
public virtual IEnumerator AppendToGroupOldd_y(Transform[] SelectParts){
	for (int i=0;i<StyleAccs.Length;i++){
		yield return StartCoroutine(StyleAccs[i].GetComponent<ComplexAccStyleScript>().GetBakedPart_y());
	}
	Transform TheGroup=CurrenGroup;
	int[] SelectPartIDs=new int[SelectParts.Length];
	for (int i=0;i<Parts.Length;i++){
		for (int k=0;k<SelectParts.Length;k++){
			if (Parts[i]==SelectParts[k]){
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Tms[PartInGroupID[i]]=null;
				PartsGroup[PartInGroup[i]].GetComponent<Array2DCScript>().Nums[PartInGroupID[i]]=0;
				SelectPartIDs[k]=i;
			}
		}
	}
	TheGroup.GetComponent<Array2DCScript>().Tms=SelectParts;
	TheGroup.GetComponent<Array2DCScript>().Nums=SelectPartIDs;
	UpdateGroup();
}

/// <summary>
/// Restores the current group's backed-up materials, bakes TheStyle and hides every baked part of
/// every style. It then re-runs AppendToGroupd on the group's own parts with isnew true so they are
/// swapped for TheStyle's parts and restyled.
/// </summary>
public virtual IEnumerator ChangeStyleByStyle_y2(Transform TheStyle){
	RestoreGroupMat();
	yield return StartCoroutine(TheStyle.GetComponent<ComplexAccStyleScript>().GetBakedPart_y());
	for (int i=0;i<StyleAccs.Length;i++){
		Debug.Log("UpdateStyle hide"+i);
		Transform[] Baked=StyleAccs[i].GetComponent<ComplexAccStyleScript>().StylePartsBaked;
		Debug.Log(StyleAccs.ToString()+i+Baked+Baked.Length);
		for (int k=0;k<Baked.Length;k++){
			if (Baked[k]==null){
				Debug.Log("hide"+k);
			}else{
				Baked[k].gameObject.SetActive(false);
				Baked[k].GetComponent<Renderer>().enabled=false;
			}
		}
	}
	CurrenGroup.GetComponent<ComplexAccGroupScript>().GroupStyleObj=TheStyle;
	Transform[] GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
	AppendToGroupd(GroupTms, true);
	UpdateStyle();
}

public virtual IEnumerator ChangeStyleByStyle_y(Transform TheStyle){
	if (CurrenGroup!=null){
		Debug.Log("ChangeStyle"+(CurrenGroup!=PartsGroup[PartsGroup.Length-1]));
		// Only acts when the current group is not the last one in PartsGroup; PartsGroup must be
		// non-empty.
		if (CurrenGroup!=PartsGroup[PartsGroup.Length-1]){
			yield return StartCoroutine(ChangeStyleByStyle_y2(TheStyle));
		}
	}
}

/// <summary>
/// Uses JustBakedPart_y rather than GetBakedPart_y, one style at a time.
/// </summary>
public virtual IEnumerator RebakeAllStyle(){
	Debug.Log("RebakeAllStyle");
	for (int i=0;i<StyleAccs.Length;i++){
		Debug.Log("RebakeStyle"+i);
		yield return StartCoroutine(StyleAccs[i].GetComponent<ComplexAccStyleScript>().JustBakedPart_y());
	}
}

/// <summary>
/// Per style: sets the head bone parent, pairs bones, fits, clones the mesh once (Cloned guards
/// against repeats), and rebakes, with frame waits between steps. Afterwards group 0 is restyled
/// with style 0.
/// </summary>
public virtual IEnumerator AffectDefaultStyle_y(){
	Debug.Log("AffectDefaultStyle_y");
	for (int i=0;i<StyleAccs.Length;i++){
		FitHair2HeadScript Fit=StyleAccs[i].GetComponent<FitHair2HeadScript>();
		Fit.HeadBoneParent=GlobalControll.GetComponent<SaveLoadSuitJSScript>().HeadBoneParent;
		yield return StartCoroutine(common.WaitFrame());
		Fit.PairHairBone();
		Fit.FitHair();
		Fit.Fited=true;
		yield return StartCoroutine(common.WaitFrame());
		if (!Fit.Cloned){
			Fit.Cloned=true;
			yield return StartCoroutine(Fit.CloneMesh_y());
		}
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(Fit.ReBakeMeshF_y(true));
	}
	ChangeStyle(PartsGroup[0], StyleAccs[0]);
}

/// <summary>
/// true puts every grouped part on layer 0 and false on layer 15; the current group always ends on
/// layer 15. Null entries in Tms are skipped.
/// </summary>
public virtual void IsolateMode(bool bol){
	Debug.Log("IsolateMode"+bol);
	Transform[] GroupTms;
	for (int i=0;i<PartsGroup.Length;i++){
		GroupTms=PartsGroup[i].GetComponent<Array2DCScript>().Tms;
		Debug.Log(GroupTms.Length);
		for (int k=0;k<GroupTms.Length;k++){
			if (GroupTms[k]==null){continue;}
			if (bol){
				Debug.Log(k);
				GroupTms[k].gameObject.layer=0;
			}else{
				GroupTms[k].gameObject.layer=15;
			}
		}
	}
	if (CurrenGroup!=null){
		GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
		for (int k=0;k<GroupTms.Length;k++){
			if (GroupTms[k]==null){continue;}
			GroupTms[k].gameObject.layer=15;
		}
	}
}

/// <summary>
/// Maps group slots to TheStyle's transforms by Nums and gives the group fresh material copies with
/// its colour and values. It then refreshes selector materials, rebuilds groups and updates
/// visibility, in that order.
/// </summary>
public virtual void ChangeStyle(Transform GroupObj, Transform TheStyle){
	Debug.Log("ChangeStyle");
	Transform[] GroupTms=GroupObj.GetComponent<Array2DCScript>().Tms;
	int[] GroupNums=GroupObj.GetComponent<Array2DCScript>().Nums;
	Transform[] StyleTms=TheStyle.GetComponent<Array2DCScript>().Tms;
	Material[] StyleMats=TheStyle.GetComponent<Array2DCScript>().Mats;
	StyleAccs=common.AppendTmArrayUnique(StyleAccs, TheStyle);
	// Keeps every style under the same parent as style 0.
	TheStyle.SetParent(StyleAccs[0].parent);
	for (int i=0;i<GroupTms.Length;i++){
		// Negative or out-of-range Nums keep the slot's current transform.
		if (GroupNums[i]>=0&&StyleTms.Length>GroupNums[i]){GroupTms[i]=StyleTms[GroupNums[i]];}
	}
	GroupObj.GetComponent<Array2DCScript>().Tms=GroupTms;
	ComplexAccGroupScript GroupInfo=GroupObj.GetComponent<ComplexAccGroupScript>();
	Material[] NewMats=new Material[StyleMats.Length];
	for (int i=0;i<StyleMats.Length;i++){
		NewMats[i]=Instantiate(StyleMats[i]);
		// Example: the third material "M" of the style is copied as "M_C_2".
		NewMats[i].name=StyleMats[i].name+"_C_"+i;
		NewMats[i].color=GroupInfo.GroupColor;
		NewMats[i].SetFloat("_SpecValue", GroupInfo.GroupMatValue[0]);
		NewMats[i].SetFloat("_GlossValue", GroupInfo.GroupMatValue[1]);
	}
	for (int i=0;i<GroupTms.Length;i++){
		// Blanked slots are skipped, so moved-out parts are not restyled.
		if (GroupTms[i]==null){continue;}
		MatInRenderScript MatInfo=GroupTms[i].GetComponent<MatInRenderScript>();
		if (MatInfo==null){
			MatInfo=GroupTms[i].gameObject.AddComponent<MatInRenderScript>();
			MatInfo.MatBackUp=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
		}
		for (int m=0;m<MatInfo.MatBackUp.Length;m++){
			for (int n=0;n<StyleMats.Length;n++){
				if (MatInfo.MatBackUp[m]==StyleMats[n]){
					Material[] Shared=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
					Shared[m]=NewMats[n];
					GroupTms[i].GetComponent<Renderer>().sharedMaterials=Shared;
					MatInfo.MatMaskStyled=GroupTms[i].GetComponent<Renderer>().sharedMaterials;
				}
			}
		}
	}
	GroupInfo.GroupStyleObj=TheStyle;
	GroupObj.GetComponent<Array2DCScript>().Mats=NewMats;
	GroupInfo.StyleMats=StyleMats;
	// Must follow the Mats assignment above, since the selector list is built from every group's
	// Mats.
	UpdatGroupMat();
	UpdateGroup();
	UpdateStyle();
}

/// <summary>
/// Hides every baked part of every style, then shows every non-null grouped part; hiding first
/// means a part in both lists ends up visible. Non-null entries must have a Renderer and a
/// MeshCollider.
/// </summary>
public virtual void UpdateStyle(){
	int k=0;
	for (int i=0;i<StyleAccs.Length;i++){
		Debug.Log("UpdateStyle hide"+i);
		Transform[] Baked=StyleAccs[i].GetComponent<ComplexAccStyleScript>().StylePartsBaked;
		Debug.Log(StyleAccs.ToString()+i+Baked+Baked.Length);
		for (k=0;k<Baked.Length;k++){
			if (Baked[k]==null){
				Debug.Log("hide"+k);
			}else{
				Baked[k].gameObject.SetActive(false);
				Baked[k].GetComponent<Renderer>().enabled=false;
				Baked[k].GetComponent<MeshCollider>().enabled=false;
			}
		}
	}
	for (int i=0;i<PartsGroup.Length;i++){
		Debug.Log("UpdateStyle show"+k);
		Transform[] GroupTms=PartsGroup[i].GetComponent<Array2DCScript>().Tms;
		for (k=0;k<GroupTms.Length;k++){
			if (GroupTms[k]==null){
				Debug.Log("show"+k);
			}else{
				GroupTms[k].gameObject.SetActive(true);
				GroupTms[k].GetComponent<Renderer>().enabled=true;
				GroupTms[k].GetComponent<MeshCollider>().enabled=true;
			}
		}
	}
}

/// <summary>
/// Flattens all group materials into the selector with a parallel group index. Example: group 0
/// with 2 materials and group 1 with 1 gives Mats {a,b,c}, MatsGroup {0,0,1}, ColorMatGroup {0,1}
/// and one ObjectColor per group.
/// </summary>
public virtual void UpdatGroupMat(){
	Material[] AllMats=new Material[0];
	int[] MatsGroup=new int[0];
	int[] ColorMatGroup=new int[0];
	ObjectSlotScript Slot=GetComponent<ObjectSlotScript>();
	Slot.ObjectColor=new Color[PartsGroup.Length];
	for (int i=0;i<PartsGroup.Length;i++){
		Slot.ObjectColor[i]=PartsGroup[i].GetComponent<ComplexAccGroupScript>().GroupColor;
		Material[] GroupMats=PartsGroup[i].GetComponent<Array2DCScript>().Mats;
		for (int k=0;k<GroupMats.Length;k++){
			AllMats=common.AppendMatArray(AllMats, GroupMats[k]);
			MatsGroup=common.AppendIntArray(MatsGroup, i);
		}
		ColorMatGroup=common.AppendIntArray(ColorMatGroup, i);
	}
	ClickAndSelectScript Selector=GetComponent<ClickAndSelectScript>();
	Selector.Mats=AllMats;
	Selector.MatsGroup=MatsGroup;
	Selector.ColorMatGroup=ColorMatGroup;
	// Channel assignments are reset to 0 for every group.
	Selector.ColorChannelGroup=new int[PartsGroup.Length];
}

public virtual void SelectGroupByPart(Transform TheGroupPart){
	CurrenGroup=GetGroupByPart(TheGroupPart);
}

/// <summary>
/// Returns PartsGroup[0] when no group holds the part, and the last matching group when several do;
/// PartsGroup must be non-empty.
/// </summary>
public virtual Transform GetGroupByPart(Transform TheGroupPart){
	Transform TheGroup=PartsGroup[0];
	for (int i=0;i<PartsGroup.Length;i++){
		Transform[] GroupTms=PartsGroup[i].GetComponent<Array2DCScript>().Tms;
		for (int k=0;k<GroupTms.Length;k++){
			if (GroupTms[k]==TheGroupPart){TheGroup=PartsGroup[i];}
		}
	}
	return TheGroup;
}

public virtual void RestoreGroupMat(){
	// Requires CurrenGroup; parts never styled have no MatInRenderScript and are skipped.
	Transform[] GroupTms=CurrenGroup.GetComponent<Array2DCScript>().Tms;
	for (int i=0;i<GroupTms.Length;i++){
		if (GroupTms[i]!=null&&GroupTms[i].GetComponent<MatInRenderScript>()!=null){
			GroupTms[i].GetComponent<MatInRenderScript>().RestoreMat();
		}
	}
}

public virtual void ChangeToDefaultStyle_y(){
	if (CurrenGroup!=null){
		ChangeStyle(CurrenGroup, StyleAccs[0]);
	}
}

public virtual void ChangeToHideStyle_y(){
	if (CurrenGroup!=null){
		// Needs at least two styles; the group is then flagged with IsEraser.
		ChangeStyle(CurrenGroup, StyleAccs[1]);
		CurrenGroup.GetComponent<ComplexAccGroupScript>().IsEraser=true;
	}
}

public virtual void ChangeCurrentStyle(int StyleId){
	if (CurrenGroup!=null){
		// Original materials are restored first, so the new style's materials are matched against
		// a clean renderer state.
		RestoreGroupMat();
		ChangeStyle(CurrenGroup, StyleAccs[StyleId]);
	}
}

public virtual void ClearMat(){
	Debug.Log("ClearMat");
}

/// <summary>
/// For each style, baked parts inactive in the hierarchy have their renderer disabled and their
/// shared mesh destroyed; active ones are kept. Every entry must be non-null, unlike in
/// UpdateStyle.
/// </summary>
public virtual void ClearBake(){
	for (int i=0;i<StyleAccs.Length;i++){
		Transform[] Baked=StyleAccs[i].GetComponent<ComplexAccStyleScript>().StylePartsBaked;
		Debug.Log(StyleAccs.ToString()+i+Baked+Baked.Length);
		for (int k=0;k<Baked.Length;k++){
			if (Baked[k].gameObject.activeInHierarchy){
				continue;
			}
			Baked[k].GetComponent<Renderer>().enabled=false;
			UnityEngine.GameObject.Destroy(Baked[k].GetComponent<MeshFilter>().sharedMesh);
		}
	}
}

}
