/*
 * Drives a tank to a random point in the attack area while its turret slowly turns toward the
 * player and fires at them. The turret stores the player position once in Init and starts an
 * endless firing coroutine on the tank. The tank's InUpdate rotates the turret every frame. When
 * the tank reaches the attack area it stops, and the turret switches to the shorter firing
 * interval.
 */
using UnityEngine;
using System.Collections;

public class Tank : Vehicle
{
	[System.Serializable]
	public class Turret
	{
		/// <summary>
		/// Turret direction.
		/// </summary>
		public Transform trans;
		/// <summary>
		/// Projectile prefab.
		/// </summary>
		public Transform prjPrefab;
		/// <summary>
		/// Fire end.
		/// </summary>
		public Transform prjStart;
		/// <summary>
		/// Shootout sound.
		/// </summary>
		public AudioClip shootClip;
		/// <summary>
		/// Indicates whether the tank has entered the attack area.
		/// </summary>
		[System.NonSerialized]
		public bool inAttackArea;
		/// <summary>
		/// Projectile damage.
		/// </summary>
		public float damage = 10f;
		/// <summary>
		/// Projectile speed.
		/// </summary>
		public float speed = 2f;
		/// <summary>
		/// Delay interval between shots in seconds.
		/// </summary>
		public MinMax shootIntervalOnMove = new MinMax(5f, 10f);
		/// <summary>
		/// Delay interval between shots in seconds when in attack area.
		/// </summary>
		public MinMax shootInterval = new MinMax(2f, 5f);
		/// <summary>
		/// Player position taken on Init.
		/// </summary>
		private Vector3 playerPos;

		/// <summary>
		/// Turret is a plain serialized class and cannot start coroutines itself, so it borrows the
		/// tank's MonoBehaviour. The firing loop therefore ends when the tank's object is
		/// destroyed.
		/// </summary>
		public void Init(MonoBehaviour script)
		{
			// Player.Position is only set in Player.Awake, so the turret aims at a fixed point and
			// never follows later movement.
			playerPos = Player.Position;
			script.StartCoroutine(Shoot());
		}

		public void Update()
		{
			// The turret turns at most 0.01 degree per call, so it tracks very slowly. Projectiles
			// also receive playerPos directly in CreateProjectile.
			trans.rotation = Quaternion.RotateTowards (trans.rotation, Quaternion.LookRotation(playerPos - trans.position), 0.01f);
		}

		IEnumerator Shoot()
		{
			// initial delay
			yield return new WaitForSeconds(shootIntervalOnMove.Rnd());

			while (true)
			{
				// inAttackArea is read before each wait, so arriving in the attack area shortens
				// the interval from the next shot on.
				if (inAttackArea)
					yield return new WaitForSeconds(shootInterval.Rnd());
				else yield return new WaitForSeconds(shootIntervalOnMove.Rnd());

				CreateProjectile();
			}
		}

		protected virtual void CreateProjectile()
		{
			Transform ammo = (Transform)Instantiate(prjPrefab, prjStart.position, prjStart.rotation);
			ammo.GetComponent<EnemyProjectile>().Init(speed, damage, playerPos);

			if (shootClip)
				AudioSource.PlayClipAtPoint(shootClip, prjStart.position);
		}
	}

	public Turret turret = new Turret();

	protected override void InStart()
	{
		base.InStart();

		// select random attack area as target point
		targetPosition = Game.game.areas.attack.GetRndPos();
		
		turret.Init(this);
	}

	protected override void InUpdate()
	{
		base.InUpdate();

		turret.Update();
	}

	/// <summary>
	/// Entered attack area. Stops and notifies turret.
	/// </summary>
	protected override void OnEnterAttackArea()
	{
		// A speedMod of 0 halts movement while leaving targetPosition unchanged.
		speedMod = 0;
		anim.Stop("Move");
		turret.inAttackArea = true;
	}

	protected override void OnEnterSpawnArea()
	{
		// do nothing
	}
}
