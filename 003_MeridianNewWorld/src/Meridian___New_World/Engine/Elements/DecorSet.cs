using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// The map's scenery (Main.DecorSet): one DecorModel per tree, stone or other decor element
    /// read from the map or a saved game. Each keeps its position, type (ProfileID), direction,
    /// size and the tile it stands on (world / 64, rounded), which the saved game stores. The
    /// game's content names no decor models, so the elements get no scene objects and are not
    /// drawn.
    /// </summary>
    public class DecorSet : DrawableGameComponent
    {
        Main aMain;
        List<DecorModel> Decor;

        public DecorSet(Game game, Main aMain)
            : base(game)
        {
            this.aMain = aMain;
            Decor = new List<DecorModel>();
        }

        public void ClearDecor()
        {
            foreach (DecorModel d in Decor)
            {
                d.FreeAssets(aMain.sceneInterface);
            }
            Decor.Clear();
        }

        /// <summary>
        /// Adds a decor element of the given type at Pos, turned Dir degrees about the vertical.
        /// </summary>
        public void NewTree(Vector3 Pos, int Type, int Dir, int Size)
        {
            DecorModel d = new DecorModel();
            d.aPos = Pos;
            d.ProfileID = Type;
            d.Size = Size;
            d.Rotation = MathHelper.ToRadians(Dir);
            d.TileAtX = (int)Math.Round(Pos.X / 64f);
            d.TileAtY = (int)Math.Round(Pos.Z / 64f);
            d.World = Matrix.CreateRotationY(d.Rotation) * Matrix.CreateTranslation(Pos);
            d.BSphere = new BoundingSphere(Pos, 64f);
            d.LeftWing = new Curve3D();
            d.LeftWing.InitCurves();
            d.RightWing = new Curve3D();
            d.RightWing.InitCurves();
            d.IsActive = true;
            Decor.Add(d);
        }

        public void GetDecorElements(out Vector3[] Positions, out int[] Types, out int[] TileX, out int[] TileY)
        {
            Positions = new Vector3[Decor.Count];
            Types = new int[Decor.Count];
            TileX = new int[Decor.Count];
            TileY = new int[Decor.Count];
            for (int i = 0; i < Decor.Count; i++)
            {
                Positions[i] = Decor[i].aPos;
                Types[i] = Decor[i].ProfileID;
                TileX[i] = Decor[i].TileAtX;
                TileY[i] = Decor[i].TileAtY;
            }
        }

        /// <summary>
        /// Replaces the scenery with the elements of a saved game. The save keeps no direction or
        /// size, so they come back as 0.
        /// </summary>
        public void LoadDecorElements(Vector3[] Positions, int[] Types, int[] TileX, int[] TileY)
        {
            ClearDecor();
            for (int i = 0; i < Positions.Length; i++)
            {
                NewTree(Positions[i], Types[i], 0, 0);
                Decor[i].TileAtX = TileX[i];
                Decor[i].TileAtY = TileY[i];
            }
        }
    }
}
