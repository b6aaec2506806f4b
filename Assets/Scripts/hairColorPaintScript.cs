using UnityEngine;
using System.Collections;

/// <summary>
/// Hair colour brush and shave tool (on the BrushControl object). The brushes and shaves of the
/// selected accessory's HairPaintBrushShaveScript are stamped into its BakedTexture[0], which the
/// PaintMats read at each vertex's uv. A vertex's place along the strand is its uv.y (0 root, 1
/// tip). A brush blends the vertex toward its root/mid/tip colour by (1 - distance/PaintRadius)
/// to the power Paintfalloff; a shave fades the strand out (alpha) past CutLength.
/// </summary>
[System.Serializable]
public class hairColorPaintScript : MonoBehaviour {
	public Transform GlobalControl;
	public RectTransform FillBrushPanel;
	public RectTransform FillColorPanel;
	public Transform BrushButton;
	public Transform ButtonParent;
	public Transform[] Buttons = new Transform[0];
	public HairPaintBrushShaveScript BrushSet;
	public Transform[] Brushs = new Transform[0];
	public int SelectedBrush;
	public int ColorLayer;
	public int ImageSize = 256;
	public string PaintTexName = "_PaintTex";
	public bool BrushMode;
	public bool ComplexMode;

	public virtual IEnumerator GetAccBrush_y(Transform brushShave) {
		yield return StartCoroutine(common.WaitFrame());
		GetAccBrush(brushShave);
	}

	/// <summary>
	/// Takes the brushes, then the shaves, of brushShave (null drops the tool's accessory) and makes
	/// one handle button per brush. A set with no baked texture gets a fresh base-colour one.
	/// </summary>
	public virtual void GetAccBrush(Transform brushShave) {
		ClearBrush();
		Clear();
		if (brushShave == null) return;
		BrushSet = brushShave.GetComponent<HairPaintBrushShaveScript>();
		Brushs = BrushSet.GetAllBrushs();
		Transform[] shaves = BrushSet.GetAllShaves();
		for (int i = 0; i < shaves.Length; i++) Brushs = common.AppendTmArray(Brushs, shaves[i]);
		if (BrushSet.BakedTexture == null || BrushSet.BakedTexture.Length == 0 || BrushSet.BakedTexture[0] == null) ResetImage1();
		else AssignTex(BrushSet);
		for (int i = 0; i < Brushs.Length; i++) {
			Transform b = Instantiate(BrushButton) as Transform;
			b.SetParent(ButtonParent, false);
			SquashBallButtonScript bs = b.GetComponent<SquashBallButtonScript>();
			bs.SquashBall = Brushs[i];
			bs.PositionObj = Brushs[i];
			bs.GlobalControl = transform;
			bs.Sid = i;
			Buttons = common.AppendTmArray(Buttons, b);
		}
	}

	/// <summary>
	/// After a suit load, puts every accessory's baked paint texture on its paint materials.
	/// </summary>
	public virtual IEnumerator GetAllBrush_y() {
		Transform[] accs = GlobalControl.GetComponent<SuitSlotScript>().GetAllAccsUSOnly();
		for (int i = 0; i < accs.Length; i++) {
			ObjectSlotScript os = accs[i].GetComponent<ObjectSlotScript>();
			if (os != null && os.BrushShave != null) {
				HairPaintBrushShaveScript bset = os.BrushShave.GetComponent<HairPaintBrushShaveScript>();
				if (bset.BakedTexture != null && bset.BakedTexture.Length > 0 && bset.BakedTexture[0] != null) AssignTex(bset);
			}
			yield return StartCoroutine(common.WaitFrame());
		}
	}

	public virtual IEnumerator CancelBrush_y() {
		ShowNoBrush(true);
		ClearBrush();
		yield return StartCoroutine(common.WaitFrame());
	}

	public virtual void ClearBrush() {
		for (int i = 0; i < Buttons.Length; i++) Destroy(Buttons[i].gameObject);
		Buttons = new Transform[0];
	}

	public virtual void Clear() {
		BrushSet = null;
		Brushs = new Transform[0];
		SelectedBrush = 0;
	}

	/// <summary>
	/// A touch on the hair with the brush panel open moves the selected brush there and stamps it.
	/// </summary>
	public virtual void PlaceObj(Vector3 hitPoint) {
		if (!BrushMode || BrushSet == null) return;
		Brushs[SelectedBrush].position = hitPoint;
		PaintBrush(Brushs[SelectedBrush]);
	}

	public virtual void MoveObjAxis(Vector3 offset) {
		Brushs[SelectedBrush].position += offset;
		PaintBrush(Brushs[SelectedBrush]);
	}

	public virtual void SelectHairBrush(int id) {
		SelectedBrush = id;
	}

