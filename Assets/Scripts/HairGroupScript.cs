/*
 * Data-only component holding one GroupColor value, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class HairGroupScript : MonoBehaviour
{
	public Color GroupColor;
}
