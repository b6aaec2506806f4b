/*
 * Brush settings holder. CacuColor builds a three-slot gradient from the paint colors.
 */
using UnityEngine;
[System.Serializable]
public class hairPaintBrushSetScript : MonoBehaviour {
	public Color[] PaintColor;
	public bool[] PaintColorEn;
	public Color[] PaintColorCacued;
	public float PaintRadius;
	public float Paintfalloff;
	public int PaintID;
	public float PaintMutant;
	public bool IsCut;
	public float CutLength;
	public void Start () {
	}
	public void Update () {
	}
	public void CacuColor() {
		// Slot 0 is always color 0. If slot 1 is off and slot 2 is on, slot 1 becomes the
		// midpoint, so black and white give 0.5 gray. Both off gives color 0 throughout, and slot
		// 2 off copies slot 1.
		PaintColorCacued = new Color[3];
		PaintColorCacued[0] = PaintColor[0];
		if(PaintColorEn[1]){
			PaintColorCacued[1] = PaintColor[1];
			if(PaintColorEn[2]){
				PaintColorCacued[2] = PaintColor[2];
			}else{
				PaintColorCacued[2] = PaintColor[1];
			}
			
		}else{
			if(PaintColorEn[2]){
				PaintColorCacued[2] = PaintColor[2];
				PaintColorCacued[1] = (PaintColor[0] + PaintColor[2])* 0.5f;
			}else{
				PaintColorCacued[1] = PaintColor[0];
				PaintColorCacued[2] = PaintColor[0];
			}
		}
	}
	public void Main () {
	}
}
