/*
 * Builds the two test levels from code. Level lays out the parts both levels share: a straight
 * track whose length depends on the level number, the camera rig, input, the GameController with
 * its tutorial, coins and the Finish. Test_1 then adds two ball pickups, a defender and a cheer
 * trigger, and returns early. Test_2 instead calls Components, which places level pieces at fixed
 * z positions between the start coins and the Finish. Coin, Pickup and Trigger are small helpers
 * on top of Obj and Box from the other part of Scenes. Pickup and the defenders read the balls and
 * enemy prefab fields, so MakePrefabs must have filled them first.
 */
using UnityEngine;

/// <summary>
/// The levels Test_1 and Test_2: a straight track along +z with coins, Respawn points, ball
/// pickups, the Finish and the FPS camera rig; Test_1 has a defender beside the track, Test_2 every
/// other level component on the way.
/// </summary>
public static partial class Scenes
{
	static void Level(int n)
	{
		// The Finish stands at z 150 in Test_1 and at z 250 for any other n, here Test_2.
		float finish = n == 1 ? 150 : 250;
		// The ground is centred halfway to the Finish and is 60 longer than the track, so it
		// reaches 30 past either end: for 150 it runs from z -30 to z 180. Its top is at y 0,
		// since the 1-high box sits at y -0.5.
		Box(Obj("Ground", y: -0.5f, z: finish / 2), 30, 1, finish + 60);
		// The 1-wide walls at x ±15.5 have inner faces at ±15, flush with the 30-wide ground, and
		// stand from y 0 to 3.
		Box(Obj("WallLeft", x: -15.5f, y: 1.5f, z: finish / 2), 1, 3, finish + 60);
		Box(Obj("WallRight", x: 15.5f, y: 1.5f, z: finish / 2), 1, 3, finish + 60);
		// This is only a tagged object; no Camera component is added to it.
		Obj("Main Camera", tag: "MainCamera");

		var rig = Obj("FPSCamera", tag: "FPSCamera");
		var cam = rig.AddComponent<CameraFPS>();
		// The camera child sits 0.8 above the rig, and Hands hangs under the camera.
		cam.cameraTransform = Obj("Camera", rig, y: 0.8f).transform;
		cam.hands = Obj("Hands", cam.cameraTransform.gameObject).transform;
		cam.anim = cam.hands.gameObject.AddComponent<Animator>();
		// HeldBall gets a MeshFilter, which Program.Screen reads to name the held ball's mesh.
		cam.ball = Obj("HeldBall", cam.hands.gameObject);
		cam.ball.AddComponent<MeshFilter>();
		cam.ball.AddComponent<MeshRenderer>();
		cam.uzi = Obj("Uzi", cam.hands.gameObject, active: false);

		// One Respawn every 60 along z, starting at 0, while short of the Finish: z 0, 60 and 120
		// in Test_1, and 0 to 240 (five points) in Test_2.
		for (int z = 0; z < finish; z += 60) Obj("Respawn", y: 1, z: z, tag: "Respawn");
		var input = Obj("RunnerInput");
		// The TouchController sits on the same object as the RunnerInput that refers to it.
		input.AddComponent<RunnerInput>().touchCtrl = input.AddComponent<TouchController>();

		var gc = Obj("GameController").AddComponent<GameController>();
		// Test_1 starts with the plain ball; any other level starts with the teleport ball.
		gc.ballType = n == 1 ? BallType.BALL : BallType.TELEPORT;
		// The tutorial and both of its steps begin inactive under the GameController object, each
		// step holding one hint label.
		var tut = Obj("Tutorial", gc.gameObject, active: false).AddComponent<Tutorial>();
		tut.onlyOnce = true;
		tut.steps = new[] { Obj("Step1", tut.gameObject, active: false), Obj("Step2", tut.gameObject, active: false) };
		Label("Hint", tut.steps[0], "Steer with Horizontal, throw with Fire1");
		Label("Hint", tut.steps[1], "Press Jump to jump; jump again on landing to jump higher");

		// Ten coins on the centre line, at z 10, 15, and so on up to 55.
		for (int i = 0; i < 10; i++) Coin(0, 10 + i * 5);
		var fin = Obj("Finish", y: 2, z: finish);
		// The trigger box is as wide as the track, 6 high and 2 deep, so the runner crosses it
		// anywhere between the walls.
		Box(fin, 30, 6, 2, true);
		fin.AddComponent<Finish>().fireSound = new[] { Clip("goal1"), Clip("goal2") };

		if (n == 1)
		{
			// Indexes into balls follow MakePrefabs' order, so 2 and 3 give the Mina and Tele
			// pickups.
			Pickup(2, 70);
			Pickup(3, 110);
			// Turned 180 degrees about y, the defender at x 6 faces -z, toward the oncoming
			// runner.
			var e = Object.Instantiate(enemy, new Vector3(6, 1, 95), Quaternion.Euler(0, 180, 0));
			e.name = "Defender";
			var pa = Obj("Cheer", y: 1, z: 30).AddComponent<PlayerAudio>();
			// A trigger slab across the track at z 30 for the cheer sound.
			Box(pa.gameObject, 30, 4, 1, true);
			pa.fireSound = new[] { Clip("cheer") };
			// Test_1 stops here, so Components runs only for the other levels.
			return;
		}
		Components();
	}

