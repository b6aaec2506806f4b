/*
 * Unity component that routes test and mode triggers to loaders and editors held by other objects.
 * Most methods either start a coroutine on the ScriptJs found on ScriptStart, or read a JSON file
 * through WWW, wait for it, and pass the text on to ScriptJs or SaveLoadSceneScript. The accessory
 * methods act on common.CurrentSelected through its FitHair2HeadScript, then ask Unity to unload
 * unused assets. SolveModeSelect_y changes UI state around a camera coroutine on CacuFace. The
 * inspector fields at the bottom are read directly, so they must be assigned for the matching
 * methods to work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[Serializable()]
public class SolveModeScript : MonoBehaviour
{
    /// <summary>
    /// Mode 0 only waits on TestGetCam_y. Mode 1 first sets hair-only and a page count of 1 on both
    /// TimeSlider and CaculateFaceScript, hides the page panel, waits, then hides Buttons[2] and
    /// shows Buttons[4]. Any other value only shows Buttons[0]. Yielding StartCoroutine resumes
    /// this coroutine only after the camera coroutine ends, so the button swap happens afterwards.
    /// Mode 1 needs at least five entries in Buttons.
    /// </summary>
    public virtual IEnumerator SolveModeSelect_y(int Fmode)
    {
        // The mode number is appended to a fixed prefix, so mode 1 shows "x11".
        CoverText.text = "x1" + Fmode;
        int expression = Fmode;
        if (expression == 0)
        {
            yield return StartCoroutine(CacuFace.GetComponent<CaculateFaceScript>().TestGetCam_y());
        }
        else if (expression == 1)
        {
            // These flags are set before the camera coroutine starts, so it runs with them already
            // in place.
            CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
            GetComponent<TimeSlider>().PageCount = 1;
            CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
            PagePanel.gameObject.SetActive(false);
            yield return StartCoroutine(CacuFace.GetComponent<CaculateFaceScript>().TestGetCam_y());
            Buttons[2].gameObject.SetActive(false);
            Buttons[4].gameObject.SetActive(true);
        }
        else
        {
            Buttons[0].gameObject.SetActive(true);
        }
        yield break;
    }

    public virtual void TestDiy(string filename)
    {
        ScriptStart.GetComponent<ScriptJs>().CreateHead(filename);
    }

    /// <summary>
    /// Mode 0 loads a fixed image from the persistent data path. Mode 1 repeats the steps of
    /// TestLoadFaceOld with a fixed file name. Other values do nothing.
    /// </summary>
    public virtual void TestMode(int Fmode)
    {
        int expression = Fmode;
        if (expression == 0)
        {
            StartCoroutine(ScriptStart.GetComponent<ScriptJs>().LoadPersistentDataPathImage("111.jpg"));
        }
        else if (expression == 1)
        {
            float fieldValue = 2;
            // localPosition returns a struct copy, so x is changed on the local and then written
            // back. Assigning to transform.localPosition.x directly would not compile.
            var _local_0 = transform.localPosition;
            _local_0.x = fieldValue;
            transform.localPosition = _local_0;
            common.CurrentStep = 2;
            StartCoroutine(ScriptStart.GetComponent<ScriptJs>().loadFaceOld("115.jpg", "2"));
        }
    }

    public virtual void TestMakeFaceOld(string filename)
    {
        StartCoroutine(ScriptStart.GetComponent<ScriptJs>().LoadPersistentDataPathImage(filename));
    }

    /// <summary>
    /// Moves this object to local x = 2 and records step 2 in common. Only then does it start
    /// loadFaceOld with the given file and the string "2".
    /// </summary>
    public virtual void TestLoadFaceOld(string filename)
    {
        float fieldValue = 2;
        var _local_1 = transform.localPosition;
        _local_1.x = fieldValue;
        transform.localPosition = _local_1;
        common.CurrentStep = 2;
        StartCoroutine(ScriptStart.GetComponent<ScriptJs>().loadFaceOld(filename, "2"));
    }

    /// <summary>
    /// Yielding the WWW request suspends until the read is done. The text is then handed to
    /// LoadARLocal_y as a separate coroutine, so this one ends without waiting for it.
    /// </summary>
    public virtual IEnumerator TestLoadAR()
    {
        print("+++loadJson");
        WWW Testjson = new WWW("file:///E://testloadAR1.json");
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        StartCoroutine(ScriptStart.GetComponent<ScriptJs>().LoadARLocal_y(testjsonstring));
        yield break;
    }

    /// <summary>
    /// Plain void wrapper that lets callers expecting a void method trigger the matching
    /// IEnumerator. The other ...C wrappers below follow the same pattern.
    /// </summary>
    public virtual void TestEditARC(string SfileName)
    {
        StartCoroutine(TestEditAR(SfileName));
    }

    /// <summary>
    /// The file name is appended to a fixed file URL prefix. EditAR is called synchronously once
    /// the text arrives.
    /// </summary>
    public virtual IEnumerator TestEditAR(string SfileName)
    {
        print("+++loadJson");
        WWW Testjson = new WWW("file:///E://" + SfileName);
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        ScriptStart.GetComponent<ScriptJs>().EditAR(testjsonstring);
        yield break;
    }

    /// <summary>
    /// Hands the scene text to SaveLoadSceneScript on this same object, whereas TestLoadSceneA
    /// passes it to ScriptJs.ReadScene.
    /// </summary>
    public virtual IEnumerator TestLoadScene()
    {
        print("+++loadJson");
        WWW Testjson = new WWW("file:///e://loadScene.json");
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        GetComponent<SaveLoadSceneScript>().LoadScene(testjsonstring);
        yield break;
    }

    public virtual IEnumerator TestLoadSceneA()
    {
        print("+++loadJson");
        WWW Testjson = new WWW("file:///e://loadScene2.json");
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        ScriptStart.GetComponent<ScriptJs>().ReadScene(testjsonstring);
        yield break;
    }

    public virtual void TestLoadSceneC()
    {
        StartCoroutine(TestLoadSceneA());
    }

    public virtual void TestLoadARC()
    {
        StartCoroutine(TestLoadAR());
    }

    public virtual void TestLoadSuitSc(string Jurl)
    {
        StartCoroutine(TestLoadSuit(Jurl));
    }

    /// <summary>
    /// Jurl is used as the whole URL, so any address WWW accepts works. getSuit is started as an
    /// independent coroutine.
    /// </summary>
    public virtual IEnumerator TestLoadSuit(string Jurl)
    {
        print("+++loadSuit");
        WWW Testjson = new WWW(Jurl);
        yield return Testjson;
        string testjsonstring = Testjson.text;
        print(Testjson.text);
        StartCoroutine(ScriptStart.GetComponent<ScriptJs>().getSuit(testjsonstring));
        yield break;
    }

    public virtual void TestLoadSuitC()
    {
        StartCoroutine(TestLoadSuit("file:///H://ABTest5.json"));
    }

    public virtual void TestLoadSuitC2()
    {
        StartCoroutine(TestLoadSuit("file:///H://ABTest4.json"));
    }

    /// <summary>
    /// Each TestAcc method does nothing to the object when nothing is selected or the selection has
    /// no FitHair2HeadScript; otherwise it calls one method on that script. The asset unload runs
    /// in every case, even with no selection.
    /// </summary>
    public virtual void TestAccShowSkin()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.ShowHairViewOnly();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccHideSkin()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.HideHairViewOnly();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccShowBake()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.ShowBakeOnly();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccHideBake()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.HideBakeOnly();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccDelCollider()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.ClearBakeCollide();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccRebake()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.StartReBakeMesh();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void TestAccDelBake()
    {
        if (common.CurrentSelected != null)
        {
            FitHair2HeadScript ClothObj = common.CurrentSelected.GetComponent<FitHair2HeadScript>();
            if (ClothObj != null)
            {
                ClothObj.ClearBakeMesh();
            }

        }

        Resources.UnloadUnusedAssets();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// SolveModeSelect_y uses indices 0, 2 and 4.
    /// </summary>
    public RectTransform[] Buttons;

    public RectTransform PagePanel;

    /// <summary>
    /// Holds the CaculateFaceScript that SolveModeSelect_y configures and waits on.
    /// </summary>
    public Transform CacuFace;

    /// <summary>
    /// Holds the ScriptJs that most loaders here call.
    /// </summary>
    public Transform ScriptStart;

    public Text CoverText;

    public Transform FirstPickLine;
}
