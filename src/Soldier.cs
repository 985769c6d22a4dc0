/*
 * An enemy soldier that walks to a random point inside the attack area, then stops, faces the
 * area's centre and shoots the player at random intervals. A hit passes its damage to hp, and when
 * hp reports no health left the soldier turns back along the shot and dies.
 */
using UnityEngine;
using System.Collections;

public class Soldier : BaseAI
{
	[System.Serializable]
	public class Weapon
	{
		public ParticleSystem shootParticle; // Bullets effect used in Shoot()

		public AudioClip shootSound; // AudioClip used in Shoot()

		Soldier soldier;

		public float damage = 1;
		public MinMax interval = new MinMax(1, 3); // Cooldown in seconds

		public void StartShooting(Soldier soldier)
		{
			this.soldier = soldier;
			soldier.StartCoroutine(Shoot());
		}

		System.Collections.IEnumerator Shoot()
		{
			while (true)
			{
				soldier.anim.Play("Shoot");
				Player.p.Damage(damage);
				AudioSource.PlayClipAtPoint(shootSound, soldier.myTrans.position);
				shootParticle.Emit(1); // Emit = show particle effect
				// The coroutine is started on this Soldier, so it ends when Death destroys the
				// component.
				yield return new WaitForSeconds(interval.Rnd());
			}
		}
	}

	[System.Serializable]
	public class Parachute
	{
		public GameObject parachuteGO;

		public void SetVisible(bool to)
		{
			// Toggles only when the object exists and its active state differs.
			if (parachuteGO != null && parachuteGO.active != to)
			{
				parachuteGO.SetActiveRecursively(to);
			}
		}
	}

	public Weapon weapon = new Weapon();

	protected override void InStart()
	{
		base.InStart();
		targetPosition = Game.game.areas.attack.GetRndPos();
	}

	protected override void OnEnterAttackArea()
	{
		speedMod = 0;

		myTrans.forward = Game.game.areas.attack.GetExactDir(myTrans.position);

		weapon.StartShooting(this);
	}

	protected override void OnEnterSpawnArea()
	{ }

	public override void GotHit(float dmg, Ray ray)
	{
		// Guards against a second death, which would again remove the soldier from the enemy count
		// and add its score.
		if (!isAlive)
		{ return; }

		if(!hp.GotHit(dmg))
		{
			isAlive = false;
			// Faces back along the shot, toward where it came from, ignoring height.
			myTrans.forward = -new Vector3(ray.direction.x, 0, ray.direction.z);
			Death();
		}
	}

	protected override void Death()
	{
		BeforeDeath();

		// Without a death animation the GameObject is not destroyed here, and only the Rigidbody
		// and this script are removed; with one, the colliders are turned off first so the body
		// takes no hits during the 2 seconds before removal.
		if (anim != null && deathAnimName.Length > 0)
		{
			foreach(Collider col in hitColliders)
			{
				col.enabled = false;
			}

			anim.Play(deathAnimName[Random.Range(0, deathAnimName.Length)]);

			Destroy(myTrans.gameObject, 2);
		}

		Destroy(myRigidbody);

		Destroy(this);
	}
}
