/*
 * Coroutine state machines that move the app into editing: one rebuilds a saved head model from a
 * two-entry JSON string, one returns to editing after a render, and one rebuilds a saved scene
 * whose face map and photo are read from local files. Each enumerator keeps its working values as
 * fields so they survive between MoveNext calls. Each case ends by yielding a frame wait, a WWW
 * download or another coroutine started on the owning ScriptJs, so Unity resumes the next case
 * only after that finishes. EditARModelEnumerator, EditARfromRenderEnumerator and
 * ReadScene1OldEnumerator each call StartWaiting early and StopWaiting_y at the end, and work
 * through components on self.GlobalControl and the static common fields (proceValue against
 * proceValueM, CacuTime, CurrentStep, AvatarSaved). Each one also moves GlobalControl to an x
 * equal to the new step number and writes that number into common.CurrentStep.
 */
using AOT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public partial class ScriptJs : MonoBehaviour
{
    /// <summary>
    /// 读取模特数据时转入
    /// </summary>
    internal sealed partial class EditARModelGenerator : Boo.Lang.GenericGenerator<YieldInstruction>  //ReadModelJson
    {
        /// <summary>
        /// Holds the saved JSON string, the owning ScriptJs and the parsed values as fields, so the
        /// strings read in state 3 are still there when state 4 passes them to LoadModelJsonString.
        /// </summary>
        [Serializable]
        internal sealed class EditARModelEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            internal JsonData json;
            internal string faceModelJson;
            internal string mapFileName;
            /// <summary>
            /// stepX and position serve the copy-modify-assign in state 6: transform.position
            /// returns a Vector3 copy, so x is set on the copy and the whole vector is written
            /// back.
            /// </summary>
            internal int stepX;
            internal Vector3 position;
            internal string allInOneJsonString;
            internal ScriptJs self;

            /// <summary>
            /// Only stores the arguments; nothing runs until Unity first calls MoveNext, which
            /// starts at state 0.
            /// </summary>
            public EditARModelEnumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allInOneJsonString = AllinOneJsonString;
                self = self_;
            }

            /// <summary>
            /// EditARModelEnumerator.MoveNext rebuilds a saved head model from a JSON string of the form
            /// {"data":[faceModelJson, mapFileName]}; a missing "data" entry throws inside the
            /// JsonData indexer.
            /// </summary>
            public override bool MoveNext()
            {
                // _state picks the step to resume; state 1 and any value without a case fall
                // through to return false, which ends the coroutine.
                switch (_state)
                {
                    case 0:
                        MonoBehaviour.print("+++inite one json");
                        // Progress restarts at 0 of 10; this method adds 1 in states 0, 3 and 6.
                        // CacuTime is first set 10 seconds ahead and then reset to Time.time after
                        // later steps.
                        common.proceValue = 0;
                        common.proceValueM = 10;
                        common.CacuTime = Time.time + 10;
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        self.DismissHud();
                        self.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 4 });
                        self.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 1 });
                        // The tip is retargeted to 6 and hidden; EditARfromRenderEnumerator sets
                        // the same target but shows it when first-time help is on.
                        self.TipImage.GetComponent<ShowTipScript>().TargetID = 6;
                        self.TipImage.GetComponent<ShowTipScript>().hideTipImage();
                        common.proceValue += 1;
                        // IniteAll_y runs to completion before state 2, and the JSON is only
                        // parsed in state 3, so this reset has already happened whatever the
                        // string holds.
                        return Yield(2, self.StartCoroutine(self.IniteAll_y()));
                    case 2:
                        common.CacuTime = Time.time;
                        return Yield(3, new WaitForEndOfFrame());
                    case 3:
                        MonoBehaviour.print("+++inite one json");
                        MonoBehaviour.print(allInOneJsonString);
                        // Both page counters become a single page at index 0. RefImages is left
                        // empty, in step with the single empty entry put into common.PicturePath
                        // below, whereas ReadScene1OldEnumerator fills both from the loaded photo.
                        self.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        self.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        self.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        self.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        self.GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[0];
                        common.AvatarSaved = true;
                        self.AskPay();
                        self.ARLight();
                        // Invalid JSON makes ToObject throw. An exception inside MoveNext stops
                        // the coroutine, so StopWaiting_y in state 7 is then never reached,
                        // although AskPay and ARLight have already run.
                        json = JsonMapper.ToObject(allInOneJsonString);
                        // Example: {"data":["{...}","face.png"]} gives faceModelJson = "{...}" and
                        // mapFileName = "face.png".
                        faceModelJson = json["data"][0].ToString();
                        mapFileName = json["data"][1].ToString();
                        // faceMapPath keeps the bare file name exactly as given in the JSON, not a
                        // full path.
                        common.faceMapPath = mapFileName;
                        common.PicturePath = new string[] { string.Empty };
                        MonoBehaviour.print("++MapfileName:" + mapFileName);
                        MonoBehaviour.print("++faceModelJson:" + faceModelJson);
                        self.GlobalControl.GetComponent<CameraControllScript>().SwitchCamera(2f);
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        return Yield(4, new WaitForEndOfFrame());
                    case 4:
                        // LoadModelJsonString gets both strings and is awaited, so the UI switch
                        // in state 5 happens only once the model load has finished.
                        return Yield(5, self.StartCoroutine(self.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, mapFileName)));
                    case 5:
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[] { 3 });
                        MonoBehaviour.print("++SwitchUI");
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[] { -1 });
                        common.CacuTime = Time.time;
                        return Yield(6, new WaitForEndOfFrame());
                    case 6:
                        // Step 4: GlobalControl's x and common.CurrentStep are both set to 4, the
                        // same pairing the other enumerators use with 20 and 21.
                        stepX = 4;
                        position = self.GlobalControl.transform.position;
                        // EditARfromRenderEnumerator.MoveNext runs the saved-data editing flow as a state machine: each
                        // case does one step and Yield(next, x) stores the next state and hands x
                        // to Unity, so the next case runs only after x finishes.
                        position.x = stepX;
                        self.GlobalControl.transform.position = position;
                        common.CurrentStep = 4;
                        MonoBehaviour.print("++load suit");
                        common.proceValue += 1;
                        // StartWaiting is called again here, after IniteAll_y and the model load;
                        // the matching StopWaiting_y is awaited in state 7.
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        self.GlobalControl.GetComponent<SuitSlotScript>().GetAccListButtons();
                        self.DraftViewPanel.gameObject.SetActive(false);
                        MonoBehaviour.print("++F+load suit");
                        MonoBehaviour.print("++F+EditAR");
                        // Setting isOn to false and then to true makes the Toggle see a real
                        // change and fire its onValueChanged listeners, even if it was already on;
                        // setting true alone on an already-on toggle would fire nothing.
                        self.RefStyleList.isOn = false;
                        self.RefStyleList.isOn = true;
                        return Yield(7, new WaitForEndOfFrame());
                    case 7:
                        self.GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(true);
                        // Only the Windows editor calls ShowNewFeature with "2"; every other
                        // platform goes through SDK.ActivateAskShowedFeature instead.
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                            self.ShowNewFeature("2");
                        else
                            SDK.ActivateAskShowedFeature();
                        return Yield(8, self.StartCoroutine(self.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("EditAR_y")));
                    case 8:
                        // YieldDefault(1) parks the enumerator in state 1, which no case handles.
                        // Its result is ignored and this call returns false, so every later
                        // MoveNext also returns false.
                        YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Generator for returning to editing after a render; it holds only the owning ScriptJs, and
    /// each GetEnumerator call starts a fresh EditARfromRenderEnumerator at state 0.
    /// </summary>
    [Serializable]
    internal sealed class EditARfromRenderGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal ScriptJs self;

        public EditARfromRenderGenerator(ScriptJs self_)
        {
            self = self_;
        }

        public override IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new EditARfromRenderEnumerator(self);
        }

        [Serializable]
        internal sealed class EditARfromRenderEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            /// <summary>
            /// suitJson is set only on iOS, in state 10. accessories, index and accessory belong to
            /// the non-iOS rebake loop in state 8, which completes within a single MoveNext call.
            /// </summary>
            internal string suitJson;
            internal Transform[] accessories;
            internal int index;
            internal Transform accessory;
            /// <summary>
            /// stepX/position and altStepX/altPosition serve the two branches of state 0, for steps
            /// 20 and 21.
            /// </summary>
            internal int stepX;
            internal Vector3 position;
            internal int altStepX;
            internal Vector3 altPosition;
            internal ScriptJs self;

            public EditARfromRenderEnumerator(ScriptJs self_)
            {
                self = self_;
            }

            /// <summary>
            /// Shared exit of state 8's three paths: non-iOS after rebaking, iOS with an empty suit
            /// string, and iOS after OneJson2Suit. Camera3D, turned off in state 0, is turned back
            /// on here, and the enumerator resumes at state 13 after common.WaitFrame.
            /// </summary>
            private bool ShowCamera3D()
            {
                self.Camera3D.enabled = true;
                return Yield(13, self.StartCoroutine(common.WaitFrame()));
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        common.proceValue = 0;
                        // The progress maximum is 225 on iOS and 30 elsewhere; this method itself
                        // leaves proceValue at 0.
                        if (common.isIos) common.proceValueM = 225; else common.proceValueM = 30;
                        self.Camera3D.enabled = false;
                        // Coming from step 16 leads to step 20; any other current step, 20
                        // included, leads to step 21. Example: CurrentStep 16 puts GlobalControl
                        // at x = 20, and CurrentStep 5 puts it at x = 21.
                        if (common.CurrentStep == 16)
                        {
                            stepX = 20;
                            position = self.GlobalControl.transform.position;
                            position.x = stepX;
                            self.GlobalControl.transform.position = position;
                            common.CurrentStep = 20;
                        }
                        else
                        {
                            altStepX = 21;
                            altPosition = self.GlobalControl.transform.position;
                            altPosition.x = altStepX;
                            self.GlobalControl.transform.position = altPosition;
                            common.CurrentStep = 21;
                        }
                        self.AskPay();
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        self.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 2 });
                        self.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 1 });
                        self.TipImage.GetComponent<ShowTipScript>().TargetID = 6;
                        // Tip 6 is always targeted, but it is shown only when first-time help is
                        // on.
                        if (self.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            self.TipImage.GetComponent<ShowTipScript>().ShowTipIn(6);
                        return Yield(2, self.StartCoroutine(common.WaitFrame()));
                    case 2:
                        // SaveImageAndRelease is started but not awaited, so it keeps running
                        // alongside while this enumerator moves on after common.WaitFrame.
                        self.StartCoroutine(self.GlobalControl.GetComponent<RenderImageScript>().SaveImageAndRelease());
                        return Yield(3, self.StartCoroutine(common.WaitFrame()));
                    case 3:
                        self.GlobalControl.GetComponent<HairModifyScript>().ShowPanelTool(true);
                        self.GlobalControl.GetComponent<HairModifyScript>().HairModifyToggleSwitch(0);
                        return Yield(4, self.StartCoroutine(common.WaitFrame()));
                    case 4:
                        // ReverseInitStamp_y is awaited, followed by WaitFrame and
                        // WaitIosSeconds1, before the stamp's parent is hidden in state 7.
                        return Yield(5, self.StartCoroutine(self.StampControl.GetComponent<StampControllScript>().ReverseInitStamp_y()));
                    case 5:
                        return Yield(6, self.StartCoroutine(common.WaitFrame()));
                    case 6:
                        return Yield(7, self.StartCoroutine(common.WaitIosSeconds1()));
                    case 7:
                        self.StampControl.parent.gameObject.SetActive(false);
                        self.GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2f);
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[] { 3 });
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[] { -1 });
                        return Yield(8, self.StartCoroutine(common.WaitFrame()));
                    case 8:
                        // On iOS the accessories are not rebaked here. Instead, after
                        // WaitAndLongClear and WaitIosSeconds1, the suit is rebuilt from the
                        // string returned by GetString (states 9 to 12).
                        if (common.isIos)
                            return Yield(9, self.StartCoroutine(common.WaitAndLongClear()));
                        accessories = self.GlobalControl.GetComponent<SuitSlotScript>().GetAllAccsOnly();
                        index = 0;
                        while (index < accessories.Length)
                        {
                            accessory = accessories[index];
                            // Only accessories with a FitHair2HeadScript whose NeedClone is true
                            // are rebaked and shown. A Transform that also carries a ComplexAcc
                            // gets both rebakes started. None of these coroutines is awaited, so
                            // ShowCamera3D runs in the same call while they are still going.
                            if (accessory.GetComponent<FitHair2HeadScript>() != null && accessory.GetComponent<FitHair2HeadScript>().NeedClone)
                            {
                                self.StartCoroutine(accessory.GetComponent<FitHair2HeadScript>().ReBakeMesh_y(true));
                                accessory.GetComponent<FitHair2HeadScript>().ShowHairView();
                            }
                            if (accessory.GetComponent<ComplexAcc>() != null)
                                self.StartCoroutine(accessory.GetComponent<ComplexAcc>().RebakeAllStyle());
                            index++;
                        }
                        return ShowCamera3D();
                    case 9:
                        return Yield(10, self.StartCoroutine(common.WaitIosSeconds1()));
                    case 10:
                        suitJson = self.GetString();
                        // An empty string skips the suit load and goes straight to ShowCamera3D.
                        // Any other value, null included, reaches OneJson2Suit after one more
                        // WaitIosSeconds1.
                        if (suitJson != string.Empty)
                            return Yield(11, self.StartCoroutine(common.WaitIosSeconds1()));
                        return ShowCamera3D();
                    case 11:
                        return Yield(12, self.StartCoroutine(self.GlobalControl.GetComponent<SaveLoadSuitJSScript>().OneJson2Suit(suitJson)));
                    case 12:
                        return ShowCamera3D();
                    case 13:
                        // The draft panel is turned off, its toggle set on, and the panel turned
                        // back on before ShowDraftCamera_y(true, false) is awaited;
                        // ReadScene1OldEnumerator repeats the same sequence.
                        self.DraftViewPanel.gameObject.SetActive(false);
                        self.ToggleDraftView.isOn = true;
                        self.DraftViewPanel.gameObject.SetActive(true);
                        return Yield(14, self.StartCoroutine(self.GlobalControl.GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false)));
                    case 14:
                        // RefreshDegradeMode runs only after the draft camera coroutine has
                        // finished.
                        self.GlobalControl.GetComponent<CameraControllScript>().RefreshDegradeMode();
                        return Yield(15, new WaitForEndOfFrame());
                    case 15:
                        // Same off-then-on toggle as in EditARModelEnumerator's state 6, so the
                        // style list's listeners fire again after the camera and suit changes.
                        self.RefStyleList.isOn = false;
                        self.RefStyleList.isOn = true;
                        return Yield(16, self.StartCoroutine(common.WaitIosSeconds1()));
                    case 16:
                        // WaitAndLongClear runs here on every platform; on iOS it has already run
                        // once, from state 8.
                        return Yield(17, self.StartCoroutine(common.WaitAndLongClear()));
                    case 17:
                        return Yield(18, self.StartCoroutine(common.WaitIosSeconds1()));
                    case 18:
                        // StartWaiting from state 0 is matched only here; the string passed to
                        // StopWaiting_y names this flow.
                        return Yield(19, self.StartCoroutine(self.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("EditARfromRender")));
                    case 19:
                        // Ends the coroutine the same way as EditARModelEnumerator's last state.
                        YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// 读取场景数据时转入
    /// </summary>
    [Serializable]
    internal sealed class ReadScene1OldGenerator : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// The generator keeps the JSON string so that each GetEnumerator call can start a new
        /// enumerator over the same data.
        /// </summary>
        internal string allInOneJsonString;
        internal ScriptJs self;

        public ReadScene1OldGenerator(string AllinOneJsonString, ScriptJs self_)
        {
            allInOneJsonString = AllinOneJsonString;
            self = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            return new ReadScene1OldEnumerator(allInOneJsonString, self);
        }

        /// <summary>
        /// The path strings, hasLight and the loaders are fields because they are set in early
        /// states and read again when the downloads run in states 5 to 9.
        /// </summary>
        [Serializable]
        internal sealed class ReadScene1OldEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
        {
            internal int stepCount;
            internal JsonData json;
            internal string pictureName;
            internal string sceneJson;
            internal string mapName;
            internal JsonData suitsJson;
            internal string pictureFolder;
            internal bool hasLight;
            internal string filePrefix;
            internal string mapPath;
            internal string picturePath;
            /// <summary>
            /// Each WWW is yielded in one call and its texture is read in a later call, so both
            /// loaders must persist as fields.
            /// </summary>
            internal WWW mapLoader;
            internal WWW pictureLoader;
            internal int stepX;
            internal Vector3 position;
            internal string allInOneJsonString;
            internal ScriptJs self;

            public ReadScene1OldEnumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allInOneJsonString = AllinOneJsonString;
                self = self_;
            }

            /// <summary>
            /// ReadScene1OldEnumerator.MoveNext rebuilds a saved scene from {"data":[pictureName, sceneJson, mapName,
            /// suitsJson]}; the first three entries are turned into strings and the fourth is kept
            /// as JsonData.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        MonoBehaviour.print("++++ReadScene++++");
                        common.CacuTime = Time.time + 5;
                        common.proceValue = 0;
                        // The progress maximum starts at stepCount = 14 and becomes 80 when
                        // GetSuitHasLight returns false; this method adds 1 to proceValue only in
                        // state 3.
                        stepCount = 14;
                        common.proceValueM = stepCount;
                        self.IniteLanguage();
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        self.DismissHud();
                        // Unlike EditARModelEnumerator, parsing here comes before IniteAll_y, so
                        // malformed JSON throws after StartWaiting but before anything is reset,
                        // and StopWaiting_y is never reached.
                        json = JsonMapper.ToObject(allInOneJsonString);
                        pictureName = json["data"][0].ToString();
                        MonoBehaviour.print(pictureName);
                        sceneJson = json["data"][1].ToString();
                        MonoBehaviour.print(sceneJson);
                        mapName = json["data"][2].ToString();
                        // suitsJson stays JsonData because both GetSuitHasLight and MultiJson2Suit
                        // take the parsed form.
                        suitsJson = json["data"][3];
                        // Default photo folder; state 3 replaces it with "/" on PC.
                        pictureFolder = "/lorvero/";
                        hasLight = self.GetSuitHasLight(suitsJson);
                        MonoBehaviour.print("HasLight:" + hasLight);
                        if (hasLight) common.proceValueM = stepCount; else common.proceValueM = 80f;
                        common.CacuTime = Time.time;
                        self.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        self.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        self.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        self.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        return Yield(2, self.StartCoroutine(self.IniteAll_y()));
                    case 2:
                        return Yield(3, self.StartCoroutine(common.WaitFrame()));
                    case 3:
                        common.AvatarSaved = true;
                        self.NormalLight();
                        filePrefix = string.Empty;
                        // On PC the files are read from "c:/" and the photo sits straight in the
                        // data folder, not in the "/lorvero/" folder.
                        if (self.GlobalControl.GetComponent<IsAndoridScript>().InPc)
                        {
                            filePrefix = "c:/";
                            pictureFolder = "/";
                        }
                        mapPath = Application.persistentDataPath + "/" + mapName;
                        MonoBehaviour.print("++MapPath:" + mapPath);
                        // common keeps only the bare map and picture names, while the full paths
                        // are used only for the loads below.
                        common.faceMapPath = mapName;
                        picturePath = Application.persistentDataPath + pictureFolder + pictureName;
                        MonoBehaviour.print("++PicPath:" + picturePath);
                        common.PicturePath = new string[] { pictureName };
                        MonoBehaviour.print("++++Start Load Scene");
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        // ChangeHairOnly is set before LoadScene reads sceneJson, and hair and ear
                        // line visibility are queried in state 4, after common.WaitFrame.
                        self.CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
                        self.GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(sceneJson);
                        return Yield(4, self.StartCoroutine(common.WaitFrame()));
                    case 4:
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
                        // MultiJson2Suit is awaited, so the suits are fully built before the map
                        // file is read.
                        return Yield(5, self.StartCoroutine(self.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitsJson)));
                    case 5:
                        MonoBehaviour.print("++++Load Map");
                        // Yielding a WWW makes Unity wait until the file has been read; the
                        // texture is taken after a further end-of-frame wait.
                        mapLoader = new WWW("file://" + filePrefix + mapPath);
                        return Yield(6, mapLoader);
                    case 6:
                        return Yield(7, new WaitForEndOfFrame());
                    case 7:
                        // The same map texture goes to FinalFaceMap and to both the main and
                        // "_EmissionMap" textures of FaceMat and FaceViewMat.
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap", mapLoader.texture);
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap", mapLoader.texture);
                        MonoBehaviour.print("++++Load Pic");
                        pictureLoader = new WWW("file://" + filePrefix + picturePath);
                        return Yield(8, pictureLoader);
                    case 8:
                        return Yield(9, self.StartCoroutine(common.WaitFrame()));
                    case 9:
                        MonoBehaviour.print("+++F+Load Pic");
                        // The photo texture is handed to the hh component and fixAspect is called,
                        // then the same texture becomes the only entry of RefImages before
                        // SetMat(0f) is applied.
                        self.GlobalControl.GetComponent<hh>().Jmap = pictureLoader.texture;
                        MonoBehaviour.print("++++fixAspect");
                        self.GlobalControl.GetComponent<hh>().fixAspect();
                        MonoBehaviour.print("++++RefImages");
                        self.GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[] { pictureLoader.texture };
                        MonoBehaviour.print("++++SetMat");
                        self.GlobalControl.GetComponent<TimeSlider>().SetMat(0f);
                        MonoBehaviour.print("++++Switch camera");
                        self.GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2f);
                        return Yield(10, self.StartCoroutine(common.WaitFrame()));
                    case 10:
                        MonoBehaviour.print("++++Switch UI");
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new int[] { 3 });
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new int[] { -1 });
                        MonoBehaviour.print("++++F+read scene");
                        // Step 20 is set unconditionally here, unlike EditARfromRenderEnumerator,
                        // which picks 20 or 21 from the current step.
                        stepX = 20;
                        position = self.GlobalControl.transform.position;
                        position.x = stepX;
                        self.GlobalControl.transform.position = position;
                        common.CurrentStep = 20;
                        self.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 2 });
                        self.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 2 });
                        // Tip target 2 here, against 6 in the editing flows; ShowTouchTip runs
                        // only when first-time help is on.
                        self.TipImage.GetComponent<ShowTipScript>().TargetID = 2;
                        if (self.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            self.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        return Yield(11, self.StartCoroutine(common.WaitFrame()));
                    case 11:
                        self.DraftViewPanel.gameObject.SetActive(false);
                        self.ToggleDraftView.isOn = true;
                        self.DraftViewPanel.gameObject.SetActive(true);
                        // The light changes twice in this flow: NormalLight in state 3, then
                        // SetBrightLight here, just before the draft camera is shown.
                        self.GlobalControl.GetComponent<RenderImageScript>().SetBrightLight();
                        return Yield(12, self.StartCoroutine(self.GlobalControl.GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false)));
                    case 12:
                        return Yield(13, self.StartCoroutine(common.WaitFrame()));
                    case 13:
                        // ShiftMode and common.Rendering are cleared only at the end, after the
                        // draft camera coroutine and one more common.WaitFrame.
                        self.CacuFace.GetComponent<CaculateFaceScript>().ShiftMode = false;
                        common.Rendering = false;
                        return Yield(14, new WaitForEndOfFrame());
                    case 14:
                        return Yield(15, self.StartCoroutine(self.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("ReadScene1")));
                    case 15:
                        // Parks the enumerator in state 1, which has no case, so this and every
                        // later MoveNext return false.
                        YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    [Serializable]
    internal sealed partial class ReadScene1Generator : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// Same constructor and GetEnumerator shape as ReadScene1OldGenerator, but it enumerates a
        /// ReadScene1Enumerator over the stored string.
        /// </summary>
        internal string allInOneJsonString;
        internal ScriptJs self;

        public ReadScene1Generator(string AllinOneJsonString, ScriptJs self_)
        {
            allInOneJsonString = AllinOneJsonString;
            self = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            return new ReadScene1Enumerator(allInOneJsonString, self);
        }

        [Serializable]
        internal sealed partial class ReadScene1Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
        {
            /// <summary>
            /// Compared with ReadScene1OldEnumerator, these fields keep suitJson as a string rather
            /// than JsonData, hold faceMap and photo textures next to the two WWW loaders, and add
            /// maxProgress.
            /// </summary>
            internal int maxProgress;
            internal JsonData json;
            internal string pictureName;
            internal string sceneJson;
            internal string mapName;
            internal string pictureFolder;
            internal string suitJson;
            internal string filePrefix;
            internal string mapPath;
            internal string picturePath;
            internal WWW mapLoader;
            internal Texture2D faceMap;
            internal WWW pictureLoader;
            internal Texture2D photo;
            internal int stepX;
            internal Vector3 position;
            internal string allInOneJsonString;
            internal ScriptJs self;

            /// <summary>
            /// Only stores the JSON string and the owning ScriptJs; the enumerator begins at state
            /// 0 on its first MoveNext.
            /// </summary>
            public ReadScene1Enumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allInOneJsonString = AllinOneJsonString;
                self = self_;
            }
        }
    }
}
