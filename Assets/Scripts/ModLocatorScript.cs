/*
 * Holds inspector-set data for a locator: per-item ring and pin flags, a scale defaulting to 0.5,
 * tip transforms and sprites, and a left flag; its lifecycle methods do nothing.
 */
using System;
using UnityEngine;
using LitJson; 
using Random=UnityEngine.Random;

[Serializable]
public class ModLocatorScript : MonoBehaviour
{
	public bool[] hasRing;
	public bool[] PinIt;
	public float Dscale = 0.5f;
	
	public RectTransform ShowTip;
	
	public RectTransform TipPos;
	public RectTransform TipPos2;
	
	
	public Sprite TipSprite;
	public Sprite TipSprite2;
	public bool Left = false;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
	
	}
	
	public virtual void Main ()
	{
		
	}
}
