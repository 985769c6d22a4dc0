/*
 * Adds vehicle behaviour on top of BaseAI. It lowers the centre of mass, and it turns on damage
 * smoke once health falls below a fraction of max. On death it spawns particles, explodes and
 * destroys the object. Death sets isAlive first. BeforeDeath then lets DamageEffect stop emission
 * and detach its particle parent, so the smoke object lasts another five seconds after the vehicle
 * is gone.
 */
using UnityEngine;

/// <summary>
/// Vehicle base.
/// </summary>
public abstract class Vehicle : BaseAI
{
	[System.Serializable]
	public class DamageEffect
	{
		public GameObject parentGO;
		public Transform parentTrans;
		public ParticleSystem[] system;
		/// <summary>
		/// Since when hp level is less than this value, emission begins.
		/// </summary>
		public float hpLvlToActivate = 0.5f;
		/// <summary>
		/// True while emission is enabled.
		/// </summary>
		private bool isActive;

		/// <summary>
		/// Indictaes emission state.
		/// </summary>
		public bool IsActive
		{ get { return isActive; } }

		public void OnGotHit(float hpLvl)
		{
			// hpLvl is current divided by max. With the 0.5 threshold, 4 hp of 10 gives 0.4 and
			// turns emission on. Later hits don't switch it on again.
			if (hpLvlToActivate > hpLvl && !isActive)
			{
				SetEmission(true);
			}
		}

		public void OnDeath()
		{
			SetEmission(false);

			// Unparenting keeps the effect from being destroyed together with the vehicle a moment
			// later. It is removed 5 s after that.
			if (parentTrans)
				parentTrans.parent = null;

			if (parentGO)
				Destroy(parentGO, 5);
		}

		public void SetEmission(bool to)
		{
			isActive = to;
			foreach(ParticleSystem psys in system)
				psys.enableEmission = isActive;
		}
	}

	/// <summary>
	/// Lowers of the center of mass. Therefore Rigidbody won't tilt over.
	/// </summary>
	public Transform centerOfMass;
	public Transform deathParticle;
	public Explosion deathExplosion;

	/// <summary>
	/// Handles damage effect (engine and other damage) particles and emission.
	/// </summary>
	public DamageEffect dmgEffect = new DamageEffect();

	protected override void InStart()
	{
		base.InStart();

		if (centerOfMass)
			myRigidbody.centerOfMass = centerOfMass.localPosition;
	}

	public override void GotHit(float dmg, Ray ray)
	{
		base.GotHit (dmg, ray);

		// Checked again after the base call, because that call can end in Death. This keeps the
		// smoke from being re-enabled after BeforeDeath stopped it.
		if (isAlive)
			dmgEffect.OnGotHit(hp.Level);
	}

	protected override void Death()
	{
		// Set before the explosion, so hits that the explosion routes back to this vehicle's own
		// HitColliders are ignored.
		isAlive = false;
		BeforeDeath();

		if (deathParticle)
			Instantiate(deathParticle, myTrans.position, myTrans.rotation);

		Explosion.CreateExplosion(myTrans.position, deathExplosion);
		Destroy(gameObject);
	}

	protected override void BeforeDeath()
	{
		base.BeforeDeath();
		dmgEffect.OnDeath();
	}
}
