/*
 * Once per frame, after movement, joins the Target transforms' positions in array order with this
 * object's LineRenderer, or hides the line.
 */
using UnityEngine;

[System.Serializable]
public class DrawLineScript : MonoBehaviour
{
	public Transform[] Target;
	public bool ShowLine = true;
	public int LineOrder;

	public virtual void LateUpdate ()
	{
		LineRenderer line = GetComponent<LineRenderer>();
		line.enabled = ShowLine;
		if (!ShowLine) return;
		// The vertex count is reset to the Target length every frame.
		line.SetVertexCount(Target.Length);
		for (int i = 0; i < Target.Length; i++) line.SetPosition(i, Target[i].position);
	}
}
