/*
 * Shows a new-feature panel when a given version string differs from Sver. On hide, if NotAgain
 * was set through SetNotAgain, it reports Sver to SDK.ActivateShowedFeature.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NewFeatureTipScript : MonoBehaviour
{
	public bool NotAgain;

	public string Sver;

	public RectTransform NFPanel;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public virtual void SetNotAgain(bool bol)
	{
		NotAgain = bol;
	}

	public virtual void HidePanel()
	{
		if (NotAgain)
			SDK.ActivateShowedFeature(Sver);
		NFPanel.gameObject.SetActive(false);
	}

	public virtual void ShowPanel()
	{
		NFPanel.gameObject.SetActive(true);
	}

	public virtual void GetShowPanel(string Ssver)
	{
		if (Ssver != Sver)
			ShowPanel();
	}
}
