/*
 * Toggle button that shows a preview Actor chosen by Type and placed at Offset; because every box
 * joins one shared ButtonGroup, only one box can be pressed at a time.
 */
using Godot;
using System;

[GlobalClass]
[Tool]
public partial class ItemBox : Button
{
   public static readonly ButtonGroup DefaultButtonGroup = new();

   private Actor _actor;

   private ActorType _type;
   [Export]
   public ActorType Type
   {
      get => _type;
      set
      {
         if (_type == value)
         {
            return;
         }
         _type = value;
         // Frees the previous preview first; only Block creates a new actor, and every other type
         // leaves none.
         _actor?.QueueFree();
         _actor = _type switch
         {
            ActorType.Block => new Block(),
            ActorType.Player => null,
            ActorType.Bgo => null,
            ActorType.Npc => null,
            ActorType.Warp => null,
            ActorType.Liquid => null,
            _ => null,
         };
         if (_actor != null)
         {
            // Applying Offset here means Type and Offset can be set in either order.
            _actor.Position = Offset;
            AddChild(_actor);
         }
      }
   }
   private Vector2I _offset;
   [Export]
   public Vector2I Offset
   {
      get => _offset;
      set
      {
         if (_offset != value)
         {
            _offset = value;
            if (_actor != null)
            {
               _actor.Position = _offset;
            }
         }
      }
   }

   public override void _Ready()
   {
      base._Ready();
      ButtonGroup = DefaultButtonGroup;
      ToggleMode = true;
   }

   public T GetActor<T>() where T : Actor
   {
      // Gives null when there is no preview or it is not a T.
      return _actor as T;
   }
}
