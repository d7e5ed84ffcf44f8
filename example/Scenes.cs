/*
 * Builds each playable scene from code: Build always runs Common first, which sets up the save
 * store's Variable object and the shared Resources prefabs, then calls the builder for the exact
 * scene name. The small helpers compose objects: Make creates live, positioned objects, Prefab
 * routes a new object through Host.Asset for use as a template, and Hidden deactivates an object
 * inline. Each builder then assigns the game components' public fields to the objects it has just
 * built, so the game scripts find the same wiring a scene file would give them. Buttons get
 * lambdas that capture those components, so a click reaches the component built beside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as its scene file would: the game's own components with their fields
/// set, and the prefabs they load or pool. Art is left out: no meshes, blank sprites.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The save store's alphabets: the names of Variable's key objects, the same in every scene so
	/// saves stay readable.
	/// </summary>
	public static readonly string[] Keys = { "QWERTYUIOP", "ASDFGHJKLZ", "XCVBNMqwer", "tyuiopasdf" };
	/// <summary>
	/// Each string here, like each in Keys, names one child of Variable, created in array order in
	/// Common.
	/// </summary>
	public static readonly string[] KeyNames = { "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_", "kqmVHyvZta_FQiEl1w63SsXDCW9RNrbO27MohKYTJUp4ABfcnG5LxgI0edPzj8u" };

	public static void Build(string scene)
	{
		// Common runs before any scene-specific objects, so Variable and the Resources entries
		// exist whichever scene is built.
		Common();
		switch (scene)
		{
			case "1 Main Menu": MainMenu(); break;
			case "2 Game": Game(); break;
			case "Editor": Editor(); break;
			// The Test scene is only one object, whose component has isDeletePlayerpref set.
			case "Test": new GameObject("Test").AddComponent<Test>().isDeletePlayerpref = true; break;
			// Names must match exactly, including the leading number and space.
			default: throw new ArgumentException("No scene named " + scene);
		}
	}

	// ---- helpers ----

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Prefab(string name)
	{
		// The object is created and then passed through Host.Asset; the caller keeps what
		// Host.Asset returns.
		return Host.Asset(new GameObject(name));
	}

	static GameObject Hidden(GameObject go)
	{
		// Returns the same object so Hidden can wrap a Make or Click call in one expression.
		go.SetActive(false);
		return go;
	}

	static Sprite Blank(string name)
	{
		// A 1×1 texture with its pivot at zero; the name is set because Runner's show prints
		// sprite names.
		Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		s.name = name;
		return s;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<Image>();
	}

	static Button Click(string name, Transform parent, UnityAction onClick)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		// The child label carries the button's own name, and Runner's click looks buttons up by
		// that object name.
		Label("Label", go.transform, name);
		Button b = go.AddComponent<Button>();
		// A null listener leaves the button empty, so a caller can add one that needs a component
		// made later.
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	static BoxCollider Box(GameObject go, float size, bool trigger = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// size is the edge of a cube; colliders are triggers unless a caller passes false.
		box.size = Vector3.one * size;
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Effect(string name)
	{
		GameObject fx = Prefab(name);
		fx.AddComponent<ParticleSystem>();
		return fx;
	}

	static Animator Model(Transform parent, AnimatorController controller)
	{
		Animator a = Make("Model", parent).AddComponent<Animator>();
		a.runtimeAnimatorController = controller;
		// Under a child "Model", the Animator gets a "Mesh" grandchild with a Renderer standing in
		// for the art.
		Make("Mesh", a.transform).AddComponent<Renderer>();
		return a;
	}

	static int Mask(params string[] layers) { return LayerMask.GetMask(layers); }

	// ---- every scene ----

	/// <summary>
	/// The save store's Variable object and the prefabs in Resources.
	/// </summary>
	static void Common()
	{
		Variable v = new GameObject("Variable").AddComponent<Variable>();
		// One child per alphabet string, in array order, so the key objects are named the same in
		// every scene.
		v.keys = Array.ConvertAll(Keys, k => Make(k, v.transform));
		v.key_names = Array.ConvertAll(KeyNames, k => Make(k, v.transform));

		GameObject root = Prefab("Achievement Popup Root");
		Resources.Add("Achievement Popup Root", root);
		GameObject item = Prefab("Achievement Popup Item");
		item.AddComponent<AcPopupItem>().text = Label("How", item.transform);
		Resources.Add("Achievement Popup Item", item);
		// CoinPrefab makes a new object on each call, so this Resources coin and any pooled coin
		// are separate templates.
		Resources.Add("Collect Item/Coin", CoinPrefab());
	}

	static GameObject CoinPrefab()
	{
		GameObject coin = Prefab("Coin");
		// The Coin tag and a 0.5 trigger box make it a pickup you walk through rather than a solid
		// block.
		coin.tag = "Coin";
		Box(coin, 0.5f);
		Make("Mesh", coin.transform).AddComponent<Renderer>();
		return coin;
	}

	// ---- 1 Main Menu ----

	static void MainMenu()
	{
		Transform canvas = Make("Canvas").transform;
		GameObject main = Make("Main", canvas);

		// Tutorial
		TutorialScript tutorial = Make("Tutorial Script", canvas).AddComponent<TutorialScript>();
		// The tutorial panel starts hidden and is shown by tutorial.Open from the Main button;
		// Next calls ClickButton.
		GameObject panel = Hidden(Make("Tutorial Panel", canvas));
		// The Next button's label text is handed to the tutorial below as its button field,
		// together with the "Next" and "OK" strings.
		Button next = Click("Next", panel.transform, () => tutorial.ClickButton());
		tutorial.refer = new TutorialScript.TS_refer
		{
			gameObject = panel,
			main = main,
			header = Label("Header", panel.transform),
			image = Picture("Picture", panel.transform),
			text = Label("Text", panel.transform),
			button = next.transform.Find("Label").GetComponent<Text>(),
			next = "Next",
			ok = "OK",
		};
		// Three pages, each with a blank sprite, a header and a line of text.
		tutorial.data = new[]
		{
			new TutorialScript.TS_Data { sprite = Blank("Tutorial 1"), header = "Walk", text = "Swipe to turn at a crossroad." },
			new TutorialScript.TS_Data { sprite = Blank("Tutorial 2"), header = "Coins", text = "Walk over coins to collect them." },
			new TutorialScript.TS_Data { sprite = Blank("Tutorial 3"), header = "Power", text = "Power-ups let you beat the enemies." },
		};
		Click("Tutorial", main.transform, () => tutorial.Open());

		// Collection
		GameObject collectionPanel = Hidden(Make("Collection Panel", canvas));
		CollectionScript collection = collectionPanel.AddComponent<CollectionScript>();
		collection.Root = Make("Grid", collectionPanel.transform).transform;
		collection.Prefab = CollectionCell("Item");
		collection.LockPrefab = CollectionCell("Locked Item");
		// Only the locked cell template has its NEW marker hidden; unlocked cells keep it.
		Hidden(collection.LockPrefab.GetComponent<CollectionItem>().newItem);
		collection.instanced = new List<CollectionItem>();
		// The tab buttons' Images are kept so the collection can swap selectedSprite and
		// unSelectedSprite on them.
		collection.unlockedButton = Click("Unlocked", collectionPanel.transform, () => collection.ClickUnlock()).GetComponent<Image>();
		collection.lockedButton = Click("Locked", collectionPanel.transform, () => collection.ClickLock()).GetComponent<Image>();
		Click("Close", collectionPanel.transform, () => collection.ClickClose());
		collection.selectedSprite = Blank("Tab Selected");
		collection.unSelectedSprite = Blank("Tab");
		collection.lockImage = Blank("Lock");
		Click("Collection", main.transform, () => collection.Open());

		// Facebook leaderboard
		GameObject board = Hidden(Make("Leaderboard Panel", canvas));
		LunarFBLeaderboard fb = board.AddComponent<LunarFBLeaderboard>();
		fb.Root = Make("Rows", board.transform).transform;
		GameObject row = Prefab("Row");
		FBLeaderObj rowObj = row.AddComponent<FBLeaderObj>();
		rowObj.UIFBRanking = Label("Rank", row.transform);
		rowObj.UIFBUserName = Label("Name", row.transform);
		rowObj.UIFBUserScore = Label("Score", row.transform);
		rowObj.UIFBUserAvatar = Picture("Avatar", row.transform);
		// The row object, built as a prefab, serves as the collection's template for each
		// leaderboard entry.
		fb.tempScoreObj = rowObj;
		fb.listFbObj = new List<FBLeaderObj>();
		fb.TextLoading = Label("Loading", board.transform, "Loading...").gameObject;
		GameObject notLogin = Make("Not Login", board.transform);
		fb.FacebookBtnLogin = Click("Login", notLogin.transform, () => fb.Login()).gameObject;
		notLogin.AddComponent<FbLeaderObjNotLogin>().scoreMe = Label("My Score", notLogin.transform);
		fb.facebookNotLoginContent = notLogin;
		GameObject logout = Make("Logout Button", board.transform);
		FBLogoutBtn logoutBtn = logout.AddComponent<FBLogoutBtn>();
		Button logoutClick = Click("Logout", logout.transform, () => logoutBtn.Logout());
		logoutBtn.BtnImage = logoutClick.GetComponent<Image>();
		logoutBtn.text = logoutClick.transform.Find("Label").GetComponent<Text>();
		logoutBtn.facebookImage = Picture("Facebook Logo", logout.transform);
		// Opening and closing the leaderboard toggle the panel directly, without going through a
		// component method.
		Click("Close Leaderboard", board.transform, () => board.SetActive(false));
		Click("Leaderboard", main.transform, () => board.SetActive(true));
		Make("LunarFBManager").AddComponent<LunarFBManager>();

		// Google Play and analytics
		Button ggp = Click("GGP Leaderboard", main.transform, null);
		// The leaderboard component sits on the button itself, so its listener is added only after
		// Click has made the object.
		ggp.onClick.AddListener(ggp.gameObject.AddComponent<GGPLeaderboardBtn>().ShowLeaderboard);
		Make("LunarGGPLeaderboard").AddComponent<LunarGGPLeaderboard>().LeaderboardID = "high_score";
		Make("LunarGoogleAnalytic").AddComponent<LunarGoogleAnalytic>().TrackingID = "UA-0000000-1";

		// Notice
		NoticeObj notice = Make("NoticeObj").AddComponent<NoticeObj>();
		GameObject noticeCanvas = Hidden(Make("Notice Canvas", canvas));
		NoticeImage noticeImage = noticeCanvas.AddComponent<NoticeImage>();
		noticeImage.image = Picture("Notice Image", noticeCanvas.transform);
		noticeImage.NowLoadingText = Label("Now Loading", noticeCanvas.transform, "Now Loading...").gameObject;
		Click("Close Notice", noticeCanvas.transform, () => noticeCanvas.SetActive(false));
		notice.CanvasNotification = noticeCanvas;
		// The Notice button starts hidden; opening it shows the notice canvas directly.
		notice.btnNotice = Hidden(Click("Notice", main.transform, () => noticeCanvas.SetActive(true)).gameObject);
		// The URL comes from the NOTICE_URL environment variable and is null when that is unset.
		Make("NewsManager").AddComponent<NewsManager>().URL = Environment.GetEnvironmentVariable("NOTICE_URL");

		// Back key
		BackScript back = Make("Back").AddComponent<BackScript>();
		// The back handler is paired with the Exit button, whose click calls ExitApp.
		back.pairWith = Click("Exit", main.transform, () => back.ExitApp());
	}

	/// <summary>
	/// Builds both the unlocked and the locked cell templates, so they share the same children and
	/// the "No." prefix.
	/// </summary>
	static GameObject CollectionCell(string name)
	{
		GameObject cell = Prefab(name);
		CollectionItem item = cell.AddComponent<CollectionItem>();
		item.prefix = "No.";
		item.t1 = Label("Number", cell.transform);
		item.tName = Label("Name", cell.transform);
		item.tWord = Label("Word", cell.transform);
		item.image = Picture("Picture", cell.transform);
		item.newItem = Label("New", cell.transform, "NEW").gameObject;
		return cell;
	}

	// ---- 2 Game ----

	/// <summary>
	/// The road, one character a tile, the last line at z = 0 and x from 0.
	/// </summary>
	static readonly string[] Map =
	{
		"#####################",
		"#....#....#....#....#",
		"#....#....#....#....#",
		"#....#....#....#....#",
		"#####################",
		"#.........#.........#",
		"#.........#.........#",
		"#...#.....#.....#...#",
		"#...#.....#.....#...#",
		"#...#.....#.....#...#",
		"#####################",
		"#.........#.........#",
		"#.........#.........#",
		"#.........#.........#",
		"#.........#.........#",
		"#.........#.........#",
		"#####################",
		"..........#..........",
		"..........#..........",
		"..........#..........",
		"..........#..........",
	};

	static void Game()
	{
		Transform ground = Make("Ground").transform;
		// Rows are flipped so the last map line lands at z = 0. With 21 lines, row 0 is z = 20,
		// and row 17 "..........#.........." gives a single "Cube 10 3".
		for (int row = 0; row < Map.Length; row++)
		{
			int z = Map.Length - 1 - row;
			for (int x = 0; x < Map[row].Length; x++)
			{
				// Only '#' becomes a walkable cube; '.' stays empty.
				if (Map[row][x] == '#')
					Make("Cube " + x + " " + z, ground, x, 0, z).AddComponent<WalkableCube>();
			}
		}
		Camera mainCamera = Make("Main Camera", null, 10, 10, -5).AddComponent<Camera>();
		mainCamera.gameObject.AddComponent<AudioListener>();

		UI ui = GameUI();
		Player();
		MasterGame master = Make("MasterGame").AddComponent<MasterGame>();
		// Find needs the object named "Player", so Player() must run before this line.
		master.player = GameObject.Find("Player").transform;
		master.MainCamera = mainCamera;
		// Six enemies and four power-ups, read through MasterGame's static getters.
		master.AICount = 6;
		master.PowerUpCount = 4;

		GamePool();

		GenAI genAI = Make("GenAI").AddComponent<GenAI>();
		genAI.points = new List<Vector3>();
		// Each point is one unit above a '#' tile: (0, 10) is on the full row at z = 10, and (4,
		// 13) is on the '#' at x = 4 in the row at z = 13.
		foreach (var p in new[] { (0, 10), (0, 16), (0, 20), (5, 20), (10, 20), (15, 20), (20, 20), (20, 16), (20, 10), (4, 13), (16, 13), (5, 16), (15, 16) })
			genAI.points.Add(new Vector3(p.Item1, 1, p.Item2));

		GenPowerUp genPowerUp = Make("GenPowerUp").AddComponent<GenPowerUp>();
		genPowerUp.points = new List<Vector3>();
		// Six power-up spots, also one unit above '#' tiles, for example (10, 3) on the start
		// column.
		foreach (var p in new[] { (10, 3), (10, 7), (5, 10), (15, 10), (10, 13), (0, 7) })
			genPowerUp.points.Add(new Vector3(p.Item1, 1, p.Item2));

		// Each generator sits one unit above a tile and its patterns are offsets from it: the
		// start one at (10, 1, 0) places coins over the cubes at z = 1 and z = 2.
		Coins("GenCoin Start", 10, 0, new[] { new[] { (0, 1), (0, 2) } });
		// Pattern one runs along the row at z = 4, pattern two up the left edge at x = 0 from z =
		// 5 to z = 8.
		Coins("GenCoin Left", 0, 4, new[] { new[] { (1, 0), (2, 0), (3, 0), (4, 0) }, new[] { (0, 1), (0, 2), (0, 3), (0, 4) } });
		Coins("GenCoin Right", 20, 4, new[] { new[] { (-1, 0), (-2, 0), (-3, 0), (-4, 0) }, new[] { (0, 1), (0, 2), (0, 3), (0, 4) } });
		Coins("GenCoin Middle", 10, 10, new[] { new[] { (1, 0), (2, 0), (3, 0), (-1, 0), (-2, 0), (-3, 0) }, new[] { (0, 1), (0, 2), (0, 3), (0, 4) } });

		// Placed over the '#' at x = 20 on the row at z = 13, with a 0.8 trigger box.
		GameObject monk = Make("Monk", null, 20, 1, 13);
		Box(monk, 0.8f);
		MonkScript monkScript = monk.AddComponent<MonkScript>();
		monkScript.anim = Model(monk.transform, new AnimatorController().Trigger("ACTION 1", "Action01", 1));
		// The monk's effect object starts hidden.
		monkScript.fx = Hidden(Make("Fx", monk.transform));
		monkScript.fx.AddComponent<ParticleSystem>();

		// On the scene's end, GroundDestroyer returns every item still on its list to the pool.
		Make("Ground Destroyer").AddComponent<GroundDestroyer>();

		SoundGameplayManger sound = Make("Sound").AddComponent<SoundGameplayManger>();
		sound.getGood = Make("Get Good", sound.transform).AddComponent<AudioSource>();
		sound.BGMGamplay = Make("BGM Gameplay", sound.transform).AddComponent<AudioSource>();
		sound.BGMPower = Make("BGM Power", sound.transform).AddComponent<AudioSource>();
		// The FPS label sits under MainUI, so it lives in the same group as the pause button.
		Label("FPS", ui.MainUI.transform).gameObject.AddComponent<ShowFPS>();
	}

	static void Coins(string name, int x, int z, (int, int)[][] patterns)
	{
		GenCoin gen = Make(name, null, x, 1, z).AddComponent<GenCoin>();
		gen.patterns = new List<GenCoin.CoinPattern>();
		foreach ((int, int)[] pattern in patterns)
		{
			var p = new GenCoin.CoinPattern();
			foreach ((int dx, int dz) in pattern)
				p.positions.Add(new Vector3(dx, 0, dz));
			gen.patterns.Add(p);
		}
	}

	static UI GameUI()
	{
		Transform canvas = Make("Canvas").transform;
		UI ui = Make("UI", canvas).AddComponent<UI>();
		ui.MainUI = Make("Main UI", canvas);
		ui.MainUI.AddComponent<CanvasGroup>();
		Click("Pause", ui.MainUI.transform, () => ui.ClickPause());
		// The pause panel and, below, the result panel start hidden; both of their Menu buttons
		// call ClickBackToMenu.
		ui.Pause = Hidden(Make("Pause Panel", canvas));
		Click("Resume", ui.Pause.transform, () => ui.ClickUnPause());
		Click("Menu", ui.Pause.transform, () => ui.ClickBackToMenu());
		// Pause and result each get their own collection fields, built under separate "Collection"
		// children.
		ui.pauseCollection = CollectionFields(ui.Pause.transform);
		ui.Result = Hidden(Make("Result Panel", canvas));
		ResultScript result = ui.Result.AddComponent<ResultScript>();
		result.score = Label("Score", ui.Result.transform);
		result.highScore = Label("High Score", ui.Result.transform);
		Click("Menu", ui.Result.transform, () => ui.ClickBackToMenu());
		ui.resultCollection = CollectionFields(ui.Result.transform);

		ui.miniGame = Make("Mini Game", canvas).AddComponent<MiniGameScript>();
		ui.miniGame.panel = Hidden(Make("Meditation Panel", ui.miniGame.transform));
		// The meditation button calls Done, so a click ends the mini game before its Duration runs
		// out.
		Click("Meditation", ui.miniGame.panel.transform, () => ui.miniGame.Done());

		ui.flash = Make("Flash", canvas).AddComponent<FlashScript>();
		// The arrows are stored in the order Forward, Right, Back, Left, so index 0 is forward.
		ui.flash.images = Array.ConvertAll(new[] { "Forward", "Right", "Back", "Left" }, n => Picture("Arrow " + n, ui.flash.transform));
		ui.root = Make("Labels", canvas).transform;

		ActivityTitleScript title = Make("Activity Title", canvas).AddComponent<ActivityTitleScript>();
		// Titles start hidden; ActivityTitleScript.Open(index) shows one of them, index 0 being
		// "Power Up 1".
		title.titles = Array.ConvertAll(new[] { "Power Up 1", "Power Up 2", "Power Up 3" }, n => Hidden(Label("Title " + n, title.transform, n).gameObject));
		return ui;
	}

	static UI.col_struct CollectionFields(Transform parent)
	{
		Transform t = Make("Collection", parent).transform;
		return new UI.col_struct { prefix = "No.", number = Label("Number", t), image = Picture("Picture", t), name = Label("Name", t), quote = Label("Word", t) };
	}

	static void Player()
	{
		GameObject player = Make("Player", null, 10, 1, 0);
		player.tag = "Player";
		// A 0.5 trigger box with a Rigidbody lets trigger events reach the player as it meets
		// coins, power-ups and enemies.
		Box(player, 0.5f);
		player.AddComponent<Rigidbody>();
		player.AddComponent<SwipeController>();
		player.AddComponent<PlayerWalk>().roadLayer = Mask("ROAD");
		player.AddComponent<CollectCoin>();
		CollectPowerUp power = player.AddComponent<CollectPowerUp>();
		power.EnemyLayer = Mask("Enemy");
		power.animator = Model(player.transform, new AnimatorController()
			.Trigger("ACTION 1", "Action01", 1.5f).Trigger("ACTION 2", "Action02", 1.5f)
			.Bool("ACTION 3", "ACTION 3").Trigger("DEAD", "Dead", 2));
		// The action camera starts disabled, two units up and three behind the player.
		power.actionCamera = Make("Action Camera", player.transform, 0, 2, -3).AddComponent<Camera>();
		power.actionCamera.enabled = false;
		power.PowerCam = Make("Power Cam", player.transform, 0, 2, 3).transform;
		power.DeadMediCam = Make("Dead Medi Cam", player.transform, 0, 4, 2).transform;
		power.mediCharge = Make("Medi Charge", player.transform).AddComponent<ParticleSystem>();
		power.mediBurst = Make("Medi Burst", player.transform).AddComponent<ParticleSystem>();

		EffectPlayerPower fx = power.FX = Make("FX", player.transform).AddComponent<EffectPlayerPower>();
		fx.trail = Make("Trail", fx.transform);
		fx.sphere = Make("Sphere", fx.transform);
		// The power sphere's script and the sphere share one Renderer, which starts disabled on
		// the next line.
		fx.sphere.AddComponent<PowerSphereScript>().sphere = fx.sphere.AddComponent<Renderer>();
		fx.sphere.GetComponent<Renderer>().enabled = false;
		fx.particle1 = Make("Particle 1", fx.transform).AddComponent<ParticleSystem>();
		fx.particle2 = Make("Particle 2", fx.transform).AddComponent<ParticleSystem>();

		player.AddComponent<AudioSource>();
		player.AddComponent<Damagable>();
		// AutoAnimator drives the same Animator that CollectPowerUp holds.
		player.AddComponent<AutoAnimator>().anim = power.animator;
	}

	static void GamePool()
	{
		var pools = new List<Pool.PrePool>();
		GameObject plate = Prefab("NamePlate");
		plate.AddComponent<NamePlateScript>().text = Label("Name", plate.transform);
		// Pool sizes: 10 name plates, 10 point labels and 30 coins; a point label puts itself back
		// in the pool after its LifeTime.
		pools.Add(new Pool.PrePool { Prefab = plate, Count = 10 });
		GameObject point = Prefab("Point");
		point.AddComponent<AnimatePointScript>().text = Label("Text", point.transform);
		pools.Add(new Pool.PrePool { Prefab = point, Count = 10 });
		pools.Add(new Pool.PrePool { Prefab = CoinPrefab(), Count = 30 });

		string[] names = { "Wanderer", "Chaser", "Patroller" };
		string[] prefixes = { "Ghost ", "Hound ", "Guard " };
		for (int i = 0; i < 3; i++)
		{
			// Saved inactive, so the pool's copies wake only when an enemy is placed.
			GameObject ai = Hidden(Prefab("AI " + i));
			ai.tag = "Enemy";
			// The Enemy layer matches the mask given to CollectPowerUp.EnemyLayer, and the tag
			// marks the enemy for scripts.
			ai.layer = LayerMask.NameToLayer("Enemy");
			Box(ai, 0.6f);
			Model(ai.transform, new AnimatorController().Bool("CHASE", "Chase"));
			// Index 0 wanders, 1 chases and 2 follows waypoints, and names and prefixes line up
			// with the same index.
			AIBase walk = i == 0 ? ai.AddComponent<AIWander>() : i == 1 ? ai.AddComponent<AIChase>() : (AIBase)ai.AddComponent<AIWaypoint>();
			walk.Speed = 1.5f;
			walk.roadLayer = Mask("ROAD");
			if (walk is AIChase chase)
			{
				chase.detectLayer = Mask("ROAD", "Default");
				GameObject sense = Make("Sense", ai.transform);
				// Only the chaser gets a child "Sense" trigger 11 units wide that carries AISense.
				Box(sense, 11).gameObject.AddComponent<AISense>();
			}
			// Effect builds a new "Dead Fx" prefab for each enemy type.
			ai.AddComponent<PlayFxOnDead>().fx = Effect("Dead Fx");
			ai.AddComponent<PrefixData>().Prefix = prefixes[i];
			ai.AddComponent<SetNamePlate>().setName = names[i];
			// Three copies of each enemy type, nine in all.
			pools.Add(new Pool.PrePool { Prefab = ai, Count = 3 });
		}
		for (int i = 1; i <= 3; i++)
		{
			GameObject power = Prefab("Power Up " + i);
			power.tag = "Power Up";
			Box(power, 0.5f);
			Make("Mesh", power.transform).AddComponent<Renderer>();
			power.AddComponent<PlayFx>().fx = Effect("Pick Fx");
			// Power-up 2 turns with 90 on AutoRotationScript's Horizontal; power-ups 1 and 3 get
			// WaterScript instead.
			if (i == 2)
			{
				power.AddComponent<AutoRotationScript>().roadLayer = Mask("ROAD");
				power.GetComponent<AutoRotationScript>().Horizontal = 90;
			}
			else
			{
				power.AddComponent<WaterScript>();
			}
			// Two copies of each power-up, six in all.
			pools.Add(new Pool.PrePool { Prefab = power, Count = 2 });
		}
		Make("Pool").AddComponent<Pool>().prePool = pools.ToArray();
	}

	// ---- Editor ----

	static void Editor()
	{
		CubeSet set = Make("CubeSet").AddComponent<CubeSet>();
		set.main = "Road";
		set.folder = "Tiles";
		foreach (string shape in new[] { "Single", "End", "Straight", "Corner", "T", "Cross" })
		{
			GameObject tile = Prefab(shape);
			// Tiles get solid boxes, not triggers, and are loaded by name from the "Tiles" folder.
			Box(tile, 1, false);
			Resources.Add("Tiles/" + shape, tile);
		}
		// Flags: forward (m2), left (m4), right (m6), back (m8); the open sides give shape and turn.
		set.rules = new List<CubeSet.CubeConfig>();
		// The four bits give the open sides: bit 0 forward, 1 left, 2 right, 3 back, covering all
		// 16 combinations.
		for (int open = 0; open < 16; open++)
		{
			bool f = (open & 1) != 0, l = (open & 2) != 0, r = (open & 4) != 0, b = (open & 8) != 0;
			int count = (f ? 1 : 0) + (l ? 1 : 0) + (r ? 1 : 0) + (b ? 1 : 0);
			// The count of open sides chooses the shape. Two sides are Straight when forward and
			// back agree, so forward with back or left with right; otherwise they form a Corner.
			// For example open = 6 is left and right, which gives Straight.
			string result = count == 0 ? "Single" : count == 1 ? "End" : count == 3 ? "T" : count == 4 ? "Cross" : f == b ? "Straight" : "Corner";
			// For example open = 4 (right only) gives End at 90, open = 6 gives Straight at 90,
			// and open = 14 (left, right, back) gives T at 180.
			int rotation = result == "End" ? (f ? 0 : r ? 90 : b ? 180 : 270)
				: result == "Straight" ? (f ? 0 : 90)
				: result == "T" ? (!b ? 0 : !l ? 90 : !f ? 180 : 270)
				: result == "Corner" ? (r && b ? 90 : b && l ? 180 : 0) : 0;
			// IsFold is set only for the corner open forward and left, open = 3.
			set.rules.Add(new CubeSet.CubeConfig { m2 = f, m4 = l, m6 = r, m8 = b, result = result, rotation = rotation, IsFold = result == "Corner" && l && f });
		}
		for (int x = 0; x < 3; x++)
		{
			// Three straight road tiles at x = 0 to 2, turned 90 degrees about y.
			GameObject tile = Make("Road Straight", set.transform, x, 0, 0);
			tile.transform.rotation = Quaternion.Euler(0, 90, 0);
			Box(tile, 1, false);
		}
		// A lone tile named "New" sits at (1, 0, 1), beside the middle straight tile.
		Box(Make("New", set.transform, 1, 0, 1), 1, false);

		Make("Pool").AddComponent<Pool>().prePool = new[] { new Pool.PrePool { Prefab = CoinPrefab(), Count = 5 } };
		Coins("GenCoin", 0, 0, new[] { new[] { (0, 3) } });
		var groups = new[] { new[] { (0, 2), (1, 2) }, new[] { (0, 4), (0, 5), (0, 6) } };
		for (int i = 0; i < groups.Length; i++)
		{
			// The groups are plain objects named "0" and "1" with "Coin" children, not pooled
			// prefabs.
			Transform group = Make(i.ToString()).transform;
			foreach ((int x, int z) in groups[i])
				Make("Coin", group, x, 1, z);
		}

		// Two fixed points for the guide line.
		Make("Guide").AddComponent<DrawGuideLine>().Positions = new[] { new Vector3(1.13f, 0.4f, 2.6f), new Vector3(-0.8f, 0, 3.37f) };
	}
}
