/*
 * Gives every destructible object a health pool and one way to die. GotHit subtracts damage, and
 * the hit that brings health to zero calls Death once. After that, isAlive blocks any further
 * hits. HP is a serialized helper that Player also uses. It must be initialised to max before
 * damage means anything.
 */
using UnityEngine;

/// <summary>
/// Base class for destructible things(walls, containers, tanks etc).
/// </summary>
public abstract class Thing : MonoBehaviour
{
	[System.Serializable]
	public class HP
	{
		/// <summary>
		/// Current HP level.
		/// </summary>
		private float current;

		public float max = 10;

		public float Current
		{ get { return current; } }

		/// <summary>
		/// Current HP level percent.
		/// </summary>
		public float Level
		{ get { return current / max; } }

		public void Init()
		{
			current = max;
		}

		/// <summary>
		/// Applies damage to Current. Stays clamped between 0 and max.
		/// </summary>
		/// <returns>
		/// True if still alive.
		/// </returns>
		public bool GotHit(float dmg)
		{
			// Health is clamped at 0: 3 hp hit for 5 ends at 0 and returns false. Every later hit
			// also returns false.
			current = Mathf.Max(current - dmg, 0);
			if (current == 0) return false;
			return true;
		}
	}
	/// <summary>
	/// Cached transform of this thing.
	/// </summary>
	public Transform myTrans;
	public HP hp = new HP();
	/// <summary>
	/// Initial check. Later prevnts recall of GotHit on already destroyed object.
	/// </summary>
	protected bool isAlive = true;
	
	private void Awake ()
	{
		// Fills health in Awake, before any Start code or hit can reach it.
		hp.Init();
		// raise this to prevent getting stuck.
		// also it is important to avoid NavMesObstacle issues.
		myTrans.position += Vector3.up * 0.01f;
	}

	/// <summary>
	/// Applies hp.GotHit(dmg) and activates Death if not.
	/// </summary>
	public virtual void GotHit(float dmg, Ray ray)
	{
		// Prevents a second Death when an explosion or more projectiles hit an object that is
		// already dying.
		if (!isAlive)
			return;
		if (!hp.GotHit(dmg))
			Death();
	}

	/// <summary>
	/// Destroys gameObject.
	/// </summary>
	protected virtual void Death ()
	{
		isAlive = false;
		Destroy(this.gameObject);
	}
}
