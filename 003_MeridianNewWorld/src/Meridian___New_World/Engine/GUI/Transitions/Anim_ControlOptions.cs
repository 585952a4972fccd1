/*
 * Runs the open and close animation of the controls options window as a game component.
 * PlayOpenAnim or PlayClosedAnim sets the mode, resets progress, clears the screen's
 * AnimationFinished flag and plays a sound. Update then moves XFloat and afterwards YFloat up to
 * 512 when opening, or moves both together down to 0 when closing. It sets the flag again when the
 * end is reached. Render is a separate method the owner must call while drawing. It draws bars
 * that grow out from the screen centre, the window body revealed from the top, and additive flare
 * glows at the moving edges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Engine.Audio;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_ControlOptions : DrawableGameComponent
    {
        Main aMain;
        /// <summary>
        /// Starts as Idle in LoadContent and only changes through the two Play methods, so Render
        /// draws nothing until one of them has run.
        /// </summary>
        AnimType current;
        /// <summary>
        /// Horizontal progress, from 0 (closed) to 512 (full width).
        /// </summary>
        float XFloat;
        /// <summary>
        /// Vertical progress, from 0 to 512, which only advances once XFloat has reached 512 during
        /// opening.
        /// </summary>
        float YFloat;

        public Anim_ControlOptions( Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
        }

        protected override void LoadContent()
        {
            current = AnimType.Idle;
            base.LoadContent();
        }

        /// <summary>
        /// Restarts from zero even if an animation is already running.
        /// </summary>
        public void PlayOpenAnim()
        {
            current = AnimType.Opening;
            aMain.Menu.Options_Controls_Scrn.AnimationFinished = false;
            XFloat = 0;
            YFloat = 0;
            aMain.Audio.PlaySound(SoundEffectName.MenuOpen, 0f);
        }
        /// <summary>
        /// Always starts from the fully open state (512, 512), whatever the current progress is.
        /// </summary>
        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.Menu.Options_Controls_Scrn.AnimationFinished = false;
            XFloat = 512;
            YFloat = 512;
            aMain.Audio.PlaySound(SoundEffectName.MenuClose, 0f);
        }


        public override void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Capping the frame time keeps a long stall from jumping far, although 0.4 s × 1500 =
            // 600 still exceeds 512, so one stalled frame can complete a phase.
            if (seconds > 0.4f) { seconds = 0.4f; }
            float speed = 1500;

            if (current == AnimType.Opening)
            {
                // At 1500 units/s each 512-unit phase takes about 0.34 s. At 60 fps that is a step
                // of about 25 units, so roughly 21 frames.
                if (XFloat < 512)
                {
                    XFloat += seconds * speed;
                    if (XFloat > 512) { XFloat = 512; }
                }
                // The exact float comparison works because the clamp above assigns exactly 512. On
                // the frame XFloat arrives, vertical growth begins in the same Update.
                if (XFloat == 512)
                {
                    YFloat += seconds * speed;
                    if (YFloat > 512) { YFloat = 512; aMain.Menu.Options_Controls_Scrn.AnimationFinished = true; }
                }
            }
            if (current == AnimType.Closing)
            {
                // Both values start at 512 and shrink by the same step, so they hit zero together.
                // The clamp on XFloat therefore zeroes YFloat as well.
                if (XFloat > 0)
                {
                    XFloat -= seconds * speed;
                    YFloat -= seconds * speed;
                    if (XFloat < 0) { XFloat = 0; YFloat = 0; aMain.Menu.Options_Controls_Scrn.AnimationFinished = true; }
                }
            }


            base.Update(gameTime);
        }



        public void Render()
        {
            if (current == AnimType.Idle) { return; }


            int w = base.GraphicsDevice.Viewport.Width;
            int h = base.GraphicsDevice.Viewport.Height;
            Texture2D wnd = aMain.Menu.Options_Controls_Scrn.OptionsWnd;
            Texture2D edge = aMain.GUI.Flares[0];


            // Maps 0..512 progress onto 0..403 screen pixels, which is half the 806-wide window.
            // For example, XFloat 256 gives X 201. IXFloat stays in texture pixels for source
            // widths.
            float XConv = (XFloat / 512f);
            XConv *= 403;
            int X = (int)XConv;
            int IXFloat = (int)XFloat;

            float YConv = (YFloat / 512f);
            YConv *= 403;
            int Y = (int)YConv;
            int IYFloat = (int)YFloat;




            // The right half of the top bar starts at screen centre and grows right, using texture
            // columns from 512 rightward. The left half ends at centre, using columns ending at
            // 512. 48 source rows are squeezed into 38 screen rows.
            Rectangle rectB = new Rectangle((w / 2), (h / 2) - 201, X, 38);
            Rectangle rectBV = new Rectangle(512, 0, IXFloat, 48);

            Rectangle rectA = new Rectangle((w / 2) - X, (h / 2) - 201, X, 38);
            Rectangle rectAV = new Rectangle(512 - IXFloat, 0, IXFloat, 48);


            // The same two halves for the bottom bar, 365 pixels lower, taken from texture rows
            // 464–511.
            Rectangle rectBottom = new Rectangle((w / 2), (h / 2) - 201 + 365, X, 38);
            Rectangle rectBottomV = new Rectangle(512, 464, IXFloat, 48);

            Rectangle rectBottomA = new Rectangle((w / 2) - X, (h / 2) - 201 + 365, X, 38);
            Rectangle rectBottomAV = new Rectangle(512 - IXFloat, 464, IXFloat, 48);


            // Flare quads 164×220 are centred horizontally (82 is half of 164) on the moving ends
            // of each bar.
            Rectangle rectEdgeB = new Rectangle((w / 2) + X - 82, (h / 2) - 201 - 88, 164, 220);
            Rectangle rectEdgeA = new Rectangle((w / 2) - X - 82, (h / 2) - 201 - 88, 164, 220);

            Rectangle rectEdgeBBottom = new Rectangle((w / 2) + X - 82, (h / 2) - 201 + 365 - 102, 164, 220);
            Rectangle rectEdgeABottom = new Rectangle((w / 2) - X - 82, (h / 2) - 201 + 365 - 102, 164, 220);


            // The body is revealed top-down at 1:1 scale, because destination and source both use
            // height Y and width 806.
            Rectangle rectBodyBottom = new Rectangle((w / 2) - 403, (h / 2) - 201, 806, Y);
            Rectangle rectBodyBottomV = new Rectangle(0, 0, 806, Y);             


            // A wide glow strip is centred vertically on the body's moving lower edge (32 is half
            // of its 64 height).
            Rectangle rectBottomRed = new Rectangle(w / 2 - 1760, h/2 - 200 + Y - 32, 3400, 64);         




            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The top bar is only drawn while opening and until the vertical reveal has passed 48.
            if (IYFloat < 48 && current == AnimType.Opening)
            {
                aMain.spriteBatch.Draw(wnd, rectB, rectBV, Color.White);
                aMain.spriteBatch.Draw(wnd, rectA, rectAV, Color.White);
            }
            aMain.spriteBatch.Draw(wnd, rectBottom, rectBottomV, Color.White);
            aMain.spriteBatch.Draw(wnd, rectBottomA, rectBottomAV, Color.White);

            // Skipped while the body height is still zero. ControlRender is cast to Texture2D
            // here.
            if (IYFloat > 0)
            {
                aMain.spriteBatch.Draw((Texture2D)aMain.Menu.Options_Controls_Scrn.ControlRender, rectBodyBottom, rectBodyBottomV, Color.White);
            }
            aMain.spriteBatch.End();


            // Edge flares only appear while horizontal motion is in progress, not at either end.
            if (IXFloat > 0 && IXFloat < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                if (IYFloat < 48 && current == AnimType.Opening)
                {
                    aMain.spriteBatch.Draw(edge, rectEdgeB, new Rectangle(0, 0, 64, 64), Color.White);
                    aMain.spriteBatch.Draw(edge, rectEdgeA, new Rectangle(0, 0, 64, 64), Color.White);
                }
                aMain.spriteBatch.Draw(edge, rectEdgeBBottom, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(edge, rectEdgeABottom, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
            // The sweep glow only appears during vertical motion. It is drawn twice at the same
            // spot, so additive blending adds its colour twice.
            if (IYFloat > 0 && IYFloat < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                aMain.spriteBatch.Draw(edge, rectBottomRed, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(edge, rectBottomRed, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.End();
            }
        }
    }
}
