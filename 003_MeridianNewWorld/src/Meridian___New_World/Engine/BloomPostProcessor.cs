using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine
{
    /// <summary>
    /// The bloom post-processing pass, switched on and off through Visible by the PostProcessing
    /// option and around cut scenes. The renderer stand-in draws no post-processing (see
    /// stubs/SunBurn), so this component only keeps that switch and draws nothing.
    /// </summary>
    public class BloomPostProcessor : DrawableGameComponent
    {
        public BloomPostProcessor(Game game, Main aMain)
            : base(game)
        {
        }
    }
}
