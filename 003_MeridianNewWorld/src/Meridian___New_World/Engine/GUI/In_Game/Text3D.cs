/*
 * Shows floating text labels in the 3D world on a 64-unit tile grid, each fading in when added and
 * fading out when removed. Add3DText looks up the display string, builds a world matrix that
 * either lays the text flat on the terrain or raises and tilts it, and appends an entry. TextList,
 * Alphas and FadeOut are parallel lists that must stay the same length and order. Remove3DTextAt
 * only flags an entry. Render advances every alpha, draws each entry through the shared
 * BasicEffect and camera matrices, and then deletes the entries that have faded out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    //Class handles all 3D text in game world

    public class Text3D : DrawableGameComponent
    {
        SpriteFont spriteFont;
        Main aMain;

        //Struct level vars
        List<PosText> TextList;
        /// <summary>
        /// Parallel to TextList: Alphas[i] is the current opacity (0 to 255) and FadeOut[i] says
        /// whether entry i is fading out; every add, clear and removal touches all three lists
        /// together.
        /// </summary>
        List<byte> Alphas;
        List<bool> FadeOut;
        float MinusNinety, MinusFortyFive;

        //Constructor
        public Text3D(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        //Initialize
        public override void Initialize()
        {
            TextList = new List<PosText>();
            Alphas = new List<byte>();
            FadeOut = new List<bool>();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteFont = Game.Content.Load<SpriteFont>("Fonts\\Font_l");

            // Converted to radians once here because Add3DText builds every world matrix from
            // these two values.
            MinusNinety = MathHelper.ToRadians(-90);
            // Despite its name, MinusFortyFive holds -30 degrees; it is the tilt used for raised
            // layout text.
            MinusFortyFive = MathHelper.ToRadians(-30); //-45 looks pretty good too

            base.LoadContent();
        }

        /// <summary>
        /// Matches an entry by its world X and Z, which are the tile coordinates times 64. The loop
        /// keeps the last match. The entry is only flagged here, and Render removes it once its
        /// alpha drops to 5 or below. If nothing matches, nothing changes.
        /// </summary>
        public void Remove3DTextAt(int TileX, int TileZ)
        {
            int ID = -1;

            foreach(PosText ptext in TextList)
            {
                if (ptext.aPos.X == TileX*64 && ptext.aPos.Z == TileZ*64)
                {
                    ID = TextList.IndexOf(ptext);
                }
            }

            //ID found?
            if (ID > -1)
            {
                FadeOut[ID] = true;
            }
        }

        //Add 3D text
        public void Add3DText(string TextID, int TileX, int TileZ, bool Layout, float Rotation)
        {
            //Check if we already have a instance of this
            for (int i = 0; i < TextList.Count; i++)
            {
                // Only one text per tile is kept, so a second add on an occupied tile is ignored
                // even if its text or layout differs.
                if (TextList[i].aPos.X == TileX * 64 && TextList[i].aPos.Z == TileZ * 64) return;
            }

            //Check if valid Text position
            if (TileX < 0 || TileZ < 0 || TileX > 127 || TileZ > 127) return;

            PosText NewText = new PosText();

            // When the map string file is loaded, TextID is used as a lookup key; otherwise the
            // raw ID itself is shown as the text.
            aMain.Scripts.TryLoadStrFile();

            string Line = TextID;

            if (aMain.Scripts.LoadedStrFile)
            {
                Line = aMain.Scripts.MapStringsStorage.GetString(TextID);
            }

            NewText.aText = Line;


            // Height is sampled at the tile's corner in world units; for example, tile (3, 5)
            // samples at (192, 320).
            float HeightAt = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(TileX*64, TileZ*64);

            if (!Layout)
            {
                NewText.aPos = new Vector3(TileX * 64, HeightAt + 2, TileZ * 64);
                // Scaling Y by -1 undoes SpriteBatch's downward Y axis so the glyphs aren't
                // mirrored, and the -90 degree X rotation lays the text flat, 2 units above the
                // ground.
                NewText.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateRotationY(MathHelper.ToRadians(Rotation)) * Matrix.CreateTranslation(NewText.aPos);
            }

            if (Layout)
            {
                NewText.aPos = new Vector3(TileX * 64, HeightAt + 80, TileZ * 64);
                // Layout text floats 80 units above the ground, tilted by -30 degrees instead of
                // lying flat.
                NewText.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MinusFortyFive) * Matrix.CreateRotationY(MathHelper.ToRadians(Rotation)) * Matrix.CreateTranslation(NewText.aPos);
            }

            

            //Add to list
            TextList.Add(NewText);
            // New entries start fully transparent and fade in from Render.
            Alphas.Add(0);
            FadeOut.Add(false);
        }

        //clear all texts
        public void ClearTexts()
        {
            TextList.Clear();
            Alphas.Clear();
            FadeOut.Clear();
        }

        //render
        public void Render()
        {
            foreach (PosText ptext in TextList)
            {
                //Values
                aMain.SheetHandler.basicEffect.World = ptext.World;
                aMain.SheetHandler.basicEffect.View = aMain.GameCam.ViewMatrix;
                aMain.SheetHandler.basicEffect.Projection = aMain.GameCam.ProjectionMatrix;

                //ID
                int ID = TextList.IndexOf(ptext);

                //Alpha
                if (!FadeOut[ID])
                {
                    // Alpha rises 5 per rendered frame, so 0 reaches exactly 255 after 51 frames.
                    // The sum is computed as an int, so the byte can't wrap past 255.
                    if (Alphas[ID] < 255)
                    {
                        //Increase
                        if (Alphas[ID] + 5 <= 255)
                        {
                            Alphas[ID] += 5;
                        }
                    }
                }

                if (FadeOut[ID])
                {
                    if (Alphas[ID] > 0)
                    {
                        //Decrease
                        if (Alphas[ID] - 5 >= 0)
                        {
                            Alphas[ID] -= 5;
                        }
                    }
                }

                //Render
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, DepthStencilState.DepthRead, null, aMain.SheetHandler.basicEffect);
                // All four channels use the alpha value, which fades colour and opacity together
                // as AlphaBlend's premultiplied blending expects. The text is drawn at the sprite
                // origin, and the effect's World matrix places it in the world. DepthRead lets
                // terrain hide the text without the text writing depth.
                aMain.spriteBatch.DrawString(spriteFont, ptext.aText, new Vector2(0, 0), new Color((int)Alphas[ID], (int)Alphas[ID], (int)Alphas[ID], (int)Alphas[ID]));
                aMain.spriteBatch.End();
            }

            //Clean List
            for (int i = 0; i < TextList.Count; )
            {
                // The index advances only when nothing was removed, because RemoveAt shifts the
                // next entry into slot i.
                bool Success = false;

                // A threshold of 5 rather than 0 removes an entry one step before it is fully
                // transparent.
                if (FadeOut[i] && Alphas[i] <= 5)
                {
                    TextList.RemoveAt(i);
                    Alphas.RemoveAt(i);
                    FadeOut.RemoveAt(i);
                    Success = true;
                }

                if (!Success) i++;
            }
        }
    }
}
