/*
 * Passes a material choice from a UI toggle to the HairModifyScript on GlobalControl. When the
 * toggle turns on, the global MatID is set to this entry's ID and ChangeColorMat is called with
 * IsBrush.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectSubMatScript : MonoBehaviour
{
    public int MatID;
    public Transform GlobalControl;
    public Transform AccObject;
    public RectTransform MatList;//ScrollExplandScript
    public Image MatThumb;
    public bool IsBrush;

	// Use this for initialization
	public void Start () 
    {
	
	}
	
	// Update is called once per frame
	public void Update () 
    {
	
	}

    public void SelectThis(bool bol)
    {
        // Events with false, sent when the toggle turns off, are ignored.
        if (bol)
            SelectThisMat();
    }

    public void SelectThisMatOld()
    {
        ScrollExplandScript scrollExp = MatList.GetComponent<ScrollExplandScript>();
        // Before selecting, this method also tells the ScrollExplandScript on MatList to shrink
        // with this MatID.
        scrollExp.ShinkWith(MatID);
        ClickAndSelectScript clickSelect = AccObject.GetComponent<ClickAndSelectScript>();
        HairModifyScript global=GlobalControl.GetComponent<HairModifyScript>();
        global.MatID = MatID;
       global.ChangeColorMat(IsBrush);
    }

    public void SelectThisMat()
    {
        ClickAndSelectScript clickSelect = AccObject.GetComponent<ClickAndSelectScript>();
        HairModifyScript global = GlobalControl.GetComponent<HairModifyScript>();
        global.MatID = MatID;
        global.ChangeColorMat(IsBrush);
    }
}
