/*
 * Drives the button for one group of a complex accessory. UpdateGroupColor tints the button from
 * the group's ComplexAccGroupScript color, depending on whether the group's Tms array has entries.
 * SelectThisGroup loads the group's ID, materials and values into HairModifyScript on
 * ComplexControl, then asks ComplexControlScript to select the group.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class SelectGroupButton : MonoBehaviour
{
    public RectTransform ToggleBG;

    public Transform ComplexControl;

    public int GroupID;

    public Transform GroupObj;

    public RawImage GroupThumb;

    public RawImage GroupPaintIcon;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void UpdateGroupColor()
    {
        var bs = this.GroupObj.GetComponent<Array2DCScript>().Tms;
        // With entries, the background turns gray and the group color moves onto the paint icon.
        // With an empty array, the background itself takes the group color.
        if (bs.Length > 0)
        {
            ((Graphic)this.ToggleBG.GetComponent<Image>()).color = Color.gray;
            ((Graphic)this.GroupPaintIcon).color = this.GroupObj.GetComponent<ComplexAccGroupScript>().GroupColor;
        }
        else
        {
            ((Graphic)this.ToggleBG.GetComponent<Image>()).color = this.GroupObj.GetComponent<ComplexAccGroupScript>().GroupColor;
        }

        // The paint icon is shown only when Tms has entries and the group is not an eraser.
        this.GroupPaintIcon.gameObject.SetActive(bs.Length > 0 && !this.GroupObj.GetComponent<ComplexAccGroupScript>().IsEraser);
    }

    public virtual void SelectThisGroup(bool bol)
    {
        if (bol)
        {
            // A button without a group selects nothing and leaves HairModifyScript unchanged.
            if (this.GroupObj == null)
            {
                this.ComplexControl.GetComponent<ComplexControlScript>().SelectGroup(null);
            }
            else
            {
                var hS = this.ComplexControl.GetComponent<HairModifyScript>();
                // MatID and ColorTID are set before ChangeMaskColorMat is called, so that call
                // runs after the group's ID is in place.
                hS.MatID = this.GroupID;
                hS.ColorTID = this.GroupID;
                hS.ChangeMaskColorMat();
                hS.CurrentGroup = this.GroupObj;
                hS.hairMaterial = this.GroupObj.GetComponent<Array2DCScript>().Mats;
                hS.GetSpValue(this.GroupObj);
                // Selection is announced last, once HairModifyScript already holds the group's
                // materials and values.
                this.ComplexControl.GetComponent<ComplexControlScript>().SelectGroup(this.GroupObj);
            }
        }
    }

    public virtual void Main()
    {
    }
}
