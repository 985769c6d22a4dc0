/*
 * Flies a plane straight ahead forever until hits push its health below the damage-effect
 * threshold. From then on it follows a scripted dive that spins faster every frame. Touching the
 * player damages the player and destroys the plane, and any collision while diving destroys it
 * too. Attack and spawn areas are ignored.
 */
using UnityEngine;

/// <summary>
/// Airplane flies forward and starts falling down when damaged enough.
/// </summary>
public class Airplane : Vehicle
{
	/// <summary>
	/// Reference to Spawner component.
	/// </summary>
	public Spawner spawner;
	/// <summary>
	/// Animation names to play during flight.
	/// </summary>
	public string[] flightAnimName;
	/// <summary>
	///  If true the airplane falling down.
	/// </summary>
	protected bool isFalling;
	/// <summary>
	/// How many damage it make to player on touch.
	/// </summary>
	public float dmgToPlayer = 5f;
	/// <summary>
	/// Controls rotation direction.
	/// </summary>
	protected int fallingRotMod = 1;

	protected override void InStart ()
	{
		base.InStart();

		// target position is far away in the forward direction.
		// it will be never be reached.
		targetPosition = myTrans.position + myTrans.forward * 5000;
		
		blockVerticalRot = false;
	}

	public override void GotHit(float dmg, Ray ray)
	{
		// Hits after death are ignored, so a destroyed plane never starts falling.
		if (!isAlive) return;
		// The base call runs first so that dmgEffect has already seen the new hp level when
		// IsActive is checked below.
		base.GotHit(dmg, ray);

		// if not falling and damage effect is active - activates falling
		if (!isFalling && dmgEffect.IsActive)
		{
			// use hardcoded rotation instead
			rotateTowardsTarget = false;

			// if the rnd value is bigger than half, change the rotation direction
			if (Random.value > 0.5f)
				fallingRotMod = -1;

			isFalling = true;
		}
	}

	protected override void InUpdate()
	{
		base.InUpdate();

		if (isFalling)
		{
			// increase speed for faster fall
			speedMod += speed / 10;

			// speedMod grows by speed/10 once per frame, not per second, so the spin speeds up
			// with frame count: speed 1 adds 0.1 each frame.
			float s = speed * speedMod * Game.Difficulty.diff.SpeedMod;

			// rotate the airplane
			myTrans.eulerAngles += Vector3.right * s / 2;
			// Pitch changes by half of s each frame and roll by s, in the direction rolled once in
			// GotHit.
			myTrans.localEulerAngles += Vector3.forward * s * fallingRotMod;
		}
	}

	protected override void OtherTags(string colTag)
	{
		if (colTag == "Player")
		{
			Player.p.Damage(dmgToPlayer);
			Death();
		}
	}

	/// <summary>
	/// OtherTags may already have killed the plane on player contact, and the isAlive check then
	/// stops a second Death call.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		OtherTags(col.collider.tag);

		// if falling and alive - explode.
		if (isFalling && isAlive) Death();
	}

	protected override void OnEnterAttackArea()
	{
		// do nothing
	}

	protected override void OnEnterSpawnArea()
	{
		// do nothing
	}
}
