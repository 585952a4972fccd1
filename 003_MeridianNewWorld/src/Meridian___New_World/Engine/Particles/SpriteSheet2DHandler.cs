/*
 * Plays one looping animation from a single sprite sheet, stretched over a destination rectangle.
 * LoadContent creates the only SheetEffect2D and loads the sheet, so it must run before AddEffect,
 * Render or RemoveAllFX. AddEffect resets and configures that one slot, which replaces any effect
 * already running. Render, a public method and not a Draw override, draws the current cell and
 * advances the frame counter each time it is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Meridian___New_World.Engine.Particles
{
    /// <summary>
    /// Holds the state of one effect: frame counters, source cell size in pixels, destination size,
    /// an alpha tint and a blend mode.
    /// </summary>
    public class SheetEffect2D
    {
        public Vector2 EffectPos;
        public int CurrentFrame;
        public int MaxFrames;
        public int EffectType;
        public int FXSourceSize = 256;
        /// <summary>
        /// Counts Render calls; the frame advances when it reaches DelayTarget.
        /// </summary>
        public int Delay;
        public int DelayTarget;
        public int SizeX;
        public int SizeY;
        public byte Alpha = 255;
        public BlendState blend;
        public bool IsActive;
    }

    public class SpriteSheet2DHandler : DrawableGameComponent
    {
        Texture2D Sheet;
        SheetEffect2D SheetFX2D;
        float MinusFortyFive;
        float MinusNinety;
        Main aGame;
        public SpriteSheet2DHandler(Game game, Main OurGame)
            :base(game)
        {
            aGame = OurGame;            
        }

        public void RemoveAllFX()
        {
            SheetFX2D.IsActive = false;
        }

        /// <summary>
        /// Any type other than DesertStorm keeps the previous frame count, size and alpha, but its
        /// blend is reset to Opaque.
        /// </summary>
        public void AddEffect(SheetEffectType2D anEffectType, Vector2 AtPos)
        {
            // Every call restarts the animation at frame 0 at the new position.
            SheetFX2D.CurrentFrame = 0;
            SheetFX2D.EffectPos = AtPos;
            SheetFX2D.blend = BlendState.Opaque;

            
            if (anEffectType == SheetEffectType2D.DesertStorm)
            {
                // DesertStorm uses 64 frames in an 8-column grid of 256 px cells and covers the
                // whole viewport. It advances a frame every second Render call.
                SheetFX2D.MaxFrames = 64;
                SheetFX2D.EffectType = 0;
                SheetFX2D.SizeX = GraphicsDevice.Viewport.Width;
                SheetFX2D.SizeY = GraphicsDevice.Viewport.Height;
                SheetFX2D.DelayTarget = 2;
                
                SheetFX2D.Alpha = 200;
                SheetFX2D.FXSourceSize = 256;
                
                SheetFX2D.blend = BlendState.Additive;
            }
            SheetFX2D.IsActive = true;
        }

        protected override void LoadContent()
        {
            MinusFortyFive = MathHelper.ToRadians(-45);
            MinusNinety = MathHelper.ToRadians(-90);

            SheetFX2D = new SheetEffect2D();

            Sheet = Game.Content.Load<Texture2D>("Particles\\Environment\\DesertStorm");
            base.LoadContent();
        }

        public void Render(GameTime gameTime)
        {
            if (SheetFX2D.IsActive)
            {
                // Frame index to grid cell with 8 columns. For example, frame 19 gives row 2 and
                // column 3, so the source rectangle starts at (768, 512).
                int CurrentRow = SheetFX2D.CurrentFrame / 8;
                int MinusCurrentRow = SheetFX2D.CurrentFrame - CurrentRow * 8;
                int CurrentColumn = (int)MinusCurrentRow;
                int TheSourceRow = CurrentRow * SheetFX2D.FXSourceSize;
                int TheSourceColumn = CurrentColumn * SheetFX2D.FXSourceSize;

                aGame.spriteBatch.Begin(SpriteSortMode.Deferred, SheetFX2D.blend);
                // The origin is the middle of the source cell, so EffectPos marks the centre of
                // the drawn rectangle. Alpha is applied to all four colour channels to fade the
                // image.
                aGame.spriteBatch.Draw(Sheet, new Rectangle((int)SheetFX2D.EffectPos.X, (int)SheetFX2D.EffectPos.Y,
                                                        SheetFX2D.SizeX, SheetFX2D.SizeY),
                    new Rectangle(TheSourceColumn, TheSourceRow, SheetFX2D.FXSourceSize, SheetFX2D.FXSourceSize), new Color(SheetFX2D.Alpha, SheetFX2D.Alpha, SheetFX2D.Alpha, SheetFX2D.Alpha),
                    0, new Vector2((int)(SheetFX2D.FXSourceSize / 2), (int)(SheetFX2D.FXSourceSize / 2)), SpriteEffects.None, 0);                
                aGame.spriteBatch.End();


                // Timing counts Render calls rather than elapsed time, so playback speed follows
                // the frame rate.
                SheetFX2D.Delay++;
                if (SheetFX2D.Delay >= SheetFX2D.DelayTarget)
                {
                    SheetFX2D.CurrentFrame++;
                    SheetFX2D.Delay = 0;
                }
                // Wraps back to frame 0, so the effect loops until RemoveAllFX turns it off.
                if (SheetFX2D.CurrentFrame >= SheetFX2D.MaxFrames)
                    SheetFX2D.CurrentFrame = 0;

            }
            base.Draw(gameTime);
        }
    }
}
