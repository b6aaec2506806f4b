/*
 * Collects magnet transforms and gives each one a back copy. GetAllmagnets starts from the magnets
 * array and appends, without duplicates, every direct child of magnetParent that carries
 * SquashBallScript. MakeMagnetsBack instantiates a copy at the same pose for each magnet that has
 * no TMback yet. It stores the copy in TMback and parents it under magnetBackParent.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SquashSetScript : MonoBehaviour
{
	public Material[] warpMats;

	public Transform[] magnets;

	public Transform magnetParent;

	public Transform magnetBackParent;

	public Texture2D BakedTexture;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public virtual Transform[] GetAllmagnets()
	{
		Transform[] array;
		int num;
		array = magnets;
		if (magnetParent != null)
		{
			for (num = 0; num < magnetParent.childCount; num++)
			{
				Transform child = magnetParent.GetChild(num);
				SquashBallScript component = child.GetComponent<SquashBallScript>();
				if (component != null)
				{
					array = common.AppendTmArrayUnique(array, child);
				}
			}
		}
		return array;
	}

	public virtual void MakeMagnetsBack()
	{
		Transform[] allmagnets;
		int i;
		allmagnets = GetAllmagnets();
		for (i = 0; i < allmagnets.Length; i++)
		{
			Transform magnet = allmagnets[i];
			SquashBallScript script = magnet.GetComponent<SquashBallScript>();
			// Checking TMback first means repeated calls never make a second copy of the same
			// magnet.
			if (script != null && script.TMback == null)
			{
				Transform newSkeleton = UnityEngine.Object.Instantiate(magnet, magnet.position, magnet.rotation) as Transform;
				script.TMback = newSkeleton;
				newSkeleton.SetParent(magnetBackParent);
			}
		}
	}
}
