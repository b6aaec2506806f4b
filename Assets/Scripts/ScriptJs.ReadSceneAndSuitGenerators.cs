using UnityEngine;
using LitJson;

public partial class ScriptJs : MonoBehaviour
{
    internal sealed partial class ReadScene1Generator : Boo.Lang.GenericGenerator<object>
    {
        internal sealed partial class ReadScene1Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {

            #region generator code

            /// <summary>
            /// Each case resumes after the yield whose state number it matches; a state with no
            /// case falls through to the final return and ends the sequence. Reordering cases or
            /// renumbering a Yield call breaks resumption.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        MonoBehaviour.print("++++ReadScene++++");
                        common.CacuTime = Time.time + 5;
                        common.proceValue = 0;
                        maxProgress = 14;
                        self.AskPay();
                        self.IniteLanguage();
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        json = LitJson.JsonMapper.ToObject(allInOneJsonString);
                        pictureName = json["data"][0].ToString();
                        MonoBehaviour.print(pictureName);
                        sceneJson = json["data"][1].ToString();
                        MonoBehaviour.print(sceneJson);
                        mapName = json["data"][2].ToString();
                        pictureFolder = "/lorvero/";
                        common.CacuTime = Time.time;
                        self.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        self.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        self.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        self.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        return Yield(2, self.StartCoroutine(self.IniteAll_y()));
                    case 2:
                        suitJson = self.GetString();
                        // An empty or null suit string keeps the maximum at the initial 14 steps;
                        // when a suit exists, iOS expects 400 steps and other platforms 100, so
                        // the bar scales to the longer load.
                        if (suitJson == null || suitJson == string.Empty)
                            common.proceValueM = maxProgress;
                        else if (common.isIos)
                            common.proceValueM = 400;
                        else
                            common.proceValueM = 100;
                        return Yield(3, self.StartCoroutine(common.WaitFrame()));
                    case 3:
                        common.AvatarSaved = true;
                        self.NormalLight();
                        filePrefix = "";
                        if (self.GlobalControl.GetComponent<IsAndoridScript>().InPc)
                        {
                            filePrefix = "c:/";
                            pictureFolder = "/";
                        }
                        mapPath = Application.persistentDataPath + "/" + mapName;
                        MonoBehaviour.print("++MapPath:" + mapPath);
                        common.faceMapPath = mapName;
                        picturePath = Application.persistentDataPath + pictureFolder + pictureName;
                        MonoBehaviour.print("++PicPath:" + picturePath);
                        common.PicturePath = new string[] {pictureName};
                        MonoBehaviour.print("++++Start Load Scene");
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        // These flags are set before LoadScene so the scene load sees them and
                        // only swaps hair, with camera processing already marked complete.
                        self.CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
                        self.CacuFace.GetComponent<CaculateFaceScript>().ProceCameraComplete = true;
                        self.GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(sceneJson);
                        return Yield(4, self.StartCoroutine(common.WaitFrame()));
                    case 4:
                        // The camera steps run one frame after LoadScene so they act on the loaded
                        // scene. Hair-line and ear-line visibility are read after the camera is
                        // set.
                        self.CacuFace.GetComponent<CaculateFaceScript>().BeforeGetCamOnly();
                        self.CacuFace.GetComponent<CaculateFaceScript>().AfterGetCamOnly();
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
                        // Only an exact empty string skips the suit; a null from GetString differs
                        // from "" and still reaches OneJson2Suit.
                        if (suitJson != "")
                        {
                            MonoBehaviour.print("++++Start Load Suit");
                            return Yield(5, self.StartCoroutine(
                                self.GlobalControl.GetComponent<SaveLoadSuitJSScript>().OneJson2Suit(suitJson)));
                        }
                        MonoBehaviour.print("++++No Suit");
                        // Both branches meet at LoadMap, which yields state 6, so the map load
                        // runs the same way with or without a suit.
                        return LoadMap();
                    case 5:
                        return LoadMap();
                    case 6:
                        // One extra end-of-frame wait after the map request before its texture is
                        // read.
                        return Yield(7, new UnityEngine.WaitForEndOfFrame());
                    case 7:
                        faceMap = mapLoader.texture;
                        // The map texture is renamed "facemap" and is used as both main texture
                        // and emission map on the face material and the face view material.
                        faceMap.name = "facemap";
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap = faceMap;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = faceMap;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap", faceMap);
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap", faceMap);
                        MonoBehaviour.print("++++Load Pic");
                        // The photo request starts only after the face map is applied, so the two
                        // files are read one after the other.
                        pictureLoader = new UnityEngine.WWW("file://" + filePrefix + picturePath);
                        return Yield(8, pictureLoader);
                    case 8:
                        photo = pictureLoader.texture;
                        photo.name = "PhotoPic";
                        return Yield(9, self.StartCoroutine(common.WaitFrame()));
                    case 9:
                        MonoBehaviour.print("+++F+Load Pic");
                        self.GlobalControl.GetComponent<hh>().Jmap = photo;
                        MonoBehaviour.print("++++fixAspect");
                        self.GlobalControl.GetComponent<hh>().fixAspect();
                        MonoBehaviour.print("++++RefImages");
                        self.GlobalControl.GetComponent<TimeSlider>().RefImages = new UnityEngine.Texture2D[] {photo};
                        MonoBehaviour.print("++++SetMat");
                        self.GlobalControl.GetComponent<TimeSlider>().SetMat(0);
                        MonoBehaviour.print("++++Switch camera");
                        self.GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2);
                        return Yield(10, self.StartCoroutine(common.WaitFrame()));
                    case 10:
                        MonoBehaviour.print("++++Switch UI");
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new[] {3});
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new[] {-1});
                        MonoBehaviour.print("++++F+read scene");
                        // Moving GlobalControl to x = 20 goes together with CurrentStep = 20. The
                        // y and z values are kept because the whole position is copied, changed
                        // and written back.
                        stepX = 20;
                        position = self.GlobalControl.transform.position;
                        position.x = stepX;
                        self.GlobalControl.transform.position = position;
                        common.CurrentStep = 20;
                        self.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>()
                            .SwitchUI(new[] {2});
                        self.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(
                            new[] {2});
                        self.TipImage.GetComponent<ShowTipScript>().TargetID = 2;
                        if (self.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            self.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        return Yield(11, self.StartCoroutine(common.WaitFrame()));
                    case 11:
                        // The panel is turned off, toggled on and turned back on, so its enable
                        // handlers run again with the toggle already on.
                        self.DraftViewPanel.gameObject.SetActive(false);
                        self.ToggleDraftView.isOn = true;
                        self.DraftViewPanel.gameObject.SetActive(true);
                        self.GlobalControl.GetComponent<RenderImageScript>().SetBrightLight();
                        return Yield(12, self.StartCoroutine(
                            self.GlobalControl.GetComponent<CameraControllScript>().ShowDraftCamera_y(true, false)));
                    case 12:
                        return Yield(13, self.StartCoroutine(common.WaitFrame()));
                    case 13:
                        self.CacuFace.GetComponent<CaculateFaceScript>().ShiftMode = false;
                        common.Rendering = false;
                        return Yield(14, new UnityEngine.WaitForEndOfFrame());
                    case 14:
                        // Setting the toggle false then true makes its value change even when it
                        // was already on.
                        self.RefStyleList.isOn = false;
                        self.RefStyleList.isOn = true;
                        self.GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
                        self.GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(true);
                        // In the Windows editor the new-feature panel is shown directly; on
                        // devices the SDK decides.
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                            self.ShowNewFeature("2");
                        else
                            SDK.ActivateAskShowedFeature();
                        return Yield(15, self.StartCoroutine(
                            self.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("ReadScene1")));
                    case 15:
                        YieldDefault(1);
                        return false;
                }
                return false;
            }

            /// <summary>
            /// Shared tail of states 4 and 5. It starts the face map read and resumes at state 6
            /// once the request finishes.
            /// </summary>
            private bool LoadMap()
            {
                MonoBehaviour.print("++++Load Map");
                mapLoader = new UnityEngine.WWW("file://" + filePrefix + mapPath);
                return Yield(6, mapLoader);
            }

            #endregion

        }
    }

    /// <summary>
    /// Restores a session from one combined JSON whose "data" array holds the photo name, the scene
    /// JSON, the face map name and the suit list, in that order.
    /// </summary>
    [System.Serializable]
    internal sealed class ReadScene2Generator : Boo.Lang.GenericGenerator<object>
    {
        internal string allInOneJson;

        internal ScriptJs self;

        public ReadScene2Generator(string AllinOneJsonString, ScriptJs self_)
        {
            allInOneJson = AllinOneJsonString;
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new ReadScene2Enumerator(allInOneJson, self);
        }

        [System.Serializable]
        internal sealed class ReadScene2Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            #region generator code

            public ReadScene2Enumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allInOneJson = AllinOneJsonString;
                self = self_;
            }

            internal float maxProgress;
            internal LitJson.JsonData json;
            internal string picName;
            internal string sceneJson;
            internal string mapName;
            internal LitJson.JsonData suitData;
            internal string picFolder;
            internal bool hasLight;
            internal string filePrefix;
            internal string mapPath;
            internal string picPath;
            internal UnityEngine.WWW mapLoader;
            internal UnityEngine.WWW picLoader;
            internal int posX;
            internal UnityEngine.Vector3 position;
            internal string allInOneJson;
            internal ScriptJs self;

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        MonoBehaviour.print("++++ReadScene++++");
                        common.CacuTime = Time.time + 5;
                        common.proceValue = 0;
                        // 204 is the progress maximum for suits with light and 80 for suits
                        // without; the value is set again after the suits load, because the slot's
                        // HasLight is what the loaded result reports.
                        maxProgress = 204;
                        common.proceValueM = maxProgress;
                        self.IniteLanguage();
                        json = LitJson.JsonMapper.ToObject(allInOneJson);
                        picName = json["data"][0].ToString();
                        MonoBehaviour.print(picName);
                        sceneJson = json["data"][1].ToString();
                        MonoBehaviour.print(sceneJson);
                        mapName = json["data"][2].ToString();
                        // The new JsonData is replaced at once by element 3, so suitData always
                        // refers to the parsed element.
                        suitData = new JsonData();
                        suitData = json["data"][3];
                        picFolder = "/lorvero/";
                        // The light check runs on the raw suit data before loading, so the bar
                        // gets its maximum from the start.
                        hasLight = self.GetSuitHasLight(suitData);
                        MonoBehaviour.print("HasLight:" + hasLight);
                        if (hasLight)
                            common.proceValueM = maxProgress;
                        else
                            common.proceValueM = 80;
                        common.CacuTime = Time.time;
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        self.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        self.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        self.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        self.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        // PageCount 1 and CurrentPage 0 on both components come before IniteAll_y,
                        // which runs with a single page.
                        return Yield(2, self.StartCoroutine(self.IniteAll_y()));
                    case 2:
                        common.CacuTime = Time.time;
                        return Yield(3, new UnityEngine.WaitForEndOfFrame());
                    case 3:
                        common.AvatarSaved = true;
                        self.NormalLight();
                        filePrefix = "";
                        if (self.GlobalControl.GetComponent<IsAndoridScript>().InPc)
                        {
                            filePrefix = "c:/";
                            picFolder = "/";
                        }

                        mapPath = Application.persistentDataPath + "/" + mapName;
                        MonoBehaviour.print("++MapPath:" + mapPath);
                        common.faceMapPath = mapName;
                        picPath = Application.persistentDataPath + picFolder + picName;
                        MonoBehaviour.print("++PicPath:" + picPath);
                        common.PicturePath = new string[] {picName};
                        MonoBehaviour.print("++++Start Load Scene");
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        self.CacuFace.GetComponent<CaculateFaceScript>().ChangeHairOnly = true;
                        // ChangeHairOnly must be set before LoadScene so the scene load only
                        // replaces hair.
                        self.GlobalControl.GetComponent<SaveLoadSceneScript>().LoadScene(sceneJson);
                        return Yield(4, new UnityEngine.WaitForEndOfFrame());
                    case 4:
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetHairLineVis();
                        self.CacuFace.GetComponent<CaculateFaceScript>().GetEarLineVis();
                        return Yield(5, self.StartCoroutine(
                            self.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitData)));
                    case 5:
                        // Recomputed from SuitSlotScript after MultiJson2Suit, as the loaded suits
                        // can differ from the estimate made from the raw JSON.
                        if (self.GlobalControl.GetComponent<SuitSlotScript>().HasLight)
                            common.proceValueM = maxProgress;
                        else
                            common.proceValueM = 80;
                        MonoBehaviour.print("++++Load Map");
                        mapLoader = new UnityEngine.WWW("file://" + filePrefix + mapPath);
                        return Yield(6, mapLoader);
                    case 6:
                        return Yield(7, new UnityEngine.WaitForEndOfFrame());
                    case 7:
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FinalFaceMap = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.mainTexture = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceMat.SetTexture("_EmissionMap",
                            mapLoader.texture);
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.mainTexture = mapLoader.texture;
                        self.GlobalControl.GetComponent<BakeFaceTextureScript>().FaceViewMat.SetTexture("_EmissionMap",
                            mapLoader.texture);
                        MonoBehaviour.print("++++Load Pic");
                        // proceValue goes up by one for each stage (scene, map, photo); CacuTime
                        // is reset with it so the time estimate counts from the current stage.
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        picLoader = new UnityEngine.WWW("file://" + filePrefix + picPath);
                        return Yield(8, picLoader);
                    case 8:
                        return Yield(9, new UnityEngine.WaitForEndOfFrame());
                    case 9:
                        MonoBehaviour.print("+++F+Load Pic");
                        self.GlobalControl.GetComponent<hh>().Jmap = picLoader.texture;
                        MonoBehaviour.print("++++fixAspect");
                        self.GlobalControl.GetComponent<hh>().fixAspect();
                        MonoBehaviour.print("++++RefImages");
                        // The photo becomes the only reference image, so SetMat(0) picks it.
                        self.GlobalControl.GetComponent<TimeSlider>().RefImages = new UnityEngine.Texture2D[] {picLoader.texture};
                        MonoBehaviour.print("++++SetMat");
                        self.GlobalControl.GetComponent<TimeSlider>().SetMat(0);
                        MonoBehaviour.print("++++Switch camera");
                        self.GlobalControl.GetComponent<CameraControllScript>().SwitchCameraAndRebuild(2);
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        return Yield(10, new UnityEngine.WaitForEndOfFrame());
                    case 10:
                        MonoBehaviour.print("++++Switch UI");
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(new[] {3});
                        self.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(new[] {-1});
                        MonoBehaviour.print("++++F+read scene");
                        posX = 20;
                        position = self.GlobalControl.transform.position;
                        position.x = posX;
                        self.GlobalControl.transform.position = position;
                        common.CurrentStep = 20;
                        self.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>()
                            .SwitchUI(new[] {2});
                        self.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(
                            new[] {2});
                        self.TipImage.GetComponent<ShowTipScript>().TargetID = 2;
                        if (self.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            self.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        return Yield(11, new UnityEngine.WaitForEndOfFrame());
                    case 11:
                        // ShiftMode and Rendering are cleared before JustRender2_y so that render
                        // starts from a non-rendering state.
                        self.CacuFace.GetComponent<CaculateFaceScript>().ShiftMode = false;
                        common.Rendering = false;
                        return Yield(12, self.StartCoroutine(
                            self.GlobalControl.GetComponent<FlowSetScript>().JustRender2_y(1, false, false)));
                    case 12:
                        YieldDefault(1);
                        return false;
                }
                return false;
            }

            #endregion

        }
    }

    /// <summary>
    /// Loads one suit from a single JSON string by wrapping it in a one-element list for
    /// MultiJson2Suit.
    /// </summary>
    [System.Serializable]
    internal sealed class GetSuitGenerator : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
    {
        internal string suitJson;

        internal ScriptJs self;

        public GetSuitGenerator(string SuitJson, ScriptJs self_)
        {
            suitJson = SuitJson;
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> GetEnumerator()
        {
            return new GetSuitEnumerator(suitJson, self);
        }

        [System.Serializable]
        internal sealed class GetSuitEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
        {
            #region generator code

            public GetSuitEnumerator(string SuitJson, ScriptJs self_)
            {
                suitJson = SuitJson;
                self = self_;
            }

            internal LitJson.JsonData suitList;
            internal string suitJson;
            internal ScriptJs self;

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        MonoBehaviour.print("+++start getSuit");
                        MonoBehaviour.print("SuitJson:" + suitJson);
                        suitList = new JsonData();
                        // Add turns the new JsonData into an array, so suitList holds exactly one
                        // element, the suit string.
                        suitList.Add(suitJson);
                        common.proceValue = 0;
                        // Progress runs from 0 to 20 for a single suit load.
                        common.proceValueM = 20;
                        // WaitOutOff runs before StartWaiting, so the waiting indicator is started
                        // from a known state.
                        self.WaitOutOff();
                        common.CacuTime = Time.time;
                        self.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        return Yield(2, self.StartCoroutine(
                            self.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitList)));
                    case 2:
                        // Two frame waits after the suits load give the scene time to update
                        // before the indicator stops.
                        return Yield(3, self.StartCoroutine(common.WaitFrame()));
                    case 3:
                        return Yield(4, self.StartCoroutine(common.WaitFrame()));
                    case 4:
                        return Yield(5, self.StartCoroutine(
                            self.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("ReadScene1")));
                    case 5:
                        YieldDefault(1);
                        return false;
                }
                return false;
            }

            #endregion

        }
    }


