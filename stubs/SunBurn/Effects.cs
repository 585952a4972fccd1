// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves: its effects are MonoGame BasicEffects, with the members the code sets. Maps that
// only lighting would use (normal, specular, emissive) are kept but not drawn.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace SynapseGaming.LightingSystem.Effects
{
    public class SunBurnBasicEffect : BasicEffect
    {
        public SunBurnBasicEffect(GraphicsDevice device) : base(device)
        {
        }
    }

    // A material effect loaded as content. The code sets its values by name through Parameters:
    // "Diffuse" is the texture drawn, the others are kept.
    public class SasEffect : BasicEffect
    {
        public bool DoubleSided;
        public TransparencyMode TransparencyMode;
        public new readonly SasEffectParameterCollection Parameters;

        internal SasEffect(GraphicsDevice device) : base(device)
        {
            Parameters = new SasEffectParameterCollection(this);
        }
    }

    public class SasEffectParameterCollection
    {
        private readonly SasEffect effect;
        private readonly Dictionary<string, SasEffectParameter> parameters = new Dictionary<string, SasEffectParameter>();

        internal SasEffectParameterCollection(SasEffect effect)
        {
            this.effect = effect;
        }

        public SasEffectParameter this[string name]
        {
            get
            {
                SasEffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new SasEffectParameter(effect, name);
                    parameters.Add(name, parameter);
                }
                return parameter;
            }
        }
    }

    public class SasEffectParameter
    {
        private readonly SasEffect effect;
        private readonly string name;
        internal Texture2D Value;

        internal SasEffectParameter(SasEffect effect, string name)
        {
            this.effect = effect;
            this.name = name;
        }

        public void SetValue(Texture2D value)
        {
            Value = value;
            if (name == "Diffuse")
            {
                effect.Texture = value;
                effect.TextureEnabled = value != null;
            }
        }
    }
}

namespace SynapseGaming.LightingSystem.Effects.Forward
{
    // The forward-rendering material: the diffuse map is the texture drawn.
    public class LightingEffect : BasicEffect
    {
        private Texture2D diffuseMap;

        public Texture2D NormalMapTexture;
        public Texture2D EmissiveMapTexture;
        public Texture2D SpecularColorMapTexture;
        public float SpecularAmount;
        public float TransparencyAmount;
        public bool DoubleSided;
        public TransparencyMode TransparencyMode;

        public LightingEffect(GraphicsDevice device) : base(device)
        {
        }

        protected LightingEffect(LightingEffect cloneSource) : base(cloneSource)
        {
            diffuseMap = cloneSource.diffuseMap;
            NormalMapTexture = cloneSource.NormalMapTexture;
            EmissiveMapTexture = cloneSource.EmissiveMapTexture;
            SpecularColorMapTexture = cloneSource.SpecularColorMapTexture;
            SpecularAmount = cloneSource.SpecularAmount;
            TransparencyAmount = cloneSource.TransparencyAmount;
            DoubleSided = cloneSource.DoubleSided;
            TransparencyMode = cloneSource.TransparencyMode;
        }

        // The game clones a model's material to make its own variants of it.
        public override Effect Clone()
        {
            return new LightingEffect(this);
        }

        public Texture2D DiffuseMapTexture
        {
            get { return diffuseMap; }
            set
            {
                diffuseMap = value;
                Texture = value;
                TextureEnabled = value != null;
            }
        }
    }
}
