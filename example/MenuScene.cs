/*
 * Builds the menu scene as objects with their components at fixed world positions, then wires them
 * together by setting each component's fields. It makes the audio and application objects, the
 * main camera with its menu, game and touch components, and the chained-hero button whose object
 * holds the menu panel and its five submenus. It also makes a room with the title and the torches.
 * The helpers At, Button, Label and Hidden each return what they were given or made, so their
 * calls nest. Build stores the camera in menuCamera, so it has to run before BuildGame, which
 * hands that camera to GameScene.Build.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Builds the menu scene (build index 0): the chained hero, the title, the menu buttons and the
/// submenus in front of the main camera, which carries MenuCamera, the game's camera (off until the
/// run) and the menu's button handler. Build index 1 is the game loaded over it, around that camera.
/// </summary>
static class MenuScene
{
	/// <summary>The submenus are nearer the camera than the hero, in this plane.</summary>
	const float Front = -2;

	/// <summary>
	/// Set by Build and read only by BuildGame, so it stays null if BuildGame is called first.
	/// </summary>
	static Camera menuCamera;

	static GameObject Obj(string name, Transform parent, params System.Type[] components) {
		return GameScene.Obj(name, parent, components);
	}

	/// <summary>
	/// This sets the world position, not the local one, so every coordinate in this class is in
	/// world space whatever the parent is; a child given its parent's numbers ends up at local
	/// zero.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z) {
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The object gets a box collider of width by height and depth 0.2, an Animator and the button
	/// type T, and goes on layer 5, Unity's built-in UI layer; z is Front, -2, unless given.
	/// </summary>
	static T Button<T>(string name, Transform parent, float x, float y, float z = Front, float width = 0.8f, float height = 0.4f) where T : UIButton {
		GameObject go = At(Obj(name, parent, typeof(BoxCollider), typeof(Animator), typeof(T)), x, y, z);
		go.layer = 5;
		go.GetComponent<BoxCollider>().size = new Vector3(width, height, 0.2f);
		return go.GetComponent<T>();
	}

	static TextMesh Label(string name, Transform parent, float x, float y, string text, float z = Front) {
		TextMesh label = At(Obj(name, parent, typeof(TextMesh)), x, y, z).GetComponent<TextMesh>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Deactivates the object and returns it, so it can wrap a creation call, as in
	/// Hidden(Obj(...)).
	/// </summary>
	static GameObject Hidden(GameObject go) {
		go.SetActive(false);
		return go;
	}

	public static void Build() {
		// The player keeps the profile pictures here.
		Directory.CreateDirectory(Application.persistentDataPath);
		GameObject universal = Obj("Universal Audio", null, typeof(UniversalAudio));
		Assets.Fill(universal.GetComponent<UniversalAudio>(), universal);
		Obj("Application Manager", null, typeof(ApplicationManager)).GetComponent<ApplicationManager>().masterMixer = new AudioMixer();
		GameObject audio = Obj("Menu Audio", null, typeof(AudioSource), typeof(MenuAudio));
		Assets.Fill(audio.GetComponent<MenuAudio>(), audio);

		// The camera sits at z -9 and the hero at z 0, so the submenus at Front, z -2, are 7 units
		// from it against the hero's 9.
		GameObject cam = At(Obj("Main Camera", null, typeof(Camera), typeof(MenuCamera), typeof(GameCamera), typeof(ButtonTouchHandler)), 0, 0, -9);
		cam.tag = "MainCamera";
		menuCamera = cam.GetComponent<Camera>();
		// The view starts at 40 degrees, while MenuCamera is given 60 and the position (0, 1, -11)
		// as its targets below.
		menuCamera.fieldOfView = 40;
		// The hero's controller turns the game camera on once he is there.
		cam.GetComponent<GameCamera>().enabled = false;
		ButtonTouchHandler touch = cam.GetComponent<ButtonTouchHandler>();
		touch.isScrollHandler = true;
		touch.uiCamera = menuCamera;
		MenuCamera menuCam = cam.GetComponent<MenuCamera>();
		menuCam.targetFow = 60;
		menuCam.targetPosition = new Vector3(0, 1, -11);
		menuCam.lerpIntensity = 0.1f;
		// The plane at z 10 lies behind the hero, and the same transform is the only entry of
		// servus.menuBackgrounds.
		menuCam.backgroundPlane = At(Obj("Background Plane", null), 0, 0, 10).transform;
		Obj("Background Camera", null, typeof(Camera), typeof(BackgroundCamera));
		// The two pillars mirror each other at x -1 and 1, at the height y -1.5.
		At(Obj("Menu Pillar L", null, typeof(MenuPillars)), -1, -1.5f, 0);
		At(Obj("Menu Pillar R", null, typeof(MenuPillars)), 1, -1.5f, 0);

		// The menu hangs on the chained hero's object: tapping him starts the run, the chain-break clip
		// of its animator calls back into it, and it hides the whole menu when the run starts.
		ServusMenu servus = Button<ServusMenu>("Servus", null, 0, 0, 0, 1, 2);
		// The button's own position is the origin, so its 1 by 2 collider is moved down to y -0.6,
		// where the Chained Hero stands, covering y -1.6 to 0.4.
		servus.GetComponent<BoxCollider>().center = new Vector3(0, -0.6f, 0);
		GameObject menu = servus.gameObject;
		// The panel and all its submenus become children of the hero button's object.
		MenuUIManager ui = BuildPanel(menu.transform, touch);
		Animator animator = servus.GetComponent<Animator>();
		// The four callbacks are keyed to times 0, 0.4, 1 and 2 of the Break Chains clip, which
		// places BreakoutStarted, BreakOut, SmashTitle and SmashFinished along it in that order.
		animator.AddEvent("Break Chains", null, 0, "BreakoutStarted");
		animator.AddEvent("Break Chains", null, 0.4f, "BreakOut");
		animator.AddEvent("Break Chains", null, 1, "SmashTitle");
		animator.AddEvent("Break Chains", null, 2, "SmashFinished");
		servus.cam = menuCam;
		servus.uiManager = ui;
		servus.menuBackgrounds = new[] { menuCam.backgroundPlane };
		// The play label stands at z 0 with the hero, not at Front.
		servus.playButton = Label("Play", menu.transform, 0, -1.9f, "Tap the hero to climb", 0).gameObject;
		Transform hero = At(Obj("Chained Hero", menu.transform, typeof(Animator)), 0, -0.6f, 0).transform;
		servus.chainBeginL = At(Obj("Chain L", hero, typeof(Animator)), -0.7f, -0.2f, 0);
		servus.chainBeginR = At(Obj("Chain R", hero, typeof(Animator)), 0.7f, -0.2f, 0);
		servus.chainBreakL = Hidden(Obj("Broken Chain L", hero));
		servus.chainBreakR = Hidden(Obj("Broken Chain R", hero));
		// The four animators are the hero button's, the hero's and the two whole chains'; the
		// broken chains have no Animator and are left out.
		servus.animators = new[] { animator, hero.GetComponent<Animator>(), servus.chainBeginL.GetComponent<Animator>(), servus.chainBeginR.GetComponent<Animator>() };

		// The room around the menu goes 5 s after the camera has widened.
		GameObject room = Obj("Menu Room", null);
		menuCam.menuObjectToDestroy = room;
		Text3D title = At(Obj("Title", room.transform, typeof(Text3D)), 0, 2.4f, 0).GetComponent<Text3D>();
		title.text = "Climb";
		title.fontSize = 0.3f;
		title.letterPrefab = Assets.Prefab("Letter", typeof(MeshFilter), typeof(MeshRenderer));
		servus.title = title.gameObject;
		// The title and its smashed form are both children of the room, the object that
		// menuCam.menuObjectToDestroy names.
		servus.smashedTitle = Hidden(Obj("Smashed Title", room.transform));
		GameObject torches = Obj("Torches", room.transform, typeof(DemoReactivator));
		Obj("Torch L", torches.transform, typeof(ParticleSystem));
		Obj("Torch R", torches.transform, typeof(ParticleSystem));
		// The room and the hero's object are the two roots that hold the title, the torches, the
		// hero, the chains and the menu panel.
		Assets.FillAll(room);
		Assets.FillAll(menu);
	}

	/// <summary>The game over the menu, around the menu's camera.</summary>
	public static void BuildGame() {
		GameScene.Build(menuCamera, false);
	}

	static MenuUIManager BuildPanel(Transform menu, ButtonTouchHandler touch) {
		// The panel object carries the Animator whose clip calls MenuHidden, the MenuUIManager and
		// the store connector that BuildShop wires.
		GameObject panel = Obj("Menu Panel", menu, typeof(Animator), typeof(MenuUIManager), typeof(StoreManagerConnector));
		MenuUIManager ui = panel.GetComponent<MenuUIManager>();
		// The hide clip ends by calling back, which lets the queued submenu open.
		panel.GetComponent<Animator>().AddEvent("show", false, 0.5f, "MenuHidden");
		// The five submenus, all built hidden, go in the order shop, settings, high scores,
		// credits, rewards. BuildSettings and BuildRewards get ui before this array is set, and
		// they only store it.
		ui.menus = new[] {
			BuildShop(panel.transform, panel.GetComponent<StoreManagerConnector>(), touch), BuildSettings(panel.transform, ui),
			BuildHighScores(panel.transform), BuildCredits(panel.transform), BuildRewards(panel.transform, ui)
		};
		// These three buttons and the Achievements button form one row at y -2.8 and z 0, spaced
		// 0.9 apart at x -1.35, -0.45, 0.45 and 1.35; credits and rewards get no button here.
		ui.menuButtons = new[] {
			MenuButton("Shop", menu, -1.35f, MainMenuSubmenu.ShopMenu, ui), MenuButton("Settings", menu, -0.45f, MainMenuSubmenu.SettingsMenu, ui),
			MenuButton("High Scores", menu, 0.45f, MainMenuSubmenu.HighScoreMenu, ui)
		};
		Button<GameCenterButton>("Achievements", menu, 1.35f, -2.8f, 0);
		return ui;
	}

	static ShowMenuButton MenuButton(string name, Transform menu, float x, MainMenuSubmenu submenu, MenuUIManager ui) {
		ShowMenuButton button = Button<ShowMenuButton>(name, menu, x, -2.8f, 0);
		button.submenu = submenu;
		button.uiManager = ui;
		return button;
	}

	/// <summary>The page counter with its two page buttons, which hide with it when there is one page; it starts hidden until the table fills.</summary>
	static void Pager(UITable table, string name, float y) {
		// Both page buttons are children of the page text, 0.9 to either side of it at the same
		// height, and each points back at the table.
		table.pageText = Hidden(Label(name + " Page", table.transform, 0, y, "").gameObject).GetComponent<TextMesh>();
		table.prevPage = Button<UITableChangePageButton>(name + " Prev", table.pageText.transform, -0.9f, y);
		table.prevPage.type = UITableChangePageButton.Type.Prev;
		table.prevPage.table = table;
		table.nextPage = Button<UITableChangePageButton>(name + " Next", table.pageText.transform, 0.9f, y);
		table.nextPage.type = UITableChangePageButton.Type.Next;
		table.nextPage.table = table;
	}

	static GameObject BuildShop(Transform panel, StoreManagerConnector connector, ButtonTouchHandler touch) {
		GameObject screen = Hidden(Obj("Shop Menu", panel, typeof(ShopTable)));
		ShopTable shop = screen.GetComponent<ShopTable>();
		shop.gloryPoints = Label("Shop Glory", screen.transform, 0, 2, "");
		var items = new[] { ShopItem.GloryPoints20, ShopItem.GloryPoints50, ShopItem.GloryPoints100, ShopItem.GloryPoints200, ShopItem.RemoveAds, ShopItem.WatchAnAd };
		var names = new[] { "Glory 20", "Glory 50", "Glory 100", "Glory 200", "Remove Ads", "Watch Ad" };
		shop.shopItems = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++) {
			// There are six items at three heights: i % 3 runs 0, 1, 2, 0, 1, 2, so y is 1.2, 0.4,
			// -0.4 twice over. Remove Ads, i = 4, lands at 0.4, the height Restore uses below.
			float y = 1.2f - 0.8f * (i % 3);
			// Each item gets a bare row object that holds its cell, and shop.shopItems keeps the
			// rows, not the cells.
			shop.shopItems[i] = Obj(names[i] + " Row", screen.transform);
			Cell(names[i], shop.shopItems[i].transform, items[i], 0.6f, y);
		}
		// Restore sits beside remove-ads, in a row of its own that the cell hides.
		Cell("Restore", Obj("Restore Row", shop.shopItems[4].transform).transform, ShopItem.Restore, -0.6f, 0.4f);
		Pager(shop, "Shop", -1.4f);
		// The connector reports to the shop table and is handed the camera's touch handler.
		connector.refreshDelegate = shop;
		connector.touchHandler = touch;
		return screen;
	}

	/// <summary>
	/// The price label is a child of the cell, 0.6 to its right. The Restore cell at x -0.6 has its
	/// price at x 0, and every other cell, at 0.6, has it at 1.2.
	/// </summary>
	static void Cell(string name, Transform row, ShopItem item, float x, float y) {
		ShopCell cell = Button<ShopCell>(name, row, x, y);
		cell.item = item;
		cell.price = Label(name + " Price", cell.transform, x + 0.6f, y, "");
	}

	static GameObject BuildSettings(Transform panel, MenuUIManager ui) {
		GameObject screen = Hidden(Obj("Settings Menu", panel));
		// The music knob sits at y 1.2 and the effects knob at 0.2, with Credits below them at -1.
		Knob("Music", screen.transform, Sound.Music, 1.2f);
		Knob("Effects", screen.transform, Sound.Effects, 0.2f);
		Button<ShowCreditsButton>("Credits", screen.transform, 0, -1).mngr = ui;
		return screen;
	}

	/// <summary>
	/// The track and the knob are both placed at (0, y, Front), so the knob starts at local x 0,
	/// midway between -0.8 and 0.8, with a square 0.3 collider.
	/// </summary>
	static void Knob(string name, Transform screen, Sound type, float y) {
		Transform track = At(Obj(name + " Track", screen), 0, y, Front).transform;
		ScrollBar knob = Button<ScrollBar>(name, track, 0, y, Front, 0.3f, 0.3f);
		knob.type = type;
		knob.minLocalX = -0.8f;
		knob.maxLocalX = 0.8f;
	}

	static GameObject BuildHighScores(Transform panel) {
		GameObject screen = Hidden(Obj("High Scores Menu", panel, typeof(HighScoreTable)));
		HighScoreTable table = screen.GetComponent<HighScoreTable>();
		table.cells = new HighScoreCell[4];
		for (int i = 0; i < 4; i++) {
			// Rows step down by 0.7, so y is 1.5, 0.8, 0.1 and -0.6, above the pager at -1.3 and
			// the Facebook button at -1.9.
			float y = 1.5f - 0.7f * i;
			HighScoreCell cell = At(Obj("Score " + (i + 1), screen.transform, typeof(HighScoreCell)), 0, y, Front).GetComponent<HighScoreCell>();
			// Across a row, the number, name, score and rank labels sit at x -1.2, -0.6, 0.4 and
			// 1.
			cell.number = Label("Score " + (i + 1) + " Number", cell.transform, -1.2f, y, "");
			cell.playerName = Label("Score " + (i + 1) + " Name", cell.transform, -0.6f, y, "");
			cell.score = Label("Score " + (i + 1) + " Score", cell.transform, 0.4f, y, "");
			cell.rank = Label("Score " + (i + 1) + " Rank", cell.transform, 1, y, "");
			cell.goldenPlayer = Obj("Golden Player", cell.transform);
			cell.playerImage = Obj("Picture", cell.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			// Each cell gets a Material object of its own, so what is set on one picture's
			// material does not reach the others.
			cell.playerImage.material = new Material { name = "Picture" };
			table.cells[i] = cell;
		}
		Pager(table, "Scores", -1.3f);
		Button<LogInFacebook>("Facebook", screen.transform, 0, -1.9f).table = table;
		return screen;
	}

	static GameObject BuildCredits(Transform panel) {
		GameObject screen = Hidden(Obj("Credits Menu", panel, typeof(CreditsTable)));
		CreditsTable credits = screen.GetComponent<CreditsTable>();
		// Both credit pages stand at the same spot, (0, 1, Front), and neither is hidden here.
		credits.firstPage = Label("Credits 1", screen.transform, 0, 1, "Design, art and code").gameObject;
		credits.secondPage = Label("Credits 2", screen.transform, 0, 1, "Music and sounds").gameObject;
		Pager(credits, "Credits", -1.3f);
		return screen;
	}

	static GameObject BuildRewards(Transform panel, MenuUIManager ui) {
		GameObject screen = Hidden(Obj("Rewards Menu", panel, typeof(RewardMenu)));
		RewardMenu rewards = screen.GetComponent<RewardMenu>();
		rewards.mngr = ui;
		rewards.calendar = Obj("Calendar", screen.transform);
		rewards.days = new Animator[12];
		rewards.dayRewards = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			rewards.days[i] = Obj("Day " + i, rewards.calendar.transform, typeof(Animator)).GetComponent<Animator>();
			// The days run 0 to 11. Day 1 gives +5 glory, day 3 +30 glory, and day 6 +50 glory and
			// a longer rush. Days 9, 10 and 11 each give a longer smash, and every other day gets
			// no text.
			string text = i == 1 ? "+5 glory" : i == 3 ? "+30 glory" : i == 6 ? "+50 glory and a longer rush for glory today" : i >= 9 ? "A longer smash today" : "";
			// All twelve reward labels share (0, 0.5, Front) and start hidden, apart from the day
			// objects under Calendar.
			rewards.dayRewards[i] = Hidden(Label("Day " + i + " Reward", screen.transform, 0, 0.5f, text).gameObject);
		}
		// The two titles share (0, 2, Front), and neither starts hidden.
		rewards.textReward = Label("Reward Title", screen.transform, 0, 2, "Your reward today").gameObject;
		rewards.textToGainReward = Label("Calendar Title", screen.transform, 0, 2, "Come back tomorrow").gameObject;
		rewards.wholePillar = Hidden(Obj("Reward Pillar", screen.transform));
		rewards.smashedPillar = Hidden(Obj("Smashed Reward Pillar", screen.transform));
		rewards.reward = Obj("Reward", screen.transform, typeof(Animator)).GetComponent<Animator>();
		Button<RewardOkButton>("OK", screen.transform, 0, -1.9f).menu = rewards;
		return screen;
	}
}
