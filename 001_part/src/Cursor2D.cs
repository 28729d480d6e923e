/*
 * A sprite that follows the mouse in world space. While the left button is held at runtime, it
 * places copies of the chosen scene into Level.
 */
using Godot;

[GlobalClass]
public partial class Cursor2D : Sprite2D
{
    public bool CanPlace { get; set; } = true;

    public PackedScene CurrentItem { get; set; }

    [Export] public Node2D Level { get; set; }

    public override void _Process(double delta)
    {
        Vector2 mousePosition = GetViewport().GetCamera2D().GetGlobalMousePosition();
        GlobalPosition = new Vector2(mousePosition.X, mousePosition.Y);

        // Placement is skipped when Level or CurrentItem is unset. The cursor still moves, because
        // its position was already updated above.
        if(Level == null || CurrentItem == null) return;
        // This check runs every frame, so holding the button adds one new instance per frame at
        // the cursor position.
        if(Input.IsMouseButtonPressed(MouseButton.Left) && CanPlace && !Engine.IsEditorHint())
        {
            Node2D item = CurrentItem.Instantiate<Node2D>();
            item.GlobalPosition = GlobalPosition;
            Level.AddChild(item);
        }
    }
}
