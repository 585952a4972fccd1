/*
 * A branching dialogue window made as a game component. Scripts build a list of nodes with
 * AddConversationItem, attach reply links to the newest node with AddConversationLinkToLast, can
 * set two speech-bubble tiles with SetConvBubble, and then call InitiateConversation to start at
 * node 0. Each Update hit-tests the mouse against the current node's link rows. A click either
 * moves CurrentID to the link's target node or calls a script function named by the link. A
 * navigation click can also show a transmission and hold back the next node's voice line until
 * TransmissionDelay runs out. Render must be called separately. It fades the window in and draws
 * it with the same row layout that Update tests against. ClearConversation resets all of this
 * state and also empties Main's CurrentConvIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class ConversationWnd : DrawableGameComponent
    {
        /// <summary>
        /// A node's position in this list is its ID. The LinkID values on links are indexes into
        /// this list.
        /// </summary>
        List<ConvItem> ConvTree;
        /// <summary>
        /// -1 means no conversation is selected. Update and Render do nothing unless CurrentID is a
        /// valid index into ConvTree.
        /// </summary>
        public int CurrentID = -1;
        /// <summary>
        /// The link row under the mouse, or -1 for none. Update recomputes it every frame and
        /// Render reads it to choose the lit button texture.
        /// </summary>
        int PointAt = -1;
        Main aMain;
        bool ConversationOn;

        Texture2D Wnd, Btn, Btn_Lit;
        SpriteFont Fnt;
        /// <summary>
        /// The fade-in level. Render raises it by 5 each call and ClearConversation puts it back to
        /// 0. Starting from 0 it reaches exactly 255 after 51 frames.
        /// </summary>
        byte Alpha;

        /// <summary>
        /// Counts frames, not seconds. After a click it is set to 40, and clicks are ignored until
        /// it reaches 0. Without it, holding the button down would fire on every frame, because the
        /// code checks Pressed and not the moment the button goes down.
        /// </summary>
        int Delay;
        /// <summary>
        /// Counts seconds. While it is above zero, the voice line for a node reached through a link
        /// is held back.
        /// </summary>
        float TransmissionDelay;
        /// <summary>
        /// Set when a link moves to a new node. It stays set until that node's transmission sound
        /// has been played, so the sound plays once.
        /// </summary>
        bool NotPlayedTr;

        /// <summary>
        /// Tile coordinates of the two speech-bubble labels, with -1 meaning unset. The bubble goes
        /// to Conv2 when a node's sound plays and to Conv1 when the player follows a link.
        /// </summary>
        int Conv1X, Conv1Z, Conv2X, Conv2Z;

        public ConversationWnd(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        #region Initialize & Load Content
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            ConvTree = new List<ConvItem>();

            Wnd = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip");
            Btn = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");
            Btn_Lit = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz_Full");
            Fnt = Game.Content.Load<SpriteFont>("Fonts\\Font_s");

            base.LoadContent();
        }
        #endregion

        public bool IsConversationOn()
        {
            return ConversationOn;
        }

        /// <summary>
        /// Empties every node's links and then the list itself, and returns all indexes and bubble
        /// tiles to -1. It does not remove any bubble labels already placed.
        /// </summary>
        public void ClearConversation()
        {
            if (ConvTree.Count > 0)
            {
                foreach (ConvItem Ci in ConvTree)
                {
                    Ci.Links.Clear();
                }
            }

            ConvTree.Clear();
            ConversationOn = false;
            NotPlayedTr = false;
            CurrentID = -1;
            Alpha = 0;
            Conv1X = -1;
            Conv1Z = -1;
            Conv2X = -1;
            Conv2Z = -1;

            aMain.CurrentConvIDs.Clear();
        }
         
        /// <summary>
        /// Always sets CurrentID to 0, but only turns the window on and plays node 0's sound when
        /// items already exist. Nodes therefore have to be added before this call.
        /// </summary>
        public void InitiateConversation()
        {
            CurrentID = 0;

            if (ConvTree.Count > 0)
            {
                ConversationOn = true;
                NotPlayedTr = false;

                aMain.Audio.PlayTransmission(ConvTree[CurrentID].SoundID);

                if (Conv2X != -1)
                    aMain.GUI.Labels.AddTexture(Conv2X, Conv2Z, @"GUI\Bubble");
            }
        }

        /// <summary>
        /// Only stores the tiles. They take effect at the next InitiateConversation or link change,
        /// and passing -1 turns the bubble off.
        /// </summary>
        public void SetConvBubble(int Tile1X, int Tile1Z, int Tile2X, int Tile2Z)
        {
            Conv1X = Tile1X;
            Conv1Z = Tile1Z;

            Conv2X = Tile2X;
            Conv2Z = Tile2Z;
        }

        /// <summary>
        /// The new node's ID is the list count before it is added, and links pass that number as
        /// LinkNum to reach it. The text is looked up, wrapped and justified once here, not in
        /// every frame.
        /// </summary>
        public void AddConversationItem(int Sound, string TxtID, int FaceID, string NameID)
        {
            ConvItem Item = new ConvItem();

            Item.SoundID = Sound;

            // Wordwrap
            string Word = String.Empty;
            Word = aMain.Scripts.GetStringFromMapLng(TxtID);
            Word = Utility.WordWrap(Word, 31);
            Word = Utility.Justify(Word, 400, aMain.spriteFont);
            Item.ConvTxt = Word;

            Item.FaceID = FaceID;
            Item.NameTxt = aMain.Scripts.GetStringFromMapLng(NameID);
            Item.Links = new List<ConvLink>();

            aMain.CurrentConvIDs.Add(TxtID);
            
            ConvTree.Add(Item);
        }

        /// <summary>
        /// Adds the link to the most recently added node. If no node exists, ConvTree[-1] throws
        /// ArgumentOutOfRangeException. A Function of "None" makes this a navigation link to node
        /// LinkNum; any other value makes a click call that script method instead.
        /// </summary>
        public void AddConversationLinkToLast(string TxtID, int LinkNum, string Function, int FaceID, int SoundID, string NameID, float TrDelay, string LinkLabel)
        {
            // Regular Link
            ConvLink Link = new ConvLink();

            Link.TransmissionTxt = TxtID;
            string Word = aMain.Scripts.GetStringFromMapLng(LinkLabel);
            Link.NameID = NameID;
            Link.FaceID = FaceID;
            Link.SoundID = SoundID;
            Link.TrDelay = TrDelay;
            
            // Removes characters from the end until the label measures 496 px or less in Fnt. That
            // fits inside the 512 px button with 8 px to spare on each side. An empty label
            // measures 0, so the loop always ends.
            if (Fnt.MeasureString(Word).X > 496)
            {
                for (; Fnt.MeasureString(Word).X > 496; )
                {
                    Word = Word.Remove(Word.Length - 1, 1);
                }
            }

            Link.LinkTxt = Word;
            Link.LinkID = LinkNum;
            Link.FuncName = Function;
            Link.LinksToFunction = false;
            if (Function != "None")
                Link.LinksToFunction = true;

            ConvTree[ConvTree.Count - 1].Links.Add(Link);
        }


        /// <summary>
        /// Only a conversation that is on and has a valid CurrentID is handled. Delay falls by one
        /// each frame and TransmissionDelay falls by the real elapsed seconds.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (ConvTree.Count > 0)
            {
                if (CurrentID >= 0 && CurrentID < ConvTree.Count)
                {
                    if (ConversationOn)
                    {
                        // Viewport Height
                        int vH = GraphicsDevice.Viewport.Height;

                        if (Delay > 0)
                            Delay--;

                        if (TransmissionDelay > 0)
                            TransmissionDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (TransmissionDelay <= 0)
                        {
                            // Plays the current node's voice line once the transmission wait has
                            // run out, then moves the bubble to the Conv2 tile.
                            if(NotPlayedTr)
                            {
                                aMain.Audio.PlayTransmission(ConvTree[CurrentID].SoundID);

                                if (Conv2X != -1)
                                {
                                    aMain.GUI.Labels.RemoveLabelAt(Conv1X, Conv1Z);
                                    aMain.GUI.Labels.RemoveLabelAt(Conv2X, Conv2Z);
                                    aMain.GUI.Labels.AddTexture(Conv2X, Conv2Z, @"GUI\Bubble");
                                }

                                NotPlayedTr = false;
                            }
                            
                        }

                        // Reset before the hit test, so moving off every row, or any frame while
                        // Delay is still counting, shows no lit button.
                        PointAt = -1;
                        if (Delay <= 0)
                        {
                            // For each link ( also Height )
                            for (int I = 0; I < ConvTree[CurrentID].Links.Count; I++)
                            {
                                if (aMain.MX > 512 - 256 && aMain.MX < 512 + 256 && aMain.MY > vH / 2 + 32 * 4 + (I * 32) && aMain.MY < vH / 2 + 32 * 4 + (I * 32) + 32)
                                {
                                    PointAt = I;

                                    if(Mouse.GetState().LeftButton == ButtonState.Pressed)
                                    {
                                        if (!ConvTree[CurrentID].Links[I].LinksToFunction)
                                        {
                                            // A NameID of "None" skips the transmission and leaves
                                            // TransmissionDelay as it was. If that delay has
                                            // already run out, the new node's sound plays on the
                                            // next Update.
                                            if (ConvTree[CurrentID].Links[I].NameID != "None")
                                            {
                                                aMain.Scripts.Display_Transmission(ConvTree[CurrentID].Links[I].SoundID,
                                                                                   ConvTree[CurrentID].Links[I].TrDelay,
                                                                                   ConvTree[CurrentID].Links[I].FaceID,
                                                                                   ConvTree[CurrentID].Links[I].NameID,
                                                                                   ConvTree[CurrentID].Links[I].TransmissionTxt);
                                                // Holds the new node's sound for the transmission's
                                                // delay so the two don't overlap.
                                                TransmissionDelay = ConvTree[CurrentID].Links[I].TrDelay;
                                            }

                                            // Link
                                            CurrentID = ConvTree[CurrentID].Links[I].LinkID;
                                            // LinkID is not range-checked. A target outside
                                            // ConvTree makes Update and Render skip the window,
                                            // while ConversationOn stays true. Otherwise the
                                            // bubble is moved to the Conv1 tile.
                                            if (Conv1X != -1)
                                            {
                                                aMain.GUI.Labels.RemoveLabelAt(Conv1X, Conv1Z);
                                                aMain.GUI.Labels.RemoveLabelAt(Conv2X, Conv2Z);
                                                aMain.GUI.Labels.AddTexture(Conv1X, Conv1Z, @"GUI\Bubble");
                                            }
                                            NotPlayedTr = true;

                                            Delay = 40;

                                            // CurrentID has already changed, so going on with the
                                            // loop would index the old node's link position
                                            // against the new node.
                                            break;
                                        }
                                        else
                                        {
                                            // Call Func
                                            aMain.Scripts.CallLuaMethod(ConvTree[CurrentID].Links[I].FuncName);
                                            // A function link leaves the same node showing. Delay
                                            // still stops the call from repeating while the button
                                            // is held.
                                            Delay = 40;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Opens and closes its own SpriteBatch pass, so it must not be called while another Begin
        /// on aMain.spriteBatch is still open. The fade steps forward once per call, which ties its
        /// speed to the frame rate.
        /// </summary>
        public void Render()
        {
            if (ConvTree.Count > 0)
            {
                if (CurrentID >= 0 && CurrentID < ConvTree.Count)
                {
                    if (ConversationOn)
                    {
                        // Viewport Height
                        int vH = GraphicsDevice.Viewport.Height;

                        // Alpha is a byte, and this check keeps it from wrapping past 255 back to
                        // a small value.
                        if (Alpha + 5 <= 255)
                            Alpha += 5;

                        // Scaling every channel by Alpha gives a premultiplied white for the fade.
                        // The black copy drawn 1 px down and right first gives the text a drop
                        // shadow.
                        Color WhiteA = new Color(Alpha, Alpha, Alpha, Alpha);
                        Color BlackA = new Color(0, 0, 0, (int)Alpha);

                        aMain.spriteBatch.Begin();
                        aMain.spriteBatch.Draw(Wnd, new Rectangle(32 * 8, vH / 2 - 32 * 4 - 10, 32 * 16, 266), WhiteA);
                        // FaceID is used directly as an index into aMain.GUI.Face.
                        aMain.spriteBatch.Draw(aMain.GUI.Face[ConvTree[CurrentID].FaceID], new Rectangle(32 * 8 + 8, vH / 2 - 32 * 4 - 10 + 6, 96, 96), WhiteA);

                        aMain.spriteBatch.DrawString(Fnt, ConvTree[CurrentID].ConvTxt, new Vector2(32 * 8 + 8 + 96 + 2 + 1, vH / 2 - 32 * 4 - 10 + 6 + 1), BlackA);
                        aMain.spriteBatch.DrawString(Fnt, ConvTree[CurrentID].ConvTxt, new Vector2(32 * 8 + 8 + 96 + 2, vH / 2 - 32 * 4 - 10 + 6), WhiteA);
                        
                        // Buttons
                        for (int I = 0; I < ConvTree[CurrentID].Links.Count; I++)
                        {
                            // PointAt comes from the most recent Update, so the lit row matches
                            // what a click in that frame would pick.
                            if (PointAt != I)
                                aMain.spriteBatch.Draw(Btn, new Rectangle(32 * 8, vH / 2 + (32 * 4) + (I * 32), 512, 32), WhiteA);
                            if (PointAt == I)
                                aMain.spriteBatch.Draw(Btn_Lit, new Rectangle(32 * 8, vH / 2 + (32 * 4) + (I * 32), 512, 32), WhiteA);
                            aMain.spriteBatch.DrawString(Fnt, ConvTree[CurrentID].Links[I].LinkTxt, new Vector2(32 * 8 + 8 + 1, vH / 2 + (32 * 4) + (I * 32) + 4 + 1), BlackA);
                            aMain.spriteBatch.DrawString(Fnt, ConvTree[CurrentID].Links[I].LinkTxt, new Vector2(32 * 8 + 8, vH / 2 + (32 * 4) + (I * 32) + 4), WhiteA);
                        }

                        aMain.spriteBatch.End();
                    }
                }
            }
        }
    }
}
