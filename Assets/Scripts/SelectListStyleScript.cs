/*
 * Builds and refreshes one scrolling list of style buttons. DupleNewStyles destroys the old
 * buttons, clones the hidden ListStyle template once per style and stacks the clones 93 units
 * apart. For a mask list it then assigns thumbnails at once; for other lists it sets LoadingIcon,
 * so that Update later starts LoadStylesIcon, which flags each button to load its own icon. Update
 * also keeps every button's flash indicator matched to the state of ChangStyleButton's
 * Array2DCScript, and picking the list group sends ListID to AddAccsScript.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class SelectListStyleScript : MonoBehaviour {

    public int ListID;
	public bool isMask;
	public bool isMaskloaded;
	public bool isSuit;
	public bool isMat;
	public bool isFree;

    public bool[] StyleIsFree;
    public Texture2D[] MaskThumb;

    public Transform GlobalControl;
    public RectTransform[] ListStyles;
    public RectTransform ListStyle,ChangStyleButton;
    public Text ListName;


    public bool LoadingIcon;
    public string[] StyleListPath;


    public RectTransform[] ListIcon;

	public float LoadingIconTime;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

		// The load starts only while the object is active in the hierarchy, because a coroutine
		// cannot be started on an inactive object, and only after more than one second has built
		// up.
		if (LoadingIcon) {

						if (base.gameObject.activeInHierarchy) {

								LoadingIconTime += Time.deltaTime;

								if (LoadingIconTime > 1) {

										// Subtracting one keeps the leftover fraction;
										// LoadStylesIcon clears LoadingIcon straight away, so this
										// starts once per refresh.
										LoadingIconTime--;
										StartCoroutine (LoadStylesIcon (StyleListPath));

								}

						}

				}

		for (int ii = 0; ii < ListStyles.Length; ii++) {


						// Runs every frame: a mask list shows the flash while Tms[1] is null, and
						// a non-mask list always hides it.
						ListStyles [ii].GetComponent<SelectStyleButtonScript> ().ShowFlash (isMask && ChangStyleButton.GetComponent<Array2DCScript>().Tms[1]==null);

				}

    }

    public void SelectListGroup(bool bol)
    {
        if (bol) {

			GlobalControl.GetComponent<AddAccsScript>().SwitchList(ListID);

		}
    }

    /// <summary>
    /// Clones the template under the same parent and copies its offsets so the clone fills the same
    /// width; the button counts as free if the list is free, suit or mask, or if isThisFree is set.
    /// </summary>
    public RectTransform newStyleButton(string[] NewStyleListNames, string[] NewStyleListPath,int Sid,bool isThisFree)
    {
        //newListItem
        RectTransform ListId = Instantiate(ListStyle);
        ListId.SetParent(ListStyle.parent);
        ListId.gameObject.SetActive(true);
        ListId.GetComponent<SelectStyleButtonScript>().StyleID = Sid;
		ListId.GetComponent<SelectStyleButtonScript>().isSuit = isSuit;
        ListId.GetComponent<SelectStyleButtonScript>().StyleName.text = NewStyleListNames[Sid];
        ListId.localScale = new Vector3(1, 1, 1);
        ListId.GetComponent<RectTransform>().offsetMax = ListStyle.offsetMax;
        ListId.GetComponent<RectTransform>().offsetMin = ListStyle.offsetMin;
        ListId.GetComponent<ButtonPayState>().ButtonIsFree = (isFree||isSuit||isMask||isThisFree);
        ListId.GetComponent<ButtonPayState>().AutoUpdatePayState();
        return ListId;
    }

    /// <summary>
    /// QisFree and QisNFree hold indices into the name and path arrays, and free styles are laid
    /// out first. Example: QisFree {2,0} and QisNFree {1} give buttons for styles 2, 0, 1 at y =
    /// -5, -98, -191.
    /// </summary>
    public void DupleNewStyles(string[] NewStyleListNames, string[] NewStyleListPath,string[] AccNameIsFree, int[] QisFree,int[] QisNFree)
    {                             
        Debug.Log("DupleNewStyles" +isMask+ "NewStyleListNames" + NewStyleListNames.Length + "QisFree" + QisFree.Length + "QisNFree" + QisNFree.Length);

        for (int ii = 0; ii < ListStyles.Length; ii++)
        {
            Destroy(ListStyles[ii].gameObject);
        }
     


        // ListStyles is replaced here, so the destroyed buttons are no longer referenced.
        ListStyles = new RectTransform[NewStyleListNames.Length];

        int OderId = 0;

		if (isMask) {

			// A mask list shows a single button, built from style 0 and marked free.
			ListStyles = new RectTransform[1];
			RectTransform ListId = newStyleButton (NewStyleListNames, NewStyleListPath, 0, true);
			//newListItem
			ListId.anchoredPosition = new Vector2 (0, -93 * OderId - 5);

            ListStyles[OderId] = ListId;
			OderId++;


		} else {

			ListStyles = new RectTransform[QisFree.Length+QisNFree.Length];

			for (int ii = 0; ii < QisFree.Length; ii++) {

				RectTransform ListId = newStyleButton (NewStyleListNames, NewStyleListPath, QisFree[ii],true);
				//newListItem
				ListId.anchoredPosition = new Vector2 (0, -93 * OderId - 5);



				if (!isMask) {

						ListId.GetComponent<SelectStyleButtonScript>().iconImagePath=NewStyleListPath[QisFree[ii]];
				} 


				Debug.Log("FreeStyles"+QisFree[ii]+NewStyleListPath[QisFree[ii]]);

				ListStyles[OderId] = ListId;
				OderId++;

			}

			for (int ii = 0; ii < QisNFree.Length; ii++) {

				RectTransform ListId = newStyleButton (NewStyleListNames, NewStyleListPath, QisNFree[ii], false);
				//newListItem
				ListId.anchoredPosition = new Vector2 (0, -93 * OderId - 5);

				if (!isMask) {
			
					ListId.GetComponent<SelectStyleButtonScript>().iconImagePath=NewStyleListPath[QisNFree[ii]];

				} 


				ListStyles[OderId] = ListId;
				OderId++;

			}

		}

        Debug.Log("DupleNewStyles102");





        // Extends the content rect downward by 93 per style plus 50 so that scrolling reaches
        // every button; with 3 styles, offsetMin.y is -329.
        ListStyle.parent.GetComponent<RectTransform>().offsetMin = new Vector2(0, -93 * (QisFree.Length + QisNFree.Length) - 50);

		if (isMask) {

						for (int ii = 0; ii < ListStyles.Length; ii++) {


				Debug.Log ("LoadStylesIcon Mask");
							// MaskThumb is indexed by button position, so it needs at least as
							// many entries as ListStyles.
							ListStyles [ii].GetComponent<SelectStyleButtonScript> ().StyleIcon.texture = MaskThumb [ii];
							ListStyles [ii].GetComponent<SelectStyleButtonScript> ().ShowFlash (isMask);

								}
				
		} else {

		LoadingIcon = true;
		Debug.Log("LoadStylesIcon"+LoadingIcon);

		// Update passes this array to LoadStylesIcon once the one-second timer runs out.
		StyleListPath = NewStyleListPath;

						}

    }

    /// <summary>
    /// Clearing LoadingIcon first keeps Update from starting a second run. With 0.1 s between
    /// buttons, a list of 10 buttons is flagged over about 1.1 s. Each non-mask button only
    /// receives its LoadingIcon flag here, and its own Update does the file load.
    /// </summary>
    public IEnumerator LoadStylesIcon(string[] NewStyleListPath)
    {

		Debug.Log ("LoadStylesIcon" + isMask + ListStyles.Length);

		LoadingIcon = false;

		yield return new WaitForEndOfFrame ();
		yield return new WaitForSeconds (0.1f);

		for (int ii = 0; ii < ListStyles.Length; ii++) {


			if (!isMask) {

				yield return new WaitForSeconds (0.1f);

								Debug.Log ("LoadStylesIcon notMask");

				ListStyles[ii].GetComponent<SelectStyleButtonScript>().LoadingIcon =true;
                ListStyles [ii].GetComponent<SelectStyleButtonScript> ().ShowFlash (false);


			} else {

				Debug.Log ("LoadStylesIcon Mask");
				ListStyles [ii].GetComponent<SelectStyleButtonScript> ().StyleIcon.texture = MaskThumb [ii];
				ListStyles [ii].GetComponent<SelectStyleButtonScript> ().ShowFlash (true);
	
			}
		}

		LoadingIcon = false;
    }
}
