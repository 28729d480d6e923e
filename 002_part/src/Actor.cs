/*
 * Defines an abstract 2D character body for Godot that also runs in the editor, drawing itself
 * from a sprite sheet and testing for collisions every frame. On ready it builds an internal
 * Sprite2D and a CollisionShape2D with a rectangle shape. Each process tick first advances the
 * animation frame and copies the texture, grid and frame into the sprite, then sizes the collider
 * and runs the movement tests. Sprite and collider are both placed from the shared Bounds
 * rectangle, which separate override rectangles can replace one axis value at a time. On a hit,
 * the subclass's GetActorType result and the exported flags choose which of the empty virtual
 * hooks run.
 */
using System;

using Godot;

[Tool, GlobalClass]
public abstract partial class Actor : CharacterBody2D {
    private float Timer { get; set; } = 0f;

    private Sprite2D    Sprite   { get; set; }
    private CollisionShape2D Collider { get; set; }

    /// <summary>
    /// Countdown to the next image change, in 60ths of a second; it is refilled from the size of
    /// ImageSpeed.
    /// </summary>
    private float _imageTimer = 0f;

    /// <summary>
    /// Raw values behind ImageFrame and ImageFrames; the getters clamp them again on every read,
    /// because the texture or bounds may change after they were set.
    /// </summary>
    private uint  _imageFrame  = 0;
    private uint  _imageFrames = 0;

    [ExportGroup("Images")]
    [Export] public Texture2D Image      { get; set; } = null;
    /// <summary>
    /// The sign picks the direction of the animation and the size picks the ticks between changes;
    /// 0 keeps the current frame.
    /// </summary>
    [Export] public int       ImageSpeed { get; set; } = 8;
    [Export] public uint ImageFrame  {
        get => Math.Clamp(_imageFrame , 0, GetFrames());
        set {
            if (_imageFrame != value) {
                // With no frames yet (a saved frame restored before ImageFrames) the value is kept
                // as is; reads still clamp it.
                _imageFrame = GetFrames() > 0 ? ( uint ) Mathf.Wrap( value, 0, GetFrames() ) : value;
            }
        }
    }
    /// <summary>
    /// The count is clamped to the cells of the texture grid, so while Image is null it is stored
    /// as 0; Image has to be set first for a nonzero count to be kept.
    /// </summary>
    [Export] public uint ImageFrames {
        get => Math.Clamp(_imageFrames, 0, GetFramesX() * GetFramesY());
        set {
            if (_imageFrames != value) {
                _imageFrames = Math.Clamp( value, 0, GetFramesX() * GetFramesY() );
            }
        }
    }
    [Export] public uint ImageOffset { get; set; } = 0;

    [ExportGroup("Bounds")]
    [Export] public Rect2I Bounds { get; set; } = new( 0, 0, 16, 16 );

    [ExportGroup("Bounds/Overrides")]
    [Export] public Rect2I GfxBoundsOverride { get; set; } = new( );
    [Export] public Rect2I HitBoundsOverride { get; set; } = new();

    [ExportGroup("Collision/Npc")]
    [Export] public bool IsNpcHurtLeft   { get; set; } = false;
    [Export] public bool IsNpcHurtTop    { get; set; } = false;
    [Export] public bool IsNpcHurtRight  { get; set; } = false;
    [Export] public bool IsNpcHurtBottom { get; set; } = false;
    [Export] public bool IsNpcBlockLeft   { get; set; } = false;
    [Export] public bool IsNpcBlockTop    { get; set; } = false;
    [Export] public bool IsNpcBlockRight  { get; set; } = false;
    [Export] public bool IsNpcBlockBottom { get; set; } = false;

    [ExportGroup("Collision/Player")]
    [Export] public bool IsPlayerHurtLeft   { get; set; } = false;
    [Export] public bool IsPlayerHurtTop    { get; set; } = false;
    [Export] public bool IsPlayerHurtRight  { get; set; } = false;
    [Export] public bool IsPlayerHurtBottom { get; set; } = false;
    [Export] public bool IsPlayerBlockLeft   { get; set; } = false;
    [Export] public bool IsPlayerBlockTop    { get; set; } = false;
    [Export] public bool IsPlayerBlockRight  { get; set; } = false;
    [Export] public bool IsPlayerBlockBottom { get; set; } = false;

    /// <summary>
    /// The sprite and collider are built here, so they exist only once the node is in the tree.
    /// </summary>
    public override void _Ready( ) {
        base._Ready();

        ReadySprite();
        ReadyCollider();
    }

    public override void _Process( double delta ) {
        base._Process( delta );

        ProcessSprite();
        ProcessCollider();
    }

