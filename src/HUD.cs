/*
 * Drives the on-screen HUD through the static HUD.hud: weapon panels that highlight the active
 * weapon and show level bars, the player health readout with a red hit flash that fades, and the
 * enemy count.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour
{
	public static HUD hud;

	public WpnPanels wpnPanels = new WpnPanels();

	public PlayerHP playerHP = new PlayerHP();

	public EnemyCount enemyCount = new EnemyCount();

	void Awake()
	{
		hud = this;
		
		playerHP.Init(this);
	}

	[System.Serializable]
	public class WpnPanels
	{
		public WpnPanel[] panel;
		
		public Color32 activeColor = Color.green;
		public Color32 inactiveColor = Color.white;
		
		public void OnWeaponSwitched(int i)
		{
			foreach (WpnPanel p in panel)
			{
				p.icon.color = inactiveColor;
			}
			
			panel[i].icon.color = activeColor;
		}
		[System.Serializable]
		public class WpnPanel
		{
			public GUITexture icon;
			public Transform bar;
			
			float prevLvl = -1;
			
			public void SetLevel(float lvl)
			{
				if (prevLvl != lvl)
				{
					bar.localScale = new Vector3(1, lvl, 1);
					// Scaling a unit-tall bar to lvl and shifting it by (lvl - 1) / 2 keeps its
					// bottom edge at -0.5, so a lvl of 0.5 spans -0.5 to 0; prevLvl starts at -1
					// so that the first call always applies.
					bar.localPosition = new Vector3(bar.localPosition.x, (lvl - 1f) / 2f, bar.localPosition.z);
					
					prevLvl = lvl;
				}
			}
		}
	}

	[System.Serializable]
	public class PlayerHP
	{
		public GUITexture texture;
		public GUIText text;
		public GUITexture hitScreen;
		
		float currHit;
		public float sreenDamp = 10;
		public Color32 sreenColor = Color.red;
		
		public void Init(MonoBehaviour script)
		{
			script.StartCoroutine(DampColor());
		}
		
		public void GotHit(float hpLvl)
		{	
			// hpLvl is a fraction of full health: below 0.3 the text turns red, from 0.3 up to 0.7
			// it turns yellow, and above that it keeps its colour.
			if (hpLvl < 0.7f)
			{
				if (hpLvl < 0.3f)
				{
					text.material.color = Color.red;
				}
				else
				{
					text.material.color = Color.yellow;
				}
			}
			
			text.text = (int)(hpLvl*100f) + string.Empty;

			// At 0.6 health the flash strength is 40, at least 20 on any hit; DampColor lowers it
			// by sreenDamp every 0.1 seconds and uses it as the byte alpha, so this flash fades in
			// 0.4 seconds.
			currHit = Mathf.Max(20, (1f - hpLvl) * 100);
		}
		
		System.Collections.IEnumerator DampColor()
		{
			while (Player.p.hp.Current != 0)
			{
				currHit = Mathf.Max(currHit - sreenDamp, 0);
				
				sreenColor.a = (byte)currHit;
				
				hitScreen.color = sreenColor;
				
				yield return new WaitForSeconds(.1f);
			}

			// After health reaches 0 the loop ends and the screen stays solid red.
			hitScreen.color = Color.red;
		}
	}

	[System.Serializable]
	public class EnemyCount
	{
		public GUIText text;

		public void SetCount(int e)
		{
			text.text = "Enemies: " + e;
		}
	}
}
