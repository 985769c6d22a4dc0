// The rules the jobs rest on: projectile armour, explosion force, trigger entry and the wave choice.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks combat rules by placing enemies and projectiles directly, then reading hit points, score
/// and enemy counts after waits. All tests but the wave test turn random waves off.
/// </summary>
public class RuleTests
{
	static Projectile Shot(Vector3 from, Vector3 direction, float penetration)
	{
		// Each shot copies the rifle's projectile prefab, aimed along the direction, with fixed
		// values apart from penetration.
		Transform prefab = Play.Get<Weapon>("Rifle").prjPrefab;
		Projectile p = ((Transform)Object.Instantiate(prefab, from, Quaternion.LookRotation(direction))).GetComponent<Projectile>();
		p.Init(20, 7, penetration);
		return p;
	}

	[Fact]
	public void Projectile_PenetratesWeakArmourStopsOnStrongAndRicochetsAbove45Degrees()
	{
		Play.Battle();
		Tank tank = Play.Spawn<Tank>(Game.game.enemies.tank.prefab[0], 0, 0, 20);
		Vector3 glancing = new Vector3(.5f, 0, .866f);
		// There are three shots at one tank: strong straight on, weak straight on, and weak about
		// 30 degrees off the z axis.
		Projectile through = Shot(new Vector3(0, 1, 10), Vector3.forward, 100);
		Projectile stopped = Shot(new Vector3(.5f, 1, 10), Vector3.forward, .5f);
		Projectile bounced = Shot(new Vector3(-1.5f, 1, 20) - glancing * 10, glancing, .5f);
		Play.Run("wait 1");
		Assert.Equal(93, tank.hp.Current);
		Assert.False(through);
		Assert.False(stopped);
		Assert.True(bounced);
		// The bounced shot survives and now heads toward negative x.
		Assert.True(bounced.transform.forward.x < 0);
	}

	[Fact]
	public void Explosion_DamagesOnlyWhereTheForceBeatsTheArmour()
	{
		Play.Battle();
		Soldier s = Play.Spawn<Soldier>(Game.game.enemies.soldier.prefab[0], 0, 0, 80);
		Explosion.CreateExplosion(s.transform.position, 5, new MinMax(4, 4), new MinMax(.5f, .5f));
		// A force of 0.5 leaves the soldier at 10; a force of 6 drops it by 4, to 6.
		Assert.Equal(10, s.hp.Current);
		Explosion.CreateExplosion(s.transform.position, 5, new MinMax(4, 4), new MinMax(6, 6));
		Assert.Equal(6, s.hp.Current);
	}

	[Fact]
	public void BaseAI_ReactsOnceToEachTriggerItEnters()
	{
		Play.Battle();
		Soldier s = Play.Spawn<Soldier>(Game.game.enemies.soldier.prefab[0], 0, 0, 25);
		// A fixed interval makes the soldier's damage to the player predictable over the wait.
		s.weapon.interval = new MinMax(1, 1);
		Play.Run("wait 70");
		Assert.Equal(98, Player.p.hp.Current);
		Play.Spawn<Airplane>(Game.game.enemies.airplane.prefab[0], 0, 25, -40);
		Play.Run("wait 3");
		Assert.Equal("Score: 5", Play.Get<GUIText>("Score").text);
		Assert.Equal("Enemies: 1", Play.Enemies);
	}

	[Fact]
	public void Waves_SpawnTheTypeWithTheHighestRollUpToTheMaximum()
	{
		Play.Start(true);
		Game.Enemies e = Game.game.enemies;
		// Zero chance for the other three types leaves only airplanes, and the cap of 3 holds over
		// many 0.1 intervals.
		e.soldier.spawnChance = e.tank.spawnChance = e.truck.spawnChance = 0;
		Game.game.spawnManager.maxEnemies = 3;
		Game.game.spawnManager.spawnTime = new MinMax(.1f, .1f);
		Play.Run("wait 120");
		Assert.Equal(3, Engine.All<Airplane>().Count());
		Assert.Equal("Enemies: 3", Play.Enemies);
	}
}
