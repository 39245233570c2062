/*
 * Checks a match in the jeu scene, or the multi scene for two players: the serve countdown, goals
 * and the score, winning at five, pause, player and opponent movement and kicks, the ball bouncing
 * off bodies and heads, bounce and goal sounds, the marker for a ball out of view, and the walls.
 * Play runs to the first GO. Place pins the ball at a point, kinematic by default, so an assertion
 * can trigger a contact or a goal at a known spot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : Game
{
	moteur Moteur => Get<moteur>("moteur");
	Rigidbody2D Ball => Get<Rigidbody2D>("balle");
	AudioSource BallAudio => Get<AudioSource>("balle");

	/// <summary>Starts the scene and runs to the first GO.</summary>
	void Play(string scene = "jeu")
	{
		Start(scene);
		Do("wait 8.02");
	}

	/// <summary>Holds the ball still at a point, as if it were there in play.</summary>
	void Place(float x, float y, bool still = true)
	{
		// Passing still as false leaves the ball free at rest, so contacts and gravity act on it
		// from the next step.
		Ball.isKinematic = still;
		Ball.velocity = Vector2.zero;
		Ball.transform.position = new Vector3(x, y, 0);
	}

	[Fact]
	public void ServeCountdownThenAGoalForTheOpponent()
	{
		// The timeline is as follows. The camera is at y 40 after 3 s. The countdown shows "3" at
		// 5.02 s with the ball pinned at x −37.5. GO comes at 8.02 s. The opponent has scored 2 s
		// later, with the goal text at x 280. Three seconds after that the serve belongs to the
		// other side, at x 37.5.
		Start("jeu");
		Do("wait 3");
		Assert.Equal(40, Camera.main.transform.position.y, 2);
		Do("wait 2.02");
		Assert.Equal("3", Text("decompte"));
		Assert.True(Ball.isKinematic);
		Assert.Equal(-37.5f, Ball.transform.position.x);
		Do("wait 3");
		Assert.Equal("GO", Text("decompte"));
		Assert.True(Moteur.jeu && Moteur.musique.isPlaying && Ball.transform.parent == null && !Ball.isKinematic);
		Do("wait 2");
		Assert.Equal("0 - 1", Text("score"));
		Assert.Equal("GOAL !", Text("goal"));
		Assert.Equal(280, ((RectTransform)Obj("goal").transform).anchoredPosition.x);
		Assert.False(Moteur.musique.isPlaying);
		Assert.Equal(3.4f, Get<ennemi>("ennemi").difficulte, 4);
		Do("wait 3");
		Assert.False(Moteur.serviceJ);
		Assert.Equal(37.5f, Obj("pince").transform.position.x);
	}

	[Fact]
	public void TheGoalSideIsTheBallsX()
	{
		Play();
		// A ball at x 1.01 counts for the player and puts the goal text at −280, while x 1 counts
		// for the opponent. The asserted difficulties, 3.8 then 3.6 here and 3.4 after one
		// opponent goal, fit a start of 3.6 that moves 0.2 per goal.
		Place(1.01f, -50);
		Do("click moteur goal");
		Assert.Equal(("1 - 0", -280f), (Text("score"), ((RectTransform)Obj("goal").transform).anchoredPosition.x));
		Assert.Equal(3.8f, Get<ennemi>("ennemi").difficulte, 4);
		Place(1, -50);
		Do("click moteur goal");
		Assert.Equal("1 - 1", Text("score"));
		Assert.Equal(3.6f, Get<ennemi>("ennemi").difficulte, 4);
	}

	[Fact]
	public void FirstToFiveWinsThenKickReplays()
	{
		Play();
		// With scoreJ at 4, one more goal makes five. The giraffe's win text stands at x −270, and
		// a kick reloads jeu with the score back at 0.
		Moteur.scoreJ = 4;
		Place(30, -50);
		Do("click moteur goal", "wait 7.1");
		Assert.EndsWith("\nGIRAFFE\nWINS !", Text("resultats"));
		Assert.Equal(-270, ((RectTransform)Obj("resultats").transform).anchoredPosition.x);
		Assert.True(Obj("restart").activeSelf);
		Do("down space", "wait 0.1", "up space", "wait 2");
		Assert.Equal(0, Moteur.scoreJ);
		Assert.Equal("jeu", Engine.sceneName);
	}

	[Fact]
	public void TheOpponentWinsThenPauseGoesToTheMenu()
	{
		Play();
		// The opponent's win puts the results at x +270. Pause then leads to the menu scene about
		// 2 s later.
		Moteur.scoreE = 4;
		Place(-30, -50);
		Do("click moteur goal", "wait 7.1");
		Assert.Equal(270, ((RectTransform)Obj("resultats").transform).anchoredPosition.x);
		Do("down p", "wait 2.1");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Fact]
	public void PauseStopsTimeThenResumes()
	{
		Play();
		Do("down p", "wait 0.1", "up p");
		Assert.True(Obj("pause").activeSelf);
		// Pausing sets the time scale and music volume to 0 and stops the ambiance. Resuming gives
		// back a scale of 1 and a volume of 0.503.
		Assert.Equal((0f, 0f, false), (Time.timeScale, Moteur.musique.volume, Moteur.ambiance.isPlaying));
		var y = Ball.transform.position.y;
		Do("wait 1");
		Assert.Equal(y, Ball.transform.position.y);
		Do("down p", "wait 0.1");
		Assert.False(Obj("pause").activeSelf);
		Assert.Equal((1f, 0.503f, true), (Time.timeScale, Moteur.musique.volume, Moteur.ambiance.isPlaying));
	}

	[Fact]
	public void ThePlayerMovesWithinItsBandAndSideAndKicks()
	{
		Play();
		var body = Obj("joueur").transform;
		var jambe = Get<joueur>("joueur").listeJambes[0];
		Do("down d", "down w", "wait 0.5");
		// Holding d and w gives a velocity of (70, 70). The asserted ranges show the body then
		// stopping near x −15 and y 150, and near x −76 and y 19 after moving the other way.
		Assert.Equal(Get<Rigidbody2D>("joueur").velocity, new Vector2(70, 70));
		Do("wait 3");
		Assert.True(jambe.objetPied.transform.position.x > -40);
		// The foot object sits on the leg line's third point, one unit nearer in z.
		Assert.Equal(jambe.objetPied.transform.position, jambe.ligne.points3[2] - new Vector3(0, 0, 1));
		Assert.InRange(body.position.x, -16, -14.5f);
		Assert.InRange(body.position.y, 150, 151.5f);
		Do("up d", "up w", "down a", "down s", "wait 4");
		Assert.InRange(body.position.x, -76.5f, -75);
		Assert.InRange(body.position.y, 18.5f, 20);
		Assert.Equal(3, jambe.jointGenou[0].frequency, 1);
		Do("down space", "wait 0.1");
		Assert.Equal(40, Obj("cibleKickjoueur").transform.localPosition.y);
		Do("up space", "wait 0.1");
		Assert.Equal(16, Obj("cibleKickjoueur").transform.localPosition.y);
	}

	[Fact]
	public void BodiesAndHeadsPushTheBall()
	{
		Play();
		Place(-50, 40, false);
		Do("wait 0.02");
		// A ball at (−50, 40) leaves with an x velocity of 20, and one at the player's head leaves
		// at 50 and rising faster than 90. At the opponent it leaves at −50.
		Assert.Equal(20, Ball.velocity.x, 3);
		Place(Obj("tetejoueur").transform.position.x, Obj("tetejoueur").transform.position.y, false);
		Do("wait 0.02");
		Assert.Equal(50, Ball.velocity.x, 3);
		Assert.True(Ball.velocity.y > 90);
		Place(Obj("ennemi").transform.position.x, Obj("ennemi").transform.position.y, false);
		Do("wait 0.02");
		Assert.Equal(-50, Ball.velocity.x, 3);
	}

	[Fact]
	public void TheOpponentGoesForTheBallOnItsSideAndKicks()
	{
		Start("jeu");
		Do("wait 2");
		var ennemi = Get<ennemi>("ennemi");
		Assert.Equal(new Vector2(37.5f, 30), ennemi.nCible);
		Do("wait 6.02");
		Place(-40, 60);
		Do("wait 1");
		Assert.False(ennemi.actif);
		Assert.InRange(ennemi.nCible.x, 17.5f, 56.5f);
		Assert.InRange(ennemi.nCible.y, 11, 54);
		var head = Obj("teteennemi").transform.position;
		// With axe zeroed first, its y after one 0.02 s step equals 0.02 × difficulty × 0.6, the
		// kick's increase over that single step.
		Place(head.x, head.y + 8);
		ennemi.axe = Vector2.zero;
		Do("wait 0.02");
		Assert.True(ennemi.actif && ennemi.kickB);
		Assert.Equal(0.02f * ennemi.difficulte * 0.6f, ennemi.axe.y, 4);
		Do("wait 0.02");
		Assert.Equal(40, Obj("cibleKickennemi").transform.localPosition.y);
		Place(30, 100);
		Do("wait 2");
		Assert.InRange(Obj("ennemi").transform.position.x, 20, 40);
	}

	[Fact]
	public void BounceSoundsAreSpacedAndAGoalPlaysTheWinSound()
	{
		Play();
		Place(-50, 40, false);
		Do("wait 0.02");
		Place(Obj("tetejoueur").transform.position.x, Obj("tetejoueur").transform.position.y, false);
		Do("wait 0.02");
		// Two contacts 0.02 s apart give only one sound. A contact 0.8 s later gives the second
		// one.
		Assert.Single(BallAudio.oneShots);
		Do("wait 0.8");
		Place(-50, 40, false);
		Do("wait 0.02");
		Assert.Equal(2, BallAudio.oneShots.Count);
		Place(30, 2, false);
		Do("wait 0.1");
		// A ball resting at (30, 2) scores, plays "win" and shows the impact for less than 1.5 s.
		Assert.Equal("win", BallAudio.oneShots.Last().name);
		Assert.True(Obj("impact").activeSelf);
		Do("wait 1.5");
		Assert.False(Obj("impact").activeSelf);
	}

	[Fact]
	public void TheMarkerShowsABallAboveTheViewOnly()
	{
		Play();
		Place(20, 120);
		Do("wait 0.02");
		Assert.True(Get<UnityEngine.UI.Image>("versBalle").enabled);
		// A ball at y 120 shows the marker at (240, 280). At y 60 the marker is hidden.
		Assert.Equal(new Vector2(240, 280), ((RectTransform)Obj("versBalle").transform).anchoredPosition);
		Place(20, 60);
		Do("wait 0.02");
		Assert.False(Get<UnityEngine.UI.Image>("versBalle").enabled);
	}

	[Fact]
	public void WallsStandAtTheViewsEdges()
	{
		Start("jeu");
		Do("wait 0.02");
		Assert.Equal((-80f, 80f), (Obj("murGauche").transform.position.x, Obj("murDroit").transform.position.x));
	}

	[Fact]
	public void ABallDrivenAtAWallStopsThereLandsInTheFieldAndScores()
	{
		Play();
		Place(-60, 90, false);
		Ball.velocity = new Vector2(-100, 20);
		Do("wait 3");
		// A ball driven left at −100 stops at x −76, comes down to y 3.5 with no speed left, and
		// the opponent scores.
		Assert.Equal(-76, Ball.transform.position.x, 3);
		Assert.Equal(3.5f, Ball.transform.position.y, 3);
		Assert.Equal(Vector2.zero, Ball.velocity);
		Assert.Equal("0 - 1", Text("score"));
	}

	[Fact]
	public void TwoPlayersEachOnTheirSide()
	{
		Play("multi");
		Place(30, 2, false);
		Do("wait 0.1");
		// In multi a ball at (30, 2) scores for player 1, as x above 1 does in the single-player
		// match.
		Assert.Equal("1 - 0", Text("score"));
		Do("down d", "down left", "down return", "wait 2");
		// Held toward the middle, player 1 stops near x −15 and player 2 near +15. Return kicks
		// player 2 only.
		Assert.InRange(Obj("joueur1").transform.position.x, -16, -14.5f);
		Assert.InRange(Obj("joueur2").transform.position.x, 14.5f, 16);
		Assert.Equal(40, Obj("cibleKickjoueur2").transform.localPosition.y);
		Assert.Equal(16, Obj("cibleKickjoueur1").transform.localPosition.y);
	}
}
