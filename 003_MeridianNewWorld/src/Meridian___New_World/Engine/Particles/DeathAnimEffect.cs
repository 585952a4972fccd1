/*
 * Data holder for one death effect: scene object, animation controller, animated-model flag,
 * transform floats and an active flag. It has no behaviour of its own.
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using SgMotion.Controllers;

namespace Meridian___New_World.Engine.Particles
{
    public class DeathAnimEffect
    {
        public SceneObject obj;
        public AnimationController AnimControl;
        public bool UsesAnimatedModel;
        public float Rot, LvlY, Scale, RotY;
        public bool IsActive;
    }
}
