/*
 * Coroutines that put the app into its AR edit state, or rebuild a saved scene, from one JSON
 * string whose "data" array holds the pieces to load. The public void methods EditAR,
 * EditARfromRender and ReadScene only start the matching coroutine. Each coroutine follows the
 * same order: reset the progress counters in common, start the waiting logo, run IniteAll_y, load
 * the model or scene, switch the UI panels, move GlobalControl along x to the step number, and
 * finish with StopWaiting_y. The flows share state through static fields of common and through
 * components on GlobalControl, CacuFace and TipImage.
 */
using UnityEngine;
using System.Collections;

using System;
using LitJson;
using Boo.Lang.Runtime;

public partial class ScriptJs : MonoBehaviour
{
	/// <summary>
	/// Expects data[0] to be the face model JSON, data[1] an array of suit entries and data[2] the
	/// face map file name. Unlike EditAR_y, it loads the suit entries through MultiJson2Suit before
	/// stopping the waiting logo.
	/// </summary>
	public virtual IEnumerator EditAR_yold1(string AllinOneJsonString)
	{
		print ("+++inite one json");
		// proceValue counts the finished stages against proceValueM. CacuTime is set ten seconds
		// ahead here and set back to Time.time after each stage.
		common.proceValue = 0;
		common.proceValueM = 10;
		common.CacuTime = Time.time + 10;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		DismissHud ();
		//************************************firstly Change UI to EditAR 

		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{4});
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
		TipImage.GetComponent<ShowTipScript>().TargetID = 6;
		TipImage.GetComponent<ShowTipScript>().hideTipImage();
		common.proceValue = common.proceValue + 1;
		// Everything below runs only after IniteAll_y has finished, so the loaded model is not
		// cleared by the reset.
		yield return StartCoroutine( IniteAll_y() );
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		print ("+++inite one json");

		print (AllinOneJsonString);
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;

		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[0];
		common.AvatarSaved = true;
		ARLight();
		JsonData OneJson = JsonMapper.ToObject (AllinOneJsonString);


		string faceModelJson = OneJson["data"][0].ToString ();
		JsonData SuitJson = OneJson ["data"] [1];
		String MapfileName = OneJson ["data"] [2].ToString ();
		common.faceMapPath = MapfileName;
		common.PicturePath = new string[]{ string.Empty };
		print (RuntimeServices.op_Addition ("++MapfileName:", MapfileName));
		print (RuntimeServices.op_Addition ("++faceModelJson:", faceModelJson));
		// Only logs each suit entry; the entries are loaded further down.
		for (int ii = 0; ii < SuitJson.Count; ii++) {
			print (RuntimeServices.op_Addition (RuntimeServices.op_Addition ("++SuitJson:", ii), SuitJson [ii].ToString()));
		}

