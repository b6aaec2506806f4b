using UnityEngine;
using System;
using LitJson;

public partial class ScriptJs : MonoBehaviour
{
#if OTHER_VERSION
    internal sealed partial class LoadARGenerator
    {
        internal sealed partial class LoadAREnumerator
        {
            /// <summary>
            /// Each call runs one step of the load, and _state picks the step. Yield(n, x) hands x
            /// to Unity and makes n the next step. YieldDefault(1) followed by return false ends
            /// the run, and state 1 then keeps returning false.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;

                    case 2:
                    {
                        // Unused assets are released before IniteAll_y rebuilds the scene, so the
                        // old avatar's resources are not kept alongside the restored one.
                        Resources.UnloadUnusedAssets();
                        print(allinOneJsonString);
                        return Yield(3, owner.StartCoroutine(owner.IniteAll_y()));
                    }

                    case 3:
                    {
                        common.AvatarSaved = true;
                        owner.NormalLight();
                        // The package must have "data" with at least six entries. Entries 0–3 and
                        // 5 are read as strings, and entry 4 is kept as JsonData for
                        // MultiJson2Suit. A missing entry throws here, which stops the load after
                        // the waiting logo has been shown.
                        json = JsonMapper.ToObject(allinOneJsonString);
                        fileName = json["data"][0].ToString();
                        faceModelJson = json["data"][3].ToString();
                        faceMarkJson = json["data"][1].ToString();
                        facePoseJson = json["data"][2].ToString();
                        suitJson = json["data"][4];
                        mapFileName = json["data"][5].ToString();
                        common.faceMapPath = mapFileName;
                        common.PicturePath = new string[] {
                            fileName
                        };
                        print("fileName:" + fileName);
                        print("MapfileName:" + mapFileName);
                        print("+++LoadModelJsonString" + faceModelJson);
                        common.proceValue += 1;
                        return Yield(4, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, mapFileName)));
                    }

                    case 4:
                    {
                        return Yield(5, new WaitForEndOfFrame());
                    }

                    case 5:
                    {
                        // The x of GlobalControl's position holds the flow step and is set
                        // together with common.CurrentStep. Here step 2 moves GlobalControl to x =
                        // 2 and leaves y and z as they were.
                        step = 2;
                        position = owner.GlobalControl.transform.position;
                        position.x = step;
                        owner.GlobalControl.transform.position = position;
                        common.CurrentStep = 2;
                        print("+++LoadSuitString" + suitJson);
                        common.proceValue += 1;
                        return Yield(6, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitJson)));
                    }

                    case 6:
                    {
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
                        print("+++Loadface");
                        common.proceValue += 1;
                        return Yield(7, owner.StartCoroutine(owner.loadFace(fileName, "2", facePoseJson, faceMarkJson)));
                    }

                    case 7:
                    {
                        owner.DraftViewPanel.gameObject.SetActive(true);
                        // Turning the toggle off and then on makes its change handlers fire even
                        // if it was already on. Setting it on once would not notify anything when
                        // it is already on.
                        owner.RefStyleList.isOn = false;
                        owner.RefStyleList.isOn = true;
                        YieldDefault(1);
                        return false;
                    }

                    default:
                    {
                        print("+++Start LoadAR");
                        print("+++inite one json");
                        // proceValue counts finished steps toward proceValueM, the maximum
                        // progress value for this load. Both are reset here so the bar starts
                        // again from zero.
                        common.proceValue = 0;
                        common.proceValueM = 21;
                        // CacuTime is first set five seconds ahead and then reset to the current
                        // time a few lines below.
                        common.CacuTime = Time.time + 5;
                        owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.TipImage.GetComponent<ShowTipScript>().TargetID = 5;
                        if (owner.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            owner.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        owner.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        owner.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        owner.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        owner.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        common.CacuTime = Time.time;
                        common.proceValue += 1;
                        return Yield(2, new WaitForEndOfFrame());
                    }
                }
            }
        }
    }

