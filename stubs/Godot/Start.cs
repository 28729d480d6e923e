// The start: does the part of Godot and of the main scene. It builds the editor's scene in code from
// the project's classes, then runs the commands read from standard input on the stand-in engine.
using System;
using System.Globalization;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using System.Text;
using Godot;

public class Start
{
	public SceneTree Tree { get; } = new();

	public Start()
	{
		var level = Add(Tree.Root, new Node2D { Name = "Level" });
		var cursor = Add(Tree.Root, new Cursor2D { Name = "Cursor2D", Level = level });
		var editor = Add(Tree.Root, new Editor { Name = "Editor" });
		var blocks = Add(editor, new Blocks { Name = "Blocks" });
		blocks.BlockContainer = Add(blocks, new HBoxContainer { Name = "BlockContainer" });
		Add(blocks, new Button { Name = "Add" }, "pressed", blocks, "_AddPressed");
		Add(blocks, new Button { Name = "Remove" }, "pressed", blocks, "_RemovePressed");
		Add(blocks, new Button { Name = "Edit" }, "pressed", blocks, "_EditBlock");

		var blockEditor = Add(Tree.Root, new BlockEditor { Name = "BlockEditor", Visible = false });
		blocks.Connect(Blocks.SignalName.BlockPick, new Callable(cursor, "_BlockPicked"));
		blocks.Connect(Blocks.SignalName.BlockEdit, new Callable(blockEditor, "_BlockEdited"));
		string[][] spins =
		[
			["Image", "_ImageSpeedChanged", "_ImageFramesChanged"],
			["Graphics", "_GfxOffsetXChanged", "_GfxOffsetYChanged", "_GfxSizeXChanged", "_GfxSizeYChanged"],
			["Hit", "_HitOffsetXChanged", "_HitOffsetYChanged", "_HitSizeXChanged", "_HitSizeYChanged"],
		];
		foreach (var handlers in spins)
		{
			var group = Group(blockEditor, handlers[0]);
			foreach (var handler in handlers.Skip(1))
			{
				// "_GfxSizeXChanged" is connected to the spin box GfxSizeX.
				Add(group, new SpinBox { Name = handler[1..^"Changed".Length] }, "value_changed", blockEditor, handler);
			}
		}
		Add(blockEditor.GetNode<GroupBox>("Image"), new Button { Name = "ImageButton" }, "pressed", blockEditor, "_ImageButtonPressed");
	}

	private static T Add<T>(Node parent, T node, string signal = null, GodotObject target = null, string method = null) where T : Node
	{
		parent.AddChild(node);
		if (signal != null) node.Connect(signal, new Callable(target, method));
		return node;
	}

	private static GroupBox Group(Node parent, string caption)
	{
		var group = Add(parent, new GroupBox { Name = caption });
		Add(Add(group, new Control { Name = "Control" }), new Label { Name = "Label" });
		group.Text = caption;
		return group;
	}

	/// <summary>Runs one command line and returns what it prints.</summary>
	public string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words)
			{
				case []:
					return "";
				case ["press", var path]:
					if (Tree.Root.GetNode<Node>(path) is not BaseButton button) return $"no button at {path}\n";
					// A click focuses the button, toggles it (a grouped one stays pressed) and emits pressed.
					button.GrabFocus();
					if (button.ToggleMode) button.ButtonPressed = button.ButtonGroup != null || !button.ButtonPressed;
					// A Godot click also emits button_down, button_up and, on a toggle button,
					// toggled; this stub emits only pressed.
					button.EmitSignal("pressed");
					return "";
				case ["value", var path, var number]:
					if (Tree.Root.GetNode<Node>(path) is not Godot.Range range) return $"no spin box at {path}\n";
					range.Value = double.Parse(number, CultureInfo.InvariantCulture);
					return "";
				case ["mouse", var x, var y]:
					Tree.Root.WarpMouse(new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture)));
					return "";
				case ["left", "down" or "up"]:
					Input.ParseInputEvent(new InputEventMouseButton { ButtonIndex = MouseButton.Left, Pressed = words[1] == "down" });
					return "";
				case ["frames", var count]:
					// Each frame passes a fixed delta of 1/60 second to _Process, while Godot
					// passes the measured time.
					for (int i = int.Parse(count); i > 0; i--) Tree.ProcessFrame();
					return "";
				case ["choose", var file]:
					return Choose(file);
				case ["print"]:
					return Print(Tree.Root, "");
				default:
					return $"unknown command: {line}\n";
			}
		}
		catch (Exception e)
		{
			return $"error: {e.GetType().Name}: {e.Message}\n";
		}
	}

	/// <summary>Chooses a file in the open file dialog, which shows only files that its filters match.</summary>
	private string Choose(string file)
	{
		if (Tree.Nodes().OfType<FileDialog>().LastOrDefault(d => d.Visible) is not FileDialog dialog) return "no file dialog is open\n";
		// A Godot filter may list several patterns before the semicolon, separated by commas, but
		// this stub matches that whole part as one pattern.
		bool shown = dialog.Filters.Length == 0
			|| dialog.Filters.Any(f => FileSystemName.MatchesSimpleExpression(f.Split(';')[0].Trim(), Path.GetFileName(file)));
		if (!File.Exists(file) || !shown) return $"the file dialog shows no {file}\n";
		dialog.Hide();
		dialog.EmitSignal("file_selected", Path.GetFullPath(file));
		return "";
	}

	/// <summary>The tree, with what a screen would show of each node.</summary>
	private static string Print(Node node, string indent)
	{
		var text = new StringBuilder($"{indent}{node.Name} ({node.GetType().Name})");
		if (node is Node2D node2D) text.Append($" at {node2D.Position}");
		if (node is CanvasItem { Visible: false } or Window { Visible: false }) text.Append(" hidden");
		if (node is Label label) text.Append($" \"{label.Text}\"");
		if (node is BaseButton { ButtonPressed: true }) text.Append(" pressed");
		if (node is Godot.Range range) text.Append(CultureInfo.InvariantCulture, $" value {range.Value}");
		if (node is Sprite2D sprite)
		{
			text.Append($" texture {(sprite.Texture == null ? "none" : sprite.Texture.GetSize())}");
			text.Append($" frame {sprite.Frame} hframes {sprite.Hframes} vframes {sprite.Vframes}");
		}
		if (node is CollisionShape2D { Shape: RectangleShape2D shape }) text.Append($" size {shape.Size}");
		text.AppendLine();
		foreach (var child in node.GetChildren(true)) text.Append(Print(child, indent + "  "));
		return text.ToString();
	}

	public static void Main()
	{
		var start = new Start();
		for (string line; (line = Console.ReadLine()) != null;) Console.Write(start.Run(line));
	}
}
