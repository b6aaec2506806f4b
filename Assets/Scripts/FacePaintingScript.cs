/*
 * Rebuilds face-paint overlays. It first destroys the previous overlay objects and their meshes.
 * Then, for each SuitSlotScript painting that has a Renderer, it bakes the face's current skinned
 * pose into a new static mesh, placed at the face with the painting's material. The new transforms
 * and materials go into parallel arrays that the next rebuild clears, and one overlay is built per
 * frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FacePaintingScript : MonoBehaviour
{
	public Transform FaceModel;
	public Transform[] FacePaintMesh = new Transform[0];
	public Material[] FacePaintMat = new Material[0];

	// Each face-paint accessory is drawn on a copy of the face as it is now, carrying the
	// accessory's material.
	public virtual IEnumerator AutoRebuildAllMesh ()
	{
		for (int i = 0; i < FacePaintMesh.Length; i++)
		{
			// Each baked mesh was created here, and destroying its GameObject does not free it, so
			// it is destroyed explicitly.
			Destroy(FacePaintMesh[i].GetComponent<MeshFilter>().sharedMesh);
			Destroy(FacePaintMesh[i].gameObject);
		}
		FacePaintMesh = new Transform[0];
		FacePaintMat = new Material[0];
		Transform[] Paints = GetComponent<SuitSlotScript>().Painting;
		for (int i = 0; i < Paints.Length; i++)
		{
			// Empty slots and paintings without a Renderer are skipped without an overlay.
			if (Paints[i] == null || Paints[i].GetComponent<Renderer>() == null) continue;
			Material PaintMat = Paints[i].GetComponent<Renderer>().sharedMaterial;
			Mesh FaceMesh = new Mesh();
			FaceModel.GetComponent<SkinnedMeshRenderer>().BakeMesh(FaceMesh);
			GameObject PaintObj = new GameObject(Paints[i].name + "_FacePaint");
			PaintObj.layer = FaceModel.gameObject.layer;
			PaintObj.transform.SetParent(FaceModel.parent);
			PaintObj.transform.position = FaceModel.position;
			PaintObj.transform.rotation = FaceModel.rotation;
			PaintObj.AddComponent<MeshFilter>().sharedMesh = FaceMesh;
			PaintObj.AddComponent<MeshRenderer>().sharedMaterial = PaintMat;
			ClickAndSelectScript PaintClick = PaintObj.AddComponent<ClickAndSelectScript>();
			PaintClick.NeedRestore = new Transform[] {PaintObj.transform};
			PaintClick.Mats = new Material[] {PaintMat};
			FacePaintMesh = common.AppendTmArray(FacePaintMesh, PaintObj.transform);
			FacePaintMat = common.AppendMatArray(FacePaintMat, PaintMat);
			yield return StartCoroutine(common.WaitFrame());
		}
	}
}
