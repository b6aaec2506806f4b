using UnityEngine;

[System.Serializable]
public class HairLineScript : MonoBehaviour
{
    /// <summary>
    /// Per-locator random dither factors in [-1,1), indexed like the locator children. Filled
    /// lazily by NearGroup.
    /// </summary>
    public float[] RanVs;


	// Use this for initialization
	public void Start () 
    {
        
	}
	
	// Update is called once per frame
	public void Update () 
    {
	    
	}
}
