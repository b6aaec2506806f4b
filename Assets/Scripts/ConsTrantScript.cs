/*
 * Each frame, moves the object to the mean position of PosBy. With two or more ScalBy transforms,
 * it also scales and turns by the line between the first two and pushes the object forward along
 * it.
 */
using UnityEngine;

[System.Serializable]
public class ConsTrantScript : MonoBehaviour
{
	public Transform[] PosBy;
	public Transform[] ScalBy;
	public float ScaleFactor;
	public float Push;

	// Use this for initialization
	public void Start ()
	{
	
	}
	// Update is called once per frame
	public void Update ()
	{
		Vector3 vx = new Vector3(0,0,0);
		for (int i = 0; i < PosBy.Length; i++){
			// Dividing each term by the count gives the mean; an empty PosBy leaves the origin.
			vx += PosBy[i].position / PosBy.Length;
		}
		if (ScalBy.Length > 1){
			Vector3 dir = (ScalBy[1].position - ScalBy[0].position);
			float Radius = dir.magnitude;
			transform.localScale = new Vector3(1,1,1)*Radius * ScaleFactor;
			Vector3 vectAngle = new Vector3(Mathf.Atan2(dir.x,dir.y) * Mathf.Rad2Deg, 270,90);
			transform.localEulerAngles = vectAngle;
			transform.position = vx + transform.forward * Push * Radius * ScaleFactor;
		}else{
			transform.position = vx;
		}
	}
}
