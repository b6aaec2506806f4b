using UnityEngine;

[System.Serializable]
public class ProjectorAlignScript : MonoBehaviour
{
	public Transform TargetPlane;
	public Camera CamRender;
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Uses the plane's negative forward as up, so the projection stays aligned with the plane.
		transform.LookAt (TargetPlane.position, - TargetPlane.forward);
		Projector tPro = GetComponent<Projector>();
		// Field of view spans the plane's half-height, z scale times five, at the current
		// distance, doubled for the full angle.
		tPro.fieldOfView = Mathf.Atan2(TargetPlane.lossyScale.z * 5, (transform.position - TargetPlane.position).magnitude) * Mathf.Rad2Deg * 2;
		// The camera gets the vertical angle only; aspect comes from the plane's x to z scale.
		tPro.aspectRatio = TargetPlane.lossyScale.x / TargetPlane.lossyScale.z;
		CamRender.fieldOfView = tPro.fieldOfView;
	}
}
