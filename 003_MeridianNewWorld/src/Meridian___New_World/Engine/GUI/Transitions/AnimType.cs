/*
 * State of a transition animation: idle, opening or closing.
 */
namespace Meridian___New_World.Engine.GUI.Transitions
{
    public enum AnimType
    {
        Idle,
        Opening,
        Closing
    }
}
