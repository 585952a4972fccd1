/*
 * Plays the vertical open and close reveal of the save window. Update moves YFloat between 0 and
 * 482 at 1500 units/s, in the direction chosen by the last Play call. It keeps AnimationFinished
 * false while moving and true on arrival, on the in-game SaveWnd and also on the main menu's
 * SaveWnd when that exists. Render, which the owner calls during drawing, draws the window's
 * AnimRender cropped to the current height and an additive glow strip following the lower edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.Managers;
using Engine.Audio;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_SaveWindow : DrawableGameComponent
    {
        Main aMain;
        /// <summary>
        /// Idle after LoadContent, and left unchanged when an animation completes, so Render keeps
        /// drawing the final frame.
        /// </summary>
        public AnimType current;
        /// <summary>
        /// Revealed height, held within 0..482 by the clamps in Update.
        /// </summary>
        float YFloat;

        public Anim_SaveWindow(Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;
            base.LoadContent();
        }

        public void PlayOpenAnim()
        {
            current = AnimType.Opening;
            // The in-game SaveWnd is required because it has no null check. The main menu's
            // SaveWnd is optional.
            aMain.GUI.IGMenu.SaveWnd.AnimationFinished = false;
            if (aMain.Menu != null && aMain.Menu.SaveWnd != null)
            {
                aMain.Menu.SaveWnd.AnimationFinished = false;
            }
            YFloat = 0;
        }
        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.GUI.IGMenu.SaveWnd.AnimationFinished = false;
            if (aMain.Menu != null && aMain.Menu.SaveWnd != null)
            {
                aMain.Menu.SaveWnd.AnimationFinished = false;
            }
            // Closing restarts from the full 482 height even if the window was only partly open.
            YFloat = 482;
        }


        public override void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Even with the 0.4 s cap, one slow frame moves 600 units and completes either
            // direction at once.
            if (seconds > 0.4f) { seconds = 0.4f; }
            float speed = 1500;


            if (current == AnimType.Opening)
            {
                // A full open takes 482 / 1500 ≈ 0.32 s. At 60 fps that is about 25 units per
                // frame, so roughly 20 frames.
                if (YFloat < 482)
                {
                    YFloat += seconds * speed;
                    if (YFloat > 482) 
                    { 
                        YFloat = 482;
                        aMain.GUI.IGMenu.SaveWnd.AnimationFinished = true;
                        if (aMain.Menu != null && aMain.Menu.SaveWnd != null)
                        {
                            aMain.Menu.SaveWnd.AnimationFinished = true;
                        }
                    }
                }
            }
            if (current == AnimType.Closing)
            {
                if (YFloat > 0)
                {
                    YFloat -= seconds * speed;
                    if (YFloat < 0) 
                    { 
                        YFloat = 0;
                        aMain.GUI.IGMenu.SaveWnd.AnimationFinished = true;
                        if (aMain.Menu != null && aMain.Menu.SaveWnd != null)
                        {
                            aMain.Menu.SaveWnd.AnimationFinished = true;
                        }
                    }
                }
            }


            base.Update(gameTime);
        }



        public void Render()
        {
            if (current == AnimType.Idle) { return; }


            int w = base.GraphicsDevice.Viewport.Width;
            int h = base.GraphicsDevice.Viewport.Height;
            Texture2D wnd = aMain.GUI.IGMenu.SaveWnd.AnimRender;
            // Outside the game, the main menu's texture is used while its animation is still
            // running. When its flag is set, drawing falls back to the in-game texture.
            if (aMain.InGame != true && aMain.Menu != null && aMain.Menu.SaveWnd != null)
            {
                if (aMain.Menu.SaveWnd.AnimationFinished != true)
                {
                    wnd = aMain.Menu.SaveWnd.AnimRender;
                }

            }
            // CurrentPlayer − 1 indexes Flares, so CurrentPlayer is treated as 1-based.
            Texture2D edge = aMain.GUI.Flares[aMain.CurrentPlayer - 1];

            float YConv = YFloat;
            int Y = (int)YConv;
            int IYFloat = (int)YFloat;




            // The window's top stays fixed at h/2 − 249 and it grows down by Y, with a source crop
            // of the same height, so there is no scaling.
            Rectangle rectBottom = new Rectangle((w /2) - 400, (h/2) - 249, 800, Y);
            Rectangle rectBottomV = new Rectangle(0, 0, 800, IYFloat);




            // The glow strip is centred on the moving lower edge, because 48 is half of its
            // 96-pixel height.
            Rectangle rectBodyBottom = new Rectangle(w / 2 - 1700, h / 2 - 249 + Y - 48, 3280, 96);


            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            aMain.spriteBatch.Draw(wnd, rectBottom, rectBottomV, Color.White);

            aMain.spriteBatch.End();



            // YFloat peaks at 482, so the upper bound never applies. The glow is drawn for any
            // height above zero.
            if (IYFloat > 0 && IYFloat < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                aMain.spriteBatch.Draw(edge, rectBodyBottom, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
        }



    }
}
