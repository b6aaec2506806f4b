using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Shows a shared question or alert panel and routes the user's answer by the id that opened it.
/// </summary>
[Serializable]
public class AskUIScript : MonoBehaviour
{
	public RectTransform AskPanel;

	public RectTransform[] AskText;

	public int AnswerID;

	public int[] AskTextID;

	public bool[] AskInWait;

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
	/// AskId indexes AskTextID, AskInWait and AskHaveCancel, so all three must have an entry for
	/// every id used.
	/// </summary>
	public virtual void AskAction(int AskId)
	{
		MonoBehaviour.print(RuntimeServices.op_Addition("+++++AskAction", AskId));
		((Component)AskPanel).gameObject.SetActive(true);
		// Exactly one text is shown: the one whose index equals AskTextID[AskId]; an out-of-range
		// mapping hides them all.
		for (int i = 0; i < AskText.Length; ++i)
		{
			((Component)AskText[i]).gameObject.SetActive(i == AskTextID[AskId]);
		}
		// Questions raised while a waiting logo is up must stop it, or it would stay over the
		// dialog.
		if (AskInWait[AskId])
			((Component)this).GetComponent<WaitingLogoScript>().StopWaiting(RuntimeServices.op_Addition("AskInWait", AskId));
		((Component)PanelHaveCancel).gameObject.SetActive(AskHaveCancel[AskId]);
		((Component)PanelNoCancel).gameObject.SetActive(!AskHaveCancel[AskId]);
		((Component)PanelOK).gameObject.SetActive(false);
		// AnswerAction reads AnswerID later, so it must be stored before the user can respond.
		AnswerID = AskId;
		// Raised while any dialog is open and cleared by AnswerAction and AnswerCancel.
		common.Asking = true;
	}

	/// <summary>
	/// en is the yes/no choice; ids without a case in the matching branch close the dialog and do
	/// nothing else.
	/// </summary>
	public virtual void AnswerAction(bool en)
	{
		common.Asking = false;
		((Component)AskPanel).gameObject.SetActive(false);
		// Ids 13 and 19 have no yes action; 19 is an alert handled in AnswerAlert.
		if (en)
		{
			switch (AnswerID)
			{
				case 1:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().CreateModel());
					break;
				case 2:
					((Component)this).GetComponent<FlowSetScript>().BackToExit();
					break;
				case 3:
					((Component)this).GetComponent<FlowSetScript>().SaveSuitAndExit(true);
					break;
				case 4:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().SaveSuitAndGotoPhoto_y(true));
					break;
				case 5:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().JustRender1_y(1, true));
					break;
				case 6:
					StartCoroutine(((Component)this).GetComponent<SuitSlotScript>().DelSelection_y());
					break;
				case 7:
					((Component)startScript).GetComponent<ScriptJs>().EditARfromRender();
					break;
				case 8:
					((Component)this).GetComponent<FlowSetScript>().GotoPhoto(true);
					break;
				case 9:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().GetLightEdit_y());
					break;
				case 10:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().JustRender2_y(1, true, true));
					break;
				case 11:
					((Component)this).GetComponent<FlowSetScript>().BacktoModel1();
					break;
				case 12:
					((Component)this).GetComponent<FlowSetScript>().SaveRender();
					break;
				case 14:
					((Component)StampControll).GetComponent<StampControllScript>().SetEraserOnAnswer(true);
					break;
				case 15:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().GetLightRender());
					break;
				case 16:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().JustRender2_y(1, true, true));
					break;
				case 17:
					((Component)this).GetComponent<SquashMeshScript>().ResetSquashBall();
					break;
				case 18:
					((Component)this).GetComponent<FreeMoveControl>().ResetFreeMove();
					break;
				case 20:
					((Component)this).GetComponent<SquashMeshScript>().ResetSquashImage();
					break;
				case 21:
					((Component)this).GetComponent<SaveLoadSuitJSScript>().AnswerDeleteSuit();
					break;
				case 22:
					((Component)BrushControll).GetComponent<hairColorPaintScript>().ResetImage1();
					break;
			}
		}
		else
		{
			// Only ids 3, 4, 5, 8 and 14 act on "no"; they pass false to the same call used for
			// yes.
			switch (AnswerID)
			{
				case 3:
					((Component)this).GetComponent<FlowSetScript>().SaveSuitAndExit(false);
					break;
				case 4:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().SaveSuitAndGotoPhoto_y(false));
					break;
				case 5:
					StartCoroutine(((Component)this).GetComponent<FlowSetScript>().JustRender1_y(1, false));
					break;
				case 8:
					((Component)this).GetComponent<FlowSetScript>().GotoPhoto(false);
					break;
				case 14:
					((Component)StampControll).GetComponent<StampControllScript>().SetEraserOnAnswer(false);
					break;
			}
		}
	}

	public virtual void AnswerCancel()
	{
		common.Asking = false;
		((Component)AskPanel).gameObject.SetActive(false);
	}

	public void Update()
	{
	}

	/// <summary>
	/// Same as AskAction but shows only the OK panel and never stops the waiting logo.
	/// </summary>
	public virtual void Alert(int AskId)
	{
		MonoBehaviour.print(RuntimeServices.op_Addition("+++++Alert", AskId));
		((Component)AskPanel).gameObject.SetActive(true);
		for (int i = 0; i < AskText.Length; ++i)
		{
			((Component)AskText[i]).gameObject.SetActive(i == AskTextID[AskId]);
		}
		((Component)PanelHaveCancel).gameObject.SetActive(false);
		((Component)PanelNoCancel).gameObject.SetActive(false);
		((Component)PanelOK).gameObject.SetActive(true);
		AnswerID = AskId;
		common.Asking = true;
	}

	/// <summary>
	/// Id 19 closes the dialog before fetching the photo again; every other alert just closes.
	/// </summary>
	public virtual void AnswerAlert()
	{
		MonoBehaviour.print("+++++AnswerAlert");
		switch (AnswerID)
		{
			case 19:
				AnswerCancel();
				((Component)startScript).GetComponent<ScriptJs>().ReGetPhoto();
				break;
			default:
				AnswerCancel();
				break;
		}
	}
}
