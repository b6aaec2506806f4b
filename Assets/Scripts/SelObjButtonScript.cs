/*
 * When its toggle turns on, records the linked accessory as the current selection in the shared
 * static fields on common and then passes it to the HairModifyScript on GlobalControl. The old
 * CurrentSelected is saved into PreSelected first. The bookkeeping sits in a try block, so any
 * exception there is discarded and the HairModifyScript call still runs. SelectThisAcc keeps the
 * same bookkeeping but refreshes the material list buttons and custom panel instead of calling
 * SelectAcc.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class SelObjButtonScript : MonoBehaviour
{
    public int AccID;

    public Transform GlobalControl;

    public bool[] Slot;

    public RectTransform ExpIcon;

    public Transform AccObject;

    public Image AccThumbImage;

    public Text AccNameText;

    public virtual void Start()
    {
    }

    /// <summary>
    /// Acts only when the toggle turns on; turning it off does nothing.
    /// </summary>
    public virtual void SelectThis(bool bol)
    {
        if (bol)
        {
            this.SelectThisAccNew();
        }
    }

    public virtual void SelectThisAccNew()
    {
        try
        {
            var cScrip = this.AccObject.GetComponent<ClickAndSelectScript>();
            print(RuntimeServices.op_Addition("+Select+", ((UnityEngine.Object)this.AccObject.gameObject).name));
            // PreSelected must be copied before CurrentSelected is overwritten, or the previous
            // selection is lost.
            common.PreSelected = common.CurrentSelected;
            common.CurrentSelected = this.AccObject;
        }
        catch (Exception)
        {
        }

        // Outside the try, so a failure here is not swallowed.
        this.GlobalControl.GetComponent<HairModifyScript>().SelectAcc(this.AccObject);
    }

    public virtual void SelectThisAcc()
    {
        try
        {
            var cScrip = this.AccObject.GetComponent<ClickAndSelectScript>();
            print(RuntimeServices.op_Addition("+Select+", ((UnityEngine.Object)this.AccObject.gameObject).name));
            common.PreSelected = common.CurrentSelected;
            common.CurrentSelected = this.AccObject;
        }
        catch (Exception)
        {
        }

        this.GlobalControl.GetComponent<HairModifyScript>().GetMatListButtons();
        this.GlobalControl.GetComponent<HairModifyScript>().GetCustomPanel();
    }

    public virtual void Main()
    {
    }
}