#endif
    /// <summary>
    /// This is the Boo generator for the photo-based restore. GetEnumerator returns a new
    /// enumerator with the same package string each time, so every StartCoroutine call runs the
    /// whole sequence from the first step.
    /// </summary>
    [Serializable]
    internal sealed class LoadARPhotoGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal string allinOneJsonString;

        internal ScriptJs owner;

        public LoadARPhotoGenerator(string AllinOneJsonString, ScriptJs self_)
        {
            allinOneJsonString = AllinOneJsonString;
            owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new LoadARPhotoGenerator.LoadARPhotoEnumerator(allinOneJsonString, owner);
        }

        [Serializable]
        internal sealed class LoadARPhotoEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal JsonData json;

            internal string fileName;

            internal string faceModelJson;

            internal string faceDataA;

            internal string faceDataB;

            internal JsonData suitJson;

            internal string mapFileName;

            internal int step;

            internal Vector3 position;

            internal string allinOneJsonString;

            internal ScriptJs owner;

            public LoadARPhotoEnumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allinOneJsonString = AllinOneJsonString;
                owner = self_;
            }

            /// <summary>
            /// The package layout is the same as above: 0 is the picture file, 1 and 2 are face
            /// data, 3 is the face model JSON, 4 is the suit array and 5 is the map file. Unlike
            /// the block above, this path does not call loadFace. It sets up a single-photo view
            /// and re-triggers face detection instead.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;

                    case 2:
                    {
                        Resources.UnloadUnusedAssets();
                        print(allinOneJsonString);
                        return Yield(3, owner.StartCoroutine(owner.IniteAll_y()));
                    }

                    case 3:
                    {
                        common.AvatarSaved = true;
                        owner.NormalLight();
                        // The JSON is parsed only after IniteAll_y finishes, so a malformed
                        // package fails after the scene has already been reset.
                        json = JsonMapper.ToObject(allinOneJsonString);
                        fileName = json["data"][0].ToString();
                        faceModelJson = json["data"][3].ToString();
                        faceDataA = json["data"][1].ToString();
                        faceDataB = json["data"][2].ToString();
                        // The suit entry stays as JsonData because MultiJson2Suit takes the parsed
                        // array, not a string.
                        suitJson = json["data"][4];
                        mapFileName = json["data"][5].ToString();
                        common.faceMapPath = mapFileName;
                        common.PicturePath = new string[] {
                            fileName
                        };
                        print("fileName:" + fileName);
                        print("MapfileName:" + mapFileName);
                        print("+++LoadModelJsonString" + faceModelJson);
                        common.proceValue += 1;
                        return Yield(4, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, mapFileName)));
                    }

                    case 4:
                    {
                        return Yield(5, new WaitForEndOfFrame());
                    }

                    case 5:
                    {
                        // Step 2 puts GlobalControl at x = 2, which matches common.CurrentStep.
                        step = 2;
                        position = owner.GlobalControl.transform.position;
                        position.x = step;
                        owner.GlobalControl.transform.position = position;
                        common.CurrentStep = 2;
                        print("+++LoadSuitString" + suitJson);
                        common.proceValue += 1;
                        return Yield(6, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitJson)));
                    }

                    case 6:
                    {
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
                        print("+++Loadface");
                        common.proceValue += 1;
                        // There is one photo slot and the slider runs from 0 to 0, so page
                        // navigation shows only the restored picture.
                        common.Photos = new Texture2D[1];
                        owner.fileNameText.text = fileName;
                        owner.PageSlider.value = 0;
                        owner.PageSlider.maxValue = 0;
                        // Setting the toggle off and then on forces local face detection to run
                        // again, even if the toggle was already on.
                        owner.ToggleDetectFaceLocal.isOn = false;
                        owner.ToggleDetectFaceLocal.isOn = true;
                        YieldDefault(1);
                        return false;
                    }

                    default:
                    {
                        print("+++Start LoadAR");
                        print("+++inite one json");
                        common.proceValue = 0;
                        common.proceValueM = 21;
                        common.CacuTime = Time.time + 5;
                        owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        // The HUD is dismissed once the waiting logo is up, so the two are not
                        // shown together.
                        owner.DismissHud();
                        owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.TipImage.GetComponent<ShowTipScript>().TargetID = 5;
                        if (owner.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            owner.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        owner.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        owner.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        owner.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        owner.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        common.CacuTime = Time.time;
                        common.proceValue += 1;
                        return Yield(2, new WaitForEndOfFrame());
                    }
                }
            }
        }
    }

    /// <summary>
    /// This is the Boo generator for the three-entry package: picture file, face model JSON and map
    /// file. The outfits come from owner.GetString() and not from the package.
    /// </summary>
    [Serializable]
    internal sealed class LoadOneJsonGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal string allinOneJsonString;

        internal ScriptJs owner;

        public LoadOneJsonGenerator(string AllinOneJsonString, ScriptJs self_)
        {
            allinOneJsonString = AllinOneJsonString;
            owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new LoadOneJsonGenerator.LoadOneJsonEnumerator(allinOneJsonString, owner);
        }

        [Serializable]
        internal sealed class LoadOneJsonEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal string suitJson;

            internal JsonData json;

            internal string fileName;

            internal string faceModelJson;

            internal string mapFileName;

            internal int step;

            internal Vector3 position;

            internal string allinOneJsonString;

            internal ScriptJs owner;

            public LoadOneJsonEnumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allinOneJsonString = AllinOneJsonString;
                owner = self_;
            }

            /// <summary>
            /// Before loading, this path resets the scene and may ask for payment. The progress
            /// maximum depends on whether a suit string exists and on the platform.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;

                    case 2:
                    {
                        common.CacuTime = Time.time;
                        common.proceValue += 1;
                        return Yield(3, new WaitForEndOfFrame());
                    }

                    case 3:
                    {
                        common.proceValue = 0;
                        owner.GlobalControl.GetComponent<CameraControllScript>().SetAdaptingEn(false);
                        // AskPay is called before the progress maximum and waiting logo are set.
                        // It is not awaited, so the load continues whatever it does.
                        owner.AskPay();
                        suitJson = owner.GetString();
                        // An empty suit string means less work, so the maximum is lower: 50 off
                        // iOS and 200 on iOS, against 300 and 600 when outfits follow.
                        if (suitJson == null || (suitJson == string.Empty))
                            if (common.isIos)
                                common.proceValueM = 200;
                            else
                                common.proceValueM = 50;
                        else if (common.isIos)
                            common.proceValueM = 600;
                        else
                            common.proceValueM = 300;
                        common.CacuTime = Time.time + 5;
                        owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        owner.DismissHud();
                        // This half-second pause lets the waiting logo and HUD change show before
                        // the panels are switched.
                        return Yield(4, new WaitForSeconds(0.5f));
                    }

                    case 4:
                    {
                        owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(0);
                        owner.TipImage.GetComponent<ShowTipScript>().TargetID = 5;
                        if (owner.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            owner.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        owner.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        owner.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        owner.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        owner.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        common.CacuTime = Time.time;
                        common.proceValue += 1;
                        return Yield(5, new WaitForEndOfFrame());
                    }

                    case 5:
                    {
                        // By this point IniteAll_y has finished (awaited in the first step), so
                        // freeing unused assets removes what the reset left behind.
                        Resources.UnloadUnusedAssets();
                        print(allinOneJsonString);
                        common.AvatarSaved = true;
                        owner.NormalLight();
                        json = JsonMapper.ToObject(allinOneJsonString);
                        // This package needs only three entries, 0 to 2. A missing entry throws,
                        // and the load stops with the waiting logo still up.
                        fileName = json["data"][0].ToString();
                        faceModelJson = json["data"][1].ToString();
                        mapFileName = json["data"][2].ToString();
                        common.faceMapPath = mapFileName;
                        common.PicturePath = new string[] {
                            fileName
                        };
                        print("fileName:" + fileName);
                        print("MapfileName:" + mapFileName);
                        common.proceValue += 1;
                        return Yield(6, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, mapFileName)));
                    }

                    case 6:
                    {
                        return Yield(7, new WaitForEndOfFrame());
                    }

                    case 7:
                    {
                        // Step 2 sets x = 2 and CurrentStep = 2, the same pairing used by the
                        // other loaders.
                        step = 2;
                        position = owner.GlobalControl.transform.position;
                        position.x = step;
                        owner.GlobalControl.transform.position = position;
                        common.CurrentStep = 2;
                        common.proceValue += 1;
                        print("+++Loadface");
                        return Yield(8, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 8:
                    {
                        common.Photos = new Texture2D[1];
                        owner.fileNameText.text = fileName;
                        owner.PageSlider.value = 0;
                        owner.PageSlider.maxValue = 0;
                        common.CacuTime = Time.time;
                        common.proceValue += 1;
                        // This short pause lets the model settle before outfits are applied.
                        return Yield(9, new WaitForSeconds(0.2f));
                    }

                    // States 9 and 10 share this body. In state 9 with a suit string, OneJson2Suit
                    // runs and the enumerator comes back in state 10, which skips that branch and
                    // goes on to the accessory buttons. With an empty string, state 9 goes
                    // straight on.
                    case 9:
                    case 10:
                    {
                        if (_state == 9 && suitJson != string.Empty)
                            return Yield(10, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveLoadSuitJSScript>().OneJson2Suit(suitJson)));
                        // The accessory buttons are rebuilt after any outfit is applied, so they
                        // reflect the restored pieces.
                        owner.GlobalControl.GetComponent<SuitSlotScript>().GetAccListButtons();
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(1);
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(0);
                        return Yield(11, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 11:
                    {
                        // Face detection is turned off and back on across several frames and a 0.2
                        // s wait. This makes sure its handlers see a real change after the model
                        // and outfits exist.
                        owner.ToggleDetectFaceLocal.isOn = false;
                        return Yield(12, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 12:
                    {
                        return Yield(13, new WaitForSeconds(0.2f));
                    }

                    case 13:
                    {
                        owner.ToggleDetectFaceLocal.isOn = true;
                        return Yield(14, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 14:
                    {
                        return Yield(15, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 15:
                    {
                        return Yield(16, owner.StartCoroutine(common.WaitFrame()));
                    }

                    case 16:
                    {
                        // The camera is fitted only after detection has been re-enabled and given
                        // three frames.
                        owner.GlobalControl.GetComponent<CameraControllScript>().FitCamPhoto();
                        YieldDefault(1);
                        return false;
                    }

                    default:
                    {
                        // IniteAll_y runs first, before AskPay and the progress setup. Everything
                        // after it works on a freshly reset scene.
                        print("+++Start LoadAR");
                        print("+++inite one json");
                        return Yield(2, owner.StartCoroutine(owner.IniteAll_y()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both the face model load and the suit load are started but not awaited. The enumerator ends
    /// after two steps, while those coroutines may still be running.
    /// </summary>
    [Serializable]
    internal sealed class LoadFaceSuitGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal string faceJson;

        internal string suitJson;

        internal string mapFileName;

        internal ScriptJs owner;

        public LoadFaceSuitGenerator(string faceJson, string SuitJson, string MapfileName, ScriptJs self_)
        {
            this.faceJson = faceJson;
            suitJson = SuitJson;
            mapFileName = MapfileName;
            owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new ScriptJs.LoadFaceSuitGenerator.LoadFaceSuitEnumerator(faceJson, suitJson, mapFileName, owner);
        }

        [Serializable]
        internal sealed class LoadFaceSuitEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal int step;

            internal Vector3 position;

            internal string faceJson;

            internal string suitJson;

            internal string mapFileName;

            internal ScriptJs owner;

            public LoadFaceSuitEnumerator(string faceJson, string SuitJson, string MapfileName, ScriptJs self_)
            {
                this.faceJson = faceJson;
                suitJson = SuitJson;
                mapFileName = MapfileName;
                owner = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;

                    case 2:
                    {
                        // Step 4 places GlobalControl at x = 4 and sets CurrentStep to 4, which is
                        // the editing stage.
                        step = 4;
                        position = owner.GlobalControl.transform.position;
                        position.x = step;
                        owner.GlobalControl.transform.position = position;
                        common.CurrentStep = 4;
                        // StartLoadSuit is started without waiting, so the UI and camera switch
                        // right away, possibly before the outfits are on.
                        owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveLoadSuitJSScript>().StartLoadSuit(suitJson, null));
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(3);
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(-1);
                        owner.GlobalControl.GetComponent<CameraControllScript>().SwitchCamera(0);
                        YieldDefault(1);
                        return false;
                    }

                    default:
                    {
                        // YieldDefault(2) yields null, so the step-4 setup happens on the next
                        // frame while the model load is still under way.
                        owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceJson, mapFileName));
                        return YieldDefault(2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The edit package has three entries: 0 is the face model JSON, 1 is the suit array and 2 is
    /// the map file. There is no photo, so PicturePath holds a single empty entry.
    /// </summary>
    [Serializable]
    internal sealed class EditARGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal string allinOneJsonString;

        internal ScriptJs owner;

        public EditARGenerator(string AllinOneJsonString, ScriptJs self_)
        {
            allinOneJsonString = AllinOneJsonString;
            owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new ScriptJs.EditARGenerator.EditAREnumerator(allinOneJsonString, owner);
        }

        [Serializable]
        internal sealed class EditAREnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal JsonData json;

            internal string faceModelJson;

            internal JsonData suitJsons;

            internal string mapFileName;

            internal int index;

            internal int step;

            internal Vector3 position;

            internal string allinOneJsonString;

            internal ScriptJs owner;

            public EditAREnumerator(string AllinOneJsonString, ScriptJs self_)
            {
                allinOneJsonString = AllinOneJsonString;
                owner = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;

                    case 2:
                    {
                        common.CacuTime = Time.time;
                        return Yield(3, new WaitForEndOfFrame());
                    }

                    case 3:
                    {
                        print("+++inite one json");
                        print(allinOneJsonString);
                        // This resets to a single page with no reference images, so no earlier
                        // photo pages stay reachable in edit mode.
                        owner.CacuFace.GetComponent<CaculateFaceScript>().PageCount = 1;
                        owner.CacuFace.GetComponent<CaculateFaceScript>().CurrentPage = 0;
                        owner.GlobalControl.GetComponent<TimeSlider>().PageCount = 1;
                        owner.GlobalControl.GetComponent<TimeSlider>().CurrentPage = 0;
                        // An empty array, not null, is used so code reading RefImages sees zero
                        // images.
                        owner.GlobalControl.GetComponent<TimeSlider>().RefImages = new Texture2D[0];
                        common.AvatarSaved = true;
                        // Edit mode uses ARLight. The load paths above use NormalLight.
                        owner.ARLight();
                        json = JsonMapper.ToObject(allinOneJsonString);
                        faceModelJson = json["data"][0].ToString();
                        suitJsons = json["data"][1];
                        mapFileName = json["data"][2].ToString();
                        common.faceMapPath = mapFileName;
                        common.PicturePath = new string[] {
                            string.Empty
                        };
                        print("++MapfileName:" + mapFileName);
                        print("++faceModelJson:" + faceModelJson);
                        index = 0;
                        // This loop only logs each suit entry. The suit count does not change the
                        // progress maximum of 10.
                        while (index < suitJsons.Count)
                        {
                            print("++SuitJson:" + index + suitJsons[index].ToString());
                            index++;
                        }

                        // The camera is switched before the model loads, so the model appears in
                        // the edit view.
                        owner.GlobalControl.GetComponent<CameraControllScript>().SwitchCamera(2);
                        common.proceValue += 1;
                        common.CacuTime = Time.time;
                        return Yield(4, new WaitForEndOfFrame());
                    }

                    case 4:
                    {
                        return Yield(5, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveModelScript>().LoadModelJsonString(faceModelJson, mapFileName)));
                    }

                    case 5:
                    {
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUI(3);
                        print("++SwitchUI");
                        owner.GlobalControl.GetComponent<UISwitchScript>().SwitchUIR(-1);
                        common.CacuTime = Time.time;
                        return Yield(6, new WaitForEndOfFrame());
                    }

                    case 6:
                    {
                        // Step 4, the editing stage: x = 4 and CurrentStep = 4.
                        step = 4;
                        position = owner.GlobalControl.transform.position;
                        position.x = step;
                        owner.GlobalControl.transform.position = position;
                        common.CurrentStep = 4;
                        print("++load suit");
                        common.proceValue += 1;
                        // The waiting logo is started again here because applying several suits
                        // can take a while after the model has loaded.
                        owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        return Yield(7, owner.StartCoroutine(owner.GlobalControl.GetComponent<SaveLoadSuitJSScript>().MultiJson2Suit(suitJsons)));
                    }

                    case 7:
                    {
                        // The draft view is hidden after the outfits are applied. The LoadAREnumerator path
                        // above turns it on instead.
                        owner.DraftViewPanel.gameObject.SetActive(false);
                        print("++F+load suit");
                        print("++F+EditAR");
                        return Yield(8, new WaitForEndOfFrame());
                    }

                    case 8:
                    {
                        // This waits for the logo to stop, passing a label for this caller, before
                        // the enumerator finishes.
                        return Yield(9, owner.StartCoroutine(owner.GlobalControl.GetComponent<WaitingLogoScript>().StopWaiting_y("EditAR_y")));
                    }

                    case 9:
                    {
                        YieldDefault(1);
                        return false;
                    }

                    default:
                    {
                        print("+++inite one json");
                        common.proceValue = 0;
                        common.proceValueM = 10;
                        // The deadline is ten seconds ahead, longer than the five used by the load
                        // paths.
                        common.CacuTime = Time.time + 10;
                        owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        owner.DismissHud();
                        owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(4);
                        owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(1);
                        owner.TipImage.GetComponent<ShowTipScript>().TargetID = 6;
                        owner.TipImage.GetComponent<ShowTipScript>().hideTipImage();
                        common.proceValue += 1;
                        // The reset runs after the panels and tips are set for editing. The JSON
                        // is parsed only once the reset has completed.
                        return Yield(2, owner.StartCoroutine(owner.IniteAll_y()));
                    }
                }
            }
        }
    }

    [Serializable]
    internal sealed partial class EditARModelGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal string allinOneJsonString;

        internal ScriptJs owner;

        public EditARModelGenerator(string AllinOneJsonString, ScriptJs self_)
        {
            allinOneJsonString = AllinOneJsonString;
            owner = self_;
        }

        /// <summary>
        /// Each call gives a new enumerator built from the same package string, so the sequence can
        /// be started again from the beginning.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new ScriptJs.EditARModelGenerator.EditARModelEnumerator(allinOneJsonString, owner);
        }
    }
}