    /// <summary>
    /// A sprite left by an earlier _Ready is queued for deletion before a new one is made, so
    /// running _Ready again does not stack sprites. As an internal front child it is left out of
    /// the ordinary child list.
    /// </summary>
    private void ReadySprite( ) {
        Sprite?.QueueFree();

        Sprite = new();

        AddChild( Sprite, forceReadableName: true, InternalMode.Front );
    }

    private void ReadyCollider( ) {
        Collider?.QueueFree();

        Collider = new();
        Collider.Shape = new RectangleShape2D();

        AddChild( Collider, forceReadableName: true, InternalMode.Front );
    }

    private void ProcessSprite() {
        // The timer counts in 60ths of a second, so at 60 frames per second it drops by about 1
        // per frame; ImageSpeed 8 or -8 changes the image once every 8 such ticks.
        _imageTimer -= ( float ) ( GetProcessDeltaTime() * 60d );

        // The timer refills only once it runs out, so with ImageSpeed 0 it is reset to 0 and
        // checked again every frame, but the frame never moves.
        if ( _imageTimer <= 0f ) {
            _imageTimer = Math.Abs( ImageSpeed );

            int direction = Math.Sign( ImageSpeed );

            if ( ImageSpeed != 0 ) {
                // The frame count is added so that a step back stays positive, and the ImageFrame
                // setter wraps the new value into the frame count: stepping past the last image
                // lands on the first, and stepping back from the first lands on the last.
                ImageFrame = ( uint ) ( ImageFrame + direction + GetFrames() );

                while ( direction > 0 && ImageFrame > ImageFrames ) ImageFrame -= ImageFrames;
                while ( direction < 0 && ImageFrame < 0 ) ImageFrame += ImageFrames;
            }
        }

        // The animation above still advances before _Ready has made the sprite; only the drawing
        // is skipped.
        if ( Sprite == null ) return;

        Sprite.Texture  = Image;
        Sprite.Frame    = ( int ) ImageFrame;
        // Hframes and Vframes cut the texture into the same grid that GetFramesX and GetFramesY
        // count, so Frame picks cells row by row.
        Sprite.Hframes  = ( int ) GetFramesX();
        Sprite.Vframes  = ( int ) GetFramesY();
        Sprite.Position = GetGfxBounds().Position;
    }

    private void ProcessCollider( ) {
        if ( Collider == null ) return;

        Collider.Position                   = GetHitBounds().Position;
        // Hides only the shape's drawing; the shape still takes part in collision.
        Collider.Visible                    = false;
        if ( Collider.Shape is RectangleShape2D shape ) shape.Size = GetHitBounds().Size;

        // Each side is tested on its own. On a hit, the block hook runs before the hurt hook, and
        // both run when both flags are set. An actor type other than Player or Npc gets no hook
        // calls.
        if ( TestMoveLeft() ) {
            if ( GetActorType() == ActorType.Player ) {
                if ( IsPlayerBlockLeft ) OnPlayerBlockLeft();
                if ( IsPlayerHurtLeft  ) OnPlayerHurtLeft(); 
            }
            if ( GetActorType() == ActorType.Npc ) {
                if ( IsNpcBlockLeft ) OnNpcBlockLeft();
                if ( IsNpcHurtLeft  ) OnNpcHurtLeft(); 
            }
        }
        
        if ( TestMoveTop() ) {
            if ( GetActorType() == ActorType.Player ) {
                if ( IsPlayerBlockTop ) OnPlayerBlockTop();
                if ( IsPlayerHurtTop  ) OnPlayerHurtTop(); 
            }
            if ( GetActorType() == ActorType.Npc ) {
                if ( IsNpcBlockTop ) OnNpcBlockTop();
                if ( IsNpcHurtTop  ) OnNpcHurtTop(); 
            }
        }
        
        if ( TestMoveRight() ) {
            if ( GetActorType() == ActorType.Player ) {
                if ( IsPlayerBlockRight ) OnPlayerBlockRight();
                if ( IsPlayerHurtRight  ) OnPlayerHurtRight(); 
            }
            if ( GetActorType() == ActorType.Npc ) {
                if ( IsNpcBlockRight ) OnNpcBlockRight();
                if ( IsNpcHurtRight  ) OnNpcHurtRight(); 
            }
        }
        
        if ( TestMoveBottom() ) {
            if ( GetActorType() == ActorType.Player ) {
                if ( IsPlayerBlockBottom ) OnPlayerBlockBottom();
                if ( IsPlayerHurtBottom  ) OnPlayerHurtBottom(); 
            }
            if ( GetActorType() == ActorType.Npc ) {
                if ( IsNpcBlockBottom ) OnNpcBlockBottom();
                if ( IsNpcHurtBottom  ) OnNpcHurtBottom(); 
            }
        }
    }

