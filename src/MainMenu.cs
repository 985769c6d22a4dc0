/*
 * Runs the main menu, where the default, play, options and credits tabs are GameObject trees that
 * are shown or hidden as a whole. Clicks from MenuButton arrive in ButtonDown through the static
 * MainMenu.mm, and SetVisible keeps only one tab open, falling back to the default tab. A logo
 * fades out on the first menu load of the application run. The options tab cycles through quality
 * levels and sets the master volume from a slider.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	public static MainMenu mm;

	[SerializeField]
	Logo logo = new Logo();

	[SerializeField]
	Tab defTab = new Tab();

	[SerializeField]
	Tab play = new Tab();

	[SerializeField]
	Options options = new Options();

	[SerializeField]
	Tab credits = new Tab();

	void Awake()
	{
		mm = this;
		logo.Init(this);
		defTab.Init();
		play.Init();
		options.Init();
		credits.Init();

		defTab.SetVisible(true);

		Application.targetFrameRate = 60;
	}

	public enum Button
	{
		Play,
		Options,
		Credits,
		Endless,
		Missions,
	}

	public void ButtonDown(Button btn)
	{
		switch (btn)
		{
			case Button.Play:
				SetVisible(play);
				break;
			case Button.Options:
				SetVisible(options);
				break;
			case Button.Credits:
				SetVisible(credits);
				break;
			case Button.Endless:
				Application.LoadLevel("BattleScene");
				break;
			case Button.Missions:
				break;
		}
	}

	void SetVisible(Tab t)
	{
		// The open state is read before every tab is hidden, so clicking the button of a tab that
		// is already open closes it and shows the default tab again.
		bool isOpen = !t.parent.active;

		defTab.SetVisible(false);
		play.SetVisible(false);
		options.SetVisible(false);
		credits.SetVisible(false);

		if (isOpen)
		{
			t.SetVisible(true);
		}
		else
		{
			defTab.SetVisible(true);
		}
	}

	[System.Serializable]
	public class Logo
	{
		public GUITexture logo;

		/// <summary>
		/// Static, so the flag survives scene reloads and the logo fades only on the menu's first
		/// load.
		/// </summary>
		public static bool showLogo = true; // Only first time

		public void Init(MonoBehaviour script)
		{
			logo.enabled = false;

			if (showLogo)
			{
				script.StartCoroutine(ShowLogo());

				showLogo = false;
			}
		}

		System.Collections.IEnumerator ShowLogo()
		{
			logo.enabled = true;

			yield return new WaitForSeconds(1);

			Color32 alpha = new Color32(0, 0, 0, 2);

			// Subtracts 2/255 from alpha each frame until it reaches 0, then hides the texture.
			while (logo.color.a > 0)
			{
				logo.color -= alpha;

				yield return new WaitForEndOfFrame();
			}

			logo.enabled = false;
		}
	}

	[System.Serializable]
	public class Tab
	{
		public GameObject parent;
		
		public virtual void Init()
		{
			SetVisible(false);
		}

		public void SetVisible(bool to)
		{
			parent.SetActiveRecursively(to);
		}

		public void ToggleVisible()
		{
			parent.SetActiveRecursively(!parent.active);
		}
	}

	[System.Serializable]
	public class Options : Tab
	{
		public static Options options;

		public GUIText qualityLevel;
		public Transform soundBar;
		public Transform soundRunner;

		public override void Init ()
		{
			base.Init();

			options = this;

			qualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];

			Vector3 to = soundRunner.localPosition;

			// Volume from 0 to 1 maps to the runner's local x from -0.5 to 0.5, the same mapping
			// the Sound button reverses.
			to.x = AudioListener.volume - .5f;

			soundRunner.localPosition = to;
		}

		public enum Button
		{
			Quality,
			Sound,
		}

		public void ButtonDown(Button btn)
		{
			switch (btn)
			{
				case Button.Quality :
					// Cycles through quality levels 0, 1 and 2, wrapping from 2 back to 0.
					int q = (int)Mathf.Repeat(QualitySettings.GetQualityLevel() + 1, 3);

					QualitySettings.SetQualityLevel(q, true);

					qualityLevel.text = QualitySettings.names[q];
					break;
				case Button.Sound :
					// Adding d back to the bar's x leaves the runner's world x equal to the
					// mouse's viewport x.
					float d = Camera.main.ScreenToViewportPoint(Input.mousePosition).x - soundBar.position.x;

					soundRunner.position = new Vector3(soundBar.position.x + d, soundRunner.position.y, soundRunner.position.z);

					// Volume is read before the runner is clamped, so a local x of 0.2 gives 0.7
					// and any overshoot past either end of the bar gives 0 or 1.
					AudioListener.volume = Mathf.Clamp01(soundRunner.localPosition.x + 0.5f);

					Vector3 to = soundRunner.localPosition;

					to.x = Mathf.Clamp(to.x, -.5f, .5f);

					soundRunner.localPosition = to;
					break;
			}
		}
	}
}
