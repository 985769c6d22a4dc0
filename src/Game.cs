/*
 * Holds the match-wide systems as serializable parts of one Game component, reached through the
 * static Game.game. Awake sets up timers, the win/lose panel and difficulty, and Start begins
 * spawning only after every Awake has run, so Difficulty.diff and HUD.hud are already assigned. A
 * timer picks a weighted random enemy type, with a wait that shrinks as difficulty rises, while
 * each BaseAI adds and removes itself from the enemy count shown on the HUD.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MinMax
{
	public float min;
	public float max;

	public MinMax(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public bool IsBetween(float x)
	{
		if (x < min || x > max)
		{
			return false;
		}
		
		return true;
	}

	public float Clamp(float c)
	{
		return Mathf.Clamp(c, min, max);
	}

	public float Rnd()
	{
		return Random.Range(min, max);
	}

	public float GetPercentOf(float num)
	{
		// Maps num to its fraction of the range: with min 1 and max 3, a num of 2 gives 0.5, and
		// values outside the range give results below 0 or above 1.
		return (num - min) / (max - min);
	}
}

public class Game : MonoBehaviour
{
	public static Game game;

	public Areas areas = new Areas();

	public SpawnManager spawnManager = new SpawnManager();

	public Enemies enemies = new Enemies();

	public Score score = new Score();

	public GameTime gameTime = new GameTime();

	public WinLose winLose = new WinLose();

	public Difficulty difficulty = new Difficulty();

	void Awake()
	{
		game = this;
		
		enemies.Init();

		gameTime.Init(this);
		winLose.Init(this);

		difficulty.Init(this);
	}

	void Start()
	{
		spawnManager.Init(this);
	}

	void OnDrawGizmosSelected()
	{
		areas.Gizmos();
	}

	[System.Serializable]
	public class SpawnManager
	{
		public int maxEnemies = 50;

		public MinMax spawnTime = new MinMax(4, 5);

		int enemyCount = 0;

		Game game;

		public void Init(Game game)
		{
			this.game = game;

			game.StartCoroutine(Spawn());
		}

		System.Collections.IEnumerator Spawn()
		{
			// Spawning stops once the player's hp reaches 0; enemyCount changes through Add and
			// Remove, which BaseAI calls on start and death, so maxEnemies caps living enemies
			// rather than spawn attempts.
			while (Player.p.hp.Current != 0)
			{
				if (maxEnemies > enemyCount)
				{
					game.enemies.SpawnRandom();
				}

				// Higher difficulty shortens the wait: the base 4 to 5 seconds divided by a
				// SpawnSpeedMod of 10 gives 0.4 to 0.5 seconds.
				yield return new WaitForSeconds(spawnTime.Rnd() / Game.Difficulty.diff.SpawnSpeedMod);
			}
		}

		public void Add()
		{
			enemyCount++;
			UpdateGUI();
		}

		public void Remove(BaseAI dead)
		{
			enemyCount--;
			UpdateGUI();
		}

		void UpdateGUI()
		{
			HUD.hud.enemyCount.SetCount(enemyCount);
		}
	}

	[System.Serializable]
	public class Enemies
	{
		[System.Serializable]
		public class Type
		{
			public Transform[] prefab;
			public Transform[] spawnPoint;
			public float spawnChance = 500;

			public bool Spawn()
			{
				if (prefab.Length == 0 || spawnPoint.Length == 0)
				{
					return false;
				}

				Transform sp = GetRndPoint();

				GameObject.Instantiate(prefab[Random.Range(0, prefab.Length)], sp.position, sp.rotation);

				return true;
			}

			public Transform GetRndPoint()
			{
				return spawnPoint[Random.Range(0, spawnPoint.Length)];
			}
		}
		
		public Type soldier;
		public Type tank;
		public Type truck;
		public Type airplane;

		Type[] array;
		float[] chances;

		public void Init()
		{
			array = new Type[] { soldier, tank, truck, airplane };
			chances = new float[array.Length];
		}

		public void SpawnRandom()
		{
			Type spawn = null;
			float max = 0;

			/* Random Spawn Chance Each Spawn */
			for (int i = 0; i < array.Length; i++)
			{
				// Each type rolls between 0 and its spawnChance and the highest roll spawns, so
				// the weights are relative: with soldier at 500 and tank at 100, the tank can only
				// win when the soldier rolls under 100.
				chances[i] = Random.Range(0, array[i].spawnChance);
			}

			/* Find the type who has the highest chance to spawn */
			spawn = array[0];
			max = chances[0];

			for (int i = 1; i < chances.Length; i++)
			{
				// A strict comparison means a tie goes to the earlier type in the array.
				if (max < chances[i])
				{
					spawn = array[i];
					max = chances[i];
				}
			}

			// If the chosen type has no prefabs or no spawn points, nothing appears this tick.
			spawn.Spawn();
		}
	}

	[System.Serializable]
	public class Score
	{
		public GUIText text;

		int current = 0;

		public int Current
		{
			get { return current; }
		}

		public void UpdateText()
		{
			text.text = "Score: " + current;
		}

		public void Add(int a)
		{
			current += a;
			UpdateText();
		}
	}

	[System.Serializable]
	public class Areas
	{
		[System.Serializable]
		public class Area
		{
			[SerializeField]
			Transform trans;
			[SerializeField]
			float radius = 15;

			public Vector3 GetRndPos()
			{
				// A random point inside a sphere around the area's transform, so the height varies
				// as well.
				return trans.position + Random.insideUnitSphere * radius;
			}

			public Vector3 GetExactDir(Vector3 myPos)
			{
				Vector3 dir = trans.position - myPos;

				dir.y = 0;

				return dir;
			}

			public void Gizmos()
			{
				if (trans != null)
				{
					UnityEngine.Gizmos.DrawWireSphere(trans.position, radius);
				}
			}
		}

		public Area attack = new Area();
		public Area spawn = new Area();

		public void Gizmos()
		{
			attack.Gizmos();
			spawn.Gizmos();
		}
	}

	[System.Serializable]
	public class GameTime
	{
		public GUIText text;

		float startTime = 0;

		public void Init(MonoBehaviour mono)
		{
			startTime = Time.time;

			mono.StartCoroutine(UpdateTime());
		}

		System.Collections.IEnumerator UpdateTime()
		{
			while(true)
			{
				// Elapsed whole seconds since Init; seconds are not zero padded, so 65 seconds
				// shows as 1:5.
				int time = (int)(Time.time - startTime);

				text.text = "Time: " + time / 60 + ":" + time % 60;

				yield return new WaitForSeconds(1);
			}
		}
	}

	[System.Serializable]
	public class WinLose
	{
		public Transform winLoseRoot;

		public GUIText winLoseText;

		public GUIText score;
		public GUIText time;

		Game game;

		public void Init(Game game)
		{
			this.game = game;

			// A y of 50 puts the panel far outside the 0 to 1 viewport range used by GUIText,
			// hiding it until OnWinLose moves it back to the origin.
			winLoseRoot.position = Vector3.up * 50;
		}

		public void OnWinLose(bool isWin)
		{
			if (isWin)
			{
				winLoseText.text = "Mission Complete!";
			}
			else
			{
				winLoseText.text = "You Lose!";
			}

			// Copies the HUD's score and time strings as they stand when the match ends.
			score.text = game.score.text.text;

			time.text = game.gameTime.text.text;

			winLoseRoot.position = Vector3.zero;
		}
	}
	
	[System.Serializable]
	public class Difficulty
	{
		public static Difficulty diff;

		float speedMod = 0;
		public MinMax speedBounds = new MinMax(1, 3);
		public float SpeedMod
		{
			get { return speedMod; }
			// Every assignment through the property is clamped to its bounds, so repeated
			// increases stop at the bounds' max.
			private set { speedMod = speedBounds.Clamp(value); }
		}
		public float speedIncreasePerMinute = 0.1f;

		float damageMod = 0;
		public MinMax damageBounds = new MinMax(1, 2);
		public float DamageMod
		{
			get { return damageMod; }
			private set { damageMod = damageBounds.Clamp(value); }
		}
		public float damageIncreasePerMinute = 0.2f; 

		float spawnSpeedMod = 0;
		public MinMax spawnSpeedBounds = new MinMax(1, 10);
		public float SpawnSpeedMod
		{
			get { return spawnSpeedMod; }
			private set { spawnSpeedMod = spawnSpeedBounds.Clamp(value); }
		}
		public float spawnSpeedIncreasePerMinute = 1f;

		public float diffChangeDelayMinutes = 1;

		public void Init(MonoBehaviour script)
		{
			diff = this;

			speedMod = speedBounds.min;
			damageMod = damageBounds.min;
			spawnSpeedMod = spawnSpeedBounds.min;

			script.StartCoroutine(IncreaceDiff());
		}

		System.Collections.IEnumerator IncreaceDiff()
		{
			yield return new WaitForSeconds(diffChangeDelayMinutes * 60);

			while (Player.IsAlive)
			{
				yield return new WaitForSeconds(60);

				// With the defaults SpeedMod climbs 1, 1.1, 1.2 and reaches its cap of 3 after 20
				// steps, while DamageMod reaches 2 after 5 steps.
				SpeedMod += speedIncreasePerMinute;
				DamageMod += damageIncreasePerMinute;
				SpawnSpeedMod += spawnSpeedIncreasePerMinute;
			}
		}
	}
}
