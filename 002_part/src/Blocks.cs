using Godot;
using System;

public partial class Blocks : TabContainer
{
	[Signal]
	public delegate void BlockEditEventHandler(Block block);

	[Signal]
	public delegate void BlockPickEventHandler(Block block);

	[Export]
	public Control BlockContainer { get; set; }

	[Export]
	public Block Block { get; set; }

	/// <summary>
	/// Picks a block from the screen and allows
	/// the editor to edit it's properties
	/// </summary>
	public void _PickBlock()
	{
		// Block is replaced only when the focus owner is an ItemBox; otherwise the previous Block
		// stays. BlockPick then carries that Block.
		if (GetViewport().GuiGetFocusOwner() is ItemBox ib)
		{
			Block = ib.GetActor<Block>();
		}

		EmitSignal(SignalName.BlockPick, Block);
	}

	public void _EditBlock()
	{
		EmitSignal(SignalName.BlockEdit, Block);
	}

	public void _AddPressed()
	{
		var itemBox = new ItemBox()
		{
			Type = ActorType.Block,
		};

		itemBox.Pressed += _PickBlock;
		Block = itemBox.GetActor<Block>();
		// With no container set, the box is never added to the tree, though Block still points at
		// its actor.
		BlockContainer?.AddChild(itemBox);
	}

	public void _RemovePressed()
	{
		// A selected block's ItemBox is removed and freed and the selection cleared; only with none
		// selected is the last child of the container removed and freed.
		if (Block is not null)
		{
			BlockContainer?.RemoveChild(Block.GetParent());
			Block.GetParent().QueueFree();
			Block = null;
		}
		else if (BlockContainer is not null)
		{
			if (BlockContainer.GetChildCount() > 0)
			{
				BlockContainer.GetChild(BlockContainer.GetChildCount() - 1).QueueFree();
				BlockContainer.RemoveChild(
					BlockContainer.GetChild(
						BlockContainer.GetChildCount() - 1)
					);
			}
		}
	}
}
