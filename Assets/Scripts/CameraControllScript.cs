/*
 * Routes pointer and touch drag, click and pinch events from the UI event system to three cameras:
 * an orthographic 2D photo view (state 0), a 3D view aimed at the image plane (state 1) and a free
 * 3D view (state 2). DragBegin, Drag and DragEnd keep the pointer positions in PreMousePos and
 * CurMousePos and dispatch on CamState. Each event goes either to a camera move, mostly through
 * ControllView and clamped by LimitCam, or to the editing tool picked by FlowSetScript's step or
 * by TouchType. SwitchCamera changes the state and the visible panels, and ShowDraftCamera wraps
 * it in a coroutine that reloads a saved 3D pose and rebakes the mask behind a waiting logo. A
 * degrade mode swaps in fast materials and turns lights off while the user interacts, and StoreEnv
 * and LoadEnv keep and restore the lighting around it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;


[System.Serializable]
public class CameraControllScript : MonoBehaviour{
	/// <summary>
	/// Index of the active view (0, 1 or 2). It selects the element of cams and panels and the case
	/// used by every dispatch switch below.
	/// </summary>
	public int CamState;
	public Camera[] cams;
	public RectTransform[] panels;
	/// <summary>
	/// Two-finger pinch state, one element per finger: the per-event delta, the current position
	/// and the previous position. DragBegin sizes these arrays to two.
	/// </summary>
	public Vector2[] TouchDetaPos;
	public Vector2[] TouchPos;
	public Vector2[] TouchPrePos;
	public Transform cacuface,StampControl,LiquifyControl,BrushControl;
	/// <summary>
	/// Selects what a 3D touch does in TouchPlace: 0 nothing, 1 brush, 2 squash mesh, 3 free move,
	/// 5 part selection. 4 is set by SetProjectMode but has no case here.
	/// </summary>
	public int TouchType = 0;
	/// <summary>
	/// Set in the 3D drag-begin handlers when the ray hit something. While true, a 3D drag feeds
	/// the tool instead of moving the camera.
	/// </summary>
	public bool Touching = false;
	public bool Draging = false;
	public RectTransform[] PanelHideIn2D;
	public RectTransform PanelShowIn2D;
	public Slider CamSlider;
	public Transform HairParent;
	public Camera[] camNotWait;
	/// <summary>
	/// Saved enabled flags for camNotWait, written by TurnOffInWait(true) and read back by
	/// TurnOffInWait(false).
	/// </summary>
	public bool[] camNotWaitEn;

	public bool CamControl=false;
	public Transform CamMoveParent;
	public Vector3 PreMousePos;
	public Vector3 CurMousePos;
	/// <summary>
	/// Finger count the current drag started with (1 for a mouse drag), and the touch count seen on
	/// the previous Drag event.
	/// </summary>
	public int DragFingers,PreDragFingers=0;
	public Transform imagePlaneBolder,imagePlane;
	public Transform imagePlaneCamera;
	/// <summary>
	/// Offset of the 3D look-at point from the image plane's local position, in the plane parent's
	/// space. ControllView moves it and LimitCam clamps it.
	/// </summary>
	public Vector3 CameraTargetPos;
	/// <summary>
	/// Set true when LimitCam had to clamp something, and reset to false by LimitCam and by
	/// DragBegin.
	/// </summary>
	public bool Limiting=false;
	public RectTransform[] PanelShowInMaskPaint;
	public RectTransform[] PanelMaskPaintUPos;
	public RectTransform DraftPanel;
	/// <summary>
	/// 0 keeps full rendering, 1 degrades only while interacting during steps 2 and 3, 2 keeps fast
	/// view on.
	/// </summary>
	public int DegradeState;
	public Transform[] LightParent;
	/// <summary>
	/// Snapshot of each LightParent's activeSelf, taken by StoreEnv and used to re-enable lights
	/// when fast view ends.
	/// </summary>
	public bool[] LightParentEn; 
	public Color EnvAmbColor;
	public bool EnvStored=false;
	/// <summary>
	/// Adapting records whether the automatic degrade is currently requested, and FastView whether
	/// fast materials and lights-off are actually applied.
	/// </summary>
	public bool Adapting=false;
	public bool FastView=false;
	public bool AdaptingEn= false;
	/// <summary>
	/// St arrives as a float from UI callbacks. Only indices 0 to 2 are enabled or disabled, so
	/// cams and panels need at least three elements.
	/// </summary>
	virtual public void SwitchCamera(float St){
		Debug.Log("SwitchCamera"+St);
		for(int i=0;i<3;i++) {
			cams[i].enabled=(i==St);
			panels[i].gameObject.SetActive(i==St);
		}
				
		CamState=(int)St;	
		CamSlider.value=St;
		// The CamMoveParent transform is moved under the new active camera and re-centred on it.
		CamMoveParent.SetParent(cams[(int)St].transform);
		CamMoveParent.localPosition=new Vector3(0,0,0);
	
		// 2D view: hides the 3D-only panels and re-enables camNotWait[0] together with its saved
		// flag, so a later TurnOffInWait(false) keeps it on.
		if (CamState==0){
			for(int i=0;i<PanelHideIn2D.Length;i++){
				PanelHideIn2D[i].gameObject.SetActive(false);
			}		
			PanelShowIn2D.gameObject.SetActive(true);	
			camNotWaitEn[0]=true;
			camNotWait[0].enabled=true;
			
			imagePlaneBolder.gameObject.SetActive(false);
			
		}else if(CamState==1){
			for(int i=0;i<PanelHideIn2D.Length;i++){
				PanelHideIn2D[i].gameObject.SetActive(true);
			}		
			PanelShowIn2D.gameObject.SetActive(false);
			imagePlaneBolder.gameObject.SetActive(true);	
			// The border object copies the image plane's local scale so that it frames the plane
			// in the aligned 3D view.
			imagePlaneBolder.localScale=imagePlane.localScale;	
		
		}else if(CamState==2){
			for(int i=0;i<PanelHideIn2D.Length;i++){
				PanelHideIn2D[i].gameObject.SetActive(true);
			}		
			PanelShowIn2D.gameObject.SetActive(false);	
			cacuface.GetComponent<CaculateFaceScript>().showProj(false);
			imagePlaneBolder.gameObject.SetActive(false);
		}
		Limiting=true;
		// The light panel's parent is switched on for states 0 and 2 and off for state 1.
		this.GetComponent<AdjustLightScript>().SetLightPanelParent(CamState!=1);
	}
	virtual public void ShowDraftCamera(bool bol){
		// The waiting logo is started only when no render wait is running. The coroutine uses the
		// same condition to stop it, so a running render's logo is left alone.
		if (!common.RenderWaiting){
			common.proceValue=0;
			common.proceValueM=5;
			this.GetComponent<WaitingLogoScript>().StartWaiting();
		}
		StartCoroutine(ShowDraftCamera_y(bol,true));

	}
	/// <summary>
	/// The leading WaitForEndOfFrame defers the switch until the current frame has rendered. With
	/// bol true it enters state 1 and loads saved pose 1; with false it enters state 2 and loads
	/// pose 0. After that it rebakes the mask and only then clears the waiting logo.
	/// </summary>
	virtual public IEnumerator ShowDraftCamera_y(bool bol,bool @ref){
		yield return new WaitForEndOfFrame();
		cacuface.GetComponent<CaculateFaceScript>().showProj(bol);
		this.GetComponent<FlowSetScript>().ShowDraftText(bol);
		
		this.GetComponent<RenderImageScript>().SetBrightLight();
		// The @ref flag gates re-selecting the current accessory. ShowDraftCamera always passes
		// true.
		if (@ref)this.GetComponent<HairModifyScript>().SelectCurrentAcc();
		if (bol){
			SwitchCamera(1);
			
			yield return StartCoroutine(this.GetComponent<TimeSlider>().TryLoadPosCam3D_y(1));

		}else{
			SwitchCamera(2); //free view when you go back
			yield return  StartCoroutine(this.GetComponent<TimeSlider>().TryLoadPosCam3D_y(0));
		}
		
		yield return StartCoroutine(this.GetComponent<ComplexControlScript>().RebakeMask_y());
		yield return new WaitForEndOfFrame();
		if (!common.RenderWaiting) yield return StartCoroutine(this.GetComponent<WaitingLogoScript>().StopWaiting_y("ShowDraftCamera1"+bol));
	}
	virtual public void Start(){
		
	}
	virtual public void SwitchCameraAndRebuild(float St){
		SwitchCamera(St);
		// One RebuildShader coroutine is started per hair child, so they run side by side and this
		// method returns before they finish.
		for (int i=0;i<HairParent.childCount;i++) StartCoroutine(HairParent.GetChild(i).GetComponent<ClickAndSelectScript>().RebuildShader());
	}
	/// <summary>
	/// Moved is a pixel delta rescaled to a 480-pixel-wide screen (callers multiply by
	/// 480/Screen.width). Zoom is clamped to ±50 and the move to length 100 before each view
	/// applies its own gain, and LimitCam then clamps the result.
	/// </summary>
	virtual public void ControllView(Vector2 Moved,float Zoomed){
		Vector3 Moved3=new Vector3(-Moved.x,-Moved.y,0);
		if (Zoomed>50) Zoomed=50;
		if (Zoomed<-50) Zoomed=-50;
		if (Moved3.magnitude>100) Moved3=Moved3.normalized*100;
		switch (CamState) 
		{
		case 0:		
			Camera cam2=cams[CamState];
			Vector3 p20=cam2.ScreenToWorldPoint(new Vector2(0,0));
			Vector3 p19=cam2.ScreenToWorldPoint(new Vector2(Screen.width,0));
			// The world width of the screen is measured from the bottom corners. For example, a
			// move of 48 with a world width of 2 translates by 48/480*2*0.5 = 0.1, opposite to the
			// finger because Moved3 is negated.
			cam2.transform.Translate(Moved3/480*(p19-p20).magnitude*0.5f);
			// A zoom of +50 scales the orthographic size by 0.85, which zooms in; -50 scales it by
			// 1.15.
			cam2.orthographicSize=cam2.orthographicSize*(1-Zoomed*0.003f);
			break;
		case 1:
			Camera cam1=cams[CamState];
			cam1.transform.eulerAngles+=new Vector3(Moved.y,-Moved.x,0)*cam1.fieldOfView*0.001f;
			// A zoom of +50 multiplies the field of view by 0.75.
			cam1.fieldOfView*=(1-Zoomed*0.005f);
			
			CameraTargetPos+=new Vector3(Moved.x,Moved.y,0)*-0.0006f;
			
			// The target offset is turned into a world point relative to the image plane and the
			// camera re-aims at it, with -imagePlane.forward as its up direction.
			Vector3 p18=imagePlane.parent.TransformPoint(CameraTargetPos+imagePlane.localPosition); 
			cam1.transform.LookAt(p18,-imagePlane.forward);
			break;
		case 2:
			Camera cam0=cams[CamState];
			cam0.transform.localPosition-=new Vector3(-Moved.x,Moved.y,0)*cam0.fieldOfView*0.00001f;
			cam0.fieldOfView*=(1-Zoomed*0.005f);

			break;
		
		}
		LimitCam();
	}
	virtual public void Update(){
		
		// While rendering, fast view is switched off.
		if (common.Rendering){
			if (FastView) DegradeMode(false);
		}else{
			// Adaptive degrade runs only in steps 2 and 3. A held left button keeps the shared
			// counter common.MovingPanel at least 5, and each frame with a positive counter enters
			// degrade and counts down. For example, after release the counter runs 4→3→2→1→0, and
			// on reaching 0 the same frame leaves degrade and parks the counter at -10 so the exit
			// does not repeat.
			if (AdaptingEn) if (this.GetComponent<FlowSetScript>().CurrentProce==2 || this.GetComponent<FlowSetScript>().CurrentProce==3){
				if (Input.GetMouseButton(0) && common.MovingPanel<5) common.MovingPanel=5;
				if (common.MovingPanel>0){
					if (!Adapting) AutoDegradeMode(true);

					common.MovingPanel--;
				}
				if (common.MovingPanel<1 && common.MovingPanel>-2){
					if (Adapting)AutoDegradeMode(false);
					
					common.MovingPanel=-10;
				}
				
			// Returning here skips the fallback below, so fast view stays under the counter's
			// control during steps 2 and 3.
			return;
		
		}
		if (FastView) DegradeMode(false);
		
		}
		
	}
	/// <summary>
	/// States 0 and 1 start out of fast view (state 1 then relies on Update), and state 2 forces
	/// fast view on.
	/// </summary>
	virtual public void RefreshDegradeMode(){
		if (DegradeState<2)DegradeMode(false);
		if (DegradeState==2)DegradeMode(true);
		
	}
	virtual public void SetAdaptingEn(bool bol) => AdaptingEn= bol;
	/// <summary>
	/// The request is always recorded, but it only changes rendering when DegradeState is 1.
	/// </summary>
	virtual public void AutoDegradeMode(bool bol){
		Adapting=bol;
		if (DegradeState==1) DegradeMode(bol);
	}
	virtual public void DegradeMode(bool bol){
		// Acts only on a real change. StoreEnv runs first so that lights and ambient can be
		// restored, but it snapshots only while EnvStored is false. Lighting changed after that
		// snapshot is therefore replaced by the old values when fast view ends, unless
		// ForceStoreEnv runs.
		if (FastView!=bol){
			
			this.StoreEnv();
			this.GetComponent<SuitSlotScript>().ShowFastMat(bol);
			
			for (int i=0;i<LightParent.Length;i++) if (bol) LightParent[i].gameObject.SetActive(false) ; else LightParent[i].gameObject.SetActive(LightParentEn[i]) ;
			if (bol) RenderSettings.ambientLight=Color.white;
			else LoadEnv();
			FastView=bol;
		}
	}
	virtual public void backLevel(){  
		// Loads scene index 0 of the build.
		Application.LoadLevel(0); 
	} 
	/// <summary>
	/// Calls must alternate true/false. A second true in a row would overwrite camNotWaitEn with
	/// the already-disabled states.
	/// </summary>
	virtual public void TurnOffInWait(bool bol){
		if (bol){
			for (int i=0;i<camNotWait.Length;i++) {
				camNotWaitEn[i]=camNotWait[i].enabled;
				camNotWait[i].enabled=false;
			}
		}else{
			for (int i=0;i<camNotWait.Length;i++) camNotWait[i].enabled=camNotWaitEn[i];
		}
	}
	
	virtual public void ZoomView2D(){
		Vector3 Midlle=CurMousePos-PreMousePos;
		Camera cam=cams[CamState];
		// A vertical mouse travel of 30 pixels scales the orthographic size by 1.1.
		cam.orthographicSize*=(Input.GetMouseButton(1)?1:1)*(1+(Midlle.y/300));
		
	}

	/// <summary>
	/// Frames the image plane without clamping. In the 2D view it centres on the plane and uses
	/// lossyScale*5 as the half-height. In view 1 the field of view is set so that the plane's
	/// half-extent along z exactly fills it.
	/// </summary>
	virtual public void FitCamPhoto(){
		Camera cam=cams[CamState];
		switch (CamState) 
		{
		case 0:		
			GameObject imagePlane0=cacuface.GetComponent<CaculateFaceScript>().imagePlane;
			Vector3 boundSize=imagePlane0.transform.lossyScale*5;
			Vector3 bound=imagePlane0.transform.position;
			cam.transform.position=new Vector3(bound.x,cam.transform.position.y,cam.transform.position.z);
			cam.transform.position=new Vector3(cam.transform.position.x,bound.y,cam.transform.position.z);
			cam.orthographicSize=boundSize.y;

			break;
		case 1:
			ProjectorAlignScript projectTool=imagePlaneCamera.GetComponent<ProjectorAlignScript>();
			// The field of view is 2*atan(halfExtent/distance) in degrees. For example, a
			// half-extent of 1 at a distance of 1 gives 2*45 = 90.
			float fov10=Mathf.Atan2(imagePlane.lossyScale.z*5,(cam.transform.position-imagePlane.position).magnitude)*Mathf.Rad2Deg*2;
			cam.fieldOfView=fov10; //reset fov to align
			
			Vector3 TPos=imagePlane.parent.TransformPoint(imagePlane.localPosition); 
			cam.transform.LookAt(TPos,-imagePlane.forward);
			break;
		case 2:

			break;
		
		}
	}
	/// <summary>
	/// Hard clamps for the active view, applied after every camera move.
	/// </summary>
	virtual public void LimitCam(){
		Camera cam=cams[CamState];
		Limiting=false;
		switch (CamState) 
		{
		case 0:		
			GameObject imagePlane0=cacuface.GetComponent<CaculateFaceScript>().imagePlane;
			Vector3 boundSize=imagePlane0.transform.lossyScale*5;
			Vector3 bound=imagePlane0.transform.position;
			float h0=cam.orthographicSize;
			float w0=cam.orthographicSize/Screen.height*Screen.width;

			// The camera centre is kept inside the plane's bounds, lossyScale*5 on each side of
			// its position.
			if (cam.transform.position.x>(bound+boundSize).x) {
				cam.transform.position=new Vector3((bound+boundSize).x,cam.transform.position.y,cam.transform.position.z);
			}
			if (cam.transform.position.y>(bound+boundSize).y) {
				cam.transform.position=new Vector3(cam.transform.position.x,(bound+boundSize).y,cam.transform.position.z);
				Limiting=true;
			}
			if (cam.transform.position.x<(bound-boundSize).x) {
				cam.transform.position=new Vector3((bound-boundSize).x,cam.transform.position.y,cam.transform.position.z);
				Limiting=true;
			}
			if (cam.transform.position.y<(bound-boundSize).y) {
				cam.transform.position=new Vector3(cam.transform.position.x,(bound-boundSize).y,cam.transform.position.z);
				Limiting=true;
			}
			
			// The orthographic size is made positive and then held between 0.05 and ten times the
			// plane's half-height.
			if (cam.orthographicSize<0) cam.orthographicSize=cam.orthographicSize*-1;
			if (cam.orthographicSize<0.05f) cam.orthographicSize=0.05f;
			if (cam.orthographicSize>boundSize.y*10) 
			{
				cam.orthographicSize=boundSize.y*10;
				Limiting=true;
			}
			
			break;
		case 1:
			ProjectorAlignScript projectTool=imagePlaneCamera.GetComponent<ProjectorAlignScript>();
			float fovAlign=Mathf.Atan2(imagePlane.lossyScale.z*5,(cam.transform.position-imagePlane.position).magnitude)*Mathf.Rad2Deg*2;
			// The field of view may be at most twice the value that fits the plane and at least 10
			// degrees.
			if (cam.fieldOfView>fovAlign*2) cam.fieldOfView=fovAlign*2;
			if (cam.fieldOfView<10) cam.fieldOfView=10;
			
			// The look-at offset may range ±localScale.x*5 horizontally and ±localScale.z*5
			// vertically.
			float maxY=imagePlane.localScale.z*5f;if (maxY<0) maxY=0;
			float maxX=imagePlane.localScale.x*5f;if (maxY<0) maxY=0;
			if (CameraTargetPos.x>maxX)  CameraTargetPos.x=maxX;
			if (CameraTargetPos.x<-maxX) CameraTargetPos.x=-maxX;
			if (CameraTargetPos.y>maxY)  CameraTargetPos.y=maxY;
			if (CameraTargetPos.y<-maxY) CameraTargetPos.y=-maxY;
			
			Vector3 TPos=imagePlane.parent.TransformPoint(CameraTargetPos+imagePlane.localPosition); 
			cam.transform.LookAt(TPos,-imagePlane.forward);
			break;
		case 2:
			// The free camera's local position is held to x in [-0.15, 0.15] and y in [-0.15,
			// 0.3], and its field of view to [7, 90].
			if (cam.transform.localPosition.x<-0.15f) cam.transform.localPosition=new Vector3(-0.15f,cam.transform.localPosition.y,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.x>0.15f) cam.transform.localPosition=new Vector3(0.15f,cam.transform.localPosition.y,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.y<-0.15f) cam.transform.localPosition=new Vector3(cam.transform.localPosition.x,-0.15f,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.y>0.3f) cam.transform.localPosition=new Vector3(cam.transform.localPosition.x,0.3f,cam.transform.localPosition.z);;
			
			
			if (cam.fieldOfView>90) cam.fieldOfView=90;
			if (cam.fieldOfView<7) cam.fieldOfView=7;
			break;
		
		}
		
	}
	/// <summary>
	/// A soft variant of LimitCam that nudges by a fixed step per call (0.05 for position, 0.5 for
	/// orthographic size, 1 degree of field of view, 0.005 for the target) instead of snapping. It
	/// sets Limiting while any nudge applies, so repeated calls converge.
	/// </summary>
	virtual public void LimitCamOld(){
		Camera cam=cams[CamState];
		Limiting=false;
		switch (CamState) 
		{
		case 0:		
			GameObject imagePlane0=cacuface.GetComponent<CaculateFaceScript>().imagePlane;
			Vector3 boundSize=imagePlane0.transform.lossyScale*5;
			Vector3 bound=imagePlane0.transform.position;
			float h0=cam.orthographicSize;
			float w0=cam.orthographicSize/Screen.height*Screen.width;

			// The bounds here are inset by the view's half-width w0 and half-height h0, so the
			// whole view stays on the plane.
			if (cam.transform.position.x>(bound+boundSize).x-w0) {
				cam.transform.position=new Vector3(cam.transform.position.x-0.05f,cam.transform.position.y,cam.transform.position.z);
				Limiting=true;
			}
			if (cam.transform.position.y>(bound+boundSize).y-h0) {
				cam.transform.position=new Vector3(cam.transform.position.x,cam.transform.position.y-0.05f,cam.transform.position.z);
				Limiting=true;
			}
			if (cam.transform.position.x<(bound-boundSize).x+w0) {
				cam.transform.position=new Vector3(cam.transform.position.x+0.05f,cam.transform.position.y,cam.transform.position.z);
				Limiting=true;
			}
			if (cam.transform.position.y<(bound-boundSize).y+h0) {
				cam.transform.position=new Vector3(cam.transform.position.x,cam.transform.position.y+0.05f,cam.transform.position.z);
				Limiting=true;
			}
			
			if (cam.orthographicSize<0) cam.orthographicSize=cam.orthographicSize*-1;
			if (cam.orthographicSize<0.05f) cam.orthographicSize=0.05f;
			if (cam.orthographicSize>boundSize.y) 
			{
				cam.orthographicSize=cam.orthographicSize-0.5f;
				Limiting=true;
			}
			
			break;
		case 1:
			ProjectorAlignScript projectTool=imagePlaneCamera.GetComponent<ProjectorAlignScript>();
			float fovAlign=Mathf.Atan2(imagePlane.lossyScale.z*5,(cam.transform.position-imagePlane.position).magnitude)*Mathf.Rad2Deg*2;
			if (cam.fieldOfView>fovAlign) {
				cam.fieldOfView=cam.fieldOfView-1;
				Limiting=true;
			}
			if (cam.fieldOfView<5) cam.fieldOfView=5;
			
			// The allowed target offset shrinks as the view widens: halfExtent*(1 -
			// tan(fov/2)/tan(fovAlign/2)). When fov equals fovAlign this gives 0, so no panning is
			// possible; at about half that angle roughly half the extent is free.
			float maxY=imagePlane.localScale.z*5f*(1-Mathf.Tan(cam.fieldOfView*0.5f/Mathf.Rad2Deg)/Mathf.Tan(fovAlign*0.5f/Mathf.Rad2Deg));if (maxY<0) maxY=0;
			float maxX=imagePlane.localScale.x*5f*(1-Mathf.Tan(cam.fieldOfView*0.5f/Mathf.Rad2Deg)/Mathf.Tan(fovAlign*0.5f/Mathf.Rad2Deg));if (maxY<0) maxY=0;
			if (CameraTargetPos.x>maxX)  {CameraTargetPos.x=CameraTargetPos.x-0.005f;Limiting=true;}
			if (CameraTargetPos.x<-maxX) {CameraTargetPos.x=CameraTargetPos.x+0.005f;Limiting=true;}
			if (CameraTargetPos.y>maxY) {CameraTargetPos.y=CameraTargetPos.y-0.005f;Limiting=true;}
			if (CameraTargetPos.y<-maxY) {CameraTargetPos.y=CameraTargetPos.y+0.005f;Limiting=true;}
			
			Vector3 TPos=imagePlane.parent.TransformPoint(CameraTargetPos+imagePlane.localPosition); 
			cam.transform.LookAt(TPos,-imagePlane.forward);
			break;
		case 2:
			if (cam.transform.localPosition.x<-0.15f) cam.transform.localPosition=new Vector3(-0.15f,cam.transform.localPosition.y,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.x>0.15f) cam.transform.localPosition=new Vector3(0.15f,cam.transform.localPosition.y,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.y<-0.15f) cam.transform.localPosition=new Vector3(cam.transform.localPosition.x,-0.15f,cam.transform.localPosition.z);;
			if (cam.transform.localPosition.y>0.3f) cam.transform.localPosition=new Vector3(cam.transform.localPosition.x,0.3f,cam.transform.localPosition.z);;
			
			
			if (cam.fieldOfView>90) cam.fieldOfView=90;
			if (cam.fieldOfView<7) cam.fieldOfView=7;
			break;
		
		}
		
	}
	/// <summary>
	/// Both pointer positions are mapped to world space and the camera is shifted by the opposite
	/// difference. In this orthographic view the point under the cursor therefore stays put.
	/// </summary>
	virtual public void PanView2D(){
		Camera cam=cams[CamState];
		Vector3 p1=cam.ScreenToWorldPoint(PreMousePos);
		Vector3 p2=cam.ScreenToWorldPoint(CurMousePos);
		Vector3 move=p2-p1;
		cam.transform.position=cam.transform.position-move;
		LimitCam();
	}
	/// <summary>
	/// Starts a tool drag that depends on the workflow step. In steps 0, 1 and 5 the face drag
	/// starts only with ShiftMode on and neither the right nor the middle button held, because
	/// those buttons drive the camera. Step 4 can start the stamp and liquify drags together. Other
	/// steps start nothing.
	/// </summary>
	virtual public void DragView2DBegin(){
		CaculateFaceScript script=cacuface.GetComponent<CaculateFaceScript>();
		StampControllScript script1=StampControl.GetComponent<StampControllScript>();
		LiquifyPlaneScript script2=LiquifyControl.GetComponent<LiquifyPlaneScript>();
		
		int i=this.GetComponent<FlowSetScript>().CurrentProce;
			if (i==0){
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)) script.BeginDrag();
			}else if (i==1){ //hair transfer
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)) script.BeginDrag();
			}else if (i==4){ //adjust
			if (StampControl.gameObject.activeInHierarchy) script1.BeginDrag();
			if (LiquifyControl.gameObject.activeInHierarchy) script2.BeginDrag();
			}else if (i==5){ //curv or boder
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)) script.BeginDrag();
			}
	}
	virtual public void DragView2D(){
		CaculateFaceScript script=cacuface.GetComponent<CaculateFaceScript>();
		StampControllScript script1=StampControl.GetComponent<StampControllScript>();
		LiquifyPlaneScript script2=LiquifyControl.GetComponent<LiquifyPlaneScript>();
		// The right button zooms by vertical travel, the middle button pans, and otherwise a
		// one-finger drag goes to the tool of the current step.
		if (Input.GetMouseButton(1)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(new Vector2(0,0),Midlle.y);
			
		}else if (Input.GetMouseButton(2)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(Midlle*480/Screen.width,0);
		}else if (DragFingers==1){
			int i=this.GetComponent<FlowSetScript>().CurrentProce;
			if (i==0){
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode) script.Drag();
			}else if (i==1){ //hair transfer
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode) script.Drag();
			}else if (i==4){ //adjust
			if (StampControl.gameObject.activeInHierarchy) script1.Drag();
			if (LiquifyControl.gameObject.activeInHierarchy) script2.Drag();
			}else if (i==5){ //curv or boder
			if (cacuface.gameObject.activeInHierarchy && script.ShiftMode) script.Drag();
			}
		}
		// When a second finger lands during a one-finger drag, the tool drag is ended and
		// DragFingers becomes the new count, so the next Drag event is handled as a pinch.
		if (DragFingers == 1 && Input.touchCount > 1){ //windows touch is buggy
					DragView2DEnd();
					DragFingers=Input.touchCount;
		
		} 
	}
	virtual public void DragView2DEnd(){
		CaculateFaceScript script=cacuface.GetComponent<CaculateFaceScript>();
		StampControllScript script1=StampControl.GetComponent<StampControllScript>();
		LiquifyPlaneScript script2=LiquifyControl.GetComponent<LiquifyPlaneScript>();
		
		// For mouse-button camera drags the final move is applied once more, with the 2D zoom or
		// pan helpers.
		if (Input.GetMouseButton(1)){
			ZoomView2D();
			
		}else if (Input.GetMouseButton(2)){
			PanView2D();
		}else{
			int i=this.GetComponent<FlowSetScript>().CurrentProce;
			if (i==0){
			if (cacuface.gameObject.activeInHierarchy && !Input.GetMouseButton(1)) script.EndDrag();
			}else if (i==1){ //hair transfer
			if (cacuface.gameObject.activeInHierarchy && !Input.GetMouseButton(1)) script.EndDrag();
			}else if (i==4){ //adjust
			if (StampControl.gameObject.activeInHierarchy) script1.EndDrag();
			if (LiquifyControl.gameObject.activeInHierarchy) script2.EndDrag();
			}else if (i==5){ //curv or boder
			if (cacuface.gameObject.activeInHierarchy && !Input.GetMouseButton(1)) script.EndDrag();
			}
		}
	}
	virtual public void TouchPlace(bool UpdNow){
		Vector3 point=new Vector3(0,0,0);
		// The hit point stays at zero when TouchType is 0. Hits within 0.1 of the world origin are
		// treated as misses by the checks below.
		RaycastHit rayHit=common.ClickIt(cams[CamState],0x9040);
		if (TouchType>0)point=rayHit.point;
		
		switch (TouchType) 
		{
		case 1:
			if (point.magnitude>0.1f) BrushControl.GetComponent<hairColorPaintScript>().PlaceObj(point);
			break;
		case 2:
			// The squash tool uses a ray from the mouse position rather than the hit point. UpdNow
			// chooses between PlaceObjStrUpdate and PlaceObjStr.
			Ray ray11=cams[CamState].ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			if (UpdNow)this.GetComponent<SquashMeshScript>().PlaceObjStrUpdate(ray11);
			else this.GetComponent<SquashMeshScript>().PlaceObjStr(ray11);
			break;
		case 3:
			if (point.magnitude>0.1f) this.GetComponent<FreeMoveControl>().PlaceObj(point,rayHit.normal);
			break;
		case 5:
			// Both branches pass the hit transform, so selection is attempted whether or not the
			// ray hit.
			if (point.magnitude>0.1f) this.GetComponent<ComplexControlScript>().SelectPart(rayHit.transform,UpdNow);
			else this.GetComponent<ComplexControlScript>().SelectPart(rayHit.transform,UpdNow);
			break;
		}
	}
	virtual public void ClickView2D(){
		CaculateFaceScript script=cacuface.GetComponent<CaculateFaceScript>();
		
		if (script.ShiftPickMode) script.PickLine();
	}
	virtual public void ClickView3D(){
		TouchPlace(true);
	}
	virtual public void ClickView3DFree(){
		TouchPlace(true);
	}
	/// <summary>
	/// The right and middle buttons move the camera. Otherwise the tool is applied only if the drag
	/// began on a hit (Touching), and a drag that missed does nothing in this view.
	/// </summary>
	virtual public void DragView3D(){
		if (Input.GetMouseButton(1)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(new Vector2(0,0),Midlle.y);
			
		}else if (Input.GetMouseButton(2)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(Midlle*480/Screen.width,0);
		}else if (Touching){
			TouchPlace(false);
		}
	}
	/// <summary>
	/// On release the touch is placed one last time with UpdNow true.
	/// </summary>
	virtual public void DragView3Dend(){
		
		if (Touching){
			TouchPlace(true);
		}
		
	}
	virtual public void DragView3Dfree(){
		if (Input.GetMouseButton(1)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(new Vector2(0,0),Midlle.y);
			
		}else if (Input.GetMouseButton(2)){
			Vector3 Midlle=CurMousePos-PreMousePos;
			ControllView(Midlle*480/Screen.width,0);
		}else if (Touching){
			TouchPlace(false);
		}else {
			PanView3Dfree();
		}
	}
	virtual public void DragView3DfreeEnd(){
		
		if (Touching){
			TouchPlace(true);
		}
		
	}
	
	/// <summary>
	/// Rotates cams[2]'s parent by the viewport-space delta scaled by cams[1]'s field of view. For
	/// example, half a viewport horizontally at 40 degrees gives 0.5*40*2.75 = 55 degrees.
	/// </summary>
	virtual public void PanView3Dfree(){
		Camera fixCam=cams[2];
		Camera moveCam=cams[1];
		Vector3 move0=fixCam.ScreenToViewportPoint(CurMousePos)-fixCam.ScreenToViewportPoint(PreMousePos);
		fixCam.transform.parent.eulerAngles+=new Vector3(move0.y,move0.x)*moveCam.fieldOfView*2.75f;
	}
	virtual public void PanView3DfreeB(){
		Camera fixCam=cams[2];
		Vector3 move0=fixCam.ScreenToViewportPoint(CurMousePos)-fixCam.ScreenToViewportPoint(PreMousePos);
		print(move0*1000);
		// LimitCam clamps cams[CamState], so this move is bounded only while the free view (state
		// 2) is active.
		fixCam.transform.localPosition-=new Vector3(-move0.x,move0.y,0)*fixCam.fieldOfView*0.001f;
		LimitCam();
	}
	virtual public void ZoomView3Dfree(){
		Camera fixCam=cams[2];
		Vector3 move0=fixCam.ScreenToViewportPoint(CurMousePos)-fixCam.ScreenToViewportPoint(PreMousePos);
		// Dragging the full viewport height upward multiplies the field of view by 1.6.
		fixCam.fieldOfView*=1+move0.y*0.6f;
		LimitCam();
	}
	virtual public void ZoomView3D(){
		
		Camera fixCam=cams[1];
		int speed=20;
		Vector3 move0=fixCam.ScreenToViewportPoint(CurMousePos)-fixCam.ScreenToViewportPoint(PreMousePos);
		// With speed 20 the factor is 1 + dy, so a drag of a tenth of the viewport widens the view
		// by 10%.
		fixCam.fieldOfView*=1+move0.y*0.05f*speed;
		LimitCam();
	
	}
	
	virtual public void PanView3D(){
		
		Camera fixCam=cams[1];
		int speed=20;
		Vector3 move0=fixCam.ScreenToViewportPoint(CurMousePos)-fixCam.ScreenToViewportPoint(PreMousePos);
		fixCam.transform.eulerAngles+=new Vector3(move0.y,-move0.x)*fixCam.fieldOfView*0.05f*speed;
		LimitCam();
		
	}
	
	virtual public void DragView3DBegin(){
		print("++++DragView3DBegin");
		Vector3 point=new Vector3(0,0,0);
		// The ray uses a different mask from TouchPlace's. Only the squash tool (type 2) places
		// something at drag start. Touching decides whether the rest of the drag paints or moves
		// the camera.
		if (TouchType>0)point=common.ClickIt(cams[CamState],0x9000).point;
		print(point);
		Touching= (point.magnitude>0.1f)  ;
		if (Touching){
			switch (TouchType) 
			{
				case 2:
				this.GetComponent<SquashMeshScript>().PlaceObj(point);
				break;
			}
		}
	}
	virtual public void DragView3DBeginfree(){
		Vector3 point=new Vector3(0,0,0);
		if (TouchType>0)point=common.ClickIt(cams[CamState],0x9000).point;
		Touching= (point.magnitude>0.1f)  ;
		if (Touching){
			switch (TouchType) 
			{
				case 2:
				this.GetComponent<SquashMeshScript>().PlaceObj(point);
				break;
			}
		}
	}
	/// <summary>
	/// Event-system drag callback. The deltas are taken against PreMousePos and TouchPrePos, which
	/// are updated at the end, so each event moves by the change since the previous one.
	/// </summary>
	virtual public void Drag(BaseEventData Edata){
		print("++DragEvent"+Input.touchCount);
		CurMousePos=Input.mousePosition;
	
	if (DragFingers==2){
		if (Input.touchCount==2){
			// If the previous event did not have two touches, the previous positions are re-seeded
			// to stop a jump in the delta.
			if (PreDragFingers!=2){
				for (int i=0;i<2;i++){
					TouchPrePos[i]=Input.GetTouch(i).position;
				}
			}
			for (int i=0;i<2;i++){
				TouchDetaPos[i]=Input.GetTouch(i).position-TouchPrePos[i];
				TouchPos[i]=Input.GetTouch(i).position;
				TouchPrePos[i]=Input.GetTouch(i).position;
			}
			// The summed finger deltas give the pan. The zoom is the relative delta projected on
			// the line between the fingers. For example, fingers at (100,0) and (0,0) moving +10
			// and -10 in x give a zoom of 20 (spreading zooms in).
			Vector2  Move=TouchDetaPos[0]+TouchDetaPos[1];
			float Zoom=Vector3.Dot((TouchDetaPos[0]-TouchDetaPos[1]),(TouchPos[0]-TouchPos[1]).normalized);
			ControllView(Move*480/Screen.width,Zoom*480/Screen.width);
		}
	}else if (DragFingers<2){
		
				switch (CamState) {
				case 0:
					DragView2D();
					break;
				case 1:
					DragView3D();
					break;
				case 2:
					DragView3Dfree();
					break;
				}
				
		}
		PreDragFingers=Input.touchCount;
		PreMousePos=CurMousePos;
	
}

	/// <summary>
	/// PreMousePos equals CurMousePos at the start, so the first delta is zero. A mouse drag has no
	/// touches and is counted as one finger.
	/// </summary>
	virtual public void DragBegin(BaseEventData Edata){
		print("++DragBeginEvent"+Input.touchCount);
		
		CurMousePos=Input.mousePosition;
		PreMousePos=CurMousePos;
		Draging = true;
		DragFingers=Input.touchCount;
		PreDragFingers=Input.touchCount;
		if (DragFingers==0 && Input.GetMouseButton(0)) DragFingers=1;
		
		
		if (Input.touchCount==2){
			TouchDetaPos=new Vector2[] {new Vector2(0,0),new Vector2(0,0)};
			TouchPos=new Vector2[] {Input.GetTouch(0).position,Input.GetTouch(1).position};
			TouchPrePos=new Vector2[] {Input.GetTouch(0).position,Input.GetTouch(1).position};
		}else if (Input.touchCount<2){
			switch (CamState) {
				case 0:
					DragView2DBegin();
					break;
				case 1:
					DragView3DBegin();
					break;
				case 2:
					DragView3DBeginfree();
					break;
				}
		}
		// Limiting is cleared for the duration of the drag, and DragEnd sets it again.
		Limiting=false;
	}
	virtual public void DragEnd(BaseEventData Edata){
	
	CaculateFaceScript script=cacuface.GetComponent<CaculateFaceScript>();
		
		print("++DragEndEvent"+Input.touchCount+Input.GetMouseButton(0));
		Draging = false;
		// Ending a two-finger pinch needs no tool call.
		if (Input.touchCount==2){
		}else if (Input.touchCount<2){
			switch (CamState) {
				case 0:
					DragView2DEnd();
					break;
				case 1:
					DragView3Dend();
					break;
				case 2:
					DragView3DfreeEnd();
					break;
				}
		
		}
		Limiting=true;
		PreMousePos=CurMousePos;
	}
	virtual public void PointClick(BaseEventData Edata){
		print("++PointClickEvent");
		CurMousePos=Input.mousePosition;
		PreMousePos=CurMousePos;
		// Clicks that arrive while a drag is in progress are ignored.
		if (!Draging){
			
			if (Input.touchCount==2){
				TouchDetaPos=new Vector2[] {new Vector2(0,0),new Vector2(0,0)};
				TouchPos=new Vector2[] {new Vector2(0,0),new Vector2(0,0)};
			}else if (Input.touchCount<2){
				switch (CamState) {
					case 0:
						ClickView2D();
						break;
					case 1:
						ClickView3D();
						break;
					case 2:
						ClickView3DFree();
						break;
					}
				
			}

		}
		
	}
	
	/// <summary>
	/// These toggle callbacks set TouchType only when switched on, so switching a toggle off leaves
	/// the previous mode in place. The mask panels are refreshed either way.
	/// </summary>
	virtual public void SetBrushMode(bool bol){
		if (bol) TouchType=1;
		this.SetMaskPanel();
	}
	virtual public void SetShaveMode(bool bol){
		if (bol) TouchType=1;
		this.SetMaskPanel();
	}
	
	virtual public void SetMagnitoMode(bool bol){
		if (bol) TouchType=2;
		this.SetMaskPanel();
	}
	virtual public void SetFreeMoveMode(bool bol){
		if (bol) TouchType=3;
		this.SetMaskPanel();
	}
	virtual public void SetProjectMode(bool bol){
		if (bol) TouchType=4;
		this.SetMaskPanel();
	}
	virtual public void SetMaskMode(bool bol){
		if (bol) TouchType=5;
		this.SetMaskPanel();
	}
	virtual public void SetNoTouchMode(bool bol){
		if (bol) TouchType=0;
		this.SetMaskPanel();
	}
	/// <summary>
	/// The mask panels show only in mask mode (type 5). The first panel moves to anchor 1 when the
	/// draft panel is active and to anchor 0 otherwise, so both arrays must be non-empty and
	/// PanelMaskPaintUPos needs two elements.
	/// </summary>
	virtual public void SetMaskPanel(){
		for (int i=0;i<PanelShowInMaskPaint.Length;i++) PanelShowInMaskPaint[i].gameObject.SetActive(TouchType==5);
		int Cid=0;
		if (DraftPanel.gameObject.activeInHierarchy) Cid=1;
		PanelShowInMaskPaint[0].position=PanelMaskPaintUPos[Cid].position;
	}
	virtual public void SetTyleType(float stype){
		
	}
	virtual public void SetAccType(float stype){
	}
	virtual public void SetDegradeStateFull(bool bol){
		if (bol) this.SetDegradeState(0);
	}
	virtual public void SetDegradeStateAdapt(bool bol){
		if (bol) this.SetDegradeState(1);
	}
	virtual public void SetDegradeStateLow(bool bol){
		if (bol) this.SetDegradeState(2);
	}
	/// <summary>
	/// Picking any state turns on adaptive handling in Update and applies the state at once.
	/// </summary>
	virtual public void SetDegradeState(float stype){
		
		SetAdaptingEn(true);
		DegradeState=(int)stype;
		RefreshDegradeMode();
	}
	virtual public void LoadEnv(){
		// Nothing is restored until StoreEnv has taken a snapshot.
		if (EnvStored){
		for (int i=0;i<LightParent.Length;i++) LightParent[i].gameObject.SetActive(LightParentEn[i]) ;
		RenderSettings.ambientLight=EnvAmbColor;
		}
	}
	/// <summary>
	/// Clears the flag so the current lights and ambient colour are captured again.
	/// </summary>
	virtual public void ForceStoreEnv(){
		EnvStored=false;
		StoreEnv();
	}
	virtual public void StoreEnv(){
		if (!EnvStored){
			
		for (int i=0;i<LightParent.Length;i++) LightParentEn[i]=LightParent[i].gameObject.activeSelf;
		EnvAmbColor=RenderSettings.ambientLight;
		EnvStored=true;
		}
	}
	virtual public void Main(){}
}
