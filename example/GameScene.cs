/*
 * Builds, in code, the objects of the game scene that the Inspector would otherwise hold, and
 * wires their references to each other. BuildAlone makes a main camera and then calls Build, which
 * accepts any main camera that carries GameCamera. Build runs its steps in a fixed order because
 * they share the static fields game, uiCamera and background. uiCamera is set before BuildUI reads
 * it, background is set by BuildBackground before the minigames take it, and game is set before
 * BuildAlone adds to it. Pooled pieces sit under inactive parents, and Assets fills whatever asset
 * fields are still empty.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene: what its scripts look up or are given in the Inspector, wired as the
/// game expects. Build index 2 is the game on its own; build index 1 is the same game loaded over
/// the menu, using the menu's camera.
/// </summary>
static class GameScene
{
	// A wall pillar's box reaches from its tip past the screen's edge at every spread, as its collider
	// does in Unity, where the spawner's rays at the screen's edges find it.
	public const float PillarTip = 0.4f, PillarBack = -3.5f;

	/// <summary>The objects of the scene being built that its parts share.</summary>
	static GameManager game;
	/// <summary>
	/// Set by Build before BuildUI runs, which hands it to the UI manager and takes the shop's
	/// touch handler from it.
	/// </summary>
	static Camera uiCamera;

	/// <summary>
	/// Creates a named object, under the parent if one is given and at the scene's root otherwise,
	/// and adds each listed component in the given order.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, params Type[] components) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The pool object is made inactive, so every piece later created under it is inactive in the
	/// hierarchy and out of the running world, even though the piece's own active flag stays set.
	/// </summary>
	static Transform Pool(string name, Transform parent) {
		GameObject pool = Obj(name, parent);
		pool.SetActive(false);
		return pool.transform;
	}

	public static void BuildAlone() {
		// The MainCamera tag lets Camera.main find this camera, and Host's screen queries go
		// through Camera.main.
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(GameCamera));
		cam.tag = "MainCamera";
		// The hero's controller turns the game camera on once he is there.
		cam.GetComponent<GameCamera>().enabled = false;
		cam.transform.position = new Vector3(0, 1, -11);
		// Passes true for replayScene, which Build stores on GameManager.isReplayScene.
		Build(cam.GetComponent<Camera>(), true);
		// Only the stand-alone path adds NoMenuGameScene; this works here because Build has
		// already set the static game field.
		game.gameObject.AddComponent<NoMenuGameScene>();
	}

	/// <summary>The game's objects around the given main camera (which carries GameCamera).</summary>
	public static void Build(Camera mainCamera, bool replayScene) {
		Obj("Universal Audio", null, typeof(UniversalAudio));
		GameplayAudio audio = Obj("Gameplay Audio", null, typeof(GameplayAudio)).GetComponent<GameplayAudio>();
		// Filled at once so its empty asset fields get placeholders; an AudioSource field gets a
		// component added to this same object.
		Assets.Fill(audio, audio.gameObject);

		// UI camera and its buttons, far to the side of the climb.
		GameObject uiCam = Obj("UI Camera", null, typeof(Camera), typeof(ButtonTouchHandler));
		// The UI camera sits at x 500, and Button and Label place every UI element at 500 plus its
		// offset, so this camera sees them and the main camera does not.
		uiCam.transform.position = new Vector3(500, 0, -10);
		uiCamera = uiCam.GetComponent<Camera>();
		// Host.VisibleButtons casts its rays from the handler's camera, so a button only counts as
		// tappable through this camera.
		uiCam.GetComponent<ButtonTouchHandler>().uiCamera = uiCamera;

		// Walls
		GameObject walls = Obj("Walls", null, typeof(WallMover));
		WallMover mover = walls.GetComponent<WallMover>();
		Transform left = Obj("Left Wall", walls.transform).transform;
		Transform middle = Obj("Middle Wall", walls.transform).transform;
		Transform right = Obj("Right Wall", walls.transform).transform;
		mover.leftWall = left;
		mover.rightWall = right;
		// The walls start closed in to 1 and open from there when the run starts.
		mover.currentSpread = 1;
		left.localPosition = new Vector3(-1, 0, 0);
		right.localPosition = new Vector3(1, 0, 0);

		// Hero
		GameObject hero = Obj("Servus", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerCollision),
			typeof(PlayerController), typeof(PlayerBoost), typeof(PlayerBlood));
		hero.transform.position = new Vector3(0.3f, -3, 0);
		// Kinematic, so the physics engine does not move the hero and his position is left to the
		// scripts.
		hero.GetComponent<Rigidbody2D>().isKinematic = true;
		hero.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
		GameObject body = Obj("Body", hero.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
		body.transform.localScale = new Vector3(0.77f, 0.77f, 0.77f);
		body.GetComponent<Animator>().AddBehaviour(new FlipScript());
		body.GetComponent<SkinnedMeshRenderer>().material = new Material { name = "Servus" };
		PlayerCollision collision = hero.GetComponent<PlayerCollision>();
		// The collision target is created at the scene's root, not under the hero, so it does not
		// follow his transform.
		collision.target = Obj("Target").transform;
		PlayerBoost boost = hero.GetComponent<PlayerBoost>();
		boost.smashSettings = new PlayerBoost.SmashSettings { duration = 5, body = body.GetComponent<SkinnedMeshRenderer>() };
		boost.smashSettings.manica = Obj("Manica", hero.transform);
		// The manica is built inactive under the hero.
		boost.smashSettings.manica.SetActive(false);
		boost.bulletTimeSettings = new PlayerBoost.BulletTimeSettings { duration = 3, slowDownIntensity = 0.5f };
		hero.GetComponent<PlayerBlood>().spikesWounds = new[] {
			Obj("Wound 1", hero.transform).transform, Obj("Wound 2", hero.transform).transform, Obj("Wound 3", hero.transform).transform
		};
		// Runs after the hand-wired fields, since Fill skips any UnityEngine.Object field that is
		// already set and only fills the empty ones.
		Assets.FillAll(hero);
		hero.SetActive(false);

		// In-game canvas
		GameObject canvas = Obj("Game Canvas", null, typeof(Animator));
		Text distance = Obj("Height Text", canvas.transform, typeof(Text)).GetComponent<Text>();
		distance.text = "0";
		Text coins = Obj("Coins Text", canvas.transform, typeof(Text)).GetComponent<Text>();
		Text glory = Obj("Glory Text", canvas.transform, typeof(Text)).GetComponent<Text>();
		// The canvas starts inactive; the pause button and the boost menu buttons answer only
		// while it is active in the hierarchy.
		canvas.SetActive(false);

		// Game manager
		GameObject manager = Obj("Game Manager", null, typeof(GameManager));
		// Also kept in the static field, which BuildAlone reads after Build returns.
		game = manager.GetComponent<GameManager>();
		game.isReplayScene = replayScene;
		game.ingameUIAnimator = canvas.GetComponent<Animator>();
		game.distanceText = distance;
		game.coinText = coins;
		game.playerAnimator = body.GetComponent<Animator>();
		game.boostScript = boost;

		// BuildUI needs the canvas, the glory text and uiCamera, all of which are set above.
		BuildUI(canvas, glory);

		// Level spawner and its pools
		GameObject level = Obj("Level Spawner", null, typeof(LevelSpawner));
		LevelSpawner spawner = level.GetComponent<LevelSpawner>();
		spawner.leftWall = left;
		spawner.middleWall = middle;
		spawner.rightWall = right;
		BuildPools(spawner, level.transform);

		// Must come before the minigames, because it sets the background field they read.
		BuildBackground(left, right);

		// Minigames
		GameObject minigames = Obj("Minigames", null, typeof(MinigameManager), typeof(RushForGloryMinigame),
			typeof(ArrowFieldMinigame), typeof(SawFieldMinigame), typeof(GoldRushMinigame));
		MinigameManager minigameManager = minigames.GetComponent<MinigameManager>();
		minigameManager.timeLeft = Obj("Time Left", canvas.transform, typeof(RectTransform)).GetComponent<RectTransform>();
		// The time-left bar is a canvas child whose size delta is 100 wide and 0 high.
		minigameManager.timeLeft.sizeDelta = new Vector2(100, 0);
		minigameManager.timeLeftText = Obj("Time Left Text", minigameManager.timeLeft, typeof(Text)).GetComponent<Text>();
		minigameManager.backgroundSpawner = background;
		RushForGloryMinigame rush = minigames.GetComponent<RushForGloryMinigame>();
		rush.minigameDuration = 30;
		rush.minigameQuestHeight = 100;
		minigames.GetComponent<ArrowFieldMinigame>().minigamePillarCount = 10;
		minigames.GetComponent<SawFieldMinigame>().minigamePillarCount = 10;
		GoldRushMinigame gold = minigames.GetComponent<GoldRushMinigame>();
		gold.lengthOfGame = 30;
		gold.coinsRequired = 10;
		// One FillAll covers all five minigame components, since they share this object.
		Assets.FillAll(minigames);

		BuildTutorial(canvas);

		GameObject rank = Obj("Rank Widget", null, typeof(Animator), typeof(RankWidget));
		Assets.FillAll(rank);
		Obj("Screen Blood", null, typeof(Animator), typeof(ScreenBlood));

		// The smash swipe: a drag over the boost strip, whose taking over keeps its touch from the hero and whose end asks for the smash.
		GameManager gameManager = game;
		EventTrigger swipe = Obj("Smash Swipe", canvas.transform, typeof(SwipeElementsEvents)).GetComponent<SwipeElementsEvents>();
		PlayerController controller = hero.GetComponent<PlayerController>();
		// BeginDrag calls IgnoreNextTouch so the same touch does not also reach the hero; EndDrag
		// then asks the manager for the "Smash" boost.
		swipe.AddEntry(EventTrigger.EventTriggerType.BeginDrag, data => controller.IgnoreNextTouch());
		swipe.AddEntry(EventTrigger.EventTriggerType.EndDrag, data => gameManager.BoostSelect("Smash"));
		// The rectangle is x 0, y 0, width 1080, height 300 in screen pixels. Host.Drag sends the
		// drag to the first active trigger whose rectangle holds the drag's start, so a drag that
		// starts at (540, 100) reaches this one.
		Host.dragAreas[swipe] = new float[] { 0, 0, 1080, 300 };

		// The canvas buttons, as their OnClick lists call the scripts.
		Host.CanvasButton("pause", canvas, () => UIManager.instance.PauseGame());
		GameObject boostButton = Obj("Boost Button", canvas.transform, typeof(Animator), typeof(BoostButton));
		Host.CanvasButton("boost", boostButton, () => gameManager.BoostPauseMenuActivate());
		// The boost menu is the panel that the in-game UI animator shows while "Boost Menu" is set.
		Animator ui = gameManager.ingameUIAnimator;
		// true.Equals gives false for a missing or non-bool parameter, so these buttons stay
		// unavailable in that case as well as while the canvas is inactive.
		Func<bool> boostMenu = () => canvas.activeInHierarchy && true.Equals(ui.GetParameter("Boost Menu"));
		// Clears the menu flag first, so the boost buttons stop answering, then resumes the game
		// before it selects the boost.
		Action<string> select = boost => {
			ui.SetBool("Boost Menu", false);
			gameManager.ResumeGame();
			gameManager.BoostSelect(boost);
		};
		Host.CanvasButton("smash", boostMenu, () => select("Smash"));
		Host.CanvasButton("bullet time", boostMenu, () => select("BulletTime"));

		GameCamera gameCamera = mainCamera.GetComponent<GameCamera>();
		// The last step: GameObject fields the camera left empty become children of the camera, or
		// held prefabs when the field's name contains "prefab".
		Assets.Fill(gameCamera, mainCamera.gameObject);
	}

	/// <summary>
	/// Set by BuildBackground and read later in Build for the minigame manager.
	/// </summary>
	static BackgroundSpawner background;

	static void BuildBackground(Transform left, Transform right) {
		GameObject root = Obj("Background", null, typeof(BackgroundSpawner));
		background = root.GetComponent<BackgroundSpawner>();
		background.backgroundWall = Obj("Background Wall", root.transform).transform;
		background.leftWall = left;
		background.rightWall = right;
		background.firstWall = Obj("Stone Wall", root.transform, typeof(MeshRenderer));
		// The first stone wall is stretched to 8.3 times its height.
		background.firstWall.transform.localScale = new Vector3(1, 8.3f, 1);
		background.firstBackground = Obj("Tiles", root.transform, typeof(Animator));
		background.chainsParent = Pool("Chains", root.transform);
		// Six chains and, below, twelve snails wait in inactive pools for the background spawner.
		for (int i = 0; i < 6; i++) Obj("Chain", background.chainsParent, typeof(Animator));
		background.snailsParent = Pool("Snails", root.transform);
		for (int i = 0; i < 12; i++) Obj("Snail", background.snailsParent);
	}

	/// <summary>
	/// Every button gets a box collider on layer 5, because Host.VisibleButtons raycasts only
	/// against layer 5 (mask 1 &lt;&lt; 5) and lists a button only when the ray hits that button's
	/// own collider.
	/// </summary>
	static UIButton Button<T>(string name, Transform parent, float x, float y) where T : UIButton {
		GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(Animator), typeof(T));
		go.layer = 5;
		// World position, offset by 500 on x so the button lies in front of the UI camera.
		go.transform.position = new Vector3(500 + x, y, 0);
		go.GetComponent<BoxCollider>().size = new Vector3(1.2f, 0.6f, 0.2f);
		return go.GetComponent<T>();
	}

	static TextMesh Label(string name, Transform parent, float x, float y) {
		GameObject go = Obj(name, parent, typeof(TextMesh));
		// Placed by world position with the same 500 offset as Button, so a label given the same x
		// and y as a button lands on the same spot.
		go.transform.position = new Vector3(500 + x, y, 0);
		return go.GetComponent<TextMesh>();
	}

	static void BuildUI(GameObject canvas, Text glory) {
		GameObject root = Obj("UI Manager", null, typeof(UIManager));
		UIManager ui = root.GetComponent<UIManager>();
		ui.uiCamera = uiCamera;
		ui.canvasUI = new UIManager.CanvasGameUI {
			canvas = canvas.GetComponent<Animator>(), gloryPointsText = glory,
			gloryPointsImage = Obj("Glory Image", canvas.transform, typeof(Image)).GetComponent<Image>(),
			heightImage = Obj("Height Image", canvas.transform, typeof(Image)).GetComponent<Image>()
		};
		GameObject panel = Obj("Menu Panel", root.transform, typeof(Animator), typeof(PanelSlide));
		panel.GetComponent<Animator>().AddEvent("show", true, 0, "Shown");
		panel.GetComponent<Animator>().AddEvent("show", false, 0.5f, "Hidden");
		// The pause, continue, game over and shop screens below are all built under this panel.
		ui.menuPanel = panel.GetComponent<Animator>();

		GameObject pause = Obj("Pause Menu", panel.transform);
		ui.pauseMenu = new UIManager.PauseMenu {
			screen = pause, distance = Label("Pause Height", pause.transform, 0, 3), rank = Label("Pause Rank", pause.transform, 0, 2),
			glory = Label("Pause Glory", pause.transform, 0, 1)
		};
		((ResumeGame)Button<ResumeGame>("Resume", pause.transform, 0, -2)).manager = ui;
		pause.SetActive(false);

		GameObject cont = Obj("Continue Menu", panel.transform);
		ui.continueMenu = new UIManager.ContinueMenu {
			screen = cont, countdownText = Label("Countdown", cont.transform, 0, 3),
			payButtonPrice = Label("Continue Price", cont.transform, 1, 1)
		};
		// Both the pay and the ad choices are kept on the continue menu; "No Thanks" is reached
		// only through its own choice value.
		ui.continueMenu.payButton = Choice("Pay Glory", cont.transform, 0, 1, EndGameContinueChoice.PayInGlory, ui);
		ui.continueMenu.watchAdButton = Choice("Watch Ad", cont.transform, 0, 0, EndGameContinueChoice.WatchAnAd, ui);
		Choice("No Thanks", cont.transform, 0, -1, EndGameContinueChoice.NoContinue, ui);
		cont.SetActive(false);

		GameObject over = Obj("Game Over Menu", panel.transform);
		ui.gameOverMenu = new UIManager.GameOverMenu {
			screen = over, distance = Label("Final Height", over.transform, 0, 3), rank = Label("Final Rank", over.transform, 0, 2)
		};
		Button<Replay>("Replay", over.transform, -1, -2);
		Button<GoToMenuButton>("Menu", over.transform, 1, -2);
		over.SetActive(false);

		GameObject shop = Obj("Shop Menu", panel.transform);
		ui.shopMenu = new UIManager.ShopMenu { screen = shop, currentGP = Label("Shop Glory", shop.transform, 0, 4) };
		Button<InGameShopClose>("Close Shop", shop.transform, 0, -4);
		StoreManagerConnector connector = shop.AddComponent<StoreManagerConnector>();
		connector.refreshDelegate = ui;
		// The connector uses the touch handler that sits on the UI camera.
		connector.touchHandler = uiCamera.GetComponent<ButtonTouchHandler>();
		ShopTable table = shop.AddComponent<ShopTable>();
		table.gloryPoints = ui.shopMenu.currentGP;
		ShopItem[] items = { ShopItem.GloryPoints20, ShopItem.GloryPoints50, ShopItem.GloryPoints100, ShopItem.GloryPoints200, ShopItem.WatchAnAd, ShopItem.RemoveAds };
		table.shopItems = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++) {
			table.shopItems[i] = Obj(items[i] + " Row", shop.transform);
			// y = 2 - (i % 3) * 1.5 gives 2, 0.5 and -1 for items 0 to 2 and the same three
			// heights again for items 3 to 5.
			var cell = (ShopCell)Button<ShopCell>(items[i].ToString(), table.shopItems[i].transform, 0, 2 - i % 3 * 1.5f);
			cell.item = items[i];
			// The price label sits one unit to the right of its cell, on the same row.
			cell.price = Label(items[i] + " Price", cell.transform, 1, 2 - i % 3 * 1.5f);
		}
		table.pageText = Label("Shop Page", shop.transform, 0, -2.5f);
		// The page buttons sit at x -1.5 and 1.5, on the same -2.5 row as the page text.
		table.prevPage = PageButton("Previous Page", shop.transform, -1.5f, UITableChangePageButton.Type.Prev, table);
		table.nextPage = PageButton("Next Page", shop.transform, 1.5f, UITableChangePageButton.Type.Next, table);
		shop.SetActive(false);

		ui.gloryPointsIndicator = Obj("Glory Indicator", canvas.transform, typeof(Animator), typeof(GloryPointsUI)).GetComponent<GloryPointsUI>();
		Assets.FillAll(ui.gloryPointsIndicator.gameObject);
	}

	static UITableChangePageButton PageButton(string name, Transform parent, float x, UITableChangePageButton.Type type, UITable table) {
		var button = (UITableChangePageButton)Button<UITableChangePageButton>(name, parent, x, -2.5f);
		button.type = type;
		button.table = table;
		return button;
	}

	static ContinuePlayerChoice Choice(string name, Transform parent, float x, float y, EndGameContinueChoice choice, UIManager ui) {
		var button = (ContinuePlayerChoice)Button<ContinuePlayerChoice>(name, parent, x, y);
		button.choice = choice;
		button.mngr = ui;
		// The text label is a child of the button placed at the button's own world spot.
		button.buttonText = Label(name + " Text", button.transform, x, y);
		return button;
	}

	static void BuildTutorial(GameObject canvas) {
		GameObject root = Obj("Tutorial", null, typeof(Animator), typeof(Tutorial));
		Tutorial tutorial = root.GetComponent<Tutorial>();
		tutorial.gameCanvas = canvas;
		tutorial.darkBackground = Obj("Dark Background", root.transform, typeof(Animator)).GetComponent<Animator>();
		Tutorial.Type[] types = (Tutorial.Type[])Enum.GetValues(typeof(Tutorial.Type));
		tutorial.tutorials = new Tutorial.TutorialSettings[types.Length];
		// One tutorial entry is made for each value of Tutorial.Type.
		for (int i = 0; i < types.Length; i++) {
			GameObject panels = Obj(types[i] + " Tutorial", root.transform);
			// Each tutorial gets two panels; panel p shows at index p and hides at p + 1, so panel
			// 0 covers 0 to 1 and panel 1 covers 1 to 2.
			for (int p = 0; p < 2; p++) {
				TutorialPanel panel = Obj("Panel " + p, panels.transform, typeof(TutorialPanel)).GetComponent<TutorialPanel>();
				panel.showIndex = p;
				panel.hideIndex = p + 1;
			}
			panels.SetActive(false);
			// PPString is "TUTORIAL_" followed by the enum value's name.
			tutorial.tutorials[i] = new Tutorial.TutorialSettings { type = types[i], tutorialObject = panels, PPString = "TUTORIAL_" + types[i] };
		}
		// Both tutorial buttons answer only while Tutorial.IsShowingTutorial is true.
		Host.CanvasButton("next", () => Tutorial.IsShowingTutorial, tutorial.NextPanel);
		Host.CanvasButton("don't show again", () => Tutorial.IsShowingTutorial, tutorial.HideAndDontShow);
	}

	// ----- Pools

	static GameObject Piece(string name, Transform pool, string tag, params Type[] components) {
		GameObject go = Obj(name, pool, components);
		// The tag is set after creation; callers pass "Untagged" when none is wanted.
		go.tag = tag;
		return go;
	}

	/// <summary>A wall pillar: its box reaches from behind the wall to its tip, on layer 8.</summary>
	static GameObject WallPillar(string name, Transform pool, params Type[] components) {
		GameObject go = Piece(name, pool, "Pillar", components);
		// Wall pillars go on layer 8.
		go.layer = 8;
		BoxCollider box = go.AddComponent<BoxCollider>();
		// With a tip of 0.4 and a back of -3.5, the centre is at x -1.55 and the width is 3.9, so
		// the box spans local x -3.5 to 0.4; the 2D box copies both values, so the two colliders
		// cover the same span.
		box.center = new Vector3((PillarTip + PillarBack) / 2, 0, 0);
		box.size = new Vector3(PillarTip - PillarBack, 1, 1);
		BoxCollider2D box2D = go.AddComponent<BoxCollider2D>();
		box2D.offset = new Vector2(box.center.x, 0);
		box2D.size = new Vector2(box.size.x, 1);
		// The components passed in must include a Pillar, because its mesh filter is set here.
		Pillar pillar = go.GetComponent<Pillar>();
		pillar.pillarMeshFilter = Obj("Mesh", go.transform, typeof(MeshFilter), typeof(PillarRotate)).GetComponent<MeshFilter>();
		return go;
	}

	static void BuildPools(LevelSpawner spawner, Transform root) {
		Transform normal = Pool("Normal Pillars", root), middle = Pool("Middle Pillars", root), trap = Pool("Trap Pillars", root),
			saw = Pool("Saw Pillars", root), zodiac = Pool("Zodiac Pillars", root), shooting = Pool("Shooting Pillars", root),
			coins = Pool("Coins", root), splitters = Pool("Wall Splitters", root), boulders = Pool("Boulders", root),
			marks = Pool("Pillar Marks", root), projectiles = Pool("Projectiles", root);
		// Each pool is listed with the spawnable kind it supplies. The projectiles pool is not
		// listed; shooting pillars and arrows reach it through their own fields.
		spawner.inactiveObjectParentsArray = new[] {
			Entry(normal, SpawnableObject.NormalPillar), Entry(middle, SpawnableObject.MiddlePillar), Entry(trap, SpawnableObject.TrapPillar),
			Entry(saw, SpawnableObject.MultiPillarSaw), Entry(zodiac, SpawnableObject.ZodiacPillar), Entry(shooting, SpawnableObject.ShootingPillar),
			Entry(coins, SpawnableObject.Coin), Entry(splitters, SpawnableObject.SplitWallsPower), Entry(boulders, SpawnableObject.Boulder),
			Entry(marks, SpawnableObject.PillarMark)
		};

		// The normal pool holds 40 plain pillars and, below, 8 cracked ones.
		for (int i = 0; i < 40; i++) WallPillar("Pillar", normal, typeof(Pillar));
		for (int i = 0; i < 8; i++) {
			GameObject cracked = WallPillar("Cracked Pillar", normal, typeof(Animation), typeof(CrackedPillar));
			CrackedPillar c = cracked.GetComponent<CrackedPillar>();
			c.partMeshFilter = Obj("Part", Obj("Parts", cracked.transform).transform, typeof(MeshFilter)).GetComponent<MeshFilter>();
			// An animation event at one second into "crack" calls FallApartAnimationFinished.
			cracked.GetComponent<Animation>().AddEvent("crack", 1f, "FallApartAnimationFinished");
		}
		for (int i = 0; i < 12; i++) {
			// Middle pillars are not built by WallPillar: their boxes are 1.2 wide, centred on the
			// object, and the script is handed both colliders directly.
			GameObject m = Piece("Middle Pillar", middle, "Pillar", typeof(Animator), typeof(AudioSource), typeof(BoxCollider), typeof(BoxCollider2D), typeof(MiddlePillar));
			m.layer = 8;
			m.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1, 1);
			m.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1);
			MiddlePillar mp = m.GetComponent<MiddlePillar>();
			mp.collider = m.GetComponent<BoxCollider>();
			mp.collider2D = m.GetComponent<BoxCollider2D>();
			mp.pillarMeshFilter = Obj("Mesh", Obj("Holder", m.transform).transform, typeof(MeshFilter)).GetComponent<MeshFilter>();
		}
		for (int i = 0; i < 16; i++) {
			GameObject t = WallPillar("Trap Pillar", trap, typeof(Animation), typeof(TrapPillar));
			t.GetComponent<TrapPillar>().spikes = Obj("Spikes", t.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
		}
		for (int i = 0; i < 16; i++) {
			GameObject s = WallPillar("Saw Pillar", saw, typeof(Animation), typeof(MultiRowSawPillar));
			GameObject blade = Piece("Blade", s.transform, "Blade", typeof(BoxCollider2D), typeof(MeshRenderer));
			// The blade sits at local x 1.2, beyond the pillar's tip at 0.4, with a 0.8 square
			// trigger.
			blade.transform.localPosition = new Vector3(1.2f, 0, 0);
			BoxCollider2D bladeBox = blade.GetComponent<BoxCollider2D>();
			bladeBox.isTrigger = true;
			bladeBox.size = new Vector2(0.8f, 0.8f);
			MultiRowSawPillar sp = s.GetComponent<MultiRowSawPillar>();
			sp.sawCollider = bladeBox;
			sp.sawRenderer = blade.GetComponent<MeshRenderer>();
		}
		// The twelve signs, in the order the pillars cycle through them.
		Mesh[] signs = new Mesh[12];
		for (int i = 0; i < signs.Length; i++) signs[i] = new Mesh { name = "Sign " + i };
		for (int i = 0; i < 4; i++) {
			GameObject z = WallPillar("Zodiac Pillar", zodiac, typeof(Animator), typeof(ZodiacPillar));
			z.GetComponent<ZodiacPillar>().pillarSign = Obj("Sign", z.transform, typeof(MeshFilter)).GetComponent<MeshFilter>();
			// All four zodiac pillars share the same array of twelve meshes.
			z.GetComponent<ZodiacPillar>().zodiacMeshes = signs;
		}
		for (int i = 0; i < 30; i++) {
			GameObject arrow = Piece("Arrow", projectiles, "Projectile", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Projectile));
			// A light arrow: the pillar's push sends it across the walls well within its one second.
			arrow.GetComponent<Rigidbody2D>().gravityScale = 0;
			arrow.GetComponent<Rigidbody2D>().mass = 0.1f;
			arrow.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.1f);
			// Each arrow is told which pool it belongs to.
			arrow.GetComponent<Projectile>().inactiveParent = projectiles;
		}
		for (int i = 0; i < 14; i++) {
			GameObject s = WallPillar("Shooting Pillar", shooting, typeof(Animation), typeof(AudioSource), typeof(ShootingPillar));
			ShootingPillar sp = s.GetComponent<ShootingPillar>();
			sp.inactiveProjectilesParent = projectiles;
			Transform fire = Obj("Fire Location", s.transform).transform;
			// The fire point is at local x 0.8 (the 0.4 tip plus 0.4), just in front of the tip,
			// and 0.2 up.
			fire.localPosition = new Vector3(PillarTip + 0.4f, 0.2f, 0);
			sp.fireLocations = new[] { fire };
			s.GetComponent<Animation>().clip = "shoot";
			// An event 0.3 seconds into "shoot" calls Shoot.
			s.GetComponent<Animation>().AddEvent("shoot", 0.3f, "Shoot");
		}
		// A coin hangs over the tip of its pillar: the jump's arc lifts the hero through it on his takeoff.
		for (int i = 0; i < 40; i++) Trigger(Piece("Coin", coins, "Coin"), 1.2f);
		for (int i = 0; i < 3; i++) {
			GameObject splitter = Piece("Wall Splitter", splitters, "Wall Splitter", typeof(SplitWallsAppearScript));
			// Splitters use a smaller 0.6 trigger than coins, and each one carries a "Key" child.
			Trigger(splitter, 0.6f);
			splitter.GetComponent<SplitWallsAppearScript>().child = Obj("Key", splitter.transform).transform;
		}
		for (int i = 0; i < 3; i++) {
			GameObject b = Piece("Boulder", boulders, "Boulder", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Boulder));
			b.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
			b.GetComponent<Boulder>().boulderMeshFilter = Obj("Mesh", b.transform, typeof(MeshFilter)).GetComponent<MeshFilter>();
		}
		// Thirty marks with no tag and no components.
		for (int i = 0; i < 30; i++) Piece("Pillar Mark", marks, "Untagged");

		// The letter hangs half a row over its pillar, as a coin does: the hero's takeoff from there lifts him through it.
		GameObject letter = Piece("Glory Letter", root, "Glory Letter", typeof(PickUpLetter));
		Trigger(letter, 1.2f);
		Obj("Letter Mesh", letter.transform, typeof(MeshFilter));
		// The indicator hangs under the letter's parent rather than the letter, so it stays active
		// when the letter is deactivated below.
		letter.GetComponent<PickUpLetter>().UILetterIndicator = Obj("Letter Indicator", letter.transform.parent, typeof(Animator)).GetComponent<Animator>();
		// The spawner holds the one letter directly; it is not kept in a pool.
		spawner.pickUpLetter = letter.transform;
		letter.SetActive(false);

		// Boulder timing and spacing values, as they would be set in the Inspector.
		spawner.boulderSettings = new LevelSpawner.BoulderSpawningSettings {
			spawnDistanceFromWall = 0.8f, minimumWallWidthForSpawning2Boulders = 2f, minimumWallWidthForSpawningBoulders = 1.2f,
			spawnDelayOnStart = 5, minimumWaitTime = 5, maximumWaitTime = 20
		};
		GameObject warning = Obj("Boulder Warning", null, typeof(RectTransform));
		// The warning starts as an inactive root object; Host.Look reports it only while it is
		// active.
		warning.SetActive(false);
		spawner.boulderSettings.warningMessage = warning.GetComponent<RectTransform>();
		// FillAll also reaches inactive children, so the pooled pieces get their placeholders even
		// though their pools are off.
		Assets.FillAll(root.gameObject);
	}

	static void Trigger(GameObject go, float size) {
		// A square trigger whose side is the given size.
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(size, size);
	}

	static LevelSpawner.EnumWithTransform Entry(Transform parent, SpawnableObject type) {
		// Pairs a pool's parent with the spawnable kind it supplies.
		return new LevelSpawner.EnumWithTransform { parent = parent, type = type };
	}
}
