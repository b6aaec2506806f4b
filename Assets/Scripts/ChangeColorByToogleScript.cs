/*
 * Colors a set of Text and Image graphics from a Toggle on the same object, using Colors[0] when
 * it is off and Colors[1] when it is on. Update polls the toggle every frame and repaints only
 * when its state differs from PreState.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ChangeColorByToogleScript : MonoBehaviour
{
	public Color[] Colors;

	public UnityEngine.UI.Text[] Texts;

	public UnityEngine.UI.Image[] Images;

	public bool PreState;

	public virtual void ChangeColor(bool bol)
	{
		Color col = Colors[0];
		int i = 0;
		if (bol)
			col = Colors[1];
		i = 0;
		while (i < Texts.Length)
		{
			((Graphic)Texts[i]).color = col;
			i++;
		}
		i = 0;
		while (i < Images.Length)
		{
			((Graphic)Images[i]).color = col;
			i++;
		}
		PreState = bol;
	}

	public virtual void GetTColor(bool bol)
	{
		bool gTS = GetComponent<Toggle>().isOn;
		// Passing true forces a repaint; Start does this so the first state is applied even when
		// it already equals PreState.
		if (bol || PreState != gTS)
			ChangeColor(gTS);
	}

	public void Start()
	{
		GetTColor(true);
	}

	public void Update()
	{
		GetTColor(false);
	}
}
