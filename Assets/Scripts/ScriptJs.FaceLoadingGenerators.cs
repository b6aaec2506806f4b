using System;
using System.Collections;
using UnityEngine;

public partial class ScriptJs : MonoBehaviour
{
#if OTHER_VERSION
    internal sealed partial class LoadFaceLocalGenerator : Boo.Lang.GenericGenerator<object>
    {
        [Serializable]
        internal sealed class LoadFaceLocalEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
        {
            internal string separator;

            internal string drivePrefix;

            internal int solveMode;

            internal WWW face0Image;

            internal WWW face1Image;

            internal WWW face2Image;

            internal WWW landmark0Json;

            internal WWW landmark1Json;

            internal WWW landmark2Json;

            internal WWW face0Info;

            internal WWW face1Info;

            internal WWW face2Info;

            internal int pageIndex;

            internal string fileName;

            internal string fileType;

            internal ScriptJs owner;

            /// <summary>
            /// Ftype picks the set size: "1" loads three faces, any other value loads only face 0.
            /// </summary>
            public LoadFaceLocalEnumerator(string fileName, string Ftype, ScriptJs self_)
            {
                this.fileName = fileName;
                this.fileType = Ftype;
                this.owner = self_;
            }

            private string LocalUrl(string name)
            {
                return "file://" + this.drivePrefix + Application.persistentDataPath + this.separator + name;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    // State 1 means the routine has finished, so further MoveNext calls do
                    // nothing.
                    case 1:
                        return false;
                    case 2:
                        this.owner.CoverText.text = "1";
                        MonoBehaviour.print("---------1");
                        this.separator = "/";
                        this.drivePrefix = string.Empty;
                        // Only the drive prefix differs on PC; the separator is "/" in both
                        // branches.
                        if (this.owner.GlobalControl.GetComponent<IsAndoridScript>().InPc)
                        {
                            this.drivePrefix = "c:/";
                            this.separator = "/";
                        }
                        this.owner.CoverText.text = "2";
                        MonoBehaviour.print("---------2");
                        // solveMode starts at 1 and stays 1 for the one-face path; only the
                        // three-face path resets it to 0 in state 11.
                        this.solveMode = 1;
                        this.face0Image = new WWW(this.LocalUrl("face_0_" + this.fileName));
                        // common.CacuTime is stamped with Time.time before every file request, so
                        // it holds the start time of the latest one.
                        common.CacuTime = Time.time;
                        return this.Yield(3, this.face0Image);
                    case 3:
                        // The three-face path goes through states 4 to 11, and the one-face path
                        // jumps to 12 and 13. Both paths reach ShowLoadedFaces, which leads on to
                        // 14.
                        if (this.fileType == "1")
                        {
                            this.face1Image = new WWW(this.LocalUrl("face_1_" + this.fileName));
                            common.CacuTime = Time.time;
                            return this.Yield(4, this.face1Image);
                        }
                        // One-face path: the landmark file is requested here, and state 12 then
                        // asks for the info file.
                        this.landmark0Json = new WWW(this.LocalUrl("landmark_face_0_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(12, this.landmark0Json);
                    case 4:
                        this.face2Image = new WWW(this.LocalUrl("face_2_" + this.fileName));
                        common.CacuTime = Time.time;
                        return this.Yield(5, this.face2Image);
                    case 5:
                        // Landmark files are named "landmark_face_N_" + fileName + ".json". Info
                        // files use the image name plus ".json", for example "face_1_" + fileName
                        // + ".json".
                        this.landmark0Json = new WWW(this.LocalUrl("landmark_face_0_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(6, this.landmark0Json);
                    case 6:
                        this.landmark1Json = new WWW(this.LocalUrl("landmark_face_1_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(7, this.landmark1Json);
                    case 7:
                        this.landmark2Json = new WWW(this.LocalUrl("landmark_face_2_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(8, this.landmark2Json);
                    case 8:
                        this.face0Info = new WWW(this.LocalUrl("face_0_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(9, this.face0Info);
                    case 9:
                        this.face1Info = new WWW(this.LocalUrl("face_1_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(10, this.face1Info);
                    case 10:
                        this.face2Info = new WWW(this.LocalUrl("face_2_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(11, this.face2Info);
                    case 11:
                        // Reaching here means all nine WWW requests have been yielded, so texture
                        // and text are read only after each download has finished.
                        this.solveMode = 0;
                        // Index N in the texture, faceJson and faceJsonInfo arrays must refer to
                        // the same face; the components fed below receive these arrays in
                        // parallel.
                        this.owner.texture = new Texture2D[3]
                        {
                            this.face0Image.texture,
                            this.face1Image.texture,
                            this.face2Image.texture
                        };
                        this.owner.faceJson = new string[3]
                        {
                            this.landmark0Json.text,
                            this.landmark1Json.text,
                            this.landmark2Json.text
                        };
                        this.owner.faceJsonInfo = new string[3]
                        {
                            this.face0Info.text,
                            this.face1Info.text,
                            this.face2Info.text
                        };
                        // ShowLoadedFaces sets the next state itself and returns the Yield result,
                        // so this case returns straight from it.
                        return this.ShowLoadedFaces();
                    case 12:
                        this.face0Info = new WWW(this.LocalUrl("face_0_" + this.fileName + ".json"));
                        common.CacuTime = Time.time;
                        return this.Yield(13, this.face0Info);
                    case 13:
                        this.owner.texture = new Texture2D[1]
                        {
                            this.face0Image.texture
                        };
                        // This name is given only to the single-face texture; the three-face set
                        // leaves its textures unnamed.
                        this.owner.texture[0].name = "www1";
                        this.owner.faceJson = new string[1]
                        {
                            this.landmark0Json.text
                        };
                        this.owner.faceJsonInfo = new string[1]
                        {
                            this.face0Info.text
                        };
                        return this.ShowLoadedFaces();
                    case 14:
                        this.owner.DraftViewPanel.gameObject.SetActive(true);
                        return this.YieldDefault(15);
                    case 15:
                        // The Yield result is not returned here; _state becomes 1 so that later
                        // calls also end at once.
                        this.YieldDefault(1);
                        return false;
                    // First MoveNext (state 0): sets up the waiting UI and tip, then waits for
                    // IniteAll_y to finish before loading any file.
                    default:
                        this.owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        this.owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 0 });
                        this.owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 0 });
                        this.owner.TipImage.GetComponent<ShowTipScript>().TargetID = 5;
                        if (this.owner.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            this.owner.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        // Loading starts in state 2 only after initialisation is complete.
                        return this.Yield(2, this.owner.StartCoroutine(this.owner.IniteAll_y()));
                }
            }

            /// <summary>
            /// Pushes the loaded arrays into the viewer and face components, hides the cover, and
            /// waits on the solve-mode coroutine. It then continues to state 14.
            /// </summary>
            private bool ShowLoadedFaces()
            {
                // Any exception from reading PageImage's length is swallowed, so a missing page
                // list does not stop loading.
                try
                {
                    this.pageIndex = 0;
                    while (this.pageIndex < UnityScript.Lang.Extensions.get_length(this.owner.PageImage))
                        this.pageIndex++;
                }
                catch (Exception)
                {
                }
                MonoBehaviour.print("---------4");
                // The cover text shows the progress step followed by solveMode, for example "40"
                // for three faces and "41" for one.
                this.owner.CoverText.text = "4" + this.solveMode;
                this.owner.GlobalControl.GetComponent<TimeSlider>().RefImages = this.owner.texture;
                this.owner.GlobalControl.GetComponent<hh>().JSONs = this.owner.faceJson;
                this.owner.GlobalControl.GetComponent<hh>().JSONsInfo = this.owner.faceJsonInfo;
                this.owner.CoverText.text = "5" + this.solveMode;
                MonoBehaviour.print("---------5");
                // Jmap must be set before fixAspect runs, and it always uses the first face.
                this.owner.GlobalControl.GetComponent<hh>().Jmap = this.owner.texture[0];
                this.owner.GlobalControl.GetComponent<hh>().fixAspect();
                MonoBehaviour.print("---------6");
                this.owner.CoverText.text = "6" + this.solveMode;
                // The cover is hidden before the solve mode starts, so the mode's UI becomes
                // visible.
                this.owner.CoverPanel.gameObject.SetActive(false);
                this.owner.CoverText.text = "7" + this.solveMode;
                MonoBehaviour.print("---------7");
                // The draft view is turned on only after SolveModeSelect_y has completed.
                return this.Yield(14, this.owner.StartCoroutine(this.owner.GlobalControl.GetComponent<SolveModeScript>().SolveModeSelect_y(this.solveMode)));
            }
        }
    }

#endif
    /// <summary>
    /// Generator for the path that loads nothing: it turns on local face detection and starts solve
    /// mode 1.
    /// </summary>
    [Serializable]
    internal sealed class LocalDetectGenerator : Boo.Lang.GenericGenerator<Coroutine>
    {
        internal ScriptJs owner;

        public LocalDetectGenerator(ScriptJs self_)
        {
            this.owner = self_;
        }

        public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
        {
            return new LocalDetectEnumerator(this.owner);
        }

        [Serializable]
        internal sealed class LocalDetectEnumerator : Boo.Lang.GenericGeneratorEnumerator<Coroutine>, IEnumerator
        {
            /// <summary>
            /// mode is set to "2" but nothing below reads it.
            /// </summary>
            internal string mode;

            internal string separator;

            internal string drivePrefix;

            internal int solveMode;

            internal int pageIndex;

            internal ScriptJs owner;

            public LocalDetectEnumerator(ScriptJs self_)
            {
                this.owner = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                        this.owner.CoverText.text = "1";
                        MonoBehaviour.print("---------1");
                        this.separator = "/";
                        this.drivePrefix = string.Empty;
                        if (this.owner.GlobalControl.GetComponent<IsAndoridScript>().InPc)
                        {
                            this.drivePrefix = "c:/";
                            this.separator = "/";
                        }
                        this.owner.CoverText.text = "2";
                        MonoBehaviour.print("---------2");
                        // This path always uses solve mode 1, the same value the one-face file
                        // path passes.
                        this.solveMode = 1;
                        try
                        {
                            this.pageIndex = 0;
                            while (this.pageIndex < UnityScript.Lang.Extensions.get_length(this.owner.PageImage))
                                this.pageIndex++;
                        }
                        catch (Exception)
                        {
                        }
                        MonoBehaviour.print("---------4");
                        this.owner.CoverText.text = "4" + this.solveMode;
                        // The "5" step is skipped because no images or JSON are handed to
                        // TimeSlider or hh on this path.
                        this.owner.CoverText.text = "6" + this.solveMode;
                        this.owner.CoverPanel.gameObject.SetActive(false);
                        this.owner.CoverText.text = "7" + this.solveMode;
                        MonoBehaviour.print("---------7");
                        // localFaceDetect must be set before solve mode starts, because this path
                        // supplies no landmark data.
                        this.owner.CacuFace.GetComponent<CaculateFaceScript>().localFaceDetect = true;
                        return this.Yield(3, this.owner.StartCoroutine(this.owner.GlobalControl.GetComponent<SolveModeScript>().SolveModeSelect_y(this.solveMode)));
                    case 3:
                        this.owner.DraftViewPanel.gameObject.SetActive(true);
                        return this.YieldDefault(4);
                    case 4:
                        // Moves to the finished state, so any later MoveNext returns false at
                        // once.
                        this.YieldDefault(1);
                        return false;
                    default:
                        this.mode = "2";
                        this.owner.GlobalControl.GetComponent<WaitingLogoScript>().StartWaiting();
                        this.owner.GlobalControl.GetComponent<FlowSetScript>().NextButtonTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 0 });
                        this.owner.GlobalControl.GetComponent<FlowSetScript>().TitleTextPanel.GetComponent<UISwitchScript>().SwitchUI(new int[] { 0 });
                        this.owner.TipImage.GetComponent<ShowTipScript>().TargetID = 5;
                        if (this.owner.GlobalControl.GetComponent<FlowSetScript>().ShowFirstTimeHelp)
                            this.owner.TipImage.GetComponent<ShowTipScript>().ShowTouchTip();
                        return this.Yield(2, this.owner.StartCoroutine(this.owner.IniteAll_y()));
                }
            }
        }
    }
}
