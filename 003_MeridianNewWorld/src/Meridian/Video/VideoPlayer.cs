using Microsoft.Xna.Framework.Graphics;

namespace Meridian.Video
{
    /// <summary>
    /// STAND-IN for the game's missing video player, which wrapped a Windows media host (its
    /// CloseInterfaces names come from there) that is not available here. It decodes nothing:
    /// every video, missing or not, reports as played to its end as soon as Play is called, so
    /// the cut scenes and the intro finish at once and the code after them runs. No frame is
    /// ever produced (outputFrame stays null, the size stays 0 by 0).
    /// </summary>
    public class VideoPlayer
    {
        public VideoState currentState = VideoState.Stopped;
        public double CurrentPosition;
        public Texture2D outputFrame;
        public int VideoWidth, VideoHeight;

        public VideoPlayer(GraphicsDevice graphicsDevice)
        {
        }

        public void ChangeVideo(string path)
        {
            CurrentPosition = 0;
        }

        public void Play()
        {
            currentState = VideoState.Stopped;
        }

        public void Stop()
        {
            currentState = VideoState.Stopped;
        }

        public void Update()
        {
        }

        public void CloseInterfaces()
        {
        }
    }
}
