// Stand-in for the SunBurn lighting and rendering engine (SynapseGaming.LightingSystem), which no
// registry serves: scene objects, scenes, the frame state and a plain renderer that draws the
// submitted models with their own effects, without lighting, shadows or post-processing.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Effects.Forward;
using SynapseGaming.LightingSystem.Lights;

namespace SynapseGaming.LightingSystem.Rendering
{
    // A model placed in the scene, one renderable mesh per model mesh part, all with the given effect.
    public class SceneObject
    {
        public ObjectVisibility Visibility;
        public Matrix World = Matrix.Identity;
        public UpdateType UpdateType;
        public Matrix[] SkinBones;
        public readonly ReadOnlyCollection<RenderableMesh> RenderableMeshes;

        public SceneObject(Model model, Effect effect, string name)
        {
            Matrix[] bones = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(bones);
            List<RenderableMesh> meshes = new List<RenderableMesh>();
            foreach (ModelMesh mesh in model.Meshes)
                foreach (ModelMeshPart part in mesh.MeshParts)
                    meshes.Add(new RenderableMesh(part, mesh.ParentBone != null ? bones[mesh.ParentBone.Index] : Matrix.Identity, effect));
            RenderableMeshes = new ReadOnlyCollection<RenderableMesh>(meshes);
        }
    }

    public class RenderableMesh
    {
        public Effect Effect;
        internal readonly ModelMeshPart Part;
        internal readonly Matrix MeshToObject;

        internal RenderableMesh(ModelMeshPart part, Matrix meshToObject, Effect effect)
        {
            Part = part;
            MeshToObject = meshToObject;
            Effect = effect;
        }
    }

    // A set of objects and lights loaded as content and submitted together.
    public class Scene
    {
        internal readonly List<SceneObject> Objects = new List<SceneObject>();
        internal readonly List<BaseLight> Lights = new List<BaseLight>();
    }

    // The camera, environment and buffers of the frame being drawn.
    public class SceneState
    {
        internal Matrix View = Matrix.Identity;
        internal Matrix Projection = Matrix.Identity;
        internal SceneEnvironment Environment;

        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen)
        {
            View = view;
            Projection = projection;
            Environment = environment;
        }

        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers)
        {
            BeginFrameRendering(view, projection, gameTime, environment, frameBuffers, false);
        }

        public void EndFrameRendering()
        {
        }
    }

    // Draws the scene's visible objects with their meshes' effects, through the frame's camera.
    public class BaseRenderManager
    {
        public bool AvoidXNAGarbageCollectionMemoryLeak;
        private readonly SceneInterface scene;

        internal BaseRenderManager(SceneInterface scene)
        {
            this.scene = scene;
        }

        public void Render()
        {
            SceneState state = scene.State;
            GraphicsDevice device = SunBurnCoreSystem.GraphicsDevice;
            device.DepthStencilState = DepthStencilState.Default;
            foreach (SceneObject obj in scene.ObjectManager.Objects)
            {
                if ((obj.Visibility & ObjectVisibility.Rendered) == 0)
                    continue;
                foreach (RenderableMesh mesh in obj.RenderableMeshes)
                {
                    Effect effect = mesh.Effect;
                    if (effect is IEffectMatrices matrices)
                    {
                        matrices.World = mesh.MeshToObject * obj.World;
                        matrices.View = state.View;
                        matrices.Projection = state.Projection;
                    }
                    TransparencyMode transparency = effect is LightingEffect lighting ? lighting.TransparencyMode
                        : effect is SasEffect sas ? sas.TransparencyMode : TransparencyMode.None;
                    bool doubleSided = effect is LightingEffect l2 ? l2.DoubleSided : effect is SasEffect s2 && s2.DoubleSided;
                    device.BlendState = transparency == TransparencyMode.Alpha ? BlendState.AlphaBlend : BlendState.Opaque;
                    device.RasterizerState = doubleSided ? RasterizerState.CullNone : RasterizerState.CullCounterClockwise;
                    ModelMeshPart part = mesh.Part;
                    device.SetVertexBuffer(part.VertexBuffer);
                    device.Indices = part.IndexBuffer;
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.VertexOffset, part.StartIndex, part.PrimitiveCount);
                    }
                }
            }
            device.BlendState = BlendState.Opaque;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }

    // An off-screen target that a frame is drawn into, then read back as a texture.
    public class RenderTargetHelper
    {
        public enum TargetType
        {
            stRenderableRect,
        }

        private readonly RenderTarget2D target;
        private RenderTargetBinding[] previous;

        public RenderTargetHelper(TargetType type, int width, int height)
        {
            target = new RenderTarget2D(SunBurnCoreSystem.GraphicsDevice, width, height, false, SurfaceFormat.Color, DepthFormat.Depth24);
        }

        public void BeginFrameRendering(SceneState state)
        {
            GraphicsDevice device = target.GraphicsDevice;
            previous = device.GetRenderTargets();
            device.SetRenderTarget(target);
            device.Clear(Color.Transparent);
        }

        public void EndFrameRendering()
        {
            target.GraphicsDevice.SetRenderTargets(previous);
        }

        public Texture2D GetTexture()
        {
            return target;
        }

        public void Unload()
        {
            target.Dispose();
        }
    }
}
