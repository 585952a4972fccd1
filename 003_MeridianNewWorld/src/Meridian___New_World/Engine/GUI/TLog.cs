/*
 * Shows a five-line on-screen message log, with the newest message at the top and older ones
 * pushed down. Each message waits for a delay, then fades out, and also plays a short additive
 * flash when it arrives. Callers add entries with AddLogMessage. Render both draws the log and
 * advances all the timers, so messages age only on frames where Render runs while aMain.InGame is
 * true. LoadContent allocates the per-slot arrays, so it has to run before any other member is
 * used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine.GUI
{
    public class TLog : DrawableGameComponent
    {
        #region things
        string[] theLog;
        /// <summary>
        /// World X and Z of each message's event, shifted along with the text. A slot's value is
        /// reset to zero when it fades out completely.
        /// </summary>
        public Vector2[] Positions;
        MessageType[] mTypes;
        /// <summary>
        /// Alpha of each slot, 0 to 255. A slot with 0 counts as empty for IsElementInLog and draws
        /// fully transparent.
        /// </summary>
        byte[] mVisibility;
        /// <summary>
        /// Strength of the arrival flash drawn in the additive pass. Nothing is drawn for a slot
        /// while this is 0.
        /// </summary>
        byte[] mAppear;
        /// <summary>
        /// False while the flash is still ramping up and true once it is falling. All five start
        /// true, so slots that were never filled don't flash.
        /// </summary>
        bool[] mSwitch;
        /// <summary>
        /// Countdown before a slot starts to fade. New messages get 600, and the count falls by the
        /// per-frame step in Render.
        /// </summary>
        int[] mDelay;
        float NinetyRadians;

        Texture2D Warning;
        Texture2D Info;
        Texture2D Achi;
        Texture2D PlayerDefeated;
        Texture2D LogBck;

        public SpriteFont Font;

        ContentManager InGameContent;

        Main aMain;
        #endregion
        public TLog(Game game, ContentManager aCn, Main AMain)
            : base(game)
        {
            InGameContent = aCn;
            aMain = AMain;
        }

        protected override void LoadContent()
        {
            theLog = new string[5];
            mTypes = new MessageType[5];
            Positions = new Vector2[5];
            mVisibility = new byte[5];
            mAppear = new byte[5];
            mSwitch = new bool[5];
            // All five start true, which keeps empty slots from running the ramp-up branch in
            // Render.
            mSwitch[0] = true;
            mSwitch[1] = true;
            mSwitch[2] = true;
            mSwitch[3] = true;
            mSwitch[4] = true;
            mDelay = new int[5];
            for (int i = 0; i < 5; i++)
            {
                mTypes[i] = MessageType.mNone;
            }
            Font = InGameContent.Load<SpriteFont>("Fonts\\Font_t");
            PlayerDefeated = InGameContent.Load<Texture2D>("Textures\\GUI\\Log\\PlayerDefeated");
            Achi = InGameContent.Load<Texture2D>("Textures\\GUI\\Log\\Achi");
            Warning = InGameContent.Load<Texture2D>("Textures\\GUI\\Log\\Warning");
            Info = InGameContent.Load<Texture2D>("Textures\\GUI\\Log\\Info");
            LogBck = InGameContent.Load<Texture2D>("Textures\\GUI\\Window\\PanelPaint");
            NinetyRadians = MathHelper.ToRadians(90);
            ClearLog();
            base.LoadContent();
        }

        /// <summary>
        /// Needs an exact text match in a slot that is still visible, so a message that has faded
        /// to 0 can be added again.
        /// </summary>
        public bool IsElementInLog(string Element)
        {
            for (int i = 0; i < theLog.Length; i++)
            {
                if (theLog[i] == Element && mVisibility[i] > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddLogMessage(string aMessage, string AchiName)
        {
        }

        /// <summary>
        /// All seven per-slot arrays move down one slot in step, so slot i keeps its text, type,
        /// position and timers together. The old slot 4 is discarded, and slot 0 receives the new
        /// message at full visibility, a 600 delay and a flash that starts at 128 and rises.
        /// </summary>
        public void AddLogMessage(string aMessage, MessageType mType, Vector3 Pos)
        {
            mSwitch[4] = mSwitch[3];
            mSwitch[3] = mSwitch[2];
            mSwitch[2] = mSwitch[1];
            mSwitch[1] = mSwitch[0];
            mSwitch[0] = false;
            mAppear[4] = mAppear[3];
            mAppear[3] = mAppear[2];
            mAppear[2] = mAppear[1];
            mAppear[1] = mAppear[0];
            mAppear[0] = 128;
            Positions[4] = Positions[3];
            Positions[3] = Positions[2];
            Positions[2] = Positions[1];
            Positions[1] = Positions[0];
            Positions[0] = new Vector2(Pos.X, Pos.Z);
            theLog[4] = theLog[3];
            theLog[3] = theLog[2];
            theLog[2] = theLog[1];
            theLog[1] = theLog[0];
            theLog[0] = aMessage;
            mTypes[4] = mTypes[3];
            mTypes[3] = mTypes[2];
            mTypes[2] = mTypes[1];
            mTypes[1] = mTypes[0];
            mTypes[0] = mType;
            mVisibility[4] = mVisibility[3];
            mVisibility[3] = mVisibility[2];
            mVisibility[2] = mVisibility[1];
            mVisibility[1] = mVisibility[0];
            mVisibility[0] = 255;
            mDelay[4] = mDelay[3];
            mDelay[3] = mDelay[2];
            mDelay[2] = mDelay[1];
            mDelay[1] = mDelay[0];
            mDelay[0] = 600;
            aMain.GameCam.LastEventID = 0;
        }

        /// <summary>
        /// Clears only the text, type and visibility. Delay, flash state and positions keep their
        /// values.
        /// </summary>
        public void ClearLog()
        {
            for (int i = 0; i < 5; i++)
            {
                theLog[i] = " ";
                mTypes[i] = MessageType.mNone;
                mVisibility[i] = 0;
            }
        }

        public void Render(GameTime gameTime)
        {
            // This return also stops the timers, so messages don't age while aMain.InGame is
            // false.
            if (!aMain.InGame)
            {
                return;
            }
            
            int Width = GraphicsDevice.Viewport.Width;
            int Height = GraphicsDevice.Viewport.Height;

            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            for (int i = 0; i < 5; i++)
            {
                // Per-frame step, elapsed milliseconds times 0.1 cut to a byte with a minimum of
                // 1. A 16.7 ms frame gives 1, so the 600 delay lasts 600 frames (about 10 s at 60
                // fps). A 33.3 ms frame gives 3.
                byte Visibility = (byte)(gameTime.ElapsedGameTime.TotalMilliseconds * 0.1f);
                if (Visibility < 1)
                {
                    Visibility = 1;
                }
                int tempVis = mDelay[i];
                byte vAdd = Visibility;
                bool DidHandleDelay = false;
                // The delay is clamped at zero rather than allowed to go negative, which lets the
                // test below see exactly 0.
                if (tempVis - vAdd < 0)
                {
                    tempVis = 0;
                    DidHandleDelay = true;
                }

                if (!DidHandleDelay)
                {
                    tempVis -= vAdd;
                }
                mDelay[i] = tempVis;

                // Fading starts only when the delay is used up. At a step of 1, a message at 255
                // takes 255 frames to vanish, after 600 frames of waiting.
                if (mDelay[i] == 0)
                {
                    
                    tempVis = mVisibility[i];
                    vAdd = Visibility;
                    bool DidHandleVisibility = false;
                    if (tempVis - vAdd < 0)
                    {
                        mVisibility[i] = 0;
                        // The position of a fully faded slot is reset along with its alpha.
                        Positions[i] = Vector2.Zero;
                        DidHandleVisibility = true;
                    }

                    if (!DidHandleVisibility)
                    {
                        if (mVisibility[i] > 0)
                        {
                            mVisibility[i] -= Visibility;
                        }
                    }
                }

                if (mAppear[i] < 255 && mSwitch[i] == false)
                {
                    mAppear[i] = (byte)(mAppear[i] + (Visibility * 5));
                    // This test adds the step a second time to the already increased value. At a
                    // step of 1, the flash rises 128, 133, … 253, and there 253 + 5 ≥ 255 flips
                    // the switch. In the same frame the branch below already starts lowering it.
                    if (mAppear[i] + (Visibility * 5) >= 255)
                    {
                        mSwitch[i] = true;
                    }
                }

                // The flash falls by five steps per frame. The result is set to 0 as soon as
                // another step would reach zero, so it stops before the byte can wrap.
                if (mAppear[i] > 0 && mSwitch[i])
                {
                    mAppear[i] = (byte)(mAppear[i] - (Visibility * 5));
                    if (mAppear[i] - (Visibility * 5) <= 0)
                    {
                        mAppear[i] = 0;
                    }
                }

                // From here on Visibility holds the slot's alpha instead of the time step.
                Visibility = mVisibility[i];
                Rectangle LogBckRect = new Rectangle(15, 73 + (i * 24), 300, 20);
                Rectangle SourceRect = new Rectangle(0, 0, LogBck.Width, LogBck.Height);
                // Each row is 300 by 20 pixels at x = 15 and y = 73 + 24·i, so slot 0 (the newest)
                // is at the top. This dark base layer fades with the row's alpha.
                aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(0, 0, 0, (int)Visibility), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                // Each message type adds a tinted layer and an icon at (8, 71 + 24·i). Byte minus
                // int gives an int, and XNA's int Color constructor clamps negative channels to 0.
                if (mTypes[i] == MessageType.mPlayerDefeated)
                {
                    aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Visibility, Visibility - 50, 0, Visibility), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    aMain.spriteBatch.Draw(PlayerDefeated, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Visibility, Visibility, Visibility, Visibility));
                }

                if (mTypes[i] == MessageType.mAchievement)
                {
                    aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Visibility, Visibility - 50, 0, Visibility), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    aMain.spriteBatch.Draw(Achi, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Visibility, Visibility, Visibility, Visibility));
                }

                if (mTypes[i] == MessageType.mWarning)
                {
                    aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Visibility, Visibility - 100, Visibility - 100, Visibility), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    aMain.spriteBatch.Draw(Warning, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Visibility, Visibility, Visibility, Visibility));
                }

                if (mTypes[i] == MessageType.mInformation)
                {
                    aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Visibility - 100, Visibility - 50, Visibility, Visibility), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    aMain.spriteBatch.Draw(Info, new Rectangle(9, 71 + (i * 24) + 1, 22, 22), new Color(Visibility, Visibility, Visibility, Visibility));
                }
                
                // Black text one pixel lower and to the right, then white text, gives the row a
                // drop shadow at the row's alpha.
                aMain.spriteBatch.DrawString(Font, theLog[i], new Vector2(33, 75 + (i * 24) - 2 + 1), new Color(0, 0, 0, (int)Visibility));
                aMain.spriteBatch.DrawString(Font, theLog[i], new Vector2(32, 75 + (i * 24) - 2), new Color(Visibility, Visibility, Visibility, Visibility));
            }
            aMain.spriteBatch.End();

            // Second pass with additive blending. Colour is added on top of the rows, so the flash
            // brightens them without hiding them.
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            for (int i = 0; i < 5; i++)
            {
                if (mAppear[i] > 0)
                {
                    byte Appear = (byte)mAppear[i];
                    Rectangle LogBckRect = new Rectangle(15, 73 + (i * 24), 300, 20);
                    Rectangle SourceRect = new Rectangle(0, 0, LogBck.Width, LogBck.Height);
                    aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Appear, Appear, Appear, Appear), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    if (mTypes[i] == MessageType.mPlayerDefeated)
                    {
                        aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Appear, Appear - 100, Appear - 100, Appear), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                        aMain.spriteBatch.Draw(PlayerDefeated, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Appear, Appear, Appear, Appear));
                        // A flare texture, rotated 90 degrees about (32, 32) and scaled 7 times,
                        // is placed over the row at x = 47. The Flares index depends on the type
                        // (3 for defeat and achievement, 2 for warning, 0 for information), and
                        // mNone rows get only the plain flash layer.
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[3], new Vector2(47, 73 + (i * 24)), SourceRect, new Color(Appear, Appear, Appear, Appear), NinetyRadians, new Vector2(32, 32), 7, SpriteEffects.None, 0);
                    }

                    if (mTypes[i] == MessageType.mAchievement)
                    {
                        aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Appear, Appear - 100, Appear - 100, Appear), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                        aMain.spriteBatch.Draw(Achi, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Appear, Appear, Appear, Appear));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[3], new Vector2(47, 73 + (i * 24)), SourceRect, new Color(Appear, Appear, Appear, Appear), NinetyRadians, new Vector2(32, 32), 7, SpriteEffects.None, 0);
                    }

                    if (mTypes[i] == MessageType.mWarning)
                    {
                        aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Appear, Appear - 100, Appear - 100, Appear), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                        aMain.spriteBatch.Draw(Warning, new Rectangle(8, 71 + (i * 24), 24, 24), new Color(Appear, Appear, Appear, Appear));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[2], new Vector2(47, 73 + (i * 24)), SourceRect, new Color(Appear, Appear, Appear, Appear), NinetyRadians, new Vector2(32, 32), 7, SpriteEffects.None, 0);
                    }

                    if (mTypes[i] == MessageType.mInformation)
                    {
                        aMain.spriteBatch.Draw(LogBck, LogBckRect, SourceRect, new Color(Appear - 100, Appear - 50, Appear, Appear), 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                        aMain.spriteBatch.Draw(Info, new Rectangle(9, 71 + (i * 24) + 1, 22, 22), new Color(Appear, Appear, Appear, Appear));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[0], new Vector2(47, 73 + (i * 24)), SourceRect, new Color(Appear, Appear, Appear, Appear), NinetyRadians, new Vector2(32, 32), 7, SpriteEffects.None, 0);
                    }
                }
            }
            aMain.spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
