/*
 * Animates a dropship that descends to a terrain spot or climbs away from it, plus eight small
 * transports that fly fixed vertical curves, and draws additive engine flares over the dropship.
 * Land and TakeOff set a start position, speed and flags, and Update then moves the dropship each
 * frame until it settles at its target or passes X -1024. Update hides the dropship once
 * DropShipOn is false. LandTransport picks one of a player's two transport slots and builds its
 * curve, and Update samples that curve by accumulated milliseconds and drives each slot's
 * thruster. LoadContent must run first, because it creates the scene objects, curves and thrusters
 * the other methods use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Audio;

namespace Meridian___New_World.Engine.Elements
{
    public class Dropship : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Model DropshipModel;
        SceneObject obj;
        public bool DropShipOn = false;
        /// <summary>
        /// World-space X where the landing run stops, which is the heightmap pixel X times 64.
        /// </summary>
        int TargetX = 0;
        /// <summary>
        /// This value sits far above and outside the map until Land or TakeOff places the ship.
        /// </summary>
        Vector3 Position = new Vector3(-100, 10000, -100);
        /// <summary>
        /// Terrain height under the ship; the hover height is always this plus 140.
        /// </summary>
        float HeightAt = 0;
        /// <summary>
        /// Horizontal speed along -X in world units per second. Landing slows it by 60 per second
        /// down to 20, and take-off speeds it up by 60 per second from 20.
        /// </summary>
        float Multiplier = 0;
        Texture2D EngineFlare;
        float Rotation = 0;
        Main aMain;
        SoundEffect TakeOffSnd;
        SoundEffect LandSnd;
        public bool TakingOff = false;
        public bool Landed = false;

        Model TransportModel;
        /// <summary>
        /// Eight transport slots, two per player: slots 0–1 for player 1 (and any ID other than
        /// 2–4), 2–3 for player 2, 4–5 for player 3 and 6–7 for player 4. A slot whose TransportPos
        /// is Vector3.Zero counts as empty and is hidden.
        /// </summary>
        SceneObject[] Transports = new SceneObject[8];
        Vector3[] TransportPos = new Vector3[8];
        bool[] TransportActive = new bool[8];
        /// <summary>
        /// True while a slot's curve descends toward 2168, false while it climbs toward 2948.
        /// </summary>
        bool[] TransportLanding = new bool[8];
        int[] Thrusters = new int[8];
        Curve3D[] aCurve = new Curve3D[8];
        /// <summary>
        /// Milliseconds elapsed along each slot's curve; the curve points are keyed at 0, 2000 and
        /// 5000 ms.
        /// </summary>
        float[] aTime = new float[8];

        public Dropship(Game game, Main main)
            : base(game)
        {
            aMain = main;
        }

        protected override void LoadContent()
        {
            DropshipModel = Game.Content.Load<Model>("Models/Army/Dropship");
            TransportModel = Game.Content.Load<Model>("Models/Army/Airborne/Transport");
            EngineFlare = Game.Content.Load<Texture2D>(@"Textures/Decor/engine_flare");
            Rotation = MathHelper.ToRadians(-90);
            TakeOffSnd = Game.Content.Load<SoundEffect>("Audio/Ambience/DS_TakeOff");
            LandSnd = Game.Content.Load<SoundEffect>("Audio/Ambience/DS_Land");
            
            obj = new SceneObject(DropshipModel, aMain.modelEffects.LEffects[77], "Dropship");
            obj.UpdateType = UpdateType.Manual;
            // Scale 15 is also the factor Draw applies to its engine offsets.
            obj.World = Matrix.CreateScale(15) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(Position);
            obj.RenderableMeshes[1].Effect = aMain.modelEffects.LEffects[78];


            for (int i = 0; i < 8; i++)
            {
                int Eff = 119;
                // Each pair of slots, one pair per player, gets its own effect.
                if (i == 2 || i == 3) { Eff = 120; }
                if (i == 4 || i == 5) { Eff = 121; }
                if (i == 6 || i == 7) { Eff = 122; }

                Transports[i] = new SceneObject(TransportModel, aMain.modelEffects.LEffects[Eff], "Transport" + i.ToString());
                Transports[i].UpdateType = UpdateType.Manual;

                TransportPos[i] = Vector3.Zero;
                aCurve[i] = new Curve3D();
                aCurve[i].InitCurves();
            }

            AddThrustersForAll();

            AddObjects();

            base.LoadContent();
        }

        public void AddObjects()
        {
            aMain.sceneInterface.ObjectManager.Submit(obj);

            for (int i = 0; i < 8; i++)
            {
                aMain.sceneInterface.ObjectManager.Submit(Transports[i]);
            }
        }

        public bool GetTransportActive(int ID)
        {
            return TransportActive[ID];
        }

        /// <summary>
        /// Adds this frame's elapsed milliseconds, clamped to 400 so a long stall skips at most 400
        /// ms of flight, then samples the slot's curve at the running total.
        /// </summary>
        Vector3 GetCurveMovement(GameTime gameTime, int ID)
        {
            float Amount = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (Amount > 400) { Amount = 400; }
            aTime[ID] += Amount;

            return aCurve[ID].GetPointOnCurve(aTime[ID]);
        }

        /// <summary>
        /// PosX and PosZ are heightmap pixels, and world coordinates are pixel times 64. The ship
        /// starts 12 pixels (768 units) east of the target and 700 above the terrain, moving at 300
        /// per second. Example: PosX 10 gives a TargetX of 640 and a start X of 1408.
        /// </summary>
        public void Land(int PosX, int PosZ, bool PlaySound)
        {
            HeightAt = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(PosX, PosZ);
            TargetX = PosX * 64;
            Position = new Vector3((PosX + 12) * 64, HeightAt + 700, PosZ * 64);
            DropShipOn = true;
            TakingOff = false;
            Multiplier = 300;
            Landed = false;
            if (PlaySound) { LandSnd.Play(); }
        }

        /// <summary>
        /// Starts at the hover height over the given pixel with a slow drift of 20 per second;
        /// Update then climbs and accelerates toward -X.
        /// </summary>
        public void TakeOff(int PosX, int PosZ, bool PlaySound)
        {
            HeightAt = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(PosX, PosZ);
            Position = new Vector3(PosX * 64, HeightAt + 140, PosZ * 64);
            DropShipOn = true;
            TakingOff = true;
            Multiplier = 20;
            Landed = false;
            if (PlaySound) { TakeOffSnd.Play(); }
        }

        /// <summary>
        /// Resets every slot to empty and hidden, then registers a fresh set of thrusters whose
        /// handles replace the old ones.
        /// </summary>
        public void ClearTransports()
        {
            for (int i = 0; i < 8; i++)
            {
                TransportActive[i] = false;
                TransportLanding[i] = false;
                TransportPos[i] = Vector3.Zero;
                Transports[i].Visibility = ObjectVisibility.None;
                Transports[i].World = Matrix.CreateScale(0.4f) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(TransportPos[i]);
            }

            AddThrustersForAll();
        }

        /// <summary>
        /// Returns the slot used, or -1 when the chosen slot is still flying. If one of the
        /// player's slots is parked at this spot, it lifts off along a curve from its position to
        /// height 2448 at 3000 ms and 2948 at 5000 ms. Otherwise the first slot is used, or the
        /// second if the first is in flight, and the landing curve runs 2948 at 0 ms, 2448 at 2000
        /// ms and 2168 at 5000 ms. A slot parked elsewhere but not in flight counts as free and is
        /// moved.
        /// </summary>
        public int LandTransport(int PlayerID, int PosX, int PosZ)
        {
            int TransStart = 0;
            int TransEnd = 1;

            if (PlayerID == 2) { TransStart = 2; TransEnd = 3; }
            if (PlayerID == 3) { TransStart = 4; TransEnd = 5; }
            if (PlayerID == 4) { TransStart = 6; TransEnd = 7; }

            // Compares the stored X and Z with the pixel times 64. The lift-off curve starts from
            // the parked position, so the climb begins where the transport sits.
            if (TransportPos[TransStart].X == PosX * 64 && TransportPos[TransStart].Z == PosZ * 64)
            {
                TransportActive[TransStart] = true;
                TransportLanding[TransStart] = false;
                aTime[TransStart] = 0;
                float NewPos = 0;
                aCurve[TransStart].ClearCurves();
                aCurve[TransStart].AddPoint(TransportPos[TransStart], NewPos);
                NewPos += 3000;
                
                aCurve[TransStart].AddPoint(new Vector3(PosX * 64, 2448, PosZ * 64), NewPos);
                NewPos += 2000;
                aCurve[TransStart].AddPoint(new Vector3(PosX * 64, 2948, PosZ * 64), NewPos);

                aCurve[TransStart].SetTangents();
                return TransStart;
            }

            if (TransportPos[TransEnd].X == PosX * 64 && TransportPos[TransEnd].Z == PosZ * 64)
            {
                TransportActive[TransEnd] = true;
                TransportLanding[TransEnd] = false;
                aTime[TransEnd] = 0;
                float NewPos = 0;
                aCurve[TransEnd].ClearCurves();
                aCurve[TransEnd].AddPoint(TransportPos[TransEnd], NewPos);
                NewPos += 3000;
                aCurve[TransEnd].AddPoint(new Vector3(PosX * 64, 2448, PosZ * 64), NewPos);
                NewPos += 2000;
                aCurve[TransEnd].AddPoint(new Vector3(PosX * 64, 2948, PosZ * 64), NewPos);

                aCurve[TransEnd].SetTangents();
                return TransEnd;
            }

            int UsedTransport = TransStart;

            if (TransportActive[UsedTransport])
            {
                if (TransportPos[UsedTransport].X != PosX * 64 || TransportPos[UsedTransport].Z != PosZ * 64)
                {
                    UsedTransport = TransEnd;
                }
            }

            if (TransportActive[UsedTransport] == false)
            {
                TransportActive[UsedTransport] = true;
                TransportLanding[UsedTransport] = true;

                if (TransportLanding[UsedTransport]) { TransportPos[UsedTransport] = new Vector3(PosX * 64, 2948, PosZ * 64); }
                aCurve[UsedTransport].ClearCurves(); aTime[UsedTransport] = 0;
                float NewPos = 0;
                aCurve[UsedTransport].AddPoint(TransportPos[UsedTransport], NewPos);
                NewPos += 2000;
                
                aCurve[UsedTransport].AddPoint(new Vector3(PosX * 64, 2448, PosZ * 64), NewPos);
                NewPos += 3000;
                aCurve[UsedTransport].AddPoint(new Vector3(PosX * 64, 2168, PosZ * 64), NewPos);

                aCurve[UsedTransport].SetTangents();
                return UsedTransport;
            }

            return -1;
        }

        public void AddThrustersForAll()
        {
            for (int i = 0; i < 8; i++)
            {
                // Each call registers a new thruster, and the returned handle is kept per slot for
                // UpdateThruster.
                Thrusters[i] = aMain.ThrusterHandler.AddNewThruster(03, true);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (DropShipOn && TakingOff)
            {
                // During take-off the ship climbs 25 per second and moves along -X at Multiplier,
                // which grows by 60 per second. Example: after 2 seconds Multiplier is 140.
                Position.Y += ((float)gameTime.ElapsedGameTime.TotalSeconds * 25);
                Position.X -= ((float)gameTime.ElapsedGameTime.TotalSeconds * Multiplier);
                Multiplier += ((float)gameTime.ElapsedGameTime.TotalSeconds * 60);

                obj.World = Matrix.CreateScale(15) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(Position);
                obj.Visibility = ObjectVisibility.RenderedAndCastShadows;

                // Once X passes -1024 the flight ends and the ship is hidden.
                if (Position.X < -1024) { DropShipOn = false; TakingOff = false;  obj.Visibility = ObjectVisibility.None; }
            }

            if (DropShipOn && !TakingOff)
            {
                // Height is sampled again under the current position every frame, so the hover
                // height follows the terrain along the approach.
                HeightAt = aMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel((int)Position.X / 64, (int)Position.Z / 64);

                if (Position.Y > HeightAt + 140)
                {
                    Position.Y -= ((float)gameTime.ElapsedGameTime.TotalSeconds * 100);
                }

                if (Position.X > TargetX)
                {
                    Position.X -= ((float)gameTime.ElapsedGameTime.TotalSeconds * Multiplier);
                }

                // Slows toward a floor of about 20; starting from 300 this takes roughly 4.7
                // seconds.
                if (Multiplier > 20) { Multiplier -= ((float)gameTime.ElapsedGameTime.TotalSeconds * 60); }

                obj.World = Matrix.CreateScale(15) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(Position);
                obj.Visibility = ObjectVisibility.RenderedAndCastShadows;

                // Landing completes only when both height and X have arrived, and both are then
                // snapped exactly to the target. Example: starting 700 above the terrain, the ship
                // descends 560 units at 100 per second, which takes about 5.6 seconds.
                if (Position.Y <= HeightAt + 140 && Position.X <= TargetX)
                {
                    Landed = true;
                    Position.Y = HeightAt + 140;
                    Position.X = TargetX;
                }
            }

            // Hides the ship when DropShipOn has been cleared outside the take-off path.
            if (!DropShipOn && obj.Visibility == ObjectVisibility.RenderedAndCastShadows)
            {
                DropShipOn = false;
                TakingOff = false;
                obj.Visibility = ObjectVisibility.None;
            }

            for (int i = 0; i < 8; i++)
            {
                int ThrusterModifier;

                if (TransportActive[i])
                {
                    // The modifier is the player number of the slot's pair; for example, slot 5
                    // gives 3.
                    ThrusterModifier = 1;
                    if (i == 2 || i == 3) { ThrusterModifier = 2; }
                    if (i == 4 || i == 5) { ThrusterModifier = 3; }
                    if (i == 6 || i == 7) { ThrusterModifier = 4; }

                    Transports[i].Visibility = ObjectVisibility.RenderedAndCastShadows;
                    TransportPos[i] = GetCurveMovement(gameTime, i);

                    // A landing slot stops at 2168 and keeps its position, so the inactive branch
                    // below keeps it visible with its thruster running. A climbing slot stops at
                    // 2948 and is reset to zero, which hides it.
                    if (TransportLanding[i] && TransportPos[i].Y <= 2168) { TransportActive[i] = false; }

                    if (!TransportLanding[i] && TransportPos[i].Y >= 2948) { TransportActive[i] = false; TransportPos[i] = Vector3.Zero; }

                    Transports[i].World = Matrix.CreateScale(0.4f) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(TransportPos[i]);

                    aMain.ThrusterHandler.UpdateThruster(Thrusters[i], ThrusterModifier, Transports[i].World, gameTime);
                }
                // This runs in the same frame a slot stops, so a slot that has just finished is
                // handled here right away.
                if (!TransportActive[i])
                {
                    ThrusterModifier = 1;
                    if (i == 2 || i == 3) { ThrusterModifier = 2; }
                    if (i == 4 || i == 5) { ThrusterModifier = 3; }
                    if (i == 6 || i == 7) { ThrusterModifier = 4; }

                    if (TransportPos[i] != Vector3.Zero)
                    {
                        Transports[i].Visibility = ObjectVisibility.RenderedAndCastShadows;

                        aMain.ThrusterHandler.UpdateThruster(Thrusters[i], ThrusterModifier, Transports[i].World, gameTime);
                    }

                    if (TransportPos[i] == Vector3.Zero)
                    {
                        Transports[i].Visibility = ObjectVisibility.None;
                    }
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (DropShipOn)
            {
                int sSize = 15;
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                {
                    // Engine points are offsets from Position in model units times the scale of
                    // 15, one on each side in Z. Project uses the identity world because these are
                    // already world coordinates.
                    Vector3 ScreenPositionEng1 = new Vector3(Position.X + 19.18f * sSize, Position.Y + 8.13f * sSize, Position.Z + 3.32f * sSize);
                    Vector3 ProjCoordinate = GraphicsDevice.Viewport.Project(ScreenPositionEng1, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                    int ScreenX = (int)ProjCoordinate.X;
                    int ScreenY = (int)ProjCoordinate.Y;

                    Vector3 ScreenPositionEng2 = new Vector3(Position.X + 19.18f * sSize, Position.Y + 8.13f * sSize, Position.Z - 3.32f * sSize);
                    Vector3 ProjCoordinate2 = GraphicsDevice.Viewport.Project(ScreenPositionEng2, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                    int ScreenX2 = (int)ProjCoordinate2.X;
                    int ScreenY2 = (int)ProjCoordinate2.Y;

                    byte OurTrans = 255;

                    // Fades the flares as the camera X drops below the ship's X plus 255. Var is
                    // how far below, capped at 250, so alpha goes from 255 down to 5. Example: a
                    // camera 100 units below that point gives alpha 155.
                    if (aMain.GameCam.Position.X < Position.X + 255)
                    {
                        float Var = aMain.GameCam.Position.X - Position.X - 255;
                        Var *= -1;
                        if (Var > 250) { Var = 250; }
                        OurTrans = (byte)(255 - Var);
                    }

                    // Each 1024 by 478 flare is centred on its projected engine point.
                    aMain.spriteBatch.Draw(EngineFlare, new Rectangle(ScreenX - 512, ScreenY - 239, 1024, 478), new Color(OurTrans, OurTrans, OurTrans, OurTrans));
                    aMain.spriteBatch.Draw(EngineFlare, new Rectangle(ScreenX2 - 512, ScreenY2 - 239, 1024, 478), new Color(OurTrans, OurTrans, OurTrans, OurTrans));
                }
                aMain.spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
