using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;
#if OTHER_VERSION
[System.Serializable]
#endif
public partial class ScriptJs : MonoBehaviour
{
#if OTHER_VERSION
    public Text fileNameText;
    public string[] faceJson;
    public string[] faceJsonInfo;
    public GameObject GlobalControl;
    public GameObject CoverPanel;
    public GameObject DraftViewPanel;
    public GameObject CacuFace;
    public Text CoverText;
    public RawImage[] PageImage;
    public Slider PageSlider;
    public Toggle ToggleDetectFaceLocal;

	/// <summary>
	/// Sets up fresh paid flags for 10 slots each, and sets the default picture type and file
	/// extension before any load runs.
	/// </summary>
	void Start ()
    {
        webglDebug.Log("starting ScriptJS");
        common.PicFileType = "jpg";
        common.picIsPayed = new bool[10];
        common.facePoseIsPayed = new bool[10];
        common.faceMarkCoordIsPayed = new bool[10];
        common.picType = "video";
	}
#endif

    /// <summary>
    /// Ftype "1" loads the pair face_0_/face_1_ from persistentDataPath: two images, two landmark_
    /// JSONs and two pose JSONs, in that order. Any other Ftype loads the single image fileName and
    /// takes both JSON strings from the arguments. The order matters because texture[i],
    /// faceJson[i] and faceJsonInfo[i] must describe the same face.
    /// </summary>
    System.Collections.IEnumerator loadFace_y(string fileName, string Ftype, string facePoseJson, string faceMarkJson)
    {
        CoverText.text = "1";

        print("---------1");
        string photoURLhead = "/";
        string fullPath = string.Empty;

        CoverText.text = "2";
        print("---------2+loadpic");

        int step = 1;

        common.CacuTime = Time.time;
        // proceValue goes up once before the first load and again before each later one, so the
        // pair path adds 7 and the single path adds 2. CacuTime records when the current step
        // started.
        common.proceValue++;
        WWW www1;
        if (Ftype == "1")
        {
            www1 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_0_" + fileName);
            yield return www1;

            WWW www2 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_1_" + fileName);

			common.proceValue++;
			common.CacuTime = Time.time;
            yield return www2;

            WWW www3 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "landmark_face_0_" + fileName + ".json");


			common.proceValue++;
			common.CacuTime = Time.time;
            yield return www3;

            WWW www4 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "landmark_face_1_" + fileName + ".json");


			common.proceValue++;
			common.CacuTime = Time.time;
            yield return www4;

			// This block adds 1 to proceValue twice before the next yield, and again right after
			// it.
			common.proceValue++;
			common.CacuTime = Time.time;
            WWW www5 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_0_" + fileName + ".json");

			common.proceValue++;
			common.CacuTime = Time.time;
            yield return www5;

            WWW www6 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_1_" + fileName + ".json");

			common.proceValue++;
			common.CacuTime = Time.time;
            yield return www6;

