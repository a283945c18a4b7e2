// Stand-in for the Unity player: starts the engine stand-in and runs its frame loop from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const string USAGE = "commands: wait SECONDS | frames N | click NAME | quit";

	public static int Main(string[] args)
	{
		Engine.start();

		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) { continue; }
			string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;

			switch (parts[0])
			{
				case "wait":
					float seconds;
					if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Engine.run_seconds(seconds); }
					else { Console.Out.WriteLine(USAGE); }
					break;

				case "frames":
					int frames;
					if (int.TryParse(argument, out frames)) { Engine.run_frames(frames); }
					else { Console.Out.WriteLine(USAGE); }
					break;

				case "click":
					click(argument);
					break;

				case "quit":
					Engine.quit();
					return 0;

				default:
					Console.Out.WriteLine(USAGE);
					break;
			}

			if (Engine.IsQuitRequested)
			{
				Engine.quit();
				return 0;
			}
		}

		Engine.quit();
		return 0;
	}

	/// <summary>
	/// Presses the first active object of that name, breadth first, as a touch does: NGUI's OnClick
	/// message, which a UIButton answers by running its onClick.
	/// </summary>
	private static void click(string name)
	{
		Queue<Transform> queue = new Queue<Transform>();
		foreach (GameObject go in Engine.all_objects(false))
		{
			if (go.transform.parent == null) { queue.Enqueue(go.transform); }
		}
		while (queue.Count > 0)
		{
			Transform current = queue.Dequeue();
			if (current.name == name)
			{
				bool is_button = current.GetComponent<UIButton>() != null;
				current.gameObject.SendMessage("OnClick", is_button ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver);
				return;
			}
			foreach (Transform child in current)
			{
				if (child.gameObject.activeInHierarchy) { queue.Enqueue(child); }
			}
		}
		Console.Out.WriteLine("no such object: " + name);
	}
}
