/*
 * Runs the open and close transition of the in-game menu window. YFloat is a progress value from 0
 * to 512 that Update moves up or down each frame. Render turns it into a revealed height of 0 to
 * 400 pixels for the current player's window texture and adds a flare line while the value is
 * changing. The play methods reset the menu's AnimationFinished flag, and a completed opening
 * tells the menu to show its buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    //Class to handle the transition animation for In Game menu screen

    public class Anim_InGameMenu : DrawableGameComponent
    {
        Main aMain;

        //The current animation in progress
        AnimType current;

        //Window Animation Control
        float YFloat;

        public Anim_InGameMenu(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;

            base.LoadContent();
        }

        /*Play Open Animation*/
        public void PlayOpenAnim()
        {
            current = AnimType.Opening;

            aMain.GUI.IGMenu.AnimationFinished = false;

            // Opening reveals the window from zero height.
            YFloat = 0;
        }

        /*Play Closed Animation*/
        public void PlayClosedAnim()
        {
            current = AnimType.Closing;

            aMain.GUI.IGMenu.AnimationFinished = false;

            // Closing starts from the fully revealed state.
            YFloat = 512;
        }


        //Every frame this will update the animation
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Cap Elapsed seconds
            if (elapsed > 0.4f)
            {
                elapsed = 0.4f;
            }

            float animspeed = 1500;

            //Opening animation control
            if (current == AnimType.Opening)
            {
                if (YFloat < 512)
                {
                    YFloat += elapsed * animspeed;
                    // DisplayMenuBtns runs once per opening, on the frame the value passes 512 and
                    // is clamped. After that, the YFloat < 512 check stops further updates.
                    if (YFloat > 512)
                    {
                        YFloat = 512;
                        aMain.GUI.IGMenu.DisplayMenuBtns();
                    }
                }
            }


            //Closing animation control
            if (current == AnimType.Closing)
            {
                // Closing stops at 0 but keeps the Closing state, so Render still runs and draws
                // nothing visible.
                if (YFloat > 0)
                {
                    YFloat -= elapsed * animspeed;

                    if (YFloat < 0)
                    {
                        YFloat = 0;
                    }
                }
            }

            base.Update(gameTime);
        }

        public void Render()
        {
            if (current == AnimType.Idle) return;

            //Viewport Variables
            int ScreenWidth = GraphicsDevice.Viewport.Width;
            int ScreenHeight = GraphicsDevice.Viewport.Height;

            //Get Window Texture
            Texture2D Wnd = aMain.GUI.IGMenu.WindowBasis[aMain.CurrentPlayer - 1];
            Texture2D Flare = aMain.GUI.Flares[aMain.CurrentPlayer - 1];

            // For example, YFloat 256 becomes 200 pixels of revealed height, half of the 400-pixel
            // window.
            float FLY = (YFloat / 512.0f);
            FLY *= 400;

            int FinalYFloat = (int)FLY;
            int OrigYFloat = (int)YFloat;

            //Animation Destination Rectangles
            Rectangle DestRender = new Rectangle((ScreenWidth / 2) - 200, (ScreenHeight / 2) - 200, 400, FinalYFloat); //Window
            // The source is 512 texels wide and OrigYFloat tall and is drawn into 400 by
            // FinalYFloat, so the texture is shrunk by the same 400/512 ratio on both axes.
            Rectangle SourceRender = new Rectangle(0, 0, 512, OrigYFloat);

            //Other
            Rectangle YDestFlareRec = new Rectangle((ScreenWidth / 2) - 660, (ScreenHeight / 2) - 200 + FinalYFloat - 32, 1280, 64);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //Render Window
            aMain.spriteBatch.Draw(Wnd, DestRender, SourceRender, Color.White);

            aMain.spriteBatch.End();

            //Flares

            if (OrigYFloat > 0 && OrigYFloat < 512)
            {
                // The flare line sits on the lower border of the revealed area and is hidden at 0
                // and at 512.
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                aMain.spriteBatch.Draw(Flare, YDestFlareRec, new Rectangle(0, 0, 64, 64), Color.White);

                aMain.spriteBatch.End();
            }
        }
    }
}
