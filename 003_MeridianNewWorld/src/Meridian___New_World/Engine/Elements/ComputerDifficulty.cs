/*
 * Computer opponent levels from training to hard. The zero default is cd_Training.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum ComputerDifficulty
    {
        cd_Training ,
        cd_Easy,
        cd_Normal,
        cd_Hard
    }
}
