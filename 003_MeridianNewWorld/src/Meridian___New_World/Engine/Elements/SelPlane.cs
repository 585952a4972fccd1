/*
 * Draws a square grid of flat, alpha-blended selection tiles around Position while the game is in
 * play and the in-game menu is closed. Area, set from outside like Position, gives the grid's
 * width, and a value of 0 or less draws nothing. The component only renders and has no update
 * logic of its own.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Meridian___New_World.Engine.Elements
{
    public class SelPlane : DrawableGameComponent
    {
        public Vector3 Position;
        private Model SelModel;
        private Main aMain;
        private Texture2D aTexture;
        /// <summary>
        /// X and Z each run from -(Area/2) to Area/2: Area 3 gives 3 by 3 tiles, Area 1 a single
        /// tile, and Area 4 gives 5 by 5 because integer division rounds down.
        /// </summary>
        public int Area;

        public SelPlane(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            SelModel = Game.Content.Load<Model>("Models\\Plane");

            aTexture = Game.Content.Load<Texture2D>("Textures\\GUI\\SelPlane");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!aMain.GUI.IGMenu.MenuActive && aMain.InGame)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;

                if (Area > 0)
                {
                    for (int X = -(Area / 2); X <= Area / 2; X++)
                    {
                        for (int Z = -(Area / 2); Z <= Area / 2; Z++)
                        {
                            foreach (ModelMesh mesh in SelModel.Meshes)
                            {
                                foreach (BasicEffect effect in mesh.Effects)
                                {
                                    // Tiles sit 64 units apart and the whole grid is shifted 64 in
                                    // X and Z, so tile X = -1, Z = 1 at Position (0, 0, 0) lands
                                    // at (0, 0, 128).
                                    Vector3 ModPos = Position;
                                    ModPos.X += 64;
                                    ModPos.Z += 64;
                                    ModPos.X += 64 * X;
                                    ModPos.Z += 64 * Z;

                                    // Turned 90 degrees about X to lie flat, with no scale, so
                                    // each tile is the model's own size.
                                    effect.World = Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(ModPos);
                                    effect.TextureEnabled = true;
                                    effect.Texture = aTexture;
                                    effect.View = aMain.GameCam.ViewMatrix;
                                    effect.Projection = aMain.GameCam.ProjectionMatrix;
                                }

                                // The effect is rewritten and the mesh drawn once per tile, so the
                                // model is drawn (2 * (Area/2) + 1) squared times per frame.
                                mesh.Draw();
                            }
                        }
                    }
                }
            }

            base.Draw(gameTime);
        }
    }
}
