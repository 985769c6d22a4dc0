/*
 * Plays hit effects through the static ParticleManager.manager, where each ParticleType has one
 * shared particle system. Create moves that system to the hit point, aims it along dir and tells
 * it to emit. Create without a type uses Sand.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	public static ParticleManager manager;

	public enum ParticleType
	{
		Sand,
		Bloody,
		Armor,
	}

	[SerializeField]
	ParSys sandHit;
	[SerializeField]
	ParSys bloody;
	[SerializeField]
	ParSys armorHit;

	void Awake()
	{
		manager = this;
	}

	public void Create(Vector3 pos, Vector3 dir, ParticleType type)
	{
		switch (type)
		{
			case ParticleType.Sand:
				sandHit.Emit(pos, dir);
				break;
			case ParticleType.Bloody:
				bloody.Emit(pos, dir);
				break;
			case ParticleType.Armor:
				armorHit.Emit(pos, dir);
				break;
			default :
				break;
		}
	}

	public void Create(Vector3 pos, Vector3 dir)
	{
		Create(pos, dir, ParticleType.Sand);
	}

	[System.Serializable]
	class ParSys
	{
		public Transform trans;
		public ParticleSystem system;

		public MinMax particlesCount = new MinMax(10, 20);

		public void Emit(Vector3 pos, Vector3 dir)
		{
			trans.position = pos;
			trans.forward = dir;
			// The random count between 10 and 20 is truncated to an int.
			system.Emit((int)particlesCount.Rnd());
		}
	}
}
