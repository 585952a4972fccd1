/*
 * Draws a sky box as a cube of six separately textured quads centred on the camera. Initialize
 * loads the sky box effect and builds a 24-vertex, 36-index cube with half-size 10000, while
 * LoadContent loads the face textures into a flat array. The owner sets CameraPosition, ViewMatrix
 * and ProjectionMatrix, then calls Render, which combines them with a caller-supplied matrix and
 * draws each face with its own texture. Face i of the vertex buffer is paired with texture slot
 * SkyBoxID * 6 + i, so the texture load order must match the order the faces are written in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Drawing happens only through the public Render method; no Draw override appears here, so the
    /// owner must call Render itself.
    /// </summary>
    public class CustomSkyBox : DrawableGameComponent
    {
        Effect effect;
        VertexBuffer vertices;
        IndexBuffer indices;
        VertexDeclaration vertexDecl;

        Vector3 vCameraDirection;
        Vector3 vCameraPosition;
        Matrix viewMatrix;
        Matrix projectionMatrix;
        /// <summary>
        /// Public, but the CameraPosition setter rewrites it, so a direct assignment lasts only
        /// until the next position update.
        /// </summary>
        public Matrix worldMatrix;

        /// <summary>
        /// Selects a block of six texture slots: the slot is SkyBoxID * 6 + face, so ID 1 reads
        /// slots 6 to 11.
        /// </summary>
        private int SkyBoxID = 0;

        private ContentManager InGameContent;

        /// <summary>
        /// Sixty slots hold ten blocks of six, so only IDs 0 to 9 keep the index inside the array.
        /// </summary>
        private Texture2D[] AllTextures = new Texture2D[60];

        /// <summary>
        /// Only stores the ID and the content manager; textures load later in LoadContent, and the
        /// effect and buffers in Initialize.
        /// </summary>
        public CustomSkyBox(Game g, int aSkyBoxID, ContentManager aCn)
            : base(g) 
        {
            SkyBoxID = aSkyBoxID;
            InGameContent = aCn;
        }

        protected override void LoadContent()
        {
            // The loop body runs once, with k = 0, so only slots 0 to 5 receive textures; the step
            // of 6 matches the block layout that Render reads.
            for (int k = 0; k < 1;k += 6)
            {
                // The load order Back, Front, Bottom, Top, Left, Right matches the face order
                // written into the vertex buffer, since face i is drawn with slot base + i.
                AllTextures[k] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Back");
                AllTextures[k+1] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Front");
                AllTextures[k+2] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Bottom");
                AllTextures[k+3] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Top");
                AllTextures[k+4] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Left");
                AllTextures[k+5] = InGameContent.Load<Texture2D>("Textures\\Skybox\\Right"); 
            }

            // Re-applies the ID given to the constructor; SwitchToEnvMap only stores the value.
            SwitchToEnvMap(SkyBoxID);
            base.LoadContent();
        }

        public Vector3 CameraDirection
        {
            get
            {
                return vCameraDirection;
            }
            set
            {
                vCameraDirection = value;
            }
        }

        public Vector3 CameraPosition
        {
            get
            {
                return vCameraPosition;
            }
            set
            {
                vCameraPosition = value;
                // Translating the cube to the camera keeps the viewer at its centre, so moving
                // never brings the walls, 10000 units away, any closer.
                worldMatrix = Matrix.CreateTranslation(vCameraPosition);
            }
        }

        public Matrix ViewMatrix
        {
            get
            {
                return viewMatrix;
            }
            set
            {
                viewMatrix = value;
            }
        }

        public Matrix ProjectionMatrix
        {
            get
            {
                return projectionMatrix;
            }
            set
            {
                projectionMatrix = value;
            }
        }

        /// <summary>
        /// The new ID takes effect on the next Render call; nothing is loaded here, so the chosen
        /// block of slots must already hold textures.
        /// </summary>
        public void SwitchToEnvMap(int aSkyBoxID)
        {
            SkyBoxID = aSkyBoxID;
        }

        public override void Initialize()
        {
            base.Initialize();

            // load the effect
            effect = Game.Content.Load<Effect>(@"Materials\SkyBox");

            // get the graphics device service so we can make our vertex/index buffers.
            IGraphicsDeviceService graphicsService =
              (IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService));

            // create the vertex declaration/buffer.  we could use a format like position_color, but we'd
            // end up with regions where a flat color would show through, because the cubemap couldn't
            // completely fill the viewport.  no fun.
            vertexDecl = new VertexDeclaration(
              new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
              new VertexElement(12, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0));

            

            // Four vertices per face, 24 in all, because each face needs its own texture
            // coordinates at the cube corners it shares with other faces.
            vertices = new VertexBuffer(
              graphicsService.GraphicsDevice,
              typeof(VertexPositionTexture),
              24, BufferUsage.WriteOnly);

            // create the data
            VertexPositionTexture[] verts = new VertexPositionTexture[24];
            // Each face lies 10000 units from the centre and each corner about 17321 units away,
            // so the faces are clipped wherever the projection's far plane is nearer.
            Vector3 vMaxPos = new Vector3(10000.0f, 10000.0f, 10000.0f);


            // back layer
            verts[0].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            // Texture Y is 1 on the -Y corners and 0 on the +Y corners, so the top row of the
            // image maps to the top edge of the face; the front, left and right faces repeat this
            // pattern.
            verts[0].TextureCoordinate.X = 1;
            verts[0].TextureCoordinate.Y = 1;
            verts[1].Position = new Vector3(vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[1].TextureCoordinate.X = 1;
            verts[1].TextureCoordinate.Y = 0;
            verts[2].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[2].TextureCoordinate.X = 0;
            verts[2].TextureCoordinate.Y = 0;
            verts[3].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            verts[3].TextureCoordinate.X = 0;
            verts[3].TextureCoordinate.Y = 1;
            


            // front layer
            verts[4].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[4].TextureCoordinate.X = 1;
            verts[4].TextureCoordinate.Y = 1;
            verts[5].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[5].TextureCoordinate.X = 1;
            verts[5].TextureCoordinate.Y = 0;
            verts[6].Position = new Vector3(vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[6].TextureCoordinate.X = 0;
            verts[6].TextureCoordinate.Y = 0;
            verts[7].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[7].TextureCoordinate.X = 0;
            verts[7].TextureCoordinate.Y = 1;
            

            // Bottom layer
            verts[8].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            // The bottom and top faces lie flat, so their texture coordinates vary along X and Z
            // instead of Y.
            verts[8].TextureCoordinate.X = 0;
            verts[8].TextureCoordinate.Y = 1;
            verts[9].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[9].TextureCoordinate.X = 1;
            verts[9].TextureCoordinate.Y = 1;
            verts[10].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[10].TextureCoordinate.X = 1;
            verts[10].TextureCoordinate.Y = 0;
            verts[11].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            verts[11].TextureCoordinate.X = 0;
            verts[11].TextureCoordinate.Y = 0;

            // Top layer
            verts[12].Position = new Vector3(vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[12].TextureCoordinate.X = 0;
            verts[12].TextureCoordinate.Y = 0;
            verts[13].Position = new Vector3(vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[13].TextureCoordinate.X = 0;
            verts[13].TextureCoordinate.Y = 1;
            verts[14].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[14].TextureCoordinate.X = 1;
            verts[14].TextureCoordinate.Y = 1;
            verts[15].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[15].TextureCoordinate.X = 1;
            verts[15].TextureCoordinate.Y = 0;

            // Left layer
            verts[16].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[16].TextureCoordinate.X = 1;
            verts[16].TextureCoordinate.Y = 0;
            verts[17].Position = new Vector3(-vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[17].TextureCoordinate.X = 0;
            verts[17].TextureCoordinate.Y = 0;
            verts[18].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[18].TextureCoordinate.X = 0;
            verts[18].TextureCoordinate.Y = 1;
            verts[19].Position = new Vector3(-vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            verts[19].TextureCoordinate.X = 1;
            verts[19].TextureCoordinate.Y = 1;

            // Right layer
            verts[20].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, -vMaxPos.Z);
            verts[20].TextureCoordinate.X = 0;
            verts[20].TextureCoordinate.Y = 1;
            verts[21].Position = new Vector3(vMaxPos.X, -vMaxPos.Y, vMaxPos.Z);
            verts[21].TextureCoordinate.X = 1;
            verts[21].TextureCoordinate.Y = 1;
            verts[22].Position = new Vector3(vMaxPos.X, vMaxPos.Y, vMaxPos.Z);
            verts[22].TextureCoordinate.X = 1;
            verts[22].TextureCoordinate.Y = 0;
            verts[23].Position = new Vector3(vMaxPos.X, vMaxPos.Y, -vMaxPos.Z);
            verts[23].TextureCoordinate.X = 0;
            verts[23].TextureCoordinate.Y = 0;



    // set the buffer's data
            vertices.SetData<VertexPositionTexture>(verts);

            // create our index buffer
            indices = new IndexBuffer(
              graphicsService.GraphicsDevice,
              IndexElementSize.SixteenBits, 36, BufferUsage.WriteOnly);

            // create the data
            short[] inds = new short[36];
            // Face i uses vertices 4i to 4i+3 and indices 6i to 6i+5, split into the triangles
            // (4i, 4i+2, 4i+1) and (4i+2, 4i, 4i+3); for face 1 that gives 4, 6, 5 and 6, 4, 7.
            // The stores are written out of order to produce this winding, and the largest index,
            // 23, fits easily in 16 bits.
            for (int i = 0; i < 6; ++i)
            {
                inds[i * 6] = (short)(i * 4 + 0);
                inds[i * 6 + 2] = (short)(i * 4 + 1);
                inds[i * 6 + 1] = (short)(i * 4 + 2);
                inds[i * 6 + 3] = (short)(i * 4 + 2);
                inds[i * 6 + 5] = (short)(i * 4 + 3);
                inds[i * 6 + 4] = (short)(i * 4 + 0);
            }

            // set the index buffer's data
            indices.SetData<short>(inds);
        }

        /// <summary>
        /// Adds nothing to the base update; the box follows the camera only when the owner sets
        /// CameraPosition.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// In XNA's row-vector order the cube is first moved to the camera, then transformed by
        /// reflMatrix, then by view and projection; passing Matrix.Identity draws it unchanged.
        /// </summary>
        public void Render(GameTime gameTime, Matrix reflMatrix)
        {
            // vertices is created in Initialize, so a call made before Initialize returns without
            // drawing.
            if (vertices == null)
            {
                return;
            }

            // update the effect
            effect.Parameters["worldViewProjection"].SetValue(
              (worldMatrix * reflMatrix) * viewMatrix * projectionMatrix);

            // Clamp addressing stops edge texels from wrapping in from the opposite side of the
            // texture, which would show as seams along the cube edges; point filtering takes
            // single texels without blending, and all eight sampler slots get this state.
            for (int k = 0; k < 8; k++)
            {
                GraphicsDevice.SamplerStates[k] = SamplerState.PointClamp;
            }

            // Face i draws two triangles starting at index 6i over vertices 4i to 4i+3; for i = 2
            // that is indices 12 to 17 and vertices 8 to 11, the bottom face, with texture slot
            // SkyBoxID * 6 + 2.
            for (int i = 0; i < 6; i++)
            {
                

                // Both buffers are bound again for every face even though they stay the same
                // across iterations.
                GraphicsDevice.SetVertexBuffer(vertices);
                GraphicsDevice.Indices = indices;

                // The texture must be set before Apply on the next line, which commits the
                // parameter values to the device for the draw.
                effect.Parameters["baseTexture"].SetValue(AllTextures[SkyBoxID * 6 + i]);

                effect.Techniques[0].Passes[0].Apply();

                


                // draw the skybox
                GraphicsDevice.DrawIndexedPrimitives(
                  PrimitiveType.TriangleList, 0, i * 4, 4, i * 6, 2);

                
            }
            
        }

       

       
    }
}
