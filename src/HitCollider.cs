/*
 * Passes hits from one collider to its owning Thing, and gives a fresh random armour value on each
 * query along with the particle type used for impact effects.
 */
using UnityEngine;

/// <summary>
/// Receives Projectile hits.
/// </summary>
public class HitCollider : MonoBehaviour
{
	/// <summary>
	/// Reference to parent class, for routig GotHit calls.
	/// </summary>
	public Thing thing;
	/// <summary>
	/// Type of particle / sound to create when hits.
	/// </summary>
	public ParticleManager.ParticleType pType = ParticleManager.ParticleType.Armor;
	
	[SerializeField]
	private MinMax armor = new MinMax(1f, 5f);

	public virtual void GotHit(float dmg, Ray ray)
	{
		// With no Thing assigned, the hit is dropped.
		if (thing)
			thing.GotHit(dmg, ray);
	}

	public float GetArmor()
	{
		// Armour is rolled again on every call, so the same surface can stop one shot and let the
		// next one through.
		return armor.Rnd();
	}
}
