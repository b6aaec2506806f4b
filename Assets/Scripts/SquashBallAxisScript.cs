/*
 * Places a screen-space handle over PositionObj and, while it is pressed, sends the object's
 * offset from its parent to one of three controllers. Fm picks FreeMoveControl, otherwise
 * BrushMode picks hairColorPaintScript, and otherwise SquashMeshScript is used. PressDown sets
 * Pressed. Update then sends at most once per 0.2 s while the left mouse button is held. On
 * release it sends a final offset and clears Pressed. LateUpdate re-projects PositionObj through
 * TheCam every frame to keep the handle on the object.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class SquashBallAxisScript : MonoBehaviour
{
    public Transform PositionObj;

    public Transform GlobalControl;

    public Camera TheCam;

    public float ImageSize = 160f;

    public bool Zonly;

    public bool Pressed;

    public float itt;

    public bool Fm;

    public bool BrushMode;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (this.Pressed)
        {
            if (Input.GetMouseButton(0))
            {
                // Throttle: itt builds up with deltaTime, so at 60 fps a send happens about every
                // dozen frames. itt is not reset on press, so a new press can send at once if itt
                // is already past 0.2 from before.
                if (this.itt > 0.2f)
                {
                    if (this.Fm)
                    {
                        this.MoveFmoveObj();
                    }
                    else if (this.BrushMode)
                    {
                        this.MoveBrushObj();
                    }
                    else
                    {
                        this.MoveMagObj();
                    }

                    // Reset, then the same frame's deltaTime is added below, so the next interval
                    // starts from one frame's time.
                    this.itt = 0;
                }

                this.itt += Time.deltaTime;
            }
            else
            {
                // The release finishes with the move that matches the active mode.
                if (this.Fm)
                {
                    this.PressUpObj();
                }
                else if (this.BrushMode)
                {
                    this.PressUpBrush();
                }
                else
                {
                    this.PressUp();
                }
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the handle follows any movement made this frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        this.UpdatePos();
    }

    public virtual void MoveMagObj()
    {
        print("++Move");
        // The offset is a world-space vector from the parent to PositionObj.
        this.GlobalControl.GetComponent<SquashMeshScript>()
            .MoveSquashBallAxis(this.PositionObj.position - this.PositionObj.parent.position);
    }

    public virtual void MoveFmoveObj()
    {
        print("++Move");
        this.GlobalControl.GetComponent<FreeMoveControl>()
            .MoveObjAxis(this.PositionObj.position - this.PositionObj.parent.position);
    }

    public virtual void MoveBrushObj()
    {
        print("++Move");
        this.GlobalControl.GetComponent<hairColorPaintScript>()
            .MoveObjAxis(this.PositionObj.position - this.PositionObj.parent.position);
    }

    public virtual void PressDown()
    {
        print("++Moved");
        this.Pressed = true;
    }

    public virtual void PressUp()
    {
        print("++Moveu");
        // Clearing Pressed stops polling from the next frame. The final send delivers the last
        // position even if the 0.2 s throttle had not elapsed.
        this.Pressed = false;
        this.MoveMagObj();
    }

    public virtual void PressUpObj()
    {
        print("++Moveu");
        this.Pressed = false;
        this.MoveFmoveObj();
    }

    public virtual void PressUpBrush()
    {
        print("++Moveu");
        this.Pressed = false;
        this.MoveBrushObj();
    }

    public virtual void UpdatePos()
    {
        var posi = this.PositionObj.position;
        var p2 = this.TheCam.WorldToScreenPoint(posi);
        if (this.Zonly)
        {
            // The screen point is scaled from a 256 basis to ImageSize. In this branch only the
            // depth is applied, also scaled by ImageSize/256, which is 0.625 at the default 160.
            var tmpZValue = (p2 / (float) 256 * this.ImageSize).z;
            var localPosition = this.transform.localPosition;
            localPosition.z = tmpZValue;
            this.transform.localPosition = localPosition;
        }
        else
        {
            // Maps a 256-pixel area onto ImageSize and centres it. With ImageSize 160, screen
            // point (128,128) gives (80,80) minus (80,80), which is (0,0).
            this.transform.localPosition = p2 / (float) 256 * this.ImageSize - new Vector3(this.ImageSize * 0.5f,
                this.ImageSize * 0.5f, (float) 0);
        }
    }

    public virtual void Main()
    {
    }
}
