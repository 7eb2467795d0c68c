// The start: does Unity's part for the scripts in src/. It registers the scenes, launches "Game" and runs the frame
// loop from commands typed on standard input, printing after each what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host {

	/// <summary>
	/// The ball's z in the previous frame. Step counts a hit only when z crosses the wall's plane
	/// between two frames, so a ball resting past the wall is not hit again.
	/// </summary>
	static float lastBallZ;
	/// <summary>
	/// The pop-up text seen in the previous frame, or null when none shows. Step prints a pop-up
	/// only when this changes.
	/// </summary>
	static string popUp;

	public static void Main(string[] args) {
		// Must be set before Register and Boot, because building the Game scene copies it into the
		// top-10 menu. Without an argument the scores are read from highscores.xml beside the
		// program.
		Scenes.url = args.Length > 0 ? args[0] : "file://" + System.IO.Path.Combine(AppContext.BaseDirectory, "highscores.xml");
		Scenes.Register();
		Engine.Boot("Game");
		// One frame runs Start on every script before the first print.
		Step();
		Print();
		for (string line; (line = Console.ReadLine()) != null;) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines are skipped without echo.
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line);
			if (Do(words)) Print();
			else Console.WriteLine("refused: " + line + " (kick DX DY, wait S, send OnPause|OnRestartGame|OnMainMenu|OnGameOverMenu, top, close, drag DX, load SCENE)");
		}
	}

	static bool Do(string[] w) {
		bool game = Application.loadedLevelName == "Game";
		float a = 0, b = 0;
		// Parsed with the invariant culture, so "0.5" reads the same under any locale; a stays 0
		// when parsing fails.
		bool number = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a);
		switch (w[0]) {
			case "kick" when game && w.Length == 3 && number && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b):
				Kick(a, b);
				// 250 frames at Engine.dt 0.02.
				Run(5);
				return true;
			case "wait" when w.Length == 2 && number && a >= 0:
				Run(a);
				return true;
			// The four names form one pattern, so any other message is refused.
			case "send" when game && w.Length == 2 && w[1] is "OnPause" or "OnRestartGame" or "OnMainMenu" or "OnGameOverMenu":
				Object.FindObjectOfType<Game>().gameObject.SendMessage(w[1]);
				break;
			case "top" when game && w.Length == 1:
				Object.FindObjectOfType<GUIController>().OpenRateListMenu();
				break;
			// FindObjectOfType finds only live objects, so close is refused while the top-10 menu
			// is inactive.
			case "close" when w.Length == 1 && Object.FindObjectOfType<Top10>():
				Object.FindObjectOfType<Top10>().gameObject.SendMessage("OnClose");
				break;
			case "drag" when !game && w.Length == 2 && number:
				Drag(a);
				return true;
			case "load" when w.Length == 2 && Application.scenes.ContainsKey(w[1]):
				Application.LoadLevel(w[1]);
				break;
			default:
				return false;
		}
		// Commands that break out of the switch run 0.1 s, five frames, so their effects show in
		// the print.
		Run(0.1f);
		return true;
	}

	/// <summary>
	/// Half the screen: (960, 540, 0) at 1920 by 1080.
	/// </summary>
	static Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

	// A swipe from the screen's centre: pressed in one frame, released DX, DY pixels away in the next.
	public static void Kick(float dx, float dy) {
		Input.mousePosition = Centre;
		Input.buttonDown = true;
		// Frame clears buttonDown and buttonUp at its end, so each press or release lasts just
		// this one frame.
		Step();
		Input.mousePosition = Centre + new Vector3(dx, dy, 0);
		Input.buttonUp = true;
		Step();
	}

	public static void Drag(float dx) {
		Input.mousePosition = Centre;
		Input.buttonDown = true;
		// OnMouseDown is sent by hand, since nothing in Frame turns a press into it. Three frames
		// follow: pressed, moved DX with the button held, released.
		Object.FindObjectOfType<CountryChooser>().gameObject.SendMessage("OnMouseDown");
		Step();
		Input.mousePosition = Centre + new Vector3(dx, 0, 0);
		Step();
		Input.buttonUp = true;
		Step();
	}

	public static void Run(float seconds) {
		// The frame count is seconds / dt rounded to even: 0.1 gives 5, while 0.01 gives 0.5,
		// which rounds to 0, so no frame runs.
		for (int i = 0; i < Math.Round(seconds / Engine.dt); i++) Step();
	}

	// One frame, then what Unity's physics would report: a ball that reaches the wall below its top and within its
	// width hits the defenders and bounces back. A new pop-up is printed as it appears.
	static void Step() {
		Engine.Frame();
		var game = Object.FindObjectOfType<Game>();
		// The main menu has no Game, so pop-ups and the wall are not checked there.
		if (!game) return;
		var n = game.notifications;
		// The banner's sprite name plus the points label, trimmed so an empty label leaves just
		// the name; null when the banner is hidden or has no sprite.
		var shown = n.sprite.enabled && n.sprite.sprite ? (n.sprite.sprite.name + " " + Read(n.scoreTF)).Trim() : null;
		if (shown != null && shown != popUp) Console.WriteLine("pop-up: " + shown);
		popUp = shown;
		if (!Ball.instance) return;
		var ball = Ball.instance.transform.position;
		var wall = game.wall.position;
		// With the wall at x 1.5 and z 14, a hit needs y below 1 and x strictly between 0.5 and
		// 2.5.
		if (lastBallZ < wall.z && ball.z >= wall.z && Mathf.Abs(ball.x - wall.x) < 1 && ball.y < 1) {
			foreach (var defender in game.wall.GetComponentsInChildren<Defender>()) defender.gameObject.SendMessage("OnCollisionEnter", new Collision());
			var body = Ball.instance.gameObject.rigidbody;
			// Sideways and upward speed is dropped, and the z speed is reversed and halved: 16
			// becomes -8.
			body.velocity = new Vector3(0, 0, -body.velocity.z / 2);
			Console.WriteLine("the ball hits the wall");
		}
		lastBallZ = ball.z;
	}

	// A label's text, read back from its glyph sprites.
	public static string Read(TextLabel label) => string.Concat(label.GetComponentsInChildren<SpriteRenderer>().Select(s => s.sprite?.name));

	static void Print() {
		var game = Object.FindObjectOfType<Game>();
		// Only the main menu lacks a Game; there the chooser's position is all that is printed.
		if (!game) {
			Console.WriteLine($"[{Application.loadedLevelName}] country chooser at x {Object.FindObjectOfType<CountryChooser>().transform.position.x:0.00}");
			return;
		}
		var gui = game.guiMenusController;
		// The first active menu of the four, checked in this order.
		var menu = new[] { gui.gameMenu, gui.pauseMenu, gui.gameOverMenu, gui.rateListMenu }.FirstOrDefault(m => m.activeSelf)?.name ?? "no menu";
		// A marker still white, the SpriteRenderer default, has blue 1 and prints "-". A green one
		// prints goal, and any other prints miss.
		var kicks = string.Join(" ", game.goals.Select(g => g.color.b == 1 ? "-" : g.color.g == 1 ? "goal" : "miss"));
		// Printed only while the label's x scale is positive.
		var x = game.xFactorTF.transform.localScale.x > 0 ? Read(game.xFactorTF) : "";
		// fps is the last text given to GUI.Label.
		Console.WriteLine($"[Game] {menu} | level {Read(game.levelText)} | score {Read(game.scoreText)} | kicks {kicks} | {game.windIco.sprite?.name} {Read(game.windTF)} | {x} | pop-up {popUp ?? "none"} | fps {GUI.label}");
		if (gui.gameOverMenu.activeSelf) Console.WriteLine("final score " + Read(game.gameOverMenu.scoreTF));
		if (!gui.rateListMenu.activeSelf) return;
		var top = gui.rateListMenu.GetComponent<Top10>();
		if (top.loading.activeSelf) Console.WriteLine("loading");
		// Lines without a flag sprite are not printed.
		foreach (var line in top.GetComponentsInChildren<TOP10Line>().Where(l => l.flags.sprite))
			Console.WriteLine($"  {line.flags.sprite.name} | {Read(line.countryNames)} | {Read(line.scores)}");
	}
}
