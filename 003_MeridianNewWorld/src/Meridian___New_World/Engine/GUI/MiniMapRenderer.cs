/*
 * Draws and drives the minimap in the bottom-right corner of the screen: a terrain-and-water image
 * rendered into a 512-pixel target, a per-frame overlay of the camera marker, field markers, units
 * and pings, and an animated frame and menu button around them. One map tile is 64 world units and
 * 4 minimap pixels, so 128 tiles fill the 512-pixel target. Update watches the camera bounds and
 * calls SetMapBounds to fit the visible region into a 192 or 256 pixel square. It then turns mouse
 * positions inside DrawRect into tile positions for camera jumps, attack-moves, move orders and
 * rally points. RenderStaticMiniMap sets WaitTime, which restarts the slide-in of the frame.
 * Render composites the targets filled by RenderStaticMiniMap, RenderDynamicMiniMap and
 * RenderAnim: first it reveals AnimRender row by row, then it draws the live layers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine.Elements;
using System.IO;
namespace Meridian___New_World.Engine.GUI
{
    public class MiniMapRenderer : DrawableGameComponent
    {
        /// <summary>
        /// Terrain image, 512x512, filled by RenderStaticMiniMap. Pixel (x, y) covers world
        /// position (x*16, y*16).
        /// </summary>
        public RenderTarget2D Minimap;
        public RenderTarget2D MinimapWater;
        /// <summary>
        /// Per-frame overlay of the same 512x512 layout, cleared to transparent each time so the
        /// terrain in Minimap shows through.
        /// </summary>
        public RenderTarget2D Dynamic;
        /// <summary>
        /// Offscreen copy of the finished minimap, laid out in DrawRectRelative coordinates. Render
        /// copies it in growing rows while the map is revealed.
        /// </summary>
        public RenderTarget2D AnimRender;

        private Main Main;
        /// <summary>
        /// Frame index 0..29 into the 8-column sheet shown while MapDisabled. It advances once
        /// every two in-game updates.
        /// </summary>
        private int MapDisabledFrame;
        private int MapDisabledDelay;
        private Texture2D MapFrustrum;
        private Texture2D MapUnit;
        private Texture2D MapArmy;
        private Texture2D MapField;
        private Texture2D PingTex;
        private Texture2D MissionPingTex;
        private Texture2D Square;
        private Texture2D MapDisabledAnim;
        public bool MapDisabled;
        private SpriteFont spriteFont;

        private Texture2D[] SideFrame = new Texture2D[4];
        private Texture2D[] TopFrame = new Texture2D[4];
        private Texture2D[] Holo = new Texture2D[4];
        private Texture2D[] HoloLit = new Texture2D[4];
        private Texture2D[] HoloLight = new Texture2D[4];
        private Texture2D[] Btn = new Texture2D[4];
        private Texture2D[] Btn_Lit = new Texture2D[4];
        
        private int WaitTime;
        /// <summary>
        /// Side length in pixels of the square minimap on screen. Update sets it to 192 when the
        /// viewport is narrower than 1280 and to 256 otherwise.
        /// </summary>
        public int cOutPutRenderSize;

        /// <summary>
        /// Current slide-in positions of the top and side frame pieces. TopX_Unaltered always
        /// slides toward the 256-pixel layout, so the label stays at the same offset for both map
        /// sizes.
        /// </summary>
        private int TopX, TopX_Unaltered;
        private int LeftY;
        private int BtnX;

        /// <summary>
        /// Height in pixels of the revealed part of AnimRender. It runs from 0 up to
        /// cOutPutRenderSize.
        /// </summary>
        private int AnimH;
        private bool Drawn;

        private float nTime;
        /// <summary>
        /// True when the mouse is over the menu button strip. Update sets it and Render reads it to
        /// choose the lit button texture.
        /// </summary>
        private bool PointAt;

        /// <summary>
        /// Camera bounds in tiles as of the last SetMapBounds call, compared each update to detect
        /// a change.
        /// </summary>
        private int LastBoundMinX, LastBoundMaxX, LastBoundMinZ, LastBoundMaxZ;

        private PathFinding.Position PingAt;
        public PathFinding.Position MissionPingAt;
        /// <summary>
        /// PingSize is the half-size in pixels of the regular ping square. It shrinks with time,
        /// and the ping is drawn only while the value is positive.
        /// </summary>
        private int PingType, PingSize;
        public float MissionPingSize;

        /// <summary>
        /// Mouse button states from the previous update, used to act only on the frame a button
        /// goes down.
        /// </summary>
        private ButtonState PreviousLeft;
        private ButtonState LeftBtn;
        private ButtonState RightBtn;
        private GameTime mgameTime;

        /// <summary>
        /// DrawRect is the map's screen rectangle and DrawRectRelative is the same rectangle
        /// relative to the square's top-left corner. DrawSrc is the matching region of the
        /// 512-pixel targets.
        /// </summary>
        public Rectangle DrawRect;
        public Rectangle DrawSrc;
        public Rectangle DrawRectRelative;

        public MiniMapRenderer(Game game, Main aMain)
            : base(game)
        {
            // Every read of game state, such as units, camera, GUI and audio, goes through this
            // reference.
            Main = aMain;
        }

        protected override void LoadContent()
        {
            // Render targets are created before any texture loads, so RenderStatic/Dynamic calls
            // made after LoadContent have somewhere to draw.
            CreateRTs();
            spriteFont = Game.Content.Load<SpriteFont>("Fonts\\Font_t");
            MapFrustrum = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\MapFrustrum");
            MapUnit = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\Map_B_N");
            MapArmy = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\Map_Army"); 
            MapField = Game.Content.Load<Texture2D>("Textures\\GUI\\Decor\\ShardiumField");
            PingTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\Ping");
            Square = Game.Content.Load<Texture2D>("Textures\\Square");
            MissionPingTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\PingMission");
            MapDisabledAnim = Game.Content.Load<Texture2D>("Particles\\Minimap\\MapEmpty");
            
            // Index 0..3 loads the Blue, Green, Red and Yellow sets. Render picks a set with
            // CurrentPlayer - 1, so player numbers are expected to be 1..4.
            for (int i = 0; i < 4; i++)
            {
                string Prefix = "Blue";
                if (i == 1) { Prefix = "Green"; }
                if (i == 2) { Prefix = "Red"; }
                if (i == 3) { Prefix = "Yellow"; }
                
                SideFrame[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + Prefix + "\\MapLeft");
                TopFrame[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + Prefix + "\\MapTop");
                Holo[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\Holo_" + Prefix);
                HoloLit[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\HoloLit_" + Prefix);
                HoloLight[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Minimap\\HoloLight_" + Prefix);
                Btn[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + Prefix + "\\Button");
                Btn_Lit[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + Prefix + "\\Button_Lit");
            }
            Drawn = true;
            // Frame positions start far off-screen. They stay hidden until WaitTime is set and
            // Update moves them to the viewport edge, where they begin sliding in.
            TopX = 1000000; LeftY = 1000000; TopX_Unaltered = 1000000; BtnX = 0;

            base.LoadContent();
        }

        public void PingTo(int PosX, int PosZ, int aPingType)
        {
            // Types below 3 replace the single regular ping and restart it at a 192-pixel
            // half-size, so a new ping cancels the previous one. Type 3 sets the mission ping, and
            // larger values change nothing.
            if (aPingType < 3)
            {
                PingAt.PosX = PosX;
                PingAt.PosZ = PosZ;
                PingType = aPingType;
                PingSize = 192;
            }
            if (aPingType == 3)
            {
                MissionPingAt.PosX = PosX;
                MissionPingAt.PosZ = PosZ;
                MissionPingSize = 0.45f;
            }
        }

        public void RemoveMissionPing()
        {
            // RenderDynamicMiniMap draws the mission ping only while this is above zero. Zeroing
            // it stops both the drawing and the pulse update.
            MissionPingSize = 0.0f;
        }

        public override void Update(GameTime gameTime)
        {
            // Returning here skips all minimap input, animation counters and base.Update while the
            // GUI hides the map.
            if (Main.GUI != null && Main.GUI.HideMinimap) { return; }
            int AvailWidth = GraphicsDevice.Viewport.Width;
            int AvailHeight = GraphicsDevice.Viewport.Height;
            if (AvailWidth < 1280) { cOutPutRenderSize = 192; }
            if (AvailWidth >= 1280) { cOutPutRenderSize = 256; }
            
            bool BreakNow = false;
            if (Main.GameCam != null)
            {
                // Any change to a camera bound refits the draw rectangles. The cached values keep
                // SetMapBounds from running on every update.
                if (LastBoundMinX != Main.GameCam.BoundMinX) { LastBoundMinX = Main.GameCam.BoundMinX; BreakNow = true; }
                if (LastBoundMaxX != Main.GameCam.BoundMaxX) { LastBoundMaxX = Main.GameCam.BoundMaxX; BreakNow = true; }
                if (LastBoundMinZ != Main.GameCam.BoundMinZ) { LastBoundMinZ = Main.GameCam.BoundMinZ; BreakNow = true; }
                if (LastBoundMaxZ != Main.GameCam.BoundMaxZ) { LastBoundMaxZ = Main.GameCam.BoundMaxZ; BreakNow = true; }
            }
            if (BreakNow) { SetMapBounds(); }

            // Seconds since the last update. Render scales its slide speeds by nTime * 60, so a
            // step is in pixels per 60 fps frame.
            nTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // While WaitTime counts down (10 updates after RenderStaticMiniMap), the frame pieces
            // are parked at the viewport edge and the reveal height is reset, so the slide-in
            // animation starts over.
            if (WaitTime > 0) { WaitTime--; AnimH = 0; LeftY = GraphicsDevice.Viewport.Height; TopX = GraphicsDevice.Viewport.Width; TopX_Unaltered = GraphicsDevice.Viewport.Width; BtnX = 0;  }
            
            PointAt = false;
            // The hit area is 130 pixels wide from BtnX along the bottom 24 pixels, matching the
            // menu button drawn in Render.
            if (Main.MX > BtnX && Main.MX < BtnX + 130 && Main.MY > AvailHeight - 24 && Main.MY < AvailHeight) { PointAt = true; }
            
            if (Main.GUI != null && !Main.GUI.DragIsOn && Main.InGame && !Main.GUI.RestrictIGMenu && PointAt)
            {
                if (!Main.GUI.IGMenu.MenuActive)
                {
                    MouseState ms = Mouse.GetState(); 
                    // The menu opens only on the update where the left button changes from
                    // released to pressed, so holding the button does not reopen it.
                    if (ms.LeftButton == ButtonState.Pressed && PreviousLeft == ButtonState.Released)
                    {
                        Main.GUI.DragIsOn = false;
                        Main.GUI.IGMenu.ActivateInGameMenu();
                    }
                }
            }
            // Stored on every update, even when the menu branch is skipped, so the edge test never
            // sees a stale state.
            PreviousLeft = Mouse.GetState().LeftButton;
            
            if (Main.InGame)
            {   
                MapDisabledDelay++;
                if (MapDisabledDelay >= 2)
                {
                    MapDisabledFrame++;
                    MapDisabledDelay = 0;
                    if (MapDisabledFrame >= 30) { MapDisabledFrame = 0; }
                }

      
                // Map clicks need a scrollable, enabled camera, an active map and no GUI drag in
                // progress. Only the X range of DrawRect is tested here, and the Y range is tested
                // just below.
                if (Main.GUI != null && Main.GameCam != null && Main.GameCam.CanScroll && !MapDisabled && !Main.GUI.DragIsOn && Main.GameCam.Enabled && Main.MX > DrawRect.X && Main.MX < DrawRect.X + DrawRect.Width)
                {
                    if (Main.MY > DrawRect.Y && Main.MY < DrawRect.Y + DrawRect.Height)
                    {
                        // Mouse position in pixels relative to the top-left of the drawn map.
                        float cMX = Main.MX - DrawRect.X;
                        float cMY = Main.MY - DrawRect.Y;

                        int SizeX = Main.GameCam.BoundMaxX - Main.GameCam.BoundMinX;
                        int SizeZ = Main.GameCam.BoundMaxZ - Main.GameCam.BoundMinZ;

                        // SetMapBounds pads the drawn X range by 16 tiles on each side that is not
                        // at the map edge (min above 16, max below 112). Scale adds the same
                        // padding here so that a pixel maps back to the right tile.
                        bool YCires = true;
                        int Scale = 0;
                        if (Main.GameCam.BoundMinX > 16) 
                        { 
                            YCires = false; 
                            Scale += 16; 
                        }
                        if (Main.GameCam.BoundMaxX < 112) 
                        { 
                            Scale += 16; 
                        }
                        // Example: bounds X 20..100 give SizeX 80 and Scale 32. A click halfway
                        // across maps to 56 tiles, then 20 + 56 - 16 = 60.
                        cMX = (cMX / DrawRect.Width) * (SizeX + Scale);
                        // Z has no padding. The result is offset by BoundMinZ plus 8 tiles in both
                        // branches below.
                        cMY = (cMY / DrawRect.Height) * SizeZ;
                        
                        if (Scale == 0) { cMX = Main.GameCam.BoundMinX + cMX; cMY = Main.GameCam.BoundMinZ + cMY + 8; }
                        if (Scale > 0) 
                        {
                            // Left padding shifts the tile origin 16 tiles left. If only the right
                            // side is padded, BoundMinX is still the origin.
                            if (!YCires) { cMX = Main.GameCam.BoundMinX + cMX - 16; }
                            else { cMX = Main.GameCam.BoundMinX + cMX; }
                            cMY = Main.GameCam.BoundMinZ + cMY + 8; 
                        }

                        MouseState ms = Mouse.GetState(); 
                        // This checks the held state, not an edge, so holding the button over the
                        // map keeps updating the target on every update.
                        if (ms.LeftButton == ButtonState.Pressed)
                        {
                            // Attack-move needs a pending attack target selection and an expired
                            // SelAttackDelay. X allows 8 tiles of slack past the bounds to cover
                            // the padded strip.
                            if (cMX + 1 > Main.GameCam.BoundMinX - 8 && cMX + 1 < Main.GameCam.BoundMaxX + 8 && cMY + 1 > Main.GameCam.BoundMinZ && cMY + 1 < Main.GameCam.BoundMaxZ && Main.GUI.SelectAttackPos && Main.GUI.SelAttackDelay <= 0)
                            {
                                int PosX = (int)cMX;
                                int PosZ = (int)cMY;
                                
                                bool PlayedSample = false;
                                for (int i = 0; i < Main.Units.Length; i++)
                                {
                                    // Only selected units of the current player whose behavior is
                                    // neither None nor Neutral receive the attack-move.
                                    if (Main.Units[i] != null && Main.Units[i].Selected && Main.Units[i].Player == Main.CurrentPlayer && Main.Units[i].UnitData.Behavior != UnitBehavior.None && Main.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        Main.Units[i].AttackLeftClicking = true;
                                        Main.Units[i].ALCX = PosX;
                                        Main.Units[i].ALCZ = PosZ;
                                        Main.Units[i].OriginalX = -1;
                                        Main.Units[i].OriginalZ = -1;
                                        // PlayedSample limits the selected unit's attack voice to
                                        // one sound per click, however many units get the order.
                                        if (Main.GUI.SelID >= 0 && Main.GUI.SelID < Main.Units.Length && Main.Units[Main.GUI.SelID] != null && !PlayedSample && Main.Units[Main.GUI.SelID].UnitData.SoundAmount > 0)
                                        {
                                            Main.Audio.PlayAttackAudioForUnit(Main.Units[Main.GUI.SelID].UnitData.Unit_Name);
                                            PlayedSample = true;
                                        }
                                        Main.Units[i].HoldPos = false;
                                        Main.Units[i].ReallyHoldPos = false;
                                        Main.CanStillClick = false;
                                        if(Main.Units[i].UnitData.Behavior != UnitBehavior.Airborne) {
                                        // Ground units path over WalkableTiles and airborne units
                                        // over FlyTiles. Both get the same destination tile.
                                        Main.Units[i].InitiateMovement(Main.Units[i].ALCX, Main.Units[i].ALCZ, Main.WalkableTiles, 128, false); 
                                        }
                                        if (Main.Units[i].UnitData.Behavior == UnitBehavior.Airborne)
                                        {
                                            Main.Units[i].InitiateMovement(Main.Units[i].ALCX, Main.Units[i].ALCZ, Main.FlyTiles, 128, false);
                                        }
                                        // The marker is placed at tile * 64 in world units on the
                                        // terrain plane height, coloured by the unit's player.
                                        Main.TerrainHnd.MovementIndicator.DisplayTo(new Vector3(PosX * 64, Main.TerrainHnd.SPlane.Position.Y, PosZ * 64), Main.Units[i].Player);
                                    }
                                }
                                
                                // Clearing the flag here lets the camera branch below run in the
                                // same update, so an attack-move click also moves the camera when
                                // MinimapCamEnabled.
                                Main.GUI.SelectAttackPos = false;
                            }
                            
                            if (!Main.GUI.SelectAttackPos && Main.GUI.MinimapCamEnabled)
                            {
                                Main.GameCam.ResetSpeed();
                                // Example: tile (60, 70) moves the camera to world (3840, 4480).
                                // The clamps below then keep it 128 units inside the X bounds and
                                // the max Z bound, and 1200 units past the min Z bound.
                                Main.GameCam.Position.X = cMX * 64f;
                                Main.GameCam.Position.Z = cMY * 64f;
                                float MinX = Main.GameCam.BoundMinX * 64;
                                float MaxX = Main.GameCam.BoundMaxX * 64;
                                float MinZ = Main.GameCam.BoundMinZ * 64;
                                float MaxZ = Main.GameCam.BoundMaxZ * 64;
                                if (Main.GameCam.Position.X < MinX + 128) { Main.GameCam.Position.X = MinX + 128; }
                                if (Main.GameCam.Position.X > MaxX - 128) { Main.GameCam.Position.X = MaxX - 128; }
                                if (Main.GameCam.Position.Z < MinZ + 1200) { Main.GameCam.Position.Z = MinZ + 1200; }
                                if (Main.GameCam.Position.Z > MaxZ - 128) { Main.GameCam.Position.Z = MaxZ - 128; }
                                Main.GameCam.Moved = true;
                            }
                        }
                        // The right-button test uses the same tile bounds and slack as the
                        // left-click attack test.
                        ms = Mouse.GetState(); ButtonState WasPressed = ms.RightButton;
                        if (cMX + 1 > Main.GameCam.BoundMinX - 8 && cMX + 1 < Main.GameCam.BoundMaxX + 8 && cMY + 1 > Main.GameCam.BoundMinZ && cMY + 1 < Main.GameCam.BoundMaxZ && WasPressed == ButtonState.Pressed)
                        {
                            if(Main.TerrainHnd.CanGiveOrders)
                            {
                            int PosX = (int)cMX;
                            int PosZ = (int)cMY;
                            // The tile is shifted by one on both axes. The range check then keeps
                            // only tiles 1..127.
                            PosX++; PosZ++;
                            if (PosX > 0 && PosZ > 0 && PosX < 128 && PosZ < 128)
                            {
                                for (int i = 0; i < Main.Units.Length; i++)
                                {
                                    // Only finished units (CompletionPercent 100) of the current
                                    // player get right-click orders.
                                    if (Main.Units[i] != null && Main.Units[i].Selected && Main.Units[i].Player == Main.CurrentPlayer && Main.Units[i].CompletionPercent == 100)
                                    {
                                        // Producing buildings (behavior None with CanProduce)
                                        // update their rally point on every update the button is
                                        // held, not only on the first.
                                        if (Main.Units[i].UnitData.Behavior == UnitBehavior.None && Main.Units[i].UnitData.CanProduce)
                                        {
                                            Main.Units[i].RallyPoint.X = PosX;
                                            Main.Units[i].RallyPoint.Y = PosZ;
                                        }
                    
                                        // RightBtn still holds the previous update's state, so
                                        // move orders go out only on the update the right button
                                        // goes down.
                                        if (WasPressed != RightBtn && Main.Units[i].UnitData.Behavior != UnitBehavior.None && Main.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                                        {
                                            Main.Units[i].AttackLeftClicking = false;
                                            Main.Units[i].Reacting = false;
                                            Main.Units[i].HoldPos = false;
                                            Main.Units[i].ReallyHoldPos = false;
                                            Main.Units[i].OriginalX = -1;
                                            Main.Units[i].OriginalZ = -1;
                                            if (Main.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                            {
                                            Main.Units[i].InitiateMovement(PosX, PosZ, Main.WalkableTiles, 128, true);
                                            }
                                            if(Main.Units[i].UnitData.Behavior == UnitBehavior.Airborne)
                                            {
                                                Main.Units[i].InitiateMovement(PosX, PosZ, Main.FlyTiles, 128, true);
                                            }
                                            Main.TerrainHnd.MovementIndicator.DisplayTo(new Vector3(PosX * 64, Main.TerrainHnd.SPlane.Position.Y, PosZ * 64), Main.Units[i].Player);
                                            // Each selected mover also clears SelectAttackPos, so
                                            // a right-click cancels a pending attack target
                                            // selection.
                                            Main.Units[i].Moving = true;
                                            Main.GUI.SelectAttackPos = false;
                                            // TerrainHnd.PlayedSnd is shared with the terrain
                                            // handler and limits the move voice to one. This code
                                            // never resets it.
                                            if (Main.GUI.SelID >= 0 && Main.GUI.SelID < Main.Units.Length && Main.Units[Main.GUI.SelID] != null && !Main.TerrainHnd.PlayedSnd && Main.Units[Main.GUI.SelID].UnitData.SoundAmount > 0)
                                            {
                                                Main.Audio.PlayMoveAudioForUnit(Main.Units[Main.GUI.SelID].UnitData.Unit_Name);
                                                Main.TerrainHnd.PlayedSnd = true;
                                            }
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }

                // These states become the previous-update values for the edge tests at the next
                // update.
                LeftBtn = Mouse.GetState().LeftButton;
                RightBtn = Mouse.GetState().RightButton;
                mgameTime = gameTime;
            }
            base.Update(gameTime);
        }

        public void DisposeOfRTs()
        {
            // Only Minimap is null-checked. All four targets are created and disposed together, so
            // the one check covers them all.
            if (Minimap != null)
            {
                Minimap.Dispose();
                MinimapWater.Dispose();
                Dynamic.Dispose();
                AnimRender.Dispose();
                Minimap = null;
                MinimapWater = null;
                Dynamic = null;
                AnimRender = null;
            }            
        }
        
        public void CreateRTs()
        {
            // At 4 pixels per tile, 512 pixels cover the full 128-tile map. AnimRender only has to
            // hold the largest on-screen size, 256.
            Minimap = new RenderTarget2D(GraphicsDevice, 512, 512);
            MinimapWater = new RenderTarget2D(GraphicsDevice, 512, 512);
            Dynamic = new RenderTarget2D(GraphicsDevice, 512, 512);
            AnimRender = new RenderTarget2D(GraphicsDevice, 256, 256);
        }

        public void SaveMinimap()
        {
            string Directory = AppContext.BaseDirectory;
            // Both images are written to files in the application base directory at full 512x512
            // size, replacing any existing files.
            using (Stream stream = File.Create(Directory + "Minimap.png")) { Minimap.SaveAsPng(stream, 512, 512); }
            using (Stream stream = File.Create(Directory + "MinimapDyn.png")) { Dynamic.SaveAsPng(stream, 512, 512); }
        }

        public void RenderAnim()
        {
            // The composite only matters while Render is revealing it. Once AnimH reaches full
            // size, this method does nothing.
            if (AnimH < cOutPutRenderSize)
            {
                GraphicsDevice.SetRenderTarget(AnimRender);
                GraphicsDevice.Clear(Color.Black);
                Main.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                
                Main.spriteBatch.Draw(Main.CommanderButton.Tooltip, new Rectangle(0, 0, AnimRender.Width, AnimRender.Height), Color.White);
                
                Rectangle BorderPos = new Rectangle(DrawRectRelative.X - 4, DrawRectRelative.Y - 4, DrawRectRelative.Width + 8, DrawRectRelative.Height + 8);
                // When the map spans the whole height (Y offset 0), the border is trimmed 4 pixels
                // top and bottom to stay inside the square. Render makes the same trim at the
                // screen position.
                if (DrawRectRelative.Y <= 0) { BorderPos.Y = BorderPos.Y + 4; BorderPos.Height = BorderPos.Height - 8; }
                Main.spriteBatch.Draw(Main.CommanderButton.Tooltip, BorderPos, Color.White);
                
                Main.spriteBatch.Draw(Minimap, DrawRectRelative, DrawSrc, Color.White);
                Main.spriteBatch.Draw(Dynamic, DrawRectRelative, DrawSrc, Color.White);
                Main.spriteBatch.End();
                GraphicsDevice.SetRenderTarget(null);
            }
        }

        public void RenderDynamicMiniMap(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(Dynamic);
            GraphicsDevice.Clear(Color.Transparent);
            Main.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            
            // The frustum marker is a 192x128 sprite placed from the camera's tile position (tile
            // * 4 pixels), shifted 100 pixels left and 102 pixels up.
            Main.spriteBatch.Draw(MapFrustrum, new Rectangle((Main.GameCam.TileX * 4) - 100, (Main.GameCam.TileZ * 4) - 80 - 22, 192, 128), Color.White);

            foreach (Vector2 v in Main.SFields.FieldPos)
            {
                // Field positions are in world units. Dividing by 16 gives minimap pixels, and a
                // 32-pixel marker is centred there.
                int X = Convert.ToInt32(v.X / 16.0f);
                int Z = Convert.ToInt32(v.Y / 16.0f);
                Main.spriteBatch.Draw(MapField, new Rectangle(X-16, Z-16, 32, 32), Color.White);
            }
            {
                for (int i = 0; i < Main.Units.Length; i++)
                {
                    if (Main.Units[i] != null)
                    {
                        // Units hidden by fog are skipped, but neutral units are drawn regardless
                        // of fog.
                        if (Main.Units[i].IsInFog == false || Main.Units[i].UnitData.Behavior == UnitBehavior.Neutral)
                        {
                            // Player 1, and any player number not listed below, is blue. Players
                            // 2..4 are green, red and yellow, and neutral units are gray.
                            Color PlayerCol = new Color(0, 108, 255);
                            if (Main.Units[i].Player == 2) { PlayerCol = new Color(19, 167, 15); }
                            if (Main.Units[i].Player == 3) { PlayerCol = new Color(210, 18, 18); }
                            if (Main.Units[i].Player == 4) { PlayerCol = new Color(239, 215, 14); }

                            if (Main.Units[i].UnitData.Behavior == UnitBehavior.Neutral) { PlayerCol = Color.Gray; }

                            // The marker side is UnitSize * Sz pixels, centred on the unit. A
                            // combat unit of size 2 at tile (10, 20) gets a 20-pixel square from
                            // (30, 70). Behavior None uses 4 per size unit.
                            int Sz = 10;
                            if (Main.Units[i].UnitData.Behavior == UnitBehavior.None) { Sz = 4; }
                            if(Main.Units[i].UnitData.Behavior == UnitBehavior.Neutral || Main.Units[i].UnitData.Behavior == UnitBehavior.None)
                                Main.spriteBatch.Draw(MapUnit, new Rectangle((Main.Units[i].CurrentPos.PosX * 4) - ((Main.Units[i].UnitData.UnitSize * Sz) / 2), (Main.Units[i].CurrentPos.PosZ * 4) - ((Main.Units[i].UnitData.UnitSize * Sz) / 2), Main.Units[i].UnitData.UnitSize * Sz, Main.Units[i].UnitData.UnitSize * Sz), PlayerCol);
                            if (Main.Units[i].UnitData.Behavior != UnitBehavior.Neutral && Main.Units[i].UnitData.Behavior != UnitBehavior.None)
                                Main.spriteBatch.Draw(MapArmy, new Rectangle((Main.Units[i].CurrentPos.PosX * 4) - ((Main.Units[i].UnitData.UnitSize * Sz) / 2), (Main.Units[i].CurrentPos.PosZ * 4) - ((Main.Units[i].UnitData.UnitSize * Sz) / 2), Main.Units[i].UnitData.UnitSize * Sz, Main.Units[i].UnitData.UnitSize * Sz), PlayerCol);
                        }
                    }
                }
                if (PingSize > 0)
                {
                    if (PingType == 0)
                    {
                        // The regular ping is a square 2 * PingSize wide, centred on the ping
                        // tile. Only type 0 is drawn, but the other types still count down below.
                        Main.spriteBatch.Draw(PingTex, new Rectangle((PingAt.PosX * 4) - PingSize, (PingAt.PosZ * 4) - PingSize, PingSize * 2, PingSize * 2), Color.White);
                    }
                    // The ping shrinks 0.2 pixels per millisecond, truncated to whole pixels. At
                    // about 16.7 ms per frame that is 3 pixels, so 192 lasts 64 frames.
                    PingSize -= (int)(gameTime.ElapsedGameTime.TotalMilliseconds * 0.2f);
                }
                if (MissionPingSize > 0)
                {
                    // Drawn scaled around the centre of its 128x128 texture. The first frame uses
                    // the 0.45 scale set by PingTo.
                    Main.spriteBatch.Draw(MissionPingTex, new Vector2(MissionPingAt.PosX * 4, MissionPingAt.PosZ * 4), new Rectangle(0, 0, 128, 128), Color.White, 0.0f, new Vector2(64, 64), MissionPingSize, SpriteEffects.None, 0.0f);
                    MissionPingSize = (float)Math.Sin(gameTime.TotalGameTime.TotalMilliseconds * 0.003f);
                    // After the first frame the scale follows (sin + 8) * 0.1. It pulses between
                    // 0.7 and 0.9 with a period of about 2.1 seconds and stays positive until
                    // RemoveMissionPing.
                    MissionPingSize = (MissionPingSize + 8) * 0.1f;
                }
                Main.spriteBatch.End();
                GraphicsDevice.SetRenderTarget(null);
            }
        }
        public void RenderStaticMiniMap(GameTime gameTime)
        {
            // A 1-degree field of view from 460000 units above the terrain, looking almost
            // straight down, gives a nearly orthographic top view of the whole map.
            Matrix CurProjMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(1), 1.0f, 1.0f, 4000000.0f);
            // Setting WaitTime makes Update park the frame and reset the reveal for the next 10
            // updates, so a freshly rendered map slides in again.
            WaitTime = 10;
            Vector3 CurCameraPos = Vector3.Zero;
            CurCameraPos.X = (Main.TerrainHnd.MapTerrain.TerrainSize / 2f) - 30;
            CurCameraPos.Z = (Main.TerrainHnd.MapTerrain.TerrainSize / 2f) + 630;
            CurCameraPos.Y = Main.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(CurCameraPos.X, CurCameraPos.Z) + 460000;

            Matrix CurViewMatrix = Matrix.CreateLookAt(CurCameraPos, new Vector3(CurCameraPos.X, CurCameraPos.Y - 700, CurCameraPos.Z - 1.0f), Vector3.Up);
            // The DrawFogMap(true) and DrawFogMap(false) calls bracket the terrain draw that uses
            // Main.FogOfWar.
            Main.DrawFogMap(true);
            GraphicsDevice.SetRenderTarget(Minimap);
            GraphicsDevice.Clear(Color.Black);
            Main.TerrainHnd.MapTerrain.Draw(Matrix.Identity, CurViewMatrix, CurProjMatrix, Main.FogOfWar);
            int TileAmount = 0;
            if (Main.TerrainHnd.WaterEnabled == true)
            {
                Main.spriteBatch.Begin();
                for (int PosX = 0; PosX < 512; PosX++)
                {
                    for (int PosY = 0; PosY < 512; PosY++)
                    {
                        // Each of the 512x512 pixels samples height at 16 world units per pixel.
                        // Where the ground lies at least 35 below the water level, it is painted
                        // dark blue as water.
                        if (Main.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(PosX * 16, PosY * 16) <= Main.LvlWaterLevel - 35)
                        {
                            Main.spriteBatch.Draw(Square, new Rectangle((int)PosX, (int)PosY, 1, 1), new Color(24, 40, 50));
                        }
                        TileAmount++;
                    }
                }
                Main.spriteBatch.End();
            }
            GraphicsDevice.SetRenderTarget(null);
            Main.DrawFogMap(false);
        }

        public void SetMapBounds()
        {
            // The map is fitted into a square of side cOutPutRenderSize anchored to the
            // bottom-right of the viewport.
            Rectangle MapSizeConstraints = new Rectangle(GraphicsDevice.Viewport.Width - cOutPutRenderSize, GraphicsDevice.Viewport.Height - cOutPutRenderSize, cOutPutRenderSize, cOutPutRenderSize);

            // Tile bounds are converted to 512-pixel minimap space (4 per tile), with the same
            // 16-tile X padding that Update uses to convert clicks back.
            int MapBoundMinX = Main.GameCam.BoundMinX * 4;
            int MapBoundMaxX = Main.GameCam.BoundMaxX * 4;
            if (Main.GameCam.BoundMinX > 16) { MapBoundMinX = (Main.GameCam.BoundMinX - 16) * 4; }
            if (Main.GameCam.BoundMaxX < 112) { MapBoundMaxX = (Main.GameCam.BoundMaxX + 16) * 4; }
            int MapBoundMinY = Main.GameCam.BoundMinZ * 4;
            int MapBoundMaxY = Main.GameCam.BoundMaxZ * 4;

            int MapWidth = MapBoundMaxX - MapBoundMinX;
            int MapHeight = MapBoundMaxY - MapBoundMinY;
            // The halves use integer division before conversion to float. Only their ratio is used
            // to keep the aspect ratio.
            float w = MapWidth / 2;
            float h = MapHeight / 2;

            int OffsetX = 0;
            int OffsetY = 0;
            int MapW = 0;
            int MapH = 0;

            if (MapWidth == MapHeight)
            {
                MapW = cOutPutRenderSize;
                MapH = cOutPutRenderSize;
            }
            if (MapWidth > MapHeight)
            {
                MapW = cOutPutRenderSize;
                float x = (float)(h / w);
                x *= (float)MapW;
                MapH = (int)x;
                OffsetY = (cOutPutRenderSize - MapH) / 2;
            }
            // Example: bounds X 20..100 pad to 16..464 pixels (width 448), and Z 0..128 gives 512.
            // With a 256 square, MapH is 256, MapW is 224/256*256 = 224, and OffsetX is 16, which
            // centres the map.
            if (MapWidth < MapHeight)
            {
                MapH = cOutPutRenderSize;
                float x = (float)(w / h);
                x *= (float)MapH;
                MapW = (int)x;
                OffsetX = (cOutPutRenderSize - MapW) / 2;
            }

            DrawRect = new Rectangle(MapSizeConstraints.X + OffsetX, MapSizeConstraints.Y + OffsetY, MapW, MapH);
            DrawRectRelative = new Rectangle(OffsetX, OffsetY, MapW, MapH);
            DrawSrc = new Rectangle(MapBoundMinX, MapBoundMinY, MapWidth, MapHeight);
        }

        public void Render(GameTime gameTime)
        {
            // Drawn is set at the end of LoadContent, so nothing is drawn before the textures
            // exist.
            if (Drawn)
            {
                int AvailWidth = GraphicsDevice.Viewport.Width;
                int AvailHeight = GraphicsDevice.Viewport.Height;
                // Flare, frame, label and button textures are indexed by CurrentPlayer - 1,
                // expecting players 1..4.
                Texture2D FlareTex = Main.GUI.Flares[Main.CurrentPlayer - 1];
                // The reveal grows only after both frame pieces have finished sliding into place.
                // It grows 5 pixels per 60 fps frame until it is clamped to full size.
                if (TopX == AvailWidth - cOutPutRenderSize - 12 && LeftY == AvailHeight - cOutPutRenderSize - 13)
                {
                    if (AnimH < cOutPutRenderSize) 
                    { 
                        AnimH += (int)((nTime * 60) * 5); 
                    }
                    if (AnimH > cOutPutRenderSize) 
                    { 
                        AnimH = cOutPutRenderSize; 
                    }
                }
                // The 64-pixel-high flare is centred on the moving bottom edge of the revealed
                // area.
                Rectangle FlarePos = new Rectangle(AvailWidth - cOutPutRenderSize - 400, AvailHeight - cOutPutRenderSize + AnimH - 32, 1024, 64);
                if (AnimH < cOutPutRenderSize && TopX == AvailWidth - cOutPutRenderSize - 12 && !MapDisabled)
                {
                    Main.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    if (cOutPutRenderSize == 256) {
                        // The source and destination share AnimH, so the copy is 1:1 and shows the
                        // top AnimH rows of AnimRender.
                        Rectangle AnimRectPos = new Rectangle(AvailWidth - cOutPutRenderSize, AvailHeight - cOutPutRenderSize, cOutPutRenderSize, AnimH);
                        Rectangle AnimRectPosSrc = new Rectangle(0, 0, 256, AnimH);
                        Main.spriteBatch.Draw(AnimRender, AnimRectPos, AnimRectPosSrc, Color.White);
                    }
                    if (cOutPutRenderSize == 192) {
                        Rectangle AnimRectPos = new Rectangle(AvailWidth - cOutPutRenderSize, AvailHeight - cOutPutRenderSize, cOutPutRenderSize, AnimH);
                        Rectangle AnimRectPosSrc = new Rectangle(0, 0, 192, AnimH);
                        Main.spriteBatch.Draw(AnimRender, AnimRectPos, AnimRectPosSrc, Color.White);
                    }
                    Main.spriteBatch.End();
                    Main.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    Main.spriteBatch.Draw(FlareTex, FlarePos, new Rectangle(0, 0, 64, 64), Color.White);
                    Main.spriteBatch.End();
                }

                Main.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                if (MapDisabled == true)
                {
                    // A disabled map counts as fully revealed, so the reveal copy above is skipped
                    // and the static animation is shown instead.
                    AnimH = cOutPutRenderSize;
                    if (BtnX > AvailWidth - cOutPutRenderSize - 130) { BtnX -= (int)((nTime * 60) * 10); }
                    if (BtnX < AvailWidth - cOutPutRenderSize - 130) { BtnX = AvailWidth - cOutPutRenderSize - 130; }
                    Rectangle EscBtn = new Rectangle(BtnX, AvailHeight - 24, 140, 24);
                    if (!Main.GUI.IGMenu.MenuActive && !PointAt) { Main.spriteBatch.Draw(Btn[Main.CurrentPlayer - 1], EscBtn, Color.White); Main.spriteBatch.DrawString(spriteFont, "Menu (Esc)", new Vector2(BtnX + 14, AvailHeight - 21), Color.White); }
                    if (!Main.GUI.IGMenu.MenuActive && PointAt) { Main.spriteBatch.Draw(Btn_Lit[Main.CurrentPlayer - 1], EscBtn, Color.White); Main.spriteBatch.DrawString(spriteFont, "Menu (Esc)", new Vector2(BtnX + 14, AvailHeight - 21), Color.White); }
                    // The sheet has 8 frames per row, each 256 pixels. Frame 13 is row 1, column
                    // 5, so the source is (1280, 256).
                    int DFrY = MapDisabledFrame / 8;
                    int DFrX = (MapDisabledFrame - (DFrY * 8)) * 256;
                    DFrY = DFrY * 256;
                    Main.spriteBatch.Draw(MapDisabledAnim, new Rectangle(AvailWidth - cOutPutRenderSize, AvailHeight - cOutPutRenderSize, cOutPutRenderSize, cOutPutRenderSize), new Rectangle(DFrX, DFrY, 256, 256), Color.White, 0.0f, new Vector2(0, 0), SpriteEffects.None, 0.0f);
                }
                // The live map appears only after the reveal finishes. It is drawn as background,
                // border, terrain and then overlay, all cropped by DrawSrc into DrawRect.
                if (AnimH == cOutPutRenderSize && MapDisabled == false && !MapDisabled)
                {
                    // The menu button slides left 10 pixels per 60 fps frame and is clamped 130
                    // pixels left of the map square.
                    if (BtnX > AvailWidth - cOutPutRenderSize - 130) { BtnX -= (int)((nTime * 60) * 10); }
                    if (BtnX < AvailWidth - cOutPutRenderSize - 130) { BtnX = AvailWidth - cOutPutRenderSize - 130; }
                    Rectangle EscBtn = new Rectangle(BtnX, AvailHeight - 24, 140, 24);
                    if (!Main.GUI.IGMenu.MenuActive && !PointAt) { Main.spriteBatch.Draw(Btn[Main.CurrentPlayer - 1], EscBtn, Color.White); Main.spriteBatch.DrawString(spriteFont, "Menu (Esc)", new Vector2(BtnX + 14, AvailHeight - 21), Color.White); }
                    if (!Main.GUI.IGMenu.MenuActive && PointAt) { Main.spriteBatch.Draw(Btn_Lit[Main.CurrentPlayer - 1], EscBtn, Color.White); Main.spriteBatch.DrawString(spriteFont, "Menu (Esc)", new Vector2(BtnX + 14, AvailHeight - 21), Color.White); }
                    Rectangle MapSizeConstraints = new Rectangle(AvailWidth - cOutPutRenderSize, AvailHeight - cOutPutRenderSize, cOutPutRenderSize, cOutPutRenderSize);
                    Main.spriteBatch.Draw(Main.CommanderButton.Tooltip, MapSizeConstraints, Color.White);
                    Rectangle BorderPos = new Rectangle(DrawRect.X - 4, DrawRect.Y - 4, DrawRect.Width + 8, DrawRect.Height + 8);
                    // When the fitted map reaches the top of the square, the border is trimmed
                    // vertically to stay inside it, the same way RenderAnim trims it.
                    if (DrawRect.Y <= AvailHeight-cOutPutRenderSize) {BorderPos.Y = BorderPos.Y + 4; BorderPos.Height = BorderPos.Height - 8;}
                    Main.spriteBatch.Draw(Main.CommanderButton.Tooltip, BorderPos, Color.White);
                    Main.spriteBatch.Draw(Minimap, DrawRect, DrawSrc, Color.White);
                    Main.spriteBatch.Draw(Dynamic, DrawRect, DrawSrc, Color.White);
                }

                // Frame pieces are drawn only after WaitTime runs out. Until then Update keeps
                // them parked at the viewport edge.
                if (WaitTime == 0)
                {
                    // Each piece slides 10 pixels per 60 fps frame toward its target and is
                    // clamped there. The reveal above starts only when TopX and LeftY both match
                    // their targets exactly.
                    if (TopX > AvailWidth - cOutPutRenderSize - 12) { TopX -= (int)((nTime * 60) * 10); }
                    if (TopX < AvailWidth - cOutPutRenderSize - 12) { TopX = AvailWidth - cOutPutRenderSize - 12; }
                    if (TopX_Unaltered > AvailWidth - 256 - 12) { TopX_Unaltered -= (int)((nTime * 60) * 10); }
                    if (TopX_Unaltered < AvailWidth - 256 - 12) { TopX_Unaltered = AvailWidth - 256 - 12; }
                    if (LeftY > AvailHeight - cOutPutRenderSize - 13) { LeftY -= (int)((nTime * 60) * 10); }
                    if (LeftY < AvailHeight - cOutPutRenderSize - 13) { LeftY = AvailHeight - cOutPutRenderSize - 13; }
                    Rectangle SidePos = new Rectangle(AvailWidth - cOutPutRenderSize - 15, LeftY, 21, cOutPutRenderSize + 16);
                    Rectangle TopPos = new Rectangle(TopX, AvailHeight - cOutPutRenderSize - 16, cOutPutRenderSize + 16, 26);

                    Main.spriteBatch.Draw(SideFrame[Main.CurrentPlayer - 1], SidePos, Color.White);
                    Main.spriteBatch.Draw(TopFrame[Main.CurrentPlayer - 1], TopPos, Color.White);
                    
                    // LABEL
                    Rectangle Holo_PosX = new Rectangle(TopX_Unaltered + 88, AvailHeight - cOutPutRenderSize - 11, 84, 10);
                    if(Main.GUI.EquipWnd.Displaying == false)Main.spriteBatch.Draw(Holo[Main.CurrentPlayer - 1], Holo_PosX, Color.White);
                    
                    // lit label
                    if (Main.GUI.EquipWnd.Displaying == true)
                    {
                        Main.spriteBatch.Draw(HoloLit[Main.CurrentPlayer - 1], Holo_PosX, Color.White);
                        Rectangle Holo_Pos = new Rectangle(TopX_Unaltered + 88 - 50, AvailHeight - cOutPutRenderSize - 11 - 84, 209, 90);
                        // The light's brightness and alpha are picked at random between 200 and
                        // 255 on every frame while the equipment window is open, which makes it
                        // flicker.
                        byte FlickerRand = (byte)Utility.RandomBetween(200f, 255f);
                        Main.spriteBatch.Draw(HoloLight[Main.CurrentPlayer - 1], Holo_Pos, new Color(FlickerRand, FlickerRand, FlickerRand, FlickerRand));
                    }
                }

                Main.spriteBatch.End();
            }
            
            base.Draw(gameTime);
        }
    }
}
