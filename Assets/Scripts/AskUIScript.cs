/*
 * Shows a modal question or alert panel, then runs the matching action once the user answers.
 * AskAction and Alert show one text child picked through AskTextID and choose which button panel
 * is visible. Both store the request id in AnswerID and set common.Asking to true. AnswerAction
 * and AnswerAlert switch on AnswerID and call a handler on a sibling component or on a referenced
 * object; AnswerCancel and the answer paths clear common.Asking again. A show call must come
 * before its answer call, or the answer acts on the previous id.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AskUIScript : MonoBehaviour
{
	public RectTransform AskPanel;

	/// <summary>
	/// Text objects for the panel; a show call keeps only the one at index AskTextID[AskId] active.
	/// </summary>
	public RectTransform[] AskText;

	/// <summary>
	/// Id of the last ask or alert shown; the answer methods read it to pick a handler.
	/// </summary>
	public int AnswerID;

	/// <summary>
	/// Indexed by ask id, so it needs an entry for every id used. For example, AskAction(5) with
	/// AskTextID[5] = 2 shows only AskText[2].
	/// </summary>
	public int[] AskTextID;

	/// <summary>
	/// Indexed by ask id; when true, AskAction calls StopWaiting on WaitingLogoScript before
	/// showing the question.
	/// </summary>
	public bool[] AskInWait;

	/// <summary>
	/// Indexed by ask id; it chooses between the button panel with a cancel button and the one
	/// without.
	/// </summary>
	public bool[] AskHaveCancel;

	public RectTransform ButtonCancel;

	public RectTransform ButtonNo;

	public RectTransform PanelHaveCancel;

	public RectTransform PanelNoCancel;

	public RectTransform PanelOK;

	public Transform startScript;

	public Transform StampControll;

	public Transform BrushControll;

	public void Start()
	{
	}

	/// <summary>
	/// Opens the question panel for AskId. AskTextID, AskInWait and AskHaveCancel must all have an
	/// entry at that index.
	/// </summary>
	public virtual void AskAction(int AskId)
	{
		MonoBehaviour.print(RuntimeServices.op_Addition("+++++AskAction", AskId));
		AskPanel.gameObject.SetActive(true);
		for (int i = 0; i < AskText.Length; ++i)
		{
			// Exactly one text stays active; if the mapped index is outside AskText, every text is
			// hidden.
			AskText[i].gameObject.SetActive(i == AskTextID[AskId]);
		}
		if (AskInWait[AskId])
			GetComponent<WaitingLogoScript>().StopWaiting(RuntimeServices.op_Addition("AskInWait", AskId));
		// Exactly one of the two answer panels is shown, and the OK-only panel used by Alert is
		// hidden.
		PanelHaveCancel.gameObject.SetActive(AskHaveCancel[AskId]);
		PanelNoCancel.gameObject.SetActive(!AskHaveCancel[AskId]);
		PanelOK.gameObject.SetActive(false);
		AnswerID = AskId;
		common.Asking = true;
	}

	/// <summary>
	/// en is true for a yes answer. The flag is cleared and the panel hidden before the handler
	/// runs, so a handler that calls AskAction again leaves its new panel showing. Ids with no
	/// case, such as 13 or 19, only close the panel. On a no answer, only ids 3, 4, 5, 8 and 14 run
	/// code, passing false to the same handlers.
	/// </summary>
	public virtual void AnswerAction(bool en)
	{
		common.Asking = false;
		AskPanel.gameObject.SetActive(false);
		if (en)
		{
			switch (AnswerID)
			{
				case 1:
					// Coroutine handlers are started on this component, so they run only while
					// this object stays active.
					StartCoroutine(GetComponent<FlowSetScript>().CreateModel());
					break;
				case 2:
					GetComponent<FlowSetScript>().BackToExit();
					break;
				case 3:
					GetComponent<FlowSetScript>().SaveSuitAndExit(true);
					break;
				case 4:
					StartCoroutine(GetComponent<FlowSetScript>().SaveSuitAndGotoPhoto_y(true));
					break;
				case 5:
					StartCoroutine(GetComponent<FlowSetScript>().JustRender1_y(1, true));
					break;
				case 6:
					StartCoroutine(GetComponent<SuitSlotScript>().DelSelection_y());
					break;
				case 7:
					startScript.GetComponent<ScriptJs>().EditARfromRender();
					break;
				case 8:
					GetComponent<FlowSetScript>().GotoPhoto(true);
					break;
				case 9:
					StartCoroutine(GetComponent<FlowSetScript>().GetLightEdit_y());
					break;
				case 10:
					StartCoroutine(GetComponent<FlowSetScript>().JustRender2_y(1, true, true));
					break;
				case 11:
					GetComponent<FlowSetScript>().BacktoModel1();
					break;
				case 12:
					GetComponent<FlowSetScript>().SaveRender();
					break;
				case 14:
					StampControll.GetComponent<StampControllScript>().SetEraserOnAnswer(true);
					break;
				case 15:
					StartCoroutine(GetComponent<FlowSetScript>().GetLightRender());
					break;
				case 16:
					StartCoroutine(GetComponent<FlowSetScript>().JustRender2_y(1, true, true));
					break;
				case 17:
					GetComponent<SquashMeshScript>().ResetSquashBall();
					break;
				case 18:
					GetComponent<FreeMoveControl>().ResetFreeMove();
					break;
				case 20:
					GetComponent<SquashMeshScript>().ResetSquashImage();
					break;
				case 21:
					GetComponent<SaveLoadSuitJSScript>().AnswerDeleteSuit();
					break;
				case 22:
					BrushControll.GetComponent<hairColorPaintScript>().ResetImage1();
					break;
			}
		}
		else
		{
			switch (AnswerID)
			{
				case 3:
					GetComponent<FlowSetScript>().SaveSuitAndExit(false);
					break;
				case 4:
					StartCoroutine(GetComponent<FlowSetScript>().SaveSuitAndGotoPhoto_y(false));
					break;
				case 5:
					StartCoroutine(GetComponent<FlowSetScript>().JustRender1_y(1, false));
					break;
				case 8:
					GetComponent<FlowSetScript>().GotoPhoto(false);
					break;
				case 14:
					StampControll.GetComponent<StampControllScript>().SetEraserOnAnswer(false);
					break;
			}
		}
	}

	/// <summary>
	/// Closes the panel without running any handler.
	/// </summary>
	public virtual void AnswerCancel()
	{
		common.Asking = false;
		AskPanel.gameObject.SetActive(false);
	}

	public void Update()
	{
	}

	/// <summary>
	/// Same display steps as AskAction, but shows only the OK panel and never checks AskInWait.
	/// </summary>
	public virtual void Alert(int AskId)
	{
		MonoBehaviour.print(RuntimeServices.op_Addition("+++++Alert", AskId));
		AskPanel.gameObject.SetActive(true);
		for (int i = 0; i < AskText.Length; ++i)
		{
			AskText[i].gameObject.SetActive(i == AskTextID[AskId]);
		}
		PanelHaveCancel.gameObject.SetActive(false);
		PanelNoCancel.gameObject.SetActive(false);
		PanelOK.gameObject.SetActive(true);
		AnswerID = AskId;
		common.Asking = true;
	}

	/// <summary>
	/// Id 19 closes the panel, then calls ReGetPhoto on the start object; every other id only
	/// closes.
	/// </summary>
	public virtual void AnswerAlert()
	{
		MonoBehaviour.print("+++++AnswerAlert");
		switch (AnswerID)
		{
			case 19:
				AnswerCancel();
				startScript.GetComponent<ScriptJs>().ReGetPhoto();
				break;
			default:
				AnswerCancel();
				break;
		}
	}
}
