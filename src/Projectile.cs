/*
 * Moves a player projectile by casting a ray ahead each frame, and decides what happens on impact:
 * penetrate and damage, ricochet and keep flying, or stop. Weapon.CreateProjectile calls Init with
 * speed, damage and penetration. LateUpdate casts a ray as long as this frame's step, then slows,
 * moves and pitches the projectile. Penetration weakens as speed drops, and armour effectively
 * grows with impact angle, so glancing or slow shots bounce off.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public LayerMask hitLayer;
	public Transform myTrans;
	/// <summary>
	/// Damage applied on penetration.
	/// </summary>
	protected float damage;
	/// <summary>
	/// Penetration value compared against armor.
	/// </summary>
	protected float penetration;
	/// <summary>
	/// This is the last raycast result. CreateParticle, Ricochete and ApplyDamage all read it, so
	/// they only make sense right after a hit in Raycast.
	/// </summary>
	protected RaycastHit hit;
	protected float speed = 1;
	protected float startSpeed;
	protected bool particlesOnRicochete = true;

	public void Init(float speed, float damage, float penetration)
	{
		this.speed = speed;
		startSpeed = speed;
		this.damage = damage;
		this.penetration = penetration;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// don't do anything if paused
		if (Time.deltaTime == 0f) return;

		// The ray is cast before moving, at the length of the coming step, so nothing between the
		// old and new positions is skipped.
		Raycast(speed);
		// Speed is units per frame and shrinks by a deltaTime fraction each frame: 300 at
		// deltaTime 0.02 becomes 294. It never goes below 2, and a slower speed is raised to 2.
		speed = Mathf.Max(speed - speed * Time.deltaTime, 2);
		myTrans.position += (myTrans.forward * speed);
		// Speed only falls from startSpeed, so the ratio is normally at least 1. The cap then
		// makes this a steady 0.1° downward pitch per frame.
		myTrans.eulerAngles += Vector3.right * Mathf.Min(startSpeed / speed, 0.1f);		// curve effect
	}

	/// <summary>
	/// Armour is divided by the cosine of the angle between the reversed flight direction and the
	/// surface normal. Penetration is scaled by the fraction of start speed left. For example,
	/// armour 4 at 60° becomes 8, and penetration 10 at half speed is 5, so the shot fails. Speed
	/// is then multiplied by the cosine, halving it, and since 60° is over 45° the projectile
	/// reflects and survives. At 45° or less, or after a penetration, it is destroyed. A hit
	/// without a HitCollider always stops it.
	/// </summary>
	protected void Raycast(float distance)
	{
		// cast a ray
		// if anything hit:
		if (Physics.Raycast(myTrans.position, myTrans.forward, out hit, distance, hitLayer))
		{
			// search for a HitCollider component
			HitCollider hitCol = (HitCollider) hit.collider.GetComponent(typeof(HitCollider));
			// if found (also if it is reached a hard thing like a container or rock)
			if (hitCol != null)
			{
				// get a ricochete chance based on a surface angle
				float angle = Vector3.Angle(-myTrans.forward, hit.normal);
				// to recalculate penetration value
				float cosine = Mathf.Cos(Mathf.Deg2Rad * angle);

				// recalculate penetration since projectile entered inclined surface
				float calcPen = hitCol.GetArmor() / cosine;

				// if penetraion value is less than this chance > reflect ray
				if (penetration * (speed / startSpeed) > calcPen)
				{
					// penetration - make damage
					CreateParticle(hitCol);
					// Runs after CreateParticle, so for ExplosivePrj the blast damage lands before
					// this direct hit.
					ApplyDamage(hitCol);

					// draw decal on surface
					DecalSystem.CreateDecal(hit);
				}

				else
				{
					// Ricochete.
					// recalculate speed based on the angle
					speed *= cosine;
					if (particlesOnRicochete)
						CreateParticle(hitCol);
					
					// if angle is bigger than this, reflect the ray and keep flying
					if (angle > 45f)
					{
						Ricochete();
						// Returning skips the Destroy below. The next frame's ray starts along the
						// reflected direction.
						return;
					}
				}
			}
			else
			{
				// surface is soft skip effect, play particles & ricochete
				CreateParticle(null);

				// draw decal on surface
				DecalSystem.CreateDecal(hit);
			}

			// destroy projectile
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Invokes different particle and sound effect onto hit position.
	/// </summary>
	protected virtual void CreateParticle(HitCollider hitCol)
	{
		// create sound and particle effect
		if (hitCol != null)
		{
			ParticleManager.manager.Create(hit.point, hit.normal, hitCol.pType);
		}
		else ParticleManager.manager.Create(hit.point, hit.normal);
	}

	protected void Ricochete()
	{
		myTrans.forward = Vector3.Reflect(myTrans.forward, hit.normal);
		// Each axis gets an extra random turn. The int overload excludes the top value, so the
		// range is -20 to 19 degrees.
		myTrans.Rotate(Random.Range(-20, 20), Random.Range(-20, 20), Random.Range(-20, 20));
	}

	protected void ApplyDamage(HitCollider hitCol)
	{
		hitCol.GotHit(damage, new Ray(hit.point, myTrans.forward));
	}
}