		//next step from here
		GlobalControl.GetComponent<CameraControllScript>().SwitchCamera( 2f );
		common.proceValue = common.proceValue + 1;
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		// The face model and its map must finish loading before the UI switches to panel 3.
		yield return StartCoroutine( GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString( faceModelJson, MapfileName ) );
		//Switch UI
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
		print ("++SwitchUI");

		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[]{-1});

		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();

		// The x position matches CurrentStep: step 4 puts GlobalControl at x = 4 with y and z
		// unchanged.
		GlobalControl.transform.position = new Vector3(4f,GlobalControl.transform.position.y,GlobalControl.transform.position.z);

		common.CurrentStep = 4;
		//import Json to Edit
		print ("++load suit");
		common.proceValue = common.proceValue + 1;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		// Waits until every suit entry has been applied before hiding the draft view and stopping
		// the waiting logo.
		yield return StartCoroutine ( GlobalControl.GetComponent<SaveLoadSuitJSScript> ().MultiJson2Suit (SuitJson) );
		DraftViewPanel.gameObject.SetActive (false);
		print ("++F+load suit");
		print ("++F+EditAR");

		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("EditAR_y") );
	}



	/// <summary>
	/// Reads only data[0], the face model JSON, and data[1], the face map file name. No suit is
	/// loaded here; the accessory list buttons are rebuilt instead.
	/// </summary>
	public virtual IEnumerator EditAR_y( string AllinOneJsonString ) {
		print ("+++inite one json");
		common.proceValue = 0;
		common.proceValueM = 10;
		common.CacuTime = Time.time + 10;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		DismissHud ();
		//************************************firstly Change UI to EditAR 

		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{4});
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
		TipImage.GetComponent<ShowTipScript>().TargetID = 6;
		TipImage.GetComponent<ShowTipScript>().hideTipImage();
		common.proceValue = common.proceValue + 1;
		yield return StartCoroutine( IniteAll_y() );
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		print ("+++inite one json");

		print (AllinOneJsonString);
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;

		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[0];

		common.AvatarSaved = true;
		AskPay ();
		ARLight();
		// Parsing throws if the string is not valid JSON, and the indexing below throws if "data"
		// has fewer than two entries. That ends the coroutine with the waiting logo still running.
		JsonData OneJson = JsonMapper.ToObject (AllinOneJsonString);


		string faceModelJson = OneJson["data"][0].ToString ();
		String MapfileName = OneJson ["data"] [1].ToString ();
		common.faceMapPath = MapfileName;
		common.PicturePath = new string[]{ string.Empty };
		print (RuntimeServices.op_Addition ("++MapfileName:", MapfileName));
		print (RuntimeServices.op_Addition ("++faceModelJson:", faceModelJson));

		//next step from here
		GlobalControl.GetComponent<CameraControllScript>().SwitchCamera( 2f );
		common.proceValue = common.proceValue + 1;
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine( GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString( faceModelJson, MapfileName ) );
		//Switch UI
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
		print ("++SwitchUI");

		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[]{-1});

		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();

		// Step 4 again: x = 4 goes with common.CurrentStep = 4 on the next line.
		GlobalControl.transform.position = new Vector3(4f,GlobalControl.transform.position.y,GlobalControl.transform.position.z);

		common.CurrentStep = 4;
		print ("++load suit");
		common.proceValue = common.proceValue + 1;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		GlobalControl.GetComponent<SuitSlotScript> ().GetAccListButtons ();
		DraftViewPanel.gameObject.SetActive (false);
		print ("++F+load suit");
		print ("++F+EditAR");
		// Setting the toggle off and then on makes at least one real value change. Its change
		// handling runs even if the toggle was already on.
		RefStyleList.isOn = false;
		RefStyleList.isOn = true;
		yield return new WaitForEndOfFrame ();
		GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn( true );
		// In the Windows editor the feature prompt is shown directly with "2". On other platforms
		// the SDK is asked instead.
		if( Application.platform == RuntimePlatform.WindowsEditor ) ShowNewFeature( "2" );
		else SDK.ActivateAskShowedFeature();
		yield return StartCoroutine( GlobalControl.GetComponent<WaitingLogoScript> ().StopWaiting_y("EditAR_y") );
	}

	/// <summary>
	/// Logs the incoming string and starts EditAR_y without waiting for it, so the caller returns
	/// at once.
	/// </summary>
	public virtual void EditAR ( string AllinOneJsonString ) {
		Debug.Log (RuntimeServices.op_Addition("+++EditAR" , AllinOneJsonString) );
		StartCoroutine( EditAR_y(AllinOneJsonString) );
	}

	/// <summary>
	/// Starts, as a coroutine, the enumerator of an EditARfromRenderGenerator built around this
	/// instance.
	/// </summary>
	public virtual void EditARfromRender ()
	{
		StartCoroutine (new EditARfromRenderGenerator(this).GetEnumerator ());
	}

	/// <summary>
	/// Same edit-state setup as EditAR_y, but nothing is read from JSON; it works on whatever model
	/// is already in the scene after IniteAll_y.
	/// </summary>
	public virtual IEnumerator EditARfromRender_y () 
	{
		common.proceValue = 0;
		common.proceValueM = 10;
		common.CacuTime = Time.time + 10;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		DismissHud ();
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{4});
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[]{1});
		TipImage.GetComponent<ShowTipScript>().TargetID = 6;
		TipImage.GetComponent<ShowTipScript>().hideTipImage();
		common.proceValue = common.proceValue + 1;
		yield return StartCoroutine( IniteAll_y() );
		common.CacuTime = Time.time;
		yield return new WaitForEndOfFrame();


		print ("++ini ");
		ARLight ();
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[]{3});
		//next step from here
		yield return new WaitForSeconds( 0.1f );
		int Step = 4;
		Transform Global = GlobalControl.GetComponent<Transform>();
		Global.transform.position = new Vector3(Step,Global.transform.position.y,Global.transform.position.z);
		common.CurrentStep = Step;
		print ("++load suit");
		common.proceValue = common.proceValue + 1;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		GlobalControl.GetComponent<SuitSlotScript> ().GetAccListButtons ();
		print ("++F+load suit");
		print ("++F+EditAR");
		yield return new WaitForEndOfFrame ();
		GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn( true );
		// Passes "EditAR" as the label, where the other edit flows pass "EditAR_y".
		yield return StartCoroutine( GlobalControl.GetComponent<WaitingLogoScript> ().StopWaiting_y("EditAR") );
	}


	/// <summary>
	/// Fire-and-forget entry point for ReadScene1_y.
	/// </summary>
	public virtual void ReadScene ( string AllinOneJsonString) 
	{
		StartCoroutine( ReadScene1_y( AllinOneJsonString ) );
	}

	/// <summary>
	/// Returns true if any suit entry says it has a light. An entry whose flag cannot be read also
	/// counts as lit, and an empty array gives false.
	/// </summary>
	public virtual bool GetSuitHasLight (JsonData SuitJson) 
	{
		bool HasLight = false;
		for (int ii = 0; ii < SuitJson.Count; ii++) {
			// Each element is parsed again from its string form, so every element must hold JSON
			// text of its own.
			JsonData SuitItem = JsonMapper.ToObject (SuitJson [ii].ToString ());
			bool HasItemLight = true;
			bool value1;
			// Only "True" and "true" count as true. If reading "HasLight" throws, HasItemLight
			// stays true. Example: entries {"HasLight":"false"} and {} give false for the first
			// and true for the second, so the result is true.
			try {
				if (SuitItem ["HasLight"].ToString () == "True") {
					value1 = true;
				} else if (SuitItem ["HasLight"].ToString () == "true") {
					value1 = true;
				} else {
					value1 = false;
				}
				HasItemLight = value1;
			} catch (Exception) {

			}
			// Once one entry is lit the result stays true; later unlit entries cannot reset it.
			if (!HasLight) {
				HasLight = HasItemLight;
			}
		}
		return HasLight;
	}

	/// <summary>
	/// Expects data[0] to be the photo file name, data[1] the scene JSON, data[2] the face map file
	/// name and data[3] the suit array.
	/// </summary>
	public virtual IEnumerator ReadScene1_yold(string AllinOneJsonString)
	{
		print("++++ReadScene++++");
		common.CacuTime = Time.time + 5;
		common.proceValue = 0;
		// RenderPmax is the progress maximum when the suit has a light. Without a light the
		// maximum becomes 80.
		int RenderPmax = 14;
		common.proceValueM = RenderPmax;
		IniteLanguage ();
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		DismissHud ();
		JsonData OneJson = JsonMapper.ToObject (AllinOneJsonString);
		String fileName = OneJson ["data"] [0].ToString ();
		print (fileName);
		String SceneJson = OneJson ["data"] [1].ToString ();
		print (SceneJson);
		String MapfileName = OneJson ["data"] [2].ToString ();
		JsonData SuitJson = new JsonData ();
		SuitJson = OneJson ["data"][3];
		string Prefolder = "/lorvero/";
		bool HasLight = GetSuitHasLight (SuitJson);
		print (RuntimeServices.op_Addition ("HasLight:", HasLight));
		if (HasLight) {
			common.proceValueM = RenderPmax;
		} else {
			common.proceValueM = 80;
		}
		common.CacuTime = Time.time;
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;

		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		yield return StartCoroutine( IniteAll_y() );
		yield return StartCoroutine (common.WaitFrame ());
		common.AvatarSaved = true;
		NormalLight ();
		string InPc = string.Empty;
		// On PC the file URLs get a "c:/" prefix, and the photo is looked up right under the
		// persistent data folder instead of "/lorvero/".
		if (GlobalControl.GetComponent<IsAndoridScript> ().InPc) {
			InPc = "c:/";
			Prefolder = "/";
		}
		// The map is always read from the root of the persistent data folder, while the photo path
		// depends on Prefolder.
		string MapPath =  Application.persistentDataPath + "/" + MapfileName;
		print (RuntimeServices.op_Addition ("++MapPath:", MapPath));
		common.faceMapPath = MapfileName;
		string PicPath = Application.persistentDataPath + Prefolder + fileName;
		print (RuntimeServices.op_Addition ("++PicPath:", PicPath));
		common.PicturePath = new string[]{ fileName };

	
		print("++++Start Load Scene");
		common.proceValue = common.proceValue + 1;
		common.CacuTime = Time.time;
		CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
		// ChangeHairOnly is set before LoadScene, and the hair and ear line calls run only after
		// the one-frame wait that follows.
		GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(SceneJson);

		yield return StartCoroutine (common.WaitFrame ());
		CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
		CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
		yield return StartCoroutine( GlobalControl.GetComponent<SaveLoadSuitJSScript> ().MultiJson2Suit (SuitJson) );

		//load facemap
		print("++++Load Map");
		WWW www1 = new WWW("file://"+InPc+MapPath);
		yield return www1;
		yield return new WaitForEndOfFrame ();
		GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap = www1.texture;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = www1.texture;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap",www1.texture);
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture = www1.texture;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap",www1.texture);


		//load photo
		print("++++Load Pic");
		// The photo becomes the hh Jmap, the only TimeSlider reference image, and the material set
		// at position 0.
		WWW www2 = new WWW("file://"+InPc+PicPath);
		yield return www2;
		yield return StartCoroutine( common.WaitFrame() );

		print ("+++F+Load Pic");
		GlobalControl.GetComponent<hh>().Jmap = www2.texture;
		print ("++++fixAspect");
		GlobalControl.GetComponent<hh>().fixAspect ();

		print ("++++RefImages");
		GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[] { www2.texture };
		print ("++++SetMat");
		GlobalControl.GetComponent<TimeSlider>().SetMat (0f);
		print ("++++Switch camera");
		GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2f);
		yield return StartCoroutine( common.WaitFrame() );
		print("++++Switch UI");
		GlobalControl.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 3 });
		GlobalControl.GetComponent<UISwitchScript> ().SwitchUIR (new int[]{ -1 });
		print ("++++F+read scene");
		// Step 20 places GlobalControl at x = 20 and makes it the current step, with the title and
		// next-button panels switched to entry 2.
		int Step = 20;
		Transform Global = GlobalControl.GetComponent<Transform>();
		Global.transform.position = new Vector3(Step,Global.transform.position.y,Global.transform.position.z);
		common.CurrentStep = Step;

		GlobalControl.GetComponent<FlowSetScript> ().NextButtonTextPanel.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 2 });
		GlobalControl.GetComponent<FlowSetScript> ().TitleTextPanel.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 2 });
		TipImage.GetComponent<ShowTipScript>().TargetID = 2;
		// The touch tip is shown only when first-time help is enabled; TargetID is set either way.
		if( GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp )
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		yield return StartCoroutine( common.WaitFrame() );
		// The panel is switched off, the toggle set on, and the panel turned back on, so it is
		// enabled again with the toggle already on.
		DraftViewPanel.gameObject.SetActive (false);
		ToggleDraftView.isOn = true;
		DraftViewPanel.gameObject.SetActive (true);
		GlobalControl.GetComponent<RenderImageScript>().SetBrightLight();
		yield return StartCoroutine( GlobalControl.GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false) );
		yield return StartCoroutine( common.WaitFrame() );
		CacuFace.GetComponent<CaculateFaceScript>().ShiftMode = false;
		common.Rendering = false;
		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("ReadScene1"));
	}

	/// <summary>
	/// Same data layout as ReadScene1_yold for data[0] to data[2], but the suit comes from
	/// GetString() instead of the JSON. It also prompts for payment first.
	/// </summary>
	public virtual IEnumerator ReadScene1_y(string AllinOneJsonString)
	{
		print("++++ReadScene++++");
		common.CacuTime = Time.time + 5;
		common.proceValue = 0;
		int RenderPmax = 14;
		AskPay ();
		IniteLanguage ();
		// RenderPStep is added to proceValue once, before the scene is loaded.
		int RenderPStep = 160;
		int CacuPmax = 40;
		GlobalControl.GetComponent<WaitingLogoScript> ().StartWaiting ();
		JsonData OneJson = JsonMapper.ToObject (AllinOneJsonString);
		String fileName = OneJson ["data"] [0].ToString ();
		print (fileName);
		String SceneJson = OneJson ["data"] [1].ToString ();
		print (SceneJson);
		String MapfileName = OneJson ["data"] [2].ToString ();
		string Prefolder = "/lorvero/";
		common.CacuTime = Time.time;
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;

		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		yield return StartCoroutine( IniteAll_y() );

		// Read after IniteAll_y, so the suit string is fetched after the reset.
		string SuitJson = GetString();
		// No suit gives a maximum of 14. With a suit it is 40 on iOS and 14 + 40 = 54 elsewhere.
		if (SuitJson == null || SuitJson == string.Empty) {
			common.proceValueM = RenderPmax;
		} else {
			if (common.isIos)
				common.proceValueM = CacuPmax;
			else
				common.proceValueM = RenderPmax + CacuPmax;
		}

		yield return StartCoroutine (common.WaitFrame ());
		common.AvatarSaved = true;
		NormalLight ();
		string InPc = string.Empty;
		// When running on a PC the file URLs get a "c:/" prefix and photos are looked up directly
		// under the persistent data folder instead of the "/lorvero/" subfolder.
		if (GlobalControl.GetComponent<IsAndoridScript> ().InPc) {
			InPc = "c:/";
			Prefolder = "/";
		}
		// Example on device: the map is persistentDataPath + "/" + MapfileName, and the photo is
		// persistentDataPath + "/lorvero/" + fileName.
		string MapPath =  Application.persistentDataPath + "/" + MapfileName;
		print (RuntimeServices.op_Addition ("++MapPath:", MapPath));
		common.faceMapPath = MapfileName;
		string PicPath = Application.persistentDataPath + Prefolder + fileName;
		print (RuntimeServices.op_Addition ("++PicPath:", PicPath));
		common.PicturePath = new string[]{ fileName };

		// proceValue starts at 0 here, so after this line and the +1 below it is 161.
		common.proceValue += RenderPStep;
		print("++++Start Load Scene");
		common.proceValue = common.proceValue + 1;
		common.CacuTime = Time.time;
		CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
		// Marks the camera step as done before the scene loads. The camera-only steps then run
		// after the frame wait.
		CacuFace.GetComponent<CaculateFaceScript>().ProceCameraComplete =true;
		GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(SceneJson);
		yield return StartCoroutine (common.WaitFrame ());

		CacuFace.GetComponent<CaculateFaceScript>().BeforeGetCamOnly();
		CacuFace.GetComponent<CaculateFaceScript>().AfterGetCamOnly ();
		CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
		CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
		// An empty suit string skips suit loading and only logs it; a non-empty one is applied
		// whole through OneJson2Suit.
		if (SuitJson != string.Empty) {
			print("++++Start Load Suit");
			yield return StartCoroutine( GlobalControl.GetComponent<SaveLoadSuitJSScript> ().OneJson2Suit (SuitJson) );
		} else {
			print ("++++No Suit");
		}

		//load facemap
		print("++++Load Map");
		// The loaded texture is named "facemap" and set on FinalFaceMap and on both face
		// materials, as main texture and as "_EmissionMap".
		WWW www1 = new WWW("file://"+InPc+MapPath);
		yield return www1;
		yield return new WaitForEndOfFrame ();
		Texture2D FaceMapPic = www1.texture;
		FaceMapPic.name = "facemap";
		GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap = FaceMapPic;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = FaceMapPic;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap", FaceMapPic);
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture = www1.texture;
		GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap", FaceMapPic);


		//load photo
		print("++++Load Pic");
		WWW www2 = new WWW("file://"+InPc+PicPath);
		yield return www2;
		// The photo texture is named "PhotoPic" right after loading. The same object then serves
		// as Jmap and as the only reference image.
		Texture2D PhotoPic = www2.texture;
		PhotoPic.name = "PhotoPic";
		yield return StartCoroutine( common.WaitFrame() );


		print ("+++F+Load Pic");
		GlobalControl.GetComponent<hh>().Jmap = PhotoPic;
		print ("++++fixAspect");
		GlobalControl.GetComponent<hh>().fixAspect ();

		print ("++++RefImages");
		GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[] { PhotoPic };
		print ("++++SetMat");
		GlobalControl.GetComponent<TimeSlider>().SetMat (0f);
		print ("++++Switch camera");
		// Switches the camera and rebuilds, then waits a frame before the UI switches to panel 3.
		GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2f);
		yield return StartCoroutine( common.WaitFrame() );
		print("++++Switch UI");
		GlobalControl.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 3 });
		GlobalControl.GetComponent<UISwitchScript> ().SwitchUIR (new int[]{ -1 });
		print ("++++F+read scene");
		// Same placement as the other read flow: x = 20 and CurrentStep = 20.
		int Step = 20;
		Transform Global = GlobalControl.GetComponent<Transform>();
		Global.transform.position = new Vector3(Step,Global.transform.position.y,Global.transform.position.z);
		common.CurrentStep = Step;

		GlobalControl.GetComponent<FlowSetScript> ().NextButtonTextPanel.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 2 });
		GlobalControl.GetComponent<FlowSetScript> ().TitleTextPanel.GetComponent<UISwitchScript> ().SwitchUI (new int[]{ 2 });
		TipImage.GetComponent<ShowTipScript>().TargetID = 2;
		if( GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp )
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		yield return StartCoroutine( common.WaitFrame() );
		// The draft view panel is re-enabled after its toggle is set on, and bright lighting and
		// the draft camera follow.
		DraftViewPanel.gameObject.SetActive (false);
		ToggleDraftView.isOn = true;
		DraftViewPanel.gameObject.SetActive (true);
		GlobalControl.GetComponent<RenderImageScript>().SetBrightLight();
		yield return StartCoroutine( GlobalControl.GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false) );
		yield return StartCoroutine( common.WaitFrame() );
		CacuFace.GetComponent<CaculateFaceScript>().ShiftMode = false;
		common.Rendering = false;
		yield return new WaitForEndOfFrame ();
		// Off then on forces a value change on the style list toggle before the camera is fitted
		// to the photo.
		RefStyleList.isOn = false;
		RefStyleList.isOn = true;
		GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto ();
		GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn( true );
		if( Application.platform == RuntimePlatform.WindowsEditor ) ShowNewFeature( "2" );
		else SDK.ActivateAskShowedFeature();
		// The waiting logo is stopped last, after camera adapting and the feature prompt.
		yield return StartCoroutine( GlobalControl.GetComponent<WaitingLogoScript> ().StopWaiting_y("ReadScene1") );
	}


}
