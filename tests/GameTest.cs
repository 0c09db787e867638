using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each from a clean engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	/// <summary>The example from its first scene to the main scene, with the weapon built.</summary>
	protected static void StartMain(string hiltID = null)
	{
		if (hiltID != null) PlayerPrefs.SetString("hiltID", hiltID);
		Program.Start();
		Run("tap dark_side", "wait 1");
	}

	protected static int Calls(string call)
	{
		return Engine.ActivityCalls.Count(c => c == "MainActivity." + call);
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static void Near(float expected, float actual, float tolerance = 0.05f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
