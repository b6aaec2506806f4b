/*
 * Prints this component's LightID and passes it to SelectLight on the AdjustLightScript attached
 * to GlobalControll; the remaining methods are empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SelectLightScript : MonoBehaviour
{
    public Transform GlobalControll;

    public int LightID;

    public SelectLightScript()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void AddSEvent()
    {
    }

    public virtual void SelectLight()
    {
        print(LightID);
        GlobalControll.GetComponent<AdjustLightScript>().SelectLight(LightID);
    }

    public virtual void Update()
    {
    }
}
