using UnityEngine;

public class EnemyProjectile : Thing
{
	public Transform explosionParticle;
	public Explosion explosion;

	float speed = 1;
	float playerDamage = 1;

	Vector3 target;

	public void Init(float speed, float playerDamage, Vector3 target)
	{
		this.speed = speed;
		this.playerDamage = playerDamage;
		this.target = target;
	}

	void Update()
	{
		myTrans.position += myTrans.forward * speed * Time.deltaTime;

		// Projectile turns slowly towards its target
		myTrans.forward = Vector3.Lerp(myTrans.forward, target - myTrans.position, Time.deltaTime / 10f);
	}

	public override void GotHit(float dmg, Ray ray)
	{
		// Display particle effect
		Instantiate(explosionParticle, myTrans.position, myTrans.rotation);

		// Destroy bullet on any hit
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		// When player is hit he gets damage
		if (col.tag == "Player")
		{
			Player.p.Damage(playerDamage);
		}
		else // When anything else is hit we call an explosion
		{
			Explosion.CreateExplosion(myTrans.position, explosion);
		}

		GotHit(0, default(Ray));
	}
}
