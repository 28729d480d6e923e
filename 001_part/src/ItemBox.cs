/*
 * Button for choosing one actor, with an editor-settable actor type and offset. All instances can
 * share the single static button group.
 */
using Godot;

[GlobalClass]
[Tool]
public partial class ItemBox : Button
{
    public static readonly ButtonGroup DefaultButtonGroup = new ButtonGroup();

    private Actor _actor;
    private ActorType _type;
    private Vector2I _offset;

    [Export] public ActorType Type
    {
        get => _type;
        set
        {
            _type = value;
        }
    }

    [Export] public Vector2I Offset
    {
        get => _offset;
        set
        {
            _offset = value;
        }
    }

    public override void _Ready()
    {
    }

    /// <summary>
    /// Uses an "as" cast, so it returns null when no actor is stored or the stored actor is not of
    /// type T.
    /// </summary>
    public T GetActor<T>() where T : Actor
    {
        return _actor as T;
    }
}
