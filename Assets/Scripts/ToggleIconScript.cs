/// <summary>
/// Reflects a bool, such as a toggle's value, on HideWon: SwitchSprite shows SpritOn or SpritOff,
/// and HideWhenOn hides it when true.
/// </summary>
[System.Serializable]
public class ToggleIconScript
: UnityEngine.MonoBehaviour
{
	public UnityEngine.RectTransform HideWon;
	public UnityEngine.Sprite SpritOn;
	public UnityEngine.Sprite SpritOff;
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void SwitchSprite(bool bol)
	{
		if ((bol))
		{
			HideWon.GetComponent<UnityEngine.UI.Image>().sprite = SpritOn;
		}
		else
		{
			HideWon.GetComponent<UnityEngine.UI.Image>().sprite = SpritOff;
		}
	}

	public virtual void HideWhenOn(bool bol)
	{
		HideWon.gameObject.SetActive(!(bol));
	}
}
