/*
 * Carries the state of one projectile: texture, world matrix, positions, target, movement curve,
 * damage, owner and the flags that set its kind. InitCurves must run before CreateAmmo, which
 * clears the curve it makes. CreateAmmo then loads the texture through the game's content manager
 * and sets the world matrix, scale, damage and owner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using Meridian___New_World.Engine.Elements;
using Engine.Audio;

namespace Meridian___New_World.Engine.Particles
{
    public class TAmmo
    {
        public Texture2D aTexture;
        public Matrix World;
        public bool Visible;
        public Vector3 OriginalPosition;
        public Vector3 Position;
        public Vector3 TargetPosition;

        public Vector3 LastPos;

        public Vector3 BombForward;

        public Curve3D MovementCurve;
        public int TargetID;

        public int Damage;
        public int Player;

        public int Delay;

        public int ParticleAddType;

        public Quaternion Rotation;

        public int ShooterID;

        public int FreezeAt;


        public float Scale;

        public bool IsBomb = false;
        public bool Splash = false;

        public bool AlphaBlend = false;
        public bool Rocket = false;
        public bool IsPlasma = false;
        public bool IsRail = false;

        public float AmmoSpeed;

        public bool WasDisposed;
        public bool IsActive = false;

        public float CurveTime;

        public Particle_Module WeaponParticle;

        public SoundEffectName Snd;

        public void InitCurves()
        {
            MovementCurve = new Curve3D();
            MovementCurve.InitCurves();
        }

        /// <summary>
        /// Only the fields set here are reset; flags such as IsBomb, Rocket or Splash and the
        /// positions keep whatever an earlier use of the instance left.
        /// </summary>
        public void CreateAmmo(Game g, string WeaponTex,
            Matrix aWorld, float aScale, bool Additive, int aDamage, int Owner)
        {
            aTexture = g.Content.Load<Texture2D>(WeaponTex);
            World = aWorld;
            Scale = aScale;
            ParticleAddType = 0;
            WasDisposed = false;
            Damage = aDamage;
            Player = Owner;

            ThisGame = g;

            // Throws a NullReferenceException if InitCurves has not been called first.
            MovementCurve.ClearCurves();
        }

        Game ThisGame;

    }
}
