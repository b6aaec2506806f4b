/*
 * Flies a tip image between small parked positions (TargetPos) and a display spot (ShowPos),
 * scaling and fading it as it moves. ShowTip holds the state: 0 parked small and invisible at
 * TargetPos[TargetID], 1 flying out and growing, 2 shown, 3 returning and shrinking. Update drives
 * the motion each frame unless the WaitingLogoScript on GlobalControl reports waiting. The
 * ShowTipInN handlers forward to ShowTipIn, whose coroutine moves the tip to a new target and,
 * when first-time help is on, loads its image through showTipImage_y; SetImageAlpha ties the
 * image's alpha to its scale and crossfades it with HelpIcon.
 */
using UnityEngine;

[System.Serializable]
public class ShowTipScript
: UnityEngine.MonoBehaviour
{
	public string[] HelpImageNames;
	public UnityEngine.RectTransform[] TargetPos;
	public int[] ShowTime;
	public bool[] PopUp;
	public int ShowTip;
	public bool collapse;
	public int TargetID;
	public UnityEngine.RectTransform ShowPos;
	public UnityEngine.RectTransform HelpIcon;
	public float MoveSpeed;
	public float SmallScale;
	public UnityEngine.Transform GlobalControl;
	public UnityEngine.RectTransform TouchTip;
	public bool waitTouchTip;
	public UnityEngine.Transform HideObj;
	public virtual void Start()
	{
	}

	public virtual void SetImageAlpha(float Sc)
	{
		// Alpha rises with scale: with SmallScale 0.2, scale 1 gives (1 - 0.2 - 0.1) * 1.5 = 1.05
		// and scale 0.5 gives 0.3; HideObj is active only above 0.2.
		var al = ((Sc - SmallScale - 0.1f) * 1.5f);
		if (HideObj != null)
		{
			HideObj.gameObject.SetActive((al > 0.2f));
		}
		{
			// Any exception from the component lookups or color writes is discarded.
			try
			{
				var img = (UnityEngine.UI.RawImage) GetComponent(typeof(UnityEngine.UI.RawImage));
				if (img == null)
				{
					GetComponent(typeof(UnityEngine.UI.Image));
				}
				img.color = new UnityEngine.Color(1, 1, 1, al);
				var HelpColor = HelpIcon.GetComponent<UnityEngine.UI.Image>().color;
				// HelpIcon fades inversely, so it is fully visible when the tip is parked and
				// alpha is 0.
				HelpColor.a = 1f - al;
				HelpIcon.GetComponent<UnityEngine.UI.Image>().color = HelpColor;
			}
			catch (System.Exception)
			{
			}
		}
	}

	public virtual void Update()
	{
		var isWaitFalg = ((WaitingLogoScript) GlobalControl.GetComponent(typeof(WaitingLogoScript))).isWaiting;
		if (!(isWaitFalg))
		{
			// The step scales with screen width relative to 480 and with frame time; e.g.
			// MoveSpeed 1 on a 960-wide screen at 60 fps moves about 2 * 100 / 60 ≈ 3.3 units per
			// frame.
			var mSpeed = (((MoveSpeed * UnityEngine.Screen.width) / 480f) * UnityEngine.Time.deltaTime) * 100;
			var tipState = ShowTip;
			if (tipState == 1)
			{
				// Within 1.2 steps of ShowPos the tip snaps there at full scale and enters state
				// 2.
				if ((((RectTransform) GetComponent(typeof(RectTransform))).position - ShowPos.position).magnitude < (mSpeed * 1.2f))
				{
					((RectTransform) GetComponent(typeof(RectTransform))).position = ShowPos.position;
					((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(1, 1, 1);
					SetImageAlpha(1);
					ShowTip = 2;
				}
				else
				{
					((RectTransform) GetComponent(typeof(RectTransform))).position = ((RectTransform) GetComponent(typeof(RectTransform))).position + (ShowPos.position - ((RectTransform) GetComponent(typeof(RectTransform))).position).normalized * mSpeed;
					// The lerp fraction is the step divided by the distance left after this move,
					// so the scale reaches 1 as the distance closes; Mathf.Lerp clamps fractions
					// above 1.
					var scale0 = UnityEngine.Mathf.Lerp(((RectTransform) GetComponent(typeof(RectTransform))).localScale.x, 1, mSpeed / (ShowPos.position - ((RectTransform) GetComponent(typeof(RectTransform))).position).magnitude);
					SetImageAlpha(scale0);
					((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(scale0, scale0, scale0);
				}
			}
			else if (tipState == 2)
			{
			}
			else if (tipState == 3)
			{
				// TargetID must be a valid index into TargetPos.
				var TargetPosition = TargetPos[TargetID];
				if ((((RectTransform) GetComponent(typeof(RectTransform))).position - TargetPosition.position).magnitude < (mSpeed * 1.2f))
				{
					((RectTransform) GetComponent(typeof(RectTransform))).position = TargetPosition.position;
					SetImageAlpha(SmallScale);
					((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(SmallScale, SmallScale, SmallScale);
					ShowTip = 0;
					// A touch tip requested through ShowTouchTip is shown once, when the tip lands
					// back at its target.
					if (waitTouchTip == true)
					{
						((FadeOutScript) TouchTip.GetComponent(typeof(FadeOutScript))).ShowIt();
						waitTouchTip = false;
					}
				}
				else
				{
					((RectTransform) GetComponent(typeof(RectTransform))).position = ((RectTransform) GetComponent(typeof(RectTransform))).position + (TargetPosition.position - ((RectTransform) GetComponent(typeof(RectTransform))).position).normalized * mSpeed;
					// The scale shrinks in proportion to the distance left: Small + (current -
					// Small) * (d - step) / d; e.g. Small 0.2, current 1, d 100, step 10 gives 0.2
					// + 0.8 * 0.9 = 0.92.
					var scale1 = SmallScale + ((((RectTransform) GetComponent(typeof(RectTransform))).localScale.x - SmallScale) / (TargetPosition.position - ((RectTransform) GetComponent(typeof(RectTransform))).position).magnitude) * ((TargetPosition.position - ((RectTransform) GetComponent(typeof(RectTransform))).position).magnitude - mSpeed);
					SetImageAlpha(scale1);
					((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(scale1, scale1, scale1);
				}
			}
			else
			{
				((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(SmallScale, SmallScale, SmallScale);
				((RectTransform) GetComponent(typeof(RectTransform))).position = TargetPos[TargetID].position;
				// State 0 and any unknown value pin the tip small and invisible at its target
				// every frame.
				SetImageAlpha(0);
			}
			// With collapse set, holding the mouse button while the tip is not parked sends it
			// back through state 3.
			if (collapse && UnityEngine.Input.GetMouseButton(0) && ShowTip != 0)
			{
				hideTipImage();
			}
		}
	}

	/// <summary>
	/// Each ShowTipInN handler takes a bool, such as a toggle's value, and acts only on true.
	/// </summary>
	public virtual void ShowTipIn0(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn0");
		if ((bol))
		{
			ShowTipIn(0);
		}
	}

	public virtual void ShowTipIn1(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn1" + bol);
		if ((bol))
		{
			ShowTipIn(1);
		}
	}

	public virtual void ShowTipIn2(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn2");
		if ((bol))
		{
			ShowTipIn(2);
		}
	}

	public virtual void ShowTipIn3(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn3");
		if ((bol))
		{
			ShowTipIn(3);
		}
	}

	public virtual void ShowTipIn4(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn4");
		if ((bol))
		{
			ShowTipIn(4);
		}
	}

	public virtual void ShowTipIn5(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn5");
		if ((bol))
		{
			ShowTipIn(5);
		}
	}

	public virtual void ShowTipIn6(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn6");
		if ((bol))
		{
			ShowTipIn(6);
		}
	}

	public virtual void ShowTipIn7(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn7");
		if ((bol))
		{
			ShowTipIn(7);
		}
	}

	public virtual void ShowTipIn8(bool bol)
	{
		UnityEngine.MonoBehaviour.print("++++ShowTipIn8");
		if ((bol))
		{
			ShowTipIn(8);
		}
	}

	public virtual void ShowTipIn9(bool bol)
	{
		if ((bol))
		{
			ShowTipIn(9);
		}
	}

	public virtual void ShowTipIn(int iid)
	{
		UnityEngine.MonoBehaviour.print("+++ShowTipIn" + iid);
		// Only tips flagged in PopUp react; others stay as they are.
		if (PopUp[iid])
		{
			StartCoroutine(ShowTipInP_y(iid));
		}
	}

	public virtual System.Collections.IEnumerator ShowTipInP_y(int iid)
	{
		UnityEngine.MonoBehaviour.print(("+++ShowTipInP+from" + TargetID) + "to" + iid);
		yield return new UnityEngine.WaitForEndOfFrame();
		// On a target change the tip is parked invisibly at the new target first; ShowTime counts
		// automatic shows, so each tip appears at most twice, and the count rises only after the
		// show coroutine finishes.
		if (TargetID != iid)
		{
			UnityEngine.MonoBehaviour.print(TargetID);
			ShowTip = 0;
			SetImageAlpha(0);
			TargetID = iid;
			yield return new UnityEngine.WaitForEndOfFrame();
			((RectTransform) GetComponent(typeof(RectTransform))).position = TargetPos[iid].position;
			((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(SmallScale, SmallScale, SmallScale);
			yield return new UnityEngine.WaitForEndOfFrame();
			if (((FlowSetScript) GlobalControl.GetComponent(typeof(FlowSetScript))).ShowFirstTimeHelp && ShowTime[iid] < 2)
			{
				yield return StartCoroutine(showTipImage_y(iid));
				ShowTime[iid] = ShowTime[iid] + 1;
			}
		}
		else if (ShowTip == 0)
		{
			yield return StartCoroutine(showTipImage_y(iid));
		}
		UnityEngine.MonoBehaviour.print(TargetID);
		yield break;
	}

	/// <summary>
	/// Toggles the tip: parked goes out, shown comes back, and states 1 and 3 are left alone.
	/// </summary>
	public virtual void SwitchTipCu()
	{
		UnityEngine.MonoBehaviour.print("+++ShowTipCu");
		if (PopUp[TargetID])
		{
			var tipState = ShowTip;
			if (tipState == 0)
			{
				{
					ShowTip = 1;
				}
			}
			else if (tipState == 2)
			{
				{
					ShowTip = 3;
				}
			}
		}
	}

	public virtual void ShowTipCu()
	{
		UnityEngine.MonoBehaviour.print("+++ShowTipCu");
		if (PopUp[TargetID])
		{
			((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(SmallScale, SmallScale, SmallScale);
			((RectTransform) GetComponent(typeof(RectTransform))).position = TargetPos[TargetID].position;
			// TargetID already equals the argument, so the coroutine takes its same-target branch
			// and shows the tip only if it is parked.
			StartCoroutine(ShowTipInP_y(TargetID));
		}
	}

	public virtual System.Collections.IEnumerator showTipImage_y(int iid)
	{
		UnityEngine.MonoBehaviour.print("+++showTipImage");
		TargetID = iid;
		// The state is set to 1 before the texture loads so Update starts the flight at once; the
		// alpha is reset at the end.
		ShowTip = 1;
		// Ids beyond HelpImageNames keep the texture already on the RawImage.
		if (iid < HelpImageNames.Length)
		{
			UnityEngine.MonoBehaviour.print((("++++showHelpImage:" + HelpImageNames[iid]) + common.Lang));
			var tex = UnityEngine.Resources.Load("clickTip/" + HelpImageNames[iid]);
			// Yielding the loaded object only delays the coroutine by a frame before the texture
			// is assigned.
			yield return tex;
			((UnityEngine.UI.RawImage) GetComponent(typeof(UnityEngine.UI.RawImage))).texture = (UnityEngine.Texture) tex;
			UnityEngine.Resources.UnloadUnusedAssets();
		}
		SetImageAlpha(0);
	}

	public virtual void ShowTouchTip()
	{
		UnityEngine.MonoBehaviour.print("+++ShowTouchTip");
		// The flag is consumed in Update when the tip next lands at its target.
		waitTouchTip = true;
		ShowTipCu();
	}

	public virtual void hideTipImage()
	{
		// Also applies mid-flight in state 1; Update then shrinks the tip back from where it is.
		ShowTip = 3;
	}

	/// <summary>
	/// Parks the tip at the given target, then on the next frame starts the flight out, with no
	/// PopUp or ShowTime check and no image load.
	/// </summary>
	public virtual System.Collections.IEnumerator ShowLightTip_y(int iid)
	{
		UnityEngine.MonoBehaviour.print("++ShowLightTip");
		TargetID = iid;
		ShowTip = 0;
		((RectTransform) GetComponent(typeof(RectTransform))).localScale = new UnityEngine.Vector3(SmallScale, SmallScale, SmallScale);
		((RectTransform) GetComponent(typeof(RectTransform))).position = TargetPos[TargetID].position;
		SetImageAlpha(0);
		yield return new UnityEngine.WaitForEndOfFrame();
		ShowTip = 1;
		yield break;
	}
}
