/*
 * Data-only component holding a group Transform and a float DistDither.
 */
using UnityEngine;

[System.Serializable]
public class HairGroupLocatorScript : MonoBehaviour
{
	public Transform InGroup;
	public float DistDither;
}
