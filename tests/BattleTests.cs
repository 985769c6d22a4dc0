// Jobs 8 to 24: the battle.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from Play.Battle or Play.Start(true), drives the game with Play.Run command
/// strings and then reads the objects' state directly.
/// </summary>
public class BattleTests
{
	[Fact]
	public void Job08_AimTurnsTheWeaponTheCameraTrailsAndFire2Zooms()
	{
		Play.Battle();
		Transform weapon = Play.Obj("WeaponHolder").transform, holder = Play.Obj("CameraHolder").transform;
		Play.Run("look 0.2 0.1");
		// A look of 0.2 across and 0.1 up is expected to give the weapon a yaw of 10 degrees and a
		// pitch of -5, which localEulerAngles shows as 355.
		Assert.Equal(10, weapon.localEulerAngles.y, 2);
		Assert.Equal(355, weapon.localEulerAngles.x, 2);
		// Right after the look, the holder has turned only part of the way, between 0.1 and 1.99
		// degrees; after the 120 waits below it has caught up with the weapon's 10.
		Assert.InRange(holder.localEulerAngles.y, .1f, 1.99f);
		Camera camera = Camera.main;
		Play.Run("hold Fire2");
		// The zoom is checked midway: the fov lies between 59 and 31 and the camera is short of z
		// 2.5, both of which it reaches after 120 waits.
		Assert.InRange(camera.fov, 31, 59);
		Assert.InRange(camera.transform.localPosition.z, .01f, 2.49f);
		Play.Run("wait 120");
		Assert.Equal(30, camera.fov, 1);
		Assert.Equal(2.5f, camera.transform.localPosition.z, 2);
		Assert.Equal(10, holder.localEulerAngles.y, 1);
		// Reading the flag first lets the test pass whichever way the cursor lock starts, since
		// LeftControl only has to flip it.
		bool locked = Screen.lockCursor;
		Play.Run("key LeftControl");
		Assert.Equal(!locked, Screen.lockCursor);
	}

	[Fact]
	public void Job09_RifleFiresAtItsIntervalWithSoundFlashAndReloadBar()
	{
		Play.Battle();
		// With a half-second interval, the 15 waits bring the bar to 0.45 to 0.5 with no second
		// flash, and the 20 waits after that give the second shot.
		Play.Get<Weapon>("Rifle").interval = .5f;
		ParticleSystem flash = Play.Get<ParticleSystem>("RifleMuzzle");
		Transform bar = Play.Obj("WeaponBar1").transform;
		Play.Run("hold Fire1");
		Assert.NotNull(Play.Obj("Bullet(Clone)"));
		Assert.Equal(1, flash.particleCount);
		AudioSource source = Play.Get<AudioSource>("Rifle");
		Assert.True(source.isPlaying);
		Assert.Equal("RifleShot", source.clip.name);
		Assert.Equal(1, bar.localScale.y);
		Play.Run("wait 15");
		Assert.InRange(bar.localScale.y, .45f, .5f);
		Assert.Equal(1, flash.particleCount);
		Play.Run("wait 20");
		Assert.Equal(2, flash.particleCount);
	}

	[Fact]
	public void Job10_NumberKeysShowOnlyTheChosenWeapon()
	{
		Play.Battle();
		// Key 2 picks the second weapon, the minigun: only its mesh renders, and its icon turns
		// green while the first icon goes back to white.
		Play.Run("key 2");
		Assert.True(Play.Get<Renderer>("MinigunMesh").enabled);
		Assert.False(Play.Get<Renderer>("RifleMesh").enabled);
		Assert.Equal(Color.green, Play.Get<GUITexture>("WeaponIcon2").color);
		Assert.Equal(Color.white, Play.Get<GUITexture>("WeaponIcon1").color);
	}

