using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;
using LitJson;

public partial class RenderImageScript : MonoBehaviour
{
	[Serializable()]
	internal sealed class RenderImageGenerator : GenericGenerator<Coroutine>
	{
		internal RenderImageScript owner;

		public RenderImageGenerator(RenderImageScript self_)
		{
			owner = self_;
		}

		/// <summary>
		/// Each enumeration builds a fresh enumerator in its initial state, so enumerating the
		/// generator again runs the whole sequence again.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
		{
			return new RenderImageEnumerator(owner);
		}

		[Serializable()]
		internal sealed class RenderImageEnumerator : GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
		{
			internal RenderImageScript owner;

			public RenderImageEnumerator(RenderImageScript self_)
			{
				owner = self_;
			}

			public override bool MoveNext()
			{
				// _state 2 is reached only after the render coroutine has been yielded; resuming
				// there shows the watermark and then parks in state 1, which ends the sequence on
				// every later call.
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						owner.ShowWaterMark(true);
						// State 1 is stored before returning false, so a further MoveNext also
						// returns false instead of starting a second render.
						YieldDefault(1);
						return false;
				}
				MonoBehaviour.print("++++RenderImage");
				// Rendering is raised before the brush is hidden and the waiting indicator starts;
				// this code never clears it.
				common.Rendering = true;
				owner.GetComponent<FlowSetScript>().BrushControl.GetComponent<hairColorPaintScript>().ShowNoBrush(true);
				owner.GetComponent<WaitingLogoScript>().StartWaiting();
				// Yields the coroutine handle from StartCoroutine, so the caller resumes only
				// after RenderImageAOQuick_y has finished, and the watermark never appears before
				// the render is done.
				return Yield(2, owner.StartCoroutine(owner.RenderImageAOQuick_y()));
			}
		}
	}

#if OTHER_VERSION
	[Serializable()]
	internal sealed partial class RenderPassGenerator : GenericGenerator<YieldInstruction>
	{
		internal RenderImageScript owner;

		public RenderPassGenerator(RenderImageScript self_)
		{
			owner = self_;
		}

		public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new RenderPassEnumerator(owner);
		}

		[Serializable()]
		internal sealed partial class RenderPassEnumerator : GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			/// <summary>
			/// These fields hold the render pass's working state across yields, since locals would
			/// not survive between MoveNext calls.
			/// </summary>
			internal int stepIndex;

			internal float stepValue;

			internal Vector3[] vertices;

			internal Texture2D resultTexture;

			internal int textureWidth;

			internal int textureHeight;

			internal float offsetX;

			internal float offsetY;

			internal float offsetZ;

			/// <summary>
			/// The saved* fields keep camera and transform values so they can be restored once the
			/// pass ends.
			/// </summary>
			internal CameraClearFlags savedClearFlags;

			internal int savedCullingMask;

			internal Transform headTransform;

			internal FitHair2HeadScript fitHairScript;

			internal bool wasActive;

			internal Material[] originalMaterials;

			internal Material[] renderMaterials;

			internal Transform[] hairParts;

			internal Transform[] hiddenParts;

			internal Color[] savedColors;

			internal int partIndex;

			internal Transform[] childTransforms;

			internal int childIndex;

			internal Transform[] meshTransforms;

			internal Transform[] extraTransforms;

			internal int extraIndex;

			internal Color[] pixels;

			internal Material aoMaterial;

			internal bool[] activeStates;

			internal Cubemap cubemap;

			internal Texture2D aoTexture;

			internal Texture2D shadowTexture;

			internal Texture2D maskTexture;

			internal Texture2D outputTexture;

			internal Color[] outputPixels;

			internal int pixelIndex;

			internal Color sourceColor;

			internal Color blendedColor;

			internal GameObject renderObject;

			internal MatInRenderScript matInRender;

			internal RenderTexture renderTexture;

			internal Rect readRect;

			internal Quaternion savedRotation;

			internal int pixelX;

			internal int pixelY;

			internal int sampleIndex;

			internal int sampleCount;

			internal int passIndex;

			internal Color[] basePixels;

			internal Color[] aoPixels;

			internal Color[] resultPixels;

			internal Vector3 savedPosition;

			internal Vector3 savedScale;

			internal float savedFieldOfView;

			internal int loopX;

			internal int loopY;

			internal Vector3 direction;

			internal float angle;

			internal Vector3 lightPosition;

			internal Vector3 lightDirection;

			internal Renderer currentRenderer;

			internal Material currentMaterial;

			internal string shaderName;

			internal Shader shader;

			internal Material sourceMaterial;

			internal Material replacementMaterial;

			internal float weight;

			internal Vector3 samplePoint;

			internal float distance;

			internal Vector3 sampleNormal;

			internal RenderImageScript owner;

			public RenderPassEnumerator(RenderImageScript self_)
			{
				owner = self_;
			}
		}
	}
#endif
}
