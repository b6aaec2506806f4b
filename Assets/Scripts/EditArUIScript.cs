/*
 * Builds the tool bar for the selected accessory. RefToolToggle reads which components and data
 * the object carries and sets one ToolEnable flag per tool. It lines the enabled toggles up in a
 * row, moves the disabled ones down out of the row, and switches the close-button UI depending on
 * whether the object has a ComplexAcc. Passing null hides both the bar and the panel.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class EditArUIScript : MonoBehaviour
{
	public Toggle[] ToolToggles;

	/// <summary>
	/// Order in which the toggles are visited; each entry is an index into both ToolToggles and
	/// ToolEnable.
	/// </summary>
	public int[] ToolTogglesSque;

	public RectTransform[] ToolPanels;

	/// <summary>
	/// Needs at least 10 entries, since indices 0 to 9 are written.
	/// </summary>
	public bool[] ToolEnable;

	public RectTransform ToolPanel;

	public RectTransform ToolBar;

	public Toggle ToolCloseToggle;

	public RectTransform ToolBarShow;

	public RectTransform ToolPanelShow;

	public RectTransform CloseButtonSwitch;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public virtual void RefToolToggle(Transform AccObj)
	{
		if (AccObj == null)
		{
			ToolBar.gameObject.SetActive(false);
			ToolPanel.gameObject.SetActive(false);
			return;
		}
		ToolBar.gameObject.SetActive(true);
		ToolPanel.gameObject.SetActive(true);
		// ObjectSlotScript is read below without a null check, so a selected object must carry it.
		ObjectSlotScript ObjSlotScript = AccObj.GetComponent<ObjectSlotScript>();
		ClickAndSelectScript CSScript = AccObj.GetComponent<ClickAndSelectScript>();
		SquashSetScript SqdScript = AccObj.GetComponent<SquashSetScript>();
		HairPaintBrushShaveScript HPBScript = AccObj.GetComponent<HairPaintBrushShaveScript>();
		CustomSuitPanelScript CSPScript = AccObj.GetComponent<CustomSuitPanelScript>();
		ComplexAcc ComScript = AccObj.GetComponent<ComplexAcc>();
		gameObject.SetActive(true);
		ToolEnable[0] = ObjSlotScript.ObjectColor.Length > 0 || ComScript != null;
		ToolEnable[1] = ObjSlotScript.BrushShave != null;
		ToolEnable[2] = ObjSlotScript.BrushShave != null;
		ToolEnable[3] = ObjSlotScript.ObjectMorph.Length > 0;
		ToolEnable[4] = SqdScript != null && SqdScript.GetAllmagnets().Length > 0;
		ToolEnable[5] = ObjSlotScript.FreeMoves.Length > 0;
		ToolEnable[6] = CSScript != null && CSScript.ProMats.Length > 0 || ComScript != null;
		ToolEnable[7] = CSPScript != null && CSPScript.InfoPanel != null;
		Toggle[] labelToggles = new Toggle[ToolToggles.Length];
		int labelCount = 0;
		ToolEnable[8] = ComScript != null;
		ToolEnable[9] = ComScript != null;
		for (int i = 0; i < ToolToggles.Length; ++i)
		{
			int si = ToolTogglesSque[i];
			if (ToolEnable[si])
			{
				labelToggles[labelCount] = ToolToggles[si];
				// The position set here for the n-th enabled toggle is replaced by the loop below.
				ToolToggles[si].GetComponent<RectTransform>().anchoredPosition = new Vector3(70f * labelCount + 30, 0, 0);
				labelCount++;
			}
			else
				ToolToggles[si].GetComponent<RectTransform>().anchoredPosition = new Vector3(-80f * si + 40, -200, 0);
		}
		Toggle[] visibleToggles = new Toggle[labelCount];
		int vi = 0;
		while (vi < labelCount)
		{
			visibleToggles[vi] = labelToggles[vi];
			// Final spacing of 75 per slot; the third enabled toggle (vi = 2) ends at x = 225.
			labelToggles[vi].GetComponent<RectTransform>().anchoredPosition = new Vector3(75f * vi + 75, 0, 0);
			vi++;
		}
		// With a ComplexAcc, ToolBarShow is given a null panel and the close switch gets states 1
		// and 3; otherwise it gets states 0 and 2.
		if (ComScript != null)
		{
			ToolBarShow.GetComponent<PanelPushScript>().ShowPanel(null);
			CloseButtonSwitch.GetComponent<UISwitchScript>().SwitchUI(new int[2] { 1, 3 });
		}
		else
			CloseButtonSwitch.GetComponent<UISwitchScript>().SwitchUI(new int[2] { 0, 2 });
	}

	public virtual void SwitchToolBar()
	{
	}
}
