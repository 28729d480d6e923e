// Stands in for the Godot engine: the SignalName members that Godot's source generator writes for Blocks' [Signal] delegates.
using Godot;

public partial class Blocks
{
	public class SignalName
	{
		public static readonly StringName BlockEdit = "BlockEdit";
		public static readonly StringName BlockPick = "BlockPick";
	}
}
