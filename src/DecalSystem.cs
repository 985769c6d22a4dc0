/*
 * Passes a raycast hit on a mesh collider to that object's Decalable, which adds the mark; all
 * other hits are ignored.
 */
using UnityEngine;

public class DecalSystem {
	

	public DecalSystem()
	{
	}

	public static void CreateDecal(RaycastHit hit,float decalScaleMin, float decalScaleMax)
	{
		// Only mesh collider hits carry a usable textureCoord.
		if(hit.collider as MeshCollider != null)
		{
			Decalable decal =  hit.collider.GetComponent<Decalable>();
			if(decal != null)
			{
				decal.AddNewDecal(hit.textureCoord,decalScaleMin,decalScaleMax);
			}
		}

	}
	
	public static void CreateDecal(RaycastHit hit)
	{
		CreateDecal(hit, 20f,30f);
	}

}
