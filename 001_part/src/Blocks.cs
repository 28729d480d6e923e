/*
 * Editor panel that relays pick and edit requests for one exported Block as signals, and grows or
 * shrinks a list of ItemBox buttons held in BlockContainer.
 */
using Godot;

public partial class Blocks : TabContainer
{
    #region Signals

    [Signal]
    public delegate void BlockPickEventHandler(Block block);

    [Signal]
    public delegate void BlockEditEventHandler(Block block);

    #endregion

    #region Exports

    [Export] public Control BlockContainer { get; set; }
    [Export] public Block Block { get; set; }

    #endregion

    #region Callbacks

    /// <summary>
    /// Both signals carry the same exported Block, so listeners get whatever instance is assigned
    /// at the time of the press.
    /// </summary>
    public void _PickBlock()
    {
        EmitSignal(SignalName.BlockPick, Block);
    }

    public void _EditBlock()
    {
        EmitSignal(SignalName.BlockEdit, Block);
    }

    public void _AddPressed()
    {
        ItemBox itemBox = new ItemBox();
        BlockContainer.AddChild(itemBox);
    }

    public void _RemovePressed()
    {
        // Returns early on an empty container; otherwise index -1 selects the last child, so
        // removal runs newest first.
        if(BlockContainer.GetChildCount() == 0) return;
        ItemBox itemBox = BlockContainer.GetChild<ItemBox>(-1);
        itemBox.QueueFree();
    }

    #endregion
}
