using UnityEngine;
using System.Collections;

/// <summary>
/// Magnet tool (on GlobalControl). The magnets of the selected accessory's SquashSetScript warp the
/// meshes drawn with its warpMats. The warp is SquashImage: one offset per vertex, at the vertex's
/// uv, in the mesh's local units; rgb 0.5 is no offset, 0 and 1 are -MaxOffset and +MaxOffset.
/// A magnet that is on moves each vertex within ForceRadius by (vertex - magnet) *
/// (ForcePush - ForceAttract) * (1 - distance/ForceRadius): away from it or toward it, fading out
/// at the radius. CancelBrush keeps the edit in BakedSquashImage (SquashSetScript.BakedTexture).
/// </summary>
[System.Serializable]
public class SquashMeshScript : MonoBehaviour {
	public RectTransform ToolSetPanel;
	public Transform BallButton;
	public Transform ButtonParent;
	public Transform[] Buttons = new Transform[0];
	public SquashSetScript SquashSet;
	public Transform[] Balls = new Transform[0];
	public int SelectedBall;
	public Texture2D BakedSquashImage;
	public Texture2D SquashImage;
	public Material[] SquashMat = new Material[0];
	public int ImageSize = 256;
	public float MaxOffset = 0.1f;
	public string SquashTexName = "_SquashTex";

	/// <summary>
	/// Takes acc's magnets (each given its TMback copy), edits a copy of its baked warp (a new
	/// empty one if it has none) and makes one handle button per magnet.
	/// </summary>
	public virtual IEnumerator GetOneSquashBall(Transform acc) {
		ClearSquashBall();
		Clear();
		SquashSet = acc.GetComponent<SquashSetScript>();
		SquashSet.MakeMagnetsBack();
		yield return StartCoroutine(common.WaitFrame());
		Balls = SquashSet.GetAllmagnets();
		SquashMat = SquashSet.warpMats;
		if (SquashSet.BakedTexture == null) {
			SquashSet.BakedTexture = new Texture2D(ImageSize, ImageSize, TextureFormat.ARGB32, false);
			Neutral(SquashSet.BakedTexture);
		}
		BakedSquashImage = SquashSet.BakedTexture;
		SquashImage = Instantiate(BakedSquashImage);
		AssignMat();
		for (int i = 0; i < Balls.Length; i++) {
			Transform b = Instantiate(BallButton) as Transform;
			b.SetParent(ButtonParent, false);
			SquashBallButtonScript bs = b.GetComponent<SquashBallButtonScript>();
			bs.SquashBall = Balls[i];
			bs.PositionObj = Balls[i];
			bs.GlobalControl = transform;
			bs.Sid = i;
			Buttons = common.AppendTmArray(Buttons, b);
		}
	}

	/// <summary>
	/// After a suit load, gives every accessory's magnets their TMback copies and puts its baked
	/// warp on its warp materials.
	/// </summary>
	public virtual IEnumerator GetAllSquashBall_y() {
		Transform[] accs = GetComponent<SuitSlotScript>().GetAllAccsUSOnly();
		for (int i = 0; i < accs.Length; i++) {
			SquashSetScript sq = accs[i].GetComponent<SquashSetScript>();
			if (sq != null) {
				sq.MakeMagnetsBack();
				if (sq.BakedTexture != null) for (int j = 0; j < sq.warpMats.Length; j++) sq.warpMats[j].SetTexture(SquashTexName, sq.BakedTexture);
			}
			yield return StartCoroutine(common.WaitFrame());
		}
	}

	public virtual void ClearSquashBall() {
		for (int i = 0; i < Buttons.Length; i++) Destroy(Buttons[i].gameObject);
		Buttons = new Transform[0];
		Balls = new Transform[0];
		SelectedBall = 0;
	}

	public virtual void Clear() {
		SquashSet = null;
		BakedSquashImage = null;
		SquashImage = null;
		SquashMat = new Material[0];
	}

