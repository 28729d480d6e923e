// Stands in for the Godot engine: the node tree, the scene tree that runs frames, viewports and windows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Godot;

public partial class Node : GodotObject
{
	public enum InternalMode { Disabled, Front, Back }

	private static readonly List<Node> FreeQueue = new();
	private readonly List<Node> _children = new();
	private InternalMode _internal;
	private Node _parent;
	private bool _ready;
	private string _name = "";
	internal SceneTree RootOf;

	public StringName Name { get => _name; set => _name = value; }

	public virtual void _Ready() { }
	public virtual void _Process(double delta) { }
	public double GetProcessDeltaTime() => 1d / 60d;

	public SceneTree GetTree() => _parent != null ? _parent.GetTree() : RootOf;
	public bool IsInsideTree() => GetTree() != null;
	public Viewport GetViewport() => this as Viewport ?? _parent?.GetViewport();
	public Node GetParent() => _parent;

	/// <summary>
	/// A node without a name takes its class name, and a taken name gets a number: Block, Block2.
	/// Internal children come first (Front) or last (Back), and are left out unless asked for.
	/// </summary>
	public void AddChild(Node node, bool forceReadableName = false, InternalMode @internal = InternalMode.Disabled)
	{
		string name = node._name == "" ? node.GetType().Name : node._name;
		node._name = name;
		for (int n = 2; _children.Any(c => c._name == node._name); n++) node._name = name + n;
		node._parent = this;
		node._internal = @internal;
		_children.Insert(_children.FindLastIndex(c => Rank(c._internal) <= Rank(@internal)) + 1, node);
		if (IsInsideTree()) node.PropagateReady();
	}

	private static int Rank(InternalMode mode) => mode switch { InternalMode.Front => 0, InternalMode.Disabled => 1, _ => 2 };

	private void PropagateReady()
	{
		foreach (var child in _children.ToArray()) child.PropagateReady();
		if (_ready) return;
		_ready = true;
		_Ready();
	}

	public void RemoveChild(Node node)
	{
		if (_children.Remove(node)) node._parent = null;
	}

	public Node[] GetChildren(bool includeInternal = false) =>
		_children.Where(c => includeInternal || c._internal == InternalMode.Disabled).ToArray();

	public int GetChildCount(bool includeInternal = false) => GetChildren(includeInternal).Length;

	/// <summary>A negative index counts from the end; out of range gives null.</summary>
	public Node GetChild(int idx, bool includeInternal = false)
	{
		var children = GetChildren(includeInternal);
		if (idx < 0) idx += children.Length;
		return idx >= 0 && idx < children.Length ? children[idx] : null;
	}

	public T GetChild<T>(int idx, bool includeInternal = false) where T : class => (T)(object)GetChild(idx, includeInternal);

	/// <summary>Follows a relative path of names and ".."; null when a name is missing.</summary>
	public T GetNode<T>(string path) where T : class
	{
		Node node = this;
		foreach (var name in path.Split('/'))
		{
			node = name == ".." ? node?._parent : node?._children.Find(c => c._name == name);
		}
		return (T)(object)node;
	}

	/// <summary>The node leaves its parent at the end of the frame.</summary>
	public void QueueFree()
	{
		if (!FreeQueue.Contains(this)) FreeQueue.Add(this);
	}

	internal static void FreeQueued()
	{
		foreach (var node in FreeQueue) node._parent?.RemoveChild(node);
		FreeQueue.Clear();
	}
}

public class SceneTree
{
	public Window Root { get; } = new() { Name = "root" };

	public SceneTree() => Root.RootOf = this;

	/// <summary>Every node in the tree, parents before children, internal children included.</summary>
	internal IEnumerable<Node> Nodes() => Walk(Root);

	private static IEnumerable<Node> Walk(Node node) => node.GetChildren(true).SelectMany(Walk).Prepend(node);

	/// <summary>One frame: _Process on every node still in the tree, then the queued frees.</summary>
	internal void ProcessFrame()
	{
		foreach (var node in Nodes().ToList().Where(n => n.IsInsideTree()))
		{
			node._Process(node.GetProcessDeltaTime());
		}
		Node.FreeQueued();
	}
}

public partial class Viewport : Node
{
	internal Control Focus;
	private Vector2 _mouse;

	/// <summary>A focused control that has left the tree has lost its focus.</summary>
	public Control GuiGetFocusOwner() => Focus?.IsInsideTree() == true ? Focus : null;
	public void WarpMouse(Vector2 position) => _mouse = position;
	public Vector2 GetMousePosition() => _mouse;
}

public partial class Window : Viewport
{
	public bool Visible { get; set; } = true;
	public void Show() => Visible = true;
	public void Hide() => Visible = false;
	public void PopupCentered() => Show();
}

public partial class FileDialog : Window
{
	public enum FileModeEnum { OpenFile }
	public enum AccessEnum { Filesystem }

	public FileDialog() => Visible = false;

	public FileModeEnum FileMode { get; set; }
	public AccessEnum Access { get; set; }
	public string[] Filters { get; set; } = [];

	public event Action<string> FileSelected
	{
		add => Connect("file_selected", new Callable(value));
		remove => Disconnect("file_selected", new Callable(value));
	}
}
