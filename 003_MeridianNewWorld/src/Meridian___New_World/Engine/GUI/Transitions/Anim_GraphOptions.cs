/*
 * Animates the opening and closing of the graphics options window as a game component.
 * PlayOpenAnim or PlayClosedAnim set the state, reset XFloat and YFloat and play a sound. Update
 * then moves both values between 0 and 512 and sets the screen's AnimationFinished flag when a run
 * ends. Render is called separately each frame: it turns the progress into pixel sizes and draws
 * the border strips spreading out from the centre, the screen's GraphRender texture revealed from
 * the top down, and additive flares at the moving edges.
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
    public class Anim_GraphOptions : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Main aMain;

        /// <summary>
        /// Idle until the first Play call. Only LoadContent sets Idle, so after that the state
        /// stays Opening or Closing.
        /// </summary>
        AnimType current;
        /// <summary>
        /// Progress from 0 to 512. Render maps XFloat to the border half-width in pixels (0 to 403)
        /// and YFloat to the revealed content height (0 to 403).
        /// </summary>
        float XFloat;
        float YFloat;

        public Anim_GraphOptions(Game game, Main OurMain)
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
            aMain.Menu.Options_Graphics_Scrn.AnimationFinished = false;
            XFloat = 0;
            YFloat = 0;
            aMain.Audio.PlaySound(SoundEffectName.MenuOpen, 0f);
        }

        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.Menu.Options_Graphics_Scrn.AnimationFinished = false;
            XFloat = 512;
            YFloat = 512;
            aMain.Audio.PlaySound(SoundEffectName.MenuClose, 0f);
        }

        public override void Update(GameTime gameTime)
        {
            float DeltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The cap limits one step to 0.4 × 1500 = 600 units, which finishes a phase at once
            // after a stall. At 60 fps a step is 25 units, so each phase takes about 21 frames.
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

                // This test runs in the same frame that the clamp sets X to exactly 512, so the
                // vertical reveal starts with no idle frame.
                if (XFloat == 512)
                {
                    YFloat += DeltaTime * Speed;

                    if (YFloat > 512)
                    {
                        YFloat = 512;
                        aMain.Menu.Options_Graphics_Scrn.AnimationFinished = true;
                    }
                }
            }

            if (current == AnimType.Closing)
            {
                // Once XFloat is 0 closing stops changing; AnimationFinished is set and the
                // state stays Closing.
                if (XFloat > 0)
                { 
                    // Both values fall together from 512 at the same rate, so they reach 0 in the
                    // same frame.
                    XFloat -= DeltaTime * Speed;
                    YFloat -= DeltaTime * Speed;

                    if (XFloat <= 0)
                    {
                        XFloat = 0;
                        YFloat = 0;
                        aMain.Menu.Options_Graphics_Scrn.AnimationFinished = true;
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

            Texture2D wnd = aMain.Menu.Options_Graphics_Scrn.OptionsWnd;
            Texture2D Flare = aMain.GUI.Flares[0];

            // Example: XFloat 256 gives 256/512 × 403 = 201.5, so x = 201 pixels per side, while
            // xT = 256 texels are read from the texture and scaled to fit.
            float xf = XFloat / 512f;
            xf *= 403f;

            int x = (int)xf;
            int xT = (int)XFloat;

            float yf = YFloat / 512f;
            yf *= 403f;

            int y = (int)yf;
            int yT = (int)YFloat;

            // Width 1024 / 2 = 512
            // Height of sprite texture is 48, 48 / 2 = 24

            Rectangle T = new Rectangle(ScreenWidth / 2, ScreenHeight / 2 - 201, x, 38);
            Rectangle TT = new Rectangle(512, 0, xT, 48);

            // The left half mirrors the right: the screen rectangle and the source rectangle both
            // start x or xT left of centre, so the two halves spread outward symmetrically.
            Rectangle L = new Rectangle((ScreenWidth / 2) - x, ScreenHeight / 2 - 201, x, 38);
            Rectangle LL = new Rectangle(512 - xT, 0, xT, 48);

            // The bottom strip sits 365 pixels below the top one and uses texture rows 464 to 512,
            // so its lower edge lands at centre + 202.
            Rectangle B = new Rectangle(ScreenWidth / 2, ScreenHeight / 2 - 201 + 365, x, 38);
            Rectangle BB = new Rectangle(512, 464, xT, 48);

            Rectangle R = new Rectangle((ScreenWidth / 2) - x, ScreenHeight / 2 - 201 + 365, x, 38);
            Rectangle RR = new Rectangle(512 - xT, 464, xT, 48);

            // The flares are 164 pixels wide and offset by 82, so each one is centred on the outer
            // end of a strip.
            Rectangle FlareRect1 = new Rectangle((ScreenWidth / 2) + x - 82, (ScreenHeight / 2) - 201 - 88, 164, 220);
            Rectangle FlareRect2 = new Rectangle((ScreenWidth / 2) - x - 82, (ScreenHeight / 2) - 201 - 88, 164, 220);

            Rectangle FlareRect3 = new Rectangle((ScreenWidth / 2) + x - 82, (ScreenHeight / 2) - 201 + 365 - 102, 164, 220);
            Rectangle FlareRect4 = new Rectangle((ScreenWidth / 2) - x - 82, (ScreenHeight / 2) - 201 + 365 - 102, 164, 220);

            // The source and destination share height y, so the content is cropped, not stretched,
            // as it is revealed.
            Rectangle RenderRect = new Rectangle((ScreenWidth / 2) - 403, ScreenHeight / 2 - 201, 806, y);
            Rectangle RenderRectSourceRect = new Rectangle(0, 0, 806, y);

            Rectangle FlareRenderRect = new Rectangle((ScreenWidth / 2) - 1760, (ScreenHeight / 2) - 200 + y - 32, 3400, 64);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // The top strip is hidden once yT reaches 48, about 48/512 × 403 ≈ 38 pixels of
            // content, which is its own height. It is never drawn while closing.
            if (yT < 48 && current == AnimType.Opening)
            {
                aMain.spriteBatch.Draw(wnd, T, TT, Color.White);
                aMain.spriteBatch.Draw(wnd, L, LL, Color.White);
            }

            aMain.spriteBatch.Draw(wnd, B, BB, Color.White);
            aMain.spriteBatch.Draw(wnd, R, RR, Color.White);

            if (yT > 0)
            {
                aMain.spriteBatch.Draw(aMain.Menu.Options_Graphics_Scrn.GraphRender, RenderRect, RenderRectSourceRect, Color.White);
            }

            aMain.spriteBatch.End();

            // Edge flares show only while the strips are moving, not at 0 or when fully open.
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
