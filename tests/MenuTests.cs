/*
 * Drives the menu scene with scripted commands passed to Do, such as waits, calls on named
 * objects, key presses and window resizes, then checks scene objects, the settings mixer, the
 * screen and saved preferences. The constructor opens the menu before each test. Timings follow
 * the intro: by about 7 seconds the title has played and the main panel is in place, so most tests
 * begin with "wait 7". Two tests call Start again to check what a fresh menu restores.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	public MenuTests() => Start("menu");

	/// <summary>
	/// The GetFloat result is ignored; tests expect -80 for a muted channel and 0 for one that is
	/// on.
	/// </summary>
	float Mixer(string name) { reglages.mixeur.GetFloat(name, out float v); return v; }

	[Fact]
	public void TitleThenMainMenu()
	{
		Do("wait 1.02");
		Assert.True(Get<AudioSource>("titre").isPlaying);
		Do("wait 2");
		Assert.True(Get<UnityEngine.UI.Text>("titre").color.a > 0.99f);
		Assert.True(Obj("titre").transform.localScale.x > 1);
		Do("wait 4");
		// The third argument is a count of decimal places, so the camera height must match 40 to
		// two decimals.
		Assert.Equal(40, Camera.main.transform.position.y, 2);
		Assert.Equal(0, ((RectTransform)Obj("panPrincipal").transform).anchoredPosition.x, 2);
		Assert.Equal(1, Get<moteurMenu>("moteurMenu").stade);
		Assert.Equal("btnJouer", Selected);
	}

	[Fact]
	public void PanelsSlideOutAndIn()
	{
		// The second wait lands while the panels are still sliding, when UIDesac is active and the
		// incoming panel has already selected its first control.
		Do("wait 7", "click moteurMenu panOut panPrincipal", "click moteurMenu panIn panOptions", "wait 0.02", "wait 0.1");
		Assert.True(Obj("UIDesac").activeSelf);
		Assert.Equal("btnMusique", Selected);
		Do("wait 1");
		Assert.False(Obj("panPrincipal").activeSelf);
		Assert.False(Obj("UIDesac").activeSelf);
		Do("wait 0.5", "click moteurMenu select btnRetourOptions");
		Assert.Equal(0, ((RectTransform)Obj("panOptions").transform).anchoredPosition.x, 2);
		Assert.Equal("btnRetourOptions", Selected);
		// Shown again, the panel selects its first control again.
		Do("click moteurMenu panOut panOptions", "wait 1", "click moteurMenu panIn panOptions", "wait 0.02");
		Assert.Equal("btnMusique", Selected);
	}

	[Fact]
	public void PlayLoadsTheSceneAfterTheCameraRisesAndEscapeStillQuits()
	{
		// Checking at 1.98 and then at 2.0 seconds shows the scene loads only once the camera's
		// rise ends.
		Do("wait 7", "click moteurMenu toJeu jeu", "wait 1.98");
		Assert.InRange(Camera.main.transform.position.y, 75, 80);
		Assert.Equal("menu", Engine.sceneName);
		Do("wait 0.02");
		Assert.Equal("jeu", Engine.sceneName);
		// Escape still quits from the game scene, not only from the menu.
		Do("down escape", "wait 0.02");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void QuitSavesAndQuits()
	{
		Do("wait 7", "click moteurMenu quit");
		Assert.True(Engine.quit);
		Assert.True(System.IO.File.Exists("PlayerPrefs.json"));
	}

	[Fact]
	public void EachOptionTogglesAndAppliesAtOnce()
	{
		Do("wait 7", "click moteurMenu panIn panOptions", "wait 0.02");
		Assert.Equal("MUSIC : ON", Text("btnMusique"));
		Assert.Equal("SOUNDS : ON", Text("btnSons"));
		Assert.Equal("FULLSCREEN : ON", Text("btnPleinEcran"));
		Do("click panOptions switchMusic", "click panOptions switchSon", "click panOptions switchFullscreen");
		// Each switch updates both the button label and the mixer at the same click.
		Assert.Equal(("MUSIC : OFF", -80f), (Text("btnMusique"), Mixer("volMus")));
		Assert.Equal(("SOUNDS : OFF", -80f), (Text("btnSons"), Mixer("volBruit")));
		// Windowed mode is 960 by 600 and fullscreen is 1920 by 1200, both 16:10.
		Assert.Equal(("FULLSCREEN : OFF", 960, 600, false), (Text("btnPleinEcran"), Screen.width, Screen.height, Screen.fullScreen));
		Do("click panOptions switchMusic", "click panOptions switchSon", "click panOptions switchFullscreen");
		Assert.Equal(("MUSIC : ON", 0f), (Text("btnMusique"), Mixer("volMus")));
		Assert.Equal(("SOUNDS : ON", 0f), (Text("btnSons"), Mixer("volBruit")));
		Assert.Equal(("FULLSCREEN : ON", 1920, 1200, true), (Text("btnPleinEcran"), Screen.width, Screen.height, Screen.fullScreen));
	}

	[Fact]
	public void SettingsAreKeptAcrossARestart()
	{
		Do("wait 0.1");
		Assert.Equal((0f, 0f, true), (Mixer("volMus"), Mixer("volBruit"), Screen.fullScreen));
		// Quitting with escape keeps the muted music, which the second Start then restores.
		Do("wait 7", "click moteurMenu panIn panOptions", "wait 0.02", "click panOptions switchMusic", "down escape", "wait 0.1");
		Assert.True(Engine.quit);
		Start("menu");
		Do("wait 7", "click moteurMenu panIn panOptions", "wait 0.02");
		Assert.Equal((-80f, 0f, true), (Mixer("volMus"), Mixer("volBruit"), Screen.fullScreen));
		Assert.Equal("MUSIC : OFF", Text("btnMusique"));
	}

	[Fact]
	public void AMissingSavedSettingIsOn()
	{
		// Only fullscreen is saved, so the missing music and sound values must fall back to on.
		PlayerPrefs.SetInt("fullscreen", 0);
		PlayerPrefs.Save();
		Start("menu");
		Do("wait 0.1");
		Assert.Equal((0f, 0f, false, 960), (Mixer("volMus"), Mixer("volBruit"), Screen.fullScreen, Screen.width));
	}

	[Fact]
	public void WindowKeepsSixteenByTen()
	{
		// A window that is too wide keeps its width and grows in height: 1280 × 10 / 16 gives 800.
		Do("wait 7", "click moteurMenu panIn panOptions", "wait 0.02", "click panOptions switchFullscreen", "resize 1280 600", "wait 0.1");
		Assert.Equal((1280, 800), (Screen.width, Screen.height));
		// A window that is too tall keeps its height and grows in width: 900 × 16 / 10 gives 1440.
		Do("resize 1280 900", "wait 0.1");
		Assert.Equal((1440, 900), (Screen.width, Screen.height));
	}
}
