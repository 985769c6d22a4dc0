/*
 * Keeps the renderer's original materials and adds one scaled, offset copy of a random decal
 * material per hit, dropping the oldest copy past maxDecals. Start must run first, since it fills
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Decalable : MonoBehaviour {

	public Renderer render;
	public Material[] decal;
	private List<Material> matList;
	private int baseMatNum;
	public float maxDecals = 10;
	public float decalScaleMod = 1;


	// Use this for initialization
	void Start () {
		if(render == null)
		{
			Debug.LogError(name+" has no renderer asigned!");
			enabled = false;
			return;
		}
        baseMatNum = render.materials.Length;
		matList= new List<Material>(render.materials);

		if(decal.Length == 0)
		{
			Debug.LogError(name+" has no dacal materials asigned!");
			enabled = false;
			return;
		}
	}

	public void AddNewDecal(Vector2 texCoord, float decalScaleMin, float decalScaleMax)
	{
		float scale = Random.Range(decalScaleMin, decalScaleMax) * decalScaleMod;
		// The offset puts the hit UV at texture centre after scaling: with scale 2 and u 0.25, the
		// x offset is 0.5 - 0.5 = 0.
		Vector2 offset = new Vector2(0.5f-texCoord.x*scale, 0.5f-texCoord.y*scale);

		Material newMat = new Material(decal[Random.Range(0, decal.Length)]);
		newMat.mainTextureOffset = offset;
		newMat.mainTextureScale = Vector2.one * scale;
		matList.Add(newMat);

		if(matList.Count > baseMatNum+maxDecals)
		{
			// The original materials occupy the indexes below baseMatNum, so this index holds the
			// oldest decal.
			Destroy(matList[baseMatNum]);
			matList.RemoveAt(baseMatNum);
		}

		ApplyChanges();
	}

	private void ApplyChanges()
	{
		render.materials = matList.ToArray();
	}
}
