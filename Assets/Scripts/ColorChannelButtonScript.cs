/*
 * A true call tells GlobalControl's HairModifyScript to switch to this button's ChannelID; a false
 * call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ColorChannelButtonScript : MonoBehaviour
{
	public int ChannelID;
	public Transform GlobalControl;
	public Text ChannelNameText;
	public Image IconImage;

	public virtual void SelectThisChannel (bool bol)
	{
		if (bol) GlobalControl.GetComponent<HairModifyScript>().ChangeColorChannel(ChannelID);
	}
}
