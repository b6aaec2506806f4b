/*
 * Runs a numbered step flow for a Unity editing scene. The current step is kept both in
 * common.CurrentStep and in the x coordinate of this object's transform: each step handler reloads
 * common.CurrentStep from that x value and later writes the resulting step back. PreStep and
 * NextStep dispatch on the step to dialogs, camera changes, model building, lighting, rendering or
 * saving coroutines on sibling components, and several of those coroutines move the flow to
 * another step themselves. SetProceVisible then maps the step to a stage index in CurrentProce,
 * which picks the active objects and UI panels. Long work is wrapped in StartWaiting and
 * StopWaiting on WaitingLogoScript, and saving a scene is gated by the JustRead flag of
 * SaveLoadSceneScript.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI ;

/// <summary>
/// The sibling components fetched with GetComponent (AskUIScript, CameraControllScript,
/// UISwitchScript, WaitingLogoScript, SaveLoadSceneScript and the rest) must sit on this same
/// GameObject; if one is absent, the call made on it throws a NullReferenceException when its step
/// runs.
/// </summary>
[Serializable]
public class FlowSetScript : MonoBehaviour 
{
    /// <summary>
    /// Object whose CaculateFaceScript supplies PageCount and CurrentPage, and whose ShiftMode,
    /// ChangeHairOnly and showProj state this class switches as the flow moves between steps.
    /// </summary>
    public Transform cacuface ;
    public Text DebugText ;
    /// <summary>
    /// Only activated here, at step 21 in NextStep_y and at the start of JustRender2_y; the
    /// StampControllScript calls go through StampControlS instead.
    /// </summary>
    public Transform StampControl ;
    /// <summary>
    /// Supplies the StampControllScript used for ReverseInitStamp_y when returning to the model and
    /// for SetPaintMode(3) before a render is saved.
    /// </summary>
    public Transform StampControlS ;
    public Transform BrushControl ;
    public RectTransform PanelWaitOut ;
    /// <summary>
    /// Carries the ScriptJs that provides TipImage, ToggleDraftView, EditARfromRender and ARLight.
    /// </summary>
    public Transform startScript ;
    public Camera Camera3D ;
    /// <summary>
    /// Re-activated by BacktoModel_y each time the flow returns to the model.
    /// </summary>
    public Transform JsonParent ;
    /// <summary>
    /// Carries the SceneManagerScript used to unload the scene and to set the photo flags in
    /// GotoPhoto.
    /// </summary>
    public Transform startUpScript ;
     
    /// <summary>
    /// Cameras switched off by DisableAllCam and restored by EnableAllCam.
    /// </summary>
    public Camera [] CamOffInRender ;
    /// <summary>
    /// Parallel to CamOffInRender and holds each camera's enabled state saved by DisableAllCam; it
    /// needs at least as many entries as CamOffInRender, or the loops throw
    /// IndexOutOfRangeException.
    /// </summary>
    public bool [] CamOffInRenderEn ;
    
    public bool ShowFirstTimeHelp = false ;
    public RectTransform FirstTimeHelpPanel ;
    public RectTransform NextButtonTextPanel ;
    public RectTransform TitleTextPanel ;
    
    /// <summary>
    /// Stage index from 0 to 5, derived from the step by SetProceVisible and used to index each
    /// VisibleInProceScript.Visible array.
    /// </summary>
    public int CurrentProce = 0 ;
    /// <summary>
    /// Objects whose active state follows the current stage; entries without a VisibleInProceScript
    /// are left untouched.
    /// </summary>
    public Transform [] VisObjInProce ;
    
    /// <summary>
    /// RefStyleList and DelStyleList are set off and then on so that a Toggle value change, and
    /// with it any listener, happens even when the toggle was already on.
    /// </summary>
    public Toggle RefStyleList ;
    public Toggle DelStyleList ;
     
    /// <summary>
    /// Every entry is activated by SetProceVisible; those carrying a Toggle become non-interactable
    /// in stage 0 only.
    /// </summary>
    public RectTransform [] ShiftLineTool ;
    
	public virtual void Start () 
	{
	}
	/// <summary>
	/// Starts PreStepB_y without waiting for it.
	/// </summary>
	public virtual void PreStepB() 
	{
	    StartCoroutine( PreStepB_y() ); 
	}
    /// <summary>
    /// Reduced form of PreStep_y that only handles steps 4, 20 and 21. It does not write the step
    /// back to x or call SetProceVisible at the end, so only cases that move x themselves change
    /// the stored step.
    /// </summary>
    public virtual IEnumerator PreStepB_y() 
    {
        print("+++PreStep"+"+CurrentStep"+common.CurrentStep);
        // The cast truncates, so x must hold the whole step numbers this class writes; 12.0 reads
        // back as 12.
        common.CurrentStep = (int)transform.position.x ;
        switch( common.CurrentStep )
        {
            case (4):
                GetComponent<AskUIScript>().AskAction(3) ;
                break;
            // Returns from step 20 to the model: the step becomes 12 before BacktoModel_y runs, so
            // the camera position reload there, which needs step 7 or 20, is not taken, and
            // SetProceVisible inside it shows stage 5.
            case (20):
                common.proceValue = 0;
                common.proceValueM = 5f ;
                GetComponent<WaitingLogoScript>().StartWaiting() ;
                
                yield return StartCoroutine( common.WaitFrame() );
                // Chained assignment: common.CurrentStep and the local both get 12, and the local
                // is then copied into x so the step survives in the transform.
                int ccureStep20 = common.CurrentStep = 12 ;
                Vector3 Posture = transform.position ;
                Posture.x = ccureStep20 ;
                transform.position = Posture ;
                yield return StartCoroutine( BacktoModel_y() ) ;
                GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
                GetComponent<UISwitchScript>().SwitchUIR( new int[]{0} );
                GetComponent<CameraControllScript>().FitCamPhoto();
                yield return StartCoroutine( common.WaitFrame() );
                GetComponent<WaitingLogoScript>().StopWaiting("BacktoModel_y") ;
                break;
            // Waits for BacktoModel_y while the step is still 21, then stores step 3 both in
            // common.CurrentStep and in x.
            case (21):
                yield return StartCoroutine( BacktoModel_y() ) ;
                int ccureStep21 = common.CurrentStep = 3 ;
                Vector3 Posture1 = transform.position ;
                Posture1.x = ccureStep21 ;
                transform.position = Posture1 ;
                break;    
        }
    }
    
	public virtual void PreStep() 
	{
	    StartCoroutine( PreStep_y() ); 
	}
    /// <summary>
    /// Backward navigation. Reloads the step from x, runs the case for it, then writes whatever
    /// common.CurrentStep holds afterwards back to x and refreshes the stage, so cases that change
    /// the step are persisted. For example, step 12 goes through BackToCamera_y, ends at 2, and
    /// shows stage 0.
    /// </summary>
    public virtual IEnumerator PreStep_y() 
    {
        print("+++PreStep"+"+CurrentStep"+common.CurrentStep);
        common.CurrentStep = (int)transform.position.x ;
        switch( common.CurrentStep )
        {
            case (3):
                GetComponent<AskUIScript>().AskAction(2) ;
                break;
            case (4):
                GetComponent<AskUIScript>().AskAction(3) ;
                break;
            // Step 7 goes back to the model with common.CurrentStep still 7, so BacktoModel_y
            // reloads the saved 3D camera position before the step becomes 3.
            case (7):
                yield return StartCoroutine( BacktoModel_y() ) ;
                int ccureStep7 = common.CurrentStep = 3 ;
                Vector3 Posture = transform.position ;
                Posture.x = ccureStep7 ;
                transform.position = Posture ;
                GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
                GetComponent<CameraControllScript>().FitCamPhoto();
                // Points the tip image at target 1 once the flow is back at step 3.
                startScript.GetComponent<ScriptJs>().TipImage.GetComponent<ShowTipScript>().TargetID = 1 ;
            
                break;
            case (8):
                GetComponent<AskUIScript>().AskAction(2) ;
                break;
            // BackToCamera_y sets step 2 before it awaits, so the write-back below stores 2.
            case (12):      
                yield return StartCoroutine( BackToCamera_y () ) ;
                break;
            case (16):
                GetComponent<AskUIScript>().AskAction(7) ;
                break;
            case (17):
                startScript.GetComponent<ScriptJs>().EditARfromRender() ;
                break;
            case (20):
                common.proceValue = 0;
                common.proceValueM = 5f ;
                GetComponent<WaitingLogoScript>().StartWaiting() ;
                
                yield return StartCoroutine( common.WaitFrame() );
                int ccureStep20 = common.CurrentStep = 12 ;
                Vector3 Posture20 = transform.position ;
                Posture20.x = ccureStep20 ;
                transform.position = Posture20 ;
                yield return StartCoroutine( BacktoModel_y() ) ;
                GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
                GetComponent<CameraControllScript>().FitCamPhoto();
                GetComponent<UISwitchScript>().SwitchUIR( new int[]{0} );
                yield return StartCoroutine( common.WaitFrame() );
                GetComponent<WaitingLogoScript>().StopWaiting("BacktoModel_y") ;
                break;
            case (21):
                yield return StartCoroutine( BacktoModel_y() ) ;
                int ccureStep21 = common.CurrentStep = 3 ;
                Vector3 Posture1 = transform.position ;
                Posture1.x = ccureStep21 ;
                transform.position = Posture1 ;
                break;
            // Any step without a case, for example 2, only opens dialog 2 and is written back
            // unchanged.
            default:
                GetComponent<AskUIScript>().AskAction(2) ;
                break;
        }
        
        // Runs after every case, including those that set x themselves; the value is then simply
        // written again.
        int cPreS = common.CurrentStep;
        Vector3 Posture2 = transform.position ;
        Posture2.x = cPreS ;
        transform.position = Posture2 ;
        SetProceVisible();
        
    }
    
	/// <summary>
	/// Only copies the step from x into common.CurrentStep; it neither dispatches nor updates the
	/// stage.
	/// </summary>
	public virtual void NextStepB() 
	{
	    common.CurrentStep = (int)transform.position.x ;
	}
	public virtual void NextStep() 
	{
	    StartCoroutine( NextStep_y() ); 
	}
    /// <summary>
    /// Forward navigation, built like PreStep_y: reload the step from x, run its case, write the
    /// possibly changed step back and refresh the stage. Cases 2 and 12 await coroutines that move
    /// the step (to 12 and to 20), so the write-back happens only after those finish.
    /// </summary>
    public virtual IEnumerator NextStep_y() 
    {
        print("+++NextStep"+"+CurrentStep"+common.CurrentStep);
        common.CurrentStep = (int)transform.position.x ;
        switch( common.CurrentStep  )
        {
            case (3):
                GetComponent<AskUIScript>().AskAction(1) ;
                cacuface.GetComponent<CaculateFaceScript>().showProj( false );
                break;
            case (4):
                GetComponent<HairModifyScript>().SelectNothing();
                GetComponent<AskUIScript>().AskAction(4) ;
                break;
            case (7):
                GetComponent<HairModifyScript>().SelectNothing();
                GetComponent<AskUIScript>().AskAction(4) ;
                break;
            // GetCamOnly_y sets step 12 before awaiting TestGetCamOnly_y, so the flow lands on
            // stage 5.
            case (2):      
                yield return StartCoroutine( GetCamOnly_y () ) ;
                break;
            // GetLightEdit_y ends by setting step 20, which the write-back below stores and maps
            // to stage 3.
            case (12):      
                yield return StartCoroutine( GetLightEdit_y () ) ;
                break;
            case (16):
                GetComponent<AskUIScript>().AskAction(12) ;
                break;
            case (17):
                SaveRender() ;
                break;
            // JustRender is started without waiting, so the write-back and SetProceVisible run in
            // this frame, before JustRender passes its first end-of-frame wait.
            case (20):
                StartCoroutine( JustRender( 1 ) ) ;
                break;
            // The stamp object is activated before the render dialog starts; like step 20, the
            // render coroutine is not awaited.
            case (21):
                StampControl.gameObject.SetActive( true );
                StartCoroutine( JustRender( 3 ) ) ;
                break;
        }
        int cNexS = common.CurrentStep;
        Vector3 Posture = transform.position ;
        Posture.x = cNexS ;
        transform.position = Posture ;
        SetProceVisible();
    }
    
    /// <summary>
    /// Sets step 2 in common.CurrentStep and x first, then waits for
    /// CaculateFaceScript.BackToGetCam_y.
    /// </summary>
    public virtual IEnumerator BackToCamera_y () 
    {
        CaculateFaceScript cacufaceS = cacuface.GetComponent<CaculateFaceScript>();
        int cgetLigh = common.CurrentStep = 2 ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
        yield return StartCoroutine( cacufaceS.BackToGetCam_y() );
    }
    
    /// <summary>
    /// Maps common.CurrentStep to CurrentProce, sets each tracked object active from its Visible
    /// entry for that stage, switches the main, title and next-button panels for the stage, and
    /// updates the shift-line tools.
    /// </summary>
    public virtual void SetProceVisible() 
    {
        print("+++++SetProceVisible" + common.CurrentStep);
        // Steps 2 and unknown steps map to stage 0, 3 to 1, 4 and 7 to 2, 20 and 21 to 3, 16 and
        // 17 to 4, and 12 to 5.
        switch( common.CurrentStep  )
        {
            case (2):
                CurrentProce = 0 ;
                break;
            case (3):
                CurrentProce = 1 ;
                break;
            case (4):
                CurrentProce = 2 ;
                break;
            case (7):
                CurrentProce = 2 ;
                break;
            case (12):
                CurrentProce = 5 ;
                break;
            case (16):
                CurrentProce = 4 ;
                break;
            case (17):
                CurrentProce = 4 ;
                break;
            case (20):
                CurrentProce = 3 ;
                break;
            case (21):
                CurrentProce = 3 ;
                break;
            default:
                print("++?"+common.CurrentStep);
                CurrentProce = 0 ;
                break;
        }
        print("++++CurrentProce"+CurrentProce);
        // Each Visible array must have more entries than CurrentProce, so at least 6 for stage 5,
        // or the lookup throws IndexOutOfRangeException.
        for( int cs = 0 ; cs < VisObjInProce.Length ; cs++ )
        {
            VisibleInProceScript cViis = VisObjInProce[cs].GetComponent<VisibleInProceScript>() ;
            if( cViis != null )
            {
                VisObjInProce[cs].gameObject.SetActive( cViis.Visible[CurrentProce] );
                print("++"+VisObjInProce[cs].gameObject.name+cViis.Visible[CurrentProce]);
            }
        }
        
        // Chooses main, title and next-button panel indices per stage; for example, stage 2 shows
        // main 3, title 1 and next-button 4, while stage 5 reuses main 1 and title 0 with
        // next-button 5.
        switch( CurrentProce )
        {
            case (0):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{1} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{0});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{0});
                break;
            case (1):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{1} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{0});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
                break;
            case (2):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{3} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{4});
                break;
            case (3):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{3} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{2});
                break;
            case (4):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{5} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{2});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
                break;
            case (5):
                GetComponent<UISwitchScript>().SwitchUI( new int[]{1} );
                TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{0});
                NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{5});
                break;
        }
        // Activates all tools regardless of stage; only the Toggle's interactable flag depends on
        // the stage.
        for( int c1 = 0 ; c1 < ShiftLineTool.Length ; c1++ )
        {
            Toggle cto = ShiftLineTool[c1].GetComponent<Toggle>() ;
            ShiftLineTool[c1].gameObject.SetActive( true );
            if( cto != null )
            {
                cto.interactable = !( CurrentProce == 0 ) ;
            }
        }
        print("++++F+SetProceVisible");
    }
    
    /// <summary>
    /// Title panel 3 for true and title panel 1 for false; panel 1 is also the one SetProceVisible
    /// shows for stages 2 and 3.
    /// </summary>
    public virtual void ShowDraftText( bool bol ) 
    {
        if( bol )
        {
            TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
        }
        else
        {
            TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
        }
    }
    
	public virtual void Update () 
	{
	}
    
	/// <summary>
	/// Stores each camera's current enabled flag, then disables it. A second call before
	/// EnableAllCam records false for every camera, so the later restore leaves them all off; calls
	/// must alternate.
	/// </summary>
	public virtual void DisableAllCam () 
	{
	    int c1 ;
	    for(c1 = 0 ; c1 < CamOffInRender.Length; c1++ ) {
            CamOffInRenderEn[c1] = CamOffInRender[c1].enabled ;
	        CamOffInRender[c1].enabled = false ;
	    }
	}
    
	/// <summary>
	/// Restores the flags stored by the last DisableAllCam; a camera that was already off stays
	/// off.
	/// </summary>
	public virtual void EnableAllCam () 
	{
	    int c1 ;
	    for(c1 = 0 ; c1 < CamOffInRender.Length; c1++ ) {
	        CamOffInRender[c1].enabled = CamOffInRenderEn[c1] ;
	    }
	}
    
	/// <summary>
	/// Shows the waiting logo and unloads the scene through SceneManagerScript.
	/// </summary>
	public virtual void BackToExit () 
	{
	    GetComponent<WaitingLogoScript>().StartWaiting();
	    // Sets CacuTime 20000 seconds after the current time.
	    common.CacuTime = Time.time + 20000 ;
	    startUpScript.GetComponent<SceneManagerScript>().unload("true");
	}
    
	/// <summary>
	/// Non-waiting form of BacktoModel2_y: BacktoModel_y is only started, so its first frame runs,
	/// and the camera switch, fit and tip target run while the rest of it is still pending.
	/// </summary>
	public virtual void BacktoModel1 () 
	{
        int cbacBackGotoModel2 = common.CurrentStep = 12 ;
        Vector3 Posture = transform.position ;
        Posture.x = cbacBackGotoModel2 ;
        transform.position = Posture ;
        StartCoroutine( BacktoModel_y() ) ;
        GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
        GetComponent<CameraControllScript>().FitCamPhoto();
        startScript.GetComponent<ScriptJs>().TipImage.GetComponent<ShowTipScript>().TargetID = 1 ;
	}
    /// <summary>
    /// Sets step 12, waits for BacktoModel_y to finish, then switches to camera 0, fits it to the
    /// photo and points the tip image at target 1.
    /// </summary>
    public virtual IEnumerator BacktoModel2_y () 
    {
        int cbacBackGotoModel2 = common.CurrentStep = 12 ;
        Vector3 Posture = transform.position ;
        Posture.x = cbacBackGotoModel2 ;
        transform.position = Posture ;
        yield return StartCoroutine( BacktoModel_y() ) ;
        GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
        GetComponent<CameraControllScript>().FitCamPhoto();
        startScript.GetComponent<ScriptJs>().TipImage.GetComponent<ShowTipScript>().TargetID = 1 ;
    }
    /// <summary>
    /// Returns the scene to model view. It reloads the saved 3D camera position only for steps 7
    /// and 20, shows one or two UI entries depending on the page count, resets the 3D state, awaits
    /// the stamp reversal, sets the face script's shift and completion flags, copies the solved
    /// image-plane material, unbakes all suits, refreshes the stage, and awaits saving all outline
    /// positions.
    /// </summary>
    public virtual IEnumerator BacktoModel_y () 
    {
        print("++++BacktoModel");
        // Callers that set step 12 beforehand (BacktoModel1, BacktoModel2_y and case 20 of both
        // PreStep routines) skip this reload.
        if( common.CurrentStep == 7 || common.CurrentStep == 20 )
        {
            yield return StartCoroutine( GetComponent<TimeSlider>().TryLoadPosCam3D_y(0) );
        }
        GetComponent<CameraControllScript>().SetAdaptingEn( false );
        JsonParent.gameObject.SetActive( true );
        GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
        GetComponent<CameraControllScript>().FitCamPhoto();
        CaculateFaceScript cacufaceS = cacuface.GetComponent<CaculateFaceScript>();
        // A single page shows UI entry 0 only; any other count, including 0, shows entries 0 and
        // 1.
        if( cacufaceS.PageCount == 1  )
        {
            GetComponent<UISwitchScript>().SwitchUIR( new int[]{0} );
        }
        else
        {
            GetComponent<UISwitchScript>().SwitchUIR( new int[]{0,1} );
        }
        cacufaceS.Reset3D();
        // Assigns a fixed layer mask to the first camera in the controller's cams array.
        GetComponent<CameraControllScript>().cams[0].cullingMask = 131602 ;
        // Not awaited, so image saving and release continue while the stamp reversal below runs.
        StartCoroutine( GetComponent<RenderImageScript>().SaveImageAndRelease() );
        yield return StartCoroutine( StampControlS.GetComponent<StampControllScript>().ReverseInitStamp_y() );
        cacufaceS.ShiftMode = true ;
        cacufaceS.ProceCameraComplete = true ;
        cacufaceS.imagePlane.GetComponent<Renderer>().sharedMaterial = cacufaceS.SolvedImagePlane.GetComponent<Renderer>().sharedMaterial;
        GetComponent<SuitSlotScript>().UnbakeAll() ;
        // Uses whatever step the caller stored; with step 12 this shows stage 5.
        SetProceVisible();
        yield return StartCoroutine( cacufaceS.SaveAllOutLinePos() );
        GetComponent<UISwitchScript>().SwitchUI( new int[]{1} );
             
    }
    
    
    
	/// <summary>
	/// Sets step 12 in common.CurrentStep and x before waiting for TestGetCamOnly_y, so the
	/// caller's write-back keeps 12.
	/// </summary>
	public virtual IEnumerator GetCamOnly_y () 
	{
	    common.proceValue = 0;
        common.proceValueM = 15;
        int cgetLigh = common.CurrentStep = 12 ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
	    yield return StartCoroutine( cacuface.GetComponent<CaculateFaceScript>().TestGetCamOnly_y () );
	}
    
    public virtual void SaveRender()
    {
        StartCoroutine( SaveRender_y() );
    }
    /// <summary>
    /// Shows the waiting logo, reloads the saved 3D camera position 1, saves the current page once,
    /// switches the stamp paint mode to 3, and after an end-of-frame wait starts
    /// SaveImageGotoFilter without waiting for it.
    /// </summary>
    public virtual IEnumerator SaveRender_y() 
    {
	    common.proceValue = 0;
        common.proceValueM = 5f ;
        
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        common.proceValue += 1 ;
        yield return StartCoroutine( GetComponent<TimeSlider>().TryLoadPosCam3D_y(1) );
        common.CacuTime = Time.time + 20000 ;
        // Saves only while JustRead is false and then sets it, so a repeated call does not save
        // again until JustRead is cleared, as GetLightEdit_y does.
        if( GetComponent<SaveLoadSceneScript>().JustRead == false )
        {
            GetComponent<SaveLoadSceneScript>().SaveScene( cacuface.GetComponent<CaculateFaceScript>().CurrentPage );
            GetComponent<SaveLoadSceneScript>().JustRead = true ;
        }
        StampControlS.GetComponent<StampControllScript>().SetPaintMode(3) ;
        common.proceValue += 1 ;
        // Lets the current frame finish rendering before the image is captured and passed on.
        yield return new WaitForEndOfFrame() ;
        StartCoroutine( GetComponent<RenderImageScript>().SaveImageGotoFilter() );
    }
      
    /// <summary>
    /// Saves the model JSON at most once, guarded by common.AvatarSaved, then sets common.Asking
    /// through WaitOutOn and calls SDK.ActivateShowSuitListView.
    /// </summary>
    public virtual IEnumerator GetNewSuit_y() 
    {
        common.CacuTime = Time.time ;
        if( common.AvatarSaved == false )
        {
            common.CacuTime = Time.time ;
            print("++++++++++++SaveModelJson");
            yield return StartCoroutine( GetComponent<SaveModelScript>().SaveModelJson() );
            common.AvatarSaved = true ;
        }
        WaitOutOn() ;
        print("++++++++++++SDK.ActivateShowSuitListView()");
        SDK.ActivateShowSuitListView () ;
    }
    
    /// <summary>
    /// Switches on the first accessory toggle and shows the waiting logo before GetNewSuit_y
    /// starts.
    /// </summary>
    public virtual void StartGetNewSuit() 
    {
        common.CacuTime = Time.time ;
	    common.proceValue = 0;
        common.proceValueM = 10f;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        GetComponent<SuitSlotScript>().AccButtons[0].GetComponent<Toggle>().isOn = true ;
        StartCoroutine ( GetNewSuit_y() ) ;
    }
    
    /// <summary>
    /// With fsave true it starts the suit save through StartSaveSuit(true); otherwise it unloads
    /// the scene directly. Shift mode and projection are turned off in both cases.
    /// </summary>
    public virtual void SaveSuitAndExit(bool fsave) 
    {
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        cacuface.GetComponent<CaculateFaceScript>().showProj( false );
        common.CacuTime = Time.time + 20000 ;
        common.proceValue = 0;
        common.proceValueM = 10f;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        if( fsave )
        {
            GetComponent<SaveLoadSuitJSScript>().StartSaveSuit( true );
        }
        else
        {
            startUpScript.GetComponent<SceneManagerScript>().unload("true");
        }
    }
    
    /// <summary>
    /// Saves the model JSON once, saves the scene pages, runs SaveSuitProce with fsave, advances
    /// proceValue over 10 frames, waits for the logo to stop, and opens dialog 8.
    /// </summary>
    public virtual IEnumerator SaveSuitAndGotoPhoto_y( bool fsave ) 
    {
        common.Rendering = false ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return new WaitForEndOfFrame() ;
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        print("+++before save model"+common.AvatarSaved+"++++++++++++++++++");
        if( common.AvatarSaved == false )
        {
            common.CacuTime = Time.time ;
            yield return StartCoroutine( GetComponent<SaveModelScript>().SaveModelJson() );
            common.AvatarSaved = true ;
        }
        int PageCount = (cacuface.GetComponent<CaculateFaceScript>().PageCount);
        // Pages are saved unless PicturePath is an array of exactly one empty string; a null
        // PicturePath makes the inner test false, so the pages are saved.
        if( (common.PicturePath != null && common.PicturePath.Length == 1 && common.PicturePath[0] == string.Empty) == false )
        {
            for(int ii = 0 ; ii < PageCount ; ii++)
            {
                // With several pages every page is saved; with one page it is saved only while
                // JustRead is false. A PageCount of 0 saves nothing.
                if( PageCount>1 || (GetComponent<SaveLoadSceneScript>().JustRead==false) )
                {
                    GetComponent<SaveLoadSceneScript>().SaveScene( ii );
                }
            }
            // JustRead is set only in the single-page case, so with several pages it keeps its
            // previous value.
            if( PageCount==1 )
            {
                GetComponent<SaveLoadSceneScript>().JustRead = true ;
            }
        }
        
        yield return new WaitForEndOfFrame() ;
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        cacuface.GetComponent<CaculateFaceScript>().showProj( false );
        common.CacuTime = Time.time + 20000 ;
        common.proceValue = 0;
        common.proceValueM = 10;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine(GetComponent<SaveLoadSuitJSScript>().SaveSuitProce( false , fsave )) ;
        // Adds 1 to proceValue on each of 10 frames before the waiting logo is stopped.
        for(int ii = 0 ; ii < 10 ; ii++)
        {
            common.proceValue += 1;
            yield return new WaitForEndOfFrame() ;
        }
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("SaveSuitAndGotoPhoto")) ;
        GetComponent<AskUIScript>().AskAction( 8 ) ;
    }
    
    /// <summary>
    /// Only sets the flash flag from bol and raises GotoPhotob on SceneManagerScript; the scene
    /// change itself is left to that component.
    /// </summary>
    public virtual void GotoPhoto(bool bol) 
    {
	    // GetComponent on this object returns a FlowSetScript here, normally this one, so this
	    // reads this instance's startUpScript.
	    Transform SMSript = GetComponent<FlowSetScript>().startUpScript ;
	    SMSript.GetComponent<SceneManagerScript>().actFlashPhotob = bol ;
        SMSript.GetComponent<SceneManagerScript>().GotoPhotob = true ;
    }
    
    /// <summary>
    /// Like the model part of SaveSuitAndGotoPhoto_y, but every page is saved without the
    /// PicturePath or JustRead checks, JustRead is then set, and the flow ends by clearing the hair
    /// selection and opening dialog 4.
    /// </summary>
    public virtual IEnumerator SaveModelAndRender_y() 
    {
	    common.proceValue = 0;
        common.proceValueM = 861;
        common.Rendering = false ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return new WaitForEndOfFrame() ;
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        print("+++before save model"+common.AvatarSaved+"++++++++++++++++++");
        if( common.AvatarSaved == false )
        {
            common.CacuTime = Time.time ;
            yield return StartCoroutine( GetComponent<SaveModelScript>().SaveModelJson() );
            common.AvatarSaved = true ;
        }
        int PageCount = (cacuface.GetComponent<CaculateFaceScript>().PageCount);
        for(int ii = 0 ; ii < PageCount ; ii++)
        {
            GetComponent<SaveLoadSceneScript>().SaveScene( ii );
        }
        GetComponent<SaveLoadSceneScript>().JustRead = true ;
        yield return new WaitForEndOfFrame() ;
        GetComponent<HairModifyScript>().SelectNothing();
        GetComponent<AskUIScript>().AskAction(4) ;
    }
    
	/// <summary>
	/// Builds the model and light with ChangeHairOnly set, saves the 3D camera position 1 and the
	/// current page, moves to step 20, enables the hair tool panel, shows the draft camera,
	/// refreshes the style list, then fits the camera, stores the environment, re-enables adapting
	/// and stops the waiting logo.
	/// </summary>
	public virtual IEnumerator GetLightEdit_y() 
	{
        print("++++GetLightEdit");
	    common.proceValue = 0;
        common.proceValueM = 245 +26 ;
        
        GetComponent<CameraControllScript>().SetAdaptingEn( false );
        // JustRead is cleared first, so the later check saves the current page unless a routine
        // awaited in between sets it again.
        GetComponent<SaveLoadSceneScript>().JustRead = false ;
        common.Rendering = false ;
        cacuface.GetComponent<CaculateFaceScript>().showProj( false );
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        GetComponent<HairModifyScript>().ShowingMagnet(false);
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        cacuface.GetComponent<CaculateFaceScript>().ChangeHairOnly = true ;
        print("---------getm"+common.proceValue);
        common.CacuTime = Time.time ;
        GetComponent<TimeSlider>().FitBias() ;
        yield return StartCoroutine( cacuface.GetComponent<CaculateFaceScript>().GetModelAndLight_y() );
        common.proceValue += 1 ;
        GetComponent<TimeSlider>().TrySavePosCam3D( 1 );
        GetComponent<SuitSlotScript>().FitAllAccs() ;
        print("---------render"+common.proceValue);
        common.CacuTime = Time.time ;
        yield return new WaitForSeconds( .1f );
        
        if( GetComponent<SaveLoadSceneScript>().JustRead == false )
        {
            GetComponent<SaveLoadSceneScript>().SaveScene( cacuface.GetComponent<CaculateFaceScript>().CurrentPage );
        }
        GetComponent<SaveLoadSceneScript>().JustRead = true ;
        // Step 20 is set here but copied into x only after the style list refresh; until then x
        // still holds the old step.
        common.CurrentStep = 20 ;
        GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{2});
        GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
        yield return StartCoroutine( common.WaitFrame() );
        GetComponent<HairModifyScript>().ShowPanelTool( true );
        GetComponent<HairModifyScript>().HairModifyToggleSwitch( 0 );
        common.CacuTime = Time.time ;
        yield return StartCoroutine( GetComponent<CameraControllScript>().ShowDraftCamera_y( true, false ) );
        GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
        // The off-then-on toggle is split around SwitchUIR(-1), so the list's value change happens
        // after that panel switch.
        RefStyleList.isOn = false ;
        GetComponent<UISwitchScript>().SwitchUIR(new int[]{-1});
        RefStyleList.isOn = true ;
        common.proceValue += 1 ;
        yield return new WaitForEndOfFrame();
        int cgetLigh = common.CurrentStep  ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
        GetComponent<CameraControllScript>().FitCamPhoto();
        GetComponent<CameraControllScript>().ForceStoreEnv();
        GetComponent<CameraControllScript>().SetAdaptingEn( true );
        GetComponent<CameraControllScript>().RefreshDegradeMode();
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("GetLightEdit_y")) ;
	}
    
	/// <summary>
	/// Same model and light preparation as GetLightEdit_y, followed by BeforeRender_y, re-adding
	/// the light events, one frame, and RenderImage_y; it ends on camera 0 at step 16.
	/// </summary>
	public virtual IEnumerator GetLightRender () 
	{
        print("++++GetLightRender");
        GetComponent<CameraControllScript>().SetAdaptingEn( false );
	    common.proceValue = 0;
        // proceValueM depends on SuitSlotScript.HasLight: 344 with it, 149 without.
        if( GetComponent<SuitSlotScript>().HasLight  )
        {
            common.proceValueM = 344 ;
        }
        else
        {
            common.proceValueM = 149;
        }
        common.Rendering = false ;
        cacuface.GetComponent<CaculateFaceScript>().showProj( false );
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        GetComponent<HairModifyScript>().ShowingMagnet(false);
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        cacuface.GetComponent<CaculateFaceScript>().ChangeHairOnly = true ;
        print("---------getm"+common.proceValue);
        common.CacuTime = Time.time ;
        GetComponent<TimeSlider>().FitBias() ;
        yield return StartCoroutine( cacuface.GetComponent<CaculateFaceScript>().GetModelAndLight_y() );
        common.proceValue += 1 ;
        GetComponent<TimeSlider>().TrySavePosCam3D( 1 );
        GetComponent<SuitSlotScript>().FitAllAccs() ;
        print("---------render"+common.proceValue);
        common.CacuTime = Time.time ;
        yield return new WaitForSeconds( .1f );
        
        if( GetComponent<SaveLoadSceneScript>().JustRead == false )
        {
            GetComponent<SaveLoadSceneScript>().SaveScene( cacuface.GetComponent<CaculateFaceScript>().CurrentPage );
        }
        GetComponent<SaveLoadSceneScript>().JustRead = true ;
        
        common.proceValue += 1 ;
        yield return StartCoroutine( GetComponent<RenderImageScript>().BeforeRender_y() );
        GetComponent<AdjustLightScript>().ReAddEvents();
        common.CacuTime = Time.time ;
        yield return new WaitForEndOfFrame() ;
        yield return StartCoroutine( GetComponent<RenderImageScript>().RenderImage_y() );
        GetComponent<UISwitchScript>().SwitchUIR(new int[]{-1});
        GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
        
        // The step is set only after rendering, so any code reading x during the render still sees
        // the earlier step.
        int cgetLigh = common.CurrentStep = 16 ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
        GetComponent<CameraControllScript>().SetAdaptingEn( true );
        GetComponent<CameraControllScript>().ForceStoreEnv();
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("GetLightRender")) ;
        yield return new WaitForEndOfFrame();
	}
    
    
	/// <summary>
	/// Turns shift mode off, waits a frame, switches on the first accessory toggle, waits another
	/// frame and opens dialog 5. The fmode argument is not read.
	/// </summary>
	public virtual IEnumerator JustRender( int fmode ) 
	{
        common.Rendering = false ;
        yield return new WaitForEndOfFrame() ;
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        print("---------getm");
        common.CacuTime = Time.time ;
        GetComponent<SuitSlotScript>().AccButtons[0].GetComponent<Toggle>().isOn = true ;
        yield return new WaitForEndOfFrame() ;
        GetComponent<AskUIScript>().AskAction ( 5 ) ;
    }
    
	/// <summary>
	/// Marks common.RenderWaiting for its whole run. With fsave true it switches on the accessory
	/// toggle and awaits SaveSuitProce(false, true), then advances proceValue over 10 frames and
	/// opens dialog 10 or 16 depending on HasLight.
	/// </summary>
	public virtual IEnumerator JustRender1_y( int fmode , bool fsave ) 
	{
        common.RenderWaiting = true ;
        print("++++JustRender1"+fsave);
        common.proceValue = 0;
        common.proceValueM = 20;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        
        if( fsave )
        {
            GetComponent<SuitSlotScript>().AccButton.GetComponent<Toggle>().isOn = true ;
            yield return StartCoroutine(GetComponent<SaveLoadSuitJSScript>().SaveSuitProce( false , true ));
        }
        
        common.CacuTime = Time.time + 20000 ;
        for(int i = 0 ; i < 10 ; i++)
        {
            common.proceValue += 1;
            yield return new WaitForEndOfFrame() ;
        }
        // With a light, proceValueM becomes 1145 when common.isIos is set and 500 otherwise;
        // without one it becomes 50.
        if( GetComponent<SuitSlotScript>().HasLight  )
        {
            GetComponent<AskUIScript>().AskAction ( 10 ) ;
            if(common.isIos) common.proceValueM = 1145 ;
            else common.proceValueM = 50*10;
        }
        else
        {
            GetComponent<AskUIScript>().AskAction ( 16 ) ;
            common.proceValueM = 50;
        }
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("JustRender1_y")) ;
        common.RenderWaiting = false ;
    }
    
    /// <summary>
    /// Marks common.RenderWaiting, activates the stamp object, refreshes the style list, makes sure
    /// the draft view is on, hides the projection and tools, prepares and renders the image, and
    /// ends on camera 0. The fsave and ssave arguments are not read.
    /// </summary>
    public virtual IEnumerator JustRender2_y( int fmode , bool fsave , bool ssave ) 
    {
        print("++++JustRender2");
        common.RenderWaiting = true ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( common.HoldFrame() );
        StampControl.gameObject.SetActive( true );
        
        common.proceValue = 0;
        // Off then on so the style list's value change happens even if it was already on.
        DelStyleList.isOn = false ;
        DelStyleList.isOn = true ;
        yield return StartCoroutine( common.HoldFrame() );
        Toggle DraftToggle = GetComponent<FlowSetScript>().startScript.GetComponent<ScriptJs>().ToggleDraftView;
        // Only when the draft view was off: it is switched on, then the routine waits half a
        // second and 10 held frames, plus 40 more when common.isIos is set.
        if( DraftToggle.isOn == false )
        {
            DraftToggle.isOn = true ;
            yield return new WaitForSeconds(.5f);
            for(int ii = 0 ; ii < 10 ; ii++)
            {
                yield return StartCoroutine( common.HoldFrame() );
            }
            if( common.isIos )
            {
                for(int ii = 0 ; ii < 40 ; ii++)
                {
                    yield return StartCoroutine( common.HoldFrame() );
                }
            }
        }
            
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        cacuface.GetComponent<CaculateFaceScript>().showProj( false );
        GetComponent<HairModifyScript>().ShowingMagnet(false);
        GetComponent<HairModifyScript>().ShowingFreeMove(false);
        GetComponent<AdjustLightScript>().SetLightPanelParent(true);
        
        common.Rendering = false ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( common.HoldFrame() );
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        GetComponent<SuitSlotScript>().FitAllAccs() ;
        print("---------render");
        common.CacuTime = Time.time ;
        yield return new WaitForSeconds( .1f );
        // An fmode of 2 or more ends at step 17 with UI entry 2; any smaller value ends at step 16
        // with UI entry -1.
        if( fmode>= 2 )
        {
            
            GetComponent<UISwitchScript>().SwitchUIR(new int[]{2});
            int cgetLigh = common.CurrentStep = 17 ;
            Vector3 Posture = transform.position ;
            Posture.x = cgetLigh ;
            transform.position = Posture ;
        }
        else
        {
            GetComponent<UISwitchScript>().SwitchUIR(new int[]{-1});
            int cgetLigh = common.CurrentStep = 16 ;
            Vector3 Posture = transform.position ;
            Posture.x = cgetLigh ;
            transform.position = Posture ;
        }
        
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( GetComponent<RenderImageScript>().BeforeRender_y() );
        yield return StartCoroutine( common.HoldFrame() );
        // The current page is saved only while JustRead is false; unlike the other render paths,
        // JustRead is not set afterwards.
        if( GetComponent<SaveLoadSceneScript>().JustRead == false )
        {
            GetComponent<SaveLoadSceneScript>().SaveScene( cacuface.GetComponent<CaculateFaceScript>().CurrentPage );
        }
        GetComponent<AdjustLightScript>().ReAddEvents();
        common.CacuTime = Time.time ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( GetComponent<RenderImageScript>().RenderImage_y() );
        GetComponent<CameraControllScript>().SwitchCamera( (float)0 );
        yield return StartCoroutine( common.HoldFrame() );
        GetComponent<CameraControllScript>().FitCamPhoto();
        
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("JustRender2_y")) ;
        common.RenderWaiting = false ;
    }
    
    /// <summary>
    /// Shorter render path from editing: prepares and renders the image, then records step 17
    /// without touching the UI switches or the stage.
    /// </summary>
    public virtual IEnumerator EditToRender()
    {
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        cacuface.GetComponent<CaculateFaceScript>().ShiftMode = false ;
        common.Rendering = false ;
        yield return StartCoroutine( GetComponent<RenderImageScript>().BeforeRender_y() );
        yield return StartCoroutine( common.HoldFrame() );
        GetComponent<AdjustLightScript>().ReAddEvents();
        yield return StartCoroutine( GetComponent<RenderImageScript>().RenderImage_y() );
        int cgetLigh = common.CurrentStep = 17 ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
    }
    
	/// <summary>
	/// Shows tip 6 on page 0, builds the model and light with ChangeHairOnly off, switches to
	/// camera 2, loads the default hair, fits and lists the accessories, moves to step 7, applies
	/// the AR light and stops the waiting logo.
	/// </summary>
	public virtual IEnumerator CreateModel() 
	{
	    common.proceValue = 0;
        common.proceValueM = 479 ;
        
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( common.HoldFrame() );
        GetComponent<TimeSlider>().SwitchPageAll(0) ;
        startScript.GetComponent<ScriptJs>().TipImage.GetComponent<ShowTipScript>().TargetID = 6 ;
        startScript.GetComponent<ScriptJs>().TipImage.GetComponent<ShowTipScript>().ShowTipIn(6);
        yield return StartCoroutine( common.HoldFrame() );
        common.proceValue += 1;
        // Cleared here, while the edit and render paths set it true before calling
        // GetModelAndLight_y.
        cacuface.GetComponent<CaculateFaceScript>().ChangeHairOnly = false ;
        yield return StartCoroutine( cacuface.GetComponent<CaculateFaceScript>().GetModelAndLight_y() );
        GetComponent<CameraControllScript>().SwitchCamera( (float)2 );
        GetComponent<CameraControllScript>().FitCamPhoto();
        GetComponent<UISwitchScript>().SwitchUIR( new int[]{-1} );
        yield return StartCoroutine( common.WaitFrame() );
        yield return StartCoroutine( GetComponent<SaveLoadSuitJSScript>().LoadDefaultHair_y () );
        yield return new WaitForEndOfFrame() ;
        GetComponent<SuitSlotScript>().FitAllAccs() ;
        GetComponent<SuitSlotScript>().GetAccListButtons() ;
        yield return StartCoroutine( common.WaitFrame() );
        // Step 7 is where PreStep_y later returns through BacktoModel_y with a camera position
        // reload.
        int cgetLigh = common.CurrentStep = 7 ;
        Vector3 Posture = transform.position ;
        Posture.x = cgetLigh ;
        transform.position = Posture ;
        
        startScript.GetComponent<ScriptJs>().ARLight();
        GetComponent<CameraControllScript>().SetAdaptingEn( true );
        GetComponent<CameraControllScript>().RefreshDegradeMode();
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("CreateModel")) ;
	}
    public virtual void SaveAs() 
    {
        StartCoroutine( SaveAs_y() ) ;
    }
    /// <summary>
    /// Saves according to the step read from common.CurrentStep (not from x) and stops the waiting
    /// logo; steps with no case only show and hide the logo.
    /// </summary>
    public virtual IEnumerator SaveAs_y() 
    {
        print("++++SaveAs"+common.CurrentStep);
	    common.proceValue = 0;
        common.proceValueM = 5 ;
        GetComponent<WaitingLogoScript>().StartWaiting() ;
        yield return StartCoroutine( common.HoldFrame() );
        common.proceValue = 1f ;
        // For steps 4, 20 and 21 SaveSuitProce is started without waiting, so the logo can stop
        // while the suit save is still running; steps 16 and 17 wait for SaveImageOnly to finish.
        switch( common.CurrentStep )
        {
            case (4):
                StartCoroutine(GetComponent<SaveLoadSuitJSScript>().SaveSuitProce(false,true)) ;
                break;
            case (20):
                StartCoroutine(GetComponent<SaveLoadSuitJSScript>().SaveSuitProce(false,true)) ;
                break;
            case (21):
                StartCoroutine(GetComponent<SaveLoadSuitJSScript>().SaveSuitProce(false,true)) ;
                break;
            case (16):
                yield return StartCoroutine(GetComponent<RenderImageScript>().SaveImageOnly()) ;
                break;
            case (17):
                yield return StartCoroutine(GetComponent<RenderImageScript>().SaveImageOnly()) ;
                break;
        }
        yield return StartCoroutine( common.HoldFrame() );
        yield return StartCoroutine( GetComponent<WaitingLogoScript>().StopWaiting_y("SaveAs_y") ) ;
        yield return new WaitForEndOfFrame() ;
        print("+++F+SaveAs");
    }    
    /// <summary>
    /// Clears common.Asking, the flag WaitOutOn sets before the suit list opens.
    /// </summary>
    public virtual void WaitOutOff() 
    {
        common.Asking = false ;
    }
    public virtual void WaitOutOn() 
    {
        common.Asking = true ;
    }
	public virtual void Main () 
	{
	}
}
