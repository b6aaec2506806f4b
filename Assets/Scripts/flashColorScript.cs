/*
 * Pulses a color between Color1 and Color2 each frame, or holds StopColor when flash is off.
 * ObjType 0 colors the renderer's shared material, 1 colors a UI Image, and other values do
 * nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class flashColorScript: MonoBehaviour{
public Color Color1;
public Color Color2;
public float Freq;
public bool flash/*auto:true*/;
public Color StopColor;
public int ObjType;

public flashColorScript(){
	flash= true;
}
public void  Start()
{
}
public void  Update()
{
	switch (ObjType) {
	case 0:
		{
			Material material= GetComponent<Renderer>().sharedMaterial;
			float lerp;
			Color sinC;
			if (flash) {
				// The sine is mapped from -1..1 to 0..1, so one cycle lasts 2π/Freq seconds; for
				// example, a Freq of π gives a 2-second cycle.
				lerp= (Mathf.Sin (Time.time * Freq) + 1) / 2;
				sinC= Color.Lerp (Color1, Color2, lerp);
			}else {
				sinC= StopColor;
			}
			material.SetColor ("_MainColor", sinC);
			material.SetColor ("_Color", sinC);
		}
		break;
	case 1:
		{
			Image image= GetComponent<Image>();
			float lerp;
			Color sinC;
			if (flash) {
				lerp= (Mathf.Sin (Time.time * Freq) + 1) / 2;
				sinC= Color.Lerp (Color1, Color2, lerp);
			}else {
				sinC= StopColor;
			}
			image.color= sinC;
		}
		break;
}
}
}
