/*
 * Window whose input handlers write edits straight into the exported Block's animation and bounds
 * settings. Each handler receives a float from a numeric control and rounds it to the nearest
 * integer before storing it. The bounds handlers come in eight pairs, graphics and hit area
 * crossed with offset and size, crossed with X and Y. Each one changes exactly one component and
 * keeps the other three.
 */
using Godot;

public partial class BlockEditor : Window
{
    [Export] public Block Block { get; set; }

    public void _ImageButtonPressed()
    {
    }

    /// <summary>
    /// The rounded value replaces ImageSpeed whole, so 2.7 becomes 3.
    /// </summary>
    public void _ImageSpeedChanged(float value)
    {
        Block.ImageSpeed = Mathf.RoundToInt(value);
    }

    public void _ImageFramesChanged(float value)
    {
        // The value is rounded first and then cast to uint, so 5.4 becomes 5.
        Block.ImageFrames = (uint)Mathf.RoundToInt(value);
    }

    /// <summary>
    /// Rect2I is a struct, so changing Position.X in place on the property's returned copy would
    /// not compile. The whole rectangle is rebuilt instead, with the other three components copied
    /// from the current value. Offsets map to Position and sizes map to Size.
    /// </summary>
    public void _GfxOffsetXChanged(float value)
    {
        Block.GfxBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Mathf.RoundToInt(value),
                Block.GfxBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Block.GfxBoundsOverride.Size.X,
                Block.GfxBoundsOverride.Size.Y
            )
        };
    }

    public void _GfxOffsetYChanged(float value)
    {
        Block.GfxBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.GfxBoundsOverride.Position.X,
                Mathf.RoundToInt(value)
            ),

            Size = new Vector2I(
                Block.GfxBoundsOverride.Size.X,
                Block.GfxBoundsOverride.Size.Y
            )
        };
    }

    public void _GfxSizeXChanged(float value)
    {
        Block.GfxBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.GfxBoundsOverride.Position.X,
                Block.GfxBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Mathf.RoundToInt(value),
                Block.GfxBoundsOverride.Size.Y
            )
        };
    }

    /// <summary>
    /// Example: for bounds at (0,0) with size 32x32, an input of 47.6 gives size 32x48 and leaves
    /// the position at (0,0).
    /// </summary>
    public void _GfxSizeYChanged(float value)
    {
        Block.GfxBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.GfxBoundsOverride.Position.X,
                Block.GfxBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Block.GfxBoundsOverride.Size.X,
                Mathf.RoundToInt(value)
            )
        };
    }

    /// <summary>
    /// These four handlers work the same way as the graphics ones but target HitBoundsOverride, so
    /// hit and draw rectangles can be tuned separately.
    /// </summary>
    public void _HitOffsetXChanged(float value)
    {
        Block.HitBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Mathf.RoundToInt(value),
                Block.HitBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Block.HitBoundsOverride.Size.X,
                Block.HitBoundsOverride.Size.Y
            )
        };
    }

    public void _HitOffsetYChanged(float value)
    {
        Block.HitBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.HitBoundsOverride.Position.X,
                Mathf.RoundToInt(value)
            ),

            Size = new Vector2I(
                Block.HitBoundsOverride.Size.X,
                Block.HitBoundsOverride.Size.Y
            )
        };
    }

    public void _HitSizeXChanged(float value)
    {
        Block.HitBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.HitBoundsOverride.Position.X,
                Block.HitBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Mathf.RoundToInt(value),
                Block.HitBoundsOverride.Size.Y
            )
        };
    }

    public void _HitSizeYChanged(float value)
    {
        Block.HitBoundsOverride = new Rect2I
        {
            Position = new Vector2I(
                Block.HitBoundsOverride.Position.X,
                Block.HitBoundsOverride.Position.Y
            ),

            Size = new Vector2I(
                Block.HitBoundsOverride.Size.X,
                Mathf.RoundToInt(value)
            )
        };
    }
}
