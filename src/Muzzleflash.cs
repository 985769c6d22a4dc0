/*
 * Plays a shot's smoke, flame and flash as three particle bursts. Each burst is gated by its own
 * percentage chance and sized by a random count.
 */
using UnityEngine;

public class Muzzleflash : MonoBehaviour
{	
	[System.Serializable]
	private class ParSys
	{
		/// <summary>
		/// Chance for particle to emit when Play() called.
		/// </summary>
		public int emitChance = 100;
		/// <summary>
		/// How many particles to emit when Play() called.
		/// </summary>
		public MinMax emitAmount = new MinMax(1, 1);
		public ParticleSystem particle;

		public void Play()
		{
			// The int overload returns 1 to 100, so emitChance 100 always emits, 0 never does, and
			// 30 emits about 30% of the time.
			if (emitChance < Random.Range(1, 101)) return;

			// The count is truncated: a roll of 2.7 emits 2 particles.
			particle.Emit((int)emitAmount.Rnd());
		}
	}

	/// <summary>
	/// Fire flashes.
	/// </summary>
	[SerializeField]
	private ParSys flame;
	/// <summary>
	/// Fire line when shoot.
	/// </summary>
	[SerializeField]
	private ParSys flash;
	/// <summary>
	/// Smoke when shoot.
	/// </summary>
	[SerializeField]
	private ParSys smoke;

	public void Play()
	{
		smoke.Play();
		flame.Play();
		flash.Play();
	}
}
