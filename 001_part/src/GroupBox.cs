/*
 * Exposes an editor-settable caption that is written straight into the child node named "Label"
 * when that child exists; a caption set before the children are added is kept in the field alone.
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
            if (GetNodeOrNull<Label>("Label") is Label label) label.Text = text;
        }
    }
}
