using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Unity's part for the built game: starts at FirstScene, runs the frames (0.02 s each) and hands
/// on the player's typed commands, one a line, from standard input or the file given as argument.
/// Settings: PLAYERPREFS_FILE (saved values, default player.prefs), STEAM_LANGUAGE, STEAM_USER_ID,
/// FREE_VERSION=1 (the limited free build).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.UseFile(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs");
		Scenes.Register();
		Host.Start("FirstScene");
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!Host.quit && (line = input.ReadLine()) != null) Run(line);
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>wait SECONDS | press BUTTON | key KEY | axis NAME VALUE | click NAME | slide NAME VALUE | screen</summary>
	public static void Run(string line)
	{
		var p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0 || p[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		switch (p[0])
		{
			case "wait": Host.Wait(float.Parse(p[1])); break;
			case "press": Host.Press(p[1]); Host.Frame(); break;
			case "key": Host.Key(Enum.Parse<KeyCode>(p[1])); Host.Frame(); break;
			case "axis": Host.Axis(string.Join(" ", p[1..^1]), float.Parse(p[^1])); break;
			case "click": Widget<MonoBehaviour>(p[1])?.SendMessage("OnClick"); Host.Frame(); break;
			case "slide":
				var bar = Widget<UIScrollBar>(p[1]);
				if (bar) bar.value = float.Parse(p[2]);
				Host.Frame();
				break;
			case "screen": Console.Write(Screen()); break;
			default: Console.WriteLine("Unknown command: " + p[0]); break;
		}
	}

	/// <summary>The active button, toggle or scroll bar on the object of that name.</summary>
	static T Widget<T>(string name) where T : MonoBehaviour
	{
		foreach (var w in UnityEngine.Object.FindObjectsOfType<T>())
			if (w.name == name && (w is UIButton || w is UIToggle || w is UIScrollBar)) return w;
		Console.WriteLine("Nothing to " + (typeof(T) == typeof(UIScrollBar) ? "slide" : "click") + " named " + name);
		return null;
	}

	/// <summary>The renderer's stand-in: what a player would see.</summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName + (Time.timeScale != 1 ? ", time scale " + Time.timeScale : "") + ", cursor " + Cursor.lockState);
		foreach (var m in UnityEngine.Object.FindObjectsOfType<Menu>()) s.AppendLine("menu: " + m.name);
		foreach (var l in UnityEngine.Object.FindObjectsOfType<UILabel>()) s.AppendLine("label " + l.name + ": " + l.text);
		foreach (var sp in UnityEngine.Object.FindObjectsOfType<UISprite>())
			if (sp.spriteName != "") s.AppendLine("sprite " + sp.name + ": " + sp.spriteName);
		var buttons = new StringBuilder();
		foreach (var b in UnityEngine.Object.FindObjectsOfType<UIButton>())
			if (b.isEnabled && b.enabled) buttons.Append(" " + b.name);
		foreach (var t in UnityEngine.Object.FindObjectsOfType<UIToggle>()) buttons.Append(" " + t.name + (t.value ? "[on]" : "[off]"));
		s.AppendLine("buttons:" + buttons);
		if (GameUI.ui && GameUI.ui.main is MainMenu mm)
			foreach (Transform t in mm.playerNode.transform)
				if (t.gameObject.activeSelf) s.AppendLine("stand: " + t.name);
		if (OH.oh) s.AppendLine("gold " + OH.oh.money + ", lives " + OH.oh.live);
		var gc = GameController.gameController;
		if (gc)
		{
			var pm = gc.playerScript;
			if (pm) s.AppendLine("runner at " + pm.transform.position + ", speed " + pm.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1") + (pm.hasBall ? ", holding a ball" : ""));
			else s.AppendLine("runner: none");
			s.AppendLine("level money " + gc.money + " of " + gc.initialCoins + " coins, enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length);
			if (gc.cam && gc.cam.ball && gc.cam.ball.activeInHierarchy)
				s.AppendLine("held ball: " + gc.cam.ball.GetComponentInChildren<MeshFilter>().sharedMesh?.name);
		}
		foreach (var g in UnityEngine.Object.FindObjectsOfType<ShadowRunnerScript>()) s.AppendLine("ghost at " + g.transform.position);
		if (PlayUI.ui && PlayUI.ui.navigator.activeInHierarchy)
			s.AppendLine("pointer: " + PlayUI.ui.navigator.transform.localEulerAngles);
		return s.ToString();
	}
}
