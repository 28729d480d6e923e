// Stands in for the Godot engine: mouse button events and the actions that project.godot's [input] section binds to them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Godot;

public enum MouseButton { None, Left }

public partial class InputEvent : Resource { }

public partial class InputEventMouseButton : InputEvent
{
	public MouseButton ButtonIndex { get; set; }
	public bool Pressed { get; set; }
}

public static class Input
{
	private static readonly HashSet<MouseButton> Held = new();
	private static Dictionary<string, List<MouseButton>> _actions;

	public static void ParseInputEvent(InputEvent inputEvent)
	{
		// Unlike Godot, the event reaches no node and only updates the held mouse buttons.
		if (inputEvent is not InputEventMouseButton button) return;
		if (button.Pressed) Held.Add(button.ButtonIndex);
		else Held.Remove(button.ButtonIndex);
	}

	/// <summary>An action that project.godot does not define is never pressed.</summary>
	public static bool IsActionPressed(StringName action, bool exactMatch = false) =>
		(_actions ??= ReadActions()).TryGetValue(action, out var buttons) && buttons.Any(Held.Contains);

	private static Dictionary<string, List<MouseButton>> ReadActions()
	{
		var actions = new Dictionary<string, List<MouseButton>>();
		string section = "", action = null;
		foreach (var line in File.ReadLines(FindProject()))
		{
			if (Regex.IsMatch(line, @"^\[\w+\]$")) section = line;
			else if (section != "[input]") continue;
			else if (Regex.Match(line, @"^([\w/.]+)=\{") is { Success: true } name) actions[action = name.Groups[1].Value] = new();
			else if (action != null)
			{
				// Only an action's mouse-button events are read; this stub ignores the keys and
				// other events that Godot binds.
				foreach (Match m in Regex.Matches(line, @"InputEventMouseButton.*?""button_index"":(\d+)"))
				{
					actions[action].Add((MouseButton)int.Parse(m.Groups[1].Value));
				}
			}
		}
		return actions;
	}

	private static string FindProject()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "project.godot");
			if (File.Exists(path)) return path;
		}
		throw new FileNotFoundException("project.godot not found above " + AppContext.BaseDirectory);
	}
}
