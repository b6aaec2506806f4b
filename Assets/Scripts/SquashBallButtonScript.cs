/*
 * Implements an on-screen button for the point numbered Sid. Each of the three toggle handlers
 * acts only when its toggle turns on, passing Sid to SquashMeshScript, FreeMoveControl or
 * hairColorPaintScript on GlobalControl. Every frame, Update moves the button over PositionObj
 * using the camera that CameraControllScript currently has active.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class SquashBallButtonScript : MonoBehaviour
{
    public Transform SquashBall;

    public Transform PositionObj;

    public Transform GlobalControl;

    public Transform CamControl;

    public int Sid;

    public RectTransform[] Icons;

    public virtual void SelectThisSquashBall(bool bol)
    {
        if (bol)
        {
            print(RuntimeServices.op_Addition("++", this.Sid));
            this.GlobalControl.GetComponent<SquashMeshScript>().SelectSquashBall(this.Sid);
        }
    }

    public virtual void SelectThisFreeMove(bool bol)
    {
        if (bol)
        {
            print(RuntimeServices.op_Addition("++", this.Sid));
            this.GlobalControl.GetComponent<FreeMoveControl>().SelectSquashBall(this.Sid);
        }
    }

    public virtual void SelectThisHairBrush(bool bol)
    {
        if (bol)
        {
            print(RuntimeServices.op_Addition("++", this.Sid));
            this.GlobalControl.GetComponent<hairColorPaintScript>().SelectHairBrush(this.Sid);
        }
    }

    public virtual void Start()
    {
    }

    public virtual void UpdatePos()
    {
        // Without a PositionObj, the button keeps its last position.
        if (this.PositionObj != null)
        {
            var posi = this.PositionObj.position;
            // The camera is taken from cams at index CamState, so the button follows whichever
            // camera is active.
            var cam = this.CamControl.GetComponent<CameraControllScript>().cams[
                this.CamControl.GetComponent<CameraControllScript>().CamState];
            var p2 = cam.WorldToScreenPoint(posi);
            // Scales the screen point to a 480-unit width. With Screen.width 1920, the point
            // (960,540) becomes (240,135). The depth is scaled by the same factor.
            this.transform.localPosition = p2 / (float) Screen.width *
                                           480;
        }
    }

    public virtual void Update()
    {
        this.UpdatePos();
    }

    public virtual void Main()
    {
    }
}
