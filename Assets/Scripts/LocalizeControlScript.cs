/*
 * Switches the UI language. It gathers every descendant carrying LocalizeSetScript under the
 * LangParent roots, recursively and without duplicates. SetLanguage maps a language name to its
 * index in Langs, tells each gathered object to show that variant, and stores the chosen name in
 * common.Lang. An unknown name falls back to index 0.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LocalizeControlScript : MonoBehaviour
{
	public string[] Langs;

	public Transform[] LangParent;

	public Transform[] LangSetObj;

	/// <summary>
	/// Objects whose number of variants differs from the number of Langs; they are only collected
	/// here.
	/// </summary>
	public Transform[] LangSetObjUnComp;

	public bool Inited;

	public int langID;

	public virtual void GetLangSetObj(Transform tm)
	{
		for (int i = 0; i < tm.childCount; i++)
		{
			Transform ctm = tm.GetChild(i);
			if (ctm.GetComponent<LocalizeSetScript>() != null)
			{
				LangSetObj = common.AppendTmArrayUnique(LangSetObj, ctm);
				if (ctm.GetComponent<LocalizeSetScript>().LocalizeObjs.Length != Langs.Length)
					LangSetObjUnComp = common.AppendTmArrayUnique(LangSetObjUnComp, ctm);
			}
			GetLangSetObj(ctm);
		}
	}

	public virtual void Inite()
	{
		for (int i = 0; i < LangParent.Length; i++)
			GetLangSetObj(LangParent[i]);
		Inited = true;
	}

	public virtual void SetLanguage(string Lang)
	{
		if (!Inited)
			Inite();
		langID = 0;
		int i = 0;
		while (i < Langs.Length)
		{
			// Matching keeps scanning, so if a name is listed twice the last index wins.
			if (Langs[i] == Lang)
				langID = i;
			i++;
		}
		i = 0;
		while (i < LangSetObj.Length)
		{
			LangSetObj[i].GetComponent<LocalizeSetScript>().SetLocalize(langID);
			i++;
		}
		common.Lang = Langs[langID];
	}

	/// <summary>
	/// Replaces the gathered list with objects under the given roots and reapplies common.Lang;
	/// LangSetObjUnComp keeps its old entries.
	/// </summary>
	public virtual void SetLangObj(Transform[] TmParent)
	{
		LangSetObj = new Transform[0];
		for (int i = 0; i < TmParent.Length; i++)
			GetLangSetObj(TmParent[i]);
		SetLanguage(common.Lang);
	}

	public void Start()
	{
		Inite();
	}

	public void Update()
	{
	}
}
