// The start's two scenes, laid out from the project's real classes with the values that the
// editor would hold (missing art is a blank placeholder), and the start's commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out one of two scenes as plain objects in Engine.objects and turns each text command into
/// input, frames or messages; Build has to run before Do, since every command works on whatever
/// Build left in the engine.
/// </summary>
public static class Scene
{
	// A new launch: the engine and what a fresh process holds, then the scene and its first frame.
	public static void Build(string name)
	{
		// Reset comes first, so no object, pending Invoke or cached preference of an earlier
		// layout survives into the new one.
		Engine.Reset();
		// Engine.Reset leaves the game's own statics alone, so they are set back here to what a
		// fresh process starts with: the next run shows the tutorial hint and the score is zero.
		CountDown.help = true;
		SpawnManager.currScoreInt = 0;
		// Any name but "paint", a misspelt one included, builds the game scene.
		if (name == "paint") Paint();
		else Game();
		// Load runs after the whole layout, so each Awake already sees the fields filled by Set;
		// it also runs one frame, so every Start has run before the first command.
		Engine.Load();
	}

	public static void Do(string line)
	{
		// Several spaces count as one and a blank line does nothing; a missing argument, as in
		// "wait" alone, throws IndexOutOfRangeException and a bad number FormatException, which
		// Program reports as a bad command.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			// The seconds become fixed 0.02 s frames, rounded to a whole count: "wait 1" runs 50
			// frames, while "wait 0.01" gives 0.5, which rounds to the even 0 and runs none.
			case "wait": Engine.Run(Number(w[1])); break;
			// A touch stays held until "release" and runs no frame itself, so scripts see it only
			// at the next wait or click; the position is in screen pixels.
			case "touch": Input.anyKey = true; Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
			case "release": Input.anyKey = false; break;
			case "hit": Hit(int.Parse(w[1])); break;
			// The click runs exactly one frame, and Engine.Frame clears GUI.click right after
			// OnGUI, so only that frame's OnGUI can see it.
			case "click": GUI.click = new Vector2(Number(w[1]), Number(w[2])); Engine.Frame(); break;
			case "show": Show(); break;
			default:
				// Any other first word names an object found by GameObject.Find, which skips
				// inactive ones, and the second a method sent by SendMessage; a third word that
				// parses as an int goes as an int, any other as a string, and later words are
				// ignored.
				GameObject target = GameObject.Find(w[0]);
				int number;
				if (!target || w.Length < 2) Console.WriteLine("no active object " + w[0] + " or no method");
				else if (w.Length == 2) target.SendMessage(w[1]);
				else target.SendMessage(w[1], int.TryParse(w[2], out number) ? (object)number : w[2]);
				break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The player meets the nearest object of the layer ahead of it.
	static void Hit(int layer)
	{
		// Once the player is inactive or destroyed, Find misses it and nothing is sent.
		GameObject player = GameObject.Find("Player");
		if (!player) { Console.WriteLine("no player in flight"); return; }
		// Only active, enabled colliders of the layer at or ahead of the player's z count, an
		// equal z included; the smallest z wins and, as OrderBy keeps order, a tie goes to the
		// earlier object. Nothing moves; only the message is sent.
		Collider near = Engine.Active<Collider>().Where(c => c.gameObject.layer == layer && c.transform.position.z >= player.transform.position.z)
			.OrderBy(c => c.transform.position.z).FirstOrDefault();
		// A trigger gets OnTriggerEnter with the Collider and a solid collider OnCollisionEnter
		// with a Collision wrapping it, the two argument types the engine gives these messages.
		if (!near) Console.WriteLine("nothing of layer " + layer + " ahead");
		else if (near.isTrigger) player.SendMessage("OnTriggerEnter", near);
		else player.SendMessage("OnCollisionEnter", new Collision(near));
	}

	static void Show()
	{
		// Time.time is already advanced past the last frame run, so right after Build it reads
		// 0.02.
		Console.WriteLine("time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy).ToList())
		{
			// Direct children of an object named Canvas are the panels, so each active panel
			// prints as shown.
			if (o.transform.parent && o.transform.parent.name == "Canvas") Console.WriteLine(o.name + ": shown");
			foreach (Component c in o.components)
			{
				string s = Describe(c);
				if (s != null) Console.WriteLine(o.name + ": " + s);
			}
		}
		// GUI.drawn is cleared before each frame's OnGUI, so this lists only the controls drawn in
		// the last frame run.
		foreach (var control in GUI.drawn) Console.WriteLine("control \"" + control.Key + "\" at " + control.Value);
	}

	static string Describe(Component c)
	{
		// The first matching case wins and gives one line; a disabled Canvas, a silent AudioSource
		// or any unlisted component matches nothing and prints nothing.
		switch (c)
		{
			case Canvas canvas when canvas.enabled: return "canvas shown";
			case Text text: return "\"" + text.text + "\"";
			case SpriteText text: return "\"" + text.Text + "\"";
			case AudioSource audio when audio.isPlaying: return "playing";
			case UIPanelManager menu: return "menu " + menu.CurrentPanel.name;
			case SpawnManager spawn: return "mode " + spawn.currGameMode + (spawn.gameOver ? ", game over" : "") + ", ship alpha " + spawn.flashingShip.color.a.ToString("F2", CultureInfo.InvariantCulture);
			case PlayerScript p: return "at " + p.transform.position + " speed " + p.speed.ToString("F0", CultureInfo.InvariantCulture) + " score " + SpawnManager.currScoreInt + " ship " + (p.currentShipModel ? p.currentShipModel.name : "none");
			case Tunnel tunnel: return "tunnel at z " + tunnel.transform.position.z + " with " + string.Join(", ", tunnel.transform.Cast<Transform>().Select(t => t.name));
			case UIStateToggleBtn toggle: return "toggle " + toggle.state;
			case MyCamera camera: return "camera at " + camera.transform.position;
			case TutorialAnm hint: return "hint at " + hint.transform.position;
			case Light light: return "intensity " + light.intensity.ToString("F3", CultureInfo.InvariantCulture);
			case GUITexture icon: return "icon " + icon.color;
			// Every property prints as name=value: floats with two decimals, Color4 as RGBA, and
			// any other type as the name of its chosen enum option.
			case Renderer r when r.sharedMaterial is ProceduralMaterial m:
				return string.Join(" ", m.GetProceduralPropertyDescriptions().Select(p => p.name + "=" + (p.type == ProceduralPropertyType.Float ? m.GetProceduralFloat(p.name).ToString("F2", CultureInfo.InvariantCulture)
					: p.type == ProceduralPropertyType.Color4 ? m.GetProceduralColor(p.name).ToString() : p.enumOptions[m.GetProceduralEnum(p.name)])));
			// A plain material prints its texture's name; one with no texture falls through to
			// null.
			case Renderer r when r.sharedMaterial && r.sharedMaterial.mainTexture: return "frame " + r.sharedMaterial.mainTexture.name;
		}
		return null;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		// The position is set before the parent, and setting a parent keeps the world position, so
		// x, y and z are world coordinates, not offsets from the parent.
		o.transform.position = new Vector3(x, y, z);
		o.transform.parent = parent;
		return o;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new() { return Make(name, parent).AddComponent<T>(); }

	static GameObject Art(GameObject o, Color color)
	{
		o.AddComponent<Renderer>().sharedMaterial = new Material(o.name) { color = color };
		return o;
	}

	static GameObject Solid(GameObject o, int layer, float size, bool trigger = false)
	{
		o.layer = layer;
		BoxCollider box = o.AddComponent<BoxCollider>();
		// The box is size by size across and 1 deep, centred on the object; trigger decides
		// whether Hit sends OnTriggerEnter or OnCollisionEnter.
		box.size = new Vector3(size, size, 1);
		box.isTrigger = trigger;
		return o;
	}

	// Fills serialized fields by name, as the editor does.
	static void Set(object target, string names, GameObject[] values)
	{
		// The i-th name receives values[i]: extra values are ignored and too few throw
		// IndexOutOfRangeException. GetField sees public fields only, so an unknown or private
		// name gives null and SetValue throws NullReferenceException.
		string[] fields = names.Split(' ');
		for (int i = 0; i < fields.Length; i++) target.GetType().GetField(fields[i]).SetValue(target, values[i]);
	}

	static readonly PartDirection[] Directions = { PartDirection.UP, PartDirection.LEFT, PartDirection.DOWN, PartDirection.RIGHT, PartDirection.RANDOM_HORIZONTAL, PartDirection.RANDOM_VERTICAL, PartDirection.NONE };

	// An obstacle: its frame "1", its colliders on layer 8 and two moving parts.
	static GameObject Obstacle(int k, Transform prefabs)
	{
		GameObject o = Make("Obstacle" + k, prefabs);
		Art(Make("1", o.transform), Color.white);
		// Mines share layer 8, so "hit 8" reaches whichever active copy of either lies nearest
		// ahead.
		Solid(Make("Obsticle Colliders", o.transform), 8, 12);
		for (int side = -1; side <= 1; side += 2)
		{
			// Both parts, at x -3 and 3, take the same settings. For k = 5: direction
			// RANDOM_VERTICAL (5 mod 7), rotation value 1 (5 mod 4), delay 1 (5 mod 3 is 2, times
			// 0.5), slowSpeed 2 (1 + 5 mod 2).
			ObsticleScript part = Art(Make("Part", o.transform, 3 * side), Color.white).AddComponent<ObsticleScript>();
			part.curDirection = Directions[k % Directions.Length];
			part.curRotation = (PartRotation)(k % 4);
			part.PartDelay = k % 3 * 0.5f;
			part.slowSpeed = 1 + k % 2;
			// Only UP and DOWN get a final position, 4 up or 4 down; other directions keep the
			// field's default.
			if (part.curDirection == PartDirection.UP) part.finalPosition = new Vector3(0, 4, 0);
			if (part.curDirection == PartDirection.DOWN) part.finalPosition = new Vector3(0, -4, 0);
		}
		return o;
	}

	static void Game()
	{
		// The templates: as assets, they never run and are never found.
		Transform prefabs = Make("Prefabs").transform;
		// An inactive root makes all its children inactive in hierarchy, so frames, Find and Hit
		// skip the templates; Instantiate copies each template's own active flag, which is still
		// true, so copies come out active.
		prefabs.gameObject.SetActive(false);
		GameObject[] obstacles = Enumerable.Range(0, 17).Select(k => Obstacle(k, prefabs)).ToArray();
		obstacles[1].tag = "T1O1";
		GameObject[] mines = Enumerable.Range(0, 3).Select(i => Solid(Art(Make("Mine" + i, prefabs), Color.white), 8, 1.5f)).ToArray();
		GameObject[] tunnels = Enumerable.Range(0, 14).Select(i => Art(Make("Tunnel" + i, prefabs), Color.white)).ToArray();
		foreach (GameObject t in tunnels)
		{
			Tunnel tunnel = t.AddComponent<Tunnel>();
			// Every tunnel gets the same 17 obstacles in order, so t1ob0 is Obstacle0 and t3ob5 is
			// Obstacle16, and the same three mines.
			Set(tunnel, "t1ob0 t1ob1 t1ob2 t1ob3 t1ob4 t1ob5 t2ob0 t2ob1 t2ob2 t2ob3 t2ob4 t3ob0 t3ob1 t3ob2 t3ob3 t3ob4 t3ob5", obstacles);
			Set(tunnel, "mine0 mine1 mine2", mines);
		}
		tunnels[5].tag = "T2TH2";
		GameObject[] ships = Enumerable.Range(0, 8).Select(i => Art(Make("Ship" + i, prefabs), Color.white)).ToArray();

		GameObject gamePlay = Make("GamePlay");
		SpawnManager spawn = gamePlay.AddComponent<SpawnManager>();
		gamePlay.AddComponent<ScreenHeightAdjustment>();
		// The 14 tunnels fill these 14 fields in order, so tunnels[5], the one tagged T2TH2, fills
		// t2t1.
		Set(spawn, "t1t0 t1t1 t1t2 t1t3 t2t0 t2t1 t2t2 t3t0 t3t1 t3t2 t3t3 t3t4 t3t5 t3t6", tunnels);
		// The power-up is a 2 by 2 trigger on layer 14, so "hit 14" sends OnTriggerEnter.
		spawn.power2 = Solid(Art(Make("SlowDown", prefabs), Color.white), 14, 2, true);
		spawn.blackShadePrefabRef = Art(Make("BlackShade", prefabs), Color.black);
		spawn.flashingShip = new Material("FlashingShip");
		spawn.MenuMusic = Add<AudioSource>("MenuMusic");
		spawn.ButtonSFX = Add<AudioSource>("ButtonSFX");
		spawn.shareFB = Add<Canvas>("ShareCanvas");
		spawn.FBship = Add<Canvas>("FBShipCanvas");
		spawn.MenuBackgroundLayerBright = Make("MenuBackgroundLayerBright");

		// The EZGUI menus, "Main Menu" current.
		UIPanelManager menu = Add<UIPanelManager>("GamePlayMenu");
		// Main Menu is current and the only one of the three left active; BringIn switches among
		// these children by name.
		menu.CurrentPanel = Make("Main Menu", menu.transform);
		Make("Pause Menu", menu.transform).SetActive(false);
		Make("GameOverMenu", menu.transform).SetActive(false);
		spawn.gamePlayMenu = menu;
		// These sit under Main Menu, so they hide whenever another panel is brought in.
		spawn.leftRightText = Add<SpriteText>("LeftRightText", menu.CurrentPanel.transform).gameObject;
		spawn.musicOnButton = Add<UIStateToggleBtn>("MusicOnButton", menu.CurrentPanel.transform).gameObject;
		spawn.sfxOnButton = Add<UIStateToggleBtn>("SFXOnButton", menu.CurrentPanel.transform).gameObject;

		// The panels, with their texts.
		Transform canvas = Make("Canvas").transform;
		// Each panel is named as the field it fills and sits under Canvas, so Show prints it while
		// active.
		Set(spawn, "MainMenuPanel ModeSelect GameOverPanel GamePlayPanel UnlockShip MusicMenuPanel HelpPanel",
			"MainMenuPanel ModeSelect GameOverPanel GamePlayPanel UnlockShip MusicMenuPanel HelpPanel".Split(' ').Select(n => Make(n, canvas)).ToArray());
		spawn.Musictext = Add<Text>("Musictext", spawn.MusicMenuPanel.transform);
		spawn.Soundtext = Add<Text>("Soundtext", spawn.MusicMenuPanel.transform);
		spawn.JoyStick = Add<Text>("JoyStick", spawn.MusicMenuPanel.transform);
		spawn.CurrentScore = Add<Text>("CurrentScore", spawn.GameOverPanel.transform);
		spawn.HighScore = Add<Text>("HighScore", spawn.GameOverPanel.transform);
		spawn.CerrentScorGamePlay = Add<Text>("CerrentScorGamePlay", spawn.GamePlayPanel.transform);

		// The player, its cameras and the on-screen joystick, which lies in the controller camera's view.
		GameObject player = Make("Player");
		player.transform.eulerAngles = new Vector3(20, 180, 0);
		PlayerScript ps = player.AddComponent<PlayerScript>();
		CountDown countDown = player.AddComponent<CountDown>();
		player.AddComponent<Rigidbody>();
		ps.currentController = TV_Controller.JOYSTIC_II;
		ps.spawnManager = gamePlay;
		ps.crashParticle = Make("CrashParticle", prefabs);
		ps.CrashSFX = Add<AudioSource>("CrashSFX");
		ps.PowerUPSFX = Add<AudioSource>("PowerUPSFX");
		Set(ps, "Ship0 Ship1 Ship2 Ship3 Ship4 Ship5 Ship6 Ship7", ships);
		// The player is at z 0, so MyCamera.Start records a distance of -6 and keeps the camera
		// that far behind along z.
		ps.cam = Make("Main Camera", null, 0, 1.5f, -6);
		ps.cam.AddComponent<Camera>();
		MyCamera follow = ps.cam.AddComponent<MyCamera>();
		follow.target = player.transform;
		follow.spawnManager = spawn;
		Camera controller = Add<Camera>("ControllerCamera");
		// ScreenPointToRay maps 120 * 2 / 720 = 1/3 unit per pixel: the touch (895, 210) lands at
		// x (895 - 640) / 3 = 85, y (210 - 360) / 3 = -50, the joystick base.
		controller.transform.position = new Vector3(0, 0, -1010);
		controller.gameObject.tag = "ControllerCamera";
		controller.orthographic = true;
		controller.orthographicSize = 120;
		// The pad lies 10 units in front of the controller camera and spans 1000 by 1000, wider
		// than the screen's 427 by 240 units, so a ray from any touch meets it.
		Make("JoystickPad", null, 0, 0, -1000).AddComponent<BoxCollider>().size = new Vector3(1000, 1000, 1);
		ps.joyStickTransform = Make("JoyStickBase", null, 85, -50, -1000).transform;
		ps.joyStickTop = Make("JoyStickTop", null, 85, -50, -1000).transform;
		countDown.GameMusic = Add<AudioSource>("GameMusic");
		// The count-down stops the very source the spawn manager holds as menu music.
		countDown.MenuMusic = spawn.MenuMusic;
		countDown.tutorial = Make("TutorialHint", null, 85, -50, -1000).AddComponent<TutorialAnm>();
		Add<TunnelCollider>("TunnelCollider").target = player.transform;

		// The ship store, in the unlock panel.
		UnlockManager store = Add<UnlockManager>("UnlockManager");
		Transform shop = spawn.UnlockShip.transform;
		store.ItemsToUnlock = Enumerable.Range(0, 8).Select(i =>
		{
			// Item i sits at x -140 + 40i, from -140 to 140, and costs 1000i, so Item0 costs
			// nothing and Item7 7000; its lock is a child at the same spot.
			GameObject item = Make("Item" + i, shop, -140 + 40 * i, 20);
			ItemUnlock unlock = item.AddComponent<ItemUnlock>();
			unlock.costCoins = 1000 * i;
			unlock.lockIcon = Make("Lock", item.transform, -140 + 40 * i, 20);
			return item;
		}).ToArray();
		store.currentnameText = Add<SpriteText>("CurrentName", shop).gameObject;
		store.currentCostText = Add<SpriteText>("CurrentCost", shop).gameObject;
		store.totalPointsTextUnlockMenu = Add<SpriteText>("TotalPoints", shop).gameObject;
		store.currentlySelectedItemFrame = Make("Frame", shop);
		store.latestUnlockTickObject = Make("Tick", shop);
		store.unlockButton = Make("UnlockButton", shop);
		store.unlockButton.SetActive(false);
		store.totalPointsTextGameOverMenu = Add<SpriteText>("TotalPointsGameOver", spawn.GameOverPanel.transform).gameObject;
		store.currentPointsGameOverMenu = Add<SpriteText>("PointsGameOver", spawn.GameOverPanel.transform).gameObject;
		store.Purchase_Canvas = Add<Canvas>("PurchaseCanvas");

		// House ads, boards and achievements, Facebook.
		jAddsReader ads = Add<jAddsReader>("AddsManger");
		ads.jAddsMenu = Make("AddMenu", canvas);
		// Hiding the ad menu also hides its movie child, which stays inactive in hierarchy until
		// the menu is shown.
		ads.jAddsMenu.SetActive(false);
		ads.MovieTextureObject = Art(Make("MovieTexture", ads.jAddsMenu.transform), Color.white);
		Add<JHighScore>("GamePlayGlobal");
		Add<Facebookmanager>("Facebook");
	}

	static readonly ProceduralPropertyDescription[] SubstanceProperties =
	{
		new ProceduralPropertyDescription { name = "Select_Model", type = ProceduralPropertyType.Float, hasRange = true, minimum = 1, maximum = 6 },
		new ProceduralPropertyDescription { name = "Parts_Color", type = ProceduralPropertyType.Color4 },
		new ProceduralPropertyDescription { name = "Glass_Color", type = ProceduralPropertyType.Color4 },
		new ProceduralPropertyDescription { name = "Shine", type = ProceduralPropertyType.Float, hasRange = true, minimum = 0, maximum = 1 },
		new ProceduralPropertyDescription { name = "Pattern", type = ProceduralPropertyType.Enum, enumOptions = new[] { "Plain", "Stripes", "Checks" } },
	};

	static ProceduralMaterial Substance(string name, int model)
	{
		// Values in the order of SubstanceProperties: the model, a parts colour, a glass colour,
		// shine 0.5 and the first pattern.
		return new ProceduralMaterial(name, SubstanceProperties, (float)model, new Color(0.8f, 0.2f, 0.1f), new Color(0.2f, 0.6f, 0.9f), 0.5f, 0);
	}

	static void Paint()
	{
		SubstanceGUI paint = Add<SubstanceGUI>("SpacecraftPaint");
		paint.previewMaterial = Make("previewMaterial").transform;
		paint.previewMaterial.gameObject.AddComponent<Renderer>().sharedMaterial = Substance("Preview", 3);
		// Craft i sits at x 4i - 14, from -10 to 10; only Spacecraft3 starts active, matching the
		// preview's model 3, and each child, as Spacecraft03, carries model i.
		paint.spacecrafts = Enumerable.Range(1, 6).Select(i =>
		{
			GameObject craft = Make("Spacecraft" + i, null, 4 * i - 14, 0, 10);
			Make("Spacecraft0" + i, craft.transform, 4 * i - 14, 0, 10).AddComponent<Renderer>().sharedMaterial = Substance("Spacecraft0" + i, i);
			craft.SetActive(i == 3);
			return craft.transform;
		}).ToArray();
		paint.craftIcons = Enumerable.Range(1, 6).Select(i => Add<GUITexture>("Icon" + i)).ToArray();
		// The picker: red grows to the right, green upwards.
		paint.colorPicker = new Texture2D(128, 128) { name = "ColorPicker" };
		// Pixel (x, y) gets red x/127, green y/127 and blue 0.5, so (0, 0) is (0, 0, 0.5) and
		// (127, 127) is (1, 1, 0.5).
		for (int y = 0; y < 128; y++)
			for (int x = 0; x < 128; x++) paint.colorPicker.SetPixel(x, y, new Color(x / 127f, y / 127f, 0.5f));
		Add<Light>("Sun").gameObject.AddComponent<Sun>();
	}
}
