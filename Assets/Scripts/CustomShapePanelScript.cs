/*
 * Forwards a panel index to the sibling UISwitchScript as a one-element array.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CustomShapePanelScript : MonoBehaviour
{
	public void Start()
	{
	}

	public void Update()
	{
	}

	public virtual void ShowPanel(int ii)
	{
		GetComponent<UISwitchScript>().SwitchUI(new int[1] { ii });
	}
}
