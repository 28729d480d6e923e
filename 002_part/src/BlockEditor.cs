/*
 * Edits one Block's image, animation values and two rectangle overrides from a window.
 * _BlockEdited stores the block and shows the window, and every other handler does nothing until a
 * block has been set. Each numeric handler truncates its float to an integer and rebuilds the
 * whole Rect2I with just one component replaced, keeping the other three from the current
 * override.
 */
using Godot;

/// <summary>
/// Allows user to modify Block.GFX and Hit boxes
/// </summary>
public partial class BlockEditor : Window
{
	[Export]
	public Block Block { get; set; }

	public void _BlockEdited(Block block)
	{
		Block = block;
		Show();
	}

	/// <summary>
	/// Opens a dialog for one PNG file; the chosen file becomes the block's image.
	/// </summary>
	public void _ImageButtonPressed()
	{
		if (Block != null)
		{
			// The dialog browses the real filesystem rather than only project resources and lets
			// the user pick a single .png file.
			var dialog = new FileDialog
			{
				FileMode = FileDialog.FileModeEnum.OpenFile,
				Access = FileDialog.AccessEnum.Filesystem,
				Filters = new[] { "*.png ; PNG Images" },
			};
			// The handler loads the chosen file as the block's texture, then frees the dialog.
			dialog.FileSelected += path =>
			{
				Block.Image = ImageTexture.CreateFromImage(Image.LoadFromFile(path));
				dialog.QueueFree();
			};
			AddChild(dialog);
			dialog.PopupCentered();
		}
	}

	public void _ImageSpeedChanged(float value)
	{
		if (Block != null)
		{
			// The cast truncates toward zero, so a value of 2.9 becomes 2.
			Block.ImageSpeed = (int)value;
		}
	}

	public void _ImageFramesChanged(float value)
	{
		if (Block != null)
		{
			Block.ImageFrames = (uint)value;
		}
	}

	public void _GfxOffsetXChanged(float value)
	{
		if (Block != null)
		{
			// For example, an override of (0, 0, 16, 16) and a value of 4.7 gives (4, 0, 16, 16).
			Block.GfxBoundsOverride = new Rect2I((int)value, Block.GfxBoundsOverride.Position.Y, Block.GfxBoundsOverride.Size.X, Block.GfxBoundsOverride.Size.Y);
		}
	}

	public void _GfxOffsetYChanged(float value)
	{
		if (Block != null)
		{
			Block.GfxBoundsOverride = new Rect2I(Block.GfxBoundsOverride.Position.X, (int)value, Block.GfxBoundsOverride.Size.X, Block.GfxBoundsOverride.Size.Y);
		}
	}

	public void _GfxSizeXChanged(float value)
	{
		if (Block != null)
		{
			Block.GfxBoundsOverride = new Rect2I(Block.GfxBoundsOverride.Position.X, Block.GfxBoundsOverride.Position.Y, (int)value, Block.GfxBoundsOverride.Size.Y);
		}
	}

	public void _GfxSizeYChanged(float value)
	{
		if (Block != null)
		{
			Block.GfxBoundsOverride = new Rect2I(Block.GfxBoundsOverride.Position.X, Block.GfxBoundsOverride.Position.Y, Block.GfxBoundsOverride.Size.X, (int)value);
		}
	}

	public void _HitOffsetXChanged(float value)
	{
		if (Block != null)
		{
			Block.HitBoundsOverride = new Rect2I((int)value, Block.HitBoundsOverride.Position.Y, Block.HitBoundsOverride.Size.X, Block.HitBoundsOverride.Size.Y);
		}
	}

	public void _HitOffsetYChanged(float value)
	{
		if (Block != null)
		{
			Block.HitBoundsOverride = new Rect2I(Block.HitBoundsOverride.Position.X, (int)value, Block.HitBoundsOverride.Size.X, Block.HitBoundsOverride.Size.Y);
		}
	}

	public void _HitSizeXChanged(float value)
	{
		if (Block != null)
		{
			Block.HitBoundsOverride = new Rect2I(Block.HitBoundsOverride.Position.X, Block.HitBoundsOverride.Position.Y, (int)value, Block.HitBoundsOverride.Size.Y);
		}
	}

	public void _HitSizeYChanged(float value)
	{
		if (Block != null)
		{
			Block.HitBoundsOverride = new Rect2I(Block.HitBoundsOverride.Position.X, Block.HitBoundsOverride.Position.Y, Block.HitBoundsOverride.Size.X, (int)value);
		}
	}
}
