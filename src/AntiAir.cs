/*
 * Fires from both barrels per trigger pull: it spawns a projectile and muzzle flash at the given
 * start and again at prjStart2, under a single interval check.
 */
using UnityEngine;

/// <summary>
/// Same as AntiTank but with two barrels.
/// </summary>
public class AntiAir : AntiTank
{
	/// <summary>
	/// Place of fire.
	/// </summary>
	public Transform prjStart2;
	public Muzzleflash muzzleflash2;

	protected override void CreateProjectile(Transform prjStart, Muzzleflash muzzleflash)
	{
		base.CreateProjectile(prjStart, muzzleflash);
		base.CreateProjectile(prjStart2, muzzleflash2);
	}
}
