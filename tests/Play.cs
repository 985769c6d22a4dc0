// Test helpers: each test starts the example as a new user would, with a fixed seed, and drives it
// with the example's own commands. The game keeps static state, so tests run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static void Start(bool battle = false)
	{
		Random.seed = 1;
		MainMenu.Logo.showLogo = true;
		Program.Start();
		if (battle) Run("click Play", "click Endless");
	}

	/// <summary>The battle with no random waves, so that a test places its own enemies.</summary>
	public static void Battle()
	{
		Start(true);
		Game.game.spawnManager.maxEnemies = 0;
	}

	public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Run));
	public static GameObject Obj(string name) => GameObject.Find(name);
	public static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();

	public static T Spawn<T>(Transform prefab, float x, float y, float z) where T : Component =>
		((Transform)Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.Euler(0, 180, 0))).GetComponent<T>();

	public static void Hit(Component target, float damage, Vector3 direction = default) =>
		target.GetComponent<HitCollider>().GotHit(damage, new Ray(Vector3.zero, direction));

	public static string Enemies => Get<GUIText>("EnemyCount").text;
}
