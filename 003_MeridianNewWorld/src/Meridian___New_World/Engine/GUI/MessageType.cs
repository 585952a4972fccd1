/*
 * Message categories. mNone is 0 and is the default.
 */
namespace Meridian___New_World.Engine.GUI
{
    public enum MessageType
    {
        mNone,
        mWarning,
        mInformation,
        mAchievement,
        mPlayerDefeated
    }
}