            // step is 0 for a multi-image set and 1 for a single photo. It is shown in CoverText
            // as "40"/"41" and so on, and passed on to SolveModeSelect_y.
            step = 0;
            texture = new Texture2D[2] { www1.texture, www2.texture };
            faceJson = new string[2] { www3.text, www4.text };
            faceJsonInfo = new string[2] { www5.text, www6.text };
            common.PicturePath = new string[2] { "face_0_"+fileName, "face_1_"+fileName };

        }
        else
        {

            print("+++loadarpic+" + fileName);
            print("full url file://" + fullPath + Application.persistentDataPath + photoURLhead + fileName);

			common.proceValue++;
			common.CacuTime = Time.time;
            www1 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + fileName);
            yield return www1;
            texture = new Texture2D[1] { www1.texture };
            faceJson = new string[1] { faceMarkJson };
            faceJsonInfo = new string[1] { facePoseJson };
            common.PicturePath = new string[1] { fileName };
        }

        print("---------3");
        // When PageImage has more entries than texture, the extra ones throw IndexOutOfRange. The
        // empty catch swallows that, so those pages keep their old image.
        try
        {
            for (int i = 0; i < PageImage.Length; i++)
                PageImage[i].GetComponent<RawImage>().texture = texture[i];
        }
        catch (Exception ex)
        { }
        print("---------4");

        CoverText.text = "4" + step;
        GlobalControl.GetComponent<TimeSlider>().RefImages = texture;

        GlobalControl.GetComponent<hh>().JSONs = faceJson;
        GlobalControl.GetComponent<hh>().JSONsInfo = faceJsonInfo;


        CoverText.text = "5" + step;
        print("---------5");
        // Jmap takes the first image, which is www1 in both branches. fixAspect runs after Jmap is
        // set so it uses that image's size.
        GlobalControl.GetComponent<hh>().Jmap = www1.texture;
        GlobalControl.GetComponent<hh>().fixAspect();
        GlobalControl.GetComponent<TimeSlider>().SetMat(0);
        print("---------6");
        CoverText.text = "6" + step;
        // The cover is hidden before mode solving starts, so the user sees the loaded images while
        // the solve coroutine runs.
        CoverPanel.gameObject.SetActive(false);

        CoverText.text = "7" + step;
        print("---------7");
        yield return StartCoroutine(GlobalControl.GetComponent<SolveModeScript>().SolveModeSelect_y(step));
        yield return null;
    }
    /// <summary>
    /// This is the same flow as loadFace_y, but a set has three faces (face_0_ to face_2_) and
    /// proceValue is not advanced. It also closes DraftViewPanel once solving finishes.
    /// </summary>
    System.Collections.IEnumerator loadFaceLocal_y(string fileName, string Ftype, string facePoseJson, string faceMarkJson)
    {
        CoverText.text = "1";

        print("---------1");
        string photoURLhead = "/";
        string fullPath = string.Empty;

        CoverText.text = "2";
        print("---------2+loadpic");

        int step = 1;

        common.CacuTime = Time.time;
        if (Ftype == "1")
        {
            WWW www1 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_0_" + fileName);
            yield return www1;

            WWW www2 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_1_" + fileName);
            common.CacuTime = Time.time;
            yield return www2;

			WWW www3 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_2_" + fileName);
            common.CacuTime = Time.time;
            yield return www3;

            WWW www4 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "landmark_face_0_" + fileName + ".json");
            common.CacuTime = Time.time;
            yield return www4;

			WWW www5 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "landmark_face_1_" + fileName + ".json");
            common.CacuTime = Time.time;
            yield return www5;

			WWW www6 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "landmark_face_2_" + fileName + ".json");
			common.CacuTime = Time.time;
            yield return www6;

            WWW www7 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_0_" + fileName + ".json");
            common.CacuTime = Time.time;
            yield return www7;

			WWW www8 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_1_" + fileName + ".json");
            common.CacuTime = Time.time;
            yield return www8;

			WWW www9 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + "face_2_" + fileName + ".json");
            common.CacuTime = Time.time;
            yield return www9;

            step = 0;
            texture = new Texture2D[3] { www1.texture, www2.texture, www3.texture };
            faceJson = new string[3] { www4.text, www5.text, www6.text };
            faceJsonInfo = new string[3] { www7.text, www8.text, www9.text };
            common.PicturePath = new string[3] { "face_0_" + fileName, "face_1_" + fileName, "face_2_" + fileName };

        }
        else
        {

            print("+++loadarpic+" + fileName);
            print("full url file://" + fullPath + Application.persistentDataPath + photoURLhead + fileName);
            WWW www1 = new WWW("file://" + fullPath + Application.persistentDataPath + photoURLhead + fileName);
            yield return www1;
            texture = new Texture2D[1] { www1.texture };
            // A single photo's texture is named "www1". LoadPic_y gives single photos the same
            // name.
            texture[0].name = "www1";
            faceJson = new string[1] { faceMarkJson };
            faceJsonInfo = new string[1] { facePoseJson };
            common.PicturePath = new string[1] { fileName };
        }

        print("---------3");
        try
        {
            for (int i = 0; i < PageImage.Length; i++)
                continue;
        }
        catch (Exception ex)
        { }
        print("---------4");

        CoverText.text = "4" + step;
        GlobalControl.GetComponent<TimeSlider>().RefImages = texture;

        GlobalControl.GetComponent<hh>().JSONs = faceJson;
        GlobalControl.GetComponent<hh>().JSONsInfo = faceJsonInfo;


        CoverText.text = "5" + step;
        print("---------5");
        GlobalControl.GetComponent<hh>().Jmap = texture[0];
        GlobalControl.GetComponent<hh>().fixAspect();
        GlobalControl.GetComponent<TimeSlider>().SetMat(0);
        print("---------6");
        CoverText.text = "6" + step;
        CoverPanel.gameObject.SetActive(false);

        CoverText.text = "7" + step;
        print("---------7");
        yield return StartCoroutine(GlobalControl.GetComponent<SolveModeScript>().SolveModeSelect_y(step));
        DraftViewPanel.gameObject.SetActive(false);
        yield return null;
    }