	[Fact]
	public void Job11_MinigunSpinsUpOverheatsWithLayeredSoundAndCools()
	{
		Play.Battle();
		ParticleSystem flash = Play.Get<ParticleSystem>("MinigunMuzzle"), smoke = Play.Get<ParticleSystem>("OverheatSmoke");
		Transform bar = Play.Obj("WeaponBar2").transform;
		Play.Run("key 2", "hold Fire1", "wait 30");
		// Spin-up is detected by the second 30 waits giving more flashes than the first 30, so the
		// fire rate must rise while Fire1 is held.
		int early = flash.particleCount;
		Play.Run("wait 30");
		Assert.True(flash.particleCount - early > early);
		Assert.InRange(bar.localScale.y, .01f, .99f);
		// Stepping one wait at a time, capped at 300, ends the loop as soon as the smoke starts
		// and still ends it if the smoke never does.
		for (int i = 0; i < 300 && !smoke.enableEmission; i++) Play.Run("wait 1");
		Assert.True(smoke.enableEmission);
		Assert.Equal("MinigunShot", Play.Get<AudioSource>("Minigun").clip.name);
		int shots = flash.particleCount;
		// While the gun is overheated, 100 more waits with Fire1 held must add no flashes.
		Play.Run("wait 100");
		Assert.Equal(shots, flash.particleCount);
		Play.Run("release Fire1", "wait 30");
		Assert.False(smoke.enableEmission);
		Assert.Equal(0, bar.localScale.y);
	}

	[Fact]
	public void Job12_AntiTankAndAntiAirShellsExplodeOnWhatTheyHit()
	{
		Play.Battle();
		Transform prefab = Game.game.enemies.soldier.prefab[0];
		// Three soldiers stand at z 10: one straight ahead, one 2.5 to the side inside the blast,
		// and one 20 away outside it, which keeps all 10 of its hp.
		Soldier hit = Play.Spawn<Soldier>(prefab, 0, 0, 10), near = Play.Spawn<Soldier>(prefab, 2.5f, 0, 10), far = Play.Spawn<Soldier>(prefab, 20, 0, 10);
		Play.Run("key 3", "hold Fire1");
		Assert.True(Play.Get<Animation>("AntiTank").IsPlaying("ATShoot"));
		Play.Run("release Fire1", "wait 10");
		Assert.Equal(0, hit.hp.Current);
		Assert.Equal(0, near.hp.Current);
		Assert.Equal(10, far.hp.Current);
		Assert.NotNull(Play.Obj("Blast(Clone)"));
		Play.Run("key 4", "hold Fire1");
		Assert.Equal(2, Engine.All<ExplosivePrj>().Count());
		Assert.True(Play.Get<Animation>("AntiAir").IsPlaying("AAShoot"));
	}

	[Fact]
	public void Job13_ShotsDecalTheGroundAndBleedSoldiers()
	{
		Play.Battle();
		Decalable ground = Play.Get<Decalable>("Ground");
		// A limit of one decal means the ground holds its own material plus one decal, so a later
		// shot replaces materials[1] with a new object rather than growing the array past 2.
		ground.maxDecals = 1;
		// Looking down 0.2 sends the shots into the ground, and looking up 0.2 afterwards brings
		// the aim back for the soldier at z 6.
		Play.Run("look 0 -0.2", "hold Fire1", "wait 2");
		Material first = ground.render.materials[1];
		Assert.True(Play.Get<ParticleSystem>("sandHit").particleCount > 0);
		Play.Run("wait 13");
		Assert.Equal(2, ground.render.materials.Length);
		Assert.NotSame(first, ground.render.materials[1]);
		Play.Run("release Fire1", "look 0 0.2");
		Soldier s = Play.Spawn<Soldier>(Game.game.enemies.soldier.prefab[0], 0, 0, 6);
		Play.Run("hold Fire1", "wait 15");
		Assert.True(s.hp.Current < 10);
		Assert.True(Play.Get<ParticleSystem>("bloody").particleCount > 0);
	}

