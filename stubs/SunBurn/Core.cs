// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves. Only the members that the game and the map editor call are here. It keeps what
// the code submits and removes (objects, scenes, lights, environments) so that the code's own reads
// see it; it draws plainly: no lighting, shadows or post-processing.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;

namespace SynapseGaming.LightingSystem.Core
{
    // The engine's start: the program creates it with its services before anything else, and the
    // engine takes its graphics device from them.
    public class SunBurnCoreSystem
    {
        private static IServiceProvider services;

        public SunBurnCoreSystem(IServiceProvider services, ContentManager content)
        {
            SunBurnCoreSystem.services = services;
        }

        // The device exists only once the game has initialised, so it is looked up when needed.
        internal static GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service.GraphicsDevice;
            }
        }

        public void Unload()
        {
        }
    }

    // The splash screen shows nothing here, so it reports itself done as soon as it is initialised.
    public class SplashScreenGameComponent : GameComponent
    {
        public static bool DisplayComplete;

        public SplashScreenGameComponent(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            DisplayComplete = true;
            base.Initialize();
        }
    }

    // The scene: the objects and lights submitted to it, and the frame being drawn.
    public class SceneInterface
    {
        public ObjectManager ObjectManager = new ObjectManager();
        public LightManager LightManager = new LightManager();
        public ResourceManager ResourceManager = new ResourceManager();
        public BaseRenderManager RenderManager;
        public BaseShadowMapManager ShadowMapManager = new BaseShadowMapManager();

        internal SceneState State;

        public SceneInterface()
        {
            RenderManager = new BaseRenderManager(this);
        }

        // The managers exist from construction; there is only one kind of renderer here.
        public void CreateDefaultManagers(RenderingSystemType type, bool editorSupport)
        {
        }

        // The plain renderer has no detail levels to apply.
        public void ApplyPreferences(SystemPreferences preferences)
        {
        }

        // A scene's objects and lights join the scene interface's own.
        public void Submit(Scene scene)
        {
            foreach (SceneObject obj in scene.Objects)
                ObjectManager.Submit(obj);
            foreach (BaseLight light in scene.Lights)
                LightManager.Submit(light);
        }

        public void Remove(Scene scene)
        {
            foreach (SceneObject obj in scene.Objects)
                ObjectManager.Remove(obj);
            foreach (BaseLight light in scene.Lights)
                LightManager.Remove(light);
        }

        // Objects are placed by the code itself; there is nothing to move here.
        public void Update(GameTime gameTime)
        {
        }

        public void BeginFrameRendering(SceneState state)
        {
            State = state;
        }

        public void EndFrameRendering()
        {
            State = null;
        }

        public void Unload()
        {
            ObjectManager.Objects.Clear();
            LightManager.Lights.Clear();
            ResourceManager.Owned.Clear();
        }
    }

    public class ObjectManager
    {
        internal readonly List<SceneObject> Objects = new List<SceneObject>();

        public void Submit(SceneObject obj)
        {
            if (!Objects.Contains(obj))
                Objects.Add(obj);
        }

        public void Remove(SceneObject obj)
        {
            Objects.Remove(obj);
        }
    }

    public class LightManager
    {
        internal readonly List<BaseLight> Lights = new List<BaseLight>();

        public void Submit(BaseLight light)
        {
            if (!Lights.Contains(light))
                Lights.Add(light);
        }

        public void Remove(BaseLight light)
        {
            Lights.Remove(light);
        }

        public void Clear()
        {
            Lights.Clear();
        }

        // The lights are a plain list; there is nothing to reorganise.
        public void Optimize()
        {
        }
    }

    // Holds the resources whose ownership the code hands over, until the scene is unloaded.
    public class ResourceManager
    {
        internal readonly List<object> Owned = new List<object>();

        public void AssignOwnership(FrameBuffers buffers)
        {
            Owned.Add(buffers);
        }
    }

    // The buffers a frame is drawn through. This renderer draws straight to the device's target,
    // so they only carry their size and detail.
    public class FrameBuffers
    {
        public FrameBuffers(DetailPreference precisionDetail, DetailPreference formatDetail)
        {
        }

        public FrameBuffers(int width, int height, DetailPreference precisionDetail, DetailPreference formatDetail)
        {
        }
    }

    // Lighting and post-processing values of a scene. The plain renderer does not apply them.
    public class SceneEnvironment
    {
        public float BloomAmount;
        public float BloomThreshold;
        public float DynamicRangeDarkenAmount;
        public float DynamicRangeSaturationAmount;
        public float ExposureAmount;
        public float ShadowFadeStartDistance;
        public float ShadowCasterDistance;
        public float ShadowFadeEndDistance;
        public Vector3 FogColor;
        public bool FogEnabled;
        public float DynamicRangeCinematicAmount;
        public float VisibleDistance;
        public float DynamicRangeTransitionMaxScale;
        public float DynamicRangeTransitionMinScale;
    }

    public class SystemPreferences
    {
        public DetailPreference EffectDetail;
        public DetailPreference PostProcessingDetail;
        public DetailPreference LightingDetail;
        public DetailPreference ShadowDetail;
        public int MaxAnisotropy;
        public float ShadowQuality;
        public SamplingPreference TextureSampling;
    }

    // The engine's caches of optimised geometry; this stand-in keeps none.
    public static class OptimizationSystem
    {
        public static void Clear()
        {
        }
    }

    // A catalog of content that wraps a content manager of its own.
    public class ContentRepository
    {
        private readonly ContentManager content;

        internal ContentRepository(ContentManager content)
        {
            this.content = content;
        }

        public T Load<T>(string assetName)
        {
            return content.Load<T>(assetName);
        }

        public void Clear()
        {
            content.Unload();
        }
    }

    // Two bits, rendered and casting shadows. The code spells some values two ways and names others
    // that this renderer does not tell apart: each of those is an alias of the bit it stands for, so
    // that the code's comparisons hold (a visible object with shadows equals
    // LocalIlluminationReflections | Illuminable | RenderShadowmap). The map editor's (ObjectVisibility)7
    // renders and casts shadows.
    [Flags]
    public enum ObjectVisibility
    {
        None = 0,
        Hidden = None,
        Rendered = 1,
        Illuminable = Rendered,
        LocalIlluminationReflections = Rendered,
        CastShadows = 2,
        RenderShadowmap = CastShadows,
        RenderedAndCastShadows = Rendered | CastShadows,
        RenderAndCastShadow = RenderedAndCastShadows,
    }

    // The map editor uses (UpdateType)1 for Automatic.
    public enum UpdateType
    {
        None = 0,
        Automatic = 1,
        Manual = 2,
        Dynamic = 3,
    }

    // The game and the map editor name the modes differently: Clipped and Clip are one mode, Alpha
    // and Blend another.
    public enum TransparencyMode
    {
        None = 0,
        Clipped = 1,
        Clip = Clipped,
        Alpha = 2,
        Blend = Alpha,
        Outline = 3,
        Transparent2 = 4,
    }

    public enum DetailPreference
    {
        High,
        Medium,
        Ignore,
    }

    public enum SamplingPreference
    {
        Point,
    }

    public enum RenderingSystemType
    {
        Forward,
    }
}
