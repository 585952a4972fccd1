using Microsoft.Xna.Framework.Graphics;

namespace Meridian.Video
{
    /// <summary>
    /// STAND-IN for the game's missing video player, which wrapped a Windows media host (its
    /// CloseInterfaces names come from there) that is not available here. It decodes nothing:
    /// every video, missing or not, plays as one blank frame that its callers take 30 times
    /// (once or twice a drawn frame) and then reports as played to its end, so the cut scenes
    /// (which wait for 10 drawn frames of video), the intro and the credits finish and the code
    /// after them runs.
    /// </summary>
    public class VideoPlayer
    {
        public VideoState currentState = VideoState.Stopped;
        public double CurrentPosition;
        Texture2D frame;
        int shown;
        public int VideoWidth = 1, VideoHeight = 1;

        public VideoPlayer(GraphicsDevice graphicsDevice)
        {
            frame = new Texture2D(graphicsDevice, 1, 1);
        }

        public Texture2D outputFrame
        {
            get
            {
                CurrentPosition = ++shown / 60.0;
                if (shown >= 30)
                    currentState = VideoState.Stopped;
                return frame;
            }
        }

        public void ChangeVideo(string path)
        {
            CurrentPosition = 0;
            shown = 0;
        }

        public void Play()
        {
            currentState = VideoState.Playing;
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
