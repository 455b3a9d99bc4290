/*
 * Registers with Host every scene the game loads by name, builds each one from code, and builds
 * the prefabs they share. MakePrefabs, passed to Host.Prefabs, fills the static prefab fields.
 * FirstScene, the two levels and the menus read those fields, so those builders need MakePrefabs
 * to have run first. Small builders such as Obj, Box, Button and Menu create a GameObject, add one
 * component and set its fields. The scene methods then wire menu buttons to their handlers through
 * EventDelegate.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes that the game's code loads by name, built as Unity would load them from the editor's
/// scene files: objects, components and the Inspector's wiring.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Filled by MakePrefabs and null until then. balls keeps BallType's order, and runners the
	/// order FirstScene prices them in.
	/// </summary>
	static GameObject[] runners, balls;
	static GameObject ghost, explosion, levelButton, enemy;
	/// <summary>
	/// Made once with the class, so every load of FirstScene hands OH the same controller object.
	/// </summary>
	static readonly RuntimeAnimatorController menuAvatar = new RuntimeAnimatorController { name = "MenuAvatar" };

	public static void Register()
	{
		// This only registers the builders; each runs when Host calls it, and the lambdas pass the
		// level number to Level.
		Host.Prefabs(MakePrefabs);
		Host.Scene("FirstScene", FirstScene);
		Host.Scene("MainMenu", MainMenu);
		Host.Scene("InGameMenu", InGameMenu);
		Host.Scene("Test_1", () => Level(1));
		Host.Scene("Test_2", () => Level(2));
	}

	// ---- building blocks ----
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
	{
		// The parent is set before the position, so x, y and z are local to the parent. The tag is
		// set only when one is given, and activation comes last.
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		go.SetActive(active);
		return go;
	}
	static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		// The collider is centred on the object and sized in its local units. With trigger set it
		// reports overlaps instead of blocking.
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}
	/// <summary>
	/// A mono clip of seconds × 8000 samples at 8000 Hz: the default 1 s gives 8000 samples, and
	/// 0.5 s gives 4000.
	/// </summary>
	static AudioClip Clip(string name, float seconds = 1) { return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false); }
	static UILabel Label(string name, GameObject parent, string text = "")
	{
		var l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}
	static UISprite Sprite(string name, GameObject parent, string sprite = "")
	{
		var s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}
	static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick, bool active = true)
	{
		// onClick may be null for a button that gets its handler later, as Quit and the
		// level-button prefab do; active false builds the button hidden.
		var b = Obj(name, parent, active: active).AddComponent<UIButton>();
		if (onClick != null) EventDelegate.Add(b.onClick, onClick);
		return b;
	}
	static UIToggle Toggle(string name, GameObject parent, EventDelegate.Callback onChange)
	{
		var t = Obj(name, parent).AddComponent<UIToggle>();
		EventDelegate.Add(t.onChange, onChange);
		return t;
	}
	static UISprite[] Stars(GameObject parent, string prefix)
	{
		// Three sprites named prefix1 to prefix3 with empty sprite names, which Program.Screen
		// skips until a name is set.
		return new[] { Sprite(prefix + "1", parent), Sprite(prefix + "2", parent), Sprite(prefix + "3", parent) };
	}
	static T Menu<T>(string name, GameObject parent, bool active = false) where T : Menu
	{
		// Menus start inactive unless asked; only the main menu is built active.
		return Obj(name, parent, active: active).AddComponent<T>();
	}
	static LockButton Lock(UIButton b, bool stars)
	{
		// The button's own object gets the background sprite, and a child named Lock shows the
		// lock sprite. Only buttons locked with stars get the three star sprites in starts.
		var l = b.gameObject.AddComponent<LockButton>();
		l.clickButton = b;
		l.lockSprite = Sprite("Lock", b.gameObject, "lock");
		l.bgSprite = b.gameObject.AddComponent<UISprite>();
		if (stars) l.starts = Stars(b.gameObject, "Star");
		return l;
	}

	// ---- prefabs: characters, balls, ghost, effects, the level button, the defender ----
	static void MakePrefabs()
	{
		// The one explosion prefab also serves as the Mina's explosion, the Tele's effect and the
		// explosion for the bullet and barrel in the levels.
		explosion = Obj("Explosion");
		explosion.AddComponent<DelayDestroy>().timeDestroy = 1;
		// Runner and Ninja, in the order FirstScene pairs them with the prices 0 and 150.
		runners = new[] { Runner("Runner"), Runner("Ninja") };

		ghost = Obj("Ghost");
		var ragdoll = Obj("Ragdoll");
		// The ragdoll carries its own Avatar, 0.2 lower, apart from the ghost's Avatar that holds
		// the Animator.
		Obj("Avatar", ragdoll, y: -0.2f);
		var shadow = ghost.AddComponent<ShadowRunnerScript>();
		shadow.animator = Obj("Avatar", ghost).AddComponent<Animator>();
		shadow.ragdollPrefab = ragdoll;

		// The order matches BallType (BALL, RAKETA, MINA, TELEPORT), which OH.balls follows. Mina
		// and Tele get their own subclasses, so indexes 2 and 3 are read back by type below.
		balls = new[] { Ball<BallBase>("Ball"), Ball<BallBase>("Raketa"), Ball<MinaBall>("Mina"), Ball<TeleBall>("Tele") };
		var mina = balls[2].GetComponent<MinaBall>();
		mina.explosion = explosion;
		mina.flame = Obj("Flame", balls[2]);
		var tele = balls[3].GetComponent<TeleBall>();
		tele.effect = explosion;
		tele.screenEffectPrefab = Obj("ScreenFlash");
		tele.screenEffectPrefab.AddComponent<DelayDestroy>().timeDestroy = 0.5f;

		// The level-button prefab gets no click handler here, but any copy of it carries the
		// Number label and the lock with stars.
		var lb = Button("LevelButton", null, null);
		Label("Number", lb.gameObject);
		Lock(lb, true);
		levelButton = lb.gameObject;

		// Tagged Enemy, which Program.Screen counts; it has 1 hit point.
		enemy = Obj("Defender", tag: "Enemy");
		enemy.AddComponent<CapsuleCollider>().height = 2;
		var ai = enemy.AddComponent<RunnerEnemyAI>();
		enemy.AddComponent<Health>().maxHealth = 1;
		ai.moveToPointsScript = enemy.AddComponent<MoveToPoints>();
		ai.sightBounds = Obj("Sight", enemy);
		// Sight is a trigger box 8 wide, 3 high and 16 deep, and Attack is a 1.6 × 1.4 × 1.6 box
		// set 0.3 lower. The TriggerParent on each keeps the Player-tagged object that is inside
		// it.
		Box(ai.sightBounds, 8, 3, 16, true);
		ai.sightBounds.AddComponent<TriggerParent>();
		ai.attackBounds = Obj("Attack", enemy, y: -0.3f);
		Box(ai.attackBounds, 1.6f, 1.4f, 1.6f, true);
		ai.attackBounds.AddComponent<TriggerParent>();
		ai.animatorController = Obj("Avatar", enemy).AddComponent<Animator>();
		// LRAnim drives the same Animator as the AI.
		enemy.AddComponent<LRAnim>().animatorController = ai.animatorController;
	}

	static GameObject Runner(string name)
	{
		// Tagged Player, the tag that Coin and TriggerParent check for.
		var go = Obj(name, tag: "Player");
		var c = go.AddComponent<CapsuleCollider>();
		c.height = 2;
		var pm = go.AddComponent<PlayerMove>();
		go.AddComponent<Health>().maxHealth = 3;
		go.AddComponent<ShadowRunnerRecorderScript>();
		pm.animator = Obj(name + "Avatar", go).AddComponent<Animator>();
		// These are positional arguments: the hand sits at x 0.3, y 0.5, z 0.5 relative to the
		// runner.
		pm.handTransform = Obj("Hand", go, 0.3f, 0.5f, 0.5f).transform;
		pm.throwForce = 1000;
		// The second and third jump pushes point straight up, 16 and then 19.
		pm.secondJumpForce = new Vector3(0, 16, 0);
		pm.thirdJumpForce = new Vector3(0, 19, 0);
		pm.jumpSound = Clip("jump");
		return go;
	}

	static GameObject Ball<T>(string name) where T : BallBase
	{
		var go = Obj(name, tag: "Ball");
		// Two colliders: a solid sphere of radius 0.25 and a trigger sphere of radius 1 around it.
		go.AddComponent<SphereCollider>().radius = 0.25f;
		var trigger = go.AddComponent<SphereCollider>();
		trigger.radius = 1;
		trigger.isTrigger = true;
		go.AddComponent<Rigidbody>();
		go.AddComponent<T>();
		var mesh = Obj("Mesh", go);
		// The mesh is named after the ball, e.g. TeleMesh, and Program.Screen prints this name for
		// the held ball.
		mesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name + "Mesh" };
		mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name + "Material" };
		return go;
	}

	// ---- FirstScene: the game's manager, kept across scenes, and the start ----
	static void FirstScene()
	{
		var oh = Obj("OH").AddComponent<OH>();
		oh.gameObject.AddComponent<AudioSource>();
		// Model 0 is free and model 1 costs 150.
		oh.models = new[] { new OH.ModelDesc { price = 0, model = runners[0] }, new OH.ModelDesc { price = 150, model = runners[1] } };
		// One BallDesc per prefab, in the same order, so OH.balls lines up with BallType.
		oh.balls = Array.ConvertAll(balls, b => new OH.BallDesc { model = b });
		oh.shadowRunner = ghost;
		oh.music = new[] { new AudioClipRef { name = "Track1" }, new AudioClipRef { name = "Track2" }, new AudioClipRef { name = "Track3" } };
		oh.menuAvatar = menuAvatar;
		// Only the exact string 1 turns the free build on; an unset variable or any other value
		// leaves it off.
		oh.limitedFreeVersion = Environment.GetEnvironmentVariable("FREE_VERSION") == "1";
		Obj("StartGame").AddComponent<StartGame>();
	}

	// ---- MainMenu: GameUI with its menus ----
	static void MainMenu()
	{
		var root = Obj("UI Root");
		var ui = root.AddComponent<GameUI>();
		// Stand is shared as playerNode by the main and shop menus, and Program.Screen lists its
		// active children.
		var stand = Obj("Stand", root);
		ui.money = Label("Gold", root);
		ui.live = Label("Lives", root);
		ui.quitBtn = Button("Quit", root, null);
		// Back starts hidden and calls ui.close.
		ui.closeBtn = Button("Back", root, ui.close, false);

		var main = Menu<MainMenu>("MainMenu", root, true);
		main.playerNode = stand;
		// Quit was built without a handler because main.onQuit needs the menu, which is made just
		// above.
		EventDelegate.Add(ui.quitBtn.onClick, main.onQuit);
		Button("Play", main.gameObject, main.onPlay);
		Button("Options", main.gameObject, main.onOptions);
		Button("Shop", main.gameObject, main.onShop);
		Button("Bank", main.gameObject, ui.onBank);
		ui.main = main;

		var shop = Menu<ShopMenu>("ShopMenu", root);
		shop.playerNode = stand;
		Button("Left", shop.gameObject, shop.onLeft);
		Button("Right", shop.gameObject, shop.onRight);
		shop.buyButton = Button("Buy", shop.gameObject, shop.onBuy);
		Label("Price", shop.buyButton.gameObject);
		shop.useButton = Button("Use", shop.gameObject, shop.onUse);
		ui.shop = shop;

		var bank = Menu<BankMenu>("BankMenu", root);
		// Both gold buttons share onGold, and both life buttons share onLive. The packs line up by
		// index, so Gold500 goes with 500 and Lives10 with 10. In the NGUI stub, UIButton.current
		// names the clicked button while its handler runs.
		bank.goldButtons = new[] { Button("Gold100", bank.gameObject, bank.onGold), Button("Gold500", bank.gameObject, bank.onGold) };
		bank.goldPacks = new[] { 100, 500 };
		bank.liveButtons = new[] { Button("Lives3", bank.gameObject, bank.onLive), Button("Lives10", bank.gameObject, bank.onLive) };
		bank.livePacks = new[] { 3, 10 };
		ui.bank = bank;

		var play = Menu<PlayMenu>("PlayMenu", root);
		// Three episode buttons share play.onPlay, and each is locked without stars.
		play.epizodes = new UIButton[3];
		for (int i = 0; i < 3; i++)
		{
			play.epizodes[i] = Button("Episode" + (i + 1), play.gameObject, play.onPlay);
			Lock(play.epizodes[i], false);
		}
		ui.play = play;

		var levels = Menu<PlayLevelMenu>("PlayLevelMenu", root);
		levels.grid = Obj("Grid", levels.gameObject).AddComponent<UIGrid>();
		// The level buttons come from the prefab built in MakePrefabs.
		levels.buttonPrefab = levelButton.GetComponent<UIButton>();
		ui.playLevel = levels;

		var options = Menu<OptionsMenu>("OptionsMenu", root);
		var og = options.gameObject;
		options.mouse = Obj("MouseSlider", og).AddComponent<UIScrollBar>();
		options.quality = Obj("QualitySlider", og).AddComponent<UIScrollBar>();
		// One step per quality level: with six names, the stub's scroll bar snaps to 0, 0.2 and so
		// on up to 1.
		options.quality.numberOfSteps = QualitySettings.names.Length;
		EventDelegate.Add(options.mouse.onChange, options.onValidate);
		EventDelegate.Add(options.quality.onChange, options.onValidate);
		// Every option control reports to onValidate.
		options.gfx = Toggle("Graphics", og, options.onValidate);
		options.fullscreen = Toggle("FullScreen", og, options.onValidate);
		options.music = Toggle("Music", og, options.onValidate);
		options.sound = Toggle("Sound", og, options.onValidate);
		ui.options = options;
	}

	// ---- InGameMenu: loaded on top of every level ----
	static void InGameMenu()
	{
		var root = Obj("PlayUI Root");
		var ui = root.AddComponent<PlayUI>();
		ui.live = Label("Lives", root);
		ui.money = Label("Gold", root);
		ui.pauseToggle = Toggle("PauseToggle", root, ui.onPause);
		// The pointer starts hidden; Program.Screen prints its angles once it is active.
		ui.navigator = Obj("Pointer", root, active: false);
		Sprite("Arrow", ui.navigator, "pointer");

		// The pause menu is a plain Menu with one button back to the main menu.
		ui.pause = Menu<Menu>("PauseMenu", root);
		Button("ToMenu", ui.pause.gameObject, ui.onMenu);

		ui.revive = Menu<ReviveMenu>("ReviveMenu", root);
		var rg = ui.revive.gameObject;
		ui.revive.label = Label("Reason", rg);
		ui.revive.stars = Stars(rg, "ReviveStar");
		Button("Revive", rg, ui.revive.onRevice);
		Button("Restart", rg, ui.revive.onRestart);

		ui.endGame = Menu<EndGameMenu>("EndGameMenu", root);
		var eg = ui.endGame.gameObject;
		ui.endGame.money = Label("EndText", eg);
		ui.endGame.stars = Stars(eg, "EndStar");
		// Next is kept in con; Exit is not stored.
		ui.endGame.con = Button("Next", eg, ui.endGame.onNext);
		Button("Exit", eg, ui.endGame.onExit);

		var buy = Menu<BuyFullMenu>("BuyFullMenu", root);
		buy.urlToFull = "https://store.example.com/full-game";
		Button("BuyFull", buy.gameObject, buy.onClick);

		// HUD and BuyFullGame stand at the scene root, outside the PlayUI root.
		var hud = Obj("HUD").AddComponent<HUD>();
		hud.live = Label("HudLives", hud.gameObject);
		hud.money = Label("HudMoney", hud.gameObject);
		hud.starts = Stars(hud.gameObject, "HudStar");
		Obj("BuyFullGame").AddComponent<BuyFullGame>();
	}
}
