using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World;

namespace Meridian.Video
{
    /// <summary>
    /// STAND-IN for the game's missing credits player, which played the credits video through a
    /// Windows media host that is not available here. It decodes nothing: Play reports the
    /// credits as played to their end at once (currentState stays Stopped), so the code waiting
    /// for them goes on.
    /// </summary>
    public class CreditsPlayer
    {
        public MediaState currentState = MediaState.Stopped;

        public CreditsPlayer(Game game, Main aMain)
        {
        }

        public void Play()
        {
            currentState = MediaState.Stopped;
        }
    }
}
