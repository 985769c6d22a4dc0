// The example host: it plays the Unity player's part. It registers the two scenes (Scenes.cs),
// loads MainMenuScene, then reads one command a line and turns it into input and frames.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
			Console.Write(Run(line));
	}

	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Load("MainMenuScene");
		Engine.Frame();
	}

	/// <summary>Runs one command and at least one frame; returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		if (a.Length == 0) return output;
		switch (a[0])
		{
			case "click": output = Send(a, "OnMouseEnter", "OnMouseDown", "OnMouseExit"); break;
			case "drag": output = Send(a, "OnMouseDrag"); break;
			case "send": output = Send(a, a.Length > 2 ? a[2] : ""); break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0); break;
			case "key": Input.PressKey(a[1]); break;
			case "hold": Input.SetButton(a[1], true); break;
			case "release": Input.SetButton(a[1], false); break;
			case "look":
				Input.SetAxis("Mouse X", float.Parse(a[1]));
				Input.SetAxis("Mouse Y", float.Parse(a[2]));
				break;
			case "wait":
				for (int i = 1; i < int.Parse(a[1]); i++) Engine.Frame();
				break;
			case "show":
				Engine.Frame();
				return Show();
			default: return "unknown command: " + a[0] + "\n";
		}
		Engine.Frame();
		return output;
	}

	static string Send(string[] a, params string[] messages)
	{
		GameObject target = a.Length > 1 ? GameObject.Find(a[1]) : null;
		if (target == null) return "no active object " + (a.Length > 1 ? a[1] : "") + "\n";
		foreach (string m in messages) target.SendMessage(m);
		return "";
	}

	/// <summary>Every active, enabled GUIText and GUITexture on screen, and the player's health.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		foreach (GUIText t in Engine.All<GUIText>())
			if (t.enabled && OnScreen(t.transform.position))
				s.AppendLine($"{t.name}: {t.text} {t.material.color}");
		foreach (GUITexture t in Engine.All<GUITexture>())
			if (t.enabled && OnScreen(t.transform.position))
				s.AppendLine($"{t.name}: {t.color} {t.texture?.name} at {t.transform.position} scale {t.transform.localScale}");
		if (Player.p) s.AppendLine("Player health: " + Player.p.hp.Current);
		return s.ToString();
	}

	static bool OnScreen(Vector3 p) => p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;
}
