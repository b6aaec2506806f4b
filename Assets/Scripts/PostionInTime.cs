/*
 * Holds vector arrays per object, filled by the scene save and load code.
 */
using System;
using UnityEngine;

[Serializable]
public class PostionInTime : MonoBehaviour
{
	public Vector3[] PosFrame ;
	public Vector3[] PosCam ;
	public Vector3[] PrePos;
	
	public virtual void Main ()
	{
		
	}
}
