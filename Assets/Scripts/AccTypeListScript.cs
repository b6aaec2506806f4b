/*
 * Data-only component holding a type name and several string and int arrays, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class AccTypeListScript : MonoBehaviour {

	public string TypeName;
	public string[] AccName;
	public string[] AccPath;
	public string[] AccIDs;
	public string[] AccFileUrl;
	public string[] AccSubTypeName;
	public int[] AccID;
	public int[] AccSubType;
	public int[] SubTypeGroup;
	public int[] ListIcon;
}
