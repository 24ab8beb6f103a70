using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh scene and reads what the scripts write on the console.
public abstract class Scene
{
	protected const float dt = 1 / 60f;
	protected readonly StringWriter console = new StringWriter();

	protected Scene()
	{
		Engine.Reset();
		Console.SetOut(console);
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
	}
}
