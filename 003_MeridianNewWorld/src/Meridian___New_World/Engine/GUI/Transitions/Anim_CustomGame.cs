/*
 * Runs the open and close transition of the Custom Game window. XFloat and YFloat are progress
 * values from 0 to 512 that Update advances each frame. Opening first widens the frame edges
 * horizontally and then reveals the window downward; closing shrinks both at once. Render maps
 * that progress to pixels and draws edge strips, additive flares and a partial copy of the
 * screen's AnimRender texture. The play methods reset AnimationFinished on the Custom Game screen,
 * and only the opening path sets it back to true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.Audio;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    //Class to handle the transition animation for Custom Game screen

    public class Anim_CustomGame : DrawableGameComponent
    {
        Main aMain;

        //The current animation in progress
        AnimType current;

        //Window Animation Control
        float XFloat, YFloat;

        /**Constructor**/
        public Anim_CustomGame(Game game, Main OurMain)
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

            aMain.Menu.CustomGameScrn.AnimationFinished = false;

            // Opening starts from nothing: there is no width and no revealed height.
            XFloat = 0;
            YFloat = 0;

            //SOUND
            aMain.Audio.PlaySound(SoundEffectName.MenuOpen, 0.0f);
        }

        /*Play Closed Animation*/
        public void PlayClosedAnim()
        {
            current = AnimType.Closing;

            aMain.Menu.CustomGameScrn.AnimationFinished = false;

            // Closing starts from the fully open state and counts down.
            XFloat = 512;
            YFloat = 512;

            //SOUND
            aMain.Audio.PlaySound(SoundEffectName.MenuClose, 0.0f);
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

            // At 1500 units per second, each axis covers 512 in about 0.34 seconds; at 60 frames
            // per second that is 25 units per frame.
            float animspeed = 1500;

            //Opening animation control
            if (current == AnimType.Opening)
            {
                if (XFloat < 512)
                {
                    XFloat += elapsed * animspeed;
                    if (XFloat > 512) XFloat = 512;
                }

                // The vertical reveal begins only after XFloat has been clamped to exactly 512, so
                // the two phases run one after the other.
                if (XFloat == 512)
                {
                    YFloat += elapsed * animspeed;

                    if (YFloat > 512)
                    {
                        YFloat = 512;
                        // This is the only place the screen learns that opening is complete; the
                        // closing path never sets the flag.
                        aMain.Menu.CustomGameScrn.AnimationFinished = true;
                    }
                }
            }


            //Closing animation control
            if (current == AnimType.Closing)
            {
                // Both values shrink together and snap to 0 once XFloat goes below 0. The state
                // stays Closing, so Render keeps drawing the zero-size result.
                if (XFloat > 0)
                {
                    XFloat -= elapsed * animspeed;
                    YFloat -= elapsed * animspeed;

                    if (XFloat < 0)
                    {
                        XFloat = 0;
                        YFloat = 0;
                    }
                }
            }

            base.Update(gameTime);
        }

        public void Render()
        {
            // Idle is set only in LoadContent, so nothing is drawn until the first play call.
            if (current == AnimType.Idle) return;

            //Viewport Variables
            int ScreenWidth = GraphicsDevice.Viewport.Width;
            int ScreenHeight = GraphicsDevice.Viewport.Height;

            //Get Window Texture
            Texture2D CGameWnd = aMain.Menu.Options_Graphics_Scrn.OptionsWnd;
            // The frame edges are cut from the options window texture, and the flare is always the
            // first flare texture.
            Texture2D Flare = aMain.GUI.Flares[0];

            // Progress is scaled to screen pixels: XFloat becomes 0 to 500 (a half-width) and
            // YFloat becomes 0 to 466 (the full height). For example, XFloat 256 gives 250 pixels.
            float fX = (XFloat / 512.0f);
            fX *= 500;

            int FinalXFloat = (int)fX;
            int OrigXFloat = (int)XFloat;

            float FLY = (YFloat / 512.0f);
            FLY *= 466;

            int FinalYFloat = (int)FLY;
            int OrigYFloat = (int)YFloat;

            //Destination Rectangles
            Rectangle DestRec = new Rectangle((ScreenWidth / 2), (ScreenHeight / 2) - 233, FinalXFloat, 44); //Top Right Corner
            // The source strips start at the texture's centre column, 512, and extend OrigXFloat
            // texels outward, so the edges grow from the screen centre to both sides. Each
            // 48-texel-high strip is drawn 44 pixels tall.
            Rectangle SourceRec = new Rectangle(512, 0, OrigXFloat, 48);

            Rectangle DestRec2 = new Rectangle((ScreenWidth / 2) - FinalXFloat, (ScreenHeight / 2) - 233, FinalXFloat, 44); //Top Left Corner
            Rectangle SourceRec2 = new Rectangle(512 - OrigXFloat, 0, OrigXFloat, 48);

            // The bottom edge sits 422 pixels below the top edge, inside the 466-pixel window.
            Rectangle DestRec3 = new Rectangle((ScreenWidth / 2), (ScreenHeight / 2) - 233 + 422, FinalXFloat, 44); //Bottom Right Corner
            Rectangle SourceRec3 = new Rectangle(512, 512 - 48, OrigXFloat, 48);

            Rectangle DestRec4 = new Rectangle((ScreenWidth / 2) - FinalXFloat, (ScreenHeight / 2) - 233 + 422, FinalXFloat, 44); //Bottom Left Corner
            Rectangle SourceRec4 = new Rectangle(512 - OrigXFloat, 512 - 48, OrigXFloat, 48);

            //Flare Destination Rectangles
            Rectangle DestFlareRec = new Rectangle((ScreenWidth / 2) + FinalXFloat - 82, (ScreenHeight / 2) - 233 - 88, 164, 220);
            Rectangle DestFlareRec1 = new Rectangle((ScreenWidth / 2) - FinalXFloat - 82, (ScreenHeight / 2) - 233 - 88, 164, 220);

            Rectangle DestFlareRec2 = new Rectangle((ScreenWidth / 2) + FinalXFloat - 82, (ScreenHeight / 2) - 233 + 422 - 102, 164, 220);
            Rectangle DestFlareRec3 = new Rectangle((ScreenWidth / 2) - FinalXFloat - 82, (ScreenHeight / 2) - 233 + 422 - 102, 164, 220);

            //Animation Destination Rectangles
            Rectangle DestRender = new Rectangle((ScreenWidth / 2) - 500, (ScreenHeight / 2) - 233, 1000, FinalYFloat); //Window
            // The source and destination are both 1000 by FinalYFloat, so the window image is
            // revealed top-down at a 1:1 scale rather than being stretched.
            Rectangle SourceRender = new Rectangle(0, 0, 1000, FinalYFloat);

            //Other
            Rectangle YDestFlareRec = new Rectangle((ScreenWidth / 2) - 1760, (ScreenHeight / 2) - 233 + FinalYFloat - 32, 3400, 64);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // The top edges are drawn only early in the opening, before the reveal has passed the
            // edge's 48-unit height; after that, the revealed window covers that area.
            if (YFloat < 48 && current == AnimType.Opening)
            {
                //Render top edges
                aMain.spriteBatch.Draw(CGameWnd, DestRec, SourceRec, Color.White);
                aMain.spriteBatch.Draw(CGameWnd, DestRec2, SourceRec2, Color.White);
            }

            aMain.spriteBatch.Draw(CGameWnd, DestRec3, SourceRec3, Color.White);
            aMain.spriteBatch.Draw(CGameWnd, DestRec4, SourceRec4, Color.White);

            // The window is skipped until at least one unit of height is revealed.
            if (OrigYFloat > 0)
            {
                //Render Window
                aMain.spriteBatch.Draw(aMain.Menu.CustomGameScrn.AnimRender, DestRender, SourceRender, Color.White);
            }

            aMain.spriteBatch.End();

            //Flares

            if (OrigXFloat > 0 && OrigXFloat < 512)
            {
                // Corner flares follow the growing ends of the edges and are shown only while the
                // width is still changing.
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                if (YFloat < 48 && current == AnimType.Opening)
                {
                    aMain.spriteBatch.Draw(Flare, DestFlareRec, new Rectangle(0, 0, 64, 64), Color.White);
                    aMain.spriteBatch.Draw(Flare, DestFlareRec1, new Rectangle(0, 0, 64, 64), Color.White);
                }

                aMain.spriteBatch.Draw(Flare, DestFlareRec2, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, DestFlareRec3, new Rectangle(0, 0, 64, 64), Color.White);



                aMain.spriteBatch.End();
            }

            // The horizontal flare rides along the lower border of the revealed area while the
            // height is still changing.
            if (OrigYFloat > 0 && OrigYFloat < 512)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                aMain.spriteBatch.Draw(Flare, YDestFlareRec, new Rectangle(0, 0, 64, 64), Color.White);
                // Drawing the same flare twice with additive blending doubles its brightness.
                aMain.spriteBatch.Draw(Flare, YDestFlareRec, new Rectangle(0, 0, 64, 64), Color.White);

                aMain.spriteBatch.End();
            }
        }
    }
}
