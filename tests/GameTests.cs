/*
 * The tests drive the game only through the host harness. Host.Kick simulates a swipe, Host.Run
 * advances time and Host.Read returns a label's shown text, and assertions then look at the
 * scene's objects. Ad and adverts messages are checked by counting exact lines of the captured
 * console output. PlayerPrefs.path, the console writers, Scenes.url and singletons such as
 * Ball.instance are static, so the tests cannot run side by side and parallelization is switched
 * off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches "Game" as the start does, on a PlayerPrefs file of its own, with its output captured.
public class GameTests : IDisposable {

	/// <summary>
	/// Count splits output into lines, and Dispose requires errors to stay empty.
	/// </summary>
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	Game game;

	public GameTests() {
		// Each test gets a new temporary file, so keys such as canShowAd or no_ads written by one
		// test never reach another; Dispose deletes it.
		PlayerPrefs.path = Path.GetTempFileName();
		Console.SetOut(output);
		Console.SetError(errors);
		// The score table reads highscores.xml from the test output directory instead of a network
		// address.
		Scenes.url = "file://" + Path.Combine(AppContext.BaseDirectory, "highscores.xml");
		Scenes.Register();
		Launch();
	}

	// An exception that a script throws fails the test.
	public void Dispose() {
		File.Delete(PlayerPrefs.path);
		Assert.Equal("", errors.ToString());
	}

	void Launch(string scene = "Game") {
		// A boot replaces the scene's objects, so game is looked up again after every boot.
		Engine.Boot(scene);
		// Advancing 0.02 s lets the new scene run before its Game is searched for.
		Host.Run(0.02f);
		game = Object.FindObjectOfType<Game>();
	}

	// A swipe in the given wind, then the time until the next kick is set up. Against no wind, a swipe to the left
	// passes the wall and scores at every level, one to the right hits the wall.
	void Kick(float dx, float dy = 100, float wind = 0) {
		// Fixing the wind makes the flight repeatable.
		game.wind = wind;
		Host.Kick(dx, dy);
		// Five seconds let the ball land and the next kick be set up.
		Host.Run(5);
	}

	int Count(string line) => output.ToString().Split('\n').Count(l => l == line);

	[Theory]
	[InlineData(TextLabel.TextFieldAlign.LEFT, 0)]
	[InlineData(TextLabel.TextFieldAlign.CENTER, -0.575f)]
	[InlineData(TextLabel.TextFieldAlign.RIGHT, -1.15f)]
	public void LabelsLayOutModelsGlyphsAlignedWithSpaces(TextLabel.TextFieldAlign align, float left) {
		var label = game.levelText;
		label.align = align;
		label.SetText("1 2");
		// Positions are taken relative to the label, so they do not depend on where the label
		// sits.
		var x = label.GetComponentsInChildren<SpriteRenderer>().Select(g => g.transform.position.x - label.transform.position.x).ToArray();
		// The space gives no glyph: Host.Read yields "12", yet the second glyph sits 0.65 after
		// the first.
		Assert.Equal("12", Host.Read(label));
		Assert.Equal(left, x[0], 3);
		Assert.Equal(left + 0.65f, x[1], 3);
	}

	[Fact]
	public void ALabelStartsWithItsDefaultTextInItsRenderersColour() {
		var label = new GameObject("Label").AddComponent<TextLabel>();
		label.gameObject.AddComponent<SpriteRenderer>().color = Color.red;
		// A label built outside the scene needs the glyph prefab copied from an existing one
		// before it can draw.
		label.spritePrefab = game.levelText.spritePrefab;
		label.defText = "OK";
		Host.Run(0.02f);
		Assert.Equal("OK", Host.Read(label));
		Assert.All(label.GetComponentsInChildren<SpriteRenderer>(), glyph => Assert.Equal(Color.red, glyph.color));
	}

	[Fact]
	public void AKickBetweenThePostsIsAGoal() {
		Assert.True(game.guiMenusController.gameMenu.activeSelf);
		Host.Run(0.1f);
		// z = 10 is the kick spot; the check is repeated three seconds after the goal to show the
		// ball was put back.
		Assert.Equal(10, Ball.instance.transform.position.z);
		Assert.NotEqual(Vector3.zero, Ball.instance.geom.localPosition);
		game.wind = 0;
		Host.Kick(-100, 100);
		Host.Run(2);
		Assert.Equal("goal", Ball.instance.GetComponent<Animator>().state);
		Assert.True(SoundsController.instance.goal.isPlaying);
		Assert.Equal(Color.green, game.goals[0].color);
		Assert.Equal("1", Host.Read(game.scoreText));
		Assert.Equal("+1", Host.Read(game.notifications.scoreTF));
		Host.Run(3);
		Assert.Equal(10, Ball.instance.transform.position.z);
	}

	[Theory]
	[InlineData(-100, 0, -3)]
	[InlineData(100, 100, 0)]
	public void AKickBlownOutsideThePostsOrRollingBackIsAMiss(float dx, float dy, float wind) {
		Kick(dx, dy, wind);
		// Neither case scores, so the first goal marker turns red and the score label stays empty.
		Assert.Equal(Color.red, game.goals[0].color);
		Assert.Equal("", Host.Read(game.scoreText));
	}

	[Fact]
	public void TheThirdStraightGoalDoublesThePointsUntilAMiss() {
		Kick(-100);
		Kick(-100);
		Kick(-100);
		// The third goal counts double: 1 + 1 + 2 = 4.
		Assert.Equal("4", Host.Read(game.scoreText));
		Assert.Equal("x2", Host.Read(game.xFactorTF));
		Assert.Equal("Fire ball", Ball.instance.gameObject.tag);
		Kick(100);
		// A miss hides the multiplier by scaling it to zero.
		Assert.Equal(0, game.xFactorTF.transform.localScale.x);
	}

	[Fact]
	public void NineGoalsPlayThroughTheLevelsToGameOver() {
		Kick(-100);
		Kick(-100);
		Kick(-100);
		// Three goals finish level 1, and the goal markers are reset to white for level 2.
		Assert.Equal("2", Host.Read(game.levelText));
		Assert.Equal("level2", game.notifications.sprite.sprite.name);
		Assert.All(game.goals, g => Assert.Equal(Color.white, g.color));
		// Six more goals make nine in all, which plays through to game over.
		for (int i = 0; i < 6; i++) Kick(-100);
		Host.Run(1.5f);
		Assert.True(game.guiMenusController.gameOverMenu.activeSelf);
		Assert.Equal("91", Host.Read(game.gameOverMenu.scoreTF));
		Assert.False(SoundsController.instance.mainBg.isPlaying);
		Assert.True(SoundsController.instance.menuMusicBg.isPlaying);
		Assert.Equal(1, Count("try Sho ad"));
	}

	[Fact]
	public void ALevelWithoutAGoalEndsTheGame() {
		// Three misses in level 1 end the game.
		Kick(100);
		Kick(100);
		Kick(100);
		Host.Run(1.5f);
		Assert.Equal("game over", game.notifications.sprite.sprite.name);
		Assert.Equal("0", Host.Read(game.gameOverMenu.scoreTF));
	}

	[Fact]
	public void PauseStopsTimeInvokeAndPhysicsUntilResumed() {
		game.wind = 0;
		Host.Kick(-100, 100);
		Host.Run(0.2f);
		// OnPause toggles, so the second call further down resumes play.
		game.gameObject.SendMessage("OnPause");
		var ball = Ball.instance.transform.position;
		Host.Run(5);
		Assert.True(game.guiMenusController.pauseMenu.activeSelf);
		// The ball stays put for the whole five paused seconds.
		Assert.Equal(ball, Ball.instance.transform.position);
		Assert.Equal(1, Count("try Sho ad"));
		game.gameObject.SendMessage("OnPause");
		Host.Run(5);
		Assert.Equal("1", Host.Read(game.scoreText));
		Assert.True(game.guiMenusController.gameMenu.activeSelf);
	}

	[Fact]
	public void TheMenuButtonsOpenTheGameOverMenuRestartAndOpenTheMainMenu() {
		Kick(-100);
		// The game-over menu is opened, then pause is toggled, before the restart.
		game.gameObject.SendMessage("OnGameOverMenu");
		Assert.True(game.guiMenusController.gameOverMenu.activeSelf);
		game.gameObject.SendMessage("OnPause");
		game.gameObject.SendMessage("OnRestartGame");
		Host.Run(0.04f);
		game = Object.FindObjectOfType<Game>();
		// Time runs again after the restart even though the pause was toggled on before it.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("", Host.Read(game.scoreText));
		game.gameObject.SendMessage("OnMainMenu");
		Host.Run(0.02f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstLaunchOnlyMakesTheFlagALaterOneShowsTheFirstAdThatLoads() {
		// On the first launch only the banner is shown and the flag is stored.
		Host.Run(1.1f);
		Assert.Equal(1, Count("ad: banner SMART_BANNER at BOTTOM_CENTER"));
		Assert.True(PlayerPrefs.HasKey("canShowAd"));
		Assert.Equal(0, Count("ad: interstitial"));
		// The second launch reuses the same PlayerPrefs file, so the stored flag lets one
		// interstitial show.
		Launch();
		Host.Run(0.1f);
		Assert.Equal(1, Count("ad: interstitial"));
		var admob = AdmobManager.instance;
		game.gameObject.SendMessage("OnRestartGame");
		Host.Run(0.1f);
		// A restart keeps the same ad manager and shows no further interstitial.
		Assert.Same(admob, AdmobManager.instance);
		Assert.Equal(1, Count("ad: interstitial"));
	}

	[Fact]
	public void InterstitialsKeepTheirIntervalUnlessForced() {
		Host.Run(0.1f);
		// An unforced call right after launch falls within the interval; a forced one does not
		// wait.
		AdmobManager.instance.ShowInterstital();
		Assert.Equal(0, Count("ad: interstitial"));
		AdmobManager.instance.ShowInterstital(true);
		Assert.Equal(1, Count("ad: interstitial"));
		Host.Run(51);
		AdmobManager.instance.ShowInterstital();
		// After 51 s the first unforced call shows an ad, and the call right after it is within
		// the interval again.
		AdmobManager.instance.ShowInterstital();
		Assert.Equal(2, Count("ad: interstitial"));
	}

	[Fact]
	public void APlayerWithNoAdsSeesNone() {
		// The key is set before Launch so that the new ad manager reads it.
		PlayerPrefs.SetString("no_ads", "true");
		Launch();
		Host.Run(2);
		AdmobManager.instance.ShowInterstital(true);
		Assert.DoesNotContain("ad:", output.ToString());
	}

	[Fact]
	public void TheTopTenTableShowsTheFirstEighteenRatesUntilClosed() {
		game.guiMenusController.OpenRateListMenu();
		var top = game.guiMenusController.rateListMenu.GetComponent<Top10>();
		Assert.True(top.loading.activeSelf);
		Host.Run(0.1f);
		var lines = top.GetComponentsInChildren<TOP10Line>();
		Assert.False(top.loading.activeSelf);
		Assert.Equal(("flag Argentina", "Argentina", "1980"), (lines[0].flags.sprite.name, Host.Read(lines[0].countryNames), Host.Read(lines[0].scores)));
		// Index 17 is the eighteenth and last line shown.
		Assert.Equal("943", Host.Read(lines[17].scores));
		top.gameObject.SendMessage("OnClose");
		Assert.False(top.gameObject.activeSelf);
		// An answer that is not XML leaves the table empty, and no exception.
		var broken = Path.GetTempFileName();
		File.WriteAllText(broken, "Database error");
		top.url = "file://" + broken;
		game.guiMenusController.OpenRateListMenu();
		Host.Run(0.1f);
		File.Delete(broken);
		// The failed load clears the lines filled by the earlier one.
		Assert.Null(lines[0].flags.sprite);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void DraggingTheCountryChooserMovesItWithThePointerUntilReleased() {
		Launch("MainMenu");
		Host.Drag(100);
		var chooser = Object.FindObjectOfType<CountryChooser>();
		// A 100-pixel drag moves the chooser 100 * 10 / 1080 ≈ 0.9259 world units.
		Assert.Equal(100 * 10f / 1080, chooser.transform.position.x, 4);
		// Once the drag is released, moving the pointer leaves the chooser where it is.
		Input.mousePosition += new Vector3(100, 0, 0);
		Host.Run(0.1f);
		Assert.Equal(100 * 10f / 1080, chooser.transform.position.x, 4);
	}

	[Fact]
	public void TheFpsCounterDrawsTheFramesOfEachSecond() {
		Host.Run(2.5f);
		Assert.Equal("51", GUI.label);
	}

	[Fact]
	public void ADefenderPlaysHitWhenSomethingCollidesWithIt() {
		var defender = game.wall.GetComponentsInChildren<Defender>()[0];
		defender.gameObject.SendMessage("OnCollisionEnter", new Collision());
		Assert.Equal("hit", defender.animator.state);
	}

	[Fact]
	public void TheFaderFadesOutAlsoWhilePausedOverTheWholeScreen() {
		Host.Run(0.5f);
		var fader = Object.FindObjectOfType<Black>().guiTexture;
		// The fader covers 1920 × 1080 pixels centred on the origin.
		Assert.Equal(new Rect(-960, -540, 1920, 1080), fader.pixelInset);
		// Half a second into the fade, alpha is near 0.5; it still reaches 0 while paused.
		Assert.InRange(fader.color.a, 0.4f, 0.6f);
		game.gameObject.SendMessage("OnPause");
		Host.Run(0.6f);
		Assert.Equal(0, fader.color.a);
	}

	[Fact]
	public void OneMenuIsOpenAtATimeWithTheSidesAtTheScreensEdges() {
		var gui = game.guiMenusController;
		var menus = new[] { gui.pauseMenu, gui.gameOverMenu, gui.rateListMenu, gui.gameMenu };
		var open = new Action[] { gui.OpenPauseMenu, gui.OpenGameOverMenu, gui.OpenRateListMenu, gui.OpenGameMenu };
		for (int i = 0; i < 4; i++) {
			open[i]();
			Assert.Equal(new[] { menus[i] }, menus.Where(m => m.activeSelf));
		}
		// The sides sit at ±5 × 1920 / 1080 ≈ ±8.889, the screen's half-height of 5 scaled by its
		// aspect ratio.
		Assert.Equal(-5f * 1920 / 1080, gui.leftSide.localPosition.x, 3);
		Assert.Equal(5f * 1920 / 1080, gui.rightSide.localPosition.x, 3);
	}
}
