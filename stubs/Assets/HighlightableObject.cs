// Stand-in for HighlightableObject, the per-object component of the third-party highlighting asset
// (flashing outline between two colours at a frequency). Holds the flashing state it is given.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	public bool flashing;
	public Color flashingColorMin;
	public Color flashingColorMax;
	public float flashingFreq;

	public void FlashingOn(Color color1, Color color2, float freq)
	{
		flashingColorMin = color1;
		flashingColorMax = color2;
		flashingFreq = freq;
		flashing = true;
	}

	public void FlashingOff()
	{
		flashing = false;
	}
}
