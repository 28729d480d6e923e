/*
 * Shows an optional caption on a panel: Text reads and writes the Label at Control/Label and hides
 * that label whenever its text is empty.
 */
using Godot;
using System;

[Tool]
public partial class GroupBox : PanelContainer
{
	private const string LABEL_PATH = "Control/Label"; // Default Group box is a label and a control

	[Export]
	public string Text
	{
		get
		{
			if (GetNode<Label>(LABEL_PATH) is Label label)
			{
				return label.Text;
			}
			return String.Empty;
		}
		set
		{
			if (GetNode<Label>(LABEL_PATH) is Label label
				&& value != label.Text)
			{
				label.Text = value;
				label.Visible = label.Text != String.Empty;
			}
		}
	}
}
