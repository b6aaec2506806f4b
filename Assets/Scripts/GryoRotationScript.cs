/*
 * Rotates the object to match the device gyroscope attitude.
 */
using UnityEngine;

[System.Serializable]
public class GryoRotationScript : MonoBehaviour
{
	public void Start ()
	{
		Input.gyro.enabled = true;
	}
	
	public void Update ()
	{
		transform.rotation = Input.gyro.attitude;
	}
}