#if OTHER_VERSION
    /// <summary>
    /// Waits 0.3 s, unloads unused assets, then forces a GC before reading the page state, so the
    /// next load runs after a frame boundary. When PageSlider.maxValue is 0 it restarts itself with
    /// no exit, and it repeats until the slider gains pages.
    /// </summary>
    public IEnumerator loadFaceLocal_y()
    {
        yield return new WaitForSeconds(0.3f);
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        System.GC.Collect();
        if (PageSlider.maxValue == 0)
        {
            yield return StartCoroutine(loadFaceLocal_y());
        }
        else
        {
            // With the slider on page 1 it switches every page back to 0 and starts over.
            // Otherwise it moves to page 1 and toggles local detection off and on again.
            if (PageSlider.value == 1) 
            {
                GlobalControl.GetComponent<TimeSlider>().SwitchPageAll(0);
                yield return StartCoroutine(loadFaceLocal_y());
            }
            else
            {
                GlobalControl.GetComponent<TimeSlider>().SwitchPageAll(1);
                PageSlider.value = 1;
                // Setting isOn to false and then true, 0.3 s apart, makes the toggle fire its
                // change event even when it was already on, so face detection re-runs.
                ToggleDetectFaceLocal.isOn = false;
                yield return new WaitForSeconds(0.3f);
                ToggleDetectFaceLocal.isOn = true;
            }
        }
    }
#endif
    /// <summary>
    /// Refreshes the paid state through AskPay and waits a frame so that state settles. Only then
    /// does it stop the waiting indicator tagged "BuyDone". The ispayed argument is only logged.
    /// </summary>
    public IEnumerator buyDone_y(string ispayed)
    {
        Debug.Log("BuyDone[" + ispayed + "]");

        AskPay();
        yield return StartCoroutine(common.WaitFrame());
        yield return StartCoroutine(GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("BuyDone"));
        DeleteDone();
        GlobalControl.GetComponent<HairModifyScript>().SelectNothing();
    }
    public IEnumerator loadFaceLocalAndChange_y()
    {

        GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
        yield return new WaitForSeconds(0.3f);
        // The toggle goes off and back on in the same frame, so its change handlers run twice and
        // detection starts again while the waiting logo spins.
        ToggleDetectFaceLocal.isOn = false;
        ToggleDetectFaceLocal.isOn = true;
    }
    /// <summary>
    /// Uses the in-memory common.Photos rather than reading files. A PageSlider.maxValue above 0
    /// means several pages (step 0). Otherwise the photo is treated as single (step 1) and the
    /// draft view is shown.
    /// </summary>
    public IEnumerator LoadPic_y()
    {
        string fileName = fileNameText.text;

        CoverText.text = "1";
        print("---------1");
        string photoURLhead = "/";

        int step = 1;

        common.CacuTime = Time.time;
        // texture shares the common.Photos array rather than copying it, so the renaming below
        // also applies to the shared photo. This needs at least one photo, since texture[0] is
        // read.
        texture = common.Photos;
        if (PageSlider.maxValue > 0)
            step = 0;
        else
        {
            step = 1;
            texture[0].name ="www1";
            DraftViewPanel.gameObject.SetActive(true);
        }


        print("---------3");
        try
        {
            for (int i = 0; i < PageImage.Length; i++)
                continue;
        }
        catch (Exception ex)
        { }
        print("---------4");

        CoverText.text = "4" + step;
        GlobalControl.GetComponent<TimeSlider>().RefImages = texture;

        CoverText.text = "5" + step;
        print("---------5");
        GlobalControl.GetComponent<hh>().Jmap = texture[0];
        GlobalControl.GetComponent<hh>().fixAspect();
        print("---------6");
        CoverText.text = "6" + step;
        CoverPanel.gameObject.SetActive(false);

        print("---------7");

        // Local face detection is switched on before SolveModeSelect_y starts, so the solve step
        // runs in local mode.
        CacuFace.GetComponent<CaculateFaceScript>().localFaceDetect = true;
        yield return StartCoroutine(GlobalControl.GetComponent<SolveModeScript>().SolveModeSelect_y(step));
        yield return null;
    }
}
