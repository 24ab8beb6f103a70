/*
 * Checks the older single-script pair. The constructor builds the ball and floor and runs one
 * frame, and after that frame ball.other holds the clone that each test uses. Contacts reach the
 * ball through SendMessage, and Jump is pressed through a frame's buttons.
 */
using UnityEngine;
using Xunit;

public class StickyTests : Scene
{
	Sticky ball, clone;
	Collider floor;

	public StickyTests()
	{
		(ball, floor) = Scenes.OldPair();
		Engine.Frame(dt);
		clone = ball.other;
	}

	[Fact]
	public void OlderPairClonesLatchesFollowsAndSwitches()
	{
		// The clone is expected 5 units along x from the ball, bouncy, and without a FixedJoint of
		// its own.
		Near(new Vector3(5, 0, 0), clone.transform.position);
		Assert.False(clone.sticky);
		Assert.Same(ball, clone.other);
		Assert.Same(clone.rigidbody, ((Joint)ball.GetComponent(typeof(FixedJoint))).connectedBody);
		Assert.Null(clone.GetComponent(typeof(FixedJoint)));

		clone.transform.position = new Vector3(5, 0, 1);
		ball.SendMessage("OnCollisionEnter", Scenes.Hit(ball.collider, floor));
		Engine.Frame(dt);
		Assert.Single(floor.transform);
		Assert.Null(ball.GetComponent(typeof(FixedJoint)));
		Assert.Same(clone.rigidbody, ball.hingeJoint.connectedBody);
		Assert.False(ball.rigidbody.useGravity);
		floor.transform.position = new Vector3(0, 2, 0);
		Engine.Frame(dt);
		Near(new Vector3(0, 3, 0), ball.transform.position);
		// After the floor moves, the clone is expected back at z 0 and still 5 units from the
		// ball.
		Assert.Equal(0, clone.transform.position.z);
		Assert.Equal(5, (clone.transform.position - ball.transform.position).magnitude, 3);

		clone.rigidbody.velocity = new Vector3(2, 1, 0);
		Engine.Frame(dt, "Jump");
		// The clone's velocity (2, 1, 0) is expected to pass to the ball reversed, as (-2, -1, 0).
		Assert.Equal(new Vector3(-2, -1, 0), ball.rigidbody.velocity);
		Assert.False(ball.sticky);
		Assert.True(clone.sticky);
		Assert.Null(ball.hingeJoint);
		Assert.True(ball.rigidbody.useGravity);
		Assert.Empty(floor.transform);
		Assert.Same(ball.rigidbody, ((Joint)clone.GetComponent(typeof(FixedJoint))).connectedBody);
	}

	[Fact]
	public void BouncyBallTouchingWhilePartnerStuck_ReversesItsLastVelocity()
	{
		ball.SendMessage("OnCollisionEnter", Scenes.Hit(ball.collider, floor));
		clone.rigidbody.velocity = new Vector3(1, 2, 0);
		Engine.Frame(dt);
		clone.SendMessage("OnCollisionEnter", Scenes.Hit(clone.collider, floor));
		// The clone's last velocity (1, 2, 0), touching the floor while the ball is stuck, is
		// expected to come back reversed as (-1, -2, 0).
		Assert.Equal(new Vector3(-1, -2, 0), clone.rigidbody.velocity);
	}
}
