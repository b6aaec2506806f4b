/*
 * Blends one PosAxis transform toward its PosAxisPose target, then places PoseBones relative to
 * the last axis in the chain. The weight is unclamped: 0 gives identity rotation and zero
 * position, 1 gives the pose, and values beyond that extrapolate.
 */
using UnityEngine;

[System.Serializable]
public class PoseMorphScript : MonoBehaviour { 
	public Transform[] PoseBones;
	public Transform PosAxisBase;
	public Transform[] PosAxis;
	public Transform[] PosAxisPose;

	void Start () {

	}

	void Update () {

	}
	
	public void SetPoseMorph(int Mid,float mv){
		print("+++++SetPoseMorph"+Mid+"+"+mv);
		PosAxis[Mid].localRotation=Quaternion.SlerpUnclamped(Quaternion.identity,PosAxisPose[Mid].localRotation,mv);
		PosAxis[Mid].localPosition=Vector3.LerpUnclamped(new Vector3(0,0,0),PosAxisPose[Mid].localPosition,mv);
	
		// Each bone's parent position is taken into PosAxisBase space and mapped out through the
		// last PosAxis. Rotation is the product of all PosAxis local rotations, applied before the
		// parent's world rotation.
		for(int i=0;i<PoseBones.Length;i++){
			Vector3 posRef0 = PosAxisBase.InverseTransformPoint(PoseBones[i].parent.position);
			Vector3 desForward0 = PosAxisBase.InverseTransformDirection(PoseBones[i].parent.forward);
			Vector3 desUp0 = PosAxisBase.InverseTransformDirection(PoseBones[i].parent.up);
	
			Vector3 mepos= PosAxis[PosAxis.Length-1].TransformPoint(posRef0);
			Vector3 dF= PosAxis[PosAxis.Length-1].TransformDirection(desForward0);
			Vector3 dU= PosAxis[PosAxis.Length-1].TransformDirection(desUp0);
	
			PoseBones[i].position= mepos;
			Quaternion allRot=Quaternion.identity;
			for(int ri=0;ri<PosAxis.Length;ri++)
				allRot*=PosAxis[ri].localRotation;
			PoseBones[i].rotation =allRot* PoseBones[i].parent.rotation;
		}
		

	}

	/// <summary>
	/// Fixed-index wrappers that let single-float callbacks drive morphs 0 to 2.
	/// </summary>
	public void SetPoseMorph0(float mv){SetPoseMorph(0,mv);}
	public void SetPoseMorph1(float mv){SetPoseMorph(1,mv);}
	public void SetPoseMorph2(float mv){SetPoseMorph(2,mv);}	
	public void ResetAllPoseMorph(){

	}
}
