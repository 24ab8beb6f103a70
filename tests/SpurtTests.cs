using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpurtTests : Scene
{
	// Two presses on Left and Right: colours (and meshes, when they swap) change sides, and each press
	// spurts a burst 5 units in from each side, drifting inward, parented to that side.
	static void TwoPresses(Transform[] sides, bool meshesSwap)
	{
		Engine.Frame(dt, "Jump");
		Look(sides[0], meshesSwap ? "spiky" : "round", 0.5f);
		Bursts(sides[0], "Purple");
		Bursts(sides[1], "Green");
		Engine.Frame(dt, "Jump");
		Look(sides[0], "round", 0);
		Bursts(sides[0], "Purple", "Green");
		Bursts(sides[1], "Green", "Purple");
	}

	static void Look(Transform side, string mesh, float red)
	{
		Assert.Equal(mesh, side.gameObject.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal(red, side.renderer.material.color.r);
	}

	static void Bursts(Transform side, params string[] names)
	{
		Transform[] bursts = side.Cast<Transform>().ToArray();
		Assert.Equal(names, bursts.Select(burst => burst.gameObject.name));
		foreach (Transform burst in bursts)
		{
			Near(side.position * 0.5f, burst.position);
			Near(side.position * -0.5f, burst.particleEmitter.worldVelocity);
		}
	}

	[Fact]
	public void JumpSwapsMeshesAndColours_AndSpurts()
	{
		TwoPresses(Array.ConvertAll(Scenes.MeshSpurt().objects, side => side.transform), true);
	}

	[Fact]
	public void JumpSwapsColours_AndSpurtsThroughTheRuntimes()
	{
		TwoPresses(Scenes.ColourSpurt().mats, false);
	}
}
