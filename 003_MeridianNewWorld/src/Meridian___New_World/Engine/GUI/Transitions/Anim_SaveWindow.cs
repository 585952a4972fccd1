/*
 * Animates the in-game save window opening and closing as a vertical reveal with a flare strip
 * along its moving edge. PlayOpenAnim or PlayClosedAnim sets the direction and clears the save
 * window's AnimationFinished flag; Update moves YFloat between 0 and 458 at 1500 units per second
 * and sets the flag when the end is passed; Render, called separately, draws the top YFloat rows
 * of the window's AnimRender texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_SaveWindow : DrawableGameComponent
    {
        Main aMain;
        public AnimType current;
        
        /// <summary>
        /// Revealed height in pixels: 0 closed, 458 fully open.
        /// </summary>
        private float YFloat;

        public Anim_SaveWindow(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;
            base.LoadContent();
        }
            
        public void PlayOpenAnim()
        {
            current = AnimType.Opening;
            aMain.GUI.IGMenu.SaveWnd.AnimationFinished = false;
            YFloat = 0;
        }

        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.GUI.IGMenu.SaveWnd.AnimationFinished = false;
            YFloat = 458;
        }

        public override void Update(GameTime gameTime)
        {
            float Delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Capping frame time at 0.4 s limits one step to 600 units, still clamped to the end;
            // a full open from 0 takes about 0.31 s.
            if (Delta > 0.4f)
                Delta = 0.4f; 

            float Speed = 1500;

            if (current == AnimType.Opening && YFloat < 458)
            {
                YFloat += Delta * Speed;
                if (YFloat > 458)
                {
                    YFloat = 458f;
                    aMain.GUI.IGMenu.SaveWnd.AnimationFinished = true;
                }
            }

            if (current == AnimType.Closing && YFloat > 0)
            {
                YFloat -= Delta * Speed;
                if (YFloat < 0)
                {
                    YFloat = 0f;
                    aMain.GUI.IGMenu.SaveWnd.AnimationFinished = true;
                }
            }
            
            base.Update(gameTime);
        }

        public void Render()
        {
            // Idle holds only until the first Play call; after a close, current stays Closing with
            // YFloat at 0, so drawing goes on with an empty reveal.
            if (current == AnimType.Idle)
            {
                return;
            }

            Viewport v = GraphicsDevice.Viewport;
            int Width, Height;

            Width = v.Width;
            Height= GraphicsDevice.Viewport.Height;
            Texture2D Half1 = aMain.GUI.IGMenu.SaveWnd.AnimRender;
            // CurrentPlayer is used as 1-based when indexing Flares.
            Texture2D Reflare = aMain.GUI.Flares[aMain.CurrentPlayer - 1];

            float OurMove = YFloat;
            int YMove = (int)OurMove;
            int YMoveRemove = (int)YFloat;

            // The 800-wide target starts 229 pixels above screen centre, half of 458, so the fully
            // open window is centred vertically; source and target share a height, so the texture
            // is cropped, not stretched.
            Rectangle ThingSize = new Rectangle(Width / 2 - 400, Height / 2 - 229, 800, YMove);
            Rectangle CutSize1 = new Rectangle(0, 0, 800, YMoveRemove);
            // The 96-pixel strip starts 48 above the bottom of the revealed area, so it straddles
            // the moving edge.
            Rectangle refSize = new Rectangle(Width / 2 - 1700, Height / 2 - 229 + YMove - 48, 3280, 96);
            
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            aMain.spriteBatch.Draw(Half1, ThingSize, CutSize1, Color.White);
            aMain.spriteBatch.End();

            // YFloat stays within 0 to 458, so the flare shows whenever any part is revealed,
            // fully open included.
            if (YMoveRemove > 0 && YMoveRemove < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                aMain.spriteBatch.Draw(Reflare, refSize, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
        }
    }
}
