/*
 * Drives a truck to a random spawn-area point. There it starts its Spawner, slows to 30% speed and
 * heads for a random exit point. The Spawner calls SpawnerEnd when it finishes, which restores
 * full speed.
 */
using UnityEngine;

/// <summary>
/// Truck moves towards spawn area. After reaching it slows down and spawns enemy troops.
/// </summary>
public class Truck : Vehicle
{
	/// <summary>
	/// Reference to spawner.
	/// </summary>
	public Spawner spawner;
	
	public override int ScoreWorth
	{
		get
		{
			// Each troop not yet spawned adds 5 points, so a truck with 3 waiting is worth its
			// base score plus 15. Killing the truck early pays more.
			return base.ScoreWorth + 5 * spawner.toSpawn;
		}
	}

	protected override void InStart()
	{
		base.InStart();

		// select random spawn area as target point
		targetPosition = Game.game.areas.spawn.GetRndPos();
	}
		
	protected override void OnEnterAttackArea()
	{
		// do nothing
	}

	protected override void OnEnterSpawnArea()
	{
		// start spawn
		spawner.StartSpawn(this);
		// move to random end point
		targetPosition = Game.game.enemies.truck.GetRndPoint().position;

		// slow down movement speed when deploying troops. later full speed again.
		speedMod = 0.3f;
	}

	/// <summary>
	/// Restores normal movement speed.
	/// </summary>
	public virtual void SpawnerEnd()
	{
		speedMod = 1;
	}
}
