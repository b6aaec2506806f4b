/*
 * Shows or hides two separate groups of UI panels by index. Each switch method activates exactly
 * the panels whose indices are passed in and deactivates all others, using FindIntItem to test
 * membership.
 */
using UnityEngine;
using System;

[Serializable]
public class UISwitchScript : MonoBehaviour {

	public RectTransform[] UIPanels;
	public RectTransform[] UIRPanels;
	/// <summary>
	/// Linear search that returns the index of the first match of ele in Arr, or -1 if there is
	/// none.
	/// </summary>
	public virtual int FindIntItem (int[] Arr,  int  ele) {
		int SelectId = -1;
		for (var k  = 0; k < (Arr).Length; k++) {
			if (Arr [k] == ele) {
				SelectId = k;
				break;
			}
		}
		return SelectId;
	}
	/// <summary>
	/// For example, SwitchUI(0, 2) with four panels shows panels 0 and 2 and hides 1 and 3. Indices
	/// outside the array are ignored, and passing no indices hides every panel.
	/// </summary>
	public virtual void SwitchUI (params int[] FMode) {
		for (var i  =  0; i <  (UIPanels).Length; i++) {
			if (FindIntItem (FMode, i) > -1) {
				(UIPanels [i]).gameObject.SetActive (true);
			} else {
				(UIPanels [i]).gameObject.SetActive (false);
			}
		}
	}
	public virtual void SwitchUIR (params int[] FMode) {
		for (var i2  =  0; i2 <  (UIRPanels).Length; i2++) {
			if (FindIntItem (FMode, i2) > -1) {
				(UIRPanels [i2]).gameObject.SetActive (true);
			} else {
				(UIRPanels [i2]).gameObject.SetActive (false);
			}
		}
	}
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
