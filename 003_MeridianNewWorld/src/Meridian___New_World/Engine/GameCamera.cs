/*
 * Runs the top-down map camera as an XNA game component: each Update places it by one of three
 * modes, then rebuilds the view matrix and the tile coordinates the rest of the game reads.
 * Following a unit pins the camera to that unit's position and skips all other handling. A timed
 * curve pan moves it along a Curve3D from where it was to a target. Otherwise arrow keys, the
 * screen edges and the Space key slide it within the tile bounds. FollowUnitPanTo combines the
 * first two: the pan plays out first, and following takes over once the pan ends. InitializeCamera
 * must run before any pan, since it creates the curve object and the projection.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine
{
    /// <summary>
    /// Positions are in world units with 64 units per tile, so the tile fields are Position divided
    /// by 64, and the bound fields are tile indices scaled by 64 before use.
    /// </summary>
    public class GameCamera : DrawableGameComponent
    {
        public bool CanScroll = true;
        public Matrix ViewMatrix;
        public Matrix ProjectionMatrix;

        /// <summary>
        /// Holds the pan path; aTime is the milliseconds elapsed along it and CurveTrg its end
        /// point, which decides when the pan stops.
        /// </summary>
        Curve3D aCurve;
        float aTime;
        bool CurveMovementOn;
        Vector3 CurveTrg;

        //Reest:
        float XSpeed, ZSpeed;
        /// <summary>
        /// Index into the GUI log's event positions that Space jumps to next; it cycles through 0
        /// to 4.
        /// </summary>
        public int LastEventID;
        /// <summary>
        /// Counts down by one each Update, so after a Space jump further presses are ignored for 20
        /// updates.
        /// </summary>
        int SpaceDelay;

        public bool Moved;
        public int TileX, TileZ;
        public int TargetTileX, TargetTileZ;
        public int BoundMinX, BoundMaxX, BoundMinZ, BoundMaxZ;

        public Vector3 Position;
        public Vector3 RelativeTarget;

        public int UnitIDToFollow;
        public bool DoFollowUnit;

        public bool ShakingOn;
        float ShakeTimer;

        /// <summary>
        /// Height added above the terrain at the map centre when the camera is first placed.
        /// </summary>
        int CloseToTerrain;

        bool WasSetToCenter;
        int ResetCnt;

        Main OurMain;

        public GameCamera(Game game, Main aMain, int CloseToTerrainValue)
            : base(game)
        {
            CloseToTerrain = CloseToTerrainValue;
            OurMain = aMain;

            //Cambounds:
            BoundMinX = 0;
            // The defaults allow tiles 0 to 127 on both axes; ResetCamBounds restores the same
            // values.
            BoundMaxX = 127;
            BoundMinZ = 0;
            BoundMaxZ = 127;
        }

        public void ResetSpeed()
        {
            XSpeed = 0;
            ZSpeed = 0;
        }

        public void ResetCamBounds()
        {
            BoundMinX = 0;
            BoundMaxX = 127;
            BoundMinZ = 0;
            BoundMaxZ = 127;
        }

        /// <summary>
        /// Call once the terrain is loaded: the starting position and the far plane both read from
        /// MapTerrain.
        /// </summary>
        public void InitializeCamera()
        {
            Initialize();

            // Starts over the middle of the terrain, with the height taken from the heightmap at
            // that point plus CloseToTerrain.
            Position.X = OurMain.TerrainHnd.MapTerrain.TerrainSize / 2.0f;
            Position.Z = OurMain.TerrainHnd.MapTerrain.TerrainSize / 2.0f;
            Position.Y = OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(Position.X, Position.Z) + CloseToTerrain;

            // The far plane is four times the terrain's bounding radius, so the whole map stays
            // inside the view depth.
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(60.0f),
                GraphicsDevice.Viewport.AspectRatio, 2,
                OurMain.TerrainHnd.MapTerrain.TerrainBoundingSphere.Radius * 4.0f);

            // The camera looks down steeply and toward negative Z. Follow and event jumps put it
            // 500 units past the target in Z to keep the target framed.
            RelativeTarget = new Vector3(0, -700, -400);

            // Must exist before SmoothPanToPosition or FollowUnitPanTo, which clear and refill it.
            aCurve = new Curve3D();
            aCurve.InitCurves();
        }

        /// <summary>
        /// Scans every unit slot and keeps the last one owned by PlayerID, named UnitStr and inside
        /// the location rectangle, with edges inclusive. If none match, the earlier follow state is
        /// left as it was.
        /// </summary>
        public void FollowUnit(string UnitStr, int PlayerID, int LocationID)
        {
            Meridian___New_World.Engine.Map.Location aLoc = OurMain.MapLoad.Locations[LocationID];

            for (int i = 0; i < OurMain.Units.Length; i++)
            {
                if (OurMain.Units[i] != null && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].UnitData.Unit_Name == UnitStr)
                {
                    if (OurMain.Units[i].PosX >= aLoc.LocX && OurMain.Units[i].PosX <= aLoc.LocX + aLoc.LocWidth)
                    {
                        if (OurMain.Units[i].PosZ >= aLoc.LocY && OurMain.Units[i].PosZ <= aLoc.LocY + aLoc.LocHeight)
                        {
                            DoFollowUnit = true;

                            UnitIDToFollow = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike FollowUnit, this clears UnitIDToFollow first, so a failed search leaves -1 and no
        /// pan starts.
        /// </summary>
        public void FollowUnitPanTo(string UnitStr, int PlayerID, int LocationID, int PanMilliseconds)
        {
            UnitIDToFollow = -1;

            Meridian___New_World.Engine.Map.Location aLoc = OurMain.MapLoad.Locations[LocationID];

            for (int i = 0; i < OurMain.Units.Length; i++)
            {
                if (OurMain.Units[i] != null && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].UnitData.Unit_Name == UnitStr)
                {
                    if (OurMain.Units[i].PosX >= aLoc.LocX && OurMain.Units[i].PosX <= aLoc.LocX + aLoc.LocWidth)
                    {
                        if (OurMain.Units[i].PosZ >= aLoc.LocY && OurMain.Units[i].PosZ <= aLoc.LocY + aLoc.LocHeight)
                        {
                            DoFollowUnit = true;

                            UnitIDToFollow = i;
                        }
                    }
                }
            }

            // The pan runs from the current position to the unit's position, offset 500 in Z at
            // the current height. While CurveMovementOn is set, Update's follow branch is
            // bypassed; after the pan ends, DoFollowUnit makes the camera keep tracking the unit.
            if (UnitIDToFollow > -1)
            {
                CurveTrg = new Vector3(OurMain.Units[UnitIDToFollow].RealPos.X, Position.Y, OurMain.Units[UnitIDToFollow].RealPos.Z + 500);

                aCurve.ClearCurves();
                aTime = 0;

                float TimeValue = 0;

                // Two keys: the current position at time 0 and the target at PanMilliseconds.
                // Whatever Curve3D does between them, it is sampled by elapsed milliseconds in
                // GetCurveMovement.
                aCurve.AddPoint(new Vector3(Position.X, Position.Y, Position.Z), TimeValue);
                TimeValue += PanMilliseconds;
                aCurve.AddPoint(CurveTrg, TimeValue);

                aCurve.SetTangents();
                CurveMovementOn = true;
            }
        }

        /// <summary>
        /// The -1 index also keeps Update's follow branch from running even if DoFollowUnit were
        /// set again.
        /// </summary>
        public void UnfollowUnit()
        {
            DoFollowUnit = false;
            UnitIDToFollow = -1;
        }

        /// <summary>
        /// X and Z are tile coordinates. The target keeps the current height, so only the ground
        /// position changes; for example, tile (10, 20) becomes (640, Y, 1280).
        /// </summary>
        public void SmoothPanToPosition(int X, int Z, int Milliseconds)
        {
            CurveTrg = new Vector3((X * 64), Position.Y, (Z * 64));

            aCurve.ClearCurves();
            aTime = 0;

            float TimeValue = 0;

            aCurve.AddPoint(new Vector3(Position.X, Position.Y, Position.Z), TimeValue);
            TimeValue += Milliseconds;
            aCurve.AddPoint(CurveTrg, TimeValue);

            aCurve.SetTangents();
            CurveMovementOn = true;
        }

        /// <summary>
        /// Zeroing the speeds stops any slide from carrying on where the pan left off.
        /// </summary>
        public void StopSmoothPan()
        {
            CurveMovementOn = false;
            aCurve.ClearCurves();
            XSpeed = 0;
            ZSpeed = 0;
        }

        public bool IsCurvedMovementOn()
        {
            return CurveMovementOn;
        }

        /// <summary>
        /// TileX/TileZ truncate the camera position, while the target tiles round the point the
        /// camera looks at and then shift Z back two tiles. Example: Position (4000, y, 6000) looks
        /// at (4000, y-700, 5600), giving TileX 62 and TileZ 93. The target tiles are
        /// Math.Round(62.5) = 62 (ties round to even) and Math.Round(87.5) = 88, so TargetTileZ
        /// ends up 86.
        /// </summary>
        public void GenerateViewMatrix()
        {
            ViewMatrix = Matrix.CreateLookAt(Position, Position + RelativeTarget, Vector3.Up);

            TileX = (int)(Position.X / 64);
            TileZ = (int)(Position.Z / 64);

            TargetTileX = (int)Math.Round((Position.X + RelativeTarget.X) / 64.0f);
            TargetTileZ = (int)Math.Round((Position.Z + RelativeTarget.Z) / 64.0f);

            TargetTileZ -= 2;
        }

        /// <summary>
        /// Jumps straight to a tile without touching the velocity or clamping to bounds. Those are
        /// applied on the next Update's slide pass.
        /// </summary>
        public void SetPosition(int X, int Z)
        {
            Position.X = X * 64;
            Position.Z = Z * 64;

            GenerateViewMatrix();
            Moved = true;
        }

        /// <summary>
        /// Each frame adds at most 400 ms to the curve time, so one long stall cannot skip the
        /// camera past most of the pan.
        /// </summary>
        private Vector3 GetCurveMovement(GameTime gameTime)
        {
            float UpdateTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (UpdateTime > 400)
                UpdateTime = 400;

            aTime += (UpdateTime);

            return aCurve.GetPointOnCurve(aTime);
        }

        /// <summary>
        /// Does nothing until a game is running with terrain and GUI present. Moved is reset here
        /// and set again by any branch that shifts the camera, so other code can tell whether the
        /// view changed this frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (OurMain.InGame)
            {
                if (OurMain.TerrainHnd != null && OurMain.TerrainHnd.MapTerrain != null)
                {
                    if (OurMain.GUI != null)
                    {
                        Moved = false;

                        // If we are following a unit then we don't need to do all the other stuff..
                        if (DoFollowUnit == true && (UnitIDToFollow > -1) && (UnitIDToFollow < OurMain.Units.Length))
                        {
                            // Follow mode hard-sets the position each frame and returns early. It
                            // therefore skips pans, input, bounds, shake and base.Update. A
                            // running pan takes priority because of the IsCurvedMovementOn check.
                            if (OurMain.Units[UnitIDToFollow] != null && IsCurvedMovementOn() == false)
                            {
                                Position.X = OurMain.Units[UnitIDToFollow].RealPos.X;
                                Position.Z = OurMain.Units[UnitIDToFollow].RealPos.Z + 500;

                                GenerateViewMatrix();

                                Moved = true;

                                return;
                            }
                        }

                        KeyboardState KeyState = Keyboard.GetState();
                        // Frame time in seconds, capped at 0.4. Every speed term multiplies by
                        // UpdateTime * 60, so values are per frame at 60 fps and stay the same at
                        // other frame rates.
                        float UpdateTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (UpdateTime > 0.4f) //alle unter 3 fps rechnen wir net!
                            UpdateTime = 0.4f;

                        if (SpaceDelay > 0)
                            SpaceDelay--;

                        // The pan ends once the sampled point is within 0.5 units of the target.
                        // StopSmoothPan then clears the flag, so keyboard sliding resumes in this
                        // same Update.
                        if (CurveMovementOn == true)
                        {
                            Position = GetCurveMovement(gameTime);

                            GenerateViewMatrix();

                            if (Utility.Distance(CurveTrg, Position) < 0.5f)
                            {
                                StopSmoothPan();
                            }

                            Moved = true;
                        }

                        //---CLASSIC+EVOLVED SLIDE---
                        if ((CurveMovementOn == false) && (CanScroll == true))
                        {
                            // Jumps to the current log event's position, offset 500 in Z, if it is
                            // not the zero vector. LastEventID advances even when the slot is
                            // empty, so each press steps to the next slot.
                            if (KeyState.IsKeyDown(Keys.Space) && SpaceDelay <= 0)
                            {
                                if (OurMain.GUI.Log.Positions[LastEventID] != Vector2.Zero)
                                {
                                    XSpeed = 0;
                                    ZSpeed = 0;

                                    Position.X = OurMain.GUI.Log.Positions[LastEventID].X;
                                    Position.Z = OurMain.GUI.Log.Positions[LastEventID].Y + 500;

                                    SpaceDelay = 20;
                                }

                                LastEventID++;

                                if (LastEventID > 4)
                                    LastEventID = 0;
                            }

                            int tmpBackBufferWidth = GraphicsDevice.Viewport.Width, tmpBackBufferHeight = GraphicsDevice.Viewport.Height;

                            float BoundMinXTiles, BoundMaxXTiles;
                            float BoundMinZTiles, BoundMaxZTiles;

                            // The bound fields are tile indices, so they are scaled to world units
                            // for the comparisons below.
                            BoundMinXTiles = BoundMinX * 64;
                            BoundMaxXTiles = BoundMaxX * 64;
                            BoundMinZTiles = BoundMinZ * 64;
                            BoundMaxZTiles = BoundMaxZ * 64;

                            // With the default BoundMaxZ of 127 this caps the Z limit at 126 tiles
                            // (8064) instead of 8128.
                            if (BoundMaxZ > 126) //nur zur Sicherheit!
                                BoundMaxZTiles = 8064;

                            // Maximum slide speed. Acceleration, friction and clamps all refer to
                            // it.
                            int PanVal = 20;

                            // Without CamSlide, input sets the speed straight to ±20. Friction
                            // still subtracts 0.75 per frame, so the camera moves about 19.25
                            // units per frame at 60 fps while input is held.
                            if (OurMain.CamSlide == false)
                            {
                                // Edge scrolling fires when the mouse is within 5 pixels of an
                                // edge, or up to 10 pixels outside it, unless a GUI drag is in
                                // progress. The other directions use the same test against the
                                // viewport size.
                                if (KeyState.IsKeyDown(Keys.Left) || (OurMain.MX < 5 && OurMain.MX > -10 && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.X > BoundMinXTiles + 128)
                                    {
                                        XSpeed = (-PanVal);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Right) || (OurMain.MX > tmpBackBufferWidth - 5 && OurMain.MX < tmpBackBufferWidth && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.X < BoundMaxXTiles - 128)
                                    {
                                        XSpeed = (PanVal);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Up) || (OurMain.MY < 5 && OurMain.MY > -10 && OurMain.GUI.DragIsOn == false))
                                {
                                    // Z movement toward the minimum stops 1000 units in, while X
                                    // keeps a 128-unit margin; the maximum Z side has no margin.
                                    if (Position.Z > BoundMinZTiles + 1000)
                                    {
                                        ZSpeed = (-PanVal);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Down) || (OurMain.MY > tmpBackBufferHeight - 5 && OurMain.MY < tmpBackBufferHeight && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.Z < BoundMaxZTiles)
                                    {
                                        ZSpeed = (PanVal);
                                    }
                                }
                            }
                            else
                            {
                                // CamSlide mode accelerates by 2 per frame while input is held.
                                // After friction of 0.75, speed grows by a net 1.25 per frame, so
                                // it reaches the cap of 20 in about 16 frames at 60 fps.
                                if (KeyState.IsKeyDown(Keys.Left) || (OurMain.MX < 5 && OurMain.MX > -10 && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.X > BoundMinXTiles + 128)
                                    {
                                        if (XSpeed > -PanVal)
                                            XSpeed -= (2f * UpdateTime * 60.0f);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Right) || (OurMain.MX > tmpBackBufferWidth - 5 && OurMain.MX < tmpBackBufferWidth && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.X < BoundMaxXTiles - 128)
                                    {
                                        if (XSpeed < PanVal)
                                            XSpeed += (2f * UpdateTime * 60.0f);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Up) || (OurMain.MY < 5 && OurMain.MY > -10 && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.Z > BoundMinZTiles + 1000)
                                    {
                                        if (ZSpeed > -PanVal)
                                            ZSpeed -= (2f * UpdateTime * 60.0f);
                                    }
                                }

                                if (KeyState.IsKeyDown(Keys.Down) || (OurMain.MY > tmpBackBufferHeight - 5 && OurMain.MY < tmpBackBufferHeight && OurMain.GUI.DragIsOn == false))
                                {
                                    if (Position.Z < BoundMaxZTiles)
                                    {
                                        if (ZSpeed < PanVal)
                                            ZSpeed += (2f * UpdateTime * 60.0f);
                                    }
                                }
                            }

                            //---TESTEN OB ANHALTEN, die Mitte STOPT das ganze!
                            if (KeyState.IsKeyUp(Keys.Left) && KeyState.IsKeyUp(Keys.Right) && OurMain.MX > 5 && OurMain.MX < tmpBackBufferWidth - 5 && OurMain.CamSlide == false)
                            {
                                XSpeed = 0;
                            }

                            if (KeyState.IsKeyUp(Keys.Up) && KeyState.IsKeyUp(Keys.Down) && OurMain.MY > 5 && OurMain.MY < tmpBackBufferHeight - 5 && OurMain.CamSlide == false)
                            {
                                ZSpeed = 0;
                            }

                            //---TESTEN OB DIE RANDSTÄBE ERREICHT SIND--- (links, rechts, oben, unten)
                            if (Position.X < BoundMinXTiles + 128) //es braucht ne minimale Toleranz, wegen der runden Werte
                            {
                                if (KeyState.IsKeyDown(Keys.Left) || (OurMain.MX < 5 && OurMain.MX > -10) && OurMain.GUI.DragIsOn == false)
                                {
                                    XSpeed = 0;
                                }

                                // With the default bounds, X is held between 128 and 8000 and Z
                                // between 1000 and 8064.
                                Position.X = BoundMinXTiles + 128;
                            }

                            if (Position.X > BoundMaxXTiles - 128)
                            {
                                if (KeyState.IsKeyDown(Keys.Right) || (OurMain.MX > tmpBackBufferWidth - 5 && OurMain.MX < tmpBackBufferWidth) && OurMain.GUI.DragIsOn == false)
                                {
                                    XSpeed = 0;
                                }

                                Position.X = BoundMaxXTiles - 128;
                            }

                            if (Position.Z < BoundMinZTiles + 1000)
                            {
                                if (KeyState.IsKeyDown(Keys.Up) || (OurMain.MY < 5 && OurMain.MY > -10) && OurMain.GUI.DragIsOn == false)
                                {
                                    ZSpeed = 0;
                                }

                                Position.Z = BoundMinZTiles + 1000;
                            }

                            if (Position.Z > BoundMaxZTiles)
                            {
                                if (KeyState.IsKeyDown(Keys.Down) || (OurMain.MY > tmpBackBufferHeight - 5 && OurMain.MY < tmpBackBufferHeight) && OurMain.GUI.DragIsOn == false)
                                {
                                    ZSpeed = 0;
                                }

                                Position.Z = BoundMaxZTiles;
                            }

                            //---GENERATE MOVEMENT---
                            if (XSpeed > PanVal)
                                XSpeed = PanVal;

                            if (XSpeed < -PanVal)
                                XSpeed = -PanVal;

                            if (ZSpeed > PanVal)
                                ZSpeed = PanVal;

                            if (ZSpeed < -PanVal)
                                ZSpeed = -PanVal;

                            // Friction pulls each speed toward zero by 0.75 per frame and marks
                            // the camera as moved. Positive speeds stop at zero rather than
                            // flipping sign.
                            if (XSpeed > 0)
                            {
                                XSpeed -= (0.75f * UpdateTime * 60.0f);
                                Moved = true;
                                if (XSpeed < 0)
                                    XSpeed = 0;
                            }
                            if (XSpeed < 0)
                            {
                                XSpeed += (0.75f * UpdateTime * 60.0f);
                                Moved = true;
                                if (XSpeed > PanVal)
                                    XSpeed = PanVal;
                            }

                            if (ZSpeed > 0)
                            {
                                ZSpeed -= (0.75f * UpdateTime * 60.0f);
                                Moved = true;
                                if (ZSpeed < 0)
                                    ZSpeed = 0;
                            }
                            if (ZSpeed < 0)
                            {
                                ZSpeed += (0.75f * UpdateTime * 60.0f);
                                Moved = true;
                                if (ZSpeed > PanVal)
                                    ZSpeed = PanVal;
                            }

                            // Applies the velocity, scaled by frame time, to the ground position;
                            // the height stays where it was.
                            Position.X += XSpeed * UpdateTime * 60.0f;
                            Position.Z += ZSpeed * UpdateTime * 60.0f;
                        }

                        // The normal view matrix is built only when not shaking. The shake branch
                        // builds its own so the random target offset is not overwritten.
                        if (ShakingOn == false)
                            GenerateViewMatrix();

                        if (ShakingOn == true)
                        {
                            // Shaking jitters the look-at target by minus 2 plus a random value
                            // between 0 and 4 on each axis. It builds the view directly, so the
                            // target tiles are not updated, and it turns itself off after 0.75
                            // seconds.
                            Vector3 camTarget = Position + RelativeTarget;

                            int ShakeValue = 4;

                            ViewMatrix = Matrix.CreateLookAt(Position, new Vector3(camTarget.X - ShakeValue / 2 + Utility.RandomBetween(0.0f, ShakeValue),
                                camTarget.Y - ShakeValue / 2 + Utility.RandomBetween(0.0f, ShakeValue), camTarget.Z - ShakeValue / 2 + Utility.RandomBetween(0.0f, ShakeValue)),
                                Vector3.Up);

                            ShakeTimer += UpdateTime;

                            if (ShakeTimer > 0.75f)
                            {
                                ShakeTimer = 0;
                                ShakingOn = false;
                            }
                        }

                        // Recomputed here because the clamping and movement above may have changed
                        // Position after the last GenerateViewMatrix call.
                        TileX = (int)(Position.X / 64);
                        TileZ = (int)(Position.Z / 64);

                        base.Update(gameTime);
                    }
                }
            }
        }
    }
}
