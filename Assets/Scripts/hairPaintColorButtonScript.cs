/*
 * UI handlers that forward the swatch Image's current color to controllers on GlobalControl. They
 * send it either to hairColorPaintScript with this button's ColorID or to ComplexControlScript as
 * a group color. The bool variants act only when passed true, so toggle-off events do nothing.
 * SetLum sends the fixed OrigColor instead.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class hairPaintColorButtonScript : MonoBehaviour {
	public Transform GlobalControl;
	public Image ColorImage;
	public Color OrigColor;
	public int ColorID;
	public void Start () {
	}
	public void Update () {
	}
	public void TintColor() {
		Color TmColor = ColorImage.color;
		print("++tint" + TmColor + "+" + ColorID);
		GlobalControl.GetComponent<hairColorPaintScript>().SethairColorButton(TmColor,ColorID);
	}
	public void TintMaskColorB(bool bol) {
		if(bol){
			TintMaskColor();
		}
	}
	public void TintMaskColor() {
		Color TmColor = ColorImage.color;
		print("++tint" + TmColor + "+" + ColorID);
		GlobalControl.GetComponent<ComplexControlScript>().SetGroupColorButton(TmColor);
	}
	public void TintColorB(bool bol) {
		if(bol){
			TintColor();
		}
	}
	public void SetLum(bool bol) {
		if(bol){
			GlobalControl.GetComponent<hairColorPaintScript>().SethairLum(OrigColor);
		}
	}
	public void Main () {
	}
}
