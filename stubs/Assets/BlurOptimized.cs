// Stand-in for UnityStandardAssets.ImageEffects.BlurOptimized, the blur image effect of Unity's
// Standard Assets (a component on a camera). Only switched on and off by the scripts; the engine
// stand-in draws no image effects.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
	}
}
