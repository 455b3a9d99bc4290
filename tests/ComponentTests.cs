/*
 * Drives the example levels with scripted commands (waits, axis values, button presses, clicks)
 * and checks how each level component acts on the runner and the scene: enemies, hazards,
 * boosters, the teleport, camera triggers, sounds and respawning. Each test starts a level with
 * Play.Level, advances it with Play.Run or by polling a condition through Until, and reads objects
 * looked up by name with Find. Play.Level, Play.Run and Until return the console text written
 * meanwhile, so sounds are checked through the stub AudioSource's "Play audio: name" lines, which
 * Count tallies.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelTests;

/// <summary>The level components where the runner meets them in the example's levels.</summary>
public class ComponentTests
{
	/// <summary>
	/// Splitting on part gives one more piece than there are occurrences: "x cheer y cheer" split
	/// on "cheer" gives three pieces, so the count is 2.
	/// </summary>
	static int Count(string s, string part) { return s.Split(part).Length - 1; }

	[Fact]
	public void TheDefenderChasesAttacksAndDiesWhenLandedOn()
	{
		// Steered into its sight beside the track.
		Play.Level(1, "wait 5.5", "axis Horizontal 1", "wait 0.6", "axis Horizontal 0");
		var ai = Find("Defender").GetComponent<RunnerEnemyAI>();
		var health = Play.Runner.GetComponent<Health>();
		Assert.True(ai.moveToPointsScript.enabled);
		// The defender's first hit leaves the runner 2 of its 3 health.
		Until(() => health.currentHealth < 3, 6);
		Assert.Equal(2, health.currentHealth);
		Assert.True(ai.transform.position.z < 94);
		// While the defender attacks, its patrol script is off, and both Moving and Attacking are
		// set on its animator.
		Assert.False(ai.moveToPointsScript.enabled);
		Assert.True(ai.animatorController.GetBool("Moving"));
		Assert.True(ai.animatorController.GetBool("Attacking"));
		Play.Run("wait 0.2");
		Assert.True(Play.Runner.transform.position.y > 1.5f);
		Play.Runner.GetComponent<Health>().currentHealth = 0;
		Play.Run("wait 0.1");
		// Once the runner's health is 0, the defender goes back to its patrol within 0.1 s.
		Assert.True(ai.moveToPointsScript.enabled);
		// Jumping onto it: the runner bounces off in the air and the defender, hurt to 0, goes.
		Play.Level(1, "wait 3", "axis Horizontal 1", "wait 0.95", "axis Horizontal 0", "wait 4.2", "press Jump");
		var rb = Play.Runner.GetComponent<Rigidbody>();
		// Waiting for the vertical speed to turn negative and then positive catches the fall onto
		// the defender and the bounce off it.
		Until(() => rb.velocity.y < 0, 3);
		Until(() => rb.velocity.y > 0, 3);
		Assert.True(Play.Runner.transform.position.y > 2.5f);
		Assert.Equal(1, Play.Runner.onEnemyBounce);
		Assert.Null(Find("Defender"));
	}

	[Fact]
	public void TheBarrelAndTheFrogTurnAndJumpAtTheRunner()
	{
		Play.Level(2, "wait 11", "press Jump");
		var barrel = Find("Barrel");
		var fuse = Find("Fuse");
		var hoops = Find("Hoops");
		var frog = Find("Frog").GetComponent<Frog>();
		bool lit = false, blast = false, jumped = false;
		Until(() =>
		{
			// The flags are ORed in on every poll, so a state seen at any moment counts even if it
			// has passed by the time the hoops are gone and the frog plays its death.
			lit |= fuse.activeSelf && hoops.activeSelf;
			blast |= Find("Explosion(Clone)") != null;
			jumped |= frog.anim.IsPlaying("jump");
			return !hoops.activeSelf && frog.anim.IsPlaying("death");
		}, 10);
		Assert.True(lit && blast && jumped);
		Assert.True(barrel.transform.rotation != Quaternion.identity);
		Assert.True(Vector3.Distance(barrel.transform.position, new Vector3(10, 0.5f, 175)) > 5);
	}

	[Fact]
	public void TheBulletKnocksTheWallDownAndGoesOnItsHit()
	{
		Play.Level(2, "wait 6");
		var wall = Find("Wall");
		Until(() => !wall.activeSelf, 3);
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.Null(Find("Bullet"));
	}

	[Fact]
	public void TheJumperThrowsTheRunnerUp()
	{
		Play.Level(2, "wait 11", "press Jump");
		float top = 0;
		// The runner's highest point is tracked on every poll, not read at the end.
		var output = Until(() => { top = Mathf.Max(top, Play.Runner.transform.position.y); return Z > 160; }, 6);
		Assert.True(top > 15);
		Assert.Contains("Play audio: boing", output);
	}

	[Fact]
	public void TheSpeederSpeedsUpForAWhileAndTheStopTriggerStopsTheRunner()
	{
		Play.Level(2);
		var rb = Play.Runner.GetComponent<Rigidbody>();
		// After Z passes 62.5 the run goes on 0.3 s before the speed is read, and both outputs are
		// joined so the speed sound is found in either.
		var output = Until(() => Z > 62.5f, 9) + Play.Run("wait 0.3");
		Assert.InRange(rb.velocity.z, 13.5f, 14.01f);
		Assert.Contains("Play audio: speed", output);
		Assert.False(Find("SpeedArrow").activeSelf);
		float t = Time.time;
		// Two seconds later the boost has worn off and the forward speed is back between 8.9 and
		// 9.01.
		Until(() => Time.time > t + 2);
		Assert.InRange(rb.velocity.z, 8.9f, 9.01f);
		// Turned past the teleport, the runner stops facing about 50 degrees right, and jumps on that way.
		Until(() => Z > 115, 3);
		Play.Run("axis Mouse X 60", "wait 0.02", "axis Mouse X 0");
		output = Until(() => Z > 120 && rb.velocity.magnitude < 0.1f, 5);
		Assert.Contains("Play audio: stop", output);
		Play.Run("wait 3");
		// A Unity object converts to true while it is not destroyed, so this checks the runner is
		// still there after 3 s standing.
		Assert.True(Play.Runner);
		Play.Run("press Jump");
		Assert.True(Vector3.Angle(rb.velocity, Play.Runner.transform.forward) < 5);
		Play.Run("wait 1");
		Assert.True(rb.velocity.magnitude > 8.5f);
	}

	[Fact]
	public void SlowMoHalvesTimeForItsResetTime()
	{
		Play.Level(2);
		Until(() => Time.timeScale < 1, 10);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.InRange(Z, 72, 76);
		float t = Time.time;
		Until(() => Time.timeScale == 1, 2);
		Assert.InRange(Time.time - t, 0.45f, 0.55f);
	}

	[Fact]
	public void TheTeleportMovesTheRunnerTurnsTheCameraAndSounds()
	{
		Play.Level(2);
		Until(() => Z > 88, 10);
		// Mouse X at 10 for a single 0.02 s frame turns the camera by 10 degrees; once through the
		// teleport, the camera must be back near 0 and the runner near x 0.
		Play.Run("axis Mouse X 10", "wait 0.02", "axis Mouse X 0");
		var cam = GameController.gameController.cam.transform;
		Assert.InRange(cam.eulerAngles.y, 9.9f, 10.1f);
		var output = Until(() => Z > 110, 3);
		Assert.InRange(Z, 119.5f, 122);
		Assert.InRange(Play.Runner.transform.position.x, -0.3f, 0.3f);
		// DeltaAngle maps an eulerAngles yaw of 359.95 to -0.05, so a value just under 360 still
		// counts as 0.
		Assert.InRange(Mathf.DeltaAngle(0, cam.eulerAngles.y), -0.1f, 0.1f);
		Assert.Contains("Play audio: teleport", output);
	}

	[Fact]
	public void TheSpiralSwingsToMinus90WaitsAndSwingsBack()
	{
		Play.Level(2);
		var arm = Find("SpiralArm").transform;
		Until(() => arm.localEulerAngles.y != 0, 10);
		Assert.InRange(Z, 80, 83.5f);
		// The local yaw of -90 reads as 270, and DeltaAngle(-90, 270) is 0, so the check works
		// across the wrap.
		Until(() => Mathf.Abs(Mathf.DeltaAngle(-90, arm.localEulerAngles.y)) <= 10, 1);
		float t = Time.time, swung = arm.localEulerAngles.y;
		// The arm counts as waiting while its yaw still equals the value it had on reaching -90,
		// so the time until that value changes is the wait, 1.98 to 2.1 s.
		Until(() => arm.localEulerAngles.y != swung, 4);
		Assert.InRange(Time.time - t, 1.98f, 2.1f);
		Until(() => Mathf.Abs(Mathf.DeltaAngle(0, arm.localEulerAngles.y)) <= 10, 2);
	}

	[Fact]
	public void PendulumSwingsRotatorsSpinTheBeltScrollsAndLRAnimFeedsTheVelocity()
	{
		Play.Level(2);
		var pendulum = Find("Pendulum").transform;
		var spinner = Find("Spinner").transform;
		var fan = Find("Fan").transform;
		var belt = Find("Conveyor").GetComponent<MeshRenderer>().material;
		float fan0 = fan.eulerAngles.z, spin0 = spinner.eulerAngles.y, belt0 = belt.GetTextureOffset("_MainTex").y, lo = 0, hi = 0;
		// Fifty frames of 0.02 s make one second, over which the pendulum's lowest and highest
		// pitch are kept, mapped into -180 to 180 by DeltaAngle.
		for (int i = 0; i < 50; i++)
		{
			Play.Run("wait 0.02");
			var a = Mathf.DeltaAngle(0, pendulum.eulerAngles.x);
			lo = Mathf.Min(lo, a);
			hi = Mathf.Max(hi, a);
		}
		Assert.True(lo < -25 && lo > -30.5f && hi > 25 && hi < 30.5f);
		// In that second the fan turns between 89 and 91 degrees about z, and the spinner more
		// than 10 degrees about y.
		Assert.InRange(Mathf.DeltaAngle(fan0, fan.eulerAngles.z), 89, 91);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(spin0, spinner.eulerAngles.y)) > 10);
		// Repeat wraps the offset change into 0 to 1, so a change of 0.5 or of -0.5 both read 0.5.
		Assert.InRange(Mathf.Repeat(belt.GetTextureOffset("_MainTex").y - belt0, 1), 0.49f, 0.51f);
		var defender = Find("Defender");
		var body = defender.GetComponent<Rigidbody>();
		var anim = defender.GetComponent<LRAnim>().animatorController;
		// Setting the body's velocity by hand and running one frame shows LRAnim copying its x and
		// z into the animator's X and Z floats.
		body.velocity = new Vector3(2, 0, 3);
		Play.Run("wait 0.02");
		Assert.True(anim.GetFloat("Z") > 1);
		Assert.Equal(body.velocity.x, anim.GetFloat("X"));
		Assert.Equal(body.velocity.z, anim.GetFloat("Z"));
	}

	[Fact]
	public void ActivatorsSwitchTheBulletOnAndDropTheRocksWhenTheRunnerEnters()
	{
		Play.Level(2);
		var bullet = Find("Bullet");
		var rock = Find("Rock").GetComponent<Rigidbody>();
		Assert.True(rock.isKinematic);
		Until(() => bullet.activeSelf, 10);
		Assert.InRange(Z, 64, 67.5f);
		// When the bullet switches on the rock is still kinematic, and it only drops once the
		// runner reaches z 68 to 71.5.
		Assert.True(rock.isKinematic);
		Until(() => !rock.isKinematic, 1);
		Assert.InRange(Z, 68, 71.5f);
		Assert.True(rock.useGravity);
		Play.Run("wait 0.5");
		Assert.True(rock.transform.position.y < 7.5f);
	}

	[Fact]
	public void TheSaltoTriggerPlaysTheCameraSaltoOnce()
	{
		Play.Level(2);
		var anim = GameController.gameController.cam.anim;
		Until(() => anim.GetBool("Salto"), 10);
		Assert.InRange(Z, 76, 79.5f);
		// Cleared by hand, Salto is still false 0.1 s later, so the trigger sets it only once.
		anim.SetBool("Salto", false);
		Play.Run("wait 0.1");
		Assert.False(anim.GetBool("Salto"));
	}

	[Fact]
	public void TheCheerAndTheGoalSoundPlayOnceOnTheCamera()
	{
		var output = Play.Level(1, "wait 4");
		var audio = GameController.gameController.cam.GetComponent<AudioSource>();
		Assert.Equal(1, Count(output, "Play audio: cheer"));
		Assert.Equal("cheer", audio.clip.name);
		// Revived behind it, the runner passes the cheer again: it stays silent.
		Play.Runner.GetComponent<Health>().currentHealth = 0;
		OH.oh.live = 1;
		// The revive click and 17 s of running take the runner past the cheer again and on to the
		// goal.
		output += Play.Run("wait 2", "click Revive", "wait 17");
		Assert.Equal(1, Count(output, "Play audio: cheer"));
		Assert.Equal(1, Count(output, "Play audio: goal"));
		Assert.StartsWith("goal", audio.clip.name);
	}

	[Fact]
	public void RocksGoASecondAfterTheirHitAndTheExplosionAfterItsDelay()
	{
		Play.Level(2);
		var rock = Find("Rock");
		// The explosion is timed from its first appearance to its removal, and the rock from
		// landing (y below 0.51) until Find no longer returns it, each about 1 s.
		Until(() => Find("Explosion(Clone)") != null, 10);
		float t = Time.time;
		Until(() => Find("Explosion(Clone)") == null, 2);
		Assert.InRange(Time.time - t, 0.95f, 1.1f);
		Until(() => rock.transform.position.y < 0.51f, 3);
		t = Time.time;
		Until(() => !Find("Rock"), 2);
		Assert.InRange(Time.time - t, 0.95f, 1.1f);
	}

	[Fact]
	public void AutoAimTakesTheNearestEnemyInTheAngleAndRespawnSwitchesBackOn()
	{
		Play.Level(1, "wait 0.5");
		var o = Play.Runner.transform.position;
		var far = Find("Defender").transform.position;
		// The expected aim adds one unit up to the offset towards the defender, so AutoAim points
		// a little above the enemy's position.
		Assert.True(Vector3.Angle(GameController.AutoAim(o, Vector3.forward), far - o + Vector3.up) < 0.1f);
		// With no enemy within the aiming angle, the direction given comes back unchanged.
		Assert.True(GameController.AutoAim(o, Vector3.right) == Vector3.right);
		// After 3 s more running, this copy at (-4, 1, 40) must be the one chosen over the first
		// defender.
		var near = Object.Instantiate(Find("Defender"), new Vector3(-4, 1, 40), Quaternion.identity);
		Play.Run("wait 3");
		o = Play.Runner.transform.position;
		Assert.True(Vector3.Angle(GameController.AutoAim(o, Vector3.forward), near.transform.position - o + Vector3.up) < 0.1f);
		var coin = Host.Live().Last(g => g.name == "Coin");
		coin.SetActive(false);
		// With a 1 s delay, the coin is still off at 0.9 s and back on by 1.1 s.
		GameController.gameController.Respawn(coin, 1);
		Play.Run("wait 0.9");
		Assert.False(coin.activeSelf);
		Play.Run("wait 0.2");
		Assert.True(coin.activeSelf);
	}
}
