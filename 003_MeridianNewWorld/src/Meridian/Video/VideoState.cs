/*
 * Playback states for video: playing, paused or stopped.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Meridian.Video
{
    public enum VideoState
    {
        Playing,
        Paused,
        Stopped
    }
}
