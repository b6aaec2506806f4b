/*
 * Swaps panels with a slide. The outgoing PanelPre moves to PanelHidePos and is deactivated, then
 * the incoming PanelCurrent is activated and moves to PanelShowPos. Update drives this through
 * MoveState: 0 idle, 1 hiding, 2 waiting for a panel, 3 showing. While a panel moves, it writes 5
 * to common.MovingPanel every frame. ShowPanel and the Just* methods set the panels and the
 * starting state.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PanelPushScript : MonoBehaviour
{
	public RectTransform PanelPre;

	public RectTransform PanelCurrent;

	public RectTransform PanelHidePos;

	public RectTransform PanelShowPos;

	public RectTransform[] PanelsAll;

	public int MoveState;

	public float MoveSpeed;

	public bool HideAtStart;

	public void Start()
	{
		if (HideAtStart)
			HideAllPanel();
	}

	public void Update()
	{
		float deltaTime = Time.deltaTime;
		// Capping the frame time at 0.07 s stops a slow frame from making the panel jump far.
		if (deltaTime > 0.07f)
			deltaTime = 0.07f;
		// The step grows with screen width relative to 480; for example, MoveSpeed 1, width 960
		// and 0.02 s give 1 * 2 * 0.02 * 100 = 4 units.
		float moveDistance = MoveSpeed * Screen.width / 480f * deltaTime * 100;
		switch (MoveState)
		{
			case 1:
				if (PanelPre != null)
				{
					// Snapping once within 1.2 steps keeps the panel from overshooting and
					// bouncing around its target.
					if ((((Transform)PanelPre).position - ((Transform)PanelHidePos).position).magnitude < moveDistance * 1.2f)
					{
						Debug.Log("Hide f");
						((Transform)PanelPre).position = ((Transform)PanelHidePos).position;
						PanelPre.gameObject.SetActive(false);
						MoveState = 2;
					}
					else
					{
						((Transform)PanelPre).position = ((Transform)PanelPre).position + (((Transform)PanelHidePos).position - ((Transform)PanelPre).position).normalized * moveDistance;
						common.MovingPanel = 5;
					}
				}
				else
					MoveState = 2;
				break;
			// State 2 waits until a panel is assigned, for example by ShowPanel, and then moves to
			// showing on the next frame.
			case 2:
				if (PanelCurrent != null)
					MoveState = 3;
				break;
			case 3:
				if (PanelCurrent != null)
				{
					PanelCurrent.gameObject.SetActive(true);
					if ((((Transform)PanelCurrent).position - ((Transform)PanelShowPos).position).magnitude < moveDistance * 1.2f)
					{
						Debug.Log("show f");
						((Transform)PanelCurrent).position = ((Transform)PanelShowPos).position;
						MoveState = 0;
					}
					else
					{
						((Transform)PanelCurrent).position = ((Transform)PanelCurrent).position + (((Transform)PanelShowPos).position - ((Transform)PanelCurrent).position).normalized * moveDistance;
						common.MovingPanel = 5;
					}
				}
				else
					MoveState = 0;
				break;
		}
	}

	/// <summary>
	/// Needs an Array2DCScript with at least two Rtms. With both panels set to rtms[1], ShowPanel
	/// in idle state makes rtms[1] slide out and rtms[0] slide in from the hidden spot.
	/// </summary>
	public virtual void ShowPanelB(bool bol)
	{
		Debug.Log("ShowPanelB");
		if (bol)
		{
			RectTransform[] rtms = GetComponent<Array2DCScript>().Rtms;
			PanelPre = rtms[1];
			PanelCurrent = rtms[1];
			((Transform)rtms[0]).position = ((Transform)PanelHidePos).position;
			ShowPanel(rtms[0]);
		}
	}

	/// <summary>
	/// A request made during state 1 is ignored. Passing null while idle slides the current panel
	/// out and leaves the script waiting in state 2.
	/// </summary>
	public virtual void ShowPanel(RectTransform ThePanel)
	{
		Debug.Log(RuntimeServices.op_Addition("ShowPanel", ThePanel));
		if (MoveState == 0)
		{
			if (PanelCurrent != ThePanel)
			{
				PanelPre = PanelCurrent;
				PanelCurrent = ThePanel;
				if (PanelCurrent != null)
					((Transform)PanelCurrent).position = ((Transform)PanelHidePos).position;
				MoveState = 1;
			}
			if (PanelCurrent != null)
				PanelCurrent.gameObject.SetActive(true);
		}
		// A switch during a slide-in sends the half-shown panel back out as PanelPre.
		if (MoveState == 3)
		{
			if (PanelCurrent != ThePanel)
			{
				PanelPre = PanelCurrent;
				PanelCurrent = ThePanel;
				MoveState = 1;
			}
		}
		if (MoveState == 2)
		{
			PanelCurrent = ThePanel;
			if (PanelCurrent != null)
				((Transform)PanelCurrent).position = ((Transform)PanelHidePos).position;
		}
	}

	/// <summary>
	/// Shows a panel without a hide step; whatever was showing before is left where it is.
	/// </summary>
	public virtual void JustShowPanel(RectTransform ThePanel)
	{
		((Transform)ThePanel).position = ((Transform)PanelHidePos).position;
		PanelPre = (RectTransform)null;
		PanelCurrent = ThePanel;
		MoveState = 3;
	}

	public virtual void JustHidePanelB(bool bol)
	{
		if (bol)
			HideAllPanel();
	}

	/// <summary>
	/// Hides the current panel at once, with no slide, and waits for the next panel.
	/// </summary>
	public virtual void JustHidePanel()
	{
		PanelPre = PanelCurrent;
		if (PanelPre != null)
		{
			((Transform)PanelPre).position = ((Transform)PanelHidePos).position;
			PanelPre.gameObject.SetActive(false);
		}
		PanelCurrent = (RectTransform)null;
		MoveState = 2;
	}

	public virtual void HideAllPanel()
	{
		for (int i = 0; i < PanelsAll.Length; i++)
		{
			((Transform)PanelsAll[i]).position = ((Transform)PanelHidePos).position;
			PanelsAll[i].gameObject.SetActive(false);
		}
		PanelPre = (RectTransform)null;
		PanelCurrent = (RectTransform)null;
		MoveState = 2;
	}
}
