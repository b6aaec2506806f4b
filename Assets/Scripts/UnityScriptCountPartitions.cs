using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class PanelPushButton : MonoBehaviour
{
    public RectTransform thePanel;
    public Transform PanelPushSet;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void ShowPanel(bool bol)
    {
        // True asks the PanelPushScript found on PanelPushSet to show thePanel, and false asks it
        // to hide all panels. The component is looked up again on every call, so PanelPushSet must
        // carry a PanelPushScript or this call throws.
        if (bol)
            PanelPushSet.GetComponent<PanelPushScript>().ShowPanel(thePanel);
        else
            PanelPushSet.GetComponent<PanelPushScript>().HideAllPanel();
    }

    public virtual void Main()
    {
    }
}

[System.Serializable]
public class PanelPushSet : MonoBehaviour
{
    public bool Showed;
    public string AniClipShowTrigger;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnable()
    {
        // OnEnable runs each time the object is activated, so a panel flagged Showed replays its
        // show trigger whenever it is re-enabled. An Animator must be on the same object.
        if (Showed)
            GetComponent<Animator>()
                .SetTrigger(AniClipShowTrigger);
    }

    public virtual void Main()
    {
    }
}

[System.Serializable]
public class SetToggleImage : MonoBehaviour
{
    public RectTransform uncheckObj;
    public RectTransform CheckObj;
    public Sprite[] uncheckImage;
    public Sprite[] CheckImage;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void SetImageID(int fid)
    {
        // Each image slot is optional, but fid indexes both sprite arrays. For example, fid 2
        // needs at least three sprites in every array whose object has an Image.
        if (uncheckObj != null)
        {
            Image img = uncheckObj.GetComponent<Image>();
            if (img != null)
                img.sprite = uncheckImage[fid];
        }

        if (CheckObj != null)
        {
            Image img1 = CheckObj.GetComponent<Image>();
            if (img1 != null)
                img1.sprite = CheckImage[fid];
        }
    }

    public virtual void Main()
    {
    }
}

[System.Serializable]
public class PanelSpring : MonoBehaviour
{
    public RectTransform[] TargetObj;
    public RectTransform[] PosRest;
    public float RotateSpeed;
    public float MoveSpeed;
    public float ZoomSpeed;
    public float RotateBackSpeed;
    public float MoveBackSpeed;
    public float ZoomBackSpeed;
    public bool EnSpring;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The spring-back runs only while no mouse button is held, so it does not fight a drag
        // applied through MovePanel or RotatePanel.
        if (
            EnSpring
            && !(
                Input.GetMouseButton(0)
                || (Input.GetMouseButton(1) || Input.GetMouseButton(2))
            )
        )
        {
            // TargetObj and PosRest are paired by index, so PosRest must be at least as long as
            // TargetObj.
            for (int i = 0; i < TargetObj.Length; i++)
            {
                // The back speeds are per-frame steps and are not scaled by deltaTime, so the
                // return speed follows the frame rate.
                TargetObj[i].transform.localPosition = Vector3.MoveTowards(
                    TargetObj[i].transform.localPosition, 
                    PosRest[i].transform.localPosition, 
                    MoveBackSpeed
                );
                    
                TargetObj[i].transform.localScale = Vector3.MoveTowards(
                    TargetObj[i].transform.localScale, 
                    PosRest[i].transform.localScale, 
                    ZoomBackSpeed
                );
                    
                // Dividing the step by the remaining angle gives the slerp fraction that turns
                // about RotateBackSpeed degrees per frame. For example, a step of 2 with 40
                // degrees left gives 0.05. Once less than one step remains, the fraction exceeds 1
                // and Slerp clamps it, which snaps the target to rest.
                TargetObj[i].transform.localRotation = Quaternion.Slerp(
                    TargetObj[i].transform.localRotation, 
                    PosRest[i].transform.localRotation, 
                    RotateBackSpeed
                    / Quaternion.Angle(
                        TargetObj[i].transform.localRotation, 
                        PosRest[i].transform.localRotation
                    )
                );
                    
                float disPos = (
                    TargetObj[i].transform.localPosition
                    - PosRest[i].transform.localPosition
                ).magnitude;
                float disSca = (
                    TargetObj[i].transform.localScale
                    - PosRest[i].transform.localScale
                ).magnitude;
                float disRo = Quaternion.Angle(
                    TargetObj[i].transform.localRotation, 
                    PosRest[i].transform.localRotation
                );
                    
                // Measured after this frame's step, MovingPanel is set to 5 while any target is
                // still more than one step from rest in position, scale or angle.
                if (disPos > MoveBackSpeed || disSca > ZoomBackSpeed 
                    || !(disRo <= RotateBackSpeed))
                    common.MovingPanel = 5;
            }
        }
    }

    public virtual void MovePanel(Vector3 Moved, float Zoomed)
    {
        if (EnSpring)
        {
            for (int i = 0; i < TargetObj.Length; i++)
            {
                // Translate moves in the target's own local space, opposite to the drag delta.
                TargetObj[i].transform.Translate(Moved * MoveSpeed * -1);
                // Zoomed 10 with ZoomSpeed 1 multiplies the scale by 1.03, and a negative Zoomed
                // shrinks the target.
                TargetObj[i].transform.localScale = TargetObj[i].transform
                    .localScale * (1 + Zoomed * 0.003f * ZoomSpeed);
            }
        }
    }

    public virtual void RotatePanel(Vector3 Moved)
    {
        if (EnSpring)
        {
            // The vertical drag turns the target about world x, and the horizontal drag turns it
            // about negative y.
            for (int i = 0; i < TargetObj.Length; i++)
                TargetObj[i].transform.eulerAngles = TargetObj[i].transform.eulerAngles
                    + new Vector3(Moved.y, -Moved.x, 0)
                    * RotateSpeed;
        }
    }

    public virtual void Main()
    {
    }
}
