/*
 * Places floating markers over tiles of a 128 by 128 map. A marker is either a text label or a
 * texture icon, set 64 units above the terrain height at the tile's corner (tile times 64). Text
 * labels grow in and flash with an additive flare that fades. When removed, they shrink and flash
 * again before Update drops them from the list; texture markers appear and vanish at once. Render
 * draws in two sprite passes, and the flare pass reuses the screen position p written by the first
 * pass. GetLabels and SetLabels let the list be saved and rebuilt, reloading strings and textures
 * from TxtID.
 */
#region

using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Meridian___New_World.Engine.GUI.In_Game
{
    /// <summary>
    /// A class rather than a struct, so Update and Render can change fields in place while looping
    /// with foreach. DisplaySize runs from 0 to 1 and scales the background width. Alpha runs from
    /// 1 down to 0 and drives the flare. p holds the last projected screen position.
    /// </summary>
    public class LabelStruct
    {
        public Vector3 Position;
        public string Text;
        public string TxtID;
        public bool Removed;
        public float DisplaySize;
        public Vector3 p;
        public bool HasTex;
        // Not saved: SetLabels loads it again from TxtID.
        [System.Xml.Serialization.XmlIgnore]
        public Texture2D Tex;
        public float Alpha;
    }

    public class Label3D : DrawableGameComponent
    {
        private Main aMain;
        private SpriteFont Font_t;
        private List<LabelStruct> Labels = new List<LabelStruct>();

        public Label3D(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        protected override void LoadContent()
        {
            Font_t = Game.Content.Load<SpriteFont>("Fonts\\Font_t");

            base.LoadContent();
        }

        /// <summary>
        /// Does nothing if a live label already sits on the tile or the tile is outside 0..127. For
        /// example, tile (3,5) gives X=192, Z=320 and Y = terrain height + 64. New labels start
        /// with DisplaySize 0 and Alpha 1, so they grow in and flash.
        /// </summary>
        public void AddLabel(int TileX, int TileZ, string TextID)
        {
            for (var a = 0; a < Labels.Count; a++)
            {
                // Exact float comparison is enough here because stored positions come from the
                // same TileX*64 product.
                if (Labels[a].Position.X == TileX*64 && Labels[a].Position.Z == TileZ*64 && !Labels[a].Removed)
                    return;
            }

            if (TileX < 0 || TileZ < 0 || TileX > 127 || TileZ > 127)
                return;

            var h = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(TileX*64, TileZ*64);
            var PosV = new Vector3(TileX*64, h + 64, TileZ*64);

            // The string file is tried first, so the lookup can use it. If it is still not loaded,
            // the raw TextID is shown as the text.
            aMain.Scripts.TryLoadStrFile();

            var TxtS = TextID;
            if (aMain.Scripts.LoadedStrFile)
                TxtS = aMain.Scripts.MapStringsStorage.GetString(TextID);

            var lbl = new LabelStruct()
                {
                    Position = PosV,
                    Text = TxtS,
                    TxtID = TextID,
                    Alpha = 1
                };

            Labels.Add(lbl);
        }

        /// <summary>
        /// Unlike AddLabel, the duplicate check also matches entries already marked Removed.
        /// TexturePath is relative to the Textures content folder, and TxtID keeps it so SetLabels
        /// can load it again.
        /// </summary>
        public void AddTexture(int TileX, int TileZ, string TexturePath)
        {
            for (var a = 0; a < Labels.Count; a++)
            {
                if (Labels[a].Position.X == TileX*64 && Labels[a].Position.Z == TileZ*64)
                    return;
            }

            if (TileX < 0 || TileZ < 0 || TileX > 127 || TileZ > 127)
                return;

            try
            {
                // This load only probes whether the texture exists. Any failure makes the whole
                // call a no-op, and the real load happens in the initializer below.
                Game.Content.Load<Texture2D>("Textures\\" + TexturePath);
            }
            catch
            {
                return;
            }

            var h = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(TileX*64, TileZ*64);
            var PosV = new Vector3(TileX*64, h + 64, TileZ*64);

            var lbl = new LabelStruct()
                {
                    Position = PosV,
                    Alpha = 1,
                    HasTex = true,
                    Tex = Game.Content.Load<Texture2D>("Textures\\" + TexturePath),
                    TxtID = TexturePath
                };

            Labels.Add(lbl);
        }

        /// <summary>
        /// Marks only the first live label found on the tile. If none is found, nothing changes.
        /// </summary>
        public void RemoveLabelAt(int TileX, int TileZ)
        {
            for (var a = 0; a < Labels.Count; a++)
            {
                if (Labels[a].Position.X == TileX*64 && Labels[a].Position.Z == TileZ*64 && !Labels[a].Removed)
                {
                    RemoveLabel(a);
                    return;
                }
            }
        }

        /// <summary>
        /// Alpha is reset to 1 so the flare shows again while a text label shrinks away. The entry
        /// leaves the list later, in Update.
        /// </summary>
        private void RemoveLabel(int ID)
        {
            Labels[ID].Removed = true;
            Labels[ID].Alpha = 1;
        }

        /// <summary>
        /// Starts the fade-out for every entry, including ones already removed, whose alpha
        /// restarts.
        /// </summary>
        public void ClearLabels()
        {
            for (int a = 0; a < Labels.Count; a++)
                RemoveLabel(a);
        }

        /// <summary>
        /// Drops every entry at once, with no animation.
        /// </summary>
        public void ClearLabelsImmediate()
        {
            while (Labels.Count > 0)
            {
                Labels[0] = null;
                Labels.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same as ClearLabelsImmediate, but only while Scripts.DoneFirstEvent is false. After that
        /// it leaves the list alone.
        /// </summary>
        public void ClearLabelsInternally()
        {
            if (!aMain.Scripts.DoneFirstEvent)
            {
                while (Labels.Count > 0)
                {
                    Labels[0] = null;
                    Labels.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// The new array holds the same object references, so changing an entry changes the live
        /// label. Entries still fading out are included.
        /// </summary>
        public LabelStruct[] GetLabels()
        {
            var Results = new LabelStruct[Labels.Count];
            for (var a = 0; a < Labels.Count; a++)
                Results[a] = Labels[a];

            return Results;
        }

        /// <summary>
        /// Rebuilds through AddTexture and AddLabel, appending to the current list. Text and Tex
        /// are therefore reloaded from TxtID, and DisplaySize, Alpha and Removed start fresh.
        /// Out-of-range or duplicate tiles are skipped. Dividing the position by 64 recovers the
        /// tile, for example 192/64 = 3.
        /// </summary>
        public void SetLabels(LabelStruct[] LoadedLabels)
        {
            for (var a = 0; a < LoadedLabels.Length; a++)
            {
                if (LoadedLabels[a].HasTex)
                    AddTexture((int) (LoadedLabels[a].Position.X/64), (int) (LoadedLabels[a].Position.Z/64),
                               LoadedLabels[a].TxtID);
                if (!LoadedLabels[a].HasTex)
                    AddLabel((int) (LoadedLabels[a].Position.X/64), (int) (LoadedLabels[a].Position.Z/64),
                             LoadedLabels[a].TxtID);
            }
        }

        /// <summary>
        /// Live entries grow at 2 per second, reaching full size in 0.5 s, then fade alpha at 0.5
        /// per second over 2 s. Removed entries shrink at the same rate, then fade alpha the same
        /// way.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            foreach (LabelStruct lbl in Labels)
            {
                if (!lbl.Removed)
                {
                    if (lbl.DisplaySize < 1)
                        lbl.DisplaySize += (float) gameTime.ElapsedGameTime.TotalSeconds*2f;

                    if (lbl.DisplaySize >= 1)
                    {
                        lbl.DisplaySize = 1;

                        if (lbl.Alpha > 0)
                            lbl.Alpha -= (float) gameTime.ElapsedGameTime.TotalSeconds*0.5f;

                        if (lbl.Alpha < 0)
                            lbl.Alpha = 0;
                    }
                }

                if (lbl.Removed)
                {
                    // Texture markers have no shrink animation.
                    if (lbl.HasTex)
                        lbl.DisplaySize = 0;

                    if (lbl.DisplaySize > 0)
                        lbl.DisplaySize -= (float) gameTime.ElapsedGameTime.TotalSeconds*2f;

                    if (lbl.DisplaySize <= 0)
                    {
                        lbl.DisplaySize = 0;

                        if (lbl.Alpha > 0)
                            lbl.Alpha -= (float) gameTime.ElapsedGameTime.TotalSeconds*0.5f;

                        if (lbl.Alpha < 0)
                            lbl.Alpha = 0;
                    }
                }
            }

            // RemoveAt shifts the next entry into index a, so a only advances when nothing was
            // removed. Removed texture entries go at once; removed text entries go once alpha
            // reaches 0.
            for (var a = 0; a < Labels.Count;)
            {
                var removedOne = false;
                if (Labels[a].Alpha == 0f || Labels[a].HasTex)
                {
                    if (Labels[a].Removed)
                    {
                        Labels[a] = null;
                        Labels.RemoveAt(a);
                        removedOne = true;
                    }
                }

                if (!removedOne)
                    a++;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// The first pass draws backgrounds and text, or textures, with default blending. The
        /// second pass draws flares with additive blending.
        /// </summary>
        public void Render()
        {
            aMain.spriteBatch.Begin();
            foreach (LabelStruct lbl in Labels)
            {
                if (!lbl.HasTex)
                {
                    var vp = GraphicsDevice.Viewport;
                    // The world matrix is Identity because Position is already in world space.
                    var pos3D = vp.Project(lbl.Position, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix,
                                           Matrix.Identity);

                    var newSize = Font_t.MeasureString(lbl.Text);

                    lbl.p = pos3D;

                    // Width = DisplaySize × (text width + 16), giving 8 px of padding per side at
                    // full size. For example, a 100 px wide text at DisplaySize 0.5 gives a 58 px
                    // background.
                    var Length = lbl.DisplaySize*(newSize.X + 16);
                    var l = (int) Length;
                    var Loc = new Rectangle((int) pos3D.X - l/2, (int) pos3D.Y - (int) newSize.Y/2 - 4, l,
                                            (int) newSize.Y + 8);

                    // The texture is picked by CurrentPlayer - 1, so CurrentPlayer counts from 1.
                    aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[aMain.CurrentPlayer - 1], Loc, Color.White);

                    // Text appears only once fully grown. The exact test works because Update
                    // clamps DisplaySize to exactly 1.
                    if (lbl.DisplaySize == 1)
                    {
                        // A black copy offset by 1 px, drawn first, forms a shadow under the white
                        // text.
                        aMain.spriteBatch.DrawString(Font_t, lbl.Text,
                                                     new Vector2(pos3D.X - newSize.X/2 + (1),
                                                                 pos3D.Y - newSize.Y/2 + (1)), Color.Black);
                        aMain.spriteBatch.DrawString(Font_t, lbl.Text,
                                                     new Vector2(pos3D.X - newSize.X/2, pos3D.Y - newSize.Y/2),
                                                     Color.White);
                    }
                }

                if (lbl.HasTex)
                {
                    var pos3D = GraphicsDevice.Viewport.Project(lbl.Position, aMain.GameCam.ProjectionMatrix,
                                                                aMain.GameCam.ViewMatrix, Matrix.Identity);
                    lbl.p = pos3D;

                    var wi = lbl.Tex.Width;
                    var he = lbl.Tex.Height;

                    aMain.spriteBatch.Draw(lbl.Tex, new Vector2(pos3D.X - wi/2, pos3D.Y - he/2), Color.White);
                }
            }
            aMain.spriteBatch.End();

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (LabelStruct lbl in Labels)
            {
                // Only text labels get flares, and only while Alpha is above 0.
                if (lbl.Alpha > 0 && !lbl.HasTex)
                {
                    var newSizeS = Font_t.MeasureString(lbl.Text);

                    var LengthS = lbl.DisplaySize*(newSizeS.X + 16);
                    var ls = (int) LengthS;

                    // Two 164×220 flares are centred on the background's left and right edges, 82
                    // being half the width. For example, with p.X 400 and ls 116, the left flare
                    // starts at 260 and the right at 376. All colour channels are scaled by Alpha,
                    // so the additive glow fades to nothing.
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1],
                                           new Rectangle((int) lbl.p.X - ls/2 - 82, (int) lbl.p.Y - (int) newSizeS.Y/2 - 4 - 100, 164, 220),
                                           new Color(lbl.Alpha, lbl.Alpha, lbl.Alpha, lbl.Alpha));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1],
                        new Rectangle((int)lbl.p.X + ls / 2 - 82, (int)lbl.p.Y - (int)newSizeS.Y / 2 - 4 - 100, 164, 220),
                                           new Color(lbl.Alpha, lbl.Alpha, lbl.Alpha, lbl.Alpha));
                }
            }
            aMain.spriteBatch.End();
        }
    }
}
