/*
 * Forwards this component's StyleID to the ComplexControlScript on GlobalControll whenever
 * SelectThisStyle is invoked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SelectComplexStyleScript : MonoBehaviour
{
	public Transform GlobalControll;
	
	public int StyleID;
	
	public Image CheckMarket;
	
	public SelectComplexStyleScript()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void SelectThisStyle()
	{
		// GlobalControll must be assigned and carry a ComplexControlScript, or this call throws a
		// NullReferenceException.
		GlobalControll.GetComponent<ComplexControlScript>().AddAndApplyStyle(StyleID);
	}
	
	public virtual void Main()
	{
	}

}
