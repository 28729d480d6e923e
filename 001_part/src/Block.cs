/*
 * The kind of actor that reports itself as a block; all of its data comes from Actor.
 */
using Godot;

[GlobalClass]
[Tool]
public partial class Block : Actor
{
    public override ActorType GetActorType()
    {
        return ActorType.Block;
    }
}
