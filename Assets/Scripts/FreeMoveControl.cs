/*
 * Builds one UI handle per free-move point of an accessory, then moves the selected point from
 * handle offsets or surface touches. GetThisFreeMove fills FreeMoves and SquashBalls in step, so
 * handle Sid i drives point i. SelectSquashBall sets CurrentBall, which MoveObjAxis and PlaceObj
 * then edit, and each edit ends with RefTransform on the point's FreeMovePose. ResetFreeMove puts
 * every point back on its PosAxisBase.
 */
using UnityEngine;

[System.Serializable]
public class FreeMoveControl : MonoBehaviour
{
	public RectTransform SquashBallButton;
	public RectTransform[] SquashBalls = new RectTransform[0];
	public Transform[] FreeMoves = new Transform[0];
	public int CurrentBall;

	// One handle button per free-move point of the accessory.
	public virtual void GetThisFreeMove (Transform Acc)
	{
		// Old handles are destroyed first, so handles never pile up when the accessory changes.
		ClearSquashBall();
		FreeMoves = Acc.GetComponent<ObjectSlotScript>().FreeMoves;
		SquashBalls = new RectTransform[FreeMoves.Length];
		for (int i = 0; i < FreeMoves.Length; i++)
		{
			RectTransform Ball = Instantiate(SquashBallButton);
			// Each copy takes the template's parent and scale, so it sits in the same UI layout.
			Ball.SetParent(SquashBallButton.parent);
			Ball.localScale = SquashBallButton.localScale;
			Ball.gameObject.SetActive(true);
			Ball.GetComponent<SquashBallButtonScript>().PositionObj = FreeMoves[i];
			Ball.GetComponent<SquashBallButtonScript>().Sid = i;
			SquashBalls[i] = Ball;
		}
		CurrentBall = 0;
	}

	public virtual void ClearSquashBall ()
	{
		for (int i = 0; i < SquashBalls.Length; i++) Destroy(SquashBalls[i].gameObject);
		SquashBalls = new RectTransform[0];
		FreeMoves = new Transform[0];
	}

	public virtual void SelectSquashBall (int Sid)
	{
		CurrentBall = Sid;
	}

	// The selected point moves by the axis handle's offset and re-poses its bones.
	public virtual void MoveObjAxis (Vector3 Offset)
	{
		// With no accessory loaded, both arrays are empty and a CurrentBall of 0 fails this check,
		// so nothing moves.
		if (CurrentBall >= FreeMoves.Length) return;
		FreeMoves[CurrentBall].position += Offset;
		FreeMoves[CurrentBall].GetComponent<FreeMovePose>().RefTransform();
	}

	// A touch on the model puts the selected point there, its base's up turned to the surface normal.
	public virtual void PlaceObj (Vector3 Point, Vector3 Normal)
	{
		if (CurrentBall >= FreeMoves.Length) return;
		FreeMovePose Pose = FreeMoves[CurrentBall].GetComponent<FreeMovePose>();
		FreeMoves[CurrentBall].position = Point;
		FreeMoves[CurrentBall].rotation = Quaternion.FromToRotation(Pose.PosAxisBase.up, Normal) * Pose.PosAxisBase.rotation;
		Pose.RefTransform();
	}

	public virtual void ResetFreeMove ()
	{
		for (int i = 0; i < FreeMoves.Length; i++)
		{
			FreeMovePose Pose = FreeMoves[i].GetComponent<FreeMovePose>();
			FreeMoves[i].position = Pose.PosAxisBase.position;
			FreeMoves[i].rotation = Pose.PosAxisBase.rotation;
			FreeMoves[i].localScale = Pose.PosAxisBase.localScale;
			Pose.RefTransform();
		}
	}
}