	[Fact]
	public void Job14_WavesSpawnAtTheirPointsAndTheHudCountsThem()
	{
		Play.Start(true);
		Play.Run("wait 2");
		// Unlike Play.Battle, this start spawns waves without Spawn calls: one enemy appears after
		// 2 waits, standing within one unit of a spawn point of some enemy type, and a second
		// appears after 320 more.
		Assert.Equal("Enemies: 1", Play.Enemies);
		Game.Enemies e = Game.game.enemies;
		Vector3 at = Engine.All<BaseAI>().Single().transform.position;
		Assert.Contains(new[] { e.soldier, e.tank, e.truck, e.airplane }.SelectMany(t => t.spawnPoint), p => Vector3.Distance(p.position, at) < 1);
		Play.Run("wait 320");
		Assert.Equal("Enemies: 2", Play.Enemies);
	}

	[Fact]
	public void Job15_SoldierWalksStopsShootsAndDiesFacingAway()
	{
		Play.Battle();
		// Spawned at z 36, the soldier must have walked below z 34 and shot the player within 122
		// waits, and it must then stand still.
		Soldier s = Play.Spawn<Soldier>(Game.game.enemies.soldier.prefab[0], 0, 0, 36);
		Play.Run("wait 2");
		Assert.Single(s.GetComponent<RandomWeaponOnStart>().guns, g => g.enabled);
		Play.Run("wait 120");
		Vector3 stop = s.transform.position;
		Assert.True(stop.z < 34);
		Assert.True(Player.p.hp.Current < 100);
		Play.Run("wait 10");
		Assert.Equal(stop, s.transform.position);
		// A hit of 20 coming from +x is more than the soldier's 10 hp, so it dies facing along -x,
		// away from the hit.
		Play.Hit(s, 20, Vector3.right);
		Assert.Equal(-1, s.transform.forward.x, 3);
		Assert.True(s.anim.IsPlaying("Die"));
		Play.Run("wait 1");
		Assert.Equal("Score: 5", Play.Get<GUIText>("Score").text);
		// The dead soldier still exists one wait after its 5 points are scored and is gone 120
		// waits later; the bool checks rely on Object testing false once destroyed.
		Assert.True(s.gameObject);
		Play.Run("wait 120");
		Assert.False(s.gameObject);
	}

	[Fact]
	public void Job16_TankStopsInTheAttackAreaAndItsShellsHitThePlayerOrAreShotDown()
	{
		Play.Battle();
		Tank t = Play.Spawn<Tank>(Game.game.enemies.tank.prefab[0], 0, 0, 38);
		Play.Run("wait 100");
		Assert.True(t.turret.inAttackArea);
		Vector3 stop = t.transform.position;
		// Caps of 900 and 400 waits make the loops end even if the tank never hits or never fires;
		// a single shell is expected to take 10 of the player's 100 hp.
		for (int i = 0; i < 900 && Player.p.hp.Current == 100; i++) Play.Run("wait 1");
		Assert.Equal(90, Player.p.hp.Current);
		Assert.Equal(stop, t.transform.position);
		for (int i = 0; i < 400 && !Engine.All<EnemyProjectile>().Any(); i++) Play.Run("wait 1");
		EnemyProjectile shell = Engine.All<EnemyProjectile>().Single();
		// A hit of 1 destroys the shell in flight by the next wait, and health stays at 90 because
		// the shell never lands.
		Play.Hit(shell, 1);
		Play.Run("wait 1");
		Assert.False(shell);
		Assert.Equal(90, Player.p.hp.Current);
	}

	[Fact]
	public void Job17_TruckDropsItsTroopsSlowlyThenLeavesAtFullSpeed()
	{
		Play.Battle();
		Truck t = Play.Spawn<Truck>(Game.game.enemies.truck.prefab[0], 20, 0, 76);
		Play.Run("wait 2");
		int troops = t.spawner.toSpawn;
		// ScoreWorth is 5 for the truck plus 5 for each troop still aboard: with 3 troops it is 20
		// before the drop and 5 once all have left.
		Assert.Equal(5 + 5 * troops, t.ScoreWorth);
		Play.Run("wait 60");
		Vector3 p = t.transform.position;
		Play.Run("wait 1");
		// While dropping troops, the truck moves 0.024 per wait, which is 30 percent of the 0.08
		// it moves once empty.
		Assert.Equal(.024f, Vector3.Distance(p, t.transform.position), 3);
		// Each troop is allowed 60 waits, plus 30 to spare, so 3 troops take 210 waits.
		Play.Run("wait " + (troops * 60 + 30));
		Assert.Equal(troops, Engine.All<Soldier>().Count());
		Assert.Equal(5, t.ScoreWorth);
		p = t.transform.position;
		Play.Run("wait 1");
		Assert.Equal(.08f, Vector3.Distance(p, t.transform.position), 3);
	}

