/*
 * Drives the avatar-building flows: loading a head from a photo (LoadPersistentDataPathImage,
 * CreateHead), restoring a saved avatar from a JSON string (LoadAR, LoadARLocal), and receiving
 * download progress and results. Each flow follows the same pattern. It resets the progress fields
 * on the static common class, starts the waiting logo, and runs IniteAll_y. It then sets
 * GlobalControl's x position and common.CurrentStep to the same step number and switches UI
 * panels. Finally it hands file names and JSON to the face, model and suit components hosted on
 * GlobalControl and CacuFace. The static common class is the shared state: PicturePath, Photos,
 * CacuTime and the proceValue/proceValueM progress pair.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class ScriptJs : MonoBehaviour
{
	/// <summary>
	/// Hosts most components this class drives, including FlowSetScript, UISwitchScript,
	/// TimeSlider, CameraControllScript, SaveModelScript, SaveLoadSuitJSScript and
	/// WaitingLogoScript. Its transform's x coordinate is set to the current step number.
	/// </summary>
	public Transform GlobalControl;

	/// <summary>
	/// Holds the CaculateFaceScript that receives PageCount and CurrentPage and is initialised in
	/// IniteAll_y.
	/// </summary>
	public Transform CacuFace;

	public Transform StampControl;

	public Transform BrushControl;

	public RectTransform TimeSlider;

	public RectTransform CoverPanel;

	public UnityEngine.UI.Text CoverText;

	public RectTransform[] PageImage;

	public Transform[] LanguageObj;

	public Camera Camera3D;

	public Transform Stt;

	public Renderer TestObj;

	public Transform SlightParent;

	public Transform ArlightParent;

	/// <summary>
	/// Optional. When null, KeepString does nothing and GetString returns an empty string.
	/// </summary>
	public Transform startUpScript;

	/// <summary>
	/// Ambient colour applied by ARLight; PreAmbientLight is the one NormalLight applies.
	/// </summary>
	public Color ArAmbientLight;

	public Color PreAmbientLight;

	/// <summary>
	/// In LoadPersistentDataPathImage, the value 3 selects loadFace with three path entries, and
	/// any other value selects loadFace2_y with two. It is also copied to TimeSlider and
	/// CaculateFaceScript.
	/// </summary>
	public int PageCount = 3;

	public RectTransform TipImage;

	public UnityEngine.UI.Toggle ToggleDraftView;

	public RectTransform DraftViewPanel;

	public UnityEngine.UI.Toggle ToggleDetectFaceLocal;

	public UnityEngine.UI.Text fileNameText;

	public UnityEngine.UI.RawImage[] ImageHolder;

	/// <summary>
	/// Its maxValue is set to the last photo index: 1 when two face photos exist, 0 when there is
	/// only one.
	/// </summary>
	public UnityEngine.UI.Slider PageSlider;

	public RectTransform EditArCanvas;

	public UnityEngine.UI.Toggle RefStyleList;

	/// <summary>
	/// DeleteDone sets it off then on. Whatever its prior state, this produces at least one change
	/// to true, so its listeners fire.
	/// </summary>
	public UnityEngine.UI.Toggle DeleteStyleDoneToggle;

	private Texture2D[] texture;

	private string[] faceJson;

	private string[] faceJsonInfo;

	/// <summary>
	/// Turns on the lights under SlightParent and turns off those under ArlightParent. ARLight does
	/// the reverse, and both use an ambient intensity of 0.1.
	/// </summary>
	public virtual void NormalLight()
	{
		SlightParent.gameObject.SetActive(true);
		ArlightParent.gameObject.SetActive(false);
		RenderSettings.ambientIntensity = 0.1f;
		RenderSettings.ambientLight = PreAmbientLight;
	}

	public virtual void ARLight()
	{


		SlightParent.gameObject.SetActive(false);
		ArlightParent.gameObject.SetActive(true);
		RenderSettings.ambientIntensity = 0.1f;
		RenderSettings.ambientLight = ArAmbientLight;
	}

	/// <summary>
	/// Runs only while common.Lang is null. System language Chinese and ChineseSimplified map to
	/// "zh_cn", ChineseTraditional maps to "zh_tw", and every other language falls back to "en_us".
	/// </summary>
	public virtual void IniteLanguage()
	{
		print("++++IniteLanguage");
		if (common.Lang == null)
		{
			SystemLanguage systemLanguage = Application.systemLanguage;
			if (systemLanguage == SystemLanguage.Chinese)
			{
				SetLanguage("zh_cn");
			}
			else if (systemLanguage == SystemLanguage.ChineseSimplified)
			{
				SetLanguage("zh_cn");
			}
			else if (systemLanguage == SystemLanguage.ChineseTraditional)
			{
				SetLanguage("zh_tw");
			}
			else
			{
				SetLanguage("en_us");
			}
		}
		print("+++F+IniteLanguage");
		
	}

	/// <summary>
	/// AskPay is also called again at the start of CreateHead_y and LoadARLocal_y.
	/// </summary>
	public virtual void Start()
	{
		AskPay();
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Stores the string on the SceneManagerScript of startUpScript. LoadARLocal_y reads it back
	/// through GetString as the suit JSON.
	/// </summary>
	public virtual void KeepString(string str)
	{
		if (startUpScript != null)
		{
			startUpScript.GetComponent<SceneManagerScript>().LastSaveString = str;
		}
	}

	/// <summary>
	/// Can return null if LastSaveString was never set, so callers check for both null and empty.
	/// </summary>
	public virtual string GetString()
	{
		string result = string.Empty;
		if (startUpScript != null)
		{
			result = startUpScript.GetComponent<SceneManagerScript>().LastSaveString;
		}
		return result;
	}

	public virtual void DismissHud()
	{
	}

	public virtual void FirstTimeHelpOn()
	{
		print("++++ShowFirstTimeHelp");
		// The flag is read later by the loading flows to decide whether to show the touch tip.
		GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp = true;
	}

	public virtual void SetLanguage(string Lang)
	{
		GlobalControl.GetComponent<LocalizeControlScript>().SetLanguage(Lang);
	}

	/// <summary>
	/// Runs four initialisation steps in a fixed order, with a common.WaitFrame pause after each.
	/// The steps are language selection, TryIniteJson, the face calculator's TryInite and
	/// LocalizeControlScript.Inite. The language is chosen before localisation is initialised, so
	/// Inite sees the selected language.
	/// </summary>
	public virtual IEnumerator IniteAll_y()
	{
		print("+++IniteAll+IniteLanguage");
		IniteLanguage();
		yield return StartCoroutine(common.WaitFrame());
		print("+++IniteAll+TryIniteJson");
		GlobalControl.GetComponent<hh>().TryIniteJson();
		yield return StartCoroutine(common.WaitFrame());
		print("+++IniteAll+TryIniteFace");
		CacuFace.GetComponent<CaculateFaceScript>().TryInite();
		yield return StartCoroutine(common.WaitFrame());
		GlobalControl.GetComponent<LocalizeControlScript>().Inite();
		yield return StartCoroutine(common.WaitFrame());
		print("+++F+IniteAll");
	}

	/// <summary>
	/// Builds a head from one photo. Progress is reset to 0 with a maximum of 34, and CacuTime is
	/// pushed 5 seconds ahead while the waiting logo runs, then restamped with Time.time after each
	/// stage.
	/// </summary>
	public virtual IEnumerator LoadPersistentDataPathImage(string fileNameA)
	{
		NormalLight();
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		common.proceStart = 0f;
		common.proceEnd = 100f;
		common.proceValue = 0;
		common.proceValueM = 34;
		CoverText.text = fileNameA;
		print("---------0" + fileNameA);
		IniteLanguage();

		common.CacuTime = Time.time + 5f;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();

		DismissHud();

		yield return StartCoroutine(IniteAll_y());
		common.CacuTime = Time.time;

		yield return new WaitForEndOfFrame();

		// Vector3 is a struct, so the position is copied, changed and assigned back. The x value 3
		// matches CurrentStep 3.
		Vector3 position = GlobalControl.transform.position;
		position.x = 3;
		GlobalControl.transform.position = position;
		common.CurrentStep = 3;
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		TipImage.GetComponent<ShowTipScript>().TargetID = 5;
		if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
		{
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		}
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0, 1);
		GlobalControl.GetComponent<TimeSlider>().PageCount = PageCount;
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = PageCount;
		common.proceValue++;
		common.CacuTime = Time.time;
		// PicturePath is filled before the face coroutine starts. For example, with PageCount 3
		// and "a.jpg", it becomes three copies of "a.jpg".
		if (PageCount == 3)
		{
			common.PicturePath = new string[3]
			{
				fileNameA, fileNameA, fileNameA
			};
			yield return StartCoroutine(loadFace(fileNameA, "1", string.Empty, string.Empty));
		}
		else
		{
			common.PicturePath = new string[2]
			{
				fileNameA,
				fileNameA
			};
			yield return StartCoroutine(loadFace2_y(fileNameA, "1", string.Empty, string.Empty));
		}
		// Set only after the face has loaded. The waiting logo is stopped last, after one more
		// end-of-frame.
		common.CreateModel = true;
		DraftViewPanel.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("LoadFadeData"));
	}

	/// <summary>
	/// Returns immediately; the actual work runs in the CreateHead_y coroutine.
	/// </summary>
	public virtual void CreateHead(string fileNameA)
	{
		Debug.Log("+++CreateHead" + fileNameA);
		StartCoroutine(CreateHead_y(fileNameA));
	}

	/// <summary>
	/// Unlike LoadPersistentDataPathImage, this disables camera adapting and prepares two photos
	/// instead of loading faces directly. The ToggleDetectFaceLocal pulse then starts the
	/// detection.
	/// </summary>
	public virtual IEnumerator CreateHead_y(string fileNameA)
	{
		GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(false);
		NormalLight();
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		AskPay();
		common.proceStart = 0f;
		common.proceEnd = 100f;
		common.proceValue = 0;
		common.proceValueM = 34;
		CoverText.text = fileNameA;
		print("---------0" + fileNameA);
		IniteLanguage();

		common.CacuTime = Time.time + 5f;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();

		DismissHud();

		yield return StartCoroutine(IniteAll_y());
		yield return StartCoroutine(common.WaitFrame());

		Vector3 position = GlobalControl.transform.position;
		position.x = 3;
		GlobalControl.transform.position = position;
		common.CurrentStep = 3;
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		TipImage.GetComponent<ShowTipScript>().TargetID = 5;
		if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
		{
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		}
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0, 1);
		GlobalControl.GetComponent<TimeSlider>().PageCount = PageCount;
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = PageCount;
		common.proceValue++;
		common.CacuTime = Time.time;
		// Two empty texture slots, one per derived file name. For "a.jpg", the paths are
		// "face_0_a.jpg" and "face_1_a.jpg", and the first is shown in fileNameText.
		common.Photos = new Texture2D[2];
		common.PicturePath = new string[2]
		{
				"face_0_" + fileNameA, "face_1_" + fileNameA
		};
		fileNameText.text = "face_0_" + fileNameA;
		PageSlider.value = 0f;
		PageSlider.maxValue = 1f;
		// The toggle is turned off, and after a one-second wait turned back on, so the change to
		// true happens in a later frame.
		ToggleDetectFaceLocal.isOn = false;
		yield return new WaitForSeconds(1f);
		ToggleDetectFaceLocal.isOn = true;
		common.CreateModel = true;

		GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
		DraftViewPanel.gameObject.SetActive(false);

		yield return new WaitForEndOfFrame();

	}

	public virtual void DownLoadDone(string filePath)
	{
		Debug.Log("DownLoadDone" + filePath);
		common.proceValue = 50;
		common.proceValueM = 100;
		string charA = "/";
		string str = string.Empty;
		string fileName = "file:///" + str + Application.persistentDataPath + charA + filePath + "/" + filePath;
		StartCoroutine(GlobalControl.GetComponent<SaveLoadSuitJSScript>().StartLoadSuitFromDown_y(fileName));
	}

	public virtual void DeleteDone()
	{
		print("+++DeleteDone");
		DeleteStyleDoneToggle.isOn = false;
		DeleteStyleDoneToggle.isOn = true;
	}

	public virtual void LoadAR(string AllinOneJsonString)
	{
		StartCoroutine(LoadAR_y(AllinOneJsonString));
	}

	/// <summary>
	/// Expects a "data" array of six entries: 0 the photo file name, 1 the face marks JSON, 2 the
	/// pose JSON, 3 the model JSON, 4 the suit (kept as JsonData), and 5 the map file name. A
	/// missing entry makes the indexer fail.
	/// </summary>
	public virtual IEnumerator LoadAR_y(string AllinOneJsonString)
	{
		print("+++Start LoadAR");
		print("+++inite one json");

		common.proceValue = 0;
		common.proceValueM = 21;

		common.CacuTime = Time.time + 5f;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();

		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		TipImage.GetComponent<ShowTipScript>().TargetID = 5;
		if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
		{
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		}
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		common.CacuTime = Time.time;
		common.proceValue++;
		yield return new WaitForEndOfFrame();
		// Called after an end-of-frame wait, and before the JSON is parsed and loaded.
		Resources.UnloadUnusedAssets();
		print(AllinOneJsonString);
		yield return StartCoroutine(IniteAll_y());
		common.AvatarSaved = true;
		NormalLight();
		LitJson.JsonData OneJson = LitJson.JsonMapper.ToObject(AllinOneJsonString);
		string fileName = OneJson["data"][0].ToString();
		string faceModelJson = OneJson["data"][3].ToString();
		string faceMarkJson = OneJson["data"][1].ToString();
		string facePoseJson = OneJson["data"][2].ToString();
		LitJson.JsonData SuitJson = OneJson["data"][4];
		string MapfileName = OneJson["data"][5].ToString();
		common.faceMapPath = MapfileName;
		common.PicturePath = new string[]
		{
				fileName
		};
		print("fileName:" + fileName);
		print("MapfileName:" + MapfileName);
		print("+++LoadModelJsonString" + faceModelJson);
		common.proceValue++;

		// The model is loaded first, then the suit, and then the face with its pose and marks.
		// Each stage adds one to proceValue against a maximum of 21.
		yield return StartCoroutine(GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, MapfileName));

		yield return new WaitForEndOfFrame();
		Vector3 position = GlobalControl.transform.position;
		position.x = 2;
		GlobalControl.transform.position = position;
		common.CurrentStep = 2;
		print("+++LoadSuitString" + SuitJson);

		common.proceValue++;
		yield return StartCoroutine(GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(SuitJson));
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
		print("+++Loadface");

		common.proceValue++;
		yield return StartCoroutine(loadFace_y(fileName, "2", facePoseJson, faceMarkJson));
		DraftViewPanel.gameObject.SetActive(true);
		// Off then on, so listeners of RefStyleList see a change to true and refresh the style
		// list.
		RefStyleList.isOn = false;
		RefStyleList.isOn = true;
	}

	public virtual void LoadARLocal(string AllinOneJsonString)
	{
		Debug.Log("+++LoadARLocal" + AllinOneJsonString);
		StartCoroutine(LoadARLocal_y(AllinOneJsonString));
	}

	/// <summary>
	/// Same sequence as LoadAR_y up to the suit. Instead of loading the face, it prepares one photo
	/// slot, sets the slider range to 0 and pulses ToggleDetectFaceLocal.
	/// </summary>
	public virtual IEnumerator LoadARLocal_yold(string AllinOneJsonString)
	{
		print("+++Start LoadAR");
		print("+++inite one json");

		common.proceValue = 0;
		common.proceValueM = 21;

		common.CacuTime = Time.time + 5f;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		DismissHud();

		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		TipImage.GetComponent<ShowTipScript>().TargetID = 5;
		if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
		{
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		}
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		common.CacuTime = Time.time;
		common.proceValue++;
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
		print(AllinOneJsonString);
		yield return StartCoroutine(IniteAll_y());
		common.AvatarSaved = true;
		NormalLight();
		LitJson.JsonData OneJson = LitJson.JsonMapper.ToObject(AllinOneJsonString);
		string fileName = OneJson["data"][0].ToString();
		string faceModelJson = OneJson["data"][3].ToString();
		string faceMarkJson = OneJson["data"][1].ToString();
		string facePoseJson = OneJson["data"][2].ToString();
		LitJson.JsonData SuitJson = OneJson["data"][4];
		string MapfileName = OneJson["data"][5].ToString();
		common.faceMapPath = MapfileName;
		common.PicturePath = new string[]
		{
				fileName
		};
		print("fileName:" + fileName);
		print("MapfileName:" + MapfileName);
		print("+++LoadModelJsonString" + faceModelJson);
		common.proceValue++;

		yield return StartCoroutine(GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, MapfileName));

		yield return new WaitForEndOfFrame();
		Vector3 position = GlobalControl.transform.position;
		position.x = 2;
		GlobalControl.transform.position = position;
		common.CurrentStep = 2;
		print("+++LoadSuitString" + SuitJson);

		common.proceValue++;
		yield return StartCoroutine(GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(SuitJson));
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
		print("+++Loadface");
		common.proceValue++;
		common.Photos = new Texture2D[1];
		fileNameText.text = fileName;
		PageSlider.value = 0f;
		PageSlider.maxValue = 0f;
		ToggleDetectFaceLocal.isOn = false;
		ToggleDetectFaceLocal.isOn = true;
	}

	/// <summary>
	/// int.Parse throws on non-numeric text. The result is proceValueM/200 × percent, so a full
	/// download fills half the bar. For example, proceValueM 100 and "60" give 0.5 × 60 = 30.
	/// </summary>
	public virtual void DownLoadModelPercent(string DPercent)
	{
		print("+++DownLoadModelPercent" + DPercent);
		common.CacuTime = Time.time;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaitingNoBG();
		int num = int.Parse(DPercent);
		common.proceValue = 1f * common.proceValueM / 200f * num;
	}

	/// <summary>
	/// Only restamps CacuTime; the progress value is left unchanged.
	/// </summary>
	public virtual void DownLoadModelFail()
	{
		common.CacuTime = Time.time;
	}

	/// <summary>
	/// Expects a three-entry "data" array: 0 the photo file name, 1 the model JSON and 2 the map
	/// file name. The suit comes from the string stored with KeepString.
	/// </summary>
	public virtual IEnumerator LoadARLocal_y(string AllinOneJsonString)
	{
		print("+++Start LoadAR");
		print("+++inite one json");

		yield return StartCoroutine(IniteAll_y());


		common.CacuTime = Time.time;
		common.proceValue++;
		yield return new WaitForEndOfFrame();
		// Progress is reset after initialisation. Its maximum depends on whether a suit is stored:
		// 200 on iOS or 50 elsewhere without one, and 600 or 300 with one.
		common.proceValue = 0;
		GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(false);

		AskPay();
		string SuitJson = GetString();
		if (SuitJson == null || SuitJson == string.Empty)
		{
			if (common.isIos)
			{
				common.proceValueM = 200;
			}
			else
			{
				common.proceValueM = 50;
			}
		}
		else if (common.isIos)
		{
			common.proceValueM = 600;
		}
		else
		{
			common.proceValueM = 300;
		}
		common.CacuTime = Time.time + 5f;
		GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		DismissHud();
		yield return new WaitForSeconds(0.5f);
		GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
		TipImage.GetComponent<ShowTipScript>().TargetID = 5;
		if (GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
		{
			TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
		}
		CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
		CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
		GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
		GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
		common.CacuTime = Time.time;
		common.proceValue++;
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
		print(AllinOneJsonString);
		common.AvatarSaved = true;
		NormalLight();
		LitJson.JsonData OneJson = LitJson.JsonMapper.ToObject(AllinOneJsonString);
		string fileName = OneJson["data"][0].ToString();
		string faceModelJson = OneJson["data"][1].ToString();
		string MapfileName = OneJson["data"][2].ToString();
		common.faceMapPath = MapfileName;
		common.PicturePath = new string[]
		{
				fileName
		};
		print("fileName:" + fileName);
		print("MapfileName:" + MapfileName);
		common.proceValue++;

		yield return StartCoroutine(GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, MapfileName));

		yield return new WaitForEndOfFrame();
		Vector3 position = GlobalControl.transform.position;
		position.x = 2;
		GlobalControl.transform.position = position;
		common.CurrentStep = 2;

		common.proceValue++;

		print("+++Loadface");
		yield return StartCoroutine(common.WaitFrame());
		common.Photos = new Texture2D[1];
		fileNameText.text = fileName;
		PageSlider.value = 0f;
		PageSlider.maxValue = 0f;

		common.CacuTime = Time.time;
		common.proceValue++;

		yield return new WaitForSeconds(0.2f);
		// The suit step is skipped when the stored string is empty, so only the model and face are
		// restored.
		if (SuitJson != string.Empty)
		{
			yield return StartCoroutine(GlobalControl.GetComponent<SaveLoadSuitJSScript>().OneJson2Suit(SuitJson));
		}
		// Accessory buttons are rebuilt after the suit is applied, so they reflect the loaded
		// suit.
		GlobalControl.GetComponent<SuitSlotScript>().GetAccListButtons();
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
		yield return StartCoroutine(common.WaitFrame());
		// Pulsing the toggle with waits between the changes gives its listeners a change to true
		// in a later frame. The camera is fitted to the photo only after that.
		ToggleDetectFaceLocal.isOn = false;
		yield return StartCoroutine(common.WaitFrame());
		yield return new WaitForSeconds(0.2f);
		ToggleDetectFaceLocal.isOn = true;
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitFrame());
		yield return StartCoroutine(common.WaitFrame());
		GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
	}

	/// <summary>
	/// Both loads are started without being awaited, so they run alongside the rest of this method.
	/// Only one frame passes before the step is set to 4 and the UI and camera are switched.
	/// </summary>
	public virtual IEnumerator EditARold(string faceJson, string SuitJson, string MapfileName)
	{
		StartCoroutine(GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceJson, MapfileName));
		yield return null;
		Vector3 position = GlobalControl.transform.position;
		position.x = 4;
		GlobalControl.transform.position = position;
		common.CurrentStep = 4;

		StartCoroutine(GlobalControl.GetComponent<SaveLoadSuitJSScript>().StartLoadSuit(SuitJson, null));
		GlobalControl.GetComponent<UISwitchScript>().SwitchUI(3);
		GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(-1);
		GlobalControl.GetComponent<CameraControllScript>().SwitchCamera(0f);
	}
}
