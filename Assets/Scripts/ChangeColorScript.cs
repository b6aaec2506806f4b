using UnityEngine;

[System.Serializable]
public class ChangeColorScript : MonoBehaviour
{
    public Color Color1;
    public Color Color2;
    public Material Mat;
    public string Nam;
	// Use this for initialization
	public void Start () 
    {
	
	}
	
	// Update is called once per frame
	public void Update () 
    {
	
	}
    /// <summary>
    /// vol 0 gives Color1 and 1 gives Color2, for example 0.5 gives the midpoint. Nam is the shader
    /// colour property written on the shared Mat.
    /// </summary>
    public void ChangColor(float vol)
    {
        Color clrC=Color.Lerp(Color1,Color2,vol);
        Mat.SetColor(Nam, clrC);
    }
}