	public virtual void CancelBrush() {
		if (SquashImage == null) return;
		BakedSquashImage.SetPixels(SquashImage.GetPixels());
		BakedSquashImage.Apply();
	}

	public virtual IEnumerator CancelBrush_y() {
		CancelBrush();
		yield return StartCoroutine(common.WaitFrame());
	}

	public virtual void AssignMat() {
		for (int i = 0; i < SquashMat.Length; i++) SquashMat[i].SetTexture(SquashTexName, SquashImage);
	}

	public virtual void SelectSquashBall(int id) {
		SelectedBall = id;
	}

	public virtual void PlaceObj(Vector3 point) {
		Balls[SelectedBall].position = point;
		Warp(Balls[SelectedBall]);
	}

	/// <summary>
	/// A stroke drags the selected magnet along the camera ray at its distance from the camera.
	/// </summary>
	public virtual void PlaceObjStr(Ray ray) {
		Transform b = Balls[SelectedBall];
		b.position = ray.GetPoint(Vector3.Distance(ray.origin, b.position));
	}

	public virtual void PlaceObjStrUpdate(Ray ray) {
		PlaceObjStr(ray);
		Warp(Balls[SelectedBall]);
	}

	public virtual void MoveSquashBallAxis(Vector3 offset) {
		Balls[SelectedBall].position += offset;
		Warp(Balls[SelectedBall]);
	}

	public virtual void ResetSquashBall() {
		for (int i = 0; i < Balls.Length; i++) {
			Transform back = Balls[i].GetComponent<SquashBallScript>().TMback;
			Balls[i].position = back.position;
			Balls[i].rotation = back.rotation;
		}
	}

	public virtual void ResetSquashImage() {
		if (SquashImage == null) return;
		Neutral(SquashImage);
		AssignMat();
	}

	public virtual void Neutral(Texture2D tex) {
		Color[] cols = tex.GetPixels();
		for (int i = 0; i < cols.Length; i++) cols[i] = new Color(0.5f, 0.5f, 0.5f, 1);
		tex.SetPixels(cols);
		tex.Apply();
	}

	/// <summary>
	/// Adds the magnet's push or pull to the offsets in SquashImage of the warped vertices it reaches.
	/// </summary>
	public virtual void Warp(Transform ball) {
		SquashBallScript s = ball.GetComponent<SquashBallScript>();
		if (!s.OnOff) return;
		MeshFilter[] mfs = SquashSet.GetComponentsInChildren<MeshFilter>();
		for (int k = 0; k < mfs.Length; k++) {
			if (System.Array.IndexOf(SquashMat, mfs[k].GetComponent<Renderer>().sharedMaterial) < 0) continue;
			Transform t = mfs[k].transform;
			Vector3[] verts = mfs[k].sharedMesh.vertices;
			Vector2[] uvs = mfs[k].sharedMesh.uv;
			for (int i = 0; i < verts.Length; i++) {
				int x = (int)(uvs[i].x * (SquashImage.width - 1));
				int y = (int)(uvs[i].y * (SquashImage.height - 1));
				Color c = SquashImage.GetPixel(x, y);
				Vector3 off = new Vector3(c.r - 0.5f, c.g - 0.5f, c.b - 0.5f) * (2 * MaxOffset);
				Vector3 pos = t.TransformPoint(verts[i] + off);
				float d = Vector3.Distance(pos, ball.position);
				if (d >= s.ForceRadius) continue;
				off += t.InverseTransformVector((pos - ball.position) * ((s.ForcePush - s.ForceAttract) * (1 - d / s.ForceRadius)));
				off = off / (2 * MaxOffset);
				SquashImage.SetPixel(x, y, new Color(off.x + 0.5f, off.y + 0.5f, off.z + 0.5f, 1));
			}
		}
		SquashImage.Apply();
		AssignMat();
	}
}
