using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does (its scenes, loop and commands) and reads its output.</summary>
public static class Play
{
	/// <summary>A new run at FirstScene with nothing saved, then the commands; gives what was printed.</summary>
	public static string Start(params string[] commands)
	{
		Host.Reset();
		Billing.paid = false;
		Scenes.Register();
		Host.Start("FirstScene");
		return Run(commands);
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
}
