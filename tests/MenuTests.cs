// Jobs 1 to 7: the main menu.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the main menu by restarting the game each time, clicking objects by name and asserting on
/// what is found, on textures and on quality and audio settings. Within one test, state kept from
/// earlier clicks carries over a round trip through a battle.
/// </summary>
public class MenuTests
{
	[Fact]
	public void Job01_LogoShowsOnFirstLoadOnlyAndFades()
	{
		Play.Start();
		GUITexture logo = Play.Get<GUITexture>("Logo");
		Assert.True(logo.enabled);
		Assert.NotNull(Play.Obj("Title"));
		// After this wait the logo is half faded, and after the next wait it is off.
		Play.Run("wait 55");
		Assert.Equal(.5f, logo.color.a, 3);
		Play.Run("wait 80");
		Assert.False(logo.enabled);
		// This goes to a battle and back, then looks the logo up again by name; it must stay off.
		Play.Run("click Play", "click Endless", "key Escape", "click ToMainMenu");
		Assert.False(Play.Get<GUITexture>("Logo").enabled);
	}

	[Fact]
	public void Job02_TabsOpenCloseAndButtonsHover()
	{
		Play.Start();
		Play.Run("click Play");
		Assert.NotNull(Play.Obj("Endless"));
		Assert.Null(Play.Obj("Title"));
		Play.Run("click Options");
		Assert.NotNull(Play.Obj("Quality"));
		Assert.Null(Play.Obj("Endless"));
		// Clicking the open tab again closes it and brings Title back.
		Play.Run("click Options");
		Assert.NotNull(Play.Obj("Title"));
		Assert.Null(Play.Obj("Quality"));
		Material text = Play.Get<GUIText>("Credits").material;
		// The hover messages turn the Credits material green and then white.
		Play.Run("send Credits OnMouseEnter");
		Assert.Equal(Color.green, text.color);
		Play.Run("send Credits OnMouseExit");
		Assert.Equal(Color.white, text.color);
	}

	[Fact]
	public void Job03_EndlessLoadsTheBattleAndMissionsStays()
	{
		Play.Start();
		// Missions leaves the Play tab open, so Endless is still found.
		Play.Run("click Play", "click Missions");
		Assert.NotNull(Play.Obj("Endless"));
		Play.Run("click Endless");
		Assert.NotNull(Play.Obj("Player"));
		Assert.Null(Play.Obj("MainMenu"));
	}

	[Fact]
	public void Job04_QualityCyclesTheThreeLevels()
	{
		Play.Start();
		Play.Run("click Options");
		GUIText level = Play.Get<GUIText>("QualityLevel");
		int q = QualitySettings.GetQualityLevel();
		Assert.Equal(QualitySettings.names[q], level.text);
		Play.Run("click Quality");
		// Quality wraps after three levels: from 2 the next is 0, so three clicks return to the
		// start.
		Assert.Equal(QualitySettings.names[(q + 1) % 3], level.text);
		Play.Run("click Quality", "click Quality");
		Assert.Equal(q, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void Job05_SoundSliderFollowsTheMouseAndStaysOnTheBar()
	{
		Play.Start();
		// Both checks fit runner x equal to volume minus one half, as in 0.75 giving 0.25.
		Play.Run("click Options", "mouse 960 0", "click SoundBar");
		Transform runner = Play.Obj("SoundRunner").transform;
		Assert.Equal(.75f, AudioListener.volume, 3);
		Assert.Equal(.25f, runner.localPosition.x, 3);
		// A drag far past the bar clamps volume at 1 and the runner at 0.5.
		Play.Run("mouse 2000 0", "drag SoundBar");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(.5f, runner.localPosition.x, 3);
	}

	[Fact]
	public void Job06_FullscreenTogglesAndKeepsOneCopy()
	{
		Play.Start();
		bool full = Screen.fullScreen;
		Play.Run("click ToggleFullscreen");
		Assert.Equal("FullscreenOff", Play.Get<GUITexture>("ToggleFullscreen").texture.name);
		Assert.Equal(!full, Screen.fullScreen);
		// After the round trip exactly one ToggleFullscreen exists, and it keeps the off texture.
		Play.Run("click Play", "click Endless", "key Escape", "click ToMainMenu", "wait 1");
		ToggleFullscreen only = Assert.Single(Engine.All<ToggleFullscreen>());
		Assert.Equal("FullscreenOff", only.myTex.texture.name);
	}

	[Fact]
	public void Job07_SoundToggleMutesAndRestoresAtLeastATenth()
	{
		Play.Start();
		ToggleSound sound = Play.Get<ToggleSound>("ToggleSound");
		Play.Run("click ToggleSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal((Color)sound.texOff, sound.myTex.color);
		// Even with the saved volume at 0, unmuting restores 0.1.
		sound.wantedSoundVol = 0;
		Play.Run("click ToggleSound");
		Assert.Equal(.1f, AudioListener.volume);
		Assert.Equal((Color)sound.texOn, sound.myTex.color);
	}
}
