using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle handler for an accessory type entry; only forwards typeId to AddAccsScript when the
/// toggle turns on.
/// </summary>
public class SelectAccTypeButtonScript : MonoBehaviour {


    public int typeId;

    public Text TypeName;
    public Transform GlobalControl;
	public Transform AddAccsControl;

	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update () {
    }

    public void SelectThisType(bool bol)
    {

        if (bol)
        {
			AddAccsControl.GetComponent<AddAccsScript> ().SelectAccType (typeId);
        }
    }
}
