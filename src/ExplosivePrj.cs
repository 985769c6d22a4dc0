/*
 * Turns an impact into an area explosion: the particle hook spawns the blast effect and calls
 * Explosion.CreateExplosion. Ricochets skip that hook, so only hits that stop the projectile
 * explode.
 */
using UnityEngine;

public class ExplosivePrj : Projectile
{
	public Explosion explosion;
	public Transform explosionParticle;

	void Start()
	{
		particlesOnRicochete = false;
	}

	protected override void CreateParticle(HitCollider hitCol)
	{
		if (explosionParticle)
			Instantiate(explosionParticle, myTrans.position, myTrans.rotation);
		
		Explosion.CreateExplosion(myTrans.position, explosion);
	}
}
