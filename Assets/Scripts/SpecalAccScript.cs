/*
 * Holds a cubemap reference in CustomCubeMap; it has no behavior of its own.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpecalAccScript : MonoBehaviour
{
	public Cubemap CustomCubeMap;

	public void Start()
	{
	}

	public void Update()
	{
	}
}
