/*
 * Shows a see-through copy of the building being placed under the terrain cursor, lays a grid of
 * tile markers under it, and on a left click charges the player and creates the new building unit.
 * LoadContent makes one hidden scene object per building type, stored at the same index as in
 * TypeCollections.UnitTypes, and Update and Draw act only on those whose Visibility is Rendered.
 * Update follows the cursor plane each frame and tests the spot before placing. It checks the
 * footprint against aMain.WalkableTiles, the build area, and the player's Shardium and power, then
 * sends a selected miner to build. Draw repeats the location and tile tests visually and switches
 * the ghost between two placement effects. IsNearAnyOtherBuilding is shared by both to decide
 * where types other than type 0 may go; type 0 needs a Shardium field near the cursor instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;
using Meridian___New_World.Engine.GUI;
using Engine.Audio;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// A DrawableGameComponent, so the game calls LoadContent once, then Update and Draw each
    /// frame. aMain's scene interface and model effects must already exist when LoadContent runs.
    /// </summary>
    public class PlaceConstruction : DrawableGameComponent
    {
        /// <summary>
        /// One ghost per entry of TypeCollections.UnitTypes, at the same index. Entries stay null
        /// for types whose Behavior is not u_Building, so every loop over this array checks for
        /// null.
        /// </summary>
        public SceneObject[] PlaceBuildings;
        private Model PlaneM;
        private Main aMain;
        /// <summary>
        /// Extra tiles where a given building type may be placed without a nearby building;
        /// IsNearAnyOtherBuilding matches them by tile and by building name. The list is created in
        /// LoadContent and is null until then.
        /// </summary>
        public List<SpecPosition> SpecPos;
        private Texture2D PlaceableTex, NonPlaceableTex;
        /// <summary>
        /// Length of TypeCollections.UnitTypes taken at load time; it equals PlaceBuildings.Length,
        /// which Update and Draw loop over instead.
        /// </summary>
        private int BldCount;
        /// <summary>
        /// Footprint width in tiles for the current placement, set from outside this class. Update
        /// checks a square of this width when it is below 5, and a 5 by 5 square without corners
        /// when it is exactly 5. At 0 the square loops run no times, so the tile test passes.
        /// </summary>
        public int BuildSize = 0;
        /// <summary>
        /// Delay before a left click may place, in sixtieths of a second. Update subtracts 60 times
        /// the elapsed seconds each frame, so a value of 30 lasts half a second.
        /// </summary>
        public float WaitTime = 0f;
        public bool RestrictedBuildArea;
        /// <summary>
        /// Allowed build area in tile coordinates (world units divided by 64), inclusive at both
        /// ends; IsNearAnyOtherBuilding returns false for positions outside it. All four are 0
        /// until ResetBuildRestrict or other code sets them.
        /// </summary>
        public int RestrictMinX, RestrictMinZ, RestrictMaxX, RestrictMaxZ;
        /// <summary>
        /// 90 degrees in radians, computed once in LoadContent; Draw uses it to rotate each tile
        /// marker plane about the X axis.
        /// </summary>
        private float RadianNinety;

        public PlaceConstruction(Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
        }

        /// <summary>
        /// Opens the build area to the whole 128 by 128 tile grid, indices 0 to 127.
        /// </summary>
        public void ResetBuildRestrict()
        {
            RestrictMinX = 0;
            RestrictMinZ = 0;
            RestrictMaxX = 127;
            RestrictMaxZ = 127;
        }

        protected override void LoadContent()
        {
            SpecPos = new List<SpecPosition>();
            RadianNinety = MathHelper.ToRadians(90);
            PlaneM = Game.Content.Load<Model>("Models\\Plane");
            // Draw puts MovementInd_G on free tiles and MovementInd_R on blocked ones.
            PlaceableTex = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_G");
            NonPlaceableTex = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_R");
            BldCount = TypeCollections.UnitTypes.Length;
            PlaceBuildings = new SceneObject[BldCount];
            // Each building type gets a ghost that uses the type's unit model with the
            // SimplePlacementIndicator effect and is named "Placement" plus the index. The ghost
            // is submitted to the scene once, hidden. After that, this class changes only its
            // Visibility, World and mesh effects.
            for (int i = 0; i < BldCount; i++)
            {
                if (TypeCollections.UnitTypes[i].Behavior == UnitBehavior.u_Building)
                {
                    PlaceBuildings[i] = new SceneObject(aMain.modelEffects.UnitModel[i], aMain.modelEffects.LEffects[(int)LTypes.SimplePlacementIndicator],
                        "Placement" + i);
                    PlaceBuildings[i].UpdateType = UpdateType.Automatic;
                    PlaceBuildings[i].Visibility = ObjectVisibility.None;
                    aMain.sceneInterface.ObjectManager.Submit(PlaceBuildings[i]);
                }
            }
            base.LoadContent();
        }

        /// <summary>
        /// Cancels any placement by hiding every ghost. When aMain.Scripts exists, it also resets
        /// CurrentlyPlacing to -1, the same value Update writes when a placement ends.
        /// </summary>
        public void HideAllPlaceable()
        {
            for (int i = 0; i < BldCount; i++)
            {
                if (PlaceBuildings[i] != null)
                    PlaceBuildings[i].Visibility = ObjectVisibility.None;
            }
            if (aMain.Scripts != null)
                aMain.Scripts.CurrentlyPlacing = -1;
        }

        public override void Update(GameTime gameTime)
        {
            // Cursor and selection are read once at the start of the frame; MouseY is used later
            // for the bottom-strip test.
            int MouseX = aMain.MX;
            int MouseY = aMain.MY;
            int SelID = aMain.GUI.SelID;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // WaitTime counts down at 60 per second and may go below zero; any value at or below
            // zero lets clicks through.
            if (WaitTime > 0)
                WaitTime -= elapsed * 60;

            for (int i = 0; i < PlaceBuildings.Length; i++)
            {
                // Only ghosts whose Visibility is Rendered are moved and can be placed.
                if (PlaceBuildings[i] != null && PlaceBuildings[i].Visibility == ObjectVisibility.Rendered)
                {
                    // The cursor plane's position shifted by one 64-unit tile on X and Z. The same
                    // shift appears in Draw and in NewPos below, and matches the +1 in the iX and
                    // iZ tile indices.
                    Vector3 LastPosition = aMain.TerrainHnd.SPlane.Position;
                    LastPosition.X += 64f;
                    LastPosition.Z += 64f;

                    // World matrix for the ghost: scale by UnitSize times ModelScale, turn about Y
                    // by RotationY degrees, move to the cursor, then move by the type's Transform
                    // offset. For example, UnitSize 3 and ModelScale 0.5 give a uniform scale of
                    // 1.5.
                    Matrix ResultWorld = Matrix.CreateScale((float)TypeCollections.UnitTypes[i].UnitSize *
                        TypeCollections.UnitTypes[i].ModelScale) * Matrix.CreateRotationY(
                        MathHelper.ToRadians(TypeCollections.UnitTypes[i].RotationY)) *
                        Matrix.CreateTranslation(LastPosition) * 
                        Matrix.CreateTranslation(TypeCollections.UnitTypes[i].Transform);

                    // Reads and then clears aMain.CanStillClick while a ghost is shown, so code
                    // that checks the flag afterwards treats the click as taken. Only a click that
                    // was still free here can place.
                    bool FreeLeftClick = aMain.CanStillClick;
                    aMain.CanStillClick = false;

                    PlaceBuildings[i].World = ResultWorld;
                    // A right click cancels: the ghost is hidden and CurrentlyPlacing is reset, so
                    // from the next frame this loop skips it.
                    if (Mouse.GetState().RightButton == ButtonState.Pressed)
                    {
                        PlaceBuildings[i].Visibility = ObjectVisibility.None;
                        aMain.Scripts.CurrentlyPlacing = -1;
                    }

                    // Placement runs only on a free left click after WaitTime has run out. The
                    // button is polled directly, so holding it down retries the placement every
                    // frame.
                    if (FreeLeftClick && WaitTime <= 0)
                    {
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            // Location test: types above 0 must be inside the build area and near
                            // one of the player's finished buildings or on a matching SpecPos
                            // tile. Type 0 needs a Shardium field near the cursor instead. &&
                            // binds tighter than ||, so the two cases are kept apart.
                            if ((IsNearAnyOtherBuilding(LastPosition) && i > 0) ||
                                i == 0 && aMain.SFields.IsShardiumFieldNearPos(LastPosition) > -1)
                            {
                                bool PlaceOK = false;
                                Vector3 NewPos = aMain.TerrainHnd.SPlane.Position;
                                NewPos.X += 64f;
                                NewPos.Z += 64f;

                                int MapTileSize = 64;
                                // Tile indices come from the plane position at 64 world units per
                                // tile, plus one for the shifted cursor. For example, plane X 640
                                // gives 640 / 64 + 1 = tile 11. An index of 128 or more ends
                                // Update for this frame without placing.
                                int iX = (int)(aMain.TerrainHnd.SPlane.Position.X / MapTileSize) + 1;
                                int iZ = (int)(aMain.TerrainHnd.SPlane.Position.Z / MapTileSize) + 1;
                                if (iX >= 128 || iZ >= 128)
                                    return;
                                // Any value above 0 in WalkableTiles marks a blocked tile; 0 means
                                // free.
                                int[,] WalkableTilesArray = aMain.WalkableTiles;

                                // Footprints under 5 tiles form a BuildSize square that starts
                                // GenericBuildSize tiles before the cursor tile. BuildSize 3 gives
                                // GenericBuildSize 1 and covers iX-1 to iX+1; BuildSize 4 also
                                // starts at iX-1 but reaches iX+2. Tiles with index 0, or outside
                                // 1..127, are skipped and never block.
                                int GenericBuildSize = (BuildSize - 1) / 2;
                                bool CanPlace = false;
                                if (BuildSize < 5)
                                {
                                    bool BuildOK = true;
                                    for (int x = iX - GenericBuildSize; x < iX - GenericBuildSize + BuildSize; x++)
                                    {
                                        for (int z = iZ - GenericBuildSize; z < iZ - GenericBuildSize + BuildSize; z++)
                                        {
                                            if (x > 0 && x < 128 && z > 0 &&
                                                z < 128)
                                            {
                                                if (WalkableTilesArray[x, z] > 0)
                                                    BuildOK = false;
                                            }
                                        }
                                    }
                                    if (BuildOK)
                                        CanPlace = true;
                                }

                                // A 5-wide footprint is the 5 by 5 square around the cursor tile
                                // minus its four corners, 21 tiles in all. For x = -2, z = -2 the
                                // first test fails on x > -2, so that corner is skipped; x = -2, z
                                // = 0 passes both tests because z lies strictly between -2 and 2.
                                // This branch accepts tile index 0. A BuildSize above 5 matches
                                // neither branch, so CanPlace stays false.
                                if (BuildSize == 5)
                                {
                                    bool BuildOK = true;
                                    for (int x = -BuildSize / 2; x <= BuildSize / 2; x++)
                                    {
                                        for (int z = -BuildSize / 2; z <= BuildSize / 2; z++)
                                        {
                                            bool DoDraw = false;
                                            if (z == -BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z > -BuildSize / 2)
                                            {
                                                if (z == BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z < BuildSize / 2)
                                                    DoDraw = true;
                                            }
                                            if (DoDraw)
                                            {
                                                int BetterX = iX + x;
                                                int BetterZ = iZ + z;
                                                if (BetterX >= 0 && BetterX < 128 && BetterZ >= 0 && BetterZ < 128 &&
                                                    WalkableTilesArray[BetterX, BetterZ] > 0)
                                                    BuildOK = false;
                                            }
                                        }
                                    }
                                    if (BuildOK)
                                        CanPlace = true;
                                }

                                // These two flags choose which warning the failure branch shows.
                                // The cost checks set them even when the footprint has already
                                // failed.
                                bool NotEnoughShardium = false;
                                bool NotEnoughPower = false;
                                // Type 0 tests the Shardium field again at NewPos, which is the
                                // same shifted cursor position as LastPosition.
                                if (CanPlace && i == 0 && aMain.SFields.IsShardiumFieldNearPos(NewPos) == -1)
                                    CanPlace = false;

                                if (CanPlace)
                                {
                                    // A cursor in the bottom 60 pixels of the viewport blocks
                                    // placement.
                                    if (MouseY > GraphicsDevice.Viewport.Height - 60)
                                        CanPlace = false;
                                }

                                // The cost checks use the type's Cost and PowerReq. When
                                // aMain.Override has an entry for this unit name, its ShardCost
                                // and PowaCost replace them.
                                if (!aMain.Override.IsOverriding(TypeCollections.UnitTypes[i].Unit_Name))
                                {
                                    if (aMain.Players[aMain.CurrentPlayer].Shardium < TypeCollections.UnitTypes[i].Cost)
                                    {
                                        CanPlace = false;
                                        NotEnoughShardium = true;
                                    }

                                    // Power fails when the total would exceed MaxPower. With
                                    // MaxPower 100 and UsedPower 80, PowerReq 30 gives 100 < 110
                                    // and fails, while PowerReq 20 gives 100 < 100 and passes. A
                                    // PowerReq of 0 or less skips the test.
                                    if (TypeCollections.UnitTypes[i].PowerReq > 0 &&
                                        aMain.Players[aMain.CurrentPlayer].MaxPower <
                                        aMain.Players[aMain.CurrentPlayer].UsedPower +
                                        TypeCollections.UnitTypes[i].PowerReq)
                                    {
                                        CanPlace = false;
                                        NotEnoughPower = true;
                                    }
                                }
                                else
                                {
                                    //Override!
                                    if (aMain.Players[aMain.CurrentPlayer].Shardium <
                                        aMain.Override.GetOverrideProperty(TypeCollections.UnitTypes[i].Unit_Name,
                                        Map.OverrideProp.ShardCost))
                                    {
                                        CanPlace = false;
                                        NotEnoughShardium = true;
                                    }

                                    if (aMain.Override.GetOverrideProperty(TypeCollections.UnitTypes[i].Unit_Name,
                                        Map.OverrideProp.PowaCost) > 0 &&
                                        aMain.Players[aMain.CurrentPlayer].MaxPower <
                                        aMain.Players[aMain.CurrentPlayer].UsedPower +
                                        aMain.Override.GetOverrideProperty(TypeCollections.UnitTypes[i].Unit_Name,
                                        Map.OverrideProp.PowaCost))
                                    {
                                        CanPlace = false;
                                        NotEnoughPower = true;
                                    }
                                }

                                if (CanPlace)
                                {
                                    // Charges the same cost that was used for the check above.
                                    int Cost = aMain.Override.IsOverriding(TypeCollections.UnitTypes[i].Unit_Name) ?
                                        aMain.Override.GetOverrideProperty(TypeCollections.UnitTypes[i].Unit_Name, Map.OverrideProp.ShardCost) :
                                        TypeCollections.UnitTypes[i].Cost;
                                    // Only Shardium is deducted here; the in-game menu's
                                    // ShardiumSpent total grows by the same amount.
                                    aMain.Players[aMain.CurrentPlayer].Shardium -= Cost;
                                    aMain.GUI.IGMenu.ShardiumSpent += Cost;
                                    PlaceBuildings[i].Visibility = ObjectVisibility.None;
                                    aMain.Scripts.CurrentlyPlacing = -1;
                                    aMain.Audio.PlaySound(SoundEffectName.PlaceBuilding, 0f);
                                    // The new building takes the first empty slot in aMain.Units;
                                    // NewID stays -1 when there is none.
                                    int NewID = -1;
                                    for (int j = 0; j < aMain.Units.Length; j++)
                                    {
                                        if (aMain.Units[j] == null)
                                        {
                                            NewID = j;
                                            break;
                                        }
                                    }
                                    // Whether the GUI selection points at a live unit is recorded
                                    // before the new unit is stored. It later decides whether a
                                    // turret links to that unit.
                                    bool HaveSelectedUnit = false;
                                    if (aMain.GUI.SelID > -1 && aMain.GUI.SelID < aMain.Units.Length)
                                    {
                                        if (aMain.Units[aMain.GUI.SelID] != null)
                                            HaveSelectedUnit = true;
                                    }
                                    if (NewID > -1)
                                    {
                                        // The unit is created at the cursor tile (iX, iZ) with 0
                                        // percent completion and a quarter of its hit points (for
                                        // example, 400 becomes 100), and HP_Last is set to the
                                        // same value. Adding it to aMain.Components lets the game
                                        // update and draw it.
                                        aMain.Units[NewID] =
                                            new Unit(Game, aMain, i, aMain.CurrentPlayer, iX, iZ);
                                        aMain.Units[NewID].Initialize();
                                        aMain.Units[NewID].CompletionPercent = 0;
                                        aMain.Units[NewID].NonAnimated = false;
                                        aMain.Components.Add(aMain.Units[NewID]);
                                        aMain.Units[NewID].HP_Current /= 4;
                                        aMain.Units[NewID].HP_Last = aMain.Units[NewID].HP_Current;
                                        // If the building is not a turret and the GUI selection is
                                        // a miner of the current player, that miner becomes the
                                        // builder. It targets the new unit, drops both
                                        // hold-position flags and stops returning to its mine.
                                        if (!aMain.Units[NewID].UnitData.IsTurret && aMain.GUI.AUnitIsSelected &&
                                            aMain.GUI.SelID > -1 &&
                                            aMain.Units[aMain.GUI.SelID] != null &&
                                            aMain.Units[aMain.GUI.SelID].Player == aMain.CurrentPlayer &&
                                            aMain.Units[aMain.GUI.SelID].Miner)
                                        {
                                            aMain.Units[NewID].ConstructedBy = aMain.GUI.SelID;
                                            aMain.Units[aMain.GUI.SelID].TargetID = NewID;
                                            aMain.Units[aMain.GUI.SelID].HoldPos = false;
                                            aMain.Units[aMain.GUI.SelID].ReallyHoldPos = false;
                                            aMain.Units[aMain.GUI.SelID].ReturningToMine = false;
                                            // Measures the A* path length, as a step count on the
                                            // 128-tile grid, from the builder to the midpoint of
                                            // each side of the building, UnitSize / 2 tiles from
                                            // its centre. For example, UnitSize 4 puts the
                                            // right-side target at PosX + 2. A count of 0 is
                                            // replaced by 100000, so that side loses to any side
                                            // with a path.
                                            PathFinding.Position Neighbour = new PathFinding.Position();
                                            Neighbour.PosX = aMain.Units[NewID].PosX +
                                                             aMain.Units[NewID].UnitData.UnitSize / 2;
                                            Neighbour.PosZ = aMain.Units[NewID].PosZ;
                                            int RightNeighbour = PathFinding.Pathfinding.FindPath(
                                                PathFinding.PathFindingMethod.A_Star_PathFinding,
                                                aMain.Units[aMain.GUI.SelID].CurrentPos, Neighbour,
                                                aMain.WalkableTiles, 128).Count;
                                            if (RightNeighbour == 0)
                                                RightNeighbour = 100000;
                                            Neighbour = new PathFinding.Position();
                                            Neighbour.PosX = aMain.Units[NewID].PosX -
                                                             aMain.Units[NewID].UnitData.UnitSize / 2;
                                            Neighbour.PosZ = aMain.Units[NewID].PosZ;
                                            int LeftNeighbour = PathFinding.Pathfinding.FindPath(
                                                PathFinding.PathFindingMethod.A_Star_PathFinding,
                                                aMain.Units[aMain.GUI.SelID].CurrentPos, Neighbour,
                                                aMain.WalkableTiles, 128).Count;
                                            if (LeftNeighbour == 0)
                                                LeftNeighbour = 100000;
                                            Neighbour = new PathFinding.Position();
                                            Neighbour.PosX = aMain.Units[NewID].PosX;
                                            Neighbour.PosZ = aMain.Units[NewID].PosZ +
                                                             aMain.Units[NewID].UnitData.UnitSize / 2;
                                            int UpperNeighbour = PathFinding.Pathfinding.FindPath(
                                                PathFinding.PathFindingMethod.A_Star_PathFinding,
                                                aMain.Units[aMain.GUI.SelID].CurrentPos, Neighbour,
                                                aMain.WalkableTiles, 128).Count;
                                            if (UpperNeighbour == 0)
                                                UpperNeighbour = 100000;
                                            Neighbour = new PathFinding.Position();
                                            Neighbour.PosX = aMain.Units[NewID].PosX;
                                            Neighbour.PosZ = aMain.Units[NewID].PosZ -
                                                             aMain.Units[NewID].UnitData.UnitSize / 2;
                                            int LowerNeighbour = PathFinding.Pathfinding.FindPath(
                                                PathFinding.PathFindingMethod.A_Star_PathFinding,
                                                aMain.Units[aMain.GUI.SelID].CurrentPos, Neighbour,
                                                aMain.WalkableTiles, 128).Count;
                                            if (LowerNeighbour == 0)
                                                LowerNeighbour = 100000;
                                            // The builder moves to the side with the shortest
                                            // path, with ties going to the first in the order
                                            // right, left, upper, lower. For example, right 12,
                                            // left 7, upper 7, lower 20 sends it to the left side,
                                            // because left is checked before upper.
                                            bool Moving = false;
                                            if (RightNeighbour <= LeftNeighbour && RightNeighbour <= UpperNeighbour && RightNeighbour <= LowerNeighbour)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(
                                                    aMain.Units[NewID].PosX + aMain.Units[NewID].UnitData.UnitSize / 2,
                                                    aMain.Units[NewID].PosZ, aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (LeftNeighbour <= RightNeighbour && LeftNeighbour <= UpperNeighbour && LeftNeighbour <= LowerNeighbour && !Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(
                                                    aMain.Units[NewID].PosX - aMain.Units[NewID].UnitData.UnitSize / 2,
                                                    aMain.Units[NewID].PosZ, aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (UpperNeighbour <= RightNeighbour && UpperNeighbour <= LeftNeighbour && UpperNeighbour <= LowerNeighbour && !Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX,
                                                                                              aMain.Units[NewID].PosZ +
                                                                                              aMain.Units[NewID].UnitData.
                                                                                                  UnitSize / 2,
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (LowerNeighbour <= RightNeighbour && LowerNeighbour <= LeftNeighbour && LowerNeighbour <= UpperNeighbour && !Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX,
                                                                                              aMain.Units[NewID].PosZ -
                                                                                              aMain.Units[NewID].UnitData.
                                                                                                  UnitSize / 2,
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (!Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX + aMain.Units[NewID].UnitData.UnitSize / 2,
                                                                                              aMain.Units[NewID].PosZ,
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (!Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX - aMain.Units[NewID].UnitData.UnitSize / 2,
                                                                                              aMain.Units[NewID].PosZ, 
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (!Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX,
                                                                                              aMain.Units[NewID].PosZ +
                                                                                              aMain.Units[NewID].UnitData.
                                                                                                  UnitSize / 2,
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }
                                            if (!Moving)
                                            {
                                                aMain.Units[aMain.GUI.SelID].InitiateMovement(aMain.Units[NewID].PosX,
                                                                                              aMain.Units[NewID].PosZ -
                                                                                              aMain.Units[NewID].UnitData.
                                                                                                  UnitSize / 2,
                                                                                              aMain.WalkableTiles, 128, false);
                                                Moving = true;
                                            }

                                        }
                                        // When the GUI selection supplied no builder, the first
                                        // selected miner of the current player found in
                                        // aMain.Units builds the non-turret instead. That miner
                                        // walks to the building's centre tile rather than to a
                                        // side.
                                        if (aMain.Units[NewID].ConstructedBy == -1 &&
                                            !aMain.Units[NewID].UnitData.IsTurret)
                                        {
                                            for (int j = 0; j < aMain.Units.Length; j++)
                                            {
                                                if (aMain.Units[j] != null &&
                                                    aMain.Units[j].Player == aMain.CurrentPlayer &&
                                                    aMain.Units[j].Miner && aMain.Units[j].Selected)
                                                {
                                                    aMain.Units[NewID].ConstructedBy = j;
                                                    aMain.Units[j].TargetID = NewID;
                                                    aMain.Units[j].InitiateMovement(aMain.Units[NewID].PosX,
                                                                                    aMain.Units[NewID].PosZ,
                                                                                    aMain.WalkableTiles, 128, false);
                                                    break;
                                                }
                                            }
                                        }
                                        if (i == 0)
                                        {
                                            // Placing type 0 uses up the Shardium field it sits on
                                            // by removing that field's entry from FieldPos. The
                                            // index is valid because CanPlace required the field
                                            // to be found at NewPos.
                                            aMain.SFields.FieldPos.RemoveAt(aMain.SFields.IsShardiumFieldNearPos(NewPos));
                                        }
                                        // A turret is linked to the unit that was selected when it
                                        // was placed, up to 8 turrets per unit; any further
                                        // turrets are placed unlinked.
                                        if (TypeCollections.UnitTypes[i].IsTurret)
                                        {
                                            if (HaveSelectedUnit)
                                            {
                                                if (aMain.Units[aMain.GUI.SelID].LinkedTurrets.Count < 8)
                                                    aMain.Units[aMain.GUI.SelID].LinkedTurrets.Add(NewID);
                                            }
                                        }

                                        aMain.Moved = true;
                                    }
                                    PlaceOK = true;
                                }
                                else
                                {
                                    // Only the Shardium and power failures hide the ghost and play
                                    // the error sound. A bad footprint or location leaves the
                                    // ghost showing so another spot can be clicked. If both
                                    // resources are short, both warnings are logged.
                                    if (NotEnoughShardium)
                                    {
                                        aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("NoShardiumBld"),
                                                                    Engine.GUI.MessageType.mWarning,
                                                                    aMain.GameCam.Position);
                                        PlaceBuildings[i].Visibility = ObjectVisibility.None;
                                        aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                    }
                                    if (NotEnoughPower)
                                    {
                                        aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("NoPowerBld"),
                                                                    Engine.GUI.MessageType.mWarning,
                                                                    aMain.GameCam.Position);
                                        PlaceBuildings[i].Visibility = ObjectVisibility.None;
                                        aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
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
        /// Returns false when Position (in world units) lies outside the Restrict tile bounds.
        /// Otherwise it returns true on a SpecPos tile set for the type of the visible ghost, or
        /// when any completed building of the current player is less than 1280 units away, which is
        /// 20 tiles.
        /// </summary>
        public bool IsNearAnyOtherBuilding(Vector3 Position)
        {
            if (Position.X / 64f < RestrictMinX || Position.X / 64f > RestrictMaxX)
                return false;
            if (Position.Z / 64f < RestrictMinZ || Position.Z / 64f > RestrictMaxZ)
                return false;

            // The name comes from the first Rendered ghost, so SpecPos only applies to the type
            // being placed. With no visible ghost the name stays "none" and SpecPos is skipped.
            string BldName = "none";
            int i;
            for (i = 0; i < PlaceBuildings.Length; i++)
            {
                if (PlaceBuildings[i] != null && PlaceBuildings[i].Visibility == ObjectVisibility.Rendered)
                {
                    BldName = TypeCollections.UnitTypes[i].Unit_Name;
                    break;
                }
            }

            if (BldName != "none")
            {
                foreach (SpecPosition spP in SpecPos)
                {
                    // This is an exact float comparison: Position.X 640 gives 10 and matches PosX
                    // 10, while 650 gives 10.15625 and matches nothing.
                    if (Position.X / 64f == spP.Pos.PosX && Position.Z / 64f == spP.Pos.PosZ && BldName == spP.BldName)
                        return true;
                }
            }

            for (i = 0; i < aMain.Units.Length; i++)
            {
                // Buildings still under construction, below 100 percent, do not count.
                if (aMain.Units[i] != null && aMain.Units[i].Player == aMain.CurrentPlayer && 
                    aMain.Units[i].UnitData.Behavior == UnitBehavior.u_Building && aMain.Units[i].CompletionPercent == 100)
                {
                    if (Utility.Distance(Position, aMain.Units[i].RealPos) < 1280f)
                        return true;
                }
            }
            return false;
        }

        public override void Draw(GameTime gameTime)
        {
            // Alpha blending with depth testing off means nothing already in the depth buffer
            // hides the markers; the depth state is set back at the end of Draw.
            GraphicsDevice.BlendState = BlendState.AlphaBlend;
            GraphicsDevice.DepthStencilState = DepthStencilState.None;

            Vector3 LastPosition = aMain.TerrainHnd.SPlane.Position;
            LastPosition.X += 64f;
            LastPosition.Z += 64f;

            for (int j = 0; j < PlaceBuildings.Length; j++)
            {
                if (PlaceBuildings[j] != null && PlaceBuildings[j].Visibility == ObjectVisibility.Rendered)
                {
                    Matrix TMat = PlaceBuildings[j].World;
                    // Ghosts whose World translation is at or below 0 on X or Z are skipped, with
                    // no markers drawn and no effect change.
                    if (TMat.Translation.X <= 0f)
                        continue;
                    if (PlaceBuildings[j].World.Translation.Z <= 0f)
                        continue;

                    // Puts aMain.modelEffects.be on every part of the plane model each frame. The
                    // loops below cast each mesh effect to SunBurnBasicEffect, so that object must
                    // be one.
                    foreach (ModelMesh TModelMesh in PlaneM.Meshes)
                    {
                        foreach (ModelMeshPart TModelMeshPart in TModelMesh.MeshParts)
                        {
                            TModelMeshPart.Effect = aMain.modelEffects.be;
                        }
                    }
                    // CanPlace starts true and any failed test clears it; at the end of the
                    // iteration it picks the ghost's effect.
                    bool CanPlace = true;

                    // A type above 0 away from any building or SpecPos tile gets no markers at
                    // all, only the blocked effect.
                    if (j > 0 && !IsNearAnyOtherBuilding(LastPosition))
                        CanPlace = false;
                    if (j > 0 && IsNearAnyOtherBuilding(LastPosition))
                    {
                        // Draws one marker per tile in the square from -BuildSize / 2 to BuildSize
                        // / 2 around the cursor, with a BuildSize of 5 dropping the four corners
                        // as Update does. For example, BuildSize 3 draws 9 markers, from -1 to 1
                        // on each axis.
                        for (int x = -BuildSize / 2; x <= BuildSize / 2; x++)
                        {
                            for (int z = -BuildSize / 2; z <= BuildSize / 2; z++)
                            {
                                bool DoDraw = false;
                                if (BuildSize != 5)
                                    DoDraw = true;
                                if (BuildSize == 5)
                                {
                                    if (z == -BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z > -BuildSize / 2)
                                    {
                                        if (z == BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z < BuildSize / 2)
                                            DoDraw = true;
                                    }
                                }
                                if (DoDraw)
                                {
                                    foreach (ModelMesh TModelMesh in PlaneM.Meshes)
                                    {

                                        foreach (SunBurnBasicEffect TBasicEffect in TModelMesh.Effects)
                                        {
                                            // Each tile sits at the shifted cursor plus x and z
                                            // tiles, and its index works out to the iX + x tile
                                            // that Update tests. For example, plane X 640 and x =
                                            // -1 give 640 / 64 = tile 10. The index is clamped to
                                            // 0..127 so the array read stays in range.
                                            Vector3 NewPos = aMain.TerrainHnd.SPlane.Position;
                                            NewPos.X += 64f;
                                            NewPos.Z += 64f;

                                            NewPos.X += x * 64;
                                            NewPos.Z += z * 64;
                                            int XInt = (int)(NewPos.X / 64f);
                                            int ZInt = (int)(NewPos.Z / 64f);

                                            if (XInt < 0)
                                                XInt = 0;
                                            if (XInt > 127)
                                                XInt = 127;
                                            if (ZInt < 0)
                                                ZInt = 0;
                                            if (ZInt > 127)
                                                ZInt = 127;

                                            // The single shared effect is set for this tile and
                                            // the mesh is drawn straight after, so each tile is
                                            // drawn before the loop moves on to the next.
                                            TBasicEffect.World = Matrix.CreateRotationX(RadianNinety) *
                                                Matrix.CreateTranslation(NewPos);
                                            TBasicEffect.TextureEnabled = true;
                                            int[,] WalkableTilesArray = aMain.WalkableTiles;
                                            // Free tiles get the MovementInd_G texture; blocked
                                            // tiles get MovementInd_R and clear CanPlace.
                                            if (WalkableTilesArray[XInt, ZInt] == 0)
                                                TBasicEffect.Texture = PlaceableTex;
                                            if (WalkableTilesArray[XInt, ZInt] > 0)
                                            {
                                                TBasicEffect.Texture = NonPlaceableTex;
                                                CanPlace = false;
                                            }

                                            TBasicEffect.View = aMain.GameCam.ViewMatrix;
                                            TBasicEffect.Projection = aMain.GameCam.ProjectionMatrix;
                                        }
                                        TModelMesh.Draw();
                                    }
                                }

                            }
                        }
                    }
                    // Type 0 always draws the corner-cut pattern, whatever BuildSize is; BuildSize
                    // 3, for example, gives a plus of 5 tiles. Every marker's texture depends only
                    // on whether a Shardium field is near the cursor; the tile grid is not
                    // checked.
                    if (j == 0)
                    {
                        for (int x = -BuildSize / 2; x <= BuildSize / 2; x++)
                        {
                            for (int z = -BuildSize / 2; z <= BuildSize / 2; z++)
                            {
                                if (z == -BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z > -BuildSize / 2)
                                {
                                    if (z == BuildSize / 2 && x > -BuildSize / 2 && x < BuildSize / 2 || z < BuildSize / 2)
                                    {
                                        foreach (ModelMesh TModelMesh in PlaneM.Meshes)
                                        {
                                            foreach (SunBurnBasicEffect TBasicEffect in TModelMesh.Effects)
                                            {
                                                Vector3 NewPos = aMain.TerrainHnd.SPlane.Position;
                                                NewPos.X += 64f;
                                                NewPos.Z += 64f;

                                                NewPos.X += x * 64;
                                                NewPos.Z += z * 64;
                                                int XInt = (int)(NewPos.X / 64f);
                                                int ZInt = (int)(NewPos.Z / 64f);

                                                if (XInt < 0)
                                                    XInt = 0;
                                                if (XInt > 127)
                                                    XInt = 127;
                                                if (ZInt < 0)
                                                    ZInt = 0;
                                                if (ZInt > 127)
                                                    ZInt = 127;

                                                TBasicEffect.World = Matrix.CreateRotationX(RadianNinety) *
                                                    Matrix.CreateTranslation(NewPos);
                                                TBasicEffect.TextureEnabled = true;
                                                if (aMain.SFields.IsShardiumFieldNearPos(LastPosition) > -1 && j == 0)
                                                    TBasicEffect.Texture = PlaceableTex;
                                                if (aMain.SFields.IsShardiumFieldNearPos(LastPosition) == -1 || j > 0)
                                                {
                                                    TBasicEffect.Texture = NonPlaceableTex;
                                                    CanPlace = false;
                                                }

                                                TBasicEffect.View = aMain.GameCam.ViewMatrix;
                                                TBasicEffect.Projection = aMain.GameCam.ProjectionMatrix;
                                            }
                                            TModelMesh.Draw();
                                        }
                                    }
                                }

                            }
                        }
                    }

                    if (CanPlace)
                    {
                        // Every renderable mesh of the ghost gets SimplePlacementIndicator when
                        // all tests passed, and SimplePlacementIndicatorR otherwise.
                        for (int i = 0; i < PlaceBuildings[j].RenderableMeshes.Count; i++)
                        {
                            RenderableMesh TRMesh = PlaceBuildings[j].RenderableMeshes[i];
                            TRMesh.Effect = aMain.modelEffects.LEffects[(int)LTypes.SimplePlacementIndicator];
                        }
                    }
                    if (!CanPlace)
                    {
                        for (int i = 0; i < PlaceBuildings[j].RenderableMeshes.Count; i++)
                        {
                            RenderableMesh TRMesh = PlaceBuildings[j].RenderableMeshes[i];
                            TRMesh.Effect = aMain.modelEffects.LEffects[(int)LTypes.SimplePlacementIndicatorR];
                        }
                    }
                }
            }

            // Restores default depth testing for the drawing that follows.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            base.Draw(gameTime);
        }
    }
}
