using UnityEngine;
using Xunit;

public class PairTests : Scene
{
	[Fact]
	public void J1_PairStarts()
	{
		var (pair, a, b) = Scenes.Pair();
		NewSticky.speed = 0;
		Engine.Frame(dt);
		Assert.Same(b, a.other);
		Assert.Same(a, b.other);
		Assert.Equal(240, NewSticky.speed);
		Assert.Null(a.collider.material);
		Assert.Same(b.physics_material, b.collider.material);
		Component[] forces = pair.gameObject.GetComponents(typeof(ConstantForce));
		Assert.Single(forces);
		Assert.Equal(new Vector3(0, 0, -10), ((ConstantForce)forces[0]).torque);
	}
}
