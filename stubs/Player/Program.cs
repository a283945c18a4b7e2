// Stand-in for the Unity player: starts the engine stand-in and runs its frame loop from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	private const string USAGE = "commands: wait SECONDS | frames N | ui | click NAME | type NAME TEXT | quit";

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

				case "ui":
					Console.Out.Write(ui());
					break;

				case "click":
					if (!click(argument)) { Console.Out.WriteLine("no such object: " + argument); }
					break;

				case "type":
					if (!type(argument)) { Console.Out.WriteLine("no such input: " + argument); }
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

	#region UI

	/// <summary>
	/// The showing screens, popups, toasts, tutorials and HUD parts (the game's UIBase objects), and
	/// the debug menu while it shows, each with its active labels' texts and its active buttons'
	/// names under the objects that hold them; a button that is disabled or unavailable is marked
	/// so, and an active display that holds nothing (one of a view's states) by its name.
	/// </summary>
	public static string ui()
	{
		StringBuilder text = new StringBuilder();
		foreach (UIBase ui_base in showing())
		{
			text.Append(kind(ui_base)).Append(' ').Append(ui_base.GetType().Name).AppendLine();
			append_parts(text, ui_base.transform, "  ");
		}

		DebugMenu debug_menu = UnityEngine.Object.FindObjectOfType<DebugMenu>();
		StringBuilder debug = new StringBuilder();
		if (debug_menu != null && append_parts(debug, debug_menu.transform, "  "))
		{
			text.AppendLine("debug DebugMenu").Append(debug);
		}
		return text.ToString();
	}

	/// <summary>
	/// The labels and buttons under root, depth first, each object that holds some named on its own
	/// line above them; nested showing UIs are left out (listed on their own).
	/// </summary>
	private static bool append_parts(StringBuilder text, Transform root, string indent)
	{
		bool any = false;
		foreach (Transform child in root)
		{
			if (!child.gameObject.activeInHierarchy) { continue; }
			UIBase nested = child.GetComponent<UIBase>();
			if (nested != null && nested.IsShowing) { continue; }

			UILabel label = child.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
			{
				text.Append(indent).Append("label ").Append(label.name).Append(": ").AppendLine(label.text.Replace("\n", "\\n"));
				any = true;
			}

			UIButton button = child.GetComponent<UIButton>();
			if (button != null)
			{
				text.Append(indent).Append("button ").Append(button.name);
				if (!button.isEnabled) { text.Append(" (disabled)"); }
				else if (!button.IsAvailable) { text.Append(" (unavailable)"); }
				text.AppendLine();
				any = true;
			}

			StringBuilder inner = new StringBuilder();
			if (append_parts(inner, child, indent + "  "))
			{
				text.Append(indent).Append(child.name).AppendLine(":").Append(inner);
				any = true;
			}
			else if (child.childCount == 0 && child.GetComponents(typeof(Component)).Length == 1 && child.name.StartsWith("m_display"))
			{
				text.Append(indent).Append("display ").AppendLine(child.name);
				any = true;
			}
		}
		return any;
	}

	private static List<UIBase> showing()
	{
		List<UIBase> list = new List<UIBase>();
		foreach (GameObject go in Engine.all_objects(false))
		{
			UIBase ui_base = go.GetComponent<UIBase>();
			if (ui_base != null && ui_base.IsShowing) { list.Add(ui_base); }
		}
		return list.OrderBy(rank).ToList();
	}

	private static UIBase owner(Transform transform)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIBase ui_base = t.GetComponent<UIBase>();
			if (ui_base != null && ui_base.IsShowing) { return ui_base; }
		}
		return null;
	}

	private static int rank(UIBase ui_base)
	{
		if (ui_base is TutorialBase) { return 0; }
		if (ui_base is PopupBase) { return 1; }
		if (ui_base is ScreenBase) { return 2; }
		if (ui_base is ToastBase) { return 3; }
		return 4;
	}

	private static string kind(UIBase ui_base)
	{
		switch (rank(ui_base))
		{
			case 0: return "tutorial";
			case 1: return "popup";
			case 2: return "screen";
			case 3: return "toast";
			default: return "hud";
		}
	}

	#endregion

	#region Touch

	/// <summary>
	/// Taps the active object named name, or the button whose onClick names it ("Parent/name": one
	/// under an object named Parent, or wired to the script of one), as a touch does: NGUI's
	/// OnPress down and up, then OnClick, which a UIButton answers by running its onClick. Of
	/// several, the one in the topmost showing UI wins (tutorial, popup, screen, toast, HUD, then
	/// the rest), the shallowest first. False when there is none.
	/// </summary>
	public static bool click(string name)
	{
		GameObject target = find(name);
		if (target == null) { return false; }

		UICamera.lastEventPosition = UICamera.currentCamera != null ? (Vector2)UICamera.currentCamera.WorldToScreenPoint(target.transform.position) : Vector2.zero;
		UICamera.Notify(target, "OnPress", true);
		if (UICamera.onPress != null) { UICamera.onPress(target, true); }
		UICamera.Notify(target, "OnPress", false);
		if (UICamera.onPress != null) { UICamera.onPress(target, false); }
		UICamera.Notify(target, "OnClick", null);
		return true;
	}

	/// <summary>
	/// Types TEXT into the active input NAME ("NAME TEXT"; with no text, clears it) as the device's
	/// keyboard does: the input takes the text through its validation and raises its onChange.
	/// </summary>
	public static bool type(string argument)
	{
		string[] parts = argument.Split(' ', 2);
		GameObject target = find(parts[0]);
		UIInput input = target != null ? target.GetComponent<UIInput>() : null;
		if (input == null) { return false; }

		input.value = parts.Length > 1 ? parts[1] : string.Empty;
		return true;
	}

	public static GameObject find(string name)
	{
		string[] path = name.Split('/');
		string leaf = path[path.Length - 1];
		string parent = path.Length > 1 ? path[path.Length - 2] : null;

		List<GameObject> found = new List<GameObject>();
		Queue<Transform> queue = new Queue<Transform>();
		foreach (GameObject go in Engine.all_objects(false))
		{
			if (go.transform.parent == null) { queue.Enqueue(go.transform); }
		}
		while (queue.Count > 0)
		{
			Transform current = queue.Dequeue();
			if (current.name == leaf && (parent == null || has_ancestor(current, parent)) || is_wired_to(current, leaf, parent)) { found.Add(current.gameObject); }
			foreach (Transform child in current)
			{
				if (child.gameObject.activeInHierarchy) { queue.Enqueue(child); }
			}
		}

		return found.OrderBy(x => { UIBase ui_base = owner(x.transform); return ui_base == null ? 5 : rank(ui_base); }).FirstOrDefault();
	}

	/// <summary>
	/// A button whose onClick calls handler on a script that is, or is under, one named parent (or
	/// the button under it: a tutorial may hold a view's button meanwhile).
	/// </summary>
	private static bool is_wired_to(Transform transform, string handler, string parent)
	{
		UIButton button = transform.GetComponent<UIButton>();
		return button != null && button.onClick.Exists(x => x.methodName == handler && x.target != null &&
			(parent == null || has_ancestor(transform, parent) || x.target.name == parent || has_ancestor(x.target.transform, parent)));
	}

	private static bool has_ancestor(Transform transform, string name)
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			if (t.name == name) { return true; }
		}
		return false;
	}

	#endregion
}
