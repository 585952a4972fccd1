/*
 * Keeps a fixed pool of sixteen objective slots and draws the active ones as a right-aligned list
 * that fades in, with completed entries tinted. LoadContent creates the pool, and Objectives is
 * null until then, so it must run before any other method here touches Objectives. AddMission
 * fills the first free slot, MarkMission sets completion, ClearMissions and SetObjectives reset
 * the pool, and ObjectivesCount gates Render. Render is a public method, not a Draw override, so
 * it runs only when its owner calls it. Row position comes from the slot index, so inactive slots
 * leave gaps in the drawn list.
 */
#region Using Statements

using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World.Engine.GUI;
#endregion

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class MissionObjectives : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Main aMain;
        GameGUI aGUI;

        SpriteFont Font_t;
        Texture2D EmptySquare;
        Texture2D TickedSquare;
        Texture2D MissionPaint;

        /// <summary>
        /// Slot array: a slot is in use only while IsActive is true, and an inactive slot keeps its
        /// old text and flags until AddMission reuses it.
        /// </summary>
        public Objective[] Objectives;

        public MissionObjectives(Game game, Main OurMain, GameGUI TheGUI)
            : base(game)
        {
            aMain = OurMain;
            aGUI = TheGUI;
        }

        /// <summary>
        /// Counts slots in use, not the array length; Render skips all drawing when this is zero.
        /// </summary>
        public Int32 ObjectivesCount()
        {
            Int32 count = 0;
            for (Int32 i = 0; i < Objectives.Length; i++)
            {
                if (Objectives[i].IsActive == true)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Only active slots are counted, so a completed flag left on an inactive slot is ignored.
        /// </summary>
        public Int32 ObjectivesCompletedCount()
        {
            Int32 count = 0;
            for (Int32 i = 0; i < Objectives.Length; i++)
            {
                if (Objectives[i].IsActive == true)
                {
                    if (Objectives[i].Completed == true)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Clears only IsActive; each slot keeps its text, alpha and completion until it is reused.
        /// </summary>
        public void ClearMissions()
        {
            for (Int32 i = 0; i < Objectives.Length; i++)
            {
                Objectives[i].IsActive = false;
            }
        }

        /// <summary>
        /// Takes the lowest-index inactive slot; when all sixteen are in use, the objective is
        /// silently dropped. The slot is reset to not completed and alpha 0, so it fades in again.
        /// </summary>
        public void AddMission(String TextID)
        {
            Int32 ID = -1;

            for (Int32 i = 0; i < Objectives.Length; i++)
            {
                if (Objectives[i].IsActive == false)
                {
                    ID = i;
                    break;
                }
            }

            if (ID == -1)
            {
                return;
            }

            Objectives[ID].TextID = TextID;
            Objectives[ID].Completed = false;
            Objectives[ID].Alpha = 0;

            // A lookup result equal to "Error." is treated as a missing string, and the raw TextID
            // is displayed instead.
            String Text = aMain.Scripts.MapStringsStorage.GetString(TextID);
            if (Text == "Error.")
            {
                Text = TextID;
            }

            Objectives[ID].Text = Text;
            Objectives[ID].IsActive = true;
        }

        /// <summary>
        /// Clears the pool, then copies entries into slots 0 onward. o must hold at most sixteen
        /// entries or the loop runs past the pool; slots beyond o.Length stay inactive from
        /// ClearMissions.
        /// </summary>
        public void SetObjectives(Objective[] o)
        {
            ClearMissions();
            for (Int32 i = 0; i < o.Length; i++)
            {
                Objectives[i] = o[i];
            }
        }

        /// <summary>
        /// Only the upper bound is checked, so ID must be non-negative. Marks on inactive slots are
        /// ignored, and Completed can also be set back to false.
        /// </summary>
        public void MarkMission(int ID, bool Completed)
        {
            if (ID < Objectives.Length)
            {
                if (Objectives[ID].IsActive == true)
                {
                    Objectives[ID].Completed = Completed;
                }
            }
        }

        protected override void LoadContent()
        {
            Font_t = Game.Content.Load <SpriteFont>("Fonts\\Font_vt");

            EmptySquare = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off");
            TickedSquare = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Tick");
            MissionPaint = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\MissionPaint");

            // Sixteen slots is the cap on objectives shown at once.
            Objectives = new Objective[16];

            for (Int32 i = 0; i < Objectives.Length; i++)
            {
                Objectives[i] = new Objective();
                Objectives[i].IsActive = false;
            }

            base.LoadContent();
        }

        /// <summary>
        /// Alpha grows by 240 per second of elapsed time, so at 60 frames per second it gains about
        /// 4 per frame and nears 255 in about a second.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            Single elapsed = (Single)gameTime.ElapsedGameTime.TotalSeconds;

            // Cap the elapsed
            if (elapsed > 0.4f) { elapsed = 0.4f; }

            Int32 WWidth = GraphicsDevice.Viewport.Width;
            Int32 WHeight = GraphicsDevice.Viewport.Height;

            if (ObjectivesCount() > 0)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                   for (Int32 i = 0; i < Objectives.Length; i++)
                   {
                       if (Objectives[i].IsActive == true)
                       {
                           // The sum is stored only while it is below 255, so alpha stops at its
                           // last value under 255 and the byte never wraps; the 0.4 s cap limits
                           // one step to 96.
                           Single newAlpha = Objectives[i].Alpha + (elapsed * 240.0f);
                           if (newAlpha < 255.0f )
                           {
                               Objectives[i].Alpha = (Byte)newAlpha;
                           }

                           Vector2 Size = Font_t.MeasureString(Objectives[i].Text);
                           // Text is right-aligned to end 27 px from the right edge, and rows are
                           // 17 px apart from y 128. For example, slot 2 sits at y 162 and is
                           // drawn 2 px higher at 160.
                           Vector2 Position = new Vector2(WWidth - 27 - Size.X, 128 + (i * 17));

                           if (Objectives[i].Completed == false)
                           {
                               // Equal grey and alpha acts as premultiplied white under
                               // AlphaBlend, so the strip, text and box fade together.
                               Color PColor = new Color(Objectives[i].Alpha, Objectives[i].Alpha, Objectives[i].Alpha, Objectives[i].Alpha);

                               aMain.spriteBatch.Draw(MissionPaint, new Rectangle(WWidth - 340, (Int32)Position.Y - 2, 335, 17), PColor);
                               // A black copy one pixel down and right gives the text a drop
                               // shadow.
                               aMain.spriteBatch.DrawString(Font_t, Objectives[i].Text, new Vector2(Position.X + 1, (Position.Y - 2) + 1), new Color(0, 0, 0, (int)Objectives[i].Alpha));
                               aMain.spriteBatch.DrawString(Font_t, Objectives[i].Text, new Vector2(Position.X, Position.Y - 2), PColor);
                               aMain.spriteBatch.Draw(EmptySquare, new Rectangle(WWidth - 21, (Int32)Position.Y - 2, 17, 17), PColor);
                           }

                           if (Objectives[i].Completed == true)
                           {
                               // Completed rows use a tinted strip, text in fixed grey at full
                               // opacity and a ticked box; only the strip, shadow and box follow
                               // the fade.
                               Color BackColor = new Color(165, 177, 160, (int)Objectives[i].Alpha);
                               Color PColor = new Color(Objectives[i].Alpha, Objectives[i].Alpha, Objectives[i].Alpha, Objectives[i].Alpha);

                               aMain.spriteBatch.Draw(MissionPaint, new Rectangle(WWidth - 340, (Int32)Position.Y - 2, 335, 17), BackColor);
                               aMain.spriteBatch.DrawString(Font_t, Objectives[i].Text, new Vector2(Position.X + 1, (Position.Y - 2) + 1), new Color(0, 0, 0, (int)Objectives[i].Alpha));
                               aMain.spriteBatch.DrawString(Font_t, Objectives[i].Text, new Vector2(Position.X, Position.Y - 2), new Color(168, 168, 168, 255));
                               aMain.spriteBatch.Draw(TickedSquare, new Rectangle(WWidth - 21, (Int32)Position.Y - 2, 17, 17), PColor);
                           }
                       }
                   }
                aMain.spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
