/*
 * Holds one Transform per page, used as pose storage slots.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class TransformInTime : MonoBehaviour
{
    public Transform[] TmFrame;

    
    public virtual void Main(){}
}
