/*
 * Checks three smaller behaviours against the stub host: the respawn pit, the lovers' pinned ball
 * and ScaleMe growing or shrinking. Each test builds only the objects it needs.
 */
using System;
using UnityEngine;
using Xunit;

public class RespawnLoversScaleTests : Scene
{
	[Fact]
	public void RespawnPitSendsThePairBack_OnlyForAPlayer()
	{
		RespawnPit pit = Scenes.Pit();
		var (pair, a, _) = Scenes.Pair();
		// The stranger is a child collider of the pair that is left untagged, so the pit must not
		// move or slow the pair for it.
		Collider stranger = new GameObject("Stranger").AddComponent<Collider>();
		stranger.transform.parent = pair.transform;
		Engine.Frame(dt);
		pair.rigidbody.velocity = new Vector3(3, 4, 0);
		pair.rigidbody.angularVelocity = new Vector3(0, 0, -6);
		pit.SendMessage("OnTriggerEnter", stranger);
		Assert.Equal(Vector3.zero, pair.transform.position);
		Assert.Equal(new Vector3(3, 4, 0), pair.rigidbody.velocity);

		pit.SendMessage("OnTriggerEnter", a.collider);
		Assert.Equal(new Vector3(0, 10, 0), pair.transform.position);
		// The velocity (3, 4, 0) has length 5 and is expected to come out as (0.6, 0.8, 0), with
		// the same direction and length 1, while the spin of -6 is expected to become -1.
		Near(new Vector3(0.6f, 0.8f, 0), pair.rigidbody.velocity);
		Assert.Equal(new Vector3(0, 0, -1), pair.rigidbody.angularVelocity);
	}

	[Fact]
	public void LoversBallPinnedUntilReleased()
	{
		RotateLovers lovers = Scenes.Lovers();
		Transform center = lovers.ballCenter;
		lovers.StartCoroutine(lovers.Alive(new Vector3(2, 3, 0)));
		Assert.Equal(new Vector3(2, 3, 0), center.position);
		center.position = new Vector3(7, 7, 0);
		Engine.Frame(dt);
		Assert.Equal(new Vector3(2, 3, 0), center.position);

		center.rigidbody.velocity = center.rigidbody.angularVelocity = new Vector3(1, 1, 1);
		lovers.DieAgain();
		Assert.Equal(Vector3.zero, center.rigidbody.velocity);
		Assert.Equal(Vector3.zero, center.rigidbody.angularVelocity);
		center.position = new Vector3(7, 7, 0);
		Engine.Frame(dt);
		Assert.Equal(new Vector3(7, 7, 0), center.position);
	}

	[Fact]
	public void ScaleMeShrinksLarge_GrowsSmallAfterAFrame()
	{
		ScaleMe shrinking = Scenes.Scaled(1), growing = Scenes.Scaled(0.5f);
		Engine.Frame(dt);
		Assert.Equal(0.98f, shrinking.transform.localScale.x, 5);
		Assert.Equal(0.5f, growing.transform.localScale.x);
		for (int i = 0; i < 60; i++)
			Engine.Frame(dt);
		// The shrinking scale is expected to be 0.98 to the power 28 and the growing one 0.5 times
		// 1.02 to the power 37, after 61 frames in all.
		Assert.Equal(Math.Pow(0.98, 28), shrinking.transform.localScale.x, 4);
		Assert.Equal(0.5 * Math.Pow(1.02, 37), growing.transform.localScale.x, 4);
	}
}
