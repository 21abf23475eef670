using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: builds the scenes, runs frames, feeds input and shows the
/// screen as text.
/// </summary>
public static class Host
{
	/// <summary>Canvas buttons of the scene by name: in Unity they are the canvas's OnClick lists.</summary>
	public static readonly Dictionary<string, KeyValuePair<Func<bool>, Action>> canvasButtons = new Dictionary<string, KeyValuePair<Func<bool>, Action>>();

	/// <summary>Puts a canvas button on the object: it answers while the object is shown.</summary>
	public static void CanvasButton(string name, GameObject on, Action action) {
		CanvasButton(name, () => on != null && on.activeInHierarchy, action);
	}

	public static void CanvasButton(string name, Func<bool> shown, Action action) {
		canvasButtons[name] = new KeyValuePair<Func<bool>, Action>(shown, action);
	}

	/// <summary>Drag areas of the canvas, as screen rectangles (x, y, width, height).</summary>
	public static readonly Dictionary<EventTrigger, float[]> dragAreas = new Dictionary<EventTrigger, float[]>();

	static float nextStatus;
	public static TextWriter output = Console.Out;

	/// <summary>A fresh world at the given build index, as the player's launch.</summary>
	public static void Start(int scene, int seed = 1, string prefsFile = null) {
		Engine.Reset();
		canvasButtons.Clear();
		dragAreas.Clear();
		UnityEngine.Random.InitState(seed);
		if (prefsFile != null) PlayerPrefs.Load(prefsFile);
		Engine.RegisterScene(0, MenuScene.Build);
		Engine.RegisterScene(1, MenuScene.BuildGame);
		Engine.RegisterScene(2, GameScene.BuildAlone);
		StoreManager.Register();
		nextStatus = 1;
		Engine.BuildScene(scene);
	}

	public static void Wait(float seconds) {
		int frames = Mathf.RoundToInt(seconds / Engine.FrameTime);
		for (int i = 0; i < frames && !Application.quitRequested; i++) {
			Engine.Step();
			if (Time.realtimeSinceStartup >= nextStatus) {
				nextStatus += 1;
				output.WriteLine(Status());
			}
		}
	}

