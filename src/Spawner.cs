/*
 * Drops a randomly sized batch of troops one by one at a fixed point, then tells the truck that
 * started it to return to full speed. The troop count is rolled once in Start. StartSpawn runs the
 * spawning coroutine at most once per spawner. Each pass instantiates a troop, waits a delay
 * scaled by difficulty, and lowers toSpawn. It stops when toSpawn reaches zero or the player dies,
 * and then calls Truck.SpawnerEnd.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Which prefab to create when spawning.
	/// </summary>
	public Transform troopToSpawn;
	/// <summary>
	/// Where to spawn troops.
	/// </summary>
	public Transform spawnPos;
	/// <summary>
	/// Delay in seconds between spawning troops.
	/// </summary>
	public float spawnRate = 1f;
	/// <summary>
	/// How many enemies to spawn.
	/// </summary>
	public MinMax spawnAmount = new MinMax(5f, 10f);
	private bool spawned;
	/// <summary>
	/// How many enemies remain to spawn. Can not be set from editor.
	/// </summary>
	[System.NonSerialized]
	public int toSpawn;

	// Use this for initialization
	void Start ()
	{
		// The cast truncates, so a roll of 7.8 gives 7 troops.
		toSpawn = (int) spawnAmount.Rnd();
	}

	/// <summary>
	/// Starts coroutine.
	/// </summary>
	/// <param name="truck">
	/// A reference for Truck class to enable movement when spawning ended.
	/// </param>
	public virtual void StartSpawn(Truck truck)
	{
		if (spawned) return;
		StartCoroutine(Spawn(truck));
	}

	/// <summary>
	/// Spawns enemy troops.
	/// </summary>
	/// <param name="truck">
	/// A reference for Truck class.
	/// </param>
	IEnumerator Spawn(Truck truck)
	{
		spawned = true;
		// The loop also ends when the player dies, and SpawnerEnd is still called in that case.
		while (toSpawn > 0 && Player.IsAlive)
		{
			Instantiate(troopToSpawn, spawnPos.position, spawnPos.rotation);
			// A higher SpeedMod shortens the wait: spawnRate 1 with SpeedMod 2 gives 0.5 s.
			// toSpawn drops only after the wait, so a troop still counts toward Truck.ScoreWorth
			// until its delay ends.
			yield return new WaitForSeconds(spawnRate / Game.Difficulty.diff.SpeedMod);
			toSpawn--;
		}
		truck.SpawnerEnd();
	}
}
