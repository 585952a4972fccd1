/*
 * Camera modes: default, play, rewind, pause or free.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Screens.Menu
{
    public enum CameraState
    {
        Default,
        Play,
        Rewind,
        Pause,
        Free
    }
}
