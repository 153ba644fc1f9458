/*
 * Drives the title screen through the test host and checks what a start sets up: pooled prefab
 * clones, the score text, the sound and login button sprites, music, ads, the menu, the credits
 * and the back key. Each test gets its own temporary prefs file, named through an environment
 * variable in the constructor and removed in Dispose, so saved settings never carry over between
 * tests. Tests call Game.Start first, act through Host.Tap and Host.Key, and read state through
 * Game and Host helpers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : IDisposable
{
	/// <summary>
	/// A fresh GUID per instance keeps the path unique, and xUnit builds one instance per test, so
	/// each test starts with no saved file.
	/// </summary>
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	public TitleTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
	}

	public void Dispose()
	{
		// The variable is cleared before the file is deleted; File.Delete does not throw when no
		// file was written.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		File.Delete(prefsFile);
	}

	[Fact]
	public void StartFillsThePoolsAndShowsTheTitle()
	{
		Game.Start();

		// Pools are counted by the "(Clone)" suffix Unity gives instantiated objects, so eight
		// "Bear(Clone)" objects mean the Bear pool is full.
		foreach (var (prefab, count) in new[] { ("SplashDrops", 4), ("PointAnim", 4), ("WaterFall", 8), ("Twist", 8), ("Bear", 8), ("Cloud", 16), ("Wave", 50) })
			Assert.Equal(count, Host.Objects.Count(o => o.name == prefab + "(Clone)"));
		Assert.Equal("0", Game.Get<TextMesh>("UIValueScore").text);
		Assert.Equal("BTNS_SOUND", Game.SpriteOf("UIBtnSound"));
		Assert.Equal("FB_OUT", Game.SpriteOf("UIBtnFBIO"));
		Assert.True(Game.Get<AudioSource>("AudioBGM").isPlaying);
		Assert.False(AdManager.BannerNull());
		Assert.True(AdManager.shown);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TitleShowsTheSavedSoundAndFacebookStatus()
	{
		// Sound 0 is the mute step, as the cycle test shows.
		File.WriteAllText(prefsFile, "{\"Sound\":0,\"StatFB\":3}");
		Game.Start();

		Assert.Equal("BTNS_MUTE", Game.SpriteOf("UIBtnSound"));
		Assert.False(Game.Get<AudioSource>("AudioBGM").isPlaying);
		Assert.Equal("FB_IN", Game.SpriteOf("UIBtnFBIO"));
	}

	[Fact]
	public void APlayerWhoLoggedInIsLoggedInAgainAtTheNextStart()
	{
		Game.Start();
		Host.Tap("UIBtnFBIO");
		// Escape on the title saves prefs and quits, which stores the login state that the second
		// Start reads.
		Host.Key(KeyCode.Escape);

		Game.Start();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("FB_IN", Game.SpriteOf("UIBtnFBIO"));
		Game.Play();
		Game.StepUntil(() => GameManager.bEnd, 500);
		Assert.Contains("\"id\":\"" + FB.UserId + "\"", Game.StoredScores());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenuOpensAndCancelPutsItBack()
	{
		Game.Start();
		Vector3 menuButton = Game.Position("UIBtnMenu");

		Host.Tap("UIBtnMenu");
		Assert.Equal(0, Game.Position("MenuObject").magnitude);
		Assert.Equal(GameManager.readyPos.y, Game.Position("UIBtnMenu").y);

		Host.Tap("UIMenuCancel");
		Assert.Equal(GameManager.readyPosUI.x, Game.Position("MenuObject").x);
		Assert.Equal(menuButton.y, Game.Position("UIBtnMenu").y);

		Host.Key(KeyCode.Menu);
		Assert.Equal(0, Game.Position("MenuObject").magnitude);
		Host.Key(KeyCode.Menu);
		Assert.Equal(GameManager.readyPosUI.x, Game.Position("MenuObject").x);
	}

	[Fact]
	public void BackClosesTheMenuFirstDoesNothingInPlayAndSavesAndQuitsOnTheTitle()
	{
		Game.Start();
		Game.Play();
		Host.Key(KeyCode.Escape);
		Assert.False(Host.quit);

		Game.Start();
		Host.Tap("UIBtnSound");
		Host.Tap("UIBtnMenu");

		Host.Key(KeyCode.Escape);
		Assert.False(Host.quit);
		Assert.Equal(GameManager.readyPosUI.x, Game.Position("MenuObject").x);
		// Closing the menu saves nothing; the file appears only when the second Escape quits.
		Assert.False(File.Exists(prefsFile));

		Host.Key(KeyCode.Escape);
		Assert.True(Host.quit);
		Assert.Contains("\"Sound\":1", File.ReadAllText(prefsFile));
	}

	[Fact]
	public void SoundCyclesMusicEffectsMuteAndSavesEach()
	{
		Game.Start();
		// Starting from sound 2, each tap steps to 1, then 0, then wraps to 2; only 2 plays music.
		foreach (var (sound, sprite, music) in new[] { (1, "BTNS_FX", false), (0, "BTNS_MUTE", false), (2, "BTNS_SOUND", true) }) {
			Host.Tap("UIBtnSound");
			Assert.Equal(sound, ConfManager.GetSound());
			Assert.Equal(sprite, Game.SpriteOf("UIBtnSound"));
			Assert.Equal(music, Game.Get<AudioSource>("AudioBGM").isPlaying);
		}
	}

	[Fact]
	public void CreditsComeInAndTappingThemParksThem()
	{
		Game.Start();

		Host.Tap("UIBtnCredit");
		Assert.Equal(GameManager.uiCenter.y, Game.Position("CreditObject").y);

		Host.Tap("CreditObject");
		Assert.Equal(GameManager.readyPosUI.x, Game.Position("CreditObject").x);
	}

	[Fact]
	public void StudioLinkOpensTheStudioAddress()
	{
		Game.Start();

		string printed = Game.Printed(() => GameObject.Find("UIBtnMenu").SendMessage("OnClicked", -1809217347));

		Assert.Contains("[open url] https://studio.example/", printed);
	}
}