	static void Coin(float x, float z)
	{
		// Coins float at y 1 with a 1-unit trigger box, which Coin needs in order to receive
		// OnTriggerEnter.
		var c = Obj("Coin", x: x, y: 1, z: z);
		Box(c, 1, 1, 1, true);
		c.AddComponent<Coin>();
	}

	static void Pickup(int type, float z)
	{
		// A copy of the ball prefab at y 2.6 above the centre line, named after the prefab, e.g.
		// MinaPickup.
		var b = Object.Instantiate(balls[type], new Vector3(0, 2.6f, z), Quaternion.identity);
		b.name = balls[type].name + "Pickup";
		// Kinematic, so the pickup hangs where it is placed instead of falling.
		b.GetComponent<Rigidbody>().isKinematic = true;
		b.GetComponent<BallBase>().isMapObject = true;
	}

	static GameObject Trigger(string name, float z, float width = 30)
	{
		var t = Obj(name, y: 1, z: z);
		var c = t.AddComponent<CapsuleCollider>();
		// Direction 0 lays the capsule along x. With height 30 and radius 1 it becomes a bar
		// across the whole track, 2 deep in z and centred at y 1.
		c.direction = 0;
		c.height = width;
		c.radius = 1;
		c.isTrigger = true;
		return t;
	}

