/*
 * Holds inspector-set materials, colors, range values and baked textures for hair painting, and
 * gathers brush and shave transforms. GetAllBrushs and GetAllShaves each start from their
 * inspector array and append those children of the matching parent that carry a
 * hairPaintBrushSetScript, so both lists are filtered by the same component type.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;  

[System.Serializable]
public class HairPaintBrushShaveScript : MonoBehaviour {
	public Material[] PaintMats;
	public Transform[] targetObjects;
	public Transform[] Brushs;
	public Transform BrushsParent;
	public Transform BrushsBackParent;

	public Transform[] Shaves;
	public Transform ShavesParent;
	public Transform ShavesBackParent;
	public Color[] BaseColor;
	public float MidRangeValue;
	public float RootRangeValue;
	public float TipRangeValue;
	public float MidPosValue;
	public Texture2D[] BakedTexture;

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {

	}

	public Transform[] GetAllBrushs()
	{
		Transform[] AllBrushs=Brushs;
		// With no parent assigned, the inspector array itself is returned; children lacking the
		// component are skipped.
		if (BrushsParent != null) {
			for (var i = 0; i < BrushsParent.childCount; i++) {
				var tempBrush = BrushsParent.GetChild (i);
				var p = tempBrush.GetComponent<hairPaintBrushSetScript>();
				if (p!=null) {
					AllBrushs=common.AppendTmArrayUnique(AllBrushs,tempBrush);
				}
			}
		}
		// Logs the combined brush count on every call.
		print(AllBrushs.Length);
		return AllBrushs;
	}

	public Transform[] GetAllShaves()
	{
		Transform[] AllShaves=Shaves;
		if (ShavesParent != null) {
			for (var i = 0; i < ShavesParent.childCount; i++) {
				var tempShave = ShavesParent.GetChild (i);
				var p = tempShave.GetComponent<hairPaintBrushSetScript>();
				if (p!=null) {
					AllShaves=common.AppendTmArrayUnique(AllShaves,tempShave);
				}
			}
		}
		return AllShaves;
	}
}
