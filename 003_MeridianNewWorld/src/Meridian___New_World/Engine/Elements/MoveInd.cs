/*
 * Shows a short-lived, spinning ground marker textured by team. DisplayTo places the marker,
 * resets it to scale 1.5 and makes it visible. Update then spins and shrinks it until it hides
 * itself. Draw renders a flat plane model at that spot while the game is in play. Only one marker
 * shows at a time, so each new one needs another DisplayTo call.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Meridian___New_World.Engine.Elements
{
    public class MoveInd : DrawableGameComponent
    {
        public Vector3 Position;
        private Model SelModel;
        private Main aMain;
        private Texture2D aTexture_B;
        private Texture2D aTexture_G;
        private float Rotation;
        private float Scale;
        private int TeamID;
        private Texture2D aTexture_R;
        private Texture2D aTexture_Y;
        /// <summary>
        /// Ninety degrees in radians, computed once in LoadContent and used in Draw to lay the
        /// plane model flat.
        /// </summary>
        private float RadianNinety;

        public MoveInd(Game game, Main OurMain)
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
            RadianNinety = MathHelper.ToRadians(90);

            SelModel = Game.Content.Load<Model>("Models\\Plane");

            aTexture_B = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_B");
            aTexture_G = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_G");
            aTexture_R = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_R");
            aTexture_Y = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_Y");

            base.LoadContent();
        }

        public void DisplayTo(Vector3 Pos, int Player)
        {
            // Resetting Scale restarts the shrink in Update, so a call while a marker is showing
            // moves and restarts it rather than adding a second one.
            TeamID = Player;
            Position = Pos;
            Scale = 1.5f;
            Visible = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (Visible)
            {
                var Elapsed = (float) gameTime.ElapsedGameTime.TotalSeconds;
                // Long frames are capped at 0.4 seconds, so one slow frame shrinks the marker by
                // at most 0.8.
                if (Elapsed > 0.4f)
                {
                    Elapsed = 0.4f;
                }

                // Spins at 180 degrees per second; the angle is kept in degrees and converted in
                // Draw.
                Rotation += Elapsed * 180f;
                if (Rotation > 360)
                {
                    Rotation = 0;
                }

                // Shrinks by 2 per second, so from the 1.5 set in DisplayTo the marker hides after
                // about 0.75 seconds.
                Scale -= Elapsed * 2f;
                if (Scale <= 0f)
                {
                    Visible = false;
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Only InGame is checked here; the Game skips Draw for a component whose Visible is
            // false, which is how the faded marker disappears.
            if (aMain.InGame)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                GraphicsDevice.DepthStencilState = DepthStencilState.None;

                foreach (ModelMesh mesh in SelModel.Meshes)
                {
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        // Each mesh part gets the shared effect on every draw, which the cast in
                        // the next loop relies on; that cast throws if an effect is not a
                        // SunBurnBasicEffect.
                        meshPart.Effect = aMain.modelEffects.be;
                    }
                }

                foreach (ModelMesh mesh in SelModel.Meshes)
                {
                    foreach (SynapseGaming.LightingSystem.Effects.SunBurnBasicEffect effect in mesh.Effects)
                    {
                        Vector3 ModPos = Position;
                        // For Position (128, 0, 256) the marker is drawn at (192, 0, 320).
                        ModPos.X += 64;
                        ModPos.Z += 64;

                        // X and Y are scaled before the 90 degree turn about X lays them in the
                        // ground plane; the spin about Y then turns it in place, and the
                        // translation comes last.
                        effect.World = Matrix.CreateScale(new Vector3(Scale, Scale, 1f)) * Matrix.CreateRotationX(RadianNinety) * Matrix.CreateRotationY(MathHelper.ToRadians(Rotation)) * Matrix.CreateTranslation(ModPos);
                        
                        effect.TextureEnabled = true;
                        // TeamID 1 to 4 picks the _B, _G, _R or _Y texture; any other value leaves
                        // the effect's texture as it was.
                        if (TeamID == 1)
                        {
                            effect.Texture = aTexture_B;
                        }
                        if (TeamID == 2)
                        {
                            effect.Texture = aTexture_G;
                        }
                        if (TeamID == 3)
                        {
                            effect.Texture = aTexture_R;
                        }
                        if (TeamID == 4)
                        {
                            effect.Texture = aTexture_Y;
                        }
                        effect.View = aMain.GameCam.ViewMatrix;
                        effect.Projection = aMain.GameCam.ProjectionMatrix;
                    }

                    mesh.Draw();
                }

                // Depth testing was off so the marker draws over what is already on screen; the
                // default depth state is restored for later draws, while alpha blending stays set.
                GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                base.Draw(gameTime);
            }
        }
    }
}