    /// <summary>
    /// Empty hooks for subclasses; ProcessCollider calls them at most once per side per frame.
    /// </summary>
    protected virtual void OnNpcBlockLeft () { }
    protected virtual void OnNpcHurtLeft  () { }
    protected virtual void OnNpcBlockTop    () { }
    protected virtual void OnNpcHurtTop     () { }
    protected virtual void OnNpcBlockRight  () { }
    protected virtual void OnNpcHurtRight   () { }
    protected virtual void OnNpcBlockBottom () { }
    protected virtual void OnNpcHurtBottom  () { }
    
    protected virtual void OnPlayerBlockLeft () { }
    protected virtual void OnPlayerHurtLeft  () { }
    protected virtual void OnPlayerBlockTop    () { }
    protected virtual void OnPlayerHurtTop     () { }
    protected virtual void OnPlayerBlockRight  () { }
    protected virtual void OnPlayerHurtRight   () { }
    protected virtual void OnPlayerBlockBottom () { }
    protected virtual void OnPlayerHurtBottom  () { }

    /// <summary>
    /// An override value of 0 means none, so each of the four values is replaced on its own. With
    /// Bounds (0, 0, 16, 16) and an override of (0, -8, 0, 24), the result is (0, -8, 16, 24). An
    /// override can never set a value to 0.
    /// </summary>
    public Rect2I GetGfxBounds( ) {
        Rect2I bounds = Bounds;

        if ( GfxBoundsOverride.Position.X != 0 ) bounds.Position = new( GfxBoundsOverride.Position.X, bounds.Position.Y );
        if ( GfxBoundsOverride.Position.Y != 0 ) bounds.Position = new( bounds.Position.X, GfxBoundsOverride.Position.Y );

        if ( GfxBoundsOverride.Size.X != 0 ) bounds.Size = new( GfxBoundsOverride.Size.X, bounds.Size.Y );
        if ( GfxBoundsOverride.Size.Y != 0 ) bounds.Size = new( bounds.Size.X, GfxBoundsOverride.Size.Y );

        return bounds;
    }

    /// <summary>
    /// Same rule as GetGfxBounds, so the hit box can differ from the image area in any single
    /// value.
    /// </summary>
    public Rect2I GetHitBounds( ) {
        Rect2I bounds = Bounds;

        if ( HitBoundsOverride.Position.X != 0 ) bounds.Position = new( HitBoundsOverride.Position.X, bounds.Position.Y );
        if ( HitBoundsOverride.Position.Y != 0 ) bounds.Position = new( bounds.Position.X, HitBoundsOverride.Position.Y );

        if ( HitBoundsOverride.Size.X != 0 ) bounds.Size = new( HitBoundsOverride.Size.X, bounds.Size.Y );
        if ( HitBoundsOverride.Size.Y != 0 ) bounds.Size = new( bounds.Size.X, HitBoundsOverride.Size.Y );

        return bounds;
    }

    /// <summary>
    /// The smaller of the frame count and the number of cells in the grid, so the animation never
    /// asks for a cell the texture lacks.
    /// </summary>
    public uint GetFrames () => ( uint ) Mathf.Min( ImageFrames, GetFramesX() * GetFramesY() );
    /// <summary>
    /// Integer division drops partial cells: a 64 by 40 texture with 16 by 16 graphic bounds gives
    /// 4 columns and 2 rows, so 8 cells.
    /// </summary>
    public uint GetFramesX() => Image == null ? 0 : ( uint ) ( Image.GetSize().X / GetGfxBounds().Size.X );
    public uint GetFramesY() => Image == null ? 0 : ( uint ) ( Image.GetSize().Y / GetGfxBounds().Size.Y );

    /// <summary>
    /// The || stops at the first side that hits, so later sides are not queried.
    /// </summary>
    public bool TestMove     () => TestMoveLeft() || TestMoveTop() || TestMoveRight() || TestMoveBottom();
    /// <summary>
    /// Each side first checks the sign of one velocity part and only then asks the physics engine
    /// whether moving by the whole Velocity from the current Transform would collide. A zero part
    /// returns false without a physics query.
    /// </summary>
    public bool TestMoveLeft () => Velocity.X >  0 && TestMove( Transform, Velocity );
    public bool TestMoveTop    () => Velocity.Y >  0 && TestMove( Transform, Velocity );
    public bool TestMoveRight  () => Velocity.X <  0 && TestMove( Transform, Velocity );
    public bool TestMoveBottom () => Velocity.Y <  0 && TestMove( Transform, Velocity );

    /// <summary>
    /// Decides whether the Player hooks, the Npc hooks or neither run in ProcessCollider.
    /// </summary>
    public abstract ActorType GetActorType( );
}
