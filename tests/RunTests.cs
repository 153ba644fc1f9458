/*
 * Plays runs of the game, starting fresh for each test, and checks falls, scoring, controls,
 * hazards and both endings. The tests move the game only through Host steps, waits, taps and tilt.
 * They read private state of GameManager and PlayerVAction through Game.Field. Pool counts what is
 * left in a GameManager pool, so a drop during a step shows an object was taken and a rise shows
 * it came back. ActiveFall picks the waterfall clone in play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	public RunTests()
	{
		Game.Start();
	}

	static PlayerVAction Player { get { return Game.Salmon.GetComponent<PlayerVAction>(); } }

	static int Pool(string name)
	{
		return ((ArrayList)Game.Field(Game.Director, name)).Count;
	}

	static GameObject ActiveFall()
	{
		// The first clone below y 25 is taken as the one in play, and First throws if no clone is
		// that low.
		return Host.Objects.First(o => o.name == "WaterFall(Clone)" && o.transform.position.y < 25);
	}

	[Fact]
	public void PlayStartsTheSalmonTheChaserAndTheFirstFall()
	{
		Game.Play();

		Assert.Null(GameObject.Find("TitleObject"));
		Assert.Equal(IN_STAT.READY, Game.Director.inputStat);
		Assert.Equal(1, Game.Field(Player, "status"));
		Assert.Equal(GameManager.camLeftDown.y + 2, Game.Position("Chaser").y, 3);
		Assert.Equal(GameManager.startPos.y, ActiveFall().transform.position.y, 1);
		Assert.True(AdManager.shown);
		Host.Wait(1.1f);
		Assert.False(AdManager.shown);
		Assert.False(AdManager.BannerNull());
	}

	// Stage table: the fall's action level and the gap to the next fall, by fall index.
	static (int level, float min, float max) Stage(int idx)
	{
		// The ranges are checked in order, with 99 tested first. For example, fall 15 gives level
		// 2 and a gap of 8 to 9, fall 99 gives level 1 and exactly 12, and any other fall from 80
		// on gives level 5 and exactly 4.
		return idx < 3 || idx == 99 ? (1, 12, 12) : idx < 6 ? (1, 10, 12) : idx < 10 ? (1, 9, 11) : idx < 20 ? (2, 8, 9)
			: idx < 30 ? (2, 7, 9) : idx < 40 ? (3, 6, 8) : idx < 50 ? (4, 5, 7) : idx < 60 ? (4, 4, 5) : idx < 80 ? (5, 3.5f, 4.5f) : (5, 4, 4);
	}

	[Fact]
	public void FallsFollowTheStageTableAndEveryPoolRecyclesThroughTheWholeRun()
	{
		GameManager gm = Game.Director;
		Game.Play();
		Game.ParkChaser();
		// The fall info array works as a ring: fall idx lives at idx % 6, so each entry is read on
		// the step its fall appears, before the slot is reused six falls later.
		Array infos = (Array)Game.Field(gm, "fallsInfo");
		int made = 0, waves = 0, clouds = 0;
		// The loop stops once 100 new falls have been checked, and gives up after 30000 steps so
		// that a stalled run fails at the count below instead of hanging.
		for (int step = 0; made < 100 && step < 30000; step++) {
			// The pools are copied before the step, so that objects taken during it show up when
			// compared with the pools after it.
			var bears = ((ArrayList)Game.Field(gm, "mBears")).ToArray();
			var vortexes = ((ArrayList)Game.Field(gm, "mVortexes")).ToArray();
			int waveCount = Pool("mWaves"), cloudCount = Pool("mClouds");
			Host.Step();
			// Only a net drop over the step is counted as use, and a pool that grows adds nothing.
			waves += Math.Max(0, waveCount - Pool("mWaves"));
			clouds += Math.Max(0, cloudCount - Pool("mClouds"));
			// fallIdx names the next fall to make, so minus one gives the newest. A value below
			// made means no new fall appeared this step.
			int idx = (int)Game.Field(gm, "fallIdx") - 1;
			if (idx < made)
				continue;
			made++;
			object info = infos.GetValue(idx % 6);
			GameObject fall = (GameObject)Game.Field(info, "fall");
			var (level, min, max) = Stage(idx);
			Assert.Equal(level, fall.transform.Find("Skin").GetComponent<FallSkin>().mType);
			Assert.InRange((float)Game.Field(info, "length"), min, max);
			TDSTAT type = (TDSTAT)Game.Field(info, "type");
			// The first six falls and fall 99 carry no tide type, and every fall from 60 on
			// carries one. Falls 6 to 59 are not checked.
			if (idx < 6 || idx == 99)
				Assert.Equal(TDSTAT.NONE, type);
			else if (idx >= 60)
				Assert.NotEqual(TDSTAT.NONE, type);
			// A bear taken from its pool during this step is charged to the newest fall, which
			// must be 10 or later and not 99. A vortex taken this way must belong to a fall before
			// 70.
			if (bears.Except(((ArrayList)Game.Field(gm, "mBears")).ToArray()).Any())
				Assert.True(idx >= 10 && idx != 99, "bear at fall " + idx);
			if (vortexes.Except(((ArrayList)Game.Field(gm, "mVortexes")).ToArray()).Any())
				Assert.True(idx < 70, "vortex at fall " + idx);
		}
		Assert.Equal(100, made);
		Assert.True(Game.StepUntil(() => Game.Field(gm, "lastFall") == null, 2000));
		Assert.Empty(Host.errors);
		Assert.True(waves > 50 && clouds > 16);
	}

	[Fact]
	public void BoostThenJumpAtFrame8IsGreatAndTheTextAndSplashGoBackToTheirPools()
	{
		Game.Play();
		Game.ParkChaser();
		Transform skin = Game.Salmon.transform.Find("SalmonSkin");
		Assert.True(Game.StepUntil(() => Player.stat == PlayerVAction.VASTAT.RUN, 200));
		Host.Wait(0.6f);
		Assert.Equal(4, Pool("mSplashAnims"));
		Assert.False(Host.Tap("UIReplayBtn"));

		Host.Tap("UIBtnBoost");
		Host.Step();
		Assert.Equal(PlayerVAction.VASTAT.BST, Player.stat);
		Assert.Equal(8, Game.Salmon.GetComponent<Rigidbody>().velocity.y, 3);
		Vector3 step0 = Game.Position("JStep0");
		Assert.Equal(step0.y + 0.7f, Game.Position("JStep1").y, 3);
		Host.Step(4);
		Assert.Equal(step0.y + 1.4f, Game.Position("JStep2").y, 3);

		Host.Tap("UIBtnJump");
		Assert.Equal(step0.y + 2.1f, Game.Position("JStep3").y, 3);
		Assert.Equal(PlayerVAction.VASTAT.JMP, Player.stat);
		Assert.Equal(1.8f, skin.localScale.x);
		TextMesh text = Host.Objects.Where(o => o.name == "PointAnim(Clone)").Select(o => o.GetComponent<TextMesh>()).Single(t => t.text == "GREAT");
		float y0 = text.transform.position.y;
		Host.Wait(0.8f);
		Assert.True(text.transform.position.y > y0 + 0.5f);
		Assert.True(text.color.a < 1);
		Host.Wait(0.5f);
		Assert.Equal(GameManager.readyPosPoint.x, text.transform.position.x);
		Assert.Equal(4, Pool("mPointAnims"));

		Assert.True(Game.StepUntil(() => Player.stat == PlayerVAction.VASTAT.RUN, 200));
		Assert.Equal(1, skin.localScale.x);
		Assert.Equal(3, Pool("mSplashAnims"));
		Host.Wait(0.6f);
		Assert.Equal(4, Pool("mSplashAnims"));

		Host.Tap("UIBtnJump");
		Assert.Contains(Host.Objects, o => o.GetComponent<TextMesh>() is TextMesh t && t.text == "POOR");

		// The first text, used again, does not fade while it rises.
		while (Pool("mPointAnims") > 0)
			Game.Director.DisplayJumpBeauty(2);
		Host.Wait(0.5f);
		Assert.Equal(1, text.color.a);
	}

	[Fact]
	public void TiltPushesSidewaysPastTheDeadZoneAndNotWhileJumping()
	{
		Game.Play();
		Game.ParkChaser();
		Game.StepUntil(() => Player.stat == PlayerVAction.VASTAT.RUN, 200);
		Host.Tilt(0.1f);
		Host.Wait(0.5f);
		// A tilt of 0.1 falls inside the dead zone, so x stays at its starting value of 5.5.
		Assert.Equal(5.5f, Game.Salmon.transform.position.x, 3);

		Host.Tilt(1);
		Host.Wait(0.5f);
		Assert.True(Game.Salmon.transform.position.x > 5.6f);

		Host.Tilt(-1);
		// The x speed is read just after the jump tap, and it must not change for 0.3 seconds
		// despite full tilt the other way.
		Host.Tap("UIBtnJump");
		float vx = Game.Salmon.GetComponent<Rigidbody>().velocity.x;
		Host.Wait(0.3f);
		Assert.Equal(vx, Game.Salmon.GetComponent<Rigidbody>().velocity.x);
	}

	[Fact]
	public void HittingAFallOutsideTheGapLosesControlUntilTheSalmonLeavesIt()
	{
		Game.Play();
		Game.ParkChaser();
		float fallX = ActiveFall().transform.position.x;
		// The salmon is placed 3 units to the side of the fall nearer x 5.5, at the height
		// SwimUntil holds, so that it meets the fall outside its gap.
		Game.Salmon.transform.position = new Vector3(fallX > 5.5f ? fallX - 3 : fallX + 3, 5, 0);

		Assert.True(Game.SwimUntil(() => (bool)Game.Field(Player, "lostControl"), 1200));
		Assert.Contains(Host.Objects, o => o.GetComponent<TextMesh>() is TextMesh t && t.text == "...");
		Assert.True(Game.StepUntil(() => !(bool)Game.Field(Player, "lostControl"), 200));
	}

	[Fact]
	public void PassingAFallScoresEndingsTimes100PlusItsLevelAndSetsItsTide()
	{
		ConfManager.AddEndingCount();
		// Play(60) starts the run at fall index 60, with one ending recorded just above, and the
		// expected 161 rests on both.
		Game.Play(60);
		Game.ParkChaser();
		GameObject fall = ActiveFall();
		Game.Salmon.transform.position = new Vector3(fall.transform.position.x, 5, 0);

		Assert.True(Game.SwimUntil(() => Game.Get<TextMesh>("UIValueScore").text != "0", 1200));
		Assert.Equal("161", Game.Get<TextMesh>("UIValueScore").text);
		Assert.Equal("161", Game.Get<TextMesh>("UIValueScoreBK").text);
		object info = ((Array)Game.Field(Game.Director, "fallsInfo")).Cast<object>().Single(i => Game.Field(i, "fall") == fall);
		Assert.NotEqual(TDSTAT.NONE, Player.tide);
		Assert.Equal(Game.Field(info, "type"), Player.tide);
	}

	[Fact]
	public void InAVortexTheBoostIsCutToATenth()
	{
		Game.Play();
		Game.ParkChaser();
		Game.StepUntil(() => Player.stat == PlayerVAction.VASTAT.RUN, 200);
		GameObject vortex = Game.Director.PopVortex();
		vortex.transform.position = Game.Salmon.transform.position;
		vortex.SendMessage("GoAction");

		Host.Tap("UIBtnBoost");
		Host.Step();
		// Inside the vortex the same boost gives 0.8, a tenth of 8. Pushing the vortex back to its
		// pool restores the full boost of 8.
		Assert.Equal(0.8f, Game.Salmon.GetComponent<Rigidbody>().velocity.y, 3);

		Game.Director.PushVortex(vortex);
		Host.Tap("UIBtnBoost");
		Host.Step();
		Assert.Equal(8, Game.Salmon.GetComponent<Rigidbody>().velocity.y, 3);
	}

	[Fact]
	public void TheChaserCatchingTheSalmonShowsTheResultsAndKeepsTheBest()
	{
		// The top score is 50, the player logs in, and the run score is forced to 60, so the run
		// beats the best and the new score is posted.
		ConfManager.SetTopScore(50);
		Host.Tap("UIBtnFBIO");
		Game.Play();
		Game.SetField(Game.Director, "statScore", 60);

		string printed = Game.Printed(() => Game.StepUntil(() => GameManager.bEnd, 500));
		Assert.True(GameManager.bEnd);
		Assert.Contains("[vibrate]", printed);
		Assert.Equal(IN_STAT.BLOCK, Game.Director.inputStat);
		Assert.Equal("60", Game.Get<TextMesh>("RecordVluScore").text);
		Assert.Equal("60", Game.Get<TextMesh>("RecordVluBest").text);
		Assert.Contains("\"score\":60", Game.StoredScores());
		Assert.Equal(GameManager.uiCenter.y, Game.Position("ResultObject").y);
		Assert.True(Game.Get<AudioSource>("AudioFail").isPlaying);
		Assert.False(Game.Get<AudioSource>("AudioBGM").isPlaying);
		Assert.Equal("END_0", Game.SpriteOf("EndingSkin"));
		Assert.Equal(GameManager.uiCenter.y, Game.Position("EndingSkin").y);
		Assert.Equal(GameManager.readyPos.y, Game.Position("UIBtnBoost").y);
		Assert.Equal(GameManager.readyPos.y, Game.Position("UIBtnJump").y);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PassingTheFinalFallIsTheHappyEndWithResultsEightSecondsLater()
	{
		Host.Tap("UIBtnFBIO");
		// Fall 99 is the final fall, and Stage gives it the same level and gap as the first falls.
		Game.Play(99);
		Game.ParkChaser();
		Game.Salmon.transform.position = new Vector3(ActiveFall().transform.position.x, 5, 0);

		Assert.True(Game.SwimUntil(() => ConfManager.GetEndingCount() == 1, 2500));
		Assert.Equal("100", Game.Get<TextMesh>("UIValueScore").text);
		// Status 2 marks the happy end here. The result screen waits off to the side for 5.1
		// seconds and is centred about 8 seconds after the pass.
		Assert.Equal(2, Game.Field(Player, "status"));
		Host.Wait(5.1f);
		Assert.Equal("END_1", Game.SpriteOf("EndingSkin"));
		Assert.Equal(GameManager.readyPosUI.x, Game.Position("ResultObject").x);
		Host.Wait(3);
		Assert.Equal(GameManager.uiCenter.y, Game.Position("ResultObject").y);
		Assert.Equal("100", Game.Get<TextMesh>("RecordVluBest").text);
		Assert.Equal(100, ConfManager.GetTopScore());
		Assert.Contains("\"score\":100", Game.StoredScores());
	}

	[Fact]
	public void ReplayLoadsAFreshTitle()
	{
		Game.Play();
		Game.StepUntil(() => GameManager.bEnd, 500);

		Host.Tap("UIReplayBtn");
		Host.Step(5);

		Assert.False(GameManager.bEnd);
		Assert.NotNull(GameObject.Find("TitleObject"));
		Assert.Equal("0", Game.Get<TextMesh>("UIValueScore").text);
		Assert.Equal(5.5f, Game.Salmon.transform.position.y);
		Assert.Equal(8, Host.Objects.Count(o => o.name == "WaterFall(Clone)"));
		Host.Tap("UIPlayBtn");
		Assert.Equal(IN_STAT.READY, Game.Director.inputStat);
	}

	[Fact]
	public void ABearBumpsTheSalmonByWhereItIs()
	{
		Game.Play();
		Game.ParkChaser();
		Game.StepUntil(() => Player.stat == PlayerVAction.VASTAT.RUN, 200);
		Transform salmon = Game.Salmon.transform;

		// Each case places a bear beside the salmon. A bear 0.9 above pushes it down 0.2, a bear
		// 0.9 below pushes it up 0.2, and a bear 0.7 to the right leaves y alone and gives an x
		// speed of 0.12.
		foreach (var (offset, dy, dvx) in new[] { (new Vector3(0, 0.9f, 0), -0.2f, 0f), (new Vector3(0, -0.9f, 0), 0.2f, 0f), (new Vector3(0.7f, 0, 0), 0f, 0.12f) }) {
			salmon.position = new Vector3(4, 5, 0);
			Rigidbody rb = salmon.GetComponent<Rigidbody>();
			rb.velocity = Vector3.zero;
			GameObject bear = Game.Director.PopBear();
			bear.transform.position = salmon.position + offset;
			bear.SendMessage("GoAction", 1);
			Host.Step();
			Assert.Equal(5 + dy, salmon.position.y, 1);
			Assert.Equal(dvx, rb.velocity.x, 3);
			Game.Director.PushBear(bear);
			Host.Step();
		}
	}
}
