// Stands in for the Godot engine: canvas items, 2D nodes, sprites and rectangle physics bodies.
using System.Collections.Generic;
using System.Linq;

namespace Godot;

public partial class CanvasItem : Node
{
	public bool Visible { get; set; } = true;
	public Vector2 GetGlobalMousePosition() => GetViewport().GetMousePosition();
}

public partial class Node2D : CanvasItem
{
	public Vector2 Position { get; set; }
	public Transform2D Transform => new() { Origin = Position };

	public Vector2 GlobalPosition
	{
		get => ParentOrigin + Position;
		set => Position = value - ParentOrigin;
	}

	private Vector2 ParentOrigin => GetParent() is Node2D parent ? parent.GlobalPosition : Vector2.Zero;
}

public partial class Sprite2D : Node2D
{
	public Texture2D Texture { get; set; }
	public int Frame { get; set; }
	public int Hframes { get; set; } = 1;
	public int Vframes { get; set; } = 1;
}

public partial class CollisionShape2D : Node2D
{
	public Shape2D Shape { get; set; }
}

public partial class PhysicsBody2D : Node2D
{
	/// <summary>
	/// True when this body's rectangles, placed at from and moved by motion, overlap the rectangles
	/// of another body in the tree.
	/// </summary>
	public bool TestMove(Transform2D from, Vector2 motion)
	{
		var moved = Rects(this, from.Origin + motion).ToList();
		return GetTree().Nodes().OfType<PhysicsBody2D>().Where(b => b != this)
			.SelectMany(b => Rects(b, b.GlobalPosition))
			.Any(r => moved.Any(m => m.Min.X < r.Max.X && r.Min.X < m.Max.X && m.Min.Y < r.Max.Y && r.Min.Y < m.Max.Y));
	}

	/// <summary>A rectangle shape is centred on its collision shape's position.</summary>
	private static IEnumerable<(Vector2 Min, Vector2 Max)> Rects(PhysicsBody2D body, Vector2 origin) =>
		body.GetChildren(true).OfType<CollisionShape2D>()
			.Where(c => c.Shape is RectangleShape2D)
			.Select(c => (Centre: origin + c.Position, Half: ((RectangleShape2D)c.Shape).Size / 2))
			.Select(r => (r.Centre - r.Half, r.Centre + r.Half));
}

public partial class CharacterBody2D : PhysicsBody2D
{
	public Vector2 Velocity { get; set; }
}
