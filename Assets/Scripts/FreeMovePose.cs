using UnityEngine;

[System.Serializable]
public class FreeMovePose : MonoBehaviour { 
	public Transform[] PoseBones;
	public Transform PosAxisBase;
	public Transform PosAxis;

	void Start () {

	}

	void Update () {
	
	}

	/// <summary>
	/// Each pose bone is placed where its parent sits relative to PosAxisBase, carried over to
	/// PosAxis, so moving PosAxis drags every bone with it. Every bone needs a parent.
	/// </summary>
	public void RefTransform(){
		for(int i=0;i<PoseBones.Length;i++){
	        Vector3 posRef0 = PosAxisBase.InverseTransformPoint(PoseBones[i].parent.position);
	        Vector3 desForward0 = PosAxisBase.InverseTransformDirection(PoseBones[i].parent.forward);
	        Vector3 desUp0 = PosAxisBase.InverseTransformDirection(PoseBones[i].parent.up);

	        Vector3 mepos= PosAxis.TransformPoint(posRef0);
	        Vector3 dF= PosAxis.TransformDirection(desForward0);
	        Vector3 dU= PosAxis.TransformDirection(desUp0);

	        PoseBones[i].position= mepos;
	        PoseBones[i].localScale= PosAxis.localScale;
	        // The rotation is built from the parent's forward and up vectors, carried over
	        // from PosAxisBase to PosAxis as computed above.
	        PoseBones[i].rotation =Quaternion.LookRotation(dF, dU);
		}
	}

}
