/*
 * Shared base for placeable level pieces. Each subclass names its kind through GetActorType.
 * Export groups collect the animation image settings, a base bounds rectangle with separate
 * drawing and hit-area overrides, and per-side collision flags. The flags are kept separately for
 * NPCs and for players.
 */
using Godot;

[GlobalClass]
[Tool]
public abstract partial class Actor : CharacterBody2D
{
    /// <summary>
    /// Lets code find a concrete kind without type checks; Block, for example, returns
    /// ActorType.Block.
    /// </summary>
    public abstract ActorType GetActorType();

    [ExportGroup("Images")]
    [Export] public Texture2D Image { get; set; }
    [Export] public int ImageSpeed { get; set; }
    [Export] public uint ImageFrame { get; set; }
    [Export] public uint ImageFrames { get; set; }
    [Export] public uint ImageOffset { get; set; }

    [ExportGroup("Bounds")]
    [Export] public Rect2I Bounds { get; set; }

    /// <summary>
    /// BlockEditor edits these two rectangles one component at a time.
    /// </summary>
    [ExportGroup("Bounds/Overrides")]
    [Export] public Rect2I GfxBoundsOverride { get; set; }
    [Export] public Rect2I HitBoundsOverride { get; set; }

    /// <summary>
    /// Each target has eight flags: hurt and block for each of the left, top, right and bottom
    /// sides.
    /// </summary>
    [ExportGroup("Collision/Npc")]
    [Export] public bool IsNpcHurtLeft { get; set; }
    [Export] public bool IsNpcHurtTop { get; set; }
    [Export] public bool IsNpcHurtRight { get; set; }
    [Export] public bool IsNpcHurtBottom { get; set; }
    [Export] public bool IsNpcBlockLeft { get; set; }
    [Export] public bool IsNpcBlockTop { get; set; }
    [Export] public bool IsNpcBlockRight { get; set; }
    [Export] public bool IsNpcBlockBottom { get; set; }

    [ExportGroup("Collision/Player")]
    [Export] public bool IsPlayerHurtLeft { get; set; }
    [Export] public bool IsPlayerHurtTop { get; set; }
    [Export] public bool IsPlayerHurtRight { get; set; }
    [Export] public bool IsPlayerHurtBottom { get; set; }
    [Export] public bool IsPlayerBlockLeft { get; set; }
    [Export] public bool IsPlayerBlockTop { get; set; }
    [Export] public bool IsPlayerBlockRight { get; set; }
    [Export] public bool IsPlayerBlockBottom { get; set; }
}
