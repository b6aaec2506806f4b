using UnityEngine;

/// <summary>
/// Holds no state or behaviour.
/// </summary>
[System.Serializable]
public class ViewPortControllScript : MonoBehaviour
{
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
}
