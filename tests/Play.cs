using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does (its scenes, loop and commands) and reads its output.</summary>
public static class Play
{
	/// <summary>A new run at FirstScene with nothing saved (no frame run yet), then the commands; gives what was printed.</summary>
	public static string Start(params string[] commands)
	{
		Host.Reset();
		Billing.paid = false;
		Scenes.Register();
		Host.Start("FirstScene");
		return Run(commands);
	}

	/// <summary>A new run with levels up to n-1 done, then level n played from the level list.</summary>
	public static string Level(int n, params string[] commands)
	{
		Start();
		PlayerPrefs.SetInt("levelDone", n - 1);
		for (int i = 1; i < n; i++) PlayerPrefs.SetFloat("levelScore" + i, 1);
		return Run("wait 0.1", "click Play", "click Episode1", "click Round" + (n - 1), "wait 0.1") + Run(commands);
	}

	public static string Run(params string[] commands)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { foreach (var c in commands) Program.Run(c); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	public static PlayerMove Runner { get { return GameController.gameController.playerScript; } }
}
