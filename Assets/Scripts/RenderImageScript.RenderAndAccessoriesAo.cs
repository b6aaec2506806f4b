/*
 * Holds the coroutine state machines for two RenderImageScript routines. Render runs
 * BeforeRender_y and then RenderImage_y, each started as a nested coroutine and awaited before the
 * next. The accessory pass re-bakes the accessories that need it before applying hair materials.
 * Each enumerator advances on _state: every Yield stores the next state and hands Unity a
 * Coroutine to wait on, and YieldDefault(1) followed by false ends the run.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

public partial class RenderImageScript : MonoBehaviour
{
    [System.Serializable]
    internal sealed class RenderGenerator : GenericGenerator<Coroutine>
    {
        internal RenderImageScript self;

        public RenderGenerator(RenderImageScript self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
        {
            return new RenderGenerator.RenderEnumerator(self);
        }

        [System.Serializable]
        internal sealed class RenderEnumerator : GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
        {
            internal RenderImageScript self;

            public RenderEnumerator(RenderImageScript self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        {
                            return false;
                        }
                    case 2:
                        {
                            return Yield(3, self.StartCoroutine(self.RenderImage_y()));
                        }
                    case 3:
                        {
                            YieldDefault(1);
                            return false;
                        }
                    default:
                        {
                            // First step: start BeforeRender_y; RenderImage_y only starts after it
                            // completes.
                            return Yield(2, self.StartCoroutine(self.BeforeRender_y()));
                        }
                }
            }
        }
    }

    [System.Serializable]
    internal sealed class AccessoriesAoGenerator : GenericGenerator<Coroutine>
    {
        internal RenderImageScript self;

        public AccessoriesAoGenerator(RenderImageScript self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
        {
            return new AccessoriesAoGenerator.AccessoriesAoEnumerator(self);
        }

        [System.Serializable]
        internal sealed class AccessoriesAoEnumerator : GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
        {
            internal Transform[] hairMeshes;

            internal int index;

            internal Transform accessory;

            internal FitHair2HeadScript fitScript;

            internal RenderImageScript self;

            public AccessoriesAoEnumerator(RenderImageScript self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        {
                            return false;
                        }
                    case 2:
                        {
                            // Resuming in state 2 means one accessory's re-bake has finished, so
                            // index moves past it and the scan continues.
                            index++;
                            return ProcessAccessories();
                        }
                    default:
                        {
                            // The hair mesh list is taken once, before any re-bake runs.
                            hairMeshes = self.GetAccessoriesHairMeshs();
                            index = 0;
                            return ProcessAccessories();
                        }
                }
            }

            /// <summary>
            /// Scans SuitSlotScript.AccessoriesUnique from index, skipping null entries, entries
            /// without a FitHair2HeadScript and entries whose NeedClone is false. The first
            /// accessory that needs it starts ReBakeMesh_y(false), and the pass pauses until that
            /// finishes. With none left, each collected hair mesh gets SetAoMat(1, ...), TestCam
            /// takes theCam's culling mask, and the enumerator ends.
            /// </summary>
            private bool ProcessAccessories()
            {
                for (; index < UnityScript.Lang.Extensions.get_length(self.GetComponent<SuitSlotScript>().AccessoriesUnique); index++)
                {
                    accessory = self.GetComponent<SuitSlotScript>().AccessoriesUnique[index];
                    if (accessory != null)
                    {
                        fitScript = accessory.GetComponent<FitHair2HeadScript>();
                        if (fitScript != null && fitScript.NeedClone)
                        {
                            return Yield(2, self.StartCoroutine(fitScript.ReBakeMesh_y(false)));
                        }
                    }
                }
                // Reached only after every accessory has been handled; index is reused here as the
                // hair mesh counter.
                for (index = 0; index < UnityScript.Lang.Extensions.get_length(hairMeshes); index++)
                {
                    self.SetAoMat(1, hairMeshes[index]);
                }
                self.TestCam.cullingMask = self.theCam.cullingMask;
                YieldDefault(1);
                return false;
            }
        }
    }
}
