/*
 * Drives one style button: it sends its selection to AddAccsScript, loads its icon lazily from
 * persistent storage, and in suit lists treats a long press as a delete request. Once the list
 * sets LoadingIcon, Update starts LoadIcon_y when the button is near a reference height.
 * PointBegin and PointEnd share PointDownTime with the raw mouse checks in Update.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class SelectStyleButtonScript : MonoBehaviour {

    public int StyleID;


    public Text StyleName;
    public Transform GlobalControl;
    public RawImage StyleIcon;
	public Image flashIcon;
    public bool LoadingIcon;
    public bool LoadingIconProce;
	public bool isSuit;



    public string iconImagePath;
    public string StylePath;
    public float PointDownTime;

	public Toggle AskDeleteStyleButton;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
		if (LoadingIcon) {

			// This is the distance from height 845 on a 600-wide reference screen, in units of 200
			// reference pixels; on a 600-wide screen a button at y 445 gives 2, which is inside
			// the cutoff of 3.
			float aaa= (this.transform.position-new Vector3(this.transform.position.x,845f*UnityEngine.Screen.width/600f,0)).magnitude/(UnityEngine.Screen.width*200f/600f);

			if (aaa < 3) {

				// This class only ever sets LoadingIconProce to true, so Update starts the load at
				// most once per button.
				if (!LoadingIconProce) {

								LoadingIconProce = true;
								StartCoroutine (LoadIcon_y (iconImagePath));

						}
			}

		}

		if(isSuit&&Input.GetMouseButtonDown(0)) {

			PointDownTime=Time.time;

		}

		if (isSuit && Input.GetMouseButtonUp (0)) {

			float kkk= Time.time-PointDownTime;


			// A release more than 1.5 s after the press counts as a long press, and it deletes
			// only if the pointer is within 30 reference pixels of a point 45 reference pixels
			// below the button.
			if(kkk>1.5)
			{


			Debug.Log (iconImagePath+StyleID+":"+(this.transform.position-new Vector3(0,45f*UnityEngine.Screen.width/600f,0)-Input.mousePosition).magnitude/(UnityEngine.Screen.width*40f/600f));

			if((this.transform.position-new Vector3(0,45f*UnityEngine.Screen.width/600f,0)-Input.mousePosition).magnitude<UnityEngine.Screen.width*30f/600f){

				GlobalControl.GetComponent<AddAccsScript>().BeforeDeleteStyle(StyleID);

				// Setting the toggle off and then on makes its change event end on true, even if
				// the toggle was already on.
				AskDeleteStyleButton.isOn=false;
				AskDeleteStyleButton.isOn=true;


				}
			}
		}

    }

	public void SelectThisStyleB()
	{

		if (isSuit) {

						float kkk = Time.time - PointDownTime;

						Debug.Log ("PointEnd" + Time.time + "-" + kkk);

						// Under 1.5 s the press selects; a longer press takes the same delete path
						// as the long press in Update.
						if (kkk < 1.5) {
								SelectThisStyle (true);
						} else {
				
				GlobalControl.GetComponent<AddAccsScript>().BeforeDeleteStyle(StyleID);
				
				AskDeleteStyleButton.isOn=false;
				AskDeleteStyleButton.isOn=true;



							
						}

			} else {

			SelectThisStyle (true);

				}


	}


    public void SelectThisStyle(bool bol)
    {

        if (bol)
        {

						// When an Array2DCScript is attached, its Nums[0] replaces StyleID before
						// the selection is sent.
						if (this.GetComponent<Array2DCScript> () != null) {

								StyleID = this.GetComponent<Array2DCScript> ().Nums [0];

						}

						GlobalControl.GetComponent<AddAccsScript> ().SelectStyle (StyleID);

        }
    }


	public void ShowFlash(bool bol)
	{

		flashIcon.gameObject.SetActive (bol);

	}


    public void LoadIcon(string iconpath)
    {

        iconImagePath = iconpath;

    }

    public IEnumerator LoadIcon_y(string iconpath)
    {
		LoadingIconProce = true;

		// Farther buttons wait longer before loading; an iconds of 2 means a 0.2 s wait.
		float iconds =(this.transform.position-new Vector3(0,845f*UnityEngine.Screen.width/600f,0)).magnitude/(UnityEngine.Screen.width*200f/600f);

		Debug.Log ("iconds"+iconds);

        yield return new WaitForSeconds(0.1f*iconds);

        StylePath = iconpath;

        {

            string Prefolder = "/";

            string InPc = string.Empty;

            // A failed request leaves the current texture in place.
            string thepath = "file:///" + InPc + Application.persistentDataPath + Prefolder + iconpath + ".png";
            Debug.Log(thepath);

            WWW wwwIcon = new WWW(thepath);
            yield return wwwIcon;
            if (string.IsNullOrEmpty(wwwIcon.error))
            {

                StyleIcon.texture = wwwIcon.texture;

            }
        }


		// LoadingIcon is cleared only after the request has finished, whether it succeeded or
		// failed.
		Resources.UnloadUnusedAssets ();
		LoadingIcon = false;


    }


	public void PointBegin(BaseEventData Edata)
	{



		PointDownTime=Time.time;

		Debug.Log("PointBegin"+Time.time);
	}

	public void PointEnd(BaseEventData Edata)
	{





		float kkk= Time.time-PointDownTime;
		
		Debug.Log("PointEnd"+Time.time+"-"+kkk);

		if (isSuit) {

			// Through these event handlers, a suit button selects only when released within 0.5 s.
			if(kkk>0.5)
			{
					}

			else
			{
				SelectThisStyle (true);
			}
			
		} else {
			
			SelectThisStyle (true);
		}
	}


}