	[Fact]
	public void Job18_AirplaneFliesFallsWhenHitAndCrashesRamsThePlayerOrLeaves()
	{
		Play.Battle();
		Transform prefab = Game.game.enemies.airplane.prefab[0];
		// One plane flies high at y 10 and z 60 to be shot down, one at y 1 and z 9 to ram the
		// player, and one at z -30 is expected to leave.
		Airplane falling = Play.Spawn<Airplane>(prefab, 0, 10, 60), ramming = Play.Spawn<Airplane>(prefab, 0, 1, 9), leaving = Play.Spawn<Airplane>(prefab, 30, 25, -30);
		Play.Run("wait 2");
		Vector3 p = falling.transform.position;
		Play.Run("wait 1");
		// Before the hit, the plane moves 0.5 per wait with its height unchanged.
		Assert.Equal(.5f, Vector3.Distance(p, falling.transform.position), 3);
		Assert.Equal(p.y, falling.transform.position.y, 3);
		Assert.True(ramming);
		Play.Hit(falling, 25);
		Play.Run("wait 20");
		Assert.True(falling.transform.position.y < p.y);
		Assert.False(ramming);
		Assert.False(leaving);
		// Only the ram costs health, taking it from 100 to 95.
		Assert.Equal(95, Player.p.hp.Current);
		Play.Run("wait 200");
		Assert.False(falling);
		Assert.Equal("Enemies: 0", Play.Enemies);
	}

	[Fact]
	public void Job19_VehicleSmokesBelowHalfDiesOnceAndLeavesSmokeFiveSeconds()
	{
		Play.Battle();
		Tank t = Play.Spawn<Tank>(Game.game.enemies.tank.prefab[0], 0, 0, 80);
		Play.Run("wait 2");
		ParticleSystem smoke = t.dmgEffect.system[0];
		// 50 damage gives no smoke and one more point starts it, so the half-health line lies
		// between those two totals.
		Play.Hit(t, 50);
		Assert.False(smoke.enableEmission);
		Play.Hit(t, 1);
		Assert.True(smoke.enableEmission);
		// Two lethal hits in a row must count as one death: the tank lives until the next wait,
		// and the score reads 5, not 10.
		Play.Hit(t, 100);
		Play.Hit(t, 100);
		Assert.True(t);
		Play.Run("wait 1");
		Assert.False(t);
		Assert.False(smoke.enableEmission);
		// The smoke object outlives the tank with its emission off and is gone within 300 more
		// waits.
		Assert.True(smoke);
		Assert.NotNull(Play.Obj("Blast(Clone)"));
		Assert.Equal("Enemies: 0", Play.Enemies);
		Assert.Equal("Score: 5", Play.Get<GUIText>("Score").text);
		Play.Run("wait 300");
		Assert.False(smoke);
	}

	[Fact]
	public void Job20_HudShowsHealthColourThresholdsHitFlashAndTime()
	{
		Play.Battle();
		GUIText health = Play.Get<GUIText>("Health");
		GUITexture flash = Play.Get<GUITexture>("HitScreen");
		// By these asserts, health of 70 shows white, 69 down to 30 shows yellow, and 29 shows
		// red.
		Player.p.Damage(30);
		Assert.Equal("70", health.text);
		Assert.Equal(Color.white, health.material.color);
		Play.Run("wait 7");
		// Seven waits after the hit, the flash alpha has faded to at most 29/255 but not to zero;
		// 60 more waits clear it.
		Assert.InRange(flash.color.a, .01f, 29 / 255f);
		Player.p.Damage(1);
		Assert.Equal(Color.yellow, health.material.color);
		Player.p.Damage(39);
		Assert.Equal(Color.yellow, health.material.color);
		Player.p.Damage(1);
		Assert.Equal(Color.red, health.material.color);
		Play.Run("wait 60");
		Assert.Equal(0, flash.color.a);
		Assert.Equal("Time: 0:1", Play.Get<GUIText>("Time").text);
	}

