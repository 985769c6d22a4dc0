/*
 * Applies area damage. Each collider within the radius that carries a HitCollider gets a fresh
 * force roll. If that beats a fresh armour roll, the owning Thing takes a random amount of damage
 * along a ray from the centre. Distance plays no part; the radius only decides which colliders are
 * tested. The instance form lets vehicles and projectiles keep their settings in the inspector and
 * pass them in.
 */
using UnityEngine;
using System;

[Serializable]
//! Causes damage to HitColldiers in a radius.
public class Explosion
{
	/// <summary>
	/// Radius.
	/// </summary>
	public float radius = 5f;
	/// <summary>
	/// The distance vs armor is calculated by a random value from this. Also difference between them defines the effect of damaging/throwing.
	/// </summary>
	public MinMax damage = new MinMax(10, 50.0f);
	/// <summary>
	/// The distance vs armor is calculated by a random value from this. Also difference between them defines the effect of damaging/throwing.
	/// </summary>
	public MinMax force = new MinMax(5.0f, 15.0f);

	/// <summary>
	/// Creates the explosion.
	/// </summary>
	/// <param name="pos">
	/// Position in the world.
	/// </param>
	/// <param name="radius">
	/// Radius.
	/// </param>
	/// <param name="damage">
	/// The distance vs armor is calculated by a random value from this. Also difference between them defines the effect of damaging/throwing.
	/// </param>
	/// <param name="force">
	/// The distance vs armor is calculated by a random value from this. Also difference between them defines the effect of damaging/throwing.
	/// </param>
	public static void CreateExplosion(Vector3 pos, float radius, MinMax damage, MinMax force)
	{
		// get all colliders touched by the explosion
		Collider[] col = Physics.OverlapSphere(pos, radius);

		// A Thing with several HitColliders in range can be damaged once per collider by a single
		// explosion.
		foreach (Collider collider in col)
		{
			// search for a component
			HitCollider hitCol = (HitCollider) collider.GetComponent(typeof(HitCollider));

			// if found and if random force is stronger than the armor (to simulate convex surface)	
			if (hitCol != null && force.Rnd() > hitCol.GetArmor())
			{
				// create fake Ray
				Ray ray = new Ray(pos, hitCol.transform.position - pos);

				// there were no projectiles here, so damage the target directly
				// without any effects
				hitCol.GotHit(damage.Rnd(), ray);
			}
		}
	}
	/// <summary>
	/// Creates the explosion by calling main function.
	/// </summary>
	public static void CreateExplosion(Vector3 pos, Explosion explosionRef)
	{
		CreateExplosion(pos, explosionRef.radius, explosionRef.damage, explosionRef.force);
	}
}
