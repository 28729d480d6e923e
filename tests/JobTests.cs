/*
 * Tests that drive the scene Start builds only through Start.Run command lines, then read nodes
 * found by path from the root. Run fails a test when any command prints anything, because every
 * command that succeeds prints an empty string. EditNewBlock brings a new block into the block
 * editor with a sheet chosen through the file dialog, and several tests start from it.
 */
using System;
using System.IO;
using System.Linq;
using Godot;
using Xunit;

// The engine's input and the ItemBoxes' button group are shared by every scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test drives the scene that the start builds, with the start's commands.</summary>
public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance, and so a new tree, for each test.
	/// </summary>
	private readonly Start _start = new();

	private void Run(params string[] lines)
	{
		foreach (var line in lines) Assert.Equal("", _start.Run(line));
	}

	private T Node<T>(string path) where T : class => _start.Tree.Root.GetNode<T>(path);
	private Blocks Blocks => Node<Blocks>("Editor/Blocks");
	private Node Container => Blocks.BlockContainer;
	private static Sprite2D Sprite(Actor actor) => actor.GetChild<Sprite2D>(0, true);
	private static CollisionShape2D Collider(Actor actor) => actor.GetChild<CollisionShape2D>(1, true);

	private Block EditNewBlock(string sheet)
	{
		// Edit hands the new block to the block editor, and choose answers the dialog that
		// ImageButton opens; the sheet must sit in data beside the test build.
		Run("press Editor/Blocks/Add", "press Editor/Blocks/Edit", "press BlockEditor/Image/ImageButton",
			"choose " + Path.Combine(AppContext.BaseDirectory, "data", sheet));
		return Blocks.Block;
	}

	[Fact]
	public void AnimationStepsForwardWrapsHoldsAndStepsBack()
	{
		var block = EditNewBlock("sheet64x32.png");
		Run("value BlockEditor/Image/ImageFrames 8", "value BlockEditor/Image/ImageSpeed 1", "frames 1");
		// The 64x32 sheet cut 4 by 2 gives 16-pixel cells.
		Assert.Equal((1, 4, 2), (Sprite(block).Frame, Sprite(block).Hframes, Sprite(block).Vframes));
		// Six frames reach 7, the last of eight, and one more wraps to 0.
		Run("frames 6");
		Assert.Equal(7, Sprite(block).Frame);
		Run("frames 1");
		Assert.Equal(0, Sprite(block).Frame);
		Run("value BlockEditor/Image/ImageSpeed 0", "frames 3");
		Assert.Equal(0, Sprite(block).Frame);
		Run("value BlockEditor/Image/ImageSpeed -1", "frames 1");
		Assert.Equal(7, Sprite(block).Frame);
		// Eight frames at speed -8 take 7 only to 6, yet the next frame gives 5.
		Run("value BlockEditor/Image/ImageSpeed -8", "frames 1", "frames 7");
		Assert.Equal(6, Sprite(block).Frame);
		Run("frames 1");
		Assert.Equal(5, Sprite(block).Frame);
	}

	[Fact]
	public void BoundsOverridesCutTheSheetAndSizeTheCollider()
	{
		var block = EditNewBlock("sheet64x32.png");
		// GfxSizeX 32 leaves 2 columns of the 64-pixel sheet, and GfxOffsetY 3 shifts the sprite
		// to (0, 3).
		Run("value BlockEditor/Graphics/GfxSizeX 32", "value BlockEditor/Graphics/GfxOffsetY 3",
			"value BlockEditor/Hit/HitSizeX 8", "value BlockEditor/Hit/HitSizeY 8", "value BlockEditor/Hit/HitOffsetX 4", "frames 1");
		Assert.Equal((2, 2, new Vector2(0, 3)), (Sprite(block).Hframes, Sprite(block).Vframes, Sprite(block).Position));
		Assert.Equal(new Vector2(8, 8), ((RectangleShape2D)Collider(block).Shape).Size);
		Assert.Equal(new Vector2(4, 0), Collider(block).Position);
		// A zero override keeps the value from Bounds.
		Run("value BlockEditor/Hit/HitSizeX 0", "frames 1");
		// The width falls back to 16 while the height override of 8 stays.
		Assert.Equal(new Vector2(16, 8), ((RectangleShape2D)Collider(block).Shape).Size);
	}

	[Fact]
	public void MoveTestsReportOnlyTheSideOfTheVelocity()
	{
		// Places the picked block at (100, 100) and (116, 100), so Block and Block2 sit 16 pixels
		// apart in a row.
		Run("press Editor/Blocks/Add", "press Editor/Blocks/BlockContainer/ItemBox",
			"mouse 100 100", "left down", "frames 1", "left up", "mouse 116 100", "left down", "frames 1", "left up", "frames 1");
		var left = Node<Block>("Level/Block");
		var right = Node<Block>("Level/Block2");
		left.Velocity = new Vector2(1, 0);
		Assert.True(left.TestMoveLeft());
		Assert.False(left.TestMoveRight() || left.TestMoveTop() || left.TestMoveBottom());
		left.Velocity = new Vector2(-1, 1);
		// Moving left and down by a pixel takes it away from Block2.
		Assert.False(left.TestMove());
		right.Velocity = new Vector2(-1, 0);
		Assert.True(right.TestMoveRight());
	}

	[Fact]
	public void GroupBoxCaptionsItsPanelAndHidesAnEmptyCaption()
	{
		var group = Node<GroupBox>("BlockEditor/Hit");
		var label = Node<Label>("BlockEditor/Hit/Control/Label");
		Assert.Equal(("Hit", true), (group.Text, label.Visible));
		group.Text = "";
		Assert.Equal(("", false), (group.Text, label.Visible));
		group.Text = "Collision";
		Assert.Equal(("Collision", true), (label.Text, label.Visible));
	}

	[Fact]
	public void ItemBoxesHoldTheirActorAtTheOffsetAndOnlyOneStaysPressed()
	{
		Run("press Editor/Blocks/Add", "press Editor/Blocks/Add");
		var first = Container.GetChild<ItemBox>(0);
		var second = Container.GetChild<ItemBox>(1);
		first.Offset = new Vector2I(4, 2);
		Assert.Same(first, first.GetActor<Block>().GetParent());
		Assert.Equal(new Vector2(4, 2), first.GetActor<Block>().Position);
		// A second press on ItemBox2 keeps it pressed, and Blocks.Block follows the pressed box.
		Run("press Editor/Blocks/BlockContainer/ItemBox", "press Editor/Blocks/BlockContainer/ItemBox2",
			"press Editor/Blocks/BlockContainer/ItemBox2");
		Assert.Equal((false, true), (first.ButtonPressed, second.ButtonPressed));
		Assert.Same(second.GetActor<Block>(), Blocks.Block);
	}

	[Fact]
	public void BlockEditorEditsTheBlockItIsGivenAndIgnoresEditsWithoutOne()
	{
		// With no block given, these do nothing, so no file dialog is added.
		Run("value BlockEditor/Image/ImageSpeed 5", "press BlockEditor/Image/ImageButton");
		Assert.Empty(Node<Node>("BlockEditor").GetChildren().OfType<FileDialog>());
		var block = EditNewBlock("sheet64x32.png");
		var editor = Node<BlockEditor>("BlockEditor");
		Assert.Equal((true, block, new Vector2(64, 32)), (editor.Visible, editor.Block, block.Image.GetSize()));
		Assert.Equal(8, block.ImageSpeed);
		Run("value BlockEditor/Image/ImageSpeed 2.9", "value BlockEditor/Image/ImageFrames 10",
			"value BlockEditor/Graphics/GfxOffsetX 1", "value BlockEditor/Graphics/GfxOffsetY 2",
			"value BlockEditor/Graphics/GfxSizeX 3", "value BlockEditor/Graphics/GfxSizeY 4",
			"value BlockEditor/Hit/HitOffsetX 5", "value BlockEditor/Hit/HitOffsetY 6",
			"value BlockEditor/Hit/HitSizeX 7", "value BlockEditor/Hit/HitSizeY 8");
		// Speed 2.9 is held as 2, and a request for 10 frames is held as 8.
		Assert.Equal((2, 8u), (block.ImageSpeed, block.ImageFrames));
		Assert.Equal(new Rect2I(1, 2, 3, 4), block.GfxBoundsOverride);
		Assert.Equal(new Rect2I(5, 6, 7, 8), block.HitBoundsOverride);
	}

	[Fact]
	public void BlocksAddAndRemoveBoxes()
	{
		Run("press Editor/Blocks/Add", "press Editor/Blocks/Add", "press Editor/Blocks/Add");
		var third = Container.GetChild<ItemBox>(2);
		Assert.Same(third.GetActor<Block>(), Blocks.Block);
		Run("press Editor/Blocks/Remove");
		// Remove takes out the current box at once, with no frame run, and clears Blocks.Block.
		Assert.Equal((2, null), (Container.GetChildCount(), Blocks.Block));
		Assert.DoesNotContain(third, Container.GetChildren());
		Run("press Editor/Blocks/Remove");
		Assert.Equal("ItemBox", Container.GetChild(0).Name);
		// With no box left, Remove still prints nothing.
		Run("press Editor/Blocks/Remove", "press Editor/Blocks/Remove");
		Assert.Equal(0, Container.GetChildCount());
	}

	[Fact]
	public void PickedBlockIsPlacedWhileTheLeftButtonIsHeld()
	{
		Run("mouse 40 24", "left down", "frames 2", "left up");
		Assert.Empty(Node<Node>("Level").GetChildren());
		// The mouse stays at (40, 24), and the second box's block, edited to speed 3, is the one
		// picked.
		Run("press Editor/Blocks/Add", "press Editor/Blocks/Add", "press Editor/Blocks/Edit", "value BlockEditor/Image/ImageSpeed 3",
			"press Editor/Blocks/BlockContainer/ItemBox2", "left down", "frames 3", "left up", "frames 2");
		var placed = Node<Node>("Level").GetChildren().Cast<Block>().ToList();
		// Three held frames give three blocks, and the frames after release add none.
		Assert.Equal(3, placed.Count);
		Assert.All(placed, b => Assert.Equal((new Vector2(40, 24), 3), (b.GlobalPosition, b.ImageSpeed)));
	}
}