	[Fact]
	public void Job21_DifficultyRisesEachMinuteWithinItsBounds()
	{
		Play.Battle();
		Game.Difficulty d = Game.Difficulty.diff;
		// A rate of 5 per minute is set, so the checks on each side of 7200 waits find DamageMod
		// still at 1 and then at 1.2, with SpeedMod at 3 and SpawnSpeedMod at 2, inside their
		// bounds.
		d.speedIncreasePerMinute = 5;
		Play.Run("wait 7200");
		Assert.Equal(1, d.DamageMod);
		Play.Run("wait 100");
		Assert.Equal(3, d.SpeedMod);
		Assert.Equal(1.2f, d.DamageMod, 3);
		Assert.Equal(2, d.SpawnSpeedMod, 3);
	}

	[Fact]
	public void Job22_LosingShowsTheResultAndStopsInputAndSpawning()
	{
		Play.Start(true);
		Play.Run("wait 2");
		Assert.Single(Engine.All<BaseAI>());
		// 150 is more than the player's 100 hp, yet the health shown is 0, not a negative number.
		Player.p.Damage(150);
		string screen = Play.Run("show");
		Assert.Contains("WinLoseText: You Lose!", screen);
		Assert.Contains("WinLoseScore: Score: 0", screen);
		Assert.Contains("Player health: 0", screen);
		// After the loss, 600 waits with Fire1 held must give no bullet and at most one enemy, so
		// both input and spawning have stopped.
		Play.Run("hold Fire1", "wait 600");
		Assert.Null(Play.Obj("Bullet(Clone)"));
		Assert.InRange(Engine.All<BaseAI>().Count(), 0, 1);
	}

	[Fact]
	public void Job23_PauseMenuStopsTimeAndItsButtonsResumeRestartOrQuit()
	{
		Play.Battle();
		Transform root = Play.Obj("EscMenuRoot").transform;
		Play.Run("key Escape");
		// Time.time is read once the pause is on, and it must be unchanged 10 waits later.
		float time = Time.time;
		Assert.Contains("BackToGame", Play.Run("wait 10", "show"));
		Assert.Equal(time, Time.time);
		// The menu root sits at the origin while shown and at y 50 after BackToGame.
		Assert.Equal(Vector3.zero, root.position);
		Assert.False(Screen.lockCursor);
		Play.Run("click BackToGame");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(50, root.position.y);
		// P also opens the menu, and Restart reloads, so the old menu root is destroyed and a
		// Player exists again.
		Play.Run("key P", "click Restart");
		Assert.Equal(1, Time.timeScale);
		Assert.False(root);
		Assert.NotNull(Play.Obj("Player"));
		Play.Run("key Escape", "click ToMainMenu");
		Assert.NotNull(Play.Obj("MainMenu"));
	}

	[Fact]
	public void Job24_GameDrawsItsAreasWhenSelected()
	{
		Play.Battle();
		// Console output is captured because Gizmos.DrawWireSphere only prints, and the finally
		// puts the old writer back so later tests print normally even if the send throws.
		System.IO.StringWriter console = new System.IO.StringWriter();
		System.IO.TextWriter old = System.Console.Out;
		System.Console.SetOut(console);
		try { Play.Run("send Game OnDrawGizmosSelected"); }
		finally { System.Console.SetOut(old); }
		// Each area is expected as a wire sphere of radius 8, one at z 25 and one at x 20 and z
		// 60.
		Assert.Contains("center (0.00, 0.00, 25.00) radius 8", console.ToString());
		Assert.Contains("center (20.00, 0.00, 60.00) radius 8", console.ToString());
	}
}
