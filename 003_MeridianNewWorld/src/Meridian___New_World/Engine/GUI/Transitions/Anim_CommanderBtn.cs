/*
 * Animates the commander window opening and closing by tracing its border and then sliding in its
 * contents. PlayOpenAnim or PlayClosedAnim set the starting sizes and play a sound, Update grows
 * or shrinks three sizes each frame, and Render draws them in screen pixels that match texture
 * coordinates. Opening draws the top and left edges from the corner, then the right and bottom
 * edges, and starts revealing the centre once that second pair passes 300. Closing shrinks the
 * centre along with the second pair and retracts the first pair last. Completion is reported
 * through CommanderButton.AnimationFinished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI.Transitions
{
    public class Anim_CommanderBtn : DrawableGameComponent
    {
        // Stuff for our animation to work
        Main aMain;
        AnimType current;
        /// <summary>
        /// Length of the top and left edges, 0 to 512.
        /// </summary>
        float TopRWidth;    // for animating
        /// <summary>
        /// Length of the right and bottom edges, 0 to 512.
        /// </summary>
        float RightRWidth;  // for animating
        /// <summary>
        /// Revealed content height, up to 502 plus CommanderButton.SkillSize.
        /// </summary>
        float CenterHeight; // for animating

        public Anim_CommanderBtn(Game game, Main OurMain) : base(game)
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
            aMain.CommanderButton.AnimationFinished = false;
            TopRWidth = 0;
            RightRWidth = 0;
            CenterHeight = 0;
            aMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.CmdOpen, 0.0f);
        }

        public void PlayClosedAnim()
        {
            current = AnimType.Closing;
            aMain.CommanderButton.AnimationFinished = false;
            TopRWidth = 512.0f;
            RightRWidth = 512.0f;
            // Matches the opening target, reading SkillSize at the moment closing starts.
            CenterHeight = 502.0f + (float)aMain.CommanderButton.SkillSize;
            aMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.CmdClose, 0.0f);
        }

        public override void Update(GameTime gameTime)
        {
            float TimeModifier = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (TimeModifier > 0.4f)
            {
                TimeModifier = 0.4f;
            }
            // At 1700 units per second each 512-pixel edge takes about 0.3 s.
            float od = 1700.0f;

            if (current == AnimType.Opening)
            {
                if (TopRWidth < 512.0f)
                {
                    TopRWidth += TimeModifier * od;
                    if (TopRWidth > 512.0f)
                    {
                        TopRWidth = 512.0f;
                    }
                }
                // The exact comparison works because the clamp above assigns 512 itself.
                if (TopRWidth == 512.0f)
                {
                    if (RightRWidth < 512.0f)
                    {
                        RightRWidth += TimeModifier * od;
                        if (RightRWidth > 512.0f)
                        {
                            RightRWidth = 512.0f;
                        }
                    }
                }
                // The centre starts while the second pair is still growing. Example: if SkillSize
                // were 40, CenterHeight would run to 542, and the flag is set once because the <
                // test then fails.
                if (RightRWidth > 300.0f)
                {
                    if(CenterHeight < 502.0f + (float)aMain.CommanderButton.SkillSize)
                    {
                        CenterHeight += TimeModifier * od;
                        if (CenterHeight > 502.0f + (float)aMain.CommanderButton.SkillSize)
                        {
                            CenterHeight = 502.0f + (float)aMain.CommanderButton.SkillSize;
                            aMain.CommanderButton.AnimationFinished = true;
                        }
                    }
                }
            }

            if (current == AnimType.Closing)
            {
                {
                    if (RightRWidth > 0.0f)
                    {
                        RightRWidth -= TimeModifier * od;
                        if (RightRWidth < 0.0f)
                        {
                            RightRWidth = 0.0f;
                        }
                    }
                }
                // The centre shrinks at double speed, so it vanishes before the right edge unless
                // SkillSize exceeds 522. Top and left retract only after RightRWidth is clamped to
                // exactly 0.
                if (CenterHeight > 0.0f)
                {
                    CenterHeight -= TimeModifier * od * 2.0f;
                    if (CenterHeight < 0.0f)
                    {
                        CenterHeight = 0.0f;
                    }
                }
                if (RightRWidth == 0.0f)
                {
                    if (TopRWidth > 0.0f)
                    {
                        TopRWidth -= TimeModifier * od;
                        if (TopRWidth < 0.0f)
                        {
                            TopRWidth = 0.0f;
                            // The state stays Closing afterwards, so Render keeps running with all
                            // sizes at 0.
                            aMain.CommanderButton.AnimationFinished = true;
                        }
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

            Texture2D WndTex = aMain.CommanderButton.WndTex;
            // Flare colour follows the current player, with CurrentPlayer treated as 1-based.
            Texture2D Flare = aMain.GUI.Flares[aMain.CurrentPlayer - 1];
            float ShiftCoeffForX = 1.0f;
            // Each piece uses the same rectangle as source and destination, so edges are revealed
            // in place rather than stretched.
            Rectangle topRectangle = new Rectangle(0, 0, (int)TopRWidth, 10);
            Vector2 TopRVec = new Vector2(TopRWidth - 2.0f, 5.0f);
            Rectangle leftRectangle = new Rectangle(0, 0, 10, (int)TopRWidth);
            // Flare positions track the tip of each edge, offset 5 pixels to sit on the middle of
            // the 10-pixel strip.
            Vector2 LeftRVec = new Vector2(5.0f, TopRWidth);
            Rectangle rightRectangle = new Rectangle(502, 0, 10, (int)RightRWidth);
            Vector2 RightRVec = new Vector2(509.0f, RightRWidth);
            Rectangle botRectangle = new Rectangle(0, 502, (int)RightRWidth, 10);
            Vector2 BotRVec = new Vector2(RightRWidth, 507.0f);
            // The frame's inner area is 492 tall, between borders at 10 and 502, so it is capped
            // there. The contents texture below is not capped and can extend past the frame by
            // SkillSize.
            int intForCenterHeight = (int)CenterHeight;
            if (intForCenterHeight > 492)
            {
                intForCenterHeight = 492;
            }
            Rectangle innerDestRectangle = new Rectangle(10, 10, 492, intForCenterHeight);
            Rectangle outerSourceRectangle = new Rectangle(0, 10, 512, (int)CenterHeight);
            // A glow line centred on the bottom of the revealed contents that reaches well past
            // both sides.
            Rectangle flareRectangle = new Rectangle(-800, (int)CenterHeight - 24, 2048, 64);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            aMain.spriteBatch.Draw(WndTex, topRectangle, topRectangle, Color.White);
            aMain.spriteBatch.Draw(WndTex, leftRectangle, leftRectangle, Color.White);
            aMain.spriteBatch.Draw(WndTex, rightRectangle, rightRectangle, Color.White);
            aMain.spriteBatch.Draw(WndTex, botRectangle, botRectangle, Color.White);
            if (CenterHeight > 0.0f)
            {
                aMain.spriteBatch.Draw(WndTex, innerDestRectangle, innerDestRectangle, Color.White);
                aMain.spriteBatch.Draw(aMain.CommanderButton.CmdWnd, outerSourceRectangle, outerSourceRectangle, Color.White);
            }
            aMain.spriteBatch.End();
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            if (TopRWidth < 512.0f)
            {
                // Origin (32,32) centres the 64-pixel flare on the tip, and 1.57 rad turns it
                // about 90 degrees for the vertical edge.
                aMain.spriteBatch.Draw(Flare, TopRVec, new Rectangle(0, 0, 64, 64), Color.White, 0.0f, new Vector2(32, 32), ShiftCoeffForX, SpriteEffects.None, 0.0f);
                aMain.spriteBatch.Draw(Flare, LeftRVec, new Rectangle(0, 0, 64, 64), Color.White, 1.57f, new Vector2(32, 32), ShiftCoeffForX, SpriteEffects.None, 0.0f);
            }
            // These tip flares appear only during the second border phase.
            if (TopRWidth == 512.0f)
            {
                if (RightRWidth < 512.0f)
                {
                    aMain.spriteBatch.Draw(Flare, BotRVec, new Rectangle(0, 0, 64, 64), Color.White, 0.0f, new Vector2(32, 32), ShiftCoeffForX, SpriteEffects.None, 0.0f);
                    aMain.spriteBatch.Draw(Flare, RightRVec, new Rectangle(0, 0, 64, 64), Color.White, 1.57f, new Vector2(32, 32), ShiftCoeffForX, SpriteEffects.None, 0.0f);
                }
            }
            if (CenterHeight > 0.0f)
            {
                // Drawing twice additively doubles the brightness of the glow line.
                aMain.spriteBatch.Draw(Flare, flareRectangle, new Rectangle(0, 0, 64, 64), Color.White);
                aMain.spriteBatch.Draw(Flare, flareRectangle, new Rectangle(0, 0, 64, 64), Color.White);
            }
            aMain.spriteBatch.End();
        }
    }
}
