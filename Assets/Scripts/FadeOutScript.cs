/*
 * Fades one or more Images out after a hold. ShowIt sets full alpha and puts FadeTime at KeepTime
 * + 1. While FadeTime is above 1, Update lowers it by one per second, then by FadeSpeed per second
 * while using it as the alpha. At the end it sets alpha 0 and parks FadeTime at -0.2, so nothing
 * more happens until the next ShowIt. Updates pause while common.Waiting or pause is set, or while
 * the mouse is held and pauseOnPress is on.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class FadeOutScript : MonoBehaviour
{
	public float FadeSpeed;

	public float KeepTime;

	public float FadeTime;

	public float MaxAlpha;

	public bool pause;

	public UnityEngine.UI.Image[] TheImages;

	public bool pauseOnPress;

	public FadeOutScript()
	{
		MaxAlpha = 1f;
	}

	public void Start()
	{
	}

	/// <summary>
	/// Alpha is min(1, vle) * MaxAlpha; for example, vle 0.5 with MaxAlpha 0.8 gives 0.4. An Image
	/// at or below 0.001 is disabled. With an empty TheImages the object's own Image is used.
	/// </summary>
	public virtual void SetAlpha(float vle)
	{
		if (TheImages.Length > 0)
		{
			int ii = 0;
			while (ii < TheImages.Length)
			{
				float new_a = Mathf.Min(1f, vle) * MaxAlpha;
				Color Imgc = ((Graphic)TheImages[ii].GetComponent<Image>()).color;
				Imgc.a = new_a;
				((Graphic)TheImages[ii].GetComponent<Image>()).color = Imgc;
				((Behaviour)TheImages[ii].GetComponent<Image>()).enabled = vle > 0.001f;
				ii++;
			}
			return;
		}
		float new_a_m = Mathf.Min(1f, vle) * MaxAlpha;
		Color Imgc_m = ((Graphic)GetComponent<Image>()).color;
		Imgc_m.a = new_a_m;
		((Graphic)GetComponent<Image>()).color = Imgc_m;
		((Behaviour)GetComponent<Image>()).enabled = vle > 0.001f;
	}

	public void Update()
	{
		if (common.Waiting || pause)
			return;
		if (pauseOnPress && Input.GetMouseButton(0))
			return;
		if (FadeTime > 1)
		{
			FadeTime -= Time.deltaTime;
		}
		else if (FadeTime > FadeSpeed * Time.deltaTime)
		{
			FadeTime -= FadeSpeed * Time.deltaTime;
			SetAlpha(FadeTime);
		}
		else if (FadeTime > -0.1f)
		{
			FadeTime = -0.2f;
			SetAlpha(0);
		}
	}

	public virtual void ShowIt()
	{
		MonoBehaviour.print("+++ShowTouchTipIt");
		FadeTime = Time.time;
		SetAlpha(1);
		FadeTime = KeepTime + 1;
	}
}
