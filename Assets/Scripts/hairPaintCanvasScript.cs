/*
 * Holds paint layer textures, their display planes, and a pixel buffer hidden from the Inspector.
 */
using UnityEngine;
[System.Serializable]
public class hairPaintCanvasScript : MonoBehaviour {
	public Texture2D[] paintLayerTextures;
	public Transform[] CanvasPlanes;
	[HideInInspector]
	public Color[] pixels;
	public void Start () {
	}
	public void Update () {
	}
	public void Main () {
	}
}
