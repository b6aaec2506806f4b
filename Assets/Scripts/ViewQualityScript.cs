/*
 * Sets the per-pixel light limit in QualitySettings: seven lights for high quality, otherwise one.
 */
using UnityEngine;
using System;


[Serializable]
public class ViewQualityScript : MonoBehaviour {

	public virtual void SwitchQuality (bool IsHigh) {
		if (IsHigh) {
			QualitySettings.pixelLightCount  = 7;
		} else {
			QualitySettings.pixelLightCount  = 1;
		}
	}
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
