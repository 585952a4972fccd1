// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves: the shadow settings are kept; the plain renderer draws no shadows.
namespace SynapseGaming.LightingSystem.Shadows
{
    public class BaseShadowMapManager
    {
        public int PageSize;
    }

    // The map editor uses only its default value.
    public enum ShadowType
    {
    }
}
