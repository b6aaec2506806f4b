/*
 * Data-only component with a single InPc flag and no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class IsAndoridScript : MonoBehaviour
{
	public bool InPc;
}
