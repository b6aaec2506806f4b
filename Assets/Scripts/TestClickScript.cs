/*
 * Component holding one pushed flag, initially false, with no behavior.
 */
using UnityEngine;
using System;

[Serializable]
public class TestClickScript: MonoBehaviour{
    public bool pushed= false;
public void Start(){
}
public void Update(){
}
}
