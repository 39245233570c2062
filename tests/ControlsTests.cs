/*
 * Checks the menu's controls panel through the game's own commands: each test starts the menu
 * scene and opens the panel, then reads each binding row as its description text followed by its
 * key text. The tests cover rebinding a key and keeping it across a restart, a rebind that times
 * out without a key, the guided gamepad setup and its use in a match, a gamepad already held by
 * another player, an empty saved keyboard map, and switching back to the keyboard list. A restart
 * inside a test keeps the same working folder, so what was saved to PlayerPrefs is read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests : Game
{
	public ControlsTests()
	{
		Start("menu");
		Open();
	}

	/// <summary>
	/// Every test calls this right after Start("menu"), including after a restart inside a test, so
	/// each assertion reads the panel as opened in the same way: seven seconds of game time, the
	/// click, then 0.1 s.
	/// </summary>
	void Open() => Do("wait 7", "click moteurMenu panIn panControles", "wait 0.1");

	/// <summary>
	/// Gives one string per child of the named list, in child order, joining the "description" and
	/// "touche" texts. "Move Right : D" is therefore those two texts put together. A list with no
	/// rows gives an empty array.
	/// </summary>
	static string[] Rows(string list) =>
		Obj(list).transform.Cast<Transform>().Select(r => Text(r.gameObject, "description") + Text(r.gameObject, "touche")).ToArray();
	/// <summary>
	/// First throws when the row has no child of that name, which fails the test rather than
	/// returning an empty text.
	/// </summary>
	static string Text(GameObject row, string name) => row.transform.Cast<Transform>().First(t => t.name == name).GetComponent<UnityEngine.UI.Text>().text;

	/// <summary>
	/// The button is held for 0.1 s, then released with another 0.1 s after, so the game sees one
	/// down and one up in separate steps.
	/// </summary>
	void Press(string pad, string button) => Do(pad + " button " + button + " down", "wait 0.1", pad + " button " + button + " up", "wait 0.1");

	/// <summary>Gives gamepad 1 to a player and runs the guided setup: axis 0, axis 1, button 2 and,
	/// asked of player id 0 only, button 3.</summary>
	void GuidedSetup(int player)
	{
		// The object names count players from 1 and the argument counts from 0, so player 0 uses
		// mappingJ1 with assignJoy 0.
		Do("click attenteGamepad reTargetPanneau mappingJ" + (player + 1), "click attenteGamepad assignJoy " + player, "wait 0.1");
		// Pressing button 0 on pad 1 is the press that picks the gamepad. A second player doing
		// the same press gets the "already assigned" message in the held-gamepad test.
		Press("pad 1", "0");
		// Axis 0 goes to +1 and axis 1 to −1, each held 0.1 s and then reset to 0, with 1.1 s
		// after each before the next input. These give the rows "Move Horizontal : Axis 0" and
		// "Move Vertical : Axis 1".
		Do("pad 1 axis 0 1", "wait 0.1", "pad 1 axis 0 0", "wait 1.1", "pad 1 axis 1 -1", "wait 0.1", "pad 1 axis 1 0", "wait 1.1");
		Press("pad 1", "2");
		Do("wait 1");
		if (player == 0) Press("pad 1", "3");
	}

	[Fact]
	public void EachPlayerListsItsKeyboardBindings()
	{
		Assert.Equal(new[] { "Move Right : D", "Move Left : A", "Move Up : W", "Move Down : S", "Kick : Space", "Pause : P" }, Rows("listeJ1"));
		Assert.Equal(new[] { "Move Right : RightArrow", "Move Left : LeftArrow", "Move Up : UpArrow", "Move Down : DownArrow", "Kick : Return" }, Rows("listeJ2"));
	}

	[Fact]
	public void ARebindAnswersInAMatchAndIsKeptAcrossARestart()
	{
		// "listeJ1/0" addresses row 0 of player 1's list. After 1.1 s the countdown reads 4
		// seconds.
		Do("click listeJ1/0 rebind", "wait 1.1");
		Assert.Equal("Waiting for input...", Text("instruTouche"));
		Assert.Equal("Cancelling in 4 seconds...", Text("decompteTouche"));
		Do("down k", "wait 0.1", "up k", "wait 0.1");
		Assert.False(Obj("attenteTouche").activeSelf);
		Assert.Equal("Move Right : K", Rows("listeJ1")[0]);
		// In the match the old key D no longer moves the player, while the new key K gives an x
		// velocity of 70.
		Do("click moteurMenu toJeu jeu", "wait 2", "down d", "wait 0.1");
		Assert.Equal(0, Get<Rigidbody2D>("joueur").velocity.x);
		Do("up d", "down k", "wait 0.1");
		Assert.Equal(70, Get<Rigidbody2D>("joueur").velocity.x);
		Do("down escape", "wait 0.02");
		Start("menu");
		Open();
		Assert.Equal("Move Right : K", Rows("listeJ1")[0]);
	}

	[Fact]
	public void ARebindWithNoKeyChangesNothing()
	{
		// With no key pressed for 5.2 s, the wait closes by itself, the panel takes input again,
		// and the row is unchanged.
		Do("click listeJ2/4 rebind", "wait 5.2");
		Assert.False(Obj("attenteTouche").activeSelf);
		Assert.True(Obj("panControles").GetComponent<CanvasGroup>().interactable);
		Assert.Equal("Kick : Return", Rows("listeJ2")[4]);
	}

	[Fact]
	public void AGuidedGamepadSetupPlaysInAMatchAndIsKept()
	{
		GuidedSetup(0);
		Assert.Equal("Gamepad 1", Text("gamepadJ1"));
		Assert.False(Obj("guideJ1").activeSelf);
		Assert.Equal(new[] { "Move Horizontal : Axis 0", "Move Vertical : Axis 1", "Kick : Button 2", "Pause : Button 3" }, Rows("listeJ1"));
		Do("click moteurMenu toJeu jeu", "wait 2", "pad 1 axis 0 1", "pad 1 button 2 down", "wait 0.1");
		Assert.Equal(70, Get<Rigidbody2D>("joueur").velocity.x);
		Assert.Equal(40, Obj("cibleKickjoueur").transform.localPosition.y);
		Do("down escape", "wait 0.02");
		Start("menu");
		Open();
		// After the restart the same pad and button 0 give the four gamepad rows at once and no
		// guide, so the saved map is reused.
		Do("click attenteGamepad reTargetPanneau mappingJ1", "click attenteGamepad assignJoy 0", "wait 0.1");
		Press("pad 1", "0");
		Assert.Equal(4, Rows("listeJ1").Length);
		Assert.False(Obj("guideJ1").activeSelf);
	}

	[Fact]
	public void OnlyPlayerIdZeroIsAskedForPause()
	{
		GuidedSetup(1);
		Assert.Equal(new[] { "Move Horizontal : Axis 0", "Move Vertical : Axis 1", "Kick : Button 2" }, Rows("listeJ2"));
		Assert.False(Obj("guideJ2").activeSelf);
	}

	[Fact]
	public void AHeldGamepadIsRefusedThenTheTimeOutLeavesTheKeyboard()
	{
		GuidedSetup(0);
		Do("click attenteGamepad reTargetPanneau mappingJ2", "click attenteGamepad assignJoy 1", "wait 0.1");
		Press("pad 1", "0");
		Assert.Equal("Gamepad already assigned !", Text("instruManette"));
		Do("wait 5");
		Assert.False(Obj("attenteManette").activeSelf);
		Assert.Equal("", Text("gamepadJ2"));
		Assert.Equal(0, Rewired.ReInput.players.GetPlayer(1).controllers.joystickCount);
		Assert.Equal("Kick : Return", Rows("listeJ2")[4]);
		Assert.Equal(1, Rewired.ReInput.players.GetPlayer(0).controllers.joystickCount);
	}

	[Fact]
	public void WithNoGamepadOrAnEmptyKeyboardMapThePanelStaysUsable()
	{
		Do("click mappingJ1 SPswitch true", "wait 0.3");
		Assert.Equal(((RectTransform)Obj("btnClavierJ1").transform).anchoredPosition, ((RectTransform)Obj("cadreJ1").transform).anchoredPosition);
		Assert.Equal("Move Right : D", Rows("listeJ1")[0]);
		// Stores an empty map under player id 1's keyboard key. On the next start that key exists,
		// so it replaces the settings' bindings with a map that has no elements, and listeJ2 is
		// empty.
		PlayerPrefs.SetString("Rewired.Player1.Keyboard", "");
		PlayerPrefs.Save();
		Start("menu");
		Open();
		Assert.False(Obj("guideJ2").activeSelf);
		Assert.True(Obj("panControles").GetComponent<CanvasGroup>().interactable);
		Assert.Empty(Rows("listeJ2"));
	}

	[Fact]
	public void TheKeyboardButtonListsTheKeyboardAgain()
	{
		GuidedSetup(0);
		// Switching off after a gamepad setup lists the keyboard rows again and selects the
		// keyboard button.
		Do("click mappingJ1 SPswitch false", "wait 0.1");
		Assert.Equal("Move Right : D", Rows("listeJ1")[0]);
		Assert.Equal("btnClavierJ1", Selected);
	}
}
