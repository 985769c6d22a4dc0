/*
 * Base for the player's guns. Shoot enforces a minimum time between shots. When a shot is allowed,
 * it spawns a projectile with rolled damage and penetration, random scatter and a five-second
 * lifetime, plus a shot sound and a muzzle flash. Subclasses hook in through Shoot,
 * CreateProjectile or GetLoadLevel, and learn from Shoot's return value whether a shot fired.
 * Player reads aimPos, aimFOV and GetLoadLevel for the camera and HUD.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public enum ShootClipMode
	{ Additive, Override }

	/// <summary>
	/// Visible graphics to disable/enable whe switching weapon.
	/// </summary>
	public Renderer[] graphics;
	public Transform prjPrefab;
	public Transform prjStart;
	public Muzzleflash muzzleflash;
	/// <summary>
	/// Position for center of camera. Interpolates smoothly.
	/// </summary>
	public Transform aimPos;
	public AudioSource soundSource;
	public AudioClip shootClip;
	[SerializeField]
	private ShootClipMode shootClipMode = ShootClipMode.Override;
	/// <summary>
	/// Camera FOV when aiming.
	/// </summary>
	public float aimFOV = 30;
	/// <summary>
	/// How long to pass between shots in seconds.
	/// </summary>
	public float interval = 0.2f;
	/// <summary>
	/// Accuracy. 0 - good to 5 - bad.
	/// </summary>
	public float scatter = 2f;
	/// <summary>
	/// Projectile start speed. It slows down after.
	/// </summary>
	public float speed = 300;
	/// <summary>
	/// Damage to use, when hits a target.
	/// </summary>
	public MinMax damage = new MinMax(5, 10);
	/// <summary>
	/// Armor to bit, when hits a target. Can cause getting off from target.
	/// </summary>
	public MinMax penetration = new MinMax(5, 10);

	/// <summary>
	/// Starts far in the past, so the first Shoot passes the interval check at once for any
	/// interval under 100 s.
	/// </summary>
	protected float lastShotTime = -100;

	public virtual bool Shoot()
	{
		// With interval 0.2 and the last shot at 1.0, calls before 1.2 are refused; 1.2 itself is
		// allowed.
		if (Time.time - lastShotTime < interval) return false;
		lastShotTime = Time.time;

		CreateProjectile(prjStart, muzzleflash);

		return true;
	}

	/// <summary>
	/// Creates specified prefab in prjPrefab at prjStart position with rotation, gives Projectile parameters:
	///  spead, random damage from min to max, random penetration from min to max,
	/// and rotates it randomly using scatter as maximum angles.
	/// Also calls PlayClip (with Override mode), then calls muzzleflash.Play() functions.
	/// </summary>
	protected virtual void CreateProjectile(Transform prjStart, Muzzleflash muzzleflash)
	{
		Transform ammo = (Transform) Instantiate(prjPrefab, prjStart.position, prjStart.rotation);
		ammo.GetComponent<Projectile>().Init(speed, damage.Rnd(), penetration.Rnd());
		// Each axis gets its own roll within ±scatter degrees, so scatter 2 can turn a shot up to
		// 2° on each axis.
		ammo.Rotate(Random.Range(-scatter, scatter), Random.Range(-scatter, scatter), Random.Range(-scatter, scatter));
		// Projectiles that hit nothing are removed after 5 s.
		Destroy(ammo.gameObject, 5);

		PlayClip(shootClip, ShootClipMode.Override);

		if (muzzleflash != null)
		{
			muzzleflash.Play();
		}
	}

	/// <summary>
	/// Returns the remaining part of the interval since the last shot, from 1 down to 0.
	/// </summary>
	public virtual float GetLoadLevel()
	{
		// Gives 1 right after a shot and 0 once the interval has passed. With interval 0.2, 0.05 s
		// after a shot gives (0.2 - 0.05) / 0.2 = 0.75.
		return Mathf.Clamp01((interval - Time.time + lastShotTime) / interval);
	}

	/// <summary>
	/// Plays clip on soundSource speaker.
	/// </summary>
	/// <param name="clip">
	/// Which sound clip to play.
	/// </param>
	/// <param name="mode">
	/// Additive (overlaping) or Override (stop old clip, play new).
	/// </param>
	public void PlayClip(AudioClip clip, ShootClipMode mode)
	{
		if (soundSource != null && clip != null)
		{
			// The choice comes from the mode argument. Additive layers clips with PlayOneShot, so
			// overlapping shots all sound. Override swaps the source's clip and restarts it, which
			// cuts off the previous sound.
			if (mode == ShootClipMode.Additive)
			{
				soundSource.PlayOneShot(clip);
			}
			else if (mode == ShootClipMode.Override)
			{
				soundSource.clip = clip;
				soundSource.Play();
			}
		}
	}

	/// <summary>
	/// Enables / disables weapon graphics and visibility.
	/// </summary>
	public virtual void SetVisible(bool to)
	{
		// Only renderers change; the weapon's GameObject stays active and keeps updating.
		foreach (Renderer r in graphics)
			r.enabled = to;
	}
}