	/// <summary>
	/// Back to the base colours (BaseColor along the strand), uncut, in a new texture; with no
	/// accessory's brush set taken yet there is nothing to reset.
	/// </summary>
	public virtual void ResetImage1() {
		if (BrushSet == null) return;
		BrushSet.BakedTexture = new Texture2D[] { new Texture2D(ImageSize, ImageSize, TextureFormat.ARGB32, false) };
		PaintBrush(null);
	}

	/// <summary>
	/// Stamps brush into BakedTexture[0]; with no brush, writes the base colours at every vertex.
	/// </summary>
	public virtual void PaintBrush(Transform brush) {
		hairPaintBrushSetScript p = brush == null ? null : brush.GetComponent<hairPaintBrushSetScript>();
		if (p != null) p.CacuColor();
		Texture2D tex = BrushSet.BakedTexture[0];
		for (int k = 0; k < BrushSet.targetObjects.Length; k++) {
			Transform t = BrushSet.targetObjects[k];
			Mesh mesh = t.GetComponent<MeshFilter>().sharedMesh;
			Vector3[] verts = mesh.vertices;
			Vector2[] uvs = mesh.uv;
			for (int i = 0; i < verts.Length; i++) {
				int x = (int)(uvs[i].x * (tex.width - 1));
				int y = (int)(uvs[i].y * (tex.height - 1));
				Color c = StrandColor(BrushSet.BaseColor, uvs[i].y);
				if (p != null) {
					float d = Vector3.Distance(t.TransformPoint(verts[i]), brush.position);
					if (d >= p.PaintRadius) continue;
					float w = Mathf.Pow(1 - d / p.PaintRadius, p.Paintfalloff);
					c = tex.GetPixel(x, y);
					if (p.IsCut) {
						if (uvs[i].y > p.CutLength) c.a = Mathf.Min(c.a, 1 - w);
					} else {
						float a = c.a;
						c = Color.Lerp(c, StrandColor(p.PaintColorCacued, uvs[i].y), w);
						c.a = a;
					}
				}
				tex.SetPixel(x, y, c);
			}
		}
		tex.Apply();
		AssignTex(BrushSet);
	}

	/// <summary>
	/// Root colour up to RootRangeValue, mid colour within MidRangeValue around MidPosValue, tip
	/// colour from 1 - TipRangeValue, blended linearly between.
	/// </summary>
	public virtual Color StrandColor(Color[] cols, float t) {
		float m = BrushSet.MidPosValue;
		float h = BrushSet.MidRangeValue * 0.5f;
		if (t < m) return Color.Lerp(cols[0], cols[1], Mathf.InverseLerp(BrushSet.RootRangeValue, m - h, t));
		return Color.Lerp(cols[1], cols[2], Mathf.InverseLerp(m + h, 1 - BrushSet.TipRangeValue, t));
	}

	public virtual void AssignTex(HairPaintBrushShaveScript bset) {
		for (int i = 0; i < bset.PaintMats.Length; i++) bset.PaintMats[i].SetTexture(PaintTexName, bset.BakedTexture[0]);
	}

	/// <summary>
	/// Sets colour layer id of the selected brush and turns it on; in ComplexMode the colour goes
	/// to the complex mask's current group instead.
	/// </summary>
	public virtual void SethairColorButton(Color col, int id) {
		if (ComplexMode) {
			GlobalControl.GetComponent<HairModifyScript>().SetMaskColorRGB(col);
			return;
		}
		hairPaintBrushSetScript p = Brushs[SelectedBrush].GetComponent<hairPaintBrushSetScript>();
		p.PaintColor[id] = col;
		p.PaintColorEn[id] = true;
		ColorLayer = id;
	}

	/// <summary>
	/// Gives the selected brush's current layer the brightness (HSV value) of lumColor.
	/// </summary>
	public virtual void SethairLum(Color lumColor) {
		hairPaintBrushSetScript p = Brushs[SelectedBrush].GetComponent<hairPaintBrushSetScript>();
		float h, s, v, h2, s2, v2;
		Color.RGBToHSV(p.PaintColor[ColorLayer], out h, out s, out v);
		Color.RGBToHSV(lumColor, out h2, out s2, out v2);
		p.PaintColor[ColorLayer] = Color.HSVToRGB(h, s, v2);
	}

	public virtual void SwitchColor(int layer) {
		ColorLayer = layer;
	}

	public virtual void ShowFillBrushPanel(bool bol) {
		if (bol) FillColorPanel.gameObject.SetActive(false);
		FillBrushPanel.gameObject.SetActive(bol);
		ButtonParent.gameObject.SetActive(bol);
		BrushMode = bol;
	}

	public virtual IEnumerator ShowFillColorPanel(bool bol) {
		ShowFillBrushPanel(false);
		yield return StartCoroutine(common.WaitFrame());
		FillColorPanel.gameObject.SetActive(bol);
	}

	public virtual void ShowNoBrush(bool bol) {
		if (bol) FillColorPanel.gameObject.SetActive(false);
		ShowFillBrushPanel(!bol);
	}
}
