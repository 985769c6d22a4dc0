/*
 * Hides every listed gun renderer and shows one picked at random; an empty list is left untouched.
 */
using UnityEngine;

public class RandomWeaponOnStart : MonoBehaviour
{
	public Renderer[] guns;

	void Start()
	{
		if (guns.Length == 0)
		{
			return;
		}

		foreach (Renderer r in guns)
		{
			r.enabled = false;
		}

		guns[Random.Range(0, guns.Length)].enabled = true;
	}
}
