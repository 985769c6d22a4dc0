/*
 * Runs the player's stationary gun position. Mouse input sets clamped aim angles: the weapon
 * follows them directly and the camera trails them. Fire1 shoots the current weapon, Fire2 zooms
 * and number keys switch weapons. Damage drains health until death ends the game. The static p,
 * IsAlive and Position let other scripts reach the player without a reference. They are set in
 * Awake, before any Start runs. The Rotation and Weapons helpers are driven from Update, which
 * does nothing while paused or after death.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public static Player p;
	public static bool IsAlive = true;
	public static Vector3 Position;

	[System.Serializable]
	public class Rotation
	{
		/// <summary>
		/// Camera holder, rotated smoothly towards aim angles.
		/// </summary>
		public Transform cameraHolder;
		/// <summary>
		/// Camera, moved towards aim position.
		/// </summary>
		public Transform cameraTrans;
		/// <summary>
		/// Weapon holder, rotated directly by user input.
		/// </summary>
		public Transform weaponTrans;
		/// <summary>
		/// Top / bottom limit. X is min.
		/// </summary>
		public MinMax xAxis = new MinMax(-60, 10);
		/// <summary>
		/// Strafe limit. X is min.
		/// </summary>
		public MinMax yAxis = new MinMax(-60, 60);
		/// <summary>
		/// How fast to rotate camera.
		/// </summary>
		public float sensetivity = 50;
		/// <summary>
		/// Camera rotation interpolation factor.
		/// </summary>
		public float cameraSpeed = 50;
		/// <summary>
		/// How fast to switch position to aim.
		/// </summary>
		public float aimSpeed = 5;
		/// <summary>
		/// How fast to rotate around Y axis relatively by user input.
		/// </summary>
		public float cameraRotDivisor = 5;
		/// <summary>
		/// Rotation in X axis.
		/// </summary>
		private float X;
		/// <summary>
		/// Rotation in Y axis.
		/// </summary>
		private float Y;

		public void Update()
		{
			// X and Y build up across frames and are clamped each time. Mouse Y is subtracted, so
			// moving the mouse up gives a negative X, which pitches upward.
			X = xAxis.Clamp(X - Input.GetAxis("Mouse Y") * sensetivity);
			Y = yAxis.Clamp(Y + Input.GetAxis("Mouse X") * sensetivity);

			weaponTrans.localEulerAngles = new Vector3(X, Y, 0);

			// Outside aim mode the camera holder turns only Y / cameraRotDivisor: Y 30 with
			// divisor 5 turns it 6°. While aiming it turns the full 30° and lines up with the
			// weapon.
			float d = cameraRotDivisor;
			if (Weapons.isAiming) d = 1;

			// The factor is cameraSpeed per second, so the holder trails the target smoothly.
			cameraHolder.localEulerAngles = new Vector3(
				Mathf.LerpAngle(cameraHolder.localEulerAngles.x, X, cameraSpeed * Time.deltaTime),
				Mathf.LerpAngle(cameraHolder.localEulerAngles.y, Y / d, cameraSpeed * Time.deltaTime),
				0);
		}

		public void SetAiming(Vector3 camPos)
		{
			// aimSpeed is per second, so the camera moves part of the way to camPos each frame.
			cameraTrans.localPosition = Vector3.Lerp (cameraTrans.localPosition, camPos, aimSpeed * Time.deltaTime);
		}
	}

	[System.Serializable]
	public class Weapons
	{
		/// <summary>
		/// Static so that Rotation can read the aiming state without a reference.
		/// </summary>
		public static bool isAiming = false;
		public Camera camera;
		public int currWeapon;
		public Weapon[] weapon;
		/// <summary>
		/// How fast to change camera FOV to aim mode.
		/// </summary>
		public float fovChangeSpeed = 10f;
		/// <summary>
		/// Default camera FOV.
		/// </summary>
		public int defaultFOV = 60;

		public void Init()
		{
			// Every weapon object is activated and only its renderers are hidden. Hidden weapons
			// keep running their own updates, so a Minigun still cools down while unselected.
			for (int c = 0; c < weapon.Length; c++)
			{
				weapon[c].gameObject.SetActiveRecursively(true);
				weapon[c].SetVisible(false);
			}

			weapon[currWeapon].SetVisible(true);
			HUD.hud.wpnPanels.OnWeaponSwitched(currWeapon);
		}

		public void Update()
		{
			// Shoot is tried on every frame the button is held. The weapon's own interval decides
			// whether a shot fires.
			if (Input.GetButton("Fire1"))
				weapon[currWeapon].Shoot();

			isAiming = Input.GetButton("Fire2");
			if (isAiming)
			{
				camera.fov = Mathf.Lerp(camera.fov, weapon[currWeapon].aimFOV, fovChangeSpeed * Time.deltaTime);
				Player.p.rotation.SetAiming(weapon[currWeapon].aimPos.localPosition);
			}
			else
			{
				camera.fov = Mathf.Lerp(camera.fov, defaultFOV, fovChangeSpeed * Time.deltaTime);
				Player.p.rotation.SetAiming(Vector3.zero);
			}

			// Keys 1 to 9 select weapons 0 to 8. Weapons past the ninth can't be chosen by key.
			for (int c = 0; c < Mathf.Min(weapon.Length, 9); c++)
			{
				// The key name is built from the index: c = 2 checks "3".
				if (Input.GetKeyDown((c + 1)+""))
					SwitchToWeapon(c);
			}


			for (int c = 0; c < weapon.Length; c++)
			{
				// HUD panels are indexed by weapon, so the HUD needs at least as many panels as
				// there are weapons.
				HUD.hud.wpnPanels.panel[c].SetLevel(weapon[c].GetLoadLevel());
			}
		}

		private void SwitchToWeapon(int i)
		{
			if (currWeapon == i) return;

			weapon[currWeapon].SetVisible(false);
			currWeapon = i;
			weapon[currWeapon].SetVisible(true);

			HUD.hud.wpnPanels.OnWeaponSwitched(currWeapon);
		}
	}

	[SerializeField]
	private Rotation rotation = new Rotation();
	[SerializeField]
	private Weapons weapons = new Weapons();
	public Thing.HP hp = new Thing.HP();

	void Awake()
	{
		p = this;
		// Captured once, which is the point tanks aim at.
		Position = transform.position;
		IsAlive = true;
		hp.Init();
	}

	// Use this for initialization
	void Start ()
	{
		weapons.Init();
	}

	void Update()
	{
		// A deltaTime of 0 means the game is paused. A dead player gets no input handling.
		if (Time.deltaTime == 0f || !IsAlive) return;

		rotation.Update();
		weapons.Update();

		// toggle cursor lock
		if (Input.GetKeyDown(KeyCode.LeftControl))
			Screen.lockCursor = !Screen.lockCursor;
	}

	public void Damage(float dmg)
	{
		// Damage is scaled by difficulty: 5 with DamageMod 2 removes 10 hp. HP.GotHit returns
		// false once health reaches 0.
		if (!hp.GotHit(dmg * Game.Difficulty.diff.DamageMod))
			PlayerDeath();

		// The HUD updates even on the killing hit.
		HUD.hud.playerHP.GotHit (hp.Level);
	}

	private void PlayerDeath()
	{
		// Hits can keep arriving after death, so this guard makes the lose event fire only once.
		if (IsAlive)
		{
			IsAlive = false;
			Game.game.winLose.OnWinLose(false);
			Screen.lockCursor = false;
		}
	}
}