#if OTHER_VERSION
    [System.Serializable]
    internal sealed partial class LoadFaceGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal string fileName;

        internal string fileType;

        internal string facePoseJson;

        internal string faceMarkJson;

        internal ScriptJs self;

        /// <summary>
        /// Stores the file name, file type, face pose JSON and face mark JSON together with the
        /// owning script; the enumerator gets copies of these references.
        /// </summary>
        public LoadFaceGenerator(string fileName, string Ftype, string facePoseJson, string faceMarkJson, ScriptJs self_)
        {
            this.fileName = fileName;
            fileType = Ftype;
            this.facePoseJson = facePoseJson;
            this.faceMarkJson = faceMarkJson;
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new LoadFaceEnumerator(fileName, fileType, facePoseJson, faceMarkJson, self);
        }

        [System.Serializable]
        internal sealed partial class LoadFaceEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            #region generator code

            public LoadFaceEnumerator(string fileName, string Ftype, string facePoseJson, string faceMarkJson, ScriptJs self_)
            {
                this.fileName = fileName;
                fileType = Ftype;
                this.facePoseJson = facePoseJson;
                this.faceMarkJson = faceMarkJson;
                self = self_;
            }

            internal string separator;

            internal string drivePrefix;

            internal int solveMode;

            internal UnityEngine.WWW face0Image;

            internal UnityEngine.WWW face1Image;

            internal UnityEngine.WWW landmark0Json;

            internal UnityEngine.WWW landmark1Json;

            internal UnityEngine.WWW face0Info;

            internal UnityEngine.WWW face1Info;

            internal int pageIndex;

            internal string fileName;

            internal string fileType;

            internal string facePoseJson;

            internal string faceMarkJson;

            internal ScriptJs self;

            #endregion

        }
    }
#endif
}
