/*
 * Moves to the mouse every frame and, while the mb_left action is held, placing is allowed and a
 * block was picked, adds a new copy of that block to Level there.
 */
using Godot;

[GlobalClass]
public partial class Cursor2D : Sprite2D
{
   [Export]
   public Node2D Level { get; set; }

   public bool CanPlace { get; set; } = true;
   public PackedScene CurrentItem { get; set; }

   public void _BlockPicked(Block block) {
      CurrentItem = new PackedScene();
      // Packing stores the picked block as a scene, so each placement instantiates a fresh copy.
      CurrentItem.Pack(block);
   }

   public override void _Process(double delta) {
      base._Process(delta);

      GlobalPosition = GetGlobalMousePosition();

      if (CurrentItem == null || !CanPlace || !Input.IsActionPressed("mb_left")) {
         return;
      }

      Node2D node = CurrentItem.Instantiate<Node2D>();
      if (node == null) {
         return;
      }

      node.GlobalPosition = GlobalPosition;
      Level.AddChild(node);
   }
}
