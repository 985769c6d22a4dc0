/*
 * Models a spinning-barrel gun whose fire rate follows barrel speed and which can overheat.
 * Holding fire spins the barrels up and adds heat with each shot. In LateUpdate the barrels
 * rotate, and unless fire was held this frame they slow and cool. The shot interval is then
 * recomputed from the spin rate. At 100 heat, firing stops for overHeatTime seconds. holdingShoot
 * is set in Shoot and cleared at the end of LateUpdate, so calls from Update mark the current
 * frame as held.
 */
using UnityEngine;

public class Minigun : Weapon
{
	[System.Serializable]
	private class Heating
	{
		public ParticleSystem overHeatParticle;
		public AudioClip overHeatSound;
		/// <summary>
		/// How fast to increase heat per shot.
		/// </summary>
		public float heatRate = 3;
		/// <summary>
		/// How fast to decrease heat per frame.
		/// </summary>
		public float coolRate = 4;
		/// <summary>
		/// Shooting is disabled when this true.
		/// </summary>
		[System.NonSerialized]
		public bool isOverHeat;
		/// <summary>
		/// Duration of overheat in seconds.
		/// </summary>
		public float overHeatTime = 2;
		/// <summary>
		/// 0 - 100
		/// </summary>
		private float currentHeat;
		/// <summary>
		/// Overheat ends when Time.time > than this.
		/// </summary>
		private float overHeatEnd;
		/// <summary>
		/// To play sounds.
		/// </summary>
		private Minigun minigun;

		/// <summary>
		/// Current heat. Scale 0 to 100.
		/// </summary>
		public float CurrentHeat
		{ get { return currentHeat; } }

		/// <summary>
		/// Saves minigun reference internally.
		/// </summary>
		public void Init(Minigun minigun)
		{
			this.minigun = minigun;
		}

		public void OnShot()
		{
			// Capped at 100. With heatRate 3, 33 shots from cold reach 99 and the 34th reaches
			// 100. No cooling happens in between while fire is held.
			currentHeat = Mathf.Min(currentHeat + heatRate, 100);
			if (currentHeat == 100)
			{
				// overheat begin
				isOverHeat = true;
				overHeatEnd = Time.time + overHeatTime;
				// activate smoke and glow from barrels
				overHeatParticle.enableEmission = true;
				minigun.PlayClip(overHeatSound, Weapon.ShootClipMode.Additive);
			}
		}
		
		public void Cooldown()
		{
			currentHeat = Mathf.Max(currentHeat - coolRate, 0);
			// Cooling continues during overheat, because Shoot returns before setting
			// holdingShoot. Emission stops once overHeatEnd has passed, even if heat is still
			// above 0.
			if (isOverHeat && Time.time > overHeatEnd)
			{
				// overheat is over
				overHeatParticle.enableEmission = false;
				isOverHeat = false;
			}
		}
	}

	/// <summary>
	/// Barrels mesh.
	/// </summary>
	public Transform barrels;
	[SerializeField]
	private Heating heating = new Heating();
	/// <summary>
	/// How fast to stop barrels rotation. This a real deceleration.
	/// </summary>
	public float stopForce = 15f;
	/// <summary>
	/// How fast to spin barrels. This is a real accelaration.
	/// </summary>
	public float rotationForce = 10f;
	/// <summary>
	/// Barrels spin speed in angles per second.
	/// </summary>
	public MinMax rotationSpeed = new MinMax(100, 2000);
	/// <summary>
	/// Angles per second
	/// </summary>
	private float rotationRate;
	private float shotsFired;
	/// <summary>
	/// If Shoot called - true. Used for rotation and heating off control.
	/// </summary>
	private bool holdingShoot;

	// Use this for initialization
	void Start ()
	{
		// Heating needs this reference to play its overheat sound through PlayClip.
		heating.Init(this);
	}

	void LateUpdate()
	{
		// don't do anything if paused
		if (Time.deltaTime == 0f) return;

		// spin barrels
		barrels.Rotate(0, -rotationRate * Time.deltaTime, 0);

		if (!holdingShoot)
		{
			// slow down
			rotationRate = Mathf.MoveTowards(rotationRate, rotationSpeed.min, Time.deltaTime * stopForce);
			// cool down
			heating.Cooldown();
		}

		// rotationRate is in degrees per second, so 2000 gives an interval of 0.03 s and 100 gives
		// 0.6 s. Weapon.Shoot and GetLoadLevel read this inherited field.
		interval = 60 / rotationRate;

		holdingShoot = false;	// end of frame. Indicate it's time to cooldown and slowly stop barrels.
	}

	/// <summary>
	/// Spins the barrels up on every call, even while overheated. rotationForce is the degrees per
	/// second gained per second held, so the default 10 raises 100°/s to 110°/s in one second.
	/// </summary>
	public override bool Shoot()
	{
		// get faster rotation speed
		rotationRate = Mathf.MoveTowards(rotationRate, rotationSpeed.max, Time.deltaTime * rotationForce);

		// don't allow to shoot on overheat.
		// also don't call Shoot() if you want to rotate barrels without shooting.
		if (heating.isOverHeat)
			return false;

		// shoot indicator
		holdingShoot = true;

		// holdingShoot is set before the interval check, so held frames between shots also block
		// cooling and slowing.
		bool s = base.Shoot();
		if (s)
		{
			// if shoot action was fired
			heating.OnShot ();
		}

		return s;
	}

	/// <summary>
	/// Returns heat value from 0 to 1.
	/// </summary>
	public override float GetLoadLevel()
	{
		// Heat replaces the reload fraction on the HUD: heat 75 shows as 0.75.
		return heating.CurrentHeat / 100;
	}
}
