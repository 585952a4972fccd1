/*
 * Keeps at most one animated beacon per tile and draws each one as a sprite-sheet animation lying
 * flat above the terrain. LoadContent creates the list, computes the rotation angle and loads the
 * sheet texture, so it must run before AddBeacon or Render. Render draws each beacon through
 * Main's shared BasicEffect and camera, then advances that beacon's frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Meridian___New_World.Engine.Particles
{
    public class BeaconHandler : DrawableGameComponent
    {
        public List<Beacon> BeaconEffects;

        Texture2D BeaconTex;

        float MinusFortyFive;
        /// <summary>
        /// Set in LoadContent; AddBeacon bakes this -90 degree angle into each beacon's World
        /// matrix.
        /// </summary>
        float MinusNinety;
        Main aMain;
        public BeaconHandler(Game game, Main main)
            : base(game)
        {
            aMain = main;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        public void AddBeacon(int TileX, int TileZ)
        {
            foreach(Beacon bcn in BeaconEffects)
            {
                // A tile that already has a beacon is left unchanged.
                if (bcn.TileX == TileX && bcn.TileZ == TileZ)
                    return;
            }
            //Add a beacon
            Beacon newBeacon = new Beacon();
            newBeacon.CurrentFrame = 0;
            // Tiles are 64 world units apart, so tile (3, 2) places the beacon at X 192, Z 128, 5
            // units above the terrain height there.
            float Height = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(TileX * 64, TileZ * 64);
            Vector3 EmitterPos = new Vector3((TileX * 64), Height + 5f, (TileZ * 64));
            newBeacon.TileX = TileX;
            newBeacon.TileZ = TileZ;
            newBeacon.EffectPos = EmitterPos;
            newBeacon.Depth = DepthStencilState.DepthRead;
            newBeacon.MaxFrames = 64;
            newBeacon.Size = 110;
            newBeacon.DelayTarget = 2f;
            newBeacon.FXSourceSize = 128;
            // Flipping Y and then rotating -90 degrees about X sends sprite point (x, y) to world
            // (x, 0, y), so the sprite lies flat in the XZ plane at EmitterPos.
            newBeacon.World = ( Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(EmitterPos) );
            BeaconEffects.Add(newBeacon);
        }
        public void RemoveBeaconAt(int TileX, int TileZ)
        {
            int Index = -1;
            foreach(Beacon bcn in BeaconEffects)
            {
                if (bcn.TileX == TileX && bcn.TileZ == TileZ)
                {
                    // If more than one beacon matched, the last match would be the one removed.
                    Index = BeaconEffects.IndexOf(bcn);
                }
            }
            if (Index > -1)
            { 
                BeaconEffects[Index] = null;
                BeaconEffects.RemoveAt(Index);
            }
        }
        public void RemoveAllBeacons()
        {
            while (BeaconEffects.Count > 0)
            {
                BeaconEffects[0] = null;
                BeaconEffects.RemoveAt(0);
            }
            BeaconEffects.Clear();
        }
        protected override void LoadContent()
        {
            MinusFortyFive = MathHelper.ToRadians(-45);
            MinusNinety = MathHelper.ToRadians(-90);
            BeaconEffects = new List<Beacon>();

            BeaconTex = Game.Content.Load<Texture2D>(@"Particles\Beacon\Beacon");
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        public void Render(GameTime gameTime)
        {
            // Smooth out spikes in your game loop.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (elapsed > 0.4f)
            {
                elapsed = 0.4f;
            }

            foreach (Beacon bcn in this.BeaconEffects)
            {
                aMain.SheetHandler.basicEffect.World = bcn.World;
                aMain.SheetHandler.basicEffect.View = aMain.GameCam.ViewMatrix;
                aMain.SheetHandler.basicEffect.Projection = aMain.GameCam.ProjectionMatrix;

                // The sheet has 8 frames per row; frame 19 gives row 2 and column 3, a 128 pixel
                // source at (384, 256).
                int SheetRow = bcn.CurrentFrame / 8;
                int SheetCol = (bcn.CurrentFrame - (SheetRow * 8)) * bcn.FXSourceSize;
                SheetRow *= bcn.FXSourceSize;
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, bcn.blend, null, bcn.Depth, null, aMain.SheetHandler.basicEffect);
                // The origin is the middle of the source frame, so the 110 unit square is centred
                // on the beacon's position.
                aMain.spriteBatch.Draw(BeaconTex, new Rectangle(0, 0, bcn.Size, bcn.Size),
                    new Rectangle(SheetCol, SheetRow, bcn.FXSourceSize, bcn.FXSourceSize), Color.White, 0, new Vector2(bcn.FXSourceSize /2,bcn.FXSourceSize/2),
                    SpriteEffects.None, 0);
                aMain.spriteBatch.End();

                // Delay grows 80 per second and resets to 0 at target 2; at 60 frames per second
                // the frame advances every second draw, so 64 frames loop in about 2.1 seconds.
                bcn.Delay += elapsed * 80;
                if (bcn.Delay >= bcn.DelayTarget)
                {
                    bcn.CurrentFrame++;
                    if (bcn.CurrentFrame == bcn.MaxFrames)
                        bcn.CurrentFrame = 0;
                    bcn.Delay = 0;
                }
            }
            base.Draw(gameTime);
        }
    }
}
