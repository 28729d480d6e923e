/// <summary>
/// Lists six kinds of actor, from Player through Liquid.
/// </summary>
public enum ActorType
{
    Player,
    Block,
    Bgo,
    Npc,
    Warp,
    Liquid
}
