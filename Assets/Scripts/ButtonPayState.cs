using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonPayState : MonoBehaviour
{
	public static bool IsPayed;
	public bool ButtonIsFree;

	public virtual void Update ()
	{
		AutoUpdatePayState();
	}

	// A style that is not free can be used only after the native app has answered paid.
	public virtual void AutoUpdatePayState ()
	{
		GetComponent<Selectable>().interactable = ButtonIsFree || IsPayed;
	}
}
