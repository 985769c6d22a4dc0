/*
 * Restarts the shoot animation only when a shot actually fires. Stopping before playing rewinds
 * the clip, so rapid shots each start it from the beginning.
 */
using UnityEngine;

public class AntiTank : Weapon
{
	public Animation anim;
	public string shootAnimName = "ATShoot";

	public override bool Shoot()
	{
		bool s = base.Shoot();
		if (s)
			DidShoot();
		return s;
	}

	protected virtual void DidShoot()
	{
		anim.Stop(shootAnimName);
		anim.Play(shootAnimName);
	}
}
