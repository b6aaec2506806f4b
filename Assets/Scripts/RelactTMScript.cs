using System;
using UnityEngine;

[Serializable]
public class RelactTMScript : MonoBehaviour
{
	/// <summary>
	/// Each transform here is paired with the weight at the same index in RelactWeight.
	/// </summary>
	public Transform[] RelactTM;
	public float[] RelactWeight;
	
	// Use this for initialization
	public virtual void Start ()
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	    
	}
	
	public virtual void Main ()
	{
		
	}
}
