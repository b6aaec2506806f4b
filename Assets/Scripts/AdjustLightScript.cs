/*
 * Drives a lighting editor that recolours six solved scene lights and a hair-line colour, and sets
 * hair and face shadow strengths through UI sliders. DuplicateButton clones the first light button
 * into six, placing each by projecting a solved light's local position. SelectLight then chooses
 * the edit target by ID and loads its current colour into the sliders. The slider callbacks go
 * through ModifyHairOrLight, which converts the slider HSV back to RGB and writes it to lights,
 * materials and buttons. CurrentLightID is the shared state linking selection to edits; until
 * SelectLight runs it stays 0, so edits go to light 0, and Update animates a hint instead.
 */
using System;
using Boo.Lang;

using UnityEngine.UI;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AdjustLightScript : MonoBehaviour
{
	/// <summary>
	/// Source of CaculateFaceScript.SolvedLights, which is read again on every call rather than
	/// cached.
	/// </summary>
	public Transform cacuFace = null;

	/// <summary>
	/// Index in this array equals the light ID; DuplicateButton rebuilds it to exactly six entries.
	/// </summary>
	public RectTransform[] LightButtons = null;

	/// <summary>
	/// -1 or below selects the hair line, 0 to 5 a light, and 6 the shadow controls.
	/// </summary>
	public int CurrentLightID = 0;

	/// <summary>
	/// Slots 0, 1 and 2 hold hue, saturation and value in 0..1, as read and written by the HSV
	/// conversions.
	/// </summary>
	public RectTransform[] SliderColor = null;

	public RectTransform[] SliderShadow = null;

	public RectTransform SelectMark = null;

	public RectTransform HairLineSelectMark = null;

	public RectTransform ShadowSelectMark = null;

	public Transform hairShowPlane = null;

	public Transform hairShadowPlane = null;

	public Transform[] hairLinePlane = null;

	public RectTransform ColorPanel = null;

	public RectTransform ColorShadowPanel = null;

	/// <summary>
	/// Index 0 is used for the hair line, 1 for lights and 2 for shadows, per SelectLight.
	/// </summary>
	public Sprite[] SelectMarkImage = null;

	public RectTransform FingerImage = null;

	/// <summary>
	/// While false, Update keeps cycling the tip target and pulsing the finger image.
	/// </summary>
	public bool SelectedLight = false;

	public Transform LightPanel = null;

	public Transform LightPanelParent3D = null;

	public Transform LightPanelParent2D = null;

	public RectTransform HairLineSelectButton = null;

	public RectTransform ShadowSelectButton = null;

	public virtual void Start()
	{
	}

	/// <summary>
	/// Max and min of r,g,b give value and saturation (0 when max is 0). The matrix projects RGB
	/// onto a plane with axes at 0°, 120° and 240°, and atan2 of that point gives hue, wrapped into
	/// [0,1). Pure green (0,1,0) projects to (-0.5, 0.866), so hue is 1/3. Blue gives -1/3, which
	/// wraps to 0.667. Gray projects to the origin and gets hue 0.
	/// </summary>
	public virtual Vector3 ColorRGB2HSV(Color Fcolor)
	{
		float value = 0f;
		float value2 = 1f;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		// Starting min at 1 and max at 0 means channels above 1 never raise the min and negatives
		// never lower the max.
		for (int i = 0; i < 3; i++)
		{
			if (!(Fcolor[i] >= value2))
			{
				value2 = Fcolor[i];
			}
			if (!(Fcolor[i] <= value))
			{
				value = Fcolor[i];
			}
		}
		num3 = value;
		if (value != 0f)
		{
			num2 = (value - value2) / value;
		}
		Vector3 vector = new Vector3(Fcolor[0], Fcolor[1], Fcolor[2]);
		Matrix4x4 value3 = default(Matrix4x4);
		value3.SetColumn(0, new Vector4(1f, 0f, 1f, 0f));
		value3.SetColumn(1, new Vector4(Mathf.Cos((float)Math.PI * 2f / 3f), Mathf.Sin((float)Math.PI * 2f / 3f), 1f, 0f));
		value3.SetColumn(2, new Vector4(Mathf.Cos((float)Math.PI * 4f / 3f), Mathf.Sin((float)Math.PI * 4f / 3f), 1f, 0f));
		value3.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
		Vector3 vector2 = value3.MultiplyPoint3x4(vector);
		float num4 = 0f;
		print(vector2 * 1000f);
		float num5;
		if (vector2.x == 0f && vector2.y == 0f)
		{
			num5 = 0f;
		}
		else
		{
			num4 = Mathf.Atan2(vector2.y, vector2.x);
			num5 = num4 / ((float)Math.PI * 2f) * 360f;
		}
		print(num5);
		num = num4 / ((float)Math.PI * 2f);
		if (!(num >= 0f))
		{
			num += 1f;
		}
		print(num);
		Vector3 result = new Vector3(num, num2, num3);
		return result;
	}

	/// <summary>
	/// Inverts ColorRGB2HSV. The hue angle becomes a point on the unit circle with z = r+g+b = 1,
	/// and the inverse matrix returns an RGB triple. Hue 0 gives (1,0,0).
	/// </summary>
	public virtual Color ColorHSV2RGB(Vector3 Fcolor)
	{
		Matrix4x4 value = default(Matrix4x4);
		value.SetColumn(0, new Vector4(1f, 0f, 1f, 0f));
		value.SetColumn(1, new Vector4(Mathf.Cos((float)Math.PI * 2f / 3f), Mathf.Sin((float)Math.PI * 2f / 3f), 1f, 0f));
		value.SetColumn(2, new Vector4(Mathf.Cos((float)Math.PI * 4f / 3f), Mathf.Sin((float)Math.PI * 4f / 3f), 1f, 0f));
		value.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
		float x = Fcolor[0];
		float y = Fcolor[1];
		float z = Fcolor[2];
		Vector3 point = new Vector3(Mathf.Cos(x * (float)Math.PI * 2f), Mathf.Sin(x * (float)Math.PI * 2f), 1f);
		Vector3 vector = value.inverse.MultiplyPoint3x4(point);
		float num = -1f;
		float num2 = 2f;
		for (int i = 0; i < 3; i++)
		{
			if (!(vector[i] >= num2))
			{
				num2 = vector[i];
			}
			if (!(vector[i] <= num))
			{
				num = vector[i];
			}
		}
		print(vector);
		// Stretches the triple so its min channel is 0 and its max is 1, blends toward white by
		// 1-saturation, then scales by value. Hue 0, s=0.5, v=1 gives (1, 0.5, 0.5).
		Vector3 vector2 = ((vector - new Vector3(num2, num2, num2)) / (num - num2) * y + new Vector3(1f, 1f, 1f) * (1f - y)) * z;
		print(vector2);
		return new Color(vector2[0], vector2[1], vector2[2]);
	}

	/// <summary>
	/// Scale factor is 3|p| - z, applied to the mirrored (-x, y). For pos (0,1,0), num is 3, giving
	/// (0,1.5,0), then 0.9 times that, (0,1.35,0). Lights with more negative z land farther out.
	/// </summary>
	public virtual Vector3 LightPos2ButtonPos(Vector3 pos)
	{
		float num = pos.magnitude - pos.z + pos.magnitude * 2f;
		Vector3 result = new Vector3(0f - pos.x, pos.y, 0f) * 0.5f * num;
		return result * 0.9f;
	}

	public virtual void ReAddEvents()
	{
	}

	public virtual void SetLightPanelParent(bool bol)
	{
	}

	/// <summary>
	/// Requires SolvedLights to have at least six entries and LightButtons[0] to carry a
	/// SelectLightScript.
	/// </summary>
	public virtual void DuplicateButton()
	{
		for (int i = 1; i < LightButtons.Length; i++)
		{
			UnityEngine.Object.Destroy(LightButtons[i].gameObject);
		}
		Light[] solvedLights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
		RectTransform rectTransform = LightButtons[0];
		LightButtons = new RectTransform[6];
		LightButtons[0] = rectTransform;
		for (int j = 1; j < 6; j++)
		{
			// Clones copy the template's SelectLightScript; only LightID is overwritten, so each
			// clone reports its own index.
			RectTransform rectTransform2 = UnityEngine.Object.Instantiate(rectTransform, rectTransform.localPosition, rectTransform.rotation) as RectTransform;
			rectTransform2.SetParent(rectTransform.parent);
			rectTransform2.localPosition = LightPos2ButtonPos(solvedLights[j].gameObject.transform.localPosition);
			rectTransform2.localScale = rectTransform.localScale;
			rectTransform2.GetComponent<SelectLightScript>().LightID = j;
			LightButtons[j] = rectTransform2;
		}
		rectTransform.localPosition = LightPos2ButtonPos(solvedLights[0].gameObject.transform.localPosition);
		for (int k = 0; k < 6; k++)
		{
			LightButtons[k].GetComponent<Image>().color = solvedLights[k].color;
			float num2 = 0.5f;
			Color color = LightButtons[k].GetComponent<Image>().color;
			color.a = num2;
			LightButtons[k].GetComponent<Image>().color = color;
			// Tip slots are offset by one, so lights 0 to 5 fill TargetPos 1 to 6.
			ColorPanel.GetComponent<ShowTipScript>().TargetPos[k + 1] = LightButtons[k];
		}
		SelectMark.GetComponent<Image>().enabled = false;
		// Clearing selection restarts the Update hint animation.
		SelectedLight = false;
	}

	/// <summary>
	/// Takes a float ID; 6 is checked before the non-negative branch, so it reaches the shadow
	/// controls, not a light.
	/// </summary>
	public virtual void SelectLight(float LightID)
	{
		CurrentLightID = (int)LightID;
		SelectMark.GetComponent<Image>().enabled = true;
		if (LightID == 6f)
		{
			Color color = hairShowPlane.GetComponent<Renderer>().material.GetColor("_AOColor");
			// Sliders store 1 minus the _AOColor red channel, mirroring the 1-vle written by
			// ShadowHairInsent and ShadowFaceInsent.
			SliderShadow[1].GetComponent<Slider>().value = 1f - color.r;
			color = hairShadowPlane.GetComponent<Renderer>().material.GetColor("_AOColor");
			SliderShadow[0].GetComponent<Slider>().value = 1f - color.r;
			Color color2 = hairShadowPlane.GetComponent<Renderer>().material.GetColor("_ShadowColor");
			SliderShadow[2].GetComponent<Slider>().value = color2.a;
			ColorShadowPanel.GetComponent<UISwitchScript>().SwitchUI(new int[1] { 1 });
			SelectMark.GetComponent<Image>().sprite = SelectMarkImage[2];
			SelectMark.transform.position = ShadowSelectMark.position;
			SelectMark.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		}
		else if (!(LightID < 0f))
		{
			// Any exception while reading the light colour into the sliders is swallowed, so the
			// mark still moves and the panel still switches.
			try
			{
				Light[] solvedLights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
				Vector3 vector = ColorRGB2HSV(solvedLights[CurrentLightID].color);
				for (int i = 0; i < 3; i++)
				{
					SliderColor[i].GetComponent<Slider>().value = vector[i];
				}
			}
			catch (Exception)
			{
			}
			SelectMark.localScale = new Vector3(1f, 1f, 1f);
			SelectMark.transform.position = LightButtons[CurrentLightID].transform.position;
			SelectMark.GetComponent<Image>().sprite = SelectMarkImage[1];
			HairLineSelectMark.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			ColorShadowPanel.GetComponent<UISwitchScript>().SwitchUI(new int[1]);
		}
		else
		{
			Color color3 = hairLinePlane[0].GetComponent<Renderer>().material.GetColor("_Color2");
			Vector3 vector2 = ColorRGB2HSV(color3);
			for (int j = 0; j < 3; j++)
			{
				SliderColor[j].GetComponent<Slider>().value = vector2[j];
			}
			// Alpha 0.7 matches what ModifyHairLineColor writes, so the swatch looks the same
			// after selection and after edits.
			color3.a = 0.7f;
			SelectMark.GetComponent<Image>().sprite = SelectMarkImage[0];
			SelectMark.transform.position = HairLineSelectMark.transform.position;
			SelectMark.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			HairLineSelectMark.GetComponent<Image>().color = color3;
			ColorShadowPanel.GetComponent<UISwitchScript>().SwitchUI(new int[1]);
		}
		print((object)LightID);
		if (ColorPanel.gameObject.activeInHierarchy)
		{
			print((object)"+++LightID");
			// Adding one lines IDs up with the TargetPos slots from DuplicateButton, so hair line
			// -1 maps to 0.
			StartCoroutine(ColorPanel.GetComponent<ShowTipScript>().ShowLightTip_y((int)(LightID + 1f)));
		}
		SelectedLight = true;
		FingerImage.gameObject.SetActive(false);
	}

	public virtual void ShadowHairInsent(float vle)
	{
		// Inverts the slider: vle 0.3 gives gray 0.7.
		Color color = new Color(1f - vle, 1f - vle, 1f - vle);
		Material material = hairShowPlane.GetComponent<Renderer>().material;
		material.SetColor("_AOColor", color);
	}

	public virtual void ShadowFaceInsent(float vle)
	{
		Color color = new Color(1f - vle, 1f - vle, 1f - vle);
		Material material = hairShadowPlane.GetComponent<Renderer>().material;
		material.SetColor("_AOColor", color);
	}

	public virtual void ShadowLightInsent(float vle)
	{
		// Only alpha carries the strength; RGB stays black.
		Color color = new Color(0f, 0f, 0f, vle);
		Material material = hairShadowPlane.GetComponent<Renderer>().material;
		material.SetColor("_ShadowColor", color);
	}

	public virtual void ModifyHairLineColor(int Cid, float vle)
	{
		Vector3 Fcolor = default(Vector3);
		// Rebuilds the colour from all three sliders, so whichever slider moved, the current H, S
		// and V are applied together.
		Fcolor.x = SliderColor[0].GetComponent<Slider>().value;
		Fcolor.y = SliderColor[1].GetComponent<Slider>().value;
		Fcolor.z = SliderColor[2].GetComponent<Slider>().value;
		Color color = ColorHSV2RGB(Fcolor);
		color.a = 0.7f;
		for (int i = 0; i < hairLinePlane.Length; i++)
		{
			hairLinePlane[i].GetComponent<Renderer>().material.SetColor("_Color2", color);
		}
		HairLineSelectMark.GetComponent<Image>().color = color;
	}

	public virtual void ModifyHairOrLight(int Cid, float vle)
	{
		// Only light edits clear SaveLoadSceneScript.JustRead; hair-line edits leave it unchanged.
		if (CurrentLightID >= 0)
		{
			ModifyLightColor(Cid, vle);
			GetComponent<SaveLoadSceneScript>().JustRead = false;
		}
		else
		{
			ModifyHairLineColor(Cid, vle);
		}
	}

	public virtual void ModifyLightColor(int Cid, float vle)
	{
		Light[] solvedLights = cacuFace.GetComponent<CaculateFaceScript>().SolvedLights;
		Vector3 Fcolor = default(Vector3);
		Fcolor.x = SliderColor[0].GetComponent<Slider>().value;
		Fcolor.y = SliderColor[1].GetComponent<Slider>().value;
		Fcolor.z = SliderColor[2].GetComponent<Slider>().value;
		Color color = ColorHSV2RGB(Fcolor);
		color.a = 0.7f;
		// The same colour goes to the button, the Light and the hair material property at the same
		// index, so CurrentLightID must be in 0..5.
		LightButtons[CurrentLightID].GetComponent<Image>().color = color;
		solvedLights[CurrentLightID].color = color;
		Material material = hairShowPlane.GetComponent<Renderer>().material;
		string[] array = new string[6] { "_Hair1Color", "_Hair2Color", "_Hair3Color", "_Hair4Color", "_Hair5Color", "_Hair6Color" };
		material.SetColor(array[CurrentLightID], color);
		GetComponent<RenderImageScript>().SetBrightLight();
	}

	/// <summary>
	/// Despite the R/G/B names, slider values here are HSV components and Cid is passed through
	/// unchanged.
	/// </summary>
	public virtual void LightColorR(float vle)
	{
		ModifyHairOrLight(0, vle);
	}

	public virtual void LightColorG(float vle)
	{
		ModifyHairOrLight(1, vle);
	}

	public virtual void LightColorB(float vle)
	{
		ModifyHairOrLight(2, vle);
	}

	public virtual void testAdd()
	{
	}

	public virtual void Update()
	{
		if (!SelectedLight)
		{
			float num = 0.7f;
			// Time.time*0.7 taken modulo 8 steps TargetID through 0..7, about 1.43 s each. At t=10
			// this is 7, so TargetID is 7.
			float num2 = Time.time * num - Mathf.Floor(Time.time * num / 8f) * 8f;
			float num3 = Time.time * num - Mathf.Floor(Time.time * num);
			ColorPanel.GetComponent<ShowTipScript>().TargetID = (int)num2;
			// Triangle ramp on the fractional part: alpha is 0 at each step boundary and peaks at
			// 1.5 mid-step. A fraction of 0.1 gives 0.3.
			float num4 = Mathf.Min(num3 * 3f, (1f - num3) * 3f);
			Color color = FingerImage.GetComponent<Image>().color;
			color.a = num4;
			FingerImage.GetComponent<Image>().color = color;
		}
	}

	public virtual void Main()
	{
	}
}
