using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Meridian___New_World.Engine.Elements;
using WaterObject;

namespace Meridian___New_World.Engine
{
    /// <summary>
    /// The in-game ground (Main.TerrainHnd). It holds the terrain mesh, the water plane, the
    /// selection plane, the revealers and the move marker, and it is where the player's mouse
    /// meets the map: each frame it finds the tile under the cursor (SPlane.Position, the tile's
    /// corner one tile back, so tile = Position / 64 + 1 as GameGUI and MapScripts read it) and
    /// the unit under the cursor. A left click selects that unit, sends an attack-move armed on
    /// the command card, or casts the commander skill armed by Commander_Btn; a right click
    /// orders the selected units to move there or to attack the unit there (CanGiveOrders), or
    /// cancels an armed skill. Clicks wait for SelDelay to run out and for aMain.CanStillClick, so
    /// a click the interface took does not reach the ground.
    /// </summary>
    public class TerrainHandler : DrawableGameComponent
    {
        Main aMain;

        public Terrain MapTerrain;
        public SelPlane SPlane;
        public RevealerHandler RevHnd;
        public MoveInd MovementIndicator;
        public Water water;
        public SceneObject TerrainObj;

        public bool WaterEnabled;
        public bool CanGiveOrders = true;
        public bool DisableSelection;
        /// <summary>
        /// Set once a move voice has played; cleared by each new right-click order, so one order
        /// to a group plays one voice (MiniMapRenderer shares it).
        /// </summary>
        public bool PlayedSnd;
        /// <summary>
        /// Frames left during which the ground takes no click (set to 20 when a window closes).
        /// </summary>
        public int SelDelay;
        public float WaterLevel;
        public string TileSet = "Nature";

        // Commander skills armed by Commander_Btn; the next left click on the ground casts them.
        public bool SelectedHeal, SelectedDamage, SelectedDamageAdvanced, SelectedShield, SelectedAdvShield,
            SelectedExplo, SelectedConfla, SelectedReveal, SelectedSacrifice, SelectedXtraPowa,
            SelectedCreateShardium, SelectedBoostProduce, SelectedBoostFireRate, SelectedBoostConstruct,
            SelectedAreaHeal, SelectedArmyHeal;
        public int SkillAmount;
        public int NrgMinus;

        MouseState OldMS;
        BasicEffect WaterEffect;

        public TerrainHandler(Game game, Main aMain)
            : base(game)
        {
            this.aMain = aMain;
            // Updated after the interface components (order 0 and 1), so a click that a button,
            // the command card or a window took has already cleared aMain.CanStillClick.
            UpdateOrder = 100;
            MapTerrain = new Terrain(game, aMain);
            water = new Water();

            // The selection plane is drawn by this handler, in game only: its Draw reads
            // aMain.GUI, which does not exist yet while the game is loading.
            SPlane = new SelPlane(game, aMain);
            RevHnd = new RevealerHandler(game, aMain);
            game.Components.Add(RevHnd);
            MovementIndicator = new MoveInd(game, aMain);
            game.Components.Add(MovementIndicator);
        }

        public override void Initialize()
        {
            SPlane.Initialize();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            Model Plane = Game.Content.Load<Model>("Models\\Plane");
            TerrainObj = new SceneObject(Plane, null, "Terrain");
            TerrainObj.Visibility = ObjectVisibility.None;
            water.waterObj = new SceneObject(Plane, null, "Water");
            water.waterObj.Visibility = ObjectVisibility.None;
            WaterEffect = new BasicEffect(GraphicsDevice);
            WaterEffect.VertexColorEnabled = true;
            base.LoadContent();
        }

        /// <summary>
        /// Sets the tileset (one of MapLoader.Tilesets) that colours the ground and shows the
        /// ground.
        /// </summary>
        public void ChangeTileSet(string aTileSet)
        {
            TileSet = aTileSet;
            MapTerrain.PaletteID = Array.IndexOf(aMain.MapLoad.Tilesets, aTileSet);
            TerrainObj.Visibility = ObjectVisibility.Rendered;
        }

        /// <summary>
        /// Rebuilds the ground from the current heights and terrain layers and shows it.
        /// </summary>
        public void UpdateTerrainParameters()
        {
            MapTerrain.GenerateVertices();
            TerrainObj.Visibility = ObjectVisibility.Rendered;
        }

