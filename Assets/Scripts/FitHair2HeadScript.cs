/*
 * Fits a hair rig to a head, then builds static copies of the hair pieces and fills them from the
 * skinned meshes. Update pairs hair bones with same-named head bones and snaps each hair bone onto
 * its partner. In the Windows editor it then starts cloning: the cloning coroutines reduce
 * HairObjects to its first root and fill HairObjectsRender with new GameObjects that mirror that
 * root's children. The ReBake coroutines copy each SkinnedMeshRenderer's pose into the baked part
 * at the same index, so both hierarchies must keep the same child count and order. Long loops
 * yield through common.WaitFrame in batches, and the Show/Hide/Flip methods toggle renderers,
 * layers, materials and triangle winding across both hierarchies.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

public class FitHair2HeadScript : MonoBehaviour
{
	/// <summary>
	/// PairHairBone walks the direct children of this transform and looks each one up by name under
	/// HeadBoneParent.
	/// </summary>
	public Transform HairBoneParent;
	/// <summary>
	/// Update does nothing until this is assigned; each hair bone name is looked up in it with
	/// Transform.Find.
	/// </summary>
	public Transform HeadBoneParent;
	/// <summary>
	/// HairBones and HeadBones are parallel arrays filled by PairHairBone: entry i of each has the
	/// same name, and FitHair indexes both with one counter.
	/// </summary>
	public Transform[] HairBones;
	public Transform[] HeadBones;
	/// <summary>
	/// Only element 0 is read. Its children, or the root itself when it has none, are the skinned
	/// hair pieces.
	/// </summary>
	public Transform[] HairObjects;
	/// <summary>
	/// Holds baked roots. CloneMesh_y creates one root and CloneMesh2_y creates two;
	/// ReBakeMeshFlip_y reads index 1, so it needs the second form.
	/// </summary>
	public Transform[] HairObjectsRender;
	public Material ViewMat;
	public Material RenderMat;
	/// <summary>
	/// StartCloneMesh_y clones only while NeedClone is true and Cloned is still false.
	/// </summary>
	public bool NeedClone = true;
	public bool Cloned;
	public bool Baked;
    /// <summary>
    /// Set after the first fit in Update so pairing and fitting run once; clear it to refit.
    /// </summary>
    public bool Fited;
    public bool Squashed;
	/// <summary>
	/// Uniform scale of each baked root. Child local positions are divided by it so the root's
	/// scale cancels out, e.g. FitScale 2 with source offset (0,1,0) stores (0,0.5,0), which scales
	/// back to (0,1,0).
	/// </summary>
	public float FitScale = 1f;

    /// <summary>
    /// Copies only world positions; rotations and scales stay as they are. PairHairBone must run
    /// first so both arrays have matching lengths.
    /// </summary>
    public virtual void FitHair()
	{
		for (int i = 0; i < HairBones.Length; i++) {
			HairBones [i].position = HeadBones [i].position;
		}
    }

	/// <summary>
	/// Returns the direct children in child order, or THair alone when it has none. Both
	/// hierarchies go through this method, so index i in one matches index i in the other.
	/// </summary>
	public virtual Transform[] GetHairPart(Transform THair)
	{
		Transform[] hairpart = new Transform[1];
		if (THair.childCount > 0) {
			hairpart = new Transform[THair.childCount];
			for (int i = 0; i < THair.childCount; i++) {
				Transform TPart = THair.GetChild (i);
				hairpart [i] = TPart.transform;
			}
		} else
			hairpart = new Transform[]{ THair };

		return hairpart;
	}

	/// <summary>
	/// Builds a single baked root with one empty part per hair piece, each given an empty mesh and
	/// a disabled renderer, ready for a ReBake coroutine.
	/// </summary>
	public virtual IEnumerator CloneMesh_y()
	{
		Debug.Log ("CloneMesh_y" + gameObject.name);
		Transform THair = HairObjects [0];
		Transform[] hairpart =GetHairPart(THair);
		int i;


		// From here on HairObjects holds only the first root, which every other method reads as
		// HairObjects[0].
		HairObjects = new Transform[]{ THair };
		yield return StartCoroutine (common.WaitFrame ());
		Transform[] tosave = new Transform[hairpart.Length];
		int proce=0;
		// Batch size for yielding; iOS uses half as many steps per frame.
		int proceallow = 20;
		if(common.isIos)
			proceallow=10;
		
		for (i = 0; i < hairpart.Length; i++) {
			tosave[i]=hairpart[i];
		}
		// Hands the original pieces to ClickAndSelectScript, which must be on this GameObject or
		// GetComponent returns null and the call throws.
		GetComponent<ClickAndSelectScript> ().NeedRestore=tosave;
		if(common.isIos)
			yield return StartCoroutine (common.WaitFrame ());
		
		// The root becomes a sibling of THair with the same world position and rotation.
		GameObject GBakeHair = new GameObject ("HairBaked");
		HairObjectsRender = new Transform[]{ GBakeHair .transform};
		GBakeHair.transform.SetParent (THair.parent);
		GBakeHair.transform.position = THair.position;
        GBakeHair.transform.rotation = THair.rotation;
		GBakeHair.transform.localScale = new Vector3 (FitScale, FitScale, FitScale);
		GBakeHair.layer = 15;
		Transform[] BakeHP = new Transform[1];
		Transform[] storeParent = new Transform[1];
		// Each child gets a mirror part under the baked root. The try block logs a failing child
		// and lets the loop continue.
		if (THair.childCount > 0) {
			BakeHP = new Transform[THair.childCount];
			storeParent = new Transform[THair.childCount];
			for (i =0; i < THair.childCount; i++) {
	           try
	           {   
				Transform TPart = THair.GetChild (i);
				GameObject TBakeHP = new GameObject (gameObject.name + "-BakedPart-" + i + "-" + TPart.gameObject.name);
				TBakeHP.transform.SetParent(GBakeHair.transform);
				
				TBakeHP.transform.localPosition = TPart.transform.localPosition/FitScale;
				TBakeHP.transform.localRotation=TPart.transform.localRotation;
				TBakeHP.transform.localScale=new Vector3(1,1,1);
				storeParent[i]=TPart.transform;
				BakeHP[i] = TBakeHP.transform;
				
				TBakeHP.layer = 15;
				print ("++++CloneMesh]" + TBakeHP.name);
	           }
  	           catch (System.Exception e)
               {
				print ("++++crash [CloneMesh] hair 01");
	           	Debug.LogException (e, this);
				
	           }
				
				// With 20 or more children, the loop yields only after more than twice proceallow
				// steps. With proceallow 20, it yields after the 41st child and the counter drops
				// to 1, so the next yield comes 40 children later. With fewer than 20 children, it
				// yields after every child.
				if(THair.childCount>=20)
				{
					proce++;
					if(proce>proceallow*2)
					{
					yield return StartCoroutine (common.WaitFrame ());
					proce -= proceallow*2;
					}
				}else
				{
					yield return StartCoroutine (common.WaitFrame ());
				}			

			}
		} else {
			// Without children, the baked root itself becomes the single target for the original
			// root.
			storeParent=new Transform[]{THair};
			BakeHP=new Transform[]{GBakeHair.transform};

		}
		for (i = 0; i < storeParent.Length; i++) {
			try
			{   
			MeshFilter tmF = (MeshFilter)BakeHP[i].gameObject.GetComponent(typeof(MeshFilter));
			
			if (tmF == null)
			  tmF = (MeshFilter)BakeHP[i].gameObject.AddComponent(typeof(MeshFilter));

			// Reading MeshFilter.mesh creates and assigns a new mesh when none is set, so each
			// part gets its own mesh to bake into.
			Mesh cmesh =tmF.mesh;

			MeshRenderer cmr = (MeshRenderer)BakeHP[i].gameObject.GetComponent(typeof(MeshRenderer));
			
			if (cmr == null)
				cmr = (MeshRenderer)BakeHP[i].gameObject.AddComponent(typeof(MeshRenderer));
			


			cmr.material = RenderMat;
                common.CacuTime = Time.time;

				// The renderer stays off until a ReBake coroutine enables it.
				cmr.enabled=false;
			}
			catch (System.Exception e)
			{
				print ("++++crash [CloneMesh]"+gameObject.name);
				Debug.LogException (e, this);
			}
			// This loop batches by proceallow rather than twice that, keeps the counter left by
			// the first loop, and raises common.proceValue once per yield.
			if(storeParent.Length>=20)
			{
				proce++;
				if(proce>proceallow)
				{
					common.proceValue+=1;
					yield return StartCoroutine (common.WaitFrame ());
					proce -= proceallow;
				}
			}else
			{
				yield return StartCoroutine (common.WaitFrame ());
			}
		}
		if(common.isIos)
			yield return StartCoroutine (common.WaitFrame ());
				
		print ("++++F+CloneMesh");
		Cloned=true;
		yield break;
	}


	/// <summary>
	/// Works like CloneMesh_y but builds two baked roots, HairBaked0 and HairBaked1. Each gets a
	/// mirror of every child, with MatInRenderScript settings copied from the source part when it
	/// has one. It waits for end of frame after each step.
	/// </summary>
	public virtual IEnumerator CloneMesh2_y()
	{
		Transform THair = HairObjects [0];
		Transform[] hairpart =GetHairPart(THair);

		int i;
		HairObjects = new Transform[]{ THair };
		common.CacuTime = Time.time;

		yield return new WaitForEndOfFrame ();
		Transform[] tosave = new Transform[hairpart.Length];
		for (i = 0; i < hairpart.Length; i++) {
			tosave[i]=hairpart[i];
			common.CacuTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		GetComponent<ClickAndSelectScript> ().NeedRestore=tosave;
		common.CacuTime = Time.time;
		
		yield return new WaitForEndOfFrame ();
		Transform[] BakeHP2 = new Transform[2];
		for (i = 0; i < 2; i++) {
			GameObject GBakeHair = new GameObject ("HairBaked" + i);
			GBakeHair.transform.SetParent (THair.parent);
			GBakeHair.transform.position = THair.position;
            GBakeHair.transform.rotation = THair.rotation;
			GBakeHair.transform.localScale = new Vector3 (FitScale, FitScale, FitScale);
			GBakeHair.layer = 15;
			BakeHP2[i] = GBakeHair.transform;
		}
		Transform[,] BakeHP = new Transform[2, 2];
		Transform[] BakeHP3 = new Transform[1];
		if (THair.childCount > 0) {
			BakeHP = new Transform[2, THair.childCount];
			BakeHP3 = new Transform[THair.childCount];
			for (i = 0; i < THair.childCount; i++) {
				print ("++++clone hair 01");
				Transform TPart = THair.GetChild (i);
				for (int j = 0; j < 2; j++) {
					GameObject TBakeHP = new GameObject ("HairBakedPart" + j + "-" + i);
					TBakeHP.transform.SetParent (BakeHP2 [j].transform);

					TBakeHP.transform.localPosition = TPart.transform.localPosition / FitScale;
					TBakeHP.transform.localRotation = TPart.transform.localRotation;
					TBakeHP.transform.localScale = new Vector3 (1, 1, 1);
					BakeHP3[i]=TPart.transform;
					if(j==0)
					BakeHP [j, i] = TBakeHP.transform;
					else
					BakeHP [j, i] = TBakeHP.transform;


					TBakeHP.layer = 15;
					common.CacuTime = Time.time;
					MatInRenderScript TempMIR = TPart.GetComponent<MatInRenderScript> ();
					if(TempMIR!=null)
					{
						MatInRenderScript TempMIR1 = TBakeHP.AddComponent<MatInRenderScript> ();
						TempMIR1.MatInReflect = TempMIR.MatInReflect;
						TempMIR1.MatInLight=TempMIR.MatInLight;
						TempMIR1.MatInAOFace=TempMIR.MatInAOFace;
						TempMIR1.MatInAOAccs=TempMIR.MatInAOAccs;
					}
				}
				yield return new WaitForEndOfFrame ();
			}
		} else {
			BakeHP3 = new Transform[]{ THair};
			// Without children, each root is its own single part, stored as a 2×1 table so the
			// loops below still read columns.
			BakeHP = new Transform[,]{ { BakeHP2 [0] }, { BakeHP2 [1] } };
			
		}
		// Row 0 belongs to the first root and row 1 to the second; every part gets a fresh
		// MeshFilter, MeshRenderer and RenderMat.
		for (i = 0; i < BakeHP.GetLength(1); i++)
		{
			print ("++++bake hair 01");
			MeshFilter tmF = (MeshFilter)BakeHP [0, i].gameObject.AddComponent (typeof(MeshFilter));
			Mesh cmesh = tmF.mesh;
			
			MeshRenderer cmr = (MeshRenderer)BakeHP [0, i].gameObject.AddComponent (typeof(MeshRenderer));
			cmr.material = RenderMat;
			common.CacuTime = Time.time;
			yield return new WaitForEndOfFrame ();
		}
		for (i = 0; i < BakeHP.GetLength(1); i++) {
			print ("++++bake hair 01");
			MeshFilter tmF = (MeshFilter)BakeHP [1, i].gameObject.AddComponent (typeof(MeshFilter));
			Mesh cmesh = tmF.mesh;
			
			MeshRenderer cmr = (MeshRenderer)BakeHP [1, i].gameObject.AddComponent (typeof(MeshRenderer));
			cmr.material = RenderMat;
			common.CacuTime = Time.time;
			yield return new WaitForEndOfFrame ();
		}

		// Both roots are stored, which ReBakeMeshFlip_y requires.
		HairObjectsRender = BakeHP2;
		
		
		yield return new WaitForEndOfFrame ();
		print ("++++F+CloneMesh");
		Cloned = true;
		yield break;
	}

    public virtual void ClearBakeCollide()
	{
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++) if (hairpart [i].GetComponent<MeshCollider> () != null) Destroy (hairpart [i].GetComponent<MeshCollider> ());
	}

    public virtual void ClearBakeMesh()
    {
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		// Destroys the baked shared meshes of the first root. Destroy takes effect after the
		// current frame's update. Baked is cleared whether or not any mesh was found.
		for (int i= 0; i<  hairpart.Length; i++) if (hairpart [i].GetComponent<MeshFilter> () != null && hairpart [i].GetComponent<MeshFilter> ().sharedMesh != null) Destroy (hairpart [i].GetComponent<MeshFilter> ().sharedMesh);
            Baked=false;
    }
	public virtual void HideHairView()
	{
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		// Every hair piece must carry a SkinnedMeshRenderer or GetComponent returns null and this
		// throws.
		for (int i= 0; i<  hairpart.Length; i++) hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = false;
	}

    public virtual void ShowBakeOnly()
    {
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++) hairpart [i].GetComponent<Renderer> ().enabled = true;
    }

    public virtual void HideBakeOnly()
    {
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++) hairpart [i].GetComponent<Renderer> ().enabled = false;
    }

	public virtual void HideHairViewOnly()
	{
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		for (int i= 0; i<  hairpart.Length; i++) 	hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = false;
	}

    /// <summary>
    /// Shows both hierarchies, then reverses the winding of every baked mesh; calling it twice
    /// restores the original winding.
    /// </summary>
    public virtual void FlipBake()
    {
        ShowHairViewOnly();
        ShowBakeOnly();
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++) FlipNormal(hairpart[i].GetComponent<MeshFilter>().sharedMesh);
    }

    /// <summary>
    /// Hides the skinned pieces and moves them to layer 12. Each call flips the baked winding
    /// again, so it and ShowViewFlipBake undo each other's flip.
    /// </summary>
    public virtual void HideViewFlipBake()
    {
        HideHairViewOnly();
        ShowBakeOnly();
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		for (int i= 0; i<  hairpart.Length; i++)hairpart [i].gameObject.layer = 12;
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart1.Length; i++) FlipNormal(hairpart1[i].GetComponent<MeshFilter>().sharedMesh);
    }

    public virtual void ShowViewFlipBake()
    {
        ShowHairViewOnly();
        ShowBakeOnly();
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		// Same as HideViewFlipBake but with the source shown on layer 15.
		for (int i= 0; i<  hairpart.Length; i++)hairpart [i].gameObject.layer = 15;
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart1.Length; i++) FlipNormal(hairpart1[i].GetComponent<MeshFilter>().sharedMesh);
    }

    public virtual void ShowHairViewOnly()
    {
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		for (int i= 0; i<  hairpart.Length; i++){
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;
        	hairpart [i].gameObject.layer = 12;
		}
    }

	/// <summary>
	/// Shows the skinned source on layer 12 and turns off every baked renderer of the first root.
	/// </summary>
	public virtual void  ShowHairView()
	{
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++){
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;
			hairpart [i].gameObject.layer = 12;
		}
		for (int i= 0; i<  hairpart1.Length; i++) hairpart1 [i].GetComponent<Renderer> ().enabled = false;
	}

	public virtual void HairMatView()
	{
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++){
			hairpart [i].GetComponent<Renderer> ().material = ViewMat;
		}
		// Squashed records which material set is current: false after ViewMat, true after
		// RenderMat.
		Squashed = false;
	}

	public virtual void HairMatRender()
	{
		Transform[] hairpart =GetHairPart(HairObjectsRender[0]);
		for (int i= 0; i<  hairpart.Length; i++){
			hairpart [i].GetComponent<Renderer> ().material = RenderMat;
		}
		Squashed = true;
	}

    /// <summary>
    /// Swaps the second and third index of each triangle, e.g. (0,1,2) becomes (0,2,1), which turns
    /// which side counts as the front. The normals array is left untouched.
    /// </summary>
    public virtual void FlipNormal(Mesh tmesh)
    {
        int[] tri = tmesh.triangles;
        int temp;
        for (int i = 0; i < tri.Length / 3; i++)
        {
            temp = tri[i * 3 + 1];
            tri[i * 3 + 1] = tri[i * 3 + 2];
            tri[i * 3 + 2] = temp;
        }
        // Mesh.triangles returns a copy, so the edited array has to be assigned back.
        tmesh.triangles = tri;
    }

	/// <summary>
	/// Bakes each skinned piece into the existing MeshFilter mesh of the matching baked part. The
	/// filters must already exist, as CloneMesh_y leaves them, and no materials are copied.
	/// </summary>
	public virtual IEnumerator ReBakeMeshNoMat_y(bool AddC)
	{	
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		
		print ("++++++ReBakeMeshProce");
		
		int i;
		
		yield return StartCoroutine (common.WaitFrame ());
		
		int proce=0;
		int proceallow = 20;
		if(common.isIos)
			proceallow=10;
		for (i = 0; i < hairpart.Length; i++)
			
		{
			print ("++++++ReBakeMesh BakedHair" + i);
			
			// The skinned renderer is turned on for the bake and off at the end of the step,
			// leaving only the baked copy visible.
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;
			
			Mesh cmesh;
			
			cmesh = hairpart1 [i].GetComponent<MeshFilter> ().mesh;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().BakeMesh (cmesh);
			
			print ("++++++Mesh Vertex" + cmesh.vertices.Length);
			common.CacuTime = Time.time;
			proce++;
			// Yields once more than proceallow pieces have been baked, e.g. after the 21st piece
			// when proceallow is 20.
			if(proce>proceallow)
			{

			yield return StartCoroutine (common.WaitFrame ());
			proce -= proceallow;

			}

			// The old collider is removed, and a new one is added only after the bake so it is
			// built from the freshly baked mesh.
			if (hairpart1 [i].GetComponent (typeof(MeshCollider)) as MeshCollider != null)
				
				Destroy (hairpart1 [i].GetComponent<MeshCollider> ());
			
			if (AddC)
				
				hairpart1 [i].gameObject.AddComponent (typeof(MeshCollider));
			
			(hairpart1 [i].gameObject.GetComponent (typeof(MeshRenderer)) as MeshRenderer).enabled = true;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = false;
			
		}

		yield return null;

	
		Baked = true;
		
		yield break;
	}


	/// <summary>
	/// Adds a MeshFilter and MeshRenderer where missing and copies the skinned materials before
	/// baking. Colliders are added in a second pass after one more frame.
	/// </summary>
	public virtual IEnumerator ReBakeMesh_y(bool AddC)
	{	
		Transform[] hairpart =GetHairPart(HairObjects[0]);
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		
		print ("++++++ReBakeMeshProce");
		
		int i;
		
		yield return StartCoroutine (common.WaitFrame ());
		
		int proce=0;
		int proceallow = 20;
		if(common.isIos)
			proceallow=10;
		for (i = 0; i < hairpart.Length; i++)
		
		{
			print ("++++++ReBakeMesh BakedHair" + i);
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;

			if(hairpart1 [i].GetComponent(typeof(MeshFilter)) as MeshFilter == null )
				hairpart1 [i].gameObject.AddComponent (typeof(MeshFilter));
			
			Mesh cmesh;
			
			cmesh = (hairpart1 [i].GetComponent (typeof(MeshFilter)) as MeshFilter).mesh;
			if(hairpart1 [i].GetComponent(typeof(MeshRenderer)) as MeshRenderer == null )
				hairpart1 [i].gameObject.AddComponent (typeof(MeshRenderer));
			hairpart1 [i].gameObject.GetComponent<MeshRenderer> ().sharedMaterials=hairpart [i].GetComponent<SkinnedMeshRenderer> ().sharedMaterials;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().BakeMesh (cmesh);
			
			print ("++++++Mesh Vertex" + cmesh.vertices.Length);
			common.CacuTime = Time.time;
			// On iOS, meshes over 500 vertices always yield after their bake; other meshes use the
			// batch counter.
			if(common.isIos&&cmesh.vertices.Length>500)yield return StartCoroutine (common.WaitFrame ());else
			{
				proce++;
				if(proce>proceallow)
				{
					yield return StartCoroutine (common.WaitFrame ());
					proce -= proceallow;
				}
				
			}
			if (hairpart1 [i].GetComponent (typeof(MeshCollider)) as MeshCollider != null)
				
				Destroy (hairpart1 [i].GetComponent<MeshCollider> ());
			
			(hairpart1 [i].gameObject.GetComponent (typeof(MeshRenderer)) as MeshRenderer).enabled = true;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = false;
			
		}

		yield return StartCoroutine (common.WaitFrame ());
		
		for (i = 0; i < hairpart.Length; i++) {

			print ("++++++ReBakeMesh BakedHair" + i);
			// For the collider pass, fewer than 10 pieces yield before every collider. Larger sets
			// keep counting on the same counter left by the bake pass.
			if(AddC){				if(hairpart.Length<10)
				{
					yield return StartCoroutine (common.WaitFrame ());
				}else
				{
				proce++;
				if(proce>proceallow)
				{
					yield return StartCoroutine (common.WaitFrame ());
					proce -= proceallow;
				}
				}
				MeshCollider newC = hairpart1 [i].gameObject.AddComponent (typeof(MeshCollider)) as MeshCollider;}
		}
		
		yield return StartCoroutine (common.WaitFrame ());
		
		Baked = true;
		
		yield break;
	}

	/// <summary>
	/// Like ReBakeMesh_y, but any mesh over 4000 vertices also yields on its own, and colliders are
	/// added in the same pass.
	/// </summary>
	public virtual IEnumerator ReBakeMeshF_y(bool AddC)
	{	

		Transform[] hairpart =GetHairPart(HairObjects[0]);
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);


		print ("++++++ReBakeMeshProce");
		
		int i;
		
		yield return StartCoroutine (common.WaitFrame ());
		
		int proce=0;
		int proceallow = 20;
		if(common.isIos)
			proceallow=10;
		for (i = 0; i < hairpart.Length; i++)
		
		{
			print ("++++++ReBakeMesh BakedHair" + i+gameObject.name);
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;
			
			if(hairpart1 [i].GetComponent(typeof(MeshFilter)) as MeshFilter == null )
				hairpart1 [i].gameObject.AddComponent (typeof(MeshFilter));
			
			Mesh cmesh;
			
			cmesh = (hairpart1 [i].GetComponent (typeof(MeshFilter)) as MeshFilter).mesh;
			if(hairpart1 [i].GetComponent(typeof(MeshRenderer)) as MeshRenderer == null )
				hairpart1 [i].gameObject.AddComponent (typeof(MeshRenderer));
			hairpart1 [i].gameObject.GetComponent<MeshRenderer> ().sharedMaterials=hairpart [i].GetComponent<SkinnedMeshRenderer> ().sharedMaterials;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().BakeMesh (cmesh);
	
			common.CacuTime = Time.time;
			if(common.isIos&&cmesh.vertices.Length>500)yield return StartCoroutine (common.WaitFrame ());
			else if(cmesh.vertices.Length>4000)yield return StartCoroutine (common.WaitFrame ());
			else
			{
				proce++;
				if(proce>proceallow)
				{
					
					yield return StartCoroutine (common.WaitFrame ());
					proce -= proceallow;
				}
				
			}
			if (hairpart1 [i].GetComponent (typeof(MeshCollider)) as MeshCollider != null)
				
				Destroy (hairpart1 [i].GetComponent<MeshCollider> ());
			
			if (AddC)
				
				hairpart1 [i].gameObject.AddComponent (typeof(MeshCollider));
			
			((MeshRenderer)hairpart1 [i].gameObject.GetComponent(typeof(MeshRenderer))).enabled = true;
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = false;
			
		}

		yield return StartCoroutine (common.WaitFrame ());
		
		Baked = true;

		yield break;


	}

	/// <summary>
	/// Needs HairObjectsRender to hold at least two roots. It bakes into the first root's parts,
	/// yields after every piece and leaves Baked unchanged.
	/// </summary>
	public virtual IEnumerator ReBakeMeshFlip_y()
	{	

		Transform[] hairpart =GetHairPart(HairObjects[0]);
		Transform[] hairpart1 =GetHairPart(HairObjectsRender[0]);
		Transform[] hairpart2 =GetHairPart(HairObjectsRender[1]);


		print ("++++++ReBakeMeshProce");
		
		int i;
		
		yield return StartCoroutine (common.WaitFrame ());
		
		
		for (i = 0; i < hairpart.Length; i++)
		
		{
			print ("++++++ReBakeMesh BakedHair" + i);
			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().enabled = true;
			

			Mesh cmesh;
			
			cmesh = (hairpart1 [i].GetComponent (typeof(MeshFilter)) as MeshFilter).mesh;

			
			hairpart [i].GetComponent<SkinnedMeshRenderer> ().BakeMesh (cmesh);

			print ("++++++Mesh Vertex" + cmesh.vertices.Length);
			
			yield return StartCoroutine (common.WaitFrame ());
			
			(hairpart [i].GetComponent<SkinnedMeshRenderer> ()  as SkinnedMeshRenderer).enabled = false;
			
		}

		yield return null;

		yield break;


	}

	/// <summary>
	/// Rebuilds both bone arrays from scratch. Hair bones with no same-named child under
	/// HeadBoneParent are skipped, so the arrays stay equal in length.
	/// </summary>
	public virtual void PairHairBone()
	{
		HairBones = new Transform[]{ };
		HeadBones = new Transform[]{ };
		for (int i = 0; i < HairBoneParent.childCount; i++) {
			Transform THair=HairBoneParent.GetChild(i);
			Transform THead = HeadBoneParent.Find (THair.name);
			if(THead!=null)
			{
				HairBones= common.AppendTmArray(HairBones,THair);
				HeadBones=common.AppendTmArray(HeadBones,THead);
			}
		}
	}


	// Use this for initialization
     public virtual void Start()
    {
    }

	public virtual void StartReBakeMesh()
	{
		StartCoroutine (ReBakeMesh_y (true));
	}

	/// <summary>
	/// Waits for the end of the current frame before starting the rebake with colliders.
	/// </summary>
	public virtual IEnumerator ReBakeMesh1_y()
	{
		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (ReBakeMesh_y (true));
	}

	public virtual void StartCloneMesh()
	{
		StartCoroutine (StartCloneMesh_y ());
	}

	public virtual IEnumerator StartCloneMesh_y()
	{
		// Cloned is set before the wait, so a second call made while cloning is still running does
		// nothing.
		if (NeedClone && !Cloned) {
			Cloned = true;
			print ("+CloneMesh+");
			yield return StartCoroutine (CloneMesh_y ());
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
		// Runs the pairing and fit once after HeadBoneParent is assigned. Automatic cloning
		// happens only when running in the Windows editor.
		if (!Fited&&HeadBoneParent!=null) {
			
			PairHairBone ();
			FitHair ();
            Fited = true;
		if(Application.platform==RuntimePlatform.WindowsEditor)
			StartCloneMesh ();
		}
	}
}
