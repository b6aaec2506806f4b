/*
 * Holds an inspector-editable array of booleans; its lifecycle methods are empty.
 */
using UnityEngine;
using System;


[Serializable]
public class VisibleInProceScript : MonoBehaviour {

	public bool[] Visible;
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
