using UnityEngine;

[System.Serializable]
public class HairColorLayerToggleScript : MonoBehaviour
{
    public int ColorLayer;
    public Transform GlobalControl;
	// Use this for initialization
	public void Start () 
    {
	
	}
	
	// Update is called once per frame
	public void Update () 
    {
	
	}
    /// <summary>
    /// Switches only on the toggle's on event, so turning it off does not re-fire the layer change.
    /// </summary>
    public void SwitchColor(bool bol)
    {
        if (bol)
            GlobalControl.GetComponent<hairColorPaintScript>().SwitchColor(ColorLayer);
    }
}
