using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle handler with an empty body; turning it on does nothing yet.
/// </summary>
public class SelectNewStyleGroupScript : MonoBehaviour {

    public int ListID;
    public Transform GlobalControl;

	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update () {
    }

    public void SelectListGroup(bool bol)
    {

        if (bol)
        {
        }
    }
}
