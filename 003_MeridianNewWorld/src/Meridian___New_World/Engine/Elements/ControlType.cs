/*
 * Who controls a player slot. The zero default is ct_Player.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum ControlType
    {
        ct_Player,
        ct_Computer,
        ct_Disabled,
        ct_Neutral,
        ct_Remote
    }
}
