// The scenes that the scripts load by name, built in code as their scene files would hold them, with every field
// set as the Inspector holds it. Sprites are blank placeholders named after what they show.
using System.Linq;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Copied into Top10.url each time the Game scene is built, so a later change reaches only the
	/// next build.
	/// </summary>
	public static string url;
	/// <summary>
	/// The same ten names label Model's teams and the main menu's buttons. Both sets of flags are
	/// named "flag " plus the name, so the flags from either scene carry matching names.
	/// </summary>
	static readonly string[] teams = { "Argentina", "Brazil", "England", "France", "Germany", "Italy", "Netherlands", "Portugal", "Spain", "Uruguay" };

	public static void Register() {
		// Engine.Load calls a builder with loading set, so no Awake runs until the whole scene is
		// built and its fields set.
		Application.scenes["Game"] = BuildGame;
		Application.scenes["MainMenu"] = BuildMainMenu;
	}

	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		// The position is set after the parent, so x, y and z are relative to that parent, or
		// world coordinates when it is null.
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Each component gets an object of its own.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() => Go(name, parent, x, y, z).AddComponent<T>();

	/// <summary>
	/// A 75 by 75 rect with no image. Only the name carries meaning, and Host prints it.
	/// </summary>
	static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 75, 75) };

	static Sprite[] Blanks(params string[] names) => names.Select(Blank).ToArray();

	static void BuildGame() {
		var glyph = Engine.Asset("Glyph");
		// An asset, so it is never live: it is not woken and not found in the scene, only handed
		// to each label as spritePrefab.
		glyph.AddComponent<SpriteRenderer>();
		TextLabel Label(string name, Transform parent = null, TextLabel.TextFieldAlign align = TextLabel.TextFieldAlign.CENTER, float x = 0) {
			var label = Add<TextLabel>(name, parent, x);
			label.spritePrefab = glyph;
			label.align = align;
			return label;
		}

		var model = Add<Model>("Model");
		// One glyph per character from '!' to '~', 126 - 33 + 1 = 94 sprites, each named by its
		// character. Model.GetChar("A") finds one, while a space finds none and gets null.
		model.font = Enumerable.Range('!', '~' - '!' + 1).Select(c => Blank(((char)c).ToString())).ToArray();
		model.teams = teams.Select(t => new Codes { name = t, sprite = Blank("flag " + t) }).ToArray();

		var cam = Add<Camera>("Main Camera", null, 0, -0.22f, 8);
		var look = cam.gameObject.AddComponent<SmoothLookAtCS>();
		// One object at z 18 serves as both the camera's look target and the game's goal zone.
		look.target = Go("Goal zone", null, 0, 0, 18).transform;

		var game = Add<Game>("Game");
		Level NewLevel(float z, float vy, float vz, int minWind, int maxWind) => new Level { distance = Go("Kick spot", null, 0, 0, z).transform, velocity = new Vector3(0, vy, vz), minWind = minWind, maxWind = maxWind };
		// The kick spots at z 10, 6 and 2 lie 8, 12 and 16 from the goal zone at z 18. Launch
		// speed and wind range do not shrink from one level to the next.
		game.levels = new[] { NewLevel(10, 4, 16, 1, 2), NewLevel(6, 5, 16, 1, 3), NewLevel(2, 6, 20, 2, 3) };
		game.goalZone = look.target;
		// The posts stand 7.32 apart, the width of a regulation goal.
		game.goalLeftMax = Go("Left post", null, -3.66f, 0, 18).transform;
		game.goalRightMax = Go("Right post", null, 3.66f, 0, 18).transform;
		// Three markers in a row at x -1, 0 and 1 and height 4; Host reads their colours as the
		// kicks' results.
		game.goals = new[] { -1f, 0, 1 }.Select(x => Add<SpriteRenderer>("Kick marker", null, x, 4)).ToArray();
		game.shadow = Go("Shadow").transform;
		// Defenders are children at local x ±0.5, which puts them at world x 1 and 2 with the wall
		// at 1.5.
		game.wall = Go("Wall", null, 1.5f, 0, 14).transform;
		foreach (var x in new[] { -0.5f, 0.5f }) {
			var defender = Add<Defender>("Defender", game.wall, x);
			defender.animator = defender.gameObject.AddComponent<Animator>();
		}
		game.windTF = Label("Wind");
		game.windIco = Add<SpriteRenderer>("Wind icon");
		game.windSprite = Blank("wind right");
		game.windSpriteR = Blank("wind left");
		game.levelText = Label("Level");
		game.scoreText = Label("Score", null, TextLabel.TextFieldAlign.RIGHT);
		game.xFactorTF = Label("X factor");
		game.ballPrefab = NewBall("Ball");
		game.ballFirePrefab = NewBall("Fire ball");
		// The tag and the Flames child set the fire ball apart from the plain one.
		game.ballFirePrefab.tag = "Fire ball";
		Add<ParticleEmitter>("Flames", game.ballFirePrefab.transform);

		var n = game.notifications = Add<GUINotifications>("Notifications");
		n.goals = Blanks("goal", "great goal");
		n.hotGoals = Blanks("hot goal");
		n.miss = Blanks("miss", "so close");
		n.levels = Blanks("level1", "level2", "level3");
		n.gameover = Blank("game over");
		// Host reads this banner's sprite name and the Points label as the pop-up text.
		n.sprite = Add<SpriteRenderer>("Banner", n.transform);
		n.points = Add<SpriteRenderer>("Points", n.transform);
		n.pointsSprite = Blank("points");
		n.pointSprite = Blank("point");
		n.scoreTF = Label("Points", n.transform);

		var gui = game.guiMenusController = Add<GUIController>("GUI");
		gui.cam = cam;
		gui.leftSide = Go("Left side", gui.transform).transform;
		gui.rightSide = Go("Right side", gui.transform).transform;
		gui.gameMenu = Go("game menu", gui.transform);
		gui.pauseMenu = Go("pause menu", gui.transform);
		game.gameOverMenu = Add<GameCompleteScreen>("game over menu", gui.transform);
		game.gameOverMenu.scoreTF = Label("Final score", game.gameOverMenu.transform);
		// One object is known twice: as a GameCompleteScreen to the game and as a GameObject to
		// the GUI.
		gui.gameOverMenu = game.gameOverMenu.gameObject;
		var top = Add<Top10>("rate list menu", gui.transform);
		top.url = url;
		top.loading = Go("Loading", top.transform);
		// The line prefab is an asset. Instantiate points each copy's flag and label fields at the
		// copy's own children.
		var line = Engine.Asset("Line").AddComponent<TOP10Line>();
		line.flags = Add<SpriteRenderer>("Flag", line.transform);
		// The name is left-aligned at x 0.5 and the score right-aligned at x 7.
		line.countryNames = Label("Name", line.transform, TextLabel.TextFieldAlign.LEFT, 0.5f);
		line.scores = Label("Score", line.transform, TextLabel.TextFieldAlign.RIGHT, 7);
		top.linePrefab = line.gameObject;
		gui.rateListMenu = top.gameObject;
		// These menus are switched off while loading is set, so their scripts get no Awake at
		// load; it comes only when SetActive(true) wakes them. Only the game menu starts shown.
		foreach (var menu in new[] { gui.pauseMenu, gui.gameOverMenu, gui.rateListMenu }) menu.SetActive(false);

		var sounds = game.sounds = Add<SoundsController>("Sounds");
		AudioSource Audio(string name) => Add<AudioSource>(name, sounds.transform);
		sounds.goal = Audio("goal");
		sounds.kick = Audio("kick");
		sounds.firekick = Audio("fire kick");
		sounds.click = Audio("click");
		sounds.mainBg = Audio("main music");
		sounds.menuMusicBg = Audio("menu music");
		// Marked as playing from the start.
		sounds.mainBg.Play();

		game.blackPrefab = Engine.Asset("Black");
		game.blackPrefab.AddComponent<Black>();
		// Opaque black.
		game.blackPrefab.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
		game.blackPrefab.AddComponent<GUIResizer>();
		game.cameraScript = look;
		Add<FPSDisplayScript>("FPS");
		Add<AdmobManager>("Admob");
	}

	// The ball stays frozen on its spot until it is kicked.
	static GameObject NewBall(string name) {
		var ball = Engine.Asset(name);
		// geom is a child that holds the ball's sprite renderer.
		ball.AddComponent<Ball>().geom = Add<SpriteRenderer>("geom", ball.transform).transform;
		// Frame moves only bodies whose constraints are None, so the ball neither falls nor moves
		// while this stays set.
		ball.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		ball.AddComponent<Animator>().enabled = false;
		return ball;
	}

	static void BuildMainMenu() {
		Add<Camera>("Main Camera");
		var list = Add<CountriesList>("Countries");
		// One button per team, named after it and placed along x from 0 to 9 under the list.
		list.list = teams.Select((t, i) => Add<CountryBtn>(t, list.transform, i)).ToArray();
		// Each button's flag is named the way Model's flags are: "flag " plus the button's name.
		foreach (var button in list.list) (button.country = button.gameObject.AddComponent<SpriteRenderer>()).sprite = Blank("flag " + button.name);
		// The chooser holds the main menu script as its controller.
		Add<CountryChooser>("Country chooser").mainMenuController = Add<MainMenu>("Main menu");
	}
}
