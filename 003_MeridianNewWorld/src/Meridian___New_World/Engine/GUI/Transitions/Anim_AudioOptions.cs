/*
 * Plays the open and close transition for the audio options window. PlayOpenAnim or PlayClosedAnim
 * set the starting progress and play a sound, Update moves two progress values each frame, and
 * Render, called from outside since Draw is not overridden, turns them into sprite draws. Opening
 * first widens the top and bottom bars outward from the screen centre, then unrolls the window
 * contents downward. Closing shrinks the bars and rolls the contents up together. The options
 * screen's AnimationFinished flag is cleared when an animation starts and set when it completes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_AudioOptions : DrawableGameComponent
    {
        // Stuff for our animation to work
        Main aMain;
        AnimType current;
        /// <summary>
        /// Horizontal progress, 0 to 512; Render scales it to a bar half-width of 0 to 403 pixels
        /// and uses it unscaled as the source width.
        /// </summary>
        float XFloat;       // for animating
        /// <summary>
        /// Vertical progress, 0 to 512, used as the revealed height of the contents.
        /// </summary>
        float YFloat;       // also for animating

        public Anim_AudioOptions(Game game, Main OurMain) : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;

            base.LoadContent();
        }

        /// <summary>
        /// Resets to nothing shown, so calling it mid-close discards the current progress.
        /// </summary>
        public void PlayOpenAnim()
        {
            current = AnimType.Opening;
            aMain.Menu.Options_Audio_Scrn.AnimationFinished = false;
            XFloat = 0;
            YFloat = 0;
            aMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.MenuOpen, 0.0f);
        }

        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.Menu.Options_Audio_Scrn.AnimationFinished = false;
            XFloat = 512;
            YFloat = 512;
            aMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.MenuClose, 0.0f);
        }

        public override void Update(GameTime gameTime)
        {
            // Frame time is capped at 0.4 s, which is at most 600 units per step at the speed
            // below.
            float TimeModifier = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (TimeModifier > 0.4f)
            {
                TimeModifier = 0.4f;
            }
            // Progress units per second: a full 0 to 512 sweep takes about 0.34 s, about 25 units
            // per frame at 60 fps.
            float od = 1500.0f;

            if (current == AnimType.Opening)
            {
                // The clamp to exactly 512 is what lets the equality test below start the vertical
                // phase.
                if (XFloat < 512.0f)
                {
                    XFloat += TimeModifier * od;
                    if (XFloat > 512.0f)
                    {
                        XFloat = 512.0f;
                    }
                }
                // The state stays Opening after YFloat reaches 512, so later frames keep clamping
                // it and setting the flag again.
                if (XFloat == 512.0f)
                {
                    YFloat += TimeModifier * od;
                    if (YFloat > 512.0f)
                    {
                        YFloat = 512.0f;
                        aMain.Menu.Options_Audio_Scrn.AnimationFinished = true;
                    }
                }
            }

            if (current == AnimType.Closing)
            {
                // Both values fall at the same rate from 512, so only XFloat is tested, and both
                // are forced to 0 before returning to Idle.
                if (XFloat > 0.0f)
                {
                    XFloat -= TimeModifier * od;
                    YFloat -= TimeModifier * od;
                    if (XFloat < 0.0f)
                    {
                        XFloat = 0.0f;
                        YFloat = 0.0f;
                        aMain.Menu.Options_Audio_Scrn.AnimationFinished = true;
                        current = AnimType.Idle;
                    }
                }
            }

            base.Update(gameTime);
        }

        public void Render()
        {
            if (current == AnimType.Idle)
            {
                return;
            }

            float scrW = (float)GraphicsDevice.Viewport.Width;
            float scrH = (float)GraphicsDevice.Viewport.Height;

            Texture2D wndTex = aMain.Menu.Options_Audio_Scrn.OptionsWnd;
            Texture2D Flare = aMain.GUI.Flares[0];
            // Example: XFloat 256 gives sx 201.5, so each bar half is 201 pixels wide on screen
            // while sampling 256 texture columns.
            float sx = (float)((XFloat / 512.0f) * 403.0f);
            int intSX = (int)sx;
            int intSX2 = (int)XFloat;
            float sy = (float)((YFloat / 512.0f) * 403.0f);
            int intSY = (int)sy;
            int intSY2 = (int)YFloat;

            // Bars are split at the screen centre: the right half samples from column 512
            // rightward and the left half ends at column 512, so each bar grows symmetrically
            // outward. The bottom bar sits 365 pixels below the top one.
            Rectangle ctpbRect = new Rectangle(((int)scrW / 2), ((int)scrH / 2) - 201, intSX, 38);
            Rectangle ctpbTex = new Rectangle(512, 0, intSX2, 48);
            Rectangle ctpbRect2 = new Rectangle(((int)scrW / 2) - intSX, ((int)scrH / 2) - 201, intSX, 38);
            Rectangle ctpbTex2 = new Rectangle(512 - intSX2, 0, intSX2, 48);
            Rectangle cbpbRect = new Rectangle(((int)scrW / 2), ((int)scrH / 2) - 201 + 365, intSX, 38);
            Rectangle cbpbTex = new Rectangle(512, 464, intSX2, 48);
            Rectangle cbpbRect2 = new Rectangle(((int)scrW / 2) - intSX, ((int)scrH / 2) - 201 + 365, intSX, 38);
            Rectangle cbpbTex2 = new Rectangle(512 - intSX2, 464, intSX2, 48);
            // Flares are 164 wide, so subtracting 82 centres each one on a moving bar end.
            Rectangle ctfRect = new Rectangle(((int)scrW / 2) + intSX - 82, ((int)scrH / 2) - 201 - 88, 164, 220);
            Rectangle ctfRect2 = new Rectangle(((int)scrW / 2) - intSX - 82, ((int)scrH / 2) - 201 - 88, 164, 220);
            Rectangle cbfRect = new Rectangle(((int)scrW / 2) + intSX - 82, ((int)scrH / 2) - 201 + 365 - 102, 164, 220);
            Rectangle cbfRect2 = new Rectangle(((int)scrW / 2) - intSX - 82, ((int)scrH / 2) - 201 + 365 - 102, 164, 220);
            // Width 806 is twice the 403 half-width; source and destination share height intSY, so
            // contents are revealed unscaled from the top.
            Rectangle crpbRect = new Rectangle(((int)scrW / 2) - 403, ((int)scrH / 2) - 201, 806, intSY);
            Rectangle crpbTex = new Rectangle(0, 0, 806, intSY);
            Rectangle crbfRect = new Rectangle(((int)scrW / 2) - 1760, ((int)scrH / 2) - 200 + intSY - 32, 3400, 64);

            // Blend state is fixed per Begin, so opaque parts and additive flares need separate
            // batches.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The top bar shows only while opening and until the contents reach the bar's 48-pixel
            // source height; when closing only the bottom bar is drawn.
            if (intSY2 < 48 && current == AnimType.Opening)
            {
                aMain.spriteBatch.Draw(wndTex, ctpbRect, ctpbTex, Color.White);
                aMain.spriteBatch.Draw(wndTex, ctpbRect2, ctpbTex2, Color.White);
            }
            aMain.spriteBatch.Draw(wndTex, cbpbRect, cbpbTex, Color.White); ;
            aMain.spriteBatch.Draw(wndTex, cbpbRect2, cbpbTex2, Color.White);
            if (intSY2 > 0)
            {
                aMain.spriteBatch.Draw(aMain.Menu.Options_Audio_Scrn.GraphRender, crpbRect, crpbTex, Color.White);
            }
            aMain.spriteBatch.End();
            // End flares appear only while the bars are moving, not at rest at 0 or 512.
            if (intSX2 > 0 && intSX2 < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                if (intSY2 < 48 && current == AnimType.Opening)
                {
                    aMain.spriteBatch.Draw(Flare, ctfRect, new Rectangle(0, 0, 64, 64), Color.White);
                    aMain.spriteBatch.Draw(Flare, ctfRect2, new Rectangle(0, 0, 64, 64), Color.White);
                }
                aMain.spriteBatch.Draw(Flare, cbfRect, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, cbfRect2, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
            if (intSY2 > 0 && intSY2 < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                // Drawing twice in additive mode doubles the brightness of the edge glow.
                aMain.spriteBatch.Draw(Flare, crbfRect, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, crbfRect, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
        }
    }
}
