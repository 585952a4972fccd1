// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves: lights are kept as submitted; the plain renderer does not light with them.
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Shadows;

namespace SynapseGaming.LightingSystem.Lights
{
    public abstract class BaseLight
    {
        public Vector3 DiffuseColor;
        public float Intensity;
    }

    public class DirectionalLight : BaseLight
    {
        public Vector3 Direction;
        public ShadowType ShadowType;
    }

    public class AmbientLight : BaseLight
    {
    }
}
