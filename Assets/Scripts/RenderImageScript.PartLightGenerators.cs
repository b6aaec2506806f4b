/*
 * Captures a hair light image for one light index as a Unity coroutine, using Boo generator
 * classes that keep their state in fields between yields. The enumerator reads the `Jmap` size
 * from the owner's `hh` component and waits a frame. It then sets the light's culling mask and
 * runs `ScaleCapAndBack_y` at the scaled `Jmap` size. After one more frame it copies `TMPImage`
 * into `HairLightImage[lightIndex]`. `PartLightFullGenerator` keeps the same constructor arguments
 * plus fields for capture textures, a render texture and saved masks.
 */
using UnityEngine;

public partial class RenderImageScript : MonoBehaviour
{
	[System.Serializable]
	internal sealed class PartLightGenerator : Boo.Lang.GenericGenerator<Coroutine>
	{
		internal int lightIndex;
		internal float scaleFactor;
		internal int preCullingMask;
		internal RenderImageScript owner;

		/// <summary>
		/// Only stores the arguments; each `GetEnumerator` call builds a fresh enumerator, so
		/// enumerating again restarts the capture from the first step.
		/// </summary>
		public PartLightGenerator(int lid, float ScaleFactor, int PreCullingMask, RenderImageScript self_)
		{
			this.lightIndex = lid;
			this.scaleFactor = ScaleFactor;
			this.preCullingMask = PreCullingMask;
			this.owner = self_;
		}

		public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator()
		{
			return new PartLightEnumerator(lightIndex, scaleFactor, preCullingMask, owner);
		}

		[System.Serializable]
		internal sealed class PartLightEnumerator : Boo.Lang.GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
		{
			internal Texture2D jmap;
			internal float jmapWidth;
			internal float jmapHeight;
			internal float areaWidth;
			internal float areaHeight;
			internal int lightIndex;
			internal float scaleFactor;
			internal int preCullingMask;
			internal RenderImageScript owner;

			public PartLightEnumerator(int lid, float ScaleFactor, int PreCullingMask, RenderImageScript self_)
			{
				this.lightIndex = lid;
				this.scaleFactor = ScaleFactor;
				this.preCullingMask = PreCullingMask;
				this.owner = self_;
			}

			public override bool MoveNext()
			{
				// `_state` starts at the default branch. Then 2 sets the mask and starts the
				// capture, 3 waits a frame, 4 copies the result, and 1 means finished.
				switch (this._state)
				{
				case 1:
					return false;
				case 2:
					// Applies the mask handed to the constructor to this light before the capture
					// runs.
					owner.TheLights[lightIndex].cullingMask = preCullingMask;
					common.CacuTime = Time.time;
					MonoBehaviour.print("++1335++cap hair1:" + lightIndex);
					common.CacuTime = Time.time;
					common.proceValue += 1;
					// Yielding a `Coroutine` resumes only after it completes. Sizes are truncated
					// to `int`, so a 1023-wide `jmap` with `ScaleFc` 0.5 gives 511.5, passed as
					// 511.
					return Yield(3, owner.StartCoroutine(owner.ScaleCapAndBack_y(owner.theCam, scaleFactor, (int) jmapWidth, (int) jmapHeight)));
				case 3:
					return Yield(4, owner.StartCoroutine(common.WaitFrame()));
				case 4:
					// `Instantiate` makes a separate texture, so this light's image stays as it is
					// even if `TMPImage` is written again later.
					owner.HairLightImage[lightIndex] = UnityEngine.Object.Instantiate<Texture2D>(owner.TMPImage);
					owner.HairLightImage[lightIndex].Apply(false);
					owner.HairLightImage[lightIndex].name = "HairLightImage" + lightIndex;
					MonoBehaviour.print("++1351++F+RenderPartLight" + lightIndex);
					// Sets the state to 1, so any later `MoveNext` call returns false.
					YieldDefault(1);
					return false;
				default:
					MonoBehaviour.print("++1321+++RenderPartLight" + lightIndex);
					this.jmap = owner.GetComponent<hh>().Jmap;
					// Scaling by `ScaleFc` here sets the capture size used in state 2.
					this.jmapWidth = this.jmap.width * owner.ScaleFc;
					this.jmapHeight = this.jmap.height * owner.ScaleFc;
					this.areaWidth = owner.RenderArea.width * owner.ScaleFc;
					this.areaHeight = owner.RenderArea.height * owner.ScaleFc;
					MonoBehaviour.print("++1321++Start cap hair" + lightIndex);
					common.proceValue += 1;
					common.CacuTime = Time.time;
					return Yield(2, owner.StartCoroutine(common.WaitFrame()));
				}
			}
		}
	}

	[System.Serializable]
	internal sealed partial class PartLightFullGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		internal int lightIndex;
		internal float scaleFactor;
		internal int preCamCullMask;
		internal RenderImageScript owner;

		/// <summary>
		/// Parameters mirror `PartLightGenerator`, with `preCamCullMask` in place of
		/// `preCullingMask`.
		/// </summary>
		public PartLightFullGenerator(int ii, float ScaleFactor, int PreCamCullMask, RenderImageScript self_)
		{
			this.lightIndex = ii;
			this.scaleFactor = ScaleFactor;
			this.preCamCullMask = PreCamCullMask;
			this.owner = self_;
		}

		public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new PartLightFullEnumerator(lightIndex, scaleFactor, preCamCullMask, owner);
		}

		[System.Serializable]
		internal sealed partial class PartLightFullEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			internal Texture2D jmap;
			internal float jmapWidth;
			internal float jmapHeight;
			internal float areaWidth;
			internal float areaHeight;
			internal Rect areaRect;
			internal int i;
			/// <summary>
			/// These fields keep values across yields, because locals do not survive between
			/// `MoveNext` calls.
			/// </summary>
			internal Quaternion savedRotation;
			internal int lightCullingMask;
			internal int cam2DCullingMask;
			internal int shadowPass;
			internal Texture2D captureA;
			internal Texture2D captureB;
			internal RenderTexture tempTarget;
			internal Texture2D captureC;
			internal Texture2D captureD;
			internal int lightIndex;
			internal float scaleFactor;
			internal int preCamCullMask;
			internal RenderImageScript owner;

			public PartLightFullEnumerator(int ii, float ScaleFactor, int PreCamCullMask, RenderImageScript self_)
			{
				this.lightIndex = ii;
				this.scaleFactor = ScaleFactor;
				this.preCamCullMask = PreCamCullMask;
				this.owner = self_;
			}
		}
	}
}
