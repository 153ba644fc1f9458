/*
 * Checks the Facebook side of the game, starting the game fresh for each test. The constructor
 * points WWW_FOLDER at a temporary folder before starting the game, and Dispose clears the
 * variable and removes the folder. The tests log in and out with the UIBtnFBIO button, play a run
 * to its end, and read the friend rows, the photos, the stored scores and the printed feed text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FacebookTests : IDisposable
{
	/// <summary>
	/// A new Guid for each test instance keeps each test's photo files apart.
	/// </summary>
	readonly string photos = Path.Combine(Path.GetTempPath(), "photos-" + Guid.NewGuid());

	public FacebookTests()
	{
		Environment.SetEnvironmentVariable("WWW_FOLDER", photos);
		Game.Start();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("WWW_FOLDER", null);
		if (Directory.Exists(photos))
			Directory.Delete(photos, true);
	}

	// A PNG header of that size at the user's picture address.
	void AddPhoto(string userId, int width, int height)
	{
		string dir = Path.Combine(photos, "graph.facebook.com", userId);
		Directory.CreateDirectory(dir);
		// The width and height fill only the last byte of the two big-endian fields that WWW reads
		// at offsets 16 and 20, so sizes above 255 do not come through.
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 };
		File.WriteAllBytes(Path.Combine(dir, "picture"), png);
	}

	[Fact]
	public void LoginShowsTheFriendsScoresAndPhotosAndLogoutTurnsTheButtonBack()
	{
		ConfManager.SetTopScore(30);
		Host.Tap("UIBtnFBIO");
		Assert.Equal("FB_IN", Game.SpriteOf("UIBtnFBIO"));
		Assert.Equal(FB_STAT.LOGIN3, FbManager.GetFbStat());
		AddPhoto(FB.UserId, 64, 48);

		Game.Play();
		Game.StepUntil(() => GameManager.bEnd, 500);
		Host.Tap("UIReplayBtn");
		Host.Step(5);
		Assert.Equal("FB_IN", Game.SpriteOf("UIBtnFBIO"));
		Assert.Equal("30", Game.Get<TextMesh>("Point1").text);
		Assert.Equal(64, Game.Get<SpriteRenderer>("Photo1").sprite.texture.width);
		Assert.Equal(48, Game.Get<SpriteRenderer>("Photo1").sprite.texture.height);

		Host.Tap("UIBtnFBIO");
		Assert.Equal("FB_OUT", Game.SpriteOf("UIBtnFBIO"));
		Assert.Equal(FB_STAT.LOGOUT2, FbManager.GetFbStat());
	}

	[Fact]
	public void LoggedOutNothingIsPostedAndWithoutAPhotoTheFriendsShowThePlaceholder()
	{
		ConfManager.SetTopScore(30);
		Game.Play();
		Game.StepUntil(() => GameManager.bEnd, 500);
		Assert.Contains("\"data\":[]", Game.StoredScores());

		Host.Tap("UIBtnFBIO");
		FbManager.CallPostScore(GameObject.Find("GameDirector"), 30);
		Game.Get<TextMesh>("Point1").text = "-";
		Host.Tap("UIBtnFBIO");
		Host.Tap("UIBtnFBIO");
		Host.Step();

		Assert.Equal("PERSON", Game.SpriteOf("Photo1"));
		Assert.Equal("0", Game.Get<TextMesh>("Point1").text);
	}

	[Fact]
	public void ShareSendsTheCurrentScoreInTheFeed()
	{
		Game.SetField(Game.Director, "statScore", 12);

		string printed = Game.Printed(() => GameObject.Find("UIBtnMenu").SendMessage("OnClicked", -650265899));

		Assert.Contains("[fb feed] I just jump over [12] water falls", printed);
		Assert.Equal("a Feed has been loaded.", FbManager.lastResponse);
	}
}
