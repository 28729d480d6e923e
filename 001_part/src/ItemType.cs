/*
 * Kinds of placeable item; Block is currently the only member.
 */
using Godot;

public enum ItemType
{
    Block
}
