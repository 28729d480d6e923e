/*
 * Exposes an editor-settable caption that is written straight into the child node named "Label",
 * so that child must exist whenever Text is set.
 */
using Godot;

[Tool]
public partial class GroupBox : PanelContainer
{
    private string text;
    [Export] public string Text
    {
        get => text;
        set
        {
            text = value;
            GetNode<Label>("Label").Text = text;
        }
    }
}