	/// <summary>One finger's touch in the coming frame, as the phone reports it.</summary>
	static void Touch(TouchPhase phase, float x, float y) {
		Input.AddTouch(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y) });
	}

	/// <summary>A touch down, then up a frame later, at a screen pixel.</summary>
	public static void Tap(float x, float y) {
		Touch(TouchPhase.Began, x, y);
		Engine.Step();
		Touch(TouchPhase.Ended, x, y);
		Engine.Step();
	}

	/// <summary>A touch that presses at the start, moves over a few frames and lets go at the end; a drag area under its start also gets the drag.</summary>
	public static void Drag(float x1, float y1, float x2, float y2) {
		const int steps = 10;
		EventTrigger trigger = dragAreas.Where(a => a.Key != null && a.Key.isActiveAndEnabled && Inside(a.Value, x1, y1))
			.Select(a => a.Key).FirstOrDefault();
		Touch(TouchPhase.Began, x1, y1);
		if (trigger != null) trigger.OnBeginDrag(new PointerEventData(new Vector2(x1, y1)));
		Engine.Step();
		for (int i = 1; i <= steps; i++) {
			var p = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
			Touch(TouchPhase.Moved, p.x, p.y);
			if (trigger != null) trigger.OnDrag(new PointerEventData(p));
			Engine.Step();
		}
		Touch(TouchPhase.Ended, x2, y2);
		if (trigger != null) trigger.OnEndDrag(new PointerEventData(new Vector2(x2, y2)));
		Engine.Step();
	}

	static bool Inside(float[] r, float x, float y) { return x >= r[0] && x <= r[0] + r[2] && y >= r[1] && y <= r[1] + r[3]; }

	/// <summary>A canvas button by name, or else a UI button of the scene by name, tapped where it is.</summary>
	public static bool Press(string name) {
		KeyValuePair<Func<bool>, Action> button;
		if (canvasButtons.TryGetValue(name, out button) && button.Key()) {
			button.Value();
			Engine.Step();
			return true;
		}
		foreach (var b in VisibleButtons()) {
			if (string.Equals(b.Key.name, name, StringComparison.OrdinalIgnoreCase)) {
				Tap(b.Value.x, b.Value.y);
				return true;
			}
		}
		output.WriteLine("no button " + name);
		return false;
	}

	public static void Key(KeyCode key) {
		Input.PressKey(key);
		Engine.Step();
	}

	public static void Focus(bool focus) {
		Engine.Focus(focus);
		Engine.Step();
	}

	public static void Autoplay(bool on) {
		PlayerCollision hero = PlayerCollision.instance;
		if (hero == null) return;
		TestingScript script = hero.GetComponent<TestingScript>();
		if (on && script == null) hero.gameObject.AddComponent<TestingScript>();
		else if (!on && script != null) UnityEngine.Object.Destroy(script);
	}

	// ----- What is on screen

	static bool Visible(Camera cam, Vector3 pixel) {
		return pixel.z > 0 && pixel.x >= 0 && pixel.x <= cam.pixelWidth && pixel.y >= 0 && pixel.y <= cam.pixelHeight;
	}

	static bool OnScreen(Camera cam, Vector3 world, out Vector3 pixel) {
		pixel = cam.WorldToScreenPoint(world);
		return Visible(cam, pixel);
	}

	/// <summary>Where a tap meets the pillar: the middle of a middle pillar, or just inside a wall pillar's tip.</summary>
	public static Vector3 PillarPixel(Pillar p) {
		Vector3 world = p.GetComponent<Collider>().bounds.center;
		float x = p.transform.position.x;
		if (!(p is MiddlePillar)) world.x = Mathf.Sign(x) * (Mathf.Abs(x) - GameScene.PillarTip + 0.3f);
		return Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>The UI buttons that a tap reaches, with their screen pixel.</summary>
	public static IEnumerable<KeyValuePair<UIButton, Vector3>> VisibleButtons() {
		foreach (ButtonTouchHandler handler in UnityEngine.Object.FindObjectsOfType<ButtonTouchHandler>().Where(h => h.enabled)) {
			Camera cam = handler.uiCamera ?? Camera.main;
			if (cam == null) continue;
			foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>()) {
				Collider c = b.GetComponent<Collider>();
				Vector3 pixel;
				if (c == null || !c.enabled || !OnScreen(cam, c.bounds.center, out pixel)) continue;
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(pixel), out hit, 200, 1 << 5) && hit.collider == c)
					yield return new KeyValuePair<UIButton, Vector3>(b, pixel);
			}
		}
	}

	static string Px(Vector3 p) { return "(" + (int)p.x + ", " + (int)p.y + ")"; }

	public static string Look() {
		var lines = new List<string>();
		Camera cam = Camera.main;
		if (cam != null) {
			foreach (Pillar p in UnityEngine.Object.FindObjectsOfType<Pillar>()) {
				Vector3 pixel = PillarPixel(p);
				if (!Visible(cam, pixel)) continue;
				string side = p is MiddlePillar ? "middle" : p.transform.position.x < 0 ? "left" : "right";
				string here = PlayerCollision.instance != null && PlayerCollision.instance.currentPillar == p ? " (hero here)" : "";
				lines.Add("pillar " + p.GetType().Name + " " + side + " y=" + p.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture) + " at " + Px(pixel) + here);
			}
			foreach (string tag in new[] { "Coin", "Wall Splitter", "Glory Letter", "Boulder", "Blade", "Projectile" }) {
				foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.CompareTag(tag))) {
					Vector3 pixel;
					if (OnScreen(cam, c.transform.position, out pixel)) lines.Add(tag.ToLowerInvariant() + " at " + Px(pixel));
				}
			}
			RectTransform warning = LevelSpawner.instance != null ? LevelSpawner.instance.boulderSettings.warningMessage : null;
			if (warning != null && warning.gameObject.activeInHierarchy) lines.Add("boulder warning on the " + (warning.anchoredPosition.x < 0 ? "left" : "right"));
			if (PlayerCollision.instance != null) {
				Vector3 pixel;
				if (OnScreen(cam, PlayerCollision.instance.transform.position, out pixel)) lines.Add("hero at " + Px(pixel));
			}
		}
		foreach (var b in VisibleButtons()) lines.Add("button " + b.Key.name + " at " + Px(b.Value) + (b.Key.Disabled ? " (disabled)" : ""));
		foreach (var b in canvasButtons.Where(b => b.Value.Key())) lines.Add("canvas button " + b.Key);
		foreach (BoostButton b in UnityEngine.Object.FindObjectsOfType<BoostButton>()) {
			Animator anim = b.GetComponent<Animator>();
			lines.Add("boost button " + (true.Equals(anim.GetParameter("IsCharged")) ? "charged" : "not charged") + (true.Equals(anim.GetParameter("IsActive")) ? ", smash active" : ""));
		}
		foreach (var area in dragAreas.Where(a => a.Key != null && a.Key.isActiveAndEnabled))
			lines.Add("drag area " + area.Key.name + " from " + Px(new Vector3(area.Value[0], area.Value[1])) + " size " + Px(new Vector3(area.Value[2], area.Value[3])));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
			lines.Add("text " + t.name + ": " + t.text);
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
			lines.Add("text " + t.name + ": " + t.text);
		return string.Join(Environment.NewLine, lines);
	}

	static string TextOf(Text t) { return t == null || t.text == null ? "-" : t.text; }

	public static string Status() {
		string line = "[t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "] scene " + UnityEngine.SceneManagement.SceneManager.loadedScene;
		GameManager game = GameManager.instance;
		if (game != null) {
			line += " | height " + TextOf(game.distanceText) + " | coins " + TextOf(game.coinText);
			if (WallMover.instance != null) line += " | spread " + WallMover.instance.currentSpread.ToString("0.00", CultureInfo.InvariantCulture);
			if (game.IsGameOver) line += " | over (" + game.LastDeathCause + ")";
			else if (game.IsPaused) line += " | paused";
		}
		return line + " | glory " + ApplicationManager.GloryPoints;
	}
}
