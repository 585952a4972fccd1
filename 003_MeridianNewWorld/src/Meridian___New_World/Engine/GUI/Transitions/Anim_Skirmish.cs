/*
 * Animates the opening and closing of the skirmish screen in the same way as the graphics options
 * transition, but with a larger window. PlayOpenAnim or PlayClosedAnim set the state, reset the
 * progress values and play a sound. Update advances XFloat and then YFloat, setting
 * SkirmishScrn.AnimationFinished once opening completes. Render, called separately, draws the
 * border strips taken from the graphics options window texture, the screen's AnimRender texture
 * revealed from the top down, and additive flares at the moving edges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World;
using Engine.Audio;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_Skirmish : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Main aMain;

        /// <summary>
        /// Only LoadContent sets Idle, so after the first Play call the state stays Opening or
        /// Closing.
        /// </summary>
        AnimType current;
        /// <summary>
        /// Progress from 0 to 512. Render maps XFloat to a half-width of 0 to 500 pixels and YFloat
        /// to a revealed height of 0 to 466 pixels.
        /// </summary>
        float XFloat;
        float YFloat;

        public Anim_Skirmish(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;
            base.LoadContent();
        }

        #region Animation
        public void PlayOpenAnim()
        {
            current = AnimType.Opening;
            // Cleared here; Update sets it true when the opening reaches 512.
            aMain.Menu.SkirmishScrn.AnimationFinished = false;
            XFloat = 0;
            YFloat = 0;
            aMain.Audio.PlaySound(SoundEffectName.MenuOpen, 0f);
        }

        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.Menu.SkirmishScrn.AnimationFinished = false;
            XFloat = 512;
            YFloat = 512;
            aMain.Audio.PlaySound(SoundEffectName.MenuClose, 0f);
        }

        public override void Update(GameTime gameTime)
        {
            float DeltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A capped frame moves at most 0.4 × 1500 = 600 units, more than a whole phase. At 60
            // fps a step is 25 units, so each phase takes about 21 frames.
            if (DeltaTime > 0.4f) { DeltaTime = 0.4f; }
            float Speed = 1500f;

            if (current == AnimType.Opening)
            {
                if (XFloat < 512)
                {
                    XFloat += DeltaTime * Speed;

                    if (XFloat > 512)
                        XFloat = 512;
                }

                // The clamp above sets X to exactly 512, so this test passes in the same frame and
                // the reveal starts without a pause.
                if (XFloat == 512)
                {
                    YFloat += DeltaTime * Speed;

                    if (YFloat > 512)
                    {
                        YFloat = 512;
                        aMain.Menu.SkirmishScrn.AnimationFinished = true;
                    }
                }
            }

            if (current == AnimType.Closing)
            {
                if (XFloat > 0)
                { 
                    // Both values start at 512 and fall at the same rate, so they reach 0
                    // together. This branch then stops changing them.
                    XFloat -= DeltaTime * Speed;
                    YFloat -= DeltaTime * Speed;

                    if (XFloat < 0)
                    {
                        XFloat = 0;
                        YFloat = 0;
                    }
                }
            }

            base.Update(gameTime);
        }
        #endregion

        public void Render()
        {
            if (current == AnimType.Idle)
                return;

            int ScreenWidth = this.GraphicsDevice.Viewport.Width;
            int ScreenHeight = this.GraphicsDevice.Viewport.Height;

            // The window frame texture comes from the graphics options screen.
            Texture2D wnd = aMain.Menu.Options_Graphics_Scrn.OptionsWnd;
            Texture2D Flare = aMain.GUI.Flares[0];

            // Example: XFloat 256 gives 256/512 × 500 = 250 pixels per side from 256 source
            // texels.
            float xf = XFloat / 512f;
            xf *= 500f;

            int x = (int)xf;
            int xT = (int)XFloat;

            float yf = YFloat / 512f;
            yf *= 466f;

            int y = (int)yf;
            int yT = (int)YFloat;

            // Width 1024 / 2 = 512
            // Height of sprite texture is 48, 48 / 2 = 24

            Rectangle T = new Rectangle(ScreenWidth / 2, ScreenHeight / 2 - 233, x, 44);
            Rectangle TT = new Rectangle(512, 0, xT, 48);

            Rectangle L = new Rectangle((ScreenWidth / 2) - x, ScreenHeight / 2 - 233, x, 44);
            Rectangle LL = new Rectangle(512 - xT, 0, xT, 48);

            // The bottom strip is 422 pixels below the top one, so with height 44 its lower edge
            // lands at centre + 233, matching the 466-pixel content height.
            Rectangle B = new Rectangle(ScreenWidth / 2, ScreenHeight / 2 - 233 + 422, x, 44);
            Rectangle BB = new Rectangle(512, 464, xT, 48);

            Rectangle R = new Rectangle((ScreenWidth / 2) - x, ScreenHeight / 2 - 233 + 422, x, 44);
            Rectangle RR = new Rectangle(512 - xT, 464, xT, 48);

            // Each 164-wide flare is offset by 82 so it is centred on the outer end of a strip.
            Rectangle FlareRect1 = new Rectangle((ScreenWidth / 2) + x - 82, (ScreenHeight / 2) - 233 -  88, 164, 220);
            Rectangle FlareRect2 = new Rectangle((ScreenWidth / 2) - x - 82, (ScreenHeight / 2) - 233 - 88, 164, 220);

            Rectangle FlareRect3 = new Rectangle((ScreenWidth / 2) + x - 82, (ScreenHeight / 2) - 233 + 422 - 102, 164, 220);
            Rectangle FlareRect4 = new Rectangle((ScreenWidth / 2) - x - 82, (ScreenHeight / 2) - 233 + 422 - 102, 164, 220);

            // The content is 1000 pixels wide, centred with a 500 offset. The source and
            // destination share height y, so the content is cropped, not scaled.
            Rectangle RenderRect = new Rectangle((ScreenWidth / 2) - 500, ScreenHeight / 2 - 233, 1000, y);
            Rectangle RenderRectSourceRect = new Rectangle(0, 0, 1000, y);

            // A 64-pixel band centred on the reveal line.
            Rectangle FlareRenderRect = new Rectangle((ScreenWidth / 2) - 1760, (ScreenHeight / 2) - 233 + y - 32, 3400, 64);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // The top strip stops drawing once yT reaches 48, about 48/512 × 466 ≈ 44 pixels of
            // content, which equals its height. It is not drawn while closing.
            if (yT < 48 && current == AnimType.Opening)
            {
                aMain.spriteBatch.Draw(wnd, T, TT, Color.White);
                aMain.spriteBatch.Draw(wnd, L, LL, Color.White);
            }

            aMain.spriteBatch.Draw(wnd, B, BB, Color.White);
            aMain.spriteBatch.Draw(wnd, R, RR, Color.White);

            if (yT > 0)
            {
                aMain.spriteBatch.Draw(aMain.Menu.SkirmishScrn.AnimRender, RenderRect, RenderRectSourceRect, Color.White);
            }

            aMain.spriteBatch.End();

            // Strip-end flares show only while XFloat lies strictly between 0 and 512.
            if (xT > 0 && xT < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                if (yT < 48 && current == AnimType.Opening)
                {
                    aMain.spriteBatch.Draw(Flare, FlareRect1, new Rectangle(0, 0, 64, 64), Color.White);
                    aMain.spriteBatch.Draw(Flare, FlareRect2, new Rectangle(0, 0, 64, 64), Color.White);
                }

                aMain.spriteBatch.Draw(Flare, FlareRect3, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, FlareRect4, new Rectangle(0, 0, 64, 64), Color.White);
                
                aMain.spriteBatch.End();
            }

            // The reveal-line flare shows only while YFloat lies strictly between 0 and 512.
            if (yT > 0 && yT < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                aMain.spriteBatch.Draw(Flare, FlareRenderRect, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, FlareRenderRect, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
        }
    }
}
