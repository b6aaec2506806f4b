/*
 * Holds per-ball push and attract forces, radius, an on/off flag and a TMback transform as
 * inspector fields, without behaviour.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class SquashBallScript : MonoBehaviour
{
    public float ForcePush;

    public float ForceAttract;

    public float ForceRadius;

    public bool OnOff;

    public Transform TMback;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
