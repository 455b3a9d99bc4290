/*
 * Plays one or two test levels through Play's command runner and checks the runner, camera, HUD,
 * menus and saved PlayerPrefs values after each burst of frames. Play.Level resets the host, marks
 * the earlier levels done with full scores and starts level n from the level list, so each test
 * begins with only that progress saved. Small helpers read or change the live scene between
 * bursts, and the polling helper advances the game in 0.02 s waits and asserts its condition.
 * Several tests restart or revive within one run, so later asserts depend on what the earlier
 * commands left behind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level's run and the rules it rests on, played through the example.</summary>
public class LevelTests
{
	/// <summary>
	/// Searches only the objects Host.Live yields and gives the first with that exact name, or null
	/// when there is none; Until(() =&gt; !Find(...)) relies on that null to detect that an object
	/// is gone.
	/// </summary>
	internal static GameObject Find(string name) { return Host.Live().FirstOrDefault(g => g.name == name); }

	/// <summary>Runs frames until done holds (asserted), at most seconds' worth of frames; gives what was printed.</summary>
	internal static string Until(System.Func<bool> done, float seconds = 20)
	{
		var s = "";
		// done is checked before every frame, so a condition that already holds runs no frame.
		// Each pass is one 0.02 s wait: the default 20 s allows 1000 frames, and 2 s allows 100.
		for (int n = (int)(seconds * 50); !done() && n > 0; n--) s += Play.Run("wait 0.02");
		// Fails the test when the frame budget runs out with done still false. A done that records
		// values, such as a peak height, is called once more here.
		Assert.True(done());
		return s;
	}

	/// <summary>
	/// The runner's z position, used throughout as the distance travelled along the track.
	/// </summary>
	internal static float Z { get { return Play.Runner.transform.position.z; } }
	/// <summary>
	/// This only zeroes health. The death, the ragdoll and the revive menu appear after later
	/// frames run.
	/// </summary>
	static void Kill() { Play.Runner.GetComponent<Health>().currentHealth = 0; }

	[Fact]
	public void LevelStartSpawnsTheRunnerWithCameraHudAndTutorial()
	{
		// With no saved run the ghost goes at once.
		Assert.DoesNotContain("Exception", Play.Level(1));
		// The runner spawns within half a unit of (0, 1, 0).
		Assert.True(Vector3.Distance(Play.Runner.transform.position, new Vector3(0, 1, 0)) < 0.5f);
		var output = Play.Run("wait 1", "screen");
		var cam = GameController.gameController.cam;
		Assert.Equal(Play.Runner.transform, cam.target);
		// Exact equality: after a second the camera sits on the runner's own position, not at an
		// offset from it.
		Assert.True(cam.transform.position == Play.Runner.transform.position);
		Assert.NotNull(PlayUI.ui);
		Assert.Contains("label HudLives: 0", output);
		Assert.Contains("label Hint: Steer", output);
		// Level 2 opens with the jump hint, while level 1 shows the steering hint.
		Assert.Contains("label Hint: Press Jump", Play.Level(2, "wait 1", "screen"));
		// With _tutorial at 2, level 2 replayed from the menus shows no hint at all.
		PlayerPrefs.SetInt("_tutorial", 2);
		output = Play.Run("key Escape", "click ToMenu", "wait 0.1", "click Play", "click Episode1", "click Round1", "wait 1", "screen");
		Assert.Contains("scene: Test_2", output);
		Assert.DoesNotContain("label Hint", output);
	}

	[Fact]
	public void TheRunnerRunsAtTheCapSteersTurnsWithTheMouseAndChainsJumps()
	{
		Play.Level(1, "wait 1");
		var pm = Play.Runner;
		var rb = pm.GetComponent<Rigidbody>();
		// After one second the forward speed is at the cap, between 8.9 and 9.01.
		Assert.InRange(rb.velocity.z, 8.9f, 9.01f);
		float top = 0, top2 = 0;
		Play.Run("press Jump");
		// Records the peak of the first jump and waits until the runner falls back below 1.6,
		// where a second press can still chain.
		Until(() => { top = Mathf.Max(top, pm.transform.position.y); return rb.velocity.y < 0 && pm.transform.position.y < 1.6f; });
		Play.Run("press Jump");
		// The second press must start a rise within 0.3 s.
		Until(() => rb.velocity.y > 0, 0.3f);
		Until(() => { top2 = Mathf.Max(top2, pm.transform.position.y); return rb.velocity.y < 0; });
		Assert.InRange(top, 9, 10);
		// The chained jump must peak more than 2 units above the first, which itself peaks between
		// 9 and 10.
		Assert.True(top2 > top + 2);
		Until(() => pm.grounded, 5);
		Play.Run("axis Horizontal 1", "wait 0.3", "axis Horizontal 0");
		// 0.3 s of full right steering moves the runner past x 0.5.
		Assert.True(pm.transform.position.x > 0.5f);
		Play.Run("axis Mouse X 90", "wait 0.02", "axis Mouse X 0", "wait 0.5");
		// One frame of mouse X 90 turns the runner so that, 0.5 s later, it runs along x at over
		// 8.
		Assert.True(rb.velocity.x > 8);
	}

	[Fact]
	public void CoinsAddToTheLevelMoneyAndTheHudShowsLivesMoneyAndStars()
	{
		// The steer after 2.75 s takes the runner over coins: 4 are taken, and 6 of the 10 stay in
		// the scene.
		Play.Level(1, "wait 2.75", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 1");
		// Lives are set directly, so the HUD refresh during the next wait shows 2.
		OH.oh.live = 2;
		var output = Play.Run("wait 1.1", "screen");
		Assert.Equal(4, GameController.gameController.money);
		Assert.Equal(6, Object.FindObjectsOfType<Coin>().Length);
		Assert.Contains("label HudMoney: 4", output);
		Assert.Contains("label HudLives: 2", output);
		// With 4 coins the second star is lit and the third is not.
		Assert.Contains("sprite HudStar2: star_1", output);
		Assert.Contains("sprite HudStar3: star_0", output);
	}

	[Fact]
	public void BallsAreThrownPickedUpAndTheMineAndTeleportBallsWork()
	{
		// The held ball thrown sideways off the track, the mine picked up on the way and thrown at the defender.
		Play.Level(1, "wait 0.5", "axis Mouse X 45", "wait 0.04", "axis Mouse X 0", "press Fire1", "axis Mouse X -45", "wait 0.04", "axis Mouse X 0");
		// Throwing the held ball clears hasBall and hides the ball shown on the camera.
		Assert.False(Play.Runner.hasBall);
		Assert.False(GameController.gameController.cam.ball.activeSelf);
		Assert.True(Find("Pointer").activeSelf);
		// The pointer, turned with the runner, points at a ball from a unit above it.
		var pm = Play.Runner.transform;
		var dir = pm.rotation * Find("Pointer").transform.localRotation * Vector3.forward;
		// dir is the pointer's forward in world space. Some ball must lie within 1 degree of it,
		// measured from one unit above the runner.
		Assert.True(Object.FindObjectsOfType<BallBase>().Min(b => Vector3.Angle(dir, b.transform.position - pm.position - pm.up)) < 1);
		// Within 7.4 s more, the runner picks up the mine ball, and the pointer hides while a ball
		// is held.
		var output = Play.Run("wait 7.4", "screen");
		Assert.Contains("holding a ball", output);
		Assert.Contains("held ball: MinaMesh", output);
		Assert.False(Find("Pointer").activeSelf);
		Play.Run("press Fire1");
		// The mine thrown at the defender must destroy it within 3 s and leave an explosion.
		Until(() => !Find("Defender"), 3);
		Assert.NotNull(Find("Explosion(Clone)"));
		// The teleport ball moves the runner to where it lands and comes back; throws stay two seconds apart.
		Play.Level(2, "wait 1.2", "press Fire1");
		Assert.False(Play.Runner.hasBall);
		float z = Z;
		Until(() => Play.Runner.hasBall, 2);
		// By the time the teleport ball returns, the runner has been carried more than 20 units
		// ahead.
		Assert.True(Z > z + 20);
		Play.Run("press Fire1");
		// A press right after the ball comes back keeps the ball; a press 0.6 s later throws it.
		Assert.True(Play.Runner.hasBall);
		Play.Run("wait 0.6", "press Fire1");
		Assert.False(Play.Runner.hasBall);
	}

	[Fact]
	public void TheFinishWithCoinsAndBallShowsTheEndScreenSavesAndPays()
	{
		// 17 s is enough for the unsteered level-1 run to reach the finish.
		var output = Play.Level(1, "wait 17", "screen");
		Assert.Contains("menu: EndGameMenu", output);
		// All 10 coins give the full score of 1. levelDone becomes 1, and the level's 10 gold is
		// added to the saved money.
		Assert.Contains("label EndText: Level complete! Gold: 10", output);
		Assert.Contains("sprite EndStar3: star_1", output);
		Assert.Equal(1, PlayerPrefs.GetInt("levelDone"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("levelScore1"));
		Assert.Equal(10, OH.oh.money);
		Assert.Contains("Steam achievement: Level1", output);
		Assert.Contains("Analytics: levelDone level=1", output);
	}

	[Fact]
	public void TheEndScreensNextPlaysTheNextLevel()
	{
		Play.Level(1, "wait 17");
		// Next logs the start of level 2, loads Test_2 and puts the runner back near z 0.
		var output = Play.Run("click Next", "wait 0.5", "screen");
		Assert.Contains("Analytics: startLevel level=2", output);
		Assert.Contains("scene: Test_2", output);
		Assert.InRange(Z, 0, 5);
	}

	[Fact]
	public void ARunnerStoppedForStopDieTimeDiesAndTheRestartScreenFollows()
	{
		// Steered to the wall at x 8, z 80, jumping over the trap whose bullet would knock it down.
		Play.Level(2, "wait 3.3", "axis Horizontal 1", "wait 1.25", "axis Horizontal 0", "wait 1.1", "press Jump");
		var rb = Play.Runner.GetComponent<Rigidbody>();
		// Waits until the runner is past z 70 and nearly still against the wall.
		Until(() => Z > 70 && rb.velocity.magnitude < 1, 6);
		float stopped = Time.time;
		// playerScript turning null marks the death, which must come about 2 s after the stop.
		Until(() => !GameController.gameController.playerScript, 3);
		Assert.InRange(Time.time - stopped, 1.9f, 2.2f);
		var cam = GameController.gameController.cam;
		Assert.True(cam.anim.GetBool("Dead"));
		// The camera plays its Dead animation and stays near z 76, short of the wall.
		Assert.InRange(cam.transform.position.z, 75.5f, 76.5f);
		// The revive menu appears between 1.3 and 1.6 s after the death and shows the crash
		// reason.
		Assert.DoesNotContain("menu: ReviveMenu", Play.Run("wait 1.3", "screen"));
		var output = Play.Run("wait 0.3", "screen");
		Assert.Contains("menu: ReviveMenu", output);
		Assert.Contains("label Reason: Crashed!", output);
	}

	[Fact]
	public void ReviveSpendsALifeAtTheSpawnBehindAndRestartReloads()
	{
		Play.Level(1, "wait 7");
		Kill();
		Play.Run("wait 2");
		OH.oh.live = 1;
		var output = Play.Run("click Revive", "wait 0.1", "screen");
		// The death came at 7 s. Revive puts the runner at the spawn between z 60 and 61.5, behind
		// that point, and spends the only life.
		Assert.InRange(Z, 60, 61.5f);
		Assert.Equal(0, OH.oh.live);
		Assert.DoesNotContain("menu: ReviveMenu", output);
		Kill();
		// Restart reloads Test_1 from near z 0 with the level money back at 0.
		output = Play.Run("wait 2", "click Restart", "wait 0.1", "screen");
		Assert.Contains("scene: Test_1", output);
		Assert.InRange(Z, 0, 1.5f);
		Assert.Contains("level money 0 of 10 coins", output);
	}

	[Fact]
	public void EscapeTogglesThePauseMenuAndItsButtonGoesToTheMainMenu()
	{
		// Pausing unlocks and shows the cursor. Escape again resumes the game and locks and hides
		// the cursor.
		var output = Play.Level(1, "wait 0.5", "key Escape", "screen");
		Assert.Contains("menu: PauseMenu", output);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		Assert.DoesNotContain("menu: PauseMenu", Play.Run("key Escape", "screen"));
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		Assert.Contains("scene: MainMenu", Play.Run("key Escape", "click ToMenu", "wait 0.1", "screen"));
	}

	[Fact]
	public void TheSavedRunReplaysAsAGhostAndAFailedOneEndsAsARagdoll()
	{
		Play.Level(1, "wait 3");
		Kill();
		Play.Run("wait 2");
		// The run died after 3 s, so byte 4 of the saved run is 0, the failed outcome.
		Assert.Equal(0, System.Convert.FromBase64String(PlayerPrefs.GetString("Recorded_Test_1"))[4]);
		// Restart replays that run as a ghost, which starts more than 3 units ahead of the runner.
		Assert.Contains("ghost at", Play.Run("click Restart", "wait 0.5", "screen"));
		var ghost = Object.FindObjectOfType<ShadowRunnerScript>();
		Assert.True(ghost.transform.position.z > Z + 3);
		// When the failed replay ends, the ghost deactivates and a ragdoll appears at its last
		// position, with its first child at local y 0.
		Until(() => !ghost.gameObject.activeSelf, 5);
		var ragdoll = Find("Ragdoll(Clone)");
		Assert.True(ragdoll.transform.position == ghost.transform.position);
		Assert.Equal(0, ragdoll.transform.GetChild(0).localPosition.y);
	}

	[Fact]
	public void TheFreeVersionPausesOnTheBuyFullMenuThatOpensTheStore()
	{
		// The variable is cleared in finally, so later tests start as the full version.
		System.Environment.SetEnvironmentVariable("FREE_VERSION", "1");
		try
		{
			var output = Play.Level(1, "wait 1", "screen");
			Assert.Contains("menu: BuyFullMenu", output);
			// A timeScale of 0 stops the game, so a second of waits leaves z unchanged.
			Assert.Equal(0, Time.timeScale);
			float z = Z;
			Play.Run("wait 1");
			Assert.Equal(z, Z);
			Assert.Contains("OpenURL: https://store.example.com/full-game", Play.Run("click BuyFull"));
		}
		finally { System.Environment.SetEnvironmentVariable("FREE_VERSION", null); }
	}

	[Fact]
	public void AGhostFollowsTheRecordedPathPoint8Below()
	{
		// A run steered to negative x (missing the coins) with a jump, finished; the next try replays it.
		Play.Level(1, "axis Horizontal -1");
		var trail = new List<Vector3> { Play.Runner.transform.position };
		// Runs at most 900 frames (18 s) and stops once the level completes. Every frame's
		// position goes into trail.
		for (int i = 0; i < 900 && !GameController.gameController.complete; i++)
		{
			// At frame 20 (0.4 s in) the steering stops and the jump is pressed.
			if (i == 20) Play.Run("axis Horizontal 0", "press Jump");
			Play.Run("wait 0.02");
			trail.Add(Play.Runner.transform.position);
		}
		// The run must go past x -1 and above y 5, so the ghost checks cover both sideways and
		// vertical movement.
		Assert.Contains(trail, p => p.x < -1);
		Assert.Contains(trail, p => p.y > 5);
		Assert.True(GameController.gameController.complete);
		Play.Run("click Restart", "wait 0.1");
		var ghost = Object.FindObjectOfType<ShadowRunnerScript>();
		int n = 0;
		for (; ghost.gameObject.activeSelf && n < 1000; n++)
		{
			// Between the two recorded points around it (a sample's run is under 2.5 m), 0.8 lower.
			var g = ghost.transform.position;
			// The recorded points within 2.5 m in z must bracket the ghost, with 0.1 of slack.
			var near = trail.Where(p => Mathf.Abs(p.z - g.z) < 2.5f).ToList();
			Assert.InRange(g.y + 0.8f, near.Min(p => p.y) - 0.1f, near.Max(p => p.y) + 0.1f);
			Assert.InRange(g.x, near.Min(p => p.x) - 0.1f, near.Max(p => p.x) + 0.1f);
			Play.Run("wait 0.02");
		}
		// The ghost stays active for 650 to 999 frames, 13 s to just under 20 s. A finished run
		// leaves no ragdoll.
		Assert.InRange(n, 650, 999);
		Assert.Null(Find("Ragdoll(Clone)"));
	}

	[Fact]
	public void TheRecorderKeepsASuccessOverAFailureAndTheShorterOfTheSameOutcome()
	{
		Play.Level(1);
		// Plays for the given seconds, ends the recording with that outcome and restarts. It then
		// reads the stored run: bytes 2 and 3 as a little-endian value that grows with run length,
		// and byte 4 as the outcome flag.
		int[] Try(float seconds, bool success)
		{
			Play.Run("wait " + seconds);
			ShadowRunnerRecorderScript.instance.FinishRecording(success);
			GameController.gameController.Restart();
			Play.Run("wait 0.1");
			var b = System.Convert.FromBase64String(PlayerPrefs.GetString("Recorded_Test_1"));
			return new[] { b[2] + b[3] * 256, b[4] };
		}
		var failed = Try(2, false);
		Assert.Equal(0, failed[1]);
		// A 1 s failure replaces the 2 s failure, and a later 2 s failure leaves it in place.
		var shorter = Try(1, false);
		Assert.True(shorter[0] < failed[0]);
		Assert.Equal(shorter, Try(2, false));
		// A success replaces any failure, a later failure does not replace it, and a shorter
		// success does.
		var won = Try(3, true);
		Assert.Equal(1, won[1]);
		Assert.Equal(won, Try(1, false));
		Assert.True(Try(2, true)[0] < won[0]);
	}

	[Fact]
	public void ReviveTakesTheFurthestSpawnAtOrBehindTheDeathAndNeedsALife()
	{
		// A death at 3 s revives at z 0, and a death past z 120 revives at z 120. The two lives
		// cover two revives; a third Revive with no life left leaves no runner and the menu still
		// up.
		Play.Level(1, "wait 3");
		OH.oh.live = 2;
		Kill();
		Play.Run("wait 2", "click Revive", "wait 0.1");
		Assert.InRange(Z, 0, 1.5f);
		Play.Run("wait 14");
		Assert.True(Z > 120);
		Kill();
		Play.Run("wait 2", "click Revive", "wait 0.1");
		Assert.InRange(Z, 120, 121.5f);
		Kill();
		var output = Play.Run("wait 2", "click Revive", "wait 0.1", "screen");
		Assert.Contains("runner: none", output);
		Assert.Contains("menu: ReviveMenu", output);
	}

	[Fact]
	public void TheFinishPassesOnlyWithTheCoinShareAndTheBall()
	{
		// 5 of 10 coins: under the 0.6 share.
		var output = Play.Level(1, "wait 3.3", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 14", "screen");
		// The run fails, so levelDone stays 0 and no money is added.
		Assert.Contains("label Reason: Not enough gold", output);
		Assert.Equal(0, PlayerPrefs.GetInt("levelDone"));
		Assert.Equal(0, OH.oh.money);
		// Revived, the run is played again from the start, alone, and can finish: the coins left make it pass.
		OH.oh.live = 1;
		Assert.DoesNotContain("Exception", Play.Run("click Revive", "wait 0.1"));
		// Revive must leave exactly one PlayerMove in the scene.
		Assert.Single(Object.FindObjectsOfType<PlayerMove>());
		Until(() => GameController.gameController.complete);
		Assert.Contains("label EndText: Level complete! Gold: 10", Play.Run("wait 0.1", "screen"));
		// 6 of 10, the share itself, and the ball: passes, and a better saved score stays.
		Play.Level(1, "wait 3.8", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		// Set during the run, so the finish sees 0.9, above this run's 0.6, and keeps it.
		PlayerPrefs.SetFloat("levelScore1", 0.9f);
		output = Play.Run("wait 14", "screen");
		Assert.Contains("label EndText: Level complete! Gold: 6", output);
		Assert.Equal(1, PlayerPrefs.GetInt("levelDone"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("levelScore1"));
		Assert.Equal(6, OH.oh.money);
		// Every coin, but the ball thrown at the defender and the pickups passed by.
		output = Play.Level(1, "wait 0.5", "press Fire1", "wait 5.8", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 11", "screen");
		Assert.Contains("level money 10 of 10", output);
		// With every coin taken, the missing ball alone fails the run.
		Assert.Contains("label Reason: No ball!", output);
		Assert.Equal(0, PlayerPrefs.GetInt("levelDone"));
	}

	[Fact]
	public void NextIsRefusedAfterTheLastLevelWithTheGameOverTextAndExitGoesToTheMenu()
	{
		var output = Play.Level(2, "wait 11", "press Jump", "wait 20", "screen");
		Assert.Contains("label EndText: You have passed every level! Gold: " + GameController.gameController.money, output);
		// After level 2, the end text reports every level passed and the Next button's con is
		// disabled.
		Assert.False(PlayUI.ui.endGame.con.isEnabled);
		output = Play.Run("click Next", "wait 0.5", "screen");
		// Next then starts nothing and Test_2 stays loaded. Exit loads MainMenu.
		Assert.DoesNotContain("startLevel", output);
		Assert.Contains("scene: Test_2", output);
		Assert.Contains("scene: MainMenu", Play.Run("click Exit", "wait 0.1", "screen"));
	}
}
