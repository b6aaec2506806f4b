/*
 * Shows one child variant per language: SetLocalize activates LocalizeObjs[lid] and deactivates
 * the rest, falling back to index 0 when lid is out of range or that slot is null, and skipping
 * null slots.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LocalizeSetScript : MonoBehaviour
{
	public GameObject[] LocalizeObjs;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public virtual void SetLocalize(int lid)
	{
		int vlid = 0;
		if (LocalizeObjs.Length > lid && (UnityEngine.Object)LocalizeObjs[lid] != (UnityEngine.Object)null)
			vlid = lid;
		for (int i = 0; i < LocalizeObjs.Length; i++)
			if ((UnityEngine.Object)LocalizeObjs[i] != (UnityEngine.Object)null)
				LocalizeObjs[i].SetActive(i == vlid);
	}
}