	/// <summary>Test_2: each level component where the runner meets it.</summary>
	static void Components()
	{
		// A plain ball (index 0) just after the start, at z 8.
		Pickup(0, 8);
		var sp = Trigger("Speeder", 62).AddComponent<Speeder>();
		sp.speedGain = 5;
		sp.collectSound = Clip("speed");
		sp.go = Obj("SpeedArrow", sp.gameObject);

		// The bullet waits inactive at x 14, turned -90 degrees about y so it faces -x, toward the
		// wall at x 8 on the same z.
		var bullet = Obj("Bullet", x: 14, y: 1, z: 80, active: false);
		bullet.transform.rotation = Quaternion.Euler(0, -90, 0);
		bullet.AddComponent<SphereCollider>().radius = 0.2f;
		bullet.AddComponent<Rigidbody>().useGravity = false;
		var wall = Obj("Wall", x: 8, y: 1.5f, z: 80);
		Box(wall, 1, 3, 3);
		var bu = bullet.AddComponent<Bullet>();
		bu.explosion = explosion;
		bu.objsToDisable = new[] { wall };
		bu.collisionDestroy = true;
		// Crossing z 66 activates the bullet, 14 units before the bullet and its wall at z 80.
		Trigger("BulletTrap", 66).AddComponent<ObjActivator>().objsToActivate = new[] { bullet };

		var ra = Trigger("RockTrap", 70).AddComponent<RigidActivator>();
		ra.isKinematic = true;
		// Two rocks hang at x 6 and 8, 8 units up at z 78, with gravity off; the trap at z 70 is
		// what they are listed under. Each also gets DestroyAfterCollision with timeToDestroy 1.
		ra.objsToActivate = new Rigidbody[2];
		for (int i = 0; i < 2; i++)
		{
			var rock = Obj("Rock", x: 6 + i * 2, y: 8, z: 78);
			Box(rock, 1, 1, 1);
			ra.objsToActivate[i] = rock.AddComponent<Rigidbody>();
			ra.objsToActivate[i].useGravity = false;
			rock.AddComponent<DestroyAfterCollision>().timeToDestroy = 1;
		}

		// Triggers follow 4 apart: z 74 for slow motion at half time scale, z 78 for the salto,
		// and z 82 for the spiral, whose arm stands at x -6, z 84.
		var slow = Trigger("SlowMo", 74).AddComponent<SlowMo>();
		slow.timeScale = 0.5f;
		Trigger("Salto", 78).AddComponent<TriggerSalto>();
		var spiral = Trigger("Spiral", 82).AddComponent<Spiral>();
		spiral.rot = Obj("SpiralArm", x: -6, y: 1, z: 84);
		spiral.reloadTime = 2;

		Obj("Pendulum", x: -8, y: 4, z: 86).AddComponent<Mayatnik>();
		var spin = Obj("Spinner", x: 8, y: 3, z: 86);
		// The spinner and fan sit on either side of the track between z 86 and 90. The spinner's
		// Rigidbody has gravity off, so it stays at y 3.
		spin.AddComponent<Rigidbody>().useGravity = false;
		var rot = spin.AddComponent<Rotator>();
		rot.axis = Rotator.Axis.Y;
		rot.speed = 200;
		var fan = Obj("Fan", x: -8, y: 3, z: 90).AddComponent<KinematicRotator>();
		fan.axis = KinematicRotator.Axis.Z;
		fan.speed = 90;
		var belt = Obj("Conveyor", x: 9, z: 90);
		belt.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Belt" };
		belt.AddComponent<SydenixMoveTexture>().offsetSpeed = new Vector2(0, 0.5f);

		var tp = Trigger("Teleport", 96).AddComponent<Teleport>();
		// The teleport at z 96 leads to an exit at z 120, so the runner passes no pieces in
		// between; rotate is set.
		tp.dst = Obj("TeleportExit", y: 1, z: 120).transform;
		tp.rotate = true;
		tp.fireSound = Clip("teleport");

		// A solid (not trigger) pad across the track with its top at y 0.3, at z 140, which is 15
		// past the StopTrigger at 125.
		var pad = Obj("Jumper", y: 0.15f, z: 140);
		Box(pad, 30, 0.3f, 1);
		pad.AddComponent<Jumper>().hitSound = Clip("boing");
		var st = Trigger("StopTrigger", 125).AddComponent<StopTrigger>();
		st.collectSound = Clip("stop");

		// The barrel at x 10, z 175 and the frog at x -10, z 195 sit on opposite sides of the
		// track, as 1-high boxes resting on the ground at y 0.5.
		var barrel = Obj("Barrel", x: 10, y: 0.5f, z: 175);
		Box(barrel, 1, 1, 1);
		barrel.AddComponent<Rigidbody>();
		var ba = barrel.AddComponent<Barrel>();
		ba.speed = 15;
		ba.explosion = explosion;
		ba.objsToEnable = new[] { Obj("Fuse", barrel, active: false) };
		ba.objsToDisable = new[] { Obj("Hoops", barrel) };

		var frog = Obj("Frog", x: -10, y: 0.5f, z: 195);
		Box(frog, 1, 1, 1);
		frog.AddComponent<Rigidbody>();
		var fr = frog.AddComponent<Frog>();
		fr.speed = 15;
		fr.anim = frog.AddComponent<Animation>();
		fr.jump = new AnimationClip { name = "jump" };
		fr.death = new AnimationClip { name = "death" };
		fr.idle = new AnimationClip { name = "idle" };

		// A second defender stands on the centre line at z 225, between the coins at 220 and 230.
		// The four coins run from z 200 to 230, before the Finish at 250.
		var e = Object.Instantiate(enemy, new Vector3(0, 1, 225), Quaternion.Euler(0, 180, 0));
		e.name = "Defender";
		for (int i = 0; i < 4; i++) Coin(0, 200 + i * 10);
	}
}
