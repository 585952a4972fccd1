/*
 * Two 2D sheet effects: DesertStorm (0) and Snow (1).
 */
namespace Meridian___New_World.Engine.Particles
{
    public enum SheetEffectType2D
    {
        DesertStorm,
        Snow
    }
}
