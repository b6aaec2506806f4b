using UnityEngine;

[System.Serializable]
public class Array2DScript : MonoBehaviour
{
	/// <summary>
	/// Inspector-only storage; nothing here reads these arrays.
	/// </summary>
	public Transform[] Tms;
	public GameObject[] Objs;
	public Vector3[] Vct;
	public int[] Nums;
	public float[] Flts;
	public bool[] Bons;
	public Color[] Cols;
	public string[] Strs;
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
}
