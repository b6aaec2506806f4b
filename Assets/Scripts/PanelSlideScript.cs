/*
 * Slides this RectTransform between BaseTm's anchored position and an out position offset by
 * MoveDir times its own size. MoveState is 0 at base, 1 while sliding out, 2 when out, and 3 while
 * sliding back. SlideOut and SlideBack start only from their resting states, while PutOut and
 * PutBack jump at once.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PanelSlideScript : MonoBehaviour
{
	public Vector2 MoveDir;

	public float MoveSpeed;

	public int MoveState;

	public Vector2 targetPos;

	public RectTransform BaseTm;

	public void Start()
	{
		// The out target is fixed here; with MoveDir (1, 0) and a width of 300, it lies 300 units
		// right of the base. Later size or base changes do not move it.
		targetPos = BaseTm.GetComponent<RectTransform>().anchoredPosition + new Vector2(MoveDir.x * GetComponent<RectTransform>().rect.width, MoveDir.y * GetComponent<RectTransform>().rect.height);
	}

	public void Update()
	{
		// The step shrinks as the screen widens; for example, MoveSpeed 1, width 600 and 0.02 s
		// give 2 units per frame.
		float moveDistance = MoveSpeed / Screen.width * 600f * Time.deltaTime * 100;
		switch (MoveState)
		{
			case 0:
			{
				return;
			}
			case 1:
			{
				if ((targetPos - GetComponent<RectTransform>().anchoredPosition).magnitude < moveDistance * 1.2f)
				{
					GetComponent<RectTransform>().anchoredPosition = targetPos;
					MoveState = 2;
				}
				else
					GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + (targetPos - GetComponent<RectTransform>().anchoredPosition).normalized * moveDistance;
				break;
			}
			case 2:
			{
				break;
			}
			case 3:
			{
				// The base position is read every frame, so the slide back follows BaseTm if it
				// moves.
				if ((BaseTm.GetComponent<RectTransform>().anchoredPosition - GetComponent<RectTransform>().anchoredPosition).magnitude < moveDistance * 1.2f)
				{
					GetComponent<RectTransform>().anchoredPosition = BaseTm.GetComponent<RectTransform>().anchoredPosition;
					MoveState = 0;
				}
				else
					GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition + (BaseTm.GetComponent<RectTransform>().anchoredPosition - GetComponent<RectTransform>().anchoredPosition).normalized * moveDistance;
				break;
			}
		}
	}

	public virtual void SlideOut()
	{
		if (MoveState == 0)
			MoveState = 1;
	}

	public virtual void PutOut()
	{
		GetComponent<RectTransform>().anchoredPosition = targetPos;
		MoveState = 2;
	}

	public virtual void SlideBack()
	{
		if (MoveState == 2)
			MoveState = 3;
	}

	public virtual void PutBack()
	{
		GetComponent<RectTransform>().anchoredPosition = BaseTm.GetComponent<RectTransform>().anchoredPosition;
		MoveState = 0;
	}
}
