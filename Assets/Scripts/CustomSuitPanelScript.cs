/*
 * Holds shape and info panel references and a height; EditArUIScript enables tool 7 only when
 * InfoPanel is set.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CustomSuitPanelScript : MonoBehaviour
{
	public RectTransform ShapePanel;

	public RectTransform InfoPanel;

	public float InfoPanelHeight;

	public void Start()
	{
	}

	public void Update()
	{
	}
}
