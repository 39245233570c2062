/*
 * Checks the frog creature in the grenouille scene, after 2 s of play before each test. It covers
 * hovering 20 above the ground, walking that flips the sprite and collider, where next_pos puts a
 * foot, growing and shrinking with w and s between ground distances of 20 and 50, an obstacle
 * overhead, the head popping on a kick, and the sprites shown after a bump. Place moves the body
 * and zeroes its velocity, so each check starts from rest.
 */
using UnityEngine;
using Xunit;

public class FrogTests : Game
{
	public FrogTests()
	{
		Start("grenouille");
		Do("wait 2");
	}

	grenouille_smooth1 Frog => Get<grenouille_smooth1>("grenouille");
	Transform Body => Obj("grenouille").transform;

	void Place(float x, float y)
	{
		Body.position = new Vector3(x, y, 0);
		Get<Rigidbody2D>("grenouille").velocity = Vector2.zero;
	}

	[Fact]
	public void ItHoversAtItsDistanceFromTheGround()
	{
		// With precision 0 the two values are compared after rounding to whole units.
		Assert.Equal(20, Body.position.y, 0);
		Place(0, 40);
		Do("wait 2");
		Assert.Equal(20, Body.position.y, 0);
	}

	[Fact]
	public void ItWalksTurningItsSpriteAndColliderAndStepsItsLegs()
	{
		Do("down d", "wait 0.5");
		Assert.True(Body.position.x > 20);
		Assert.True(Obj("pied0").transform.position.x > 0);
		// Facing right gives flipX false and a collider offset of +1.5. Walking left mirrors both,
		// to true and −1.5.
		Assert.Equal((false, 1.5f), (Get<SpriteRenderer>("grenouille").flipX, Get<CircleCollider2D>("grenouille").offset.x));
		Do("up d", "down a", "wait 0.1");
		Assert.Equal((true, -1.5f), (Get<SpriteRenderer>("grenouille").flipX, Get<CircleCollider2D>("grenouille").offset.x));
	}

	[Fact]
	public void AFootStaysWhereSomethingSitsAboveOrUnderItsBaseWithNoGround()
	{
		Place(55.5f, 20);
		// At x 55.5 the foot keeps its place. At 250 and at 20 it goes 6 to the left of the body
		// at y 0: 250 − 6 = 244 and 20 − 6 = 14.
		Assert.Equal((Vector2)Obj("pied0").transform.position, Frog.next_pos(0));
		Place(250, 20);
		Assert.Equal(new Vector2(244, 0), Frog.next_pos(0));
		Place(20, 20);
		Assert.Equal(new Vector2(14, 0), Frog.next_pos(0));
	}

	[Fact]
	public void ItGrowsAndShrinksWithinItsLimits()
	{
		Do("down w", "wait 3");
		// Growing from 20 to 50 takes speed from 200 to 280, loop time from 0.5 to 1.2 and knee
		// spring frequency from 5 to 2. Shrinking brings all of them back.
		Assert.Equal(50, Frog.distanceSol, 1);
		Assert.Equal(50, Body.position.y, 0);
		Assert.Equal(280, Frog.vitesse, 2);
		Assert.Equal(1.2f, Frog.tempsBoucle, 3);
		Assert.Equal(2, Frog.listeJambes[0].jointGenou[0].frequency, 3);
		Do("up w", "down s", "wait 3");
		Assert.Equal(20, Frog.distanceSol, 1);
		Assert.Equal(200, Frog.vitesse, 2);
		Assert.Equal(0.5f, Frog.tempsBoucle, 3);
		Assert.Equal(5, Frog.listeJambes[0].jointGenou[0].frequency, 3);
	}

	[Fact]
	public void SomethingOverheadStopsItGrowing()
	{
		Place(-60, 20);
		Do("down w", "wait 3");
		// Something above x −60 stops the growth somewhere between 40 and 48.
		Assert.InRange(Frog.distanceSol, 40, 48);
	}

	[Fact]
	public void ItsHeadPopsUpOnKick()
	{
		Do("down space", "wait 0.02", "up space", "wait 0.08");
		// The head stands at 35 about 0.1 s after the kick and is back at 10 about 0.3 s later.
		Assert.Equal(35, Obj("tete").transform.localPosition.y, 1);
		Do("wait 0.3");
		Assert.Equal(10, Obj("tete").transform.localPosition.y, 1);
	}

	[Fact]
	public void AHighBumpLowersItAndALowOneHitsItsSide()
	{
		var renderer = Get<SpriteRenderer>("grenouille");
		Frog.distanceSol = 50;
		Place(-60, 50);
		Do("wait 0.02");
		Assert.Same(Frog.spriteCollisionHaut, renderer.sprite);
		// At a distance of 50 a high bump lowers the frog by 5, to 45. From 22 it goes only to 20,
		// the same low limit that shrinking reaches.
		Assert.Equal(45, Frog.distanceSol);
		Do("wait 0.1");
		Assert.Same(Frog.spriteNormal, renderer.sprite);
		Place(0, 20);
		Do("wait 0.1");
		Frog.distanceSol = 22;
		Place(-60, 51);
		Do("wait 0.02");
		Assert.Equal(20, Frog.distanceSol);
		Place(45, 15);
		Do("wait 0.02");
		Assert.Same(Frog.spriteCollisionCote, renderer.sprite);
	}
}
