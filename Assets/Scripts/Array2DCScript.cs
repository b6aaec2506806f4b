/*
 * Data-only holder of arrays; ComplexAcc keeps a group's or style's parts in Tms, their part
 * indices in Nums and its materials in Mats.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Array2DCScript : MonoBehaviour
{
	public Transform[] Tms;
	public RectTransform[] Rtms;
	public Object[] Objs;
	public GameObject[] Gobjs;
	public int[] Nums;
	public string[] Strs;
	public Material[] Mats;
	public RawImage[] RImgs;
}
