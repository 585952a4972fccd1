// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves: content readers for its content types. The placeholders they read carry no
// payload, so each reader returns a blank object of its type.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Content
{
    // A scene with no objects and no lights.
    public class SceneReader : ContentTypeReader<Scene>
    {
        protected override Scene Read(ContentReader input, Scene existingInstance)
        {
            return new Scene();
        }
    }

    // An environment with its default values.
    public class SceneEnvironmentReader : ContentTypeReader<SceneEnvironment>
    {
        protected override SceneEnvironment Read(ContentReader input, SceneEnvironment existingInstance)
        {
            return new SceneEnvironment();
        }
    }

    // A material with no values set, on the loading game's device.
    public class SasEffectReader : ContentTypeReader<SasEffect>
    {
        protected override SasEffect Read(ContentReader input, SasEffect existingInstance)
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new SasEffect(service.GraphicsDevice);
        }
    }

    // An empty repository: a content manager of its own over the same content folder.
    public class ContentRepositoryReader : ContentTypeReader<ContentRepository>
    {
        protected override ContentRepository Read(ContentReader input, ContentRepository existingInstance)
        {
            return new ContentRepository(new ContentManager(input.ContentManager.ServiceProvider, input.ContentManager.RootDirectory));
        }
    }
}
