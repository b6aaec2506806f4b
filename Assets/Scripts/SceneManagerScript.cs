/*
 * Loads the content of build scene 1 into the running scene 0 on request, tears it down again, and
 * hands control to SDK calls once memory has been released. loadhead_y loads scene 1 additively,
 * merges it into scene 0, finds the root "Script" object and points its scripts back at this
 * transform. Update polls three public flags and starts the matching coroutine. Each of those
 * coroutines first awaits unloadHeadOnly_y, which shows the cover, calls ReverseInit to reset
 * static state in common and destroy the loaded object, then unloads assets and collects garbage.
 * The focus and resume callbacks reactivate the splash after two seconds if nothing has been
 * loaded by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;
using UnityEngine.UI;

[Serializable]
public class SceneManagerScript : MonoBehaviour
{
	public GameObject ScriptObj;
	public Text TestText;
	public RectTransform CoverPanel;
	public bool GotoFilterb = false;
	public bool SaveSuitb = false;
	public bool GotoPhotob = false;
	public bool actFlashPhotob = false;
	public RectTransform ShowPc;
	public string[] SaveSuitString;
	public Transform ScriptStObj;
	public Text LoadTimeText;
	public bool LoadAsy = false;
	public string LastSaveString;
	public bool HeadLoaded = false;
	public virtual void Start()
	{
		Application.runInBackground = true;
		ShowPc.gameObject.SetActive(false);
		SDK.ActivateSplash();
		//----memory----------
		common.isIos = SystemInfo.systemMemorySize < 1500;
		common.isHram = SystemInfo.systemMemorySize > 2400;
		string debStr = "systemMemorySize:" + SystemInfo.systemMemorySize + "\n" + "graphicsMemorySize:" + SystemInfo.graphicsMemorySize + "\n" + "deviceModel:" + SystemInfo.deviceModel + "\n" + "deviceType:" + SystemInfo.deviceType + "\n" + "operatingSystem:" + SystemInfo.operatingSystem + "\n" + "Low Memory:" + common.isIos;
		Debug.Log(debStr);
		LoadTimeText.text = debStr;
	}

	public virtual void DeleteDone()
	{
		ScriptObj.GetComponent<ScriptJs>().DeleteDone();
	}

	public virtual void Update()
	{
		// Each flag is cleared before its coroutine starts, so one set of the flag gives one run.
		if (GotoFilterb)
		{
			GotoFilterb = false;
			StartCoroutine(GotoFilter_y());
		}
		if (SaveSuitb)
		{
			SaveSuitb = false;
			StartCoroutine(SaveSuit_y());
		}
		if (GotoPhotob)
		{
			GotoPhotob = false;
			StartCoroutine(GotoPhoto_y());
		}
	}

	public virtual IEnumerator GotoPhoto_y()
	{
		Debug.Log("GotoPhoto_y");
		// The flash call waits until the unload has finished. actFlashPhotob chooses which of the
		// two flash calls is made.
		yield return StartCoroutine(unloadHeadOnly_y());
		if (actFlashPhotob)
			SDK.ActivateFlash();
		else
			SDK.ActivateFlash1();
	}

	public virtual void ShowCover()
	{
		CoverPanel.gameObject.SetActive(true);
	}

	public virtual void HideCover()
	{
		CoverPanel.gameObject.SetActive(false);
	}

	public virtual void loadhead()
	{
		StartCoroutine(loadhead_y());
	}

	public virtual void Testloadhead()
	{
		StartCoroutine(loadhead_y());
	}

	public virtual void SetAy(bool bol)
	{
		LoadAsy = bol;
	}

	public virtual IEnumerator loadhead_y()
	{
		// This is set before the first yield, so a TestGetFocus that is waiting sees the load
		// already under way and skips the splash.
		HeadLoaded = true;
		if (ScriptObj != null)
		{
			// Any object loaded earlier is reset and destroyed before scene 1 is loaded again.
			ReverseInit();
			Resources.UnloadUnusedAssets();
		}
		yield return new WaitForSeconds(0.1f);
		print("++++load head");
		float StartLoadTime = Time.realtimeSinceStartup;
		yield return new WaitForEndOfFrame();
		// An additive load only completes on a later frame, so the merge waits a frame before it
		// runs.
		SceneManager.LoadScene(1, LoadSceneMode.Additive);
		yield return new WaitForEndOfFrame();
		SceneManager.MergeScenes(SceneManager.GetSceneByBuildIndex(1), SceneManager.GetSceneByBuildIndex(0));
		yield return new WaitForEndOfFrame();
		// The leading slash limits the search to root objects.
		ScriptObj = GameObject.Find("/Script");
		ScriptObj.name = "Script";
		ScriptStObj.gameObject.name = "ScriptB";
		print("++++set script");
		ScriptJs Sjs = ScriptObj.GetComponent<ScriptJs>();
		Sjs.startUpScript = transform;
		Sjs.GlobalControl.GetComponent<FlowSetScript>().startUpScript = transform;
		common.CacuTime = Time.time;
		Sjs.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		print("+++F+set script");
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Instantiates the Resources prefab in one synchronous call, with no scene load and no frame
	/// waits.
	/// </summary>
	public virtual void loadheadOld()
	{
		if (ScriptObj != null)
			ReverseInit();
		print("++++load head");
		GameObject ScriptObje = (GameObject)Resources.Load("Script", typeof(GameObject));
		ScriptObj = (GameObject)Instantiate(ScriptObje, new Vector3(0, 0, 0), Quaternion.identity);
		ScriptObj.name = "Script";
		ScriptStObj.gameObject.name = "ScriptB";
		print("++++set script");
		ScriptJs Sjs = ScriptObj.GetComponent<ScriptJs>();
		Sjs.startUpScript = transform;
		Sjs.GlobalControl.GetComponent<FlowSetScript>().startUpScript = transform;
		common.CacuTime = Time.time;
		Sjs.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
		print("+++F+set script");
		Resources.UnloadUnusedAssets();
	}

	public virtual void reload()
	{
		Application.UnloadLevel(1);
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(1);
	}

	public virtual void quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// ScriptObj must not be null; every caller checks this first. Destroy takes effect at the end
	/// of the frame, so callers wait a frame before unloading assets.
	/// </summary>
	public virtual void ReverseInit()
	{
		Debug.Log("+++ReverseInit+++");
		common.Lang = null;
		common.CurrentSelected = null;
		common.PreSelected = null;
		common.CurrentStep = 0;
		common.Rendering = false;
		common.ShowHelp = false;
		common.Asking = false;
		common.Waiting = false;
		common.AvatarSaved = false;
		common.faceMapPath = string.Empty;
		// Resets to an array with a single empty entry, not to an empty array.
		common.PicturePath = new string[]{ string.Empty };
		common.CreateModel = false;
		ScriptObj.SetActive(false);
		ScriptObj.GetComponent<ScriptJs>().GlobalControl.GetComponent<TimeSlider>().ClearMat();
		Destroy(ScriptObj);
		ScriptStObj.gameObject.name = "Script";
	}

	public virtual IEnumerator unloadHeadOnly_y()
	{
		ShowCover();
		print("+++unload+++");
		yield return new WaitForEndOfFrame();
		if (ScriptObj != null)
		{
			ReverseInit();
			yield return new WaitForEndOfFrame();
		}
		HeadLoaded = false;
		print("+++UnloadUnusedAssets");
		// Yielding the AsyncOperation waits until the unload is done; the second call further down
		// is not awaited.
		yield return Resources.UnloadUnusedAssets();
		print("+++System.GC.Collect");
		yield return new WaitForEndOfFrame();
		GC.Collect();
		yield return new WaitForEndOfFrame();
		print("+++UnloadUnusedAssets2");
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.1f);
		GC.Collect();
	}

	public virtual IEnumerator SaveSuit_y()
	{
		yield return StartCoroutine(unloadHeadOnly_y());
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.1f);
		// SaveSuitString needs at least three entries, or the indexing throws.
		Debug.Log("SaveSuit_y" + SaveSuitString[0] + SaveSuitString[1] + SaveSuitString[2]);
		SDK.ActivateSaveSuit(SaveSuitString[0], SaveSuitString[1], SaveSuitString[2]);
	}

	public virtual IEnumerator unload1_y(string isHidden)
	{
		yield return StartCoroutine(unloadHeadOnly_y());
		yield return new WaitForEndOfFrame();
		// Only the exact string "true" hides Unity; "True" or any other value skips it.
		if (isHidden == "true")
		{
			print("+++ActivateHideUnity");
			SDK.ActivateHideUnity();
		}
	}

	public virtual IEnumerator GotoFilter_y()
	{
		yield return StartCoroutine(unload1_y("false"));
		print("+++ActivateRenderImage");
		yield return new WaitForEndOfFrame();
		SDK.ActivateRenderImage();
	}

	public virtual void unload(string isHidden)
	{
		StartCoroutine(unload1_y(isHidden));
	}

	public virtual void Render()
	{
		SDK.ActivateRenderImage();
	}

	public virtual void OnApplicationFocus(bool hasFocus)
	{
		// Only starts the check when nothing is loaded at the moment focus returns.
		if (hasFocus && ScriptObj == null)
			StartCoroutine(TestGetFocus());
	}

	public virtual void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus && ScriptObj == null)
			StartCoroutine(TestGetFocus());
	}

	public virtual IEnumerator TestGetFocus()
	{
		// If loadhead_y starts during these two seconds, HeadLoaded is already true and the splash
		// is not shown.
		yield return new WaitForSeconds(2);
		if (!HeadLoaded)
			SDK.ActivateSplash();
	}
}
