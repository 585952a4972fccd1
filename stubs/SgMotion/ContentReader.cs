// Stand-in for the SgMotion skinned-animation library, which no registry serves: the content reader
// for its skinned models. The placeholders it reads carry no payload, so it returns a blank model: a
// skeleton of one root bone at rest, no clips, and a model that draws nothing. The model has one mesh
// of three parts, as many as the game gives materials to by index, each a single degenerate triangle
// with the lighting engine's material, whose effect the game clones for its skinned units.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Effects.Forward;

namespace SgMotion.Content
{
    public class SkinnedModelReader : ContentTypeReader<SkinnedModel>
    {
        protected override SkinnedModel Read(ContentReader input, SkinnedModel existingInstance)
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            GraphicsDevice device = service.GraphicsDevice;

            VertexBuffer vertices = new VertexBuffer(device, VertexPositionNormalTexture.VertexDeclaration, 3, BufferUsage.WriteOnly);
            vertices.SetData(new VertexPositionNormalTexture[3]);
            IndexBuffer indices = new IndexBuffer(device, IndexElementSize.SixteenBits, 3, BufferUsage.WriteOnly);
            indices.SetData(new short[] { 0, 1, 2 });
            LightingEffect material = new LightingEffect(device);
            List<ModelMeshPart> parts = new List<ModelMeshPart>();
            for (int i = 0; i < 3; i++)
                parts.Add(new ModelMeshPart { VertexBuffer = vertices, IndexBuffer = indices, NumVertices = 3, PrimitiveCount = 1 });
            ModelMesh mesh = new ModelMesh(device, parts);
            foreach (ModelMeshPart part in parts)
                part.Effect = material;
            ModelBone root = new ModelBone { Index = 0, Name = "Root", Transform = Matrix.Identity };
            root.AddMesh(mesh);
            mesh.ParentBone = root;

            SkinnedModel model = new SkinnedModel();
            model.Model = new Model(device, new List<ModelBone> { root }, new List<ModelMesh> { mesh });
            model.Model.Root = root;
            model.SkeletonBones = new SkinnedModelBoneCollection(new List<SkinnedModelBone>
            {
                new SkinnedModelBone("Root", -1, Vector3.Zero, Quaternion.Identity, Vector3.One, Matrix.Identity),
            });
            model.AnimationClips = new AnimationClipDictionary();
            return model;
        }
    }
}