        /// <summary>
        /// Restores the ground of a saved game: tileset, heights, and the layer bytes in the order
        /// ColorsToByteArray wrote them.
        /// </summary>
        public void LoadFromArrays(int tilesetID, float[] heights, byte[] colors)
        {
            aMain.MapLoad.CurrentTilesetID = tilesetID;
            ChangeTileSet(aMain.MapLoad.Tilesets[tilesetID]);
            Array.Copy(heights, MapTerrain.TerrainHeightMap.Heights, MapTerrain.TerrainHeightMap.Heights.Length);
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    aMain.Colors[x, z] = colors[x * 128 + z];
                }
            }
            MapTerrain.GenerateVertices();
        }

        public float[] HeightDataToFloatArray()
        {
            return (float[])MapTerrain.TerrainHeightMap.Heights.Clone();
        }

        /// <summary>
        /// The terrain layers, x outer and z inner, the order of the map files.
        /// </summary>
        public byte[] ColorsToByteArray()
        {
            byte[] colors = new byte[128 * 128];
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    colors[x * 128 + z] = aMain.Colors[x, z];
                }
            }
            return colors;
        }

        public override void Update(GameTime gameTime)
        {
            if (SelDelay > 0)
            {
                SelDelay--;
            }

            if (!aMain.InGame)
            {
                base.Update(gameTime);
                return;
            }

            int MX = aMain.MX;
            int MY = aMain.MY;
            Vector3 Hit;
            if (PickGround(MX, MY, out Hit))
            {
                int HitX = (int)Math.Round(Hit.X / HeightMap.CellSize);
                int HitZ = (int)Math.Round(Hit.Z / HeightMap.CellSize);
                SPlane.Position = new Vector3((HitX - 1) * HeightMap.CellSize,
                    MapTerrain.TerrainHeightMap.HeightAtPixel(HitX, HitZ), (HitZ - 1) * HeightMap.CellSize);
            }
            int TileX = (int)(SPlane.Position.X / 64) + 1;
            int TileZ = (int)(SPlane.Position.Z / 64) + 1;

            int Hovered = FindUnitUnderMouse(MX, MY);

            MouseState MS = Mouse.GetState();
            bool LeftPress = MS.LeftButton == ButtonState.Pressed && OldMS.LeftButton == ButtonState.Released;
            bool RightPress = MS.RightButton == ButtonState.Pressed && OldMS.RightButton == ButtonState.Released;
            int Width = GraphicsDevice.Viewport.Width;
            int Height = GraphicsDevice.Viewport.Height;

            // The bottom-right 256 x 256 corner is the minimap, which handles its own clicks
            // (GameGUI keeps drags out of it the same way).
            bool OnMinimap = MX >= Width - 256 && MY >= Height - 256;

            if (aMain.CanStillClick && SelDelay <= 0 && !OnMinimap && !aMain.GUI.IGMenu.MenuActive)
            {
                if (LeftPress)
                {
                    if (SkillArmed())
                    {
                        CastSkill(Hovered, TileX, TileZ);
                    }
                    else if (aMain.GUI.SelectAttackPos && aMain.GUI.SelAttackDelay <= 0)
                    {
                        AttackMove(TileX, TileZ);
                    }
                    // While a building is being placed the click is the placement's, and the
                    // selected miner stays selected to build it.
                    else if (!DisableSelection && aMain.Scripts.CurrentlyPlacing == -1)
                    {
                        ClickSelect(Hovered);
                    }
                }
                if (RightPress)
                {
                    if (SkillArmed())
                    {
                        ClearSkills();
                    }
                    else if (CanGiveOrders)
                    {
                        GiveOrders(Hovered, TileX, TileZ);
                    }
                }
            }

            OldMS = MS;
            base.Update(gameTime);
        }

        /// <summary>
        /// Walks the ray under the mouse in 16-unit steps until it passes below the ground.
        /// </summary>
        bool PickGround(int MX, int MY, out Vector3 Hit)
        {
            Viewport Vp = GraphicsDevice.Viewport;
            Matrix View = aMain.GameCam.ViewMatrix;
            Matrix Proj = aMain.GameCam.ProjectionMatrix;
            Vector3 Near = Vp.Unproject(new Vector3(MX, MY, 0f), Proj, View, Matrix.Identity);
            Vector3 Far = Vp.Unproject(new Vector3(MX, MY, 1f), Proj, View, Matrix.Identity);
            Vector3 Dir = Far - Near;
            float Length = Math.Min(Dir.Length(), 40000f);
            Dir.Normalize();

            HeightMap H = MapTerrain.TerrainHeightMap;
            for (float t = 0; t <= Length; t += 16f)
            {
                Vector3 P = Near + Dir * t;
                if (P.Y <= H.HeightAt(P.X, P.Z))
                {
                    Hit = P;
                    return true;
                }
            }
            Hit = Vector3.Zero;
            return false;
        }

        /// <summary>
        /// Marks the visible unit nearest to the cursor within its on-screen size as PointedAt and
        /// returns its index, or -1.
        /// </summary>
        int FindUnitUnderMouse(int MX, int MY)
        {
            Viewport Vp = GraphicsDevice.Viewport;
            Matrix View = aMain.GameCam.ViewMatrix;
            Matrix Proj = aMain.GameCam.ProjectionMatrix;
            int Best = -1;
            float BestDist = float.MaxValue;
            for (int i = 0; i < aMain.Units.Length; i++)
            {
                Unit U = aMain.Units[i];
                if (U == null)
                {
                    continue;
                }
                U.PointedAt = false;
                if (U.IsInFog)
                {
                    continue;
                }
                Vector3 Centre = Vp.Project(U.RealPos, Proj, View, Matrix.Identity);
                if (Centre.Z < 0 || Centre.Z > 1)
                {
                    continue;
                }
                Vector3 Edge = Vp.Project(U.RealPos + new Vector3(U.UnitData.UnitSize * 32f, 0, 0), Proj, View, Matrix.Identity);
                float Radius = Math.Max(12f, Vector2.Distance(new Vector2(Centre.X, Centre.Y), new Vector2(Edge.X, Edge.Y)));
                float Dist = Vector2.Distance(new Vector2(Centre.X, Centre.Y), new Vector2(MX, MY));
                if (Dist <= Radius && Dist < BestDist)
                {
                    Best = i;
                    BestDist = Dist;
                }
            }
            if (Best >= 0)
            {
                aMain.Units[Best].PointedAt = true;
            }
            return Best;
        }

        /// <summary>
        /// Without Shift the visible selection is dropped first, as GameGUI's box selection does;
        /// then the unit under the cursor, if any, is selected.
        /// </summary>
        void ClickSelect(int Hovered)
        {
            KeyboardState K = Keyboard.GetState();
            if (K.IsKeyUp(Keys.LeftShift) && K.IsKeyUp(Keys.RightShift))
            {
                for (int A = 0; A < aMain.Units.Length; A++)
                {
                    if (aMain.Units[A] != null && aMain.Units[A].IsInFog == false)
                    {
                        aMain.Units[A].Selected = false;
                    }
                }
                aMain.GUI.AUnitIsSelected = false;
                aMain.GUI.CCard.Deselect();
                aMain.GUI.SelID = -1;
            }
            if (Hovered >= 0)
            {
                aMain.Units[Hovered].Selected = true;
                aMain.GUI.AUnitIsSelected = true;
                aMain.GUI.SelectUnit(Hovered);
                if (aMain.Units[Hovered].Player == aMain.CurrentPlayer && aMain.Units[Hovered].UnitData.SoundAmount > 0)
                {
                    aMain.Audio.PlaySelAudioForUnit(aMain.Units[Hovered].UnitData.Unit_Name);
                }
            }
        }

        /// <summary>
        /// The command card's attack-move, aimed at a ground tile (as MiniMapRenderer does it on
        /// the minimap).
        /// </summary>
        void AttackMove(int TileX, int TileZ)
        {
            bool PlayedSample = false;
            for (int i = 0; i < aMain.Units.Length; i++)
            {
                Unit U = aMain.Units[i];
                if (U != null && U.Selected && U.Player == aMain.CurrentPlayer && U.UnitData.Behavior != UnitBehavior.None && U.UnitData.Behavior != UnitBehavior.Neutral)
                {
                    U.AttackLeftClicking = true;
                    U.ALCX = TileX;
                    U.ALCZ = TileZ;
                    U.OriginalX = -1;
                    U.OriginalZ = -1;
                    U.HoldPos = false;
                    U.ReallyHoldPos = false;
                    if (!PlayedSample && U.UnitData.SoundAmount > 0)
                    {
                        aMain.Audio.PlayAttackAudioForUnit(U.UnitData.Unit_Name);
                        PlayedSample = true;
                    }
                    U.InitiateMovement(TileX, TileZ, U.UnitData.Behavior == UnitBehavior.Airborne ? aMain.FlyTiles : aMain.WalkableTiles, 128, false);
                    MovementIndicator.DisplayTo(SPlane.Position, U.Player);
                }
            }
            aMain.CanStillClick = false;
            aMain.GUI.SelectAttackPos = false;
        }

        /// <summary>
        /// Right click: producing buildings take the tile as rally point; units attack the enemy
        /// under the cursor, or else move to the tile. Tiles outside 1..127 take no order, as on
        /// the minimap.
        /// </summary>
        void GiveOrders(int Hovered, int TileX, int TileZ)
        {
            PlayedSnd = false;
            bool PlayedAttack = false;
            if (TileX <= 0 || TileZ <= 0 || TileX >= 128 || TileZ >= 128)
            {
                return;
            }
            int Target = -1;
            if (Hovered >= 0 && aMain.Units[Hovered].Player != aMain.CurrentPlayer && aMain.Units[Hovered].UnitData.Behavior != UnitBehavior.Neutral)
            {
                Target = Hovered;
            }

            for (int i = 0; i < aMain.Units.Length; i++)
            {
                Unit U = aMain.Units[i];
                if (U == null || !U.Selected || U.Player != aMain.CurrentPlayer || U.CompletionPercent != 100)
                {
                    continue;
                }
                if (U.UnitData.Behavior == UnitBehavior.None && U.UnitData.CanProduce)
                {
                    U.RallyPoint.X = TileX;
                    U.RallyPoint.Y = TileZ;
                }
                if (U.UnitData.Behavior == UnitBehavior.None || U.UnitData.Behavior == UnitBehavior.Neutral)
                {
                    continue;
                }

                U.AttackLeftClicking = false;
                U.Reacting = false;
                U.HoldPos = false;
                U.ReallyHoldPos = false;
                U.OriginalX = -1;
                U.OriginalZ = -1;
                aMain.GUI.SelectAttackPos = false;

                if (Target >= 0)
                {
                    U.StopMovement();
                    U.TargetID = Target;
                    if (!PlayedAttack && U.UnitData.SoundAmount > 0)
                    {
                        aMain.Audio.PlayAttackAudioForUnit(U.UnitData.Unit_Name);
                        PlayedAttack = true;
                    }
                    continue;
                }

                U.InitiateMovement(TileX, TileZ, U.UnitData.Behavior == UnitBehavior.Airborne ? aMain.FlyTiles : aMain.WalkableTiles, 128, true);
                U.Moving = true;
                // A miner sent onto a resource mines it, as one sent there by a rally point does.
                if (U.Miner && Hovered >= 0 && aMain.Units[Hovered].UnitData.Behavior == UnitBehavior.Neutral)
                {
                    U.TargetID = Hovered;
                    U.MineID = Hovered;
                }
                MovementIndicator.DisplayTo(SPlane.Position, U.Player);
                if (!PlayedSnd && U.UnitData.SoundAmount > 0)
                {
                    aMain.Audio.PlayMoveAudioForUnit(U.UnitData.Unit_Name);
                    PlayedSnd = true;
                }
            }
        }

        bool SkillArmed()
        {
            return SelectedHeal || SelectedDamage || SelectedDamageAdvanced || SelectedShield || SelectedAdvShield
                || SelectedExplo || SelectedConfla || SelectedReveal || SelectedSacrifice || SelectedXtraPowa
                || SelectedCreateShardium || SelectedBoostProduce || SelectedBoostFireRate || SelectedBoostConstruct
                || SelectedAreaHeal || SelectedArmyHeal;
        }

        void ClearSkills()
        {
            SelectedHeal = SelectedDamage = SelectedDamageAdvanced = SelectedShield = SelectedAdvShield = false;
            SelectedExplo = SelectedConfla = SelectedReveal = SelectedSacrifice = SelectedXtraPowa = false;
            SelectedCreateShardium = SelectedBoostProduce = SelectedBoostFireRate = SelectedBoostConstruct = false;
            SelectedAreaHeal = SelectedArmyHeal = false;
            SPlane.Area = 0;
            aMain.CommanderButton.SelSkill = -1;
        }

        /// <summary>
        /// Casts the armed skill at the cursor with SkillAmount (Commander_Btn: DefaultAmount plus
        /// LevelBonus per level) and takes its energy, NrgMinus. Single-target skills need a fitting
        /// unit under the cursor (own for repairs, shields and power, enemy for damage); the area
        /// repairs cover SPlane's Area around the tile, the splash skills the 3 x 3 tiles around
        /// it. A skill without a fitting target stays armed.
        /// </summary>
        void CastSkill(int Hovered, int TileX, int TileZ)
        {
            Unit U = Hovered >= 0 ? aMain.Units[Hovered] : null;
            bool Own = U != null && U.Player == aMain.CurrentPlayer;
            bool Enemy = U != null && U.Player != aMain.CurrentPlayer && U.UnitData.Behavior != UnitBehavior.Neutral;
            bool Cast = false;

            if (SelectedHeal && Own)
            {
                Repair(U);
                Cast = true;
            }
            if (SelectedAreaHeal || SelectedArmyHeal)
            {
                foreach (Unit A in UnitsAround(TileX, TileZ, SPlane.Area / 2))
                {
                    if (A.Player == aMain.CurrentPlayer)
                    {
                        Repair(A);
                    }
                }
                Cast = true;
            }
            if ((SelectedDamage || SelectedDamageAdvanced) && Enemy)
            {
                U.HP_Current -= SkillAmount;
                Cast = true;
            }
            if (SelectedExplo || SelectedConfla || SelectedSacrifice)
            {
                foreach (Unit A in UnitsAround(TileX, TileZ, 1))
                {
                    if (A.Player != aMain.CurrentPlayer && A.UnitData.Behavior != UnitBehavior.Neutral)
                    {
                        A.HP_Current -= SkillAmount;
                    }
                }
                Cast = true;
            }
            if (SelectedReveal)
            {
                // SkillAmount is the revealed range in tiles; the revealer lasts 20 seconds.
                RevHnd.AddRevealer(TileX, TileZ, SkillAmount, 20);
                aMain.DrawFogMap(false);
                Cast = true;
            }
            if (SelectedShield && Own)
            {
                U.Shield = true;
                Cast = true;
            }
            if (SelectedAdvShield && Own)
            {
                U.AdvShield = true;
                Cast = true;
            }
            if (SelectedXtraPowa && Own)
            {
                U.ExtraPowa += SkillAmount;
                Cast = true;
            }
            if (SelectedCreateShardium)
            {
                aMain.SFields.AddShardiumField(new Vector3(TileX * 64, MapTerrain.TerrainHeightMap.HeightAtPixel(TileX, TileZ), TileZ * 64));
                Cast = true;
            }

            if (Cast)
            {
                aMain.CommanderButton.CurrentNrg -= NrgMinus;
                ClearSkills();
                aMain.CanStillClick = false;
            }
        }

        void Repair(Unit U)
        {
            U.HP_Current = Math.Min(U.HP_Current + SkillAmount, U.HP_Max);
        }

        System.Collections.Generic.IEnumerable<Unit> UnitsAround(int TileX, int TileZ, int Range)
        {
            foreach (Unit A in aMain.Units)
            {
                if (A != null && Math.Abs(A.PosX - TileX) <= Range && Math.Abs(A.PosZ - TileZ) <= Range)
                {
                    yield return A;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (aMain.InGame && TerrainObj.Visibility != ObjectVisibility.None)
            {
                MapTerrain.Draw(Matrix.Identity, aMain.GameCam.ViewMatrix, aMain.GameCam.ProjectionMatrix, aMain.FogOfWar);
            }
            if (aMain.InGame)
            {
                SPlane.Draw(gameTime);
            }

            if (aMain.InGame && WaterEnabled && water.waterObj.Visibility != ObjectVisibility.None)
            {
                // A flat, half-transparent blue sheet over the whole map at the water height.
                float Half = MapTerrain.TerrainSize / 2;
                Vector3 C = water.World.Translation;
                Color Blue = new Color(30, 60, 90) * 0.6f;
                VertexPositionColor[] Quad =
                {
                    new VertexPositionColor(new Vector3(C.X - Half, C.Y, C.Z - Half), Blue),
                    new VertexPositionColor(new Vector3(C.X + Half, C.Y, C.Z - Half), Blue),
                    new VertexPositionColor(new Vector3(C.X - Half, C.Y, C.Z + Half), Blue),
                    new VertexPositionColor(new Vector3(C.X + Half, C.Y, C.Z + Half), Blue),
                };
                BlendState OldBlend = GraphicsDevice.BlendState;
                DepthStencilState OldDepth = GraphicsDevice.DepthStencilState;
                RasterizerState OldRasterizer = GraphicsDevice.RasterizerState;
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                GraphicsDevice.RasterizerState = RasterizerState.CullNone;
                WaterEffect.View = aMain.GameCam.ViewMatrix;
                WaterEffect.Projection = aMain.GameCam.ProjectionMatrix;
                foreach (EffectPass Pass in WaterEffect.CurrentTechnique.Passes)
                {
                    Pass.Apply();
                    GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, Quad, 0, 2);
                }
                GraphicsDevice.BlendState = OldBlend;
                GraphicsDevice.DepthStencilState = OldDepth;
                GraphicsDevice.RasterizerState = OldRasterizer;
            }

            base.Draw(gameTime);
        }
    }
}
