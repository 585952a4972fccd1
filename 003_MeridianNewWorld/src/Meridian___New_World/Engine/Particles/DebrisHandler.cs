/*
 * Draws up to eight short-lived debris decals flat in the 3D world and fades them out. AddDebris
 * fills a free slot in a fixed pool, and Render, called from outside, draws each active slot
 * through the main object's shared sprite batch and BasicEffect, then ages it. Ageing happens only
 * inside Render, so debris lasts a set number of Render calls rather than a set time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Meridian___New_World;

namespace Meridian___New_World.Engine.Particles
{
    /// <summary>
    /// One pooled debris slot; Delay counts Render calls left before Alpha starts dropping.
    /// </summary>
    public class DebrisItem
    {
        public Vector3 Position;
        public int Size;
        public float Delay;
        public Byte Alpha;
        public float Rotation;

        public bool IsActive;
    }

    public class DebrisHandler : DrawableGameComponent
    {
        Texture2D DebrisTex;

        Main aMain;

        DebrisItem[] DebrisLocations;

        float MinusNinety;

        public DebrisHandler(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            MinusNinety = MathHelper.ToRadians(-90);

            // The pool is built here, so AddDebris, ClearDebris and Render cannot run before
            // LoadContent.
            DebrisLocations = new DebrisItem[8];
            for (int i = 0; i < DebrisLocations.Length; i++)
            {
                DebrisLocations[i] = new DebrisItem();
                DebrisLocations[i].IsActive = false;
            }

            DebrisTex = Game.Content.Load<Texture2D>("Particles\\Debris\\Debris");

            base.LoadContent();
        }

        public void AddDebris(Vector3 Pos, int Size)
        {
            int DLoc = -1;

            for(int i = 0; i < DebrisLocations.Length; i++)
            {
                if (DebrisLocations[i].IsActive == false)
                {
                    DLoc = i;
                    break;
                }
            }

            // When all eight slots are busy, the new debris is dropped; no existing one is
            // replaced.
            if (DLoc == -1)
                return;

            // Lifts the decal one unit above the given position.
            Pos.Y = Pos.Y + 1;

            DebrisLocations[DLoc].Position = Pos;
            DebrisLocations[DLoc].Size = Size;
            DebrisLocations[DLoc].Alpha = 175;
            DebrisLocations[DLoc].Delay = 500;
            DebrisLocations[DLoc].Rotation = MathHelper.ToRadians(Utility.RandomBetween(0, 360));
            
            DebrisLocations[DLoc].IsActive = true;
        }

        public void ClearDebris()
        {
            for (int i = 0; i < DebrisLocations.Length; i++)
            {
                DebrisLocations[i].IsActive = false;
            }
        }

        public void Render()
        {
            aMain.SheetHandler.basicEffect.View = aMain.GameCam.ViewMatrix;
            aMain.SheetHandler.basicEffect.Projection = aMain.GameCam.ProjectionMatrix;

            for (int i = 0; i < DebrisLocations.Length; i++)
            {
                if (DebrisLocations[i].IsActive == true)
                {
                    // The Y flip and the -90 degree X rotation map the sprite's XY plane onto the
                    // world XZ plane, then the translation places it.
                    aMain.SheetHandler.basicEffect.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MinusNinety)
                        * Matrix.CreateTranslation(DebrisLocations[i].Position);

                    aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                        null, DepthStencilState.DepthRead, null, aMain.SheetHandler.basicEffect);
                    // The destination is 64*Size square (Size 2 gives 128), and origin (128,128)
                    // is the centre of the 256 source, so rotation turns about the middle; all
                    // colour channels equal Alpha, so the whole sprite dims as it fades.
                    aMain.spriteBatch.Draw(DebrisTex, new Rectangle(0, 0, 64 * DebrisLocations[i].Size, 64 * DebrisLocations[i].Size),
                        new Rectangle(0, 0, 256, 256), new Color((int)DebrisLocations[i].Alpha,(int)DebrisLocations[i].Alpha,
        (int)DebrisLocations[i].Alpha,(int)DebrisLocations[i].Alpha), DebrisLocations[i].Rotation, new Vector2(128, 128), SpriteEffects.None, 0);
                    aMain.spriteBatch.End();

                    // From AddDebris's values: 500 calls at alpha 175, then 175 calls fading, so
                    // 675 Render calls in all.
                    if (DebrisLocations[i].Delay > 0)
                        DebrisLocations[i].Delay--;

                    if (DebrisLocations[i].Delay == 0 && DebrisLocations[i].Alpha > 0)
                        DebrisLocations[i].Alpha--;

                    if (DebrisLocations[i].Alpha <= 0)
                        DebrisLocations[i].IsActive = false;
                }
            }
        }
    }
}
