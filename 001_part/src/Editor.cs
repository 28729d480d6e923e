using Godot;

[Tool]
public partial class Editor : VBoxContainer
{

}
