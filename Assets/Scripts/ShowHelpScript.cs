/// <summary>
/// Shows a chain of localized help pages over a blurred scene. ShowHelp hides every DisableWhenHelp
/// object, enables a BlurOptimized effect on each camera, and picks the first page from the local x
/// position of the first of those objects. HideHelp acts as the step button: State names the next
/// page, and when State is 0 it restores the hidden objects and removes the blur. showHelpImage
/// loads the texture and activates the matching HelpUIs entry, so HelpImageNames and HelpUIs are
/// indexed together.
/// </summary>
[System.Serializable]
public class ShowHelpScript
: UnityEngine.MonoBehaviour
{
	public UnityEngine.RectTransform HelpImage;
	public UnityEngine.RectTransform[] HelpUIs;
	public string[] HelpImageNames;
	public UnityEngine.RectTransform HelpImageButton;
	public UnityEngine.GameObject[] DisableWhenHelp;
	public UnityEngine.Camera[] Cameras;
	public int State;
	public UnityEngine.RectTransform WaitingHelp;
	public virtual void Start()
	{
	}

	public virtual void showHelpImage(int iid)
	{
		HelpImageButton.gameObject.SetActive(true);
		UnityEngine.MonoBehaviour.print((("++++showHelpImage:" + HelpImageNames[iid]) + common.Lang));
		// The resource path is the folder, the image name and then the language suffix with no
		// separator, e.g. name "a" with "en_us" loads "help/aen_us".
		var tex = UnityEngine.Resources.Load(("help/" + HelpImageNames[iid]) + common.Lang);
		HelpImage.GetComponent<UnityEngine.UI.RawImage>().texture = (UnityEngine.Texture) tex;
		{
			var i = 0;
			// Every entry is hidden first so that only HelpUIs[iid] stays active.
			while (i < HelpUIs.Length)
			{
				HelpUIs[i++].gameObject.SetActive(false);
			}
		}
		HelpUIs[iid].gameObject.SetActive(true);
	}

	public virtual void ShowHelp()
	{
		// Supplies a default language before any page is loaded.
		if (common.Lang == null)
		{
			common.Lang = "en_us";
		}
		UnityEngine.MonoBehaviour.print(common.Lang);
		{
			var i = 0;
			while (i < DisableWhenHelp.Length)
			{
				DisableWhenHelp[i++].SetActive(false);
			}
		}
		{
			var i = 0;
			while (i < Cameras.Length)
			{
				((UnityStandardAssets.ImageEffects.BlurOptimized) Cameras[i++].GetComponent(typeof(UnityStandardAssets.ImageEffects.BlurOptimized))).enabled = true;
			}
		}
		// The first object's local x acts as a screen code for choosing the start page; these are
		// exact float comparisons, so an x matching none of them falls to the final branch.
		var posFlag = DisableWhenHelp[0].transform.localPosition.x;
		if (posFlag == 2)
		{
			showHelpImage(3);
			State = 3;
		}
		else if (posFlag == 3)
		{
			showHelpImage(0);
			State = 1;
		}
		else if (posFlag == 4)
		{
			showHelpImage(2);
			State = 0;
		}
		else if (posFlag == 7)
		{
			showHelpImage(2);
			State = 0;
		}
		else if (posFlag == 12)
		{
			showHelpImage(3);
			State = 3;
		}
		else if (posFlag == 20)
		{
			showHelpImage(4);
			State = 2;
		}
		else if (posFlag == 16)
		{
			showHelpImage(4);
			State = 2;
		}
		else if (posFlag == 17)
		{
			showHelpImage(4);
			State = 2;
		}
		else
		{
			// No page is shown here, yet the blur and hidden objects remain until HideHelp, seeing
			// State 0, restores them.
			State = 0;
		}
	}

	public virtual void HideHelp()
	{
		// Pages chain by State: 3 shows page 0 and moves to 1, 1 shows page 1 and ends, 2 shows
		// page 5 then 4 shows page 6 and ends; so screen code 2 shows pages 3, 0 and 1.
		var helpState = State;
		if (helpState == 1)
		{
			showHelpImage(1);
			State = 0;
		}
		else if (helpState == 2)
		{
			showHelpImage(5);
			State = 4;
		}
		else if (helpState == 3)
		{
			showHelpImage(0);
			State = 1;
		}
		else if (helpState == 4)
		{
			showHelpImage(6);
			State = 0;
		}
		else
		{
			HelpImageButton.gameObject.SetActive(false);
			{
				var i = 0;
				while (i < DisableWhenHelp.Length)
				{
					DisableWhenHelp[i++].SetActive(true);
				}
			}
			{
				var i = 0;
				while (i < Cameras.Length)
				{
					((UnityStandardAssets.ImageEffects.BlurOptimized) Cameras[i++].GetComponent(typeof(UnityStandardAssets.ImageEffects.BlurOptimized))).enabled = false;
				}
			}
			State = 0;
		}
		// Frees textures no longer referenced after the page swap or close.
		UnityEngine.Resources.UnloadUnusedAssets();
		WaitingHelp.gameObject.SetActive(false);
	}

	public virtual void Update()
	{
	}
}
