/*
 * Moves an enemy toward targetPosition each frame, turning at a capped rate and advancing along
 * its facing, both scaled by the global difficulty speed. Subclasses supply the target and react
 * through the abstract area callbacks, which OnTriggerEnter dispatches by collider tag. Start adds
 * the enemy to the spawn manager's count, and BeforeDeath removes it again and adds ScoreWorth to
 * the score.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseAI : Thing
{
	public Rigidbody myRigidbody;

	public Collider[] hitColliders;

	public Animation anim;
	public string[] deathAnimName;

	protected RaycastHit hit;

	public virtual int ScoreWorth
	{
		get { return scoreWorth; }
	}
	[SerializeField]
	protected int scoreWorth = 5;

	protected Vector3 targetPosition;

	public float speed = 3;
	public float turnSpeed = 3;
	protected float speedMod = 1;
	protected bool rotateTowardsTarget = true;
	protected bool blockVerticalRot = true;

	protected abstract void OnEnterAttackArea();
	protected abstract void OnEnterSpawnArea();

	void Start()
	{
		Game.game.spawnManager.Add();

		StartCoroutine(StartMoveAnim());

		InStart();
	}

	void Update()
	{
		// InUpdate moves by a fixed step per frame rather than one scaled by deltaTime, so this
		// check is what halts AI while the pause menu holds Time.timeScale at 0.
		if (Time.deltaTime == 0)
		{
			return;
		}

		InUpdate();
	}

	protected virtual void InStart() { }

	protected virtual void InUpdate()
	{
		if (rotateTowardsTarget)
		{
			Vector3 dir = targetPosition - myTrans.position;

			if (blockVerticalRot)
			{
				dir.y = 0;
			}

			myTrans.rotation = Quaternion.RotateTowards(myTrans.rotation, Quaternion.LookRotation(dir), turnSpeed * Game.Difficulty.diff.SpeedMod);
		}

		if (speedMod != 0)
		{
			// With speed 3, speedMod 1 and a difficulty SpeedMod of 1.5 this advances 4.5 units
			// per frame; subclasses set speedMod to 0 to stop.
			myTrans.position += myTrans.forward * speed * speedMod * Game.Difficulty.diff.SpeedMod;
		}
	}

	protected override void Death()
	{
		isAlive = false;

		BeforeDeath();

		base.Death();
	}

	protected virtual void BeforeDeath()
	{
		Game.game.spawnManager.Remove(this);
		Game.game.score.Add(ScoreWorth);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "AI_AttackArea")
		{
			OnEnterAttackArea();
		}
		else if (col.tag == "AI_SpawnArea")
		{
			OnEnterSpawnArea();
		}
		else if (col.tag == "KillArea")
		{
			Death();
		}
		else
		{
			OtherTags(col.tag);
		}
	}

	protected virtual void OtherTags(string colTag)
	{ }

	System.Collections.IEnumerator StartMoveAnim()
	{
		yield return new WaitForSeconds(Random.Range(.1f, 1));
		anim.Play("Move");
	}
}
