/*
 * Drives a loading overlay. The three start variants choose how opaque the panel is and which
 * parts show, then all go through StartWaitingP. StartWaitingP activates the overlay, turns off
 * the camera on first entry, sets the shared timeout stamp common.CacuTime and scales the logos by
 * common.proceValueM. While waiting, Update spins the logos, shows progress as a percentage and
 * stops the overlay once three seconds pass without CacuTime being refreshed. Stopping runs a
 * coroutine that hides the overlay, restores the camera and clears the waiting flags. It relies on
 * FlowSetScript, CameraControllScript and SuitSlotScript on the same GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

[Serializable]
public class WaitingLogoScript : MonoBehaviour {
	public RectTransform[] WaitingLogo;
	public RectTransform WaitingPanel;
	public RectTransform WaitingCenter;
	public RectTransform[] WaitingTipText;
	public RectTransform WaitingPText;
	public bool isWaiting;
	/// <summary>
	/// Set only by StartWaiting. While it is true, StopSWaiting ignores stop requests.
	/// </summary>
	public bool isFullWaiting;
	public Transform Stt;
	public RectTransform WaitingHelp;
	public int rid;
	public Text ProceText;
	public Text CountTimeText;
	/// <summary>
	/// Recorded only when the overlay goes from not waiting to waiting.
	/// </summary>
	public float StartWaitTime;


	public virtual void Start () {
		
	}
	public virtual void StartWaitingByUI (bool bol) {
		if (bol) {
			StartWaiting ();
		}
	}
	public virtual void StartWaitingNoBgByUI (bool bol) {
		if (bol) {
			StartWaitingNoBG ();
		}
	}
	/// <summary>
	/// Does nothing if already waiting. Otherwise it makes the panel fully transparent and hides
	/// the center graphic but keeps the logos and text.
	/// </summary>
	public virtual void StartWaitingNoBG () {
		if (!isWaiting) {
			Color tempColor  = WaitingPanel.GetComponent <Image > ().color;
			int tempNum  =  (int)0;
			tempColor.a  = (float)tempNum;
			WaitingPanel.GetComponent <Image > ().color  = tempColor;
			WaitingCenter.gameObject.SetActive (false);
			WaitingLogo [0].gameObject.SetActive (true);
			WaitingLogo [1].gameObject.SetActive (true);
			ProceText.gameObject.SetActive (true);
			WaitingPText.gameObject.SetActive (true);
			StartWaitingP ();
		}
	}
	/// <summary>
	/// Like StartWaitingNoBG, but it also hides the logos and progress text.
	/// </summary>
	public virtual void StartWaitingNoLogo () {
		if (!isWaiting) {
			Color tempColor2  = WaitingPanel.GetComponent <Image > ().color;
			int tempNum2  =  (int)0;
			tempColor2.a  = (float)tempNum2;
			WaitingPanel.GetComponent <Image > ().color  = tempColor2;
			WaitingCenter.gameObject.SetActive (false);
			WaitingLogo [0].gameObject.SetActive (false);
			WaitingLogo [1].gameObject.SetActive (false);
			ProceText.gameObject.SetActive (false);
			WaitingPText.gameObject.SetActive (false);
			StartWaitingP ();
		}

	}
	/// <summary>
	/// Has no isWaiting guard, so it can upgrade an overlay that is already showing to the opaque,
	/// full version.
	/// </summary>
	public virtual void StartWaiting () {
		Color tempColor  = WaitingPanel.GetComponent <Image > ().color;
		int tempNum  =  (int)1;
		tempColor.a  = (float)tempNum;
		WaitingPanel.GetComponent <Image > ().color  = tempColor;
		WaitingCenter.gameObject.SetActive (true);
		WaitingLogo [0].gameObject.SetActive (true);
		WaitingLogo [1].gameObject.SetActive (true);
		ProceText.gameObject.SetActive (true);
		WaitingPText.gameObject.SetActive (true);
		isFullWaiting = true;
		StartWaitingP ();

	}
	
	public virtual void StartWaitingP () {
		Debug.Log ("StartWaiting");
		WaitingPanel.gameObject.SetActive (true);
		WaitingHelp.gameObject.SetActive (true);
		Transform tempsm  = this.GetComponent< FlowSetScript > ().startUpScript ;
		if (tempsm !=  null) {
			tempsm.GetComponent< SceneManagerScript > ().HideCover ();
		}
		// The camera switch and start time happen only on entry. Repeat calls still refresh
		// CacuTime below, which pushes back the three-second auto-stop.
		if (!isWaiting) {
			this.GetComponent< CameraControllScript > ().TurnOffInWait (true);
			StartWaitTime = Time.realtimeSinceStartup;
		}
		isWaiting = true;
		common.CacuTime = UnityEngine.Time.time;
		common.Waiting = true;
		float ProceTotal  =  (float)1000;
		if (common.isIos) {
			ProceTotal = 1500.0f;
		}
		// For example, with proceValueM 500 and divisor 1000, the logos scale to 2.5 and the
		// center to 1.45. On iOS the divisor is 1500.
		float proceBiger  =  (float)common.proceValueM / ProceTotal * 3.0f + 1.0f;
		float proceSmaller  =  (float)common.proceValueM / ProceTotal * 1.1f + 0.9f;
		this.WaitingLogo [0].localScale = new Vector3 (proceBiger, proceBiger, proceBiger);
		// The negative x scale mirrors the second logo.
		this.WaitingLogo [1].localScale = new Vector3 (-proceBiger, proceBiger, proceBiger);
		this.WaitingCenter.localScale = new Vector3 (proceSmaller, proceSmaller, proceSmaller);
	}
	
	/// <summary>
	/// Waits two frame ends, so progress visibility is updated a frame before the panel is hidden.
	/// The camera is turned back on only if waiting was actually active.
	/// </summary>
	public virtual IEnumerator StopWaiting_y (System.String Ffrom)  {
		yield return new WaitForEndOfFrame  ();
		this.GetComponent< FlowSetScript > ().SetProceVisible ();
		yield return new WaitForEndOfFrame  ();
		this.WaitingPanel.gameObject.SetActive (false);
		this.WaitingHelp.gameObject.SetActive (false);
		this.WaitingHelp.parent.GetComponent< ShowHelpScript > ().HideHelp ();
		if (this.isWaiting) {
			this.GetComponent< CameraControllScript > ().TurnOffInWait (false);
		}
		this.isWaiting = false;
		print ("+-+-+- stop in proceValue" + common.proceValue + "m" + common.proceValueM + "+From+" + Ffrom);
		for (var i  =  0; i < (this.WaitingTipText).Length; i++) {
			this.WaitingTipText [i].gameObject.SetActive (false);
		}
		this.isWaiting = false;
		common.Waiting = false;
		this.isFullWaiting = false;
		this.GetComponent< SuitSlotScript > ().GetHasLight ();
	}
	
	public virtual void StopWaiting (System.String Ffrom) {
		StartCoroutine (StopWaiting_y (Ffrom));
	}
	
	/// <summary>
	/// A "soft" stop that leaves an overlay started by StartWaiting in place.
	/// </summary>
	public virtual void StopSWaiting (System.String Ffrom) {
		if (!this.isFullWaiting) {
			StartCoroutine (StopWaiting_y (Ffrom));
		}
	}
	
	/// <summary>
	/// Tip texts are shown by index and are all hidden again when waiting stops.
	/// </summary>
	public virtual void showtext (int tid) {
		(this.WaitingTipText [tid]).gameObject.SetActive (true);
	}

	public virtual void Update () {
		if(isWaiting){
			WaitingLogo[0].Rotate(Vector3.forward* Time.deltaTime*-37);
			WaitingLogo[1].Rotate(Vector3.forward* Time.deltaTime*50);
			// Maps proceValue/proceValueM onto 0–1000 and rounds it; Lerp clamps the ratio. For
			// example, 1/2 gives 500, which is shown as "50.0%".
			float ProceNum= Mathf.Floor(Mathf.Lerp(0,1000,(float)common.proceValue/(float)common.proceValueM)+0.5f);
			ProceText.text = string.Empty+Mathf.Floor(ProceNum*0.1f)+"."+Mathf.Floor((ProceNum*0.1f-Mathf.Floor(ProceNum*0.1f))*10) + "%";
			print("+-+-+-proceValue"+common.proceValue+"-"+ProceText.text);

			if((Time.time-common.CacuTime)>3){
				UnityEngine.MonoBehaviour.print("++++AutoStop"+Time.time+"+"+common.CacuTime+"+"+(Time.time-common.CacuTime));
				StopWaiting("OutTime");
			}
			
		}

}
	
	/// <summary>
	/// Passing true starts the full overlay. Passing false stops it even when it is full waiting,
	/// unlike StopSWaiting.
	/// </summary>
	public virtual void SwitchWaiting (bool bol) {
		if (bol) {
			common.CacuTime = Time.time;
			common.Waiting = true;
			StartWaiting ();
		} else {
			StartCoroutine (StopWaiting_y ("SwitchWaiting"));
		}
	}
	
	public virtual void Main () {
	}
}
