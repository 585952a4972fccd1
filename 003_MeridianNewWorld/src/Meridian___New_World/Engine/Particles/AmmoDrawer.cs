/*
 * Keeps a fixed pool of 500 projectiles, launches them from units toward their targets, advances
 * them along a movement curve each frame, applies hit effects, and draws them as textured crossed
 * quads. Each of the three shoot methods claims the first inactive slot and fills it from a unit's
 * weapon or from a weapon type table. Update moves each active projectile, detects arrival near
 * the target, then applies damage, sound, particles and splash before freeing the slot. Render
 * draws every active, visible projectile with the shared vertex and index buffers built in
 * Initialize. LoadContent must run before any shot, Update or Render, because only it allocates
 * the pool.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine.Particles
{
    /// <summary>
    /// Game component that owns every in-flight projectile; it reads and changes unit and player
    /// state held by Main.
    /// </summary>
    public class AmmoDrawer : DrawableGameComponent
    {
        //For Ammo
        const float cWX = 65;
        /// <summary>
        /// Half-length (cWX, along Z) and half-width (cWY) of the projectile quads, so each quad is
        /// 130 by 30 units before the per-shot scale is applied.
        /// </summary>
        const float cWY = 15;

        /// <summary>
        /// Pool of projectile slots; IsActive marks a slot as in use, and a slot is reused as soon
        /// as it is switched off.
        /// </summary>
        TAmmo[] AmmoList;//[500]
        /// <summary>
        /// Shared geometry for every projectile: two crossed quads built once in Initialize and
        /// bound in Render.
        /// </summary>
        public VertexBuffer vertices;
        public IndexBuffer indices;
        public VertexDeclaration vertexDecl;
        Main aMain;
        /// <summary>
        /// Holds the last frame's elapsed seconds, written in Update.
        /// </summary>
        float time;

        #region Ammo Drawer

        #region Init + Exit
        /// <summary>
        /// Keeps the engine object; the unit array, camera, audio, effects and players are all
        /// reached through it.
        /// </summary>
        public AmmoDrawer(Game game,
                           Main OurMain)
            : base(game)
        {
            // Store reference to engine for use in other methods
            aMain = OurMain;
        }


        /// <summary>
        /// Builds the static projectile mesh on the graphics device taken from the game's services;
        /// it does not depend on the pool.
        /// </summary>
        public override void Initialize()
        {
            IGraphicsDeviceService graphicsService =
                (IGraphicsDeviceService)Game.Services.
                GetService(typeof(IGraphicsDeviceService));


            // Position at byte offset 0 and texture coordinate at byte 12, matching the Vector3
            // followed by the Vector2 of VertexPositionTexture.
            vertexDecl = new VertexDeclaration
            (
                new VertexElement(0, VertexElementFormat.Vector3,
                          VertexElementUsage.Position, 0),
                new VertexElement(12, VertexElementFormat.Vector2,
                          VertexElementUsage.TextureCoordinate, 0)
            );

            // Eight vertices: four for a quad in the X=0 plane and four for a quad in the Y=0
            // plane, both long along Z.
            vertices = new VertexBuffer(graphicsService.GraphicsDevice,
                                        typeof(VertexPositionTexture), 8,
                                        BufferUsage.WriteOnly);

            VertexPositionTexture[] vData;
            vData = new VertexPositionTexture[8];

            // Vertical quad spanning Y from -15 to 15 and Z from -65 to 65; it samples the texture
            // band with V from 0 to 0.3.
            vData[0].Position = new Vector3(0, cWY, -cWX);
            vData[0].TextureCoordinate.X = 0.0f;
            vData[0].TextureCoordinate.Y = 0.3f;

            vData[1].Position = new Vector3(0, cWY, cWX);
            vData[1].TextureCoordinate.X = 1.0f;
            vData[1].TextureCoordinate.Y = 0.3f;
            vData[2].Position = new Vector3(0, -cWY, cWX);
            vData[2].TextureCoordinate.X = 1.0f;
            vData[2].TextureCoordinate.Y = 0.0f;
            vData[3].Position = new Vector3(0, -cWY, -cWX);
            vData[3].TextureCoordinate.X = 0.0f;
            vData[3].TextureCoordinate.Y = 0.0f;


            // Horizontal quad spanning X from -15 to 15 over the same Z range; it samples the
            // texture band with V from 0.7 to 1, so the two quads can show different parts of one
            // texture.
            vData[4].Position = new Vector3(cWY, 0, -cWX);
            vData[4].TextureCoordinate.X = 0f;
            vData[4].TextureCoordinate.Y = 1f;
            vData[5].Position = new Vector3(cWY, 0, cWX);
            vData[5].TextureCoordinate.X = 1f;
            vData[5].TextureCoordinate.Y = 1f;
            vData[6].Position = new Vector3(-cWY, 0, cWX);
            vData[6].TextureCoordinate.X = 1f;
            vData[6].TextureCoordinate.Y = 0.7f;
            vData[7].Position = new Vector3(-cWY, 0, -cWX);
            vData[7].TextureCoordinate.X = 0f;
            vData[7].TextureCoordinate.Y = 0.7f;

            vertices.SetData(vData);

            // Eighteen 16-bit indices, two triangles per group of six; Render draws only 4
            // triangles, so only the first 12 indices (vertices 0 to 7) are used.
            indices = new IndexBuffer(graphicsService.GraphicsDevice,
                                        IndexElementSize.SixteenBits, 18,
                                        BufferUsage.WriteOnly);

            Int16[] iData;
            iData = new Int16[18];
            
            iData[0] = 0; iData[1] = 1; iData[2] = 2;
            iData[3] = 0; iData[4] = 3; iData[5] = 2;

            iData[6] = 4; iData[7] = 5; iData[8] = 6;
            iData[9] = 4; iData[10] = 7; iData[11] = 6;

            iData[12] = 8; iData[13] = 9; iData[14] = 10;
            iData[15] = 8; iData[16] = 11; iData[17] = 10;
            indices.SetData(iData);



            base.Initialize();
        }

        protected override void LoadContent()
        {
            // All 500 slots are created up front and start inactive; when every slot is active a
            // new shot finds no free slot and is not fired.
            AmmoList = new TAmmo[500];
            for (int i = 0; i < AmmoList.Length; i++)
            {
                AmmoList[i] = new TAmmo();
                AmmoList[i].IsActive = false;
                AmmoList[i].InitCurves();
            }
            base.LoadContent();
        }


        /// <summary>
        /// Deactivates everything, then drops the pool; after this, Update, Render and the shoot
        /// methods cannot be used until LoadContent runs again.
        /// </summary>
        protected override void UnloadContent()
        {
            ClearAmmos();
            AmmoList = null;
            base.UnloadContent();
        }

        #endregion

        /// <summary>
        /// Switches every slot off without resetting its other fields; the shoot methods overwrite
        /// those when a slot is reused.
        /// </summary>
        public void ClearAmmos()
        {
            for (int i = 0; i < AmmoList.Length; i++)
            {
                if (AmmoList[i].IsActive)
                {
                    AmmoList[i].IsActive = false;
                }
            }
        }

        /// <summary>
        /// Cancels in-flight shots from one shooter; inactive slots whose ShooterID matches are
        /// also set to inactive, which changes nothing.
        /// </summary>
        public void RemoveAllShotByID(int ID)
        {
            foreach (TAmmo ammo in AmmoList)
            {
                if (ammo.ShooterID == ID) ammo.IsActive = false;
            }
        }

      
        /// <summary>
        /// Fires from an exact world position and is the only shoot method that handles bombs; the
        /// target is the shooter's current TargetID, looked up in the unit array.
        /// </summary>
        public void ShootDirectTransform(int uID, int Damage, string WeaponTex, int WeaponID, bool Visible, Vector3 ShootTransform)
        {
            for (int i = 0; i < AmmoList.Length; i++)
            {
                if (!AmmoList[i].IsActive)
                {
                    // Texture, shooter world matrix, damage and owning player are passed to the
                    // slot; the other arguments are passed as they stand.
                    AmmoList[i].CreateAmmo(Game, WeaponTex, aMain.Units[uID].World, 2.08f, true, Damage, aMain.Units[uID].Player);
                    AmmoList[i].AmmoSpeed = aMain.Units[uID].Weapons[WeaponID].AmmoProjectileSpeed;
                    Vector3 Shoot = ShootTransform;
                    AmmoList[i].WeaponParticle = aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect;
                    AmmoList[i].Position = Shoot;
                    AmmoList[i].OriginalPosition = Shoot;
                    AmmoList[i].IsActive = true;
                    // The target position is captured once, so a target that moves later is not
                    // followed; the curve heads to this fixed point.
                    AmmoList[i].TargetPosition = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                    AmmoList[i].TargetID = aMain.Units[uID].TargetID;
                    AmmoList[i].Visible = Visible;
                    AmmoList[i].Splash = aMain.Units[uID].Weapons[WeaponID].SplashDmg;
                    AmmoList[i].Snd = aMain.Units[uID].Weapons[WeaponID].HitSnd;
                    AmmoList[i].AlphaBlend = aMain.Units[uID].Weapons[WeaponID].AlphaBlend;
                    AmmoList[i].Scale = aMain.Units[uID].Weapons[WeaponID].ProjectileScale;
                    AmmoList[i].Rocket = aMain.Units[uID].Weapons[WeaponID].IsRocket;
                    AmmoList[i].IsPlasma = false;
                    // Plasma is chosen by exact weapon name; a plasma hit on a ground unit later
                    // sets its PlasmaActive timer.
                    if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Plasma_Cannon")
                    {
                        AmmoList[i].IsPlasma = true;
                    }
                    AmmoList[i].FreezeAt = 0;
                    // With weapon behaviour paused, the shot gets a random frame budget from
                    // Utility.RandomBetween(5, 10), truncated to int; Update lets it move only
                    // while that budget lasts.
                    if (aMain.PauseWeaponBehavior)
                    {
                        AmmoList[i].FreezeAt = (int)Utility.RandomBetween(5, 10);
                    }

                    AmmoList[i].ShooterID = uID;

                    // Non-bombs are turned to match the direction from target back to shooter;
                    // when both share the same X coordinate the rotation falls back to identity.
                    if (!aMain.Units[uID].Weapons[WeaponID].IsBomb)
                    {
                        Vector3 dir = Vector3.Normalize(AmmoList[i].Position - AmmoList[i].TargetPosition);
                        AmmoList[i].Rotation = Utility.GetRotation(Vector3.Forward, dir, Vector3.Up);
                        if (Shoot.X == AmmoList[i].TargetPosition.X) AmmoList[i].Rotation = Quaternion.Identity;
                    }
                    AmmoList[i].IsBomb = false;
                    if (aMain.Units[uID].Weapons[WeaponID].IsBomb)
                    {
                        AmmoList[i].IsBomb = true;
                        // An angle of 0 gives the identity rotation whatever the axis, so a bomb
                        // starts unrotated.
                        AmmoList[i].Rotation = Quaternion.CreateFromAxisAngle(aMain.Units[uID].obj.World.Forward, 0);
                    }
                    // World is scale, then rotation, then translation, so the quads are sized and
                    // turned about their own centre before being moved to the muzzle.
                    AmmoList[i].World = Matrix.CreateScale(AmmoList[i].Scale) * Matrix.CreateFromQuaternion(AmmoList[i].Rotation) * Matrix.CreateTranslation(AmmoList[i].Position);
                    if (AmmoList[i].IsBomb)
                    {
                        // A bomb's forward vector is copied from the shooter and remembered in
                        // BombForward, because Update rebuilds World each frame and must write it
                        // back.
                        AmmoList[i].World.Forward = aMain.Units[uID].obj.World.Forward;
                        AmmoList[i].BombForward = AmmoList[i].World.Forward;
                    }

                    // The path is a two-point curve: the muzzle at time 0 and the target at
                    // AmmoDelay, in the same millisecond units Update adds to CurveTime. For
                    // example, AmmoDelay 500 at 16 ms frames reaches the end after about 31
                    // frames.
                    AmmoList[i].MovementCurve.ClearCurves();
                    float time = 0;

                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].Position, time);
                    time += aMain.Units[uID].Weapons[WeaponID].AmmoDelay;
                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].TargetPosition, time);

                    AmmoList[i].MovementCurve.SetTangents();
                    AmmoList[i].CurveTime = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Fires from a matrix such as a weapon mount; the shot is never treated as a bomb,
        /// whatever the weapon says.
        /// </summary>
        public void Shoot(int uID, int Damage, string WeaponTex, int WeaponID, bool Visible, Matrix ShootPos)
        {
            for (int i = 0; i < AmmoList.Length; i++)
            {
                if (!AmmoList[i].IsActive)
                {
                    AmmoList[i].IsBomb = false;
                    AmmoList[i].CreateAmmo(Game, WeaponTex, aMain.Units[uID].World, 2.08f, true, Damage, aMain.Units[uID].Player);
                    AmmoList[i].AmmoSpeed = aMain.Units[uID].Weapons[WeaponID].AmmoProjectileSpeed;
                    // The spawn point sits 3.5 units along local -Z of ShootPos, which is the
                    // matrix's forward direction in XNA.
                    Vector3 Shoot = Vector3.Transform(new Vector3(0, 0, -3.5f), ShootPos);
                    AmmoList[i].WeaponParticle = aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect;
                    AmmoList[i].Position = Shoot;
                    AmmoList[i].OriginalPosition = Shoot;
                    AmmoList[i].IsActive = true;
                    AmmoList[i].TargetPosition = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                    AmmoList[i].TargetID = aMain.Units[uID].TargetID;
                    AmmoList[i].Visible = Visible;
                    AmmoList[i].Splash = aMain.Units[uID].Weapons[WeaponID].SplashDmg;
                    AmmoList[i].Snd = aMain.Units[uID].Weapons[WeaponID].HitSnd;
                    AmmoList[i].AlphaBlend = aMain.Units[uID].Weapons[WeaponID].AlphaBlend;
                    AmmoList[i].Scale = aMain.Units[uID].Weapons[WeaponID].ProjectileScale;
                    AmmoList[i].Rocket = aMain.Units[uID].Weapons[WeaponID].IsRocket;
                    AmmoList[i].IsPlasma = false;
                    if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Plasma_Cannon")
                    {
                        AmmoList[i].IsPlasma = true;
                    }
                    AmmoList[i].FreezeAt = 0;
                    if (aMain.PauseWeaponBehavior)
                    {
                        AmmoList[i].FreezeAt = (int)Utility.RandomBetween(5, 10);
                    }

                    AmmoList[i].ShooterID = uID;

                    // Same aiming rule as for non-bombs above: face along the target-to-muzzle
                    // direction, or identity when the X coordinates are equal.
                    Vector3 dir = Vector3.Normalize(AmmoList[i].Position - AmmoList[i].TargetPosition);
                    AmmoList[i].Rotation = Utility.GetRotation(Vector3.Forward, dir, Vector3.Up);
                    if (Shoot.X == AmmoList[i].TargetPosition.X) AmmoList[i].Rotation = Quaternion.Identity;
                    AmmoList[i].World = Matrix.CreateScale(AmmoList[i].Scale) * Matrix.CreateFromQuaternion(AmmoList[i].Rotation) * Matrix.CreateTranslation(AmmoList[i].Position);

                    AmmoList[i].MovementCurve.ClearCurves();
                    float time = 0;

                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].Position, time);
                    time += aMain.Units[uID].Weapons[WeaponID].AmmoDelay;
                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].TargetPosition, time);

                    AmmoList[i].MovementCurve.SetTangents();
                    AmmoList[i].CurveTime = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Fires using a weapon type from TypeCollections.WeaponTypes instead of a unit's weapon,
        /// and an explicit Target index instead of the shooter's TargetID; the shooter still
        /// supplies the world matrix and owning player.
        /// </summary>
        public void ShootWeaponType(int uID, int Damage, string WeaponTex, int WeaponType, bool Visible, Vector3 ShootPos, int Target)
        {
            for (int i = 0; i < AmmoList.Length; i++)
            {
                if (!AmmoList[i].IsActive)
                {
                    AmmoList[i].IsBomb = false;
                    AmmoList[i].CreateAmmo(Game, WeaponTex, aMain.Units[uID].World, 2.08f, true, Damage, aMain.Units[uID].Player);
                    AmmoList[i].AmmoSpeed = TypeCollections.WeaponTypes[WeaponType].AmmoProjectileSpeed;
                    AmmoList[i].WeaponParticle = TypeCollections.WeaponTypes[WeaponType].TargetParticleEffect;
                    AmmoList[i].Position = ShootPos;
                    AmmoList[i].OriginalPosition = ShootPos;
                    AmmoList[i].IsActive = true;
                    // Target is used directly as an index into the unit array, so it must be a
                    // valid, non-null unit when the shot is made.
                    AmmoList[i].TargetPosition = aMain.Units[Target].RealPos;
                    AmmoList[i].TargetID = Target;
                    AmmoList[i].Visible = Visible;
                    AmmoList[i].Splash = TypeCollections.WeaponTypes[WeaponType].SplashDmg;
                    AmmoList[i].Snd = TypeCollections.WeaponTypes[WeaponType].HitSnd;
                    AmmoList[i].AlphaBlend = TypeCollections.WeaponTypes[WeaponType].AlphaBlend;
                    AmmoList[i].Scale = TypeCollections.WeaponTypes[WeaponType].ProjectileScale;
                    AmmoList[i].Rocket = TypeCollections.WeaponTypes[WeaponType].IsRocket;
                    AmmoList[i].IsPlasma = false;
                    if (TypeCollections.WeaponTypes[WeaponType].WeaponName == "Plasma_Cannon")
                    {
                        AmmoList[i].IsPlasma = true;
                    }
                    AmmoList[i].FreezeAt = 0;
                    if (aMain.PauseWeaponBehavior)
                    {
                        AmmoList[i].FreezeAt = (int)Utility.RandomBetween(5, 10);
                    }

                    AmmoList[i].ShooterID = uID;


                    Vector3 dir = Vector3.Normalize(AmmoList[i].Position - AmmoList[i].TargetPosition);
                    AmmoList[i].Rotation = Utility.GetRotation(Vector3.Forward, dir, Vector3.Up);
                    if (ShootPos.X == AmmoList[i].TargetPosition.X) AmmoList[i].Rotation = Quaternion.Identity;
                    AmmoList[i].World = Matrix.CreateScale(AmmoList[i].Scale) * Matrix.CreateFromQuaternion(AmmoList[i].Rotation) * Matrix.CreateTranslation(AmmoList[i].Position);


                    AmmoList[i].MovementCurve.ClearCurves();
                    float time = 0;

                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].Position, time);
                    time += TypeCollections.WeaponTypes[WeaponType].AmmoDelay;
                    AmmoList[i].MovementCurve.AddPoint(AmmoList[i].TargetPosition, time);

                    AmmoList[i].MovementCurve.SetTangents();
                    AmmoList[i].CurveTime = 0;
                    break;
                }
            }
        }

        #endregion
        /// <summary>
        /// Runs once per frame over all slots: pause budget, world matrix, rocket smoke, curve
        /// movement, then hit handling once the projectile is close enough to its target.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            time = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float ms = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // Capping a frame at 400 ms keeps a long stall from pushing a projectile far along its
            // curve in one step.
            if (ms > 400) ms = 400;


            for (int i = 0; i < AmmoList.Length; i++)
            {
                if (AmmoList[i].IsActive)
                {
                    // Trace with a budget of 5 while paused: it counts 4, 3, 2, 1 and moves on
                    // each of those frames, then on reaching 0 it stops, and stays frozen until
                    // the pause ends.
                    if (AmmoList[i].FreezeAt > 0 && aMain.PauseWeaponBehavior)
                    {
                        AmmoList[i].FreezeAt--;
                    }
                    // World is rebuilt here from the position of the previous frame, before the
                    // move below, so what Render draws trails the true position by one frame.
                    if (AmmoList[i].FreezeAt > 0 || !aMain.PauseWeaponBehavior)
                    {
                        // Set World Matrix
                        AmmoList[i].World = Matrix.CreateScale(AmmoList[i].Scale) * Matrix.CreateFromQuaternion(AmmoList[i].Rotation) * Matrix.CreateTranslation(AmmoList[i].Position);
                        // Delay throttles rocket smoke: after a puff it is set to 2, then counts 1
                        // and 0, so a puff comes every second frame.
                        if (AmmoList[i].Delay > 0)
                        {
                            AmmoList[i].Delay--;
                        }

                        //Smoke
                        if (AmmoList[i].Rocket && AmmoList[i].Delay <= 0 && AmmoList[i].Visible)
                        {
                            // The smoke line runs from the rocket's current position back to where
                            // it was fired.
                            aMain.LineProjectiles.Shoot(AmmoList[i].Position, AmmoList[i].OriginalPosition, "Particles\\Weapon_Rocket\\Rocket_Smoke", false, 1f, false, -1, false);
                            AmmoList[i].Delay = 2;
                        }


                        // Restores the bomb's forward vector, which the World rebuild above
                        // replaced.
                        if (AmmoList[i].IsBomb)
                        {
                            AmmoList[i].World.Forward = AmmoList[i].BombForward;
                        }
                        //real movement
                        bool PlayerActive = false;
                        // Movement and hit checks run only while this component is Enabled.
                        if (Enabled) PlayerActive = true;

                        if (PlayerActive)
                        {
                            // The curve is sampled at the total elapsed milliseconds since firing,
                            // so speed depends on AmmoDelay and the straight-line distance.
                            AmmoList[i].CurveTime += ms;
                            AmmoList[i].Position = AmmoList[i].MovementCurve.GetPointOnCurve(AmmoList[i].CurveTime);

                            // A target index past the end of the unit array, or a null unit, ends
                            // the shot with no damage; otherwise the hit test below runs.
                            if (AmmoList[i].TargetID >= aMain.Units.Length || !(aMain.Units[AmmoList[i].TargetID] != null)) AmmoList[i].IsActive = false;
                            if (AmmoList[i].TargetID < aMain.Units.Length && (aMain.Units[AmmoList[i].TargetID] != null))
                            {
                                // Unit sizes 5 and 3 are remapped to 2.17 and 1.95 and other sizes
                                // are used as they stand; the hit radius is 50 times the result,
                                // so size 5 hits within 108.5 units and size 1 within 50.
                                float ts = aMain.Units[AmmoList[i].TargetID].UnitData.UnitSize;
                                if (ts == 5) ts = 2.17f;
                                if (ts == 3) ts = 1.95f;
                                if (Utility.Distance(AmmoList[i].Position, AmmoList[i].TargetPosition) < 50 * ts)
                                {
                                    AmmoList[i].MovementCurve.ClearCurves();

                                    //damage
                                    if (aMain.Units[AmmoList[i].TargetID] != null)
                                    {
                                        // Impact and camera are flattened to the ground plane, so
                                        // the 2000-unit hearing range and the panning ignore
                                        // height.
                                        Vector3 pos1 = AmmoList[i].World.Translation;
                                        pos1.Y = 0;
                                        Vector3 pos2 = aMain.GameCam.Position;
                                        pos2.Y = 0;

                                        if (!aMain.Units[AmmoList[i].TargetID].IsInFog && Utility.Distance(pos1, pos2) < 2000)
                                        {
                                            Utility.RandomBetween(0, 2);
                                            bool played = false;

                                            // Pan left (-0.7) when the impact is over 200 units
                                            // left of the camera on X, right (0.7) when over 200
                                            // to the right, otherwise centred; camera X 1000 with
                                            // impact X 700 gives -0.7.
                                            if (pos1.X < pos2.X - 200)
                                            {
                                                aMain.Audio.PlaySound(AmmoList[i].Snd, -0.7f); played = true;
                                            }
                                            if (pos1.X > pos2.X + 200)
                                            {
                                                aMain.Audio.PlaySound(AmmoList[i].Snd, 0.7f); played = true;
                                            }
                                            if (!played)
                                            {
                                                aMain.Audio.PlaySound(AmmoList[i].Snd, 0);
                                            }
                                        }

                                        // Full damage is taken off the direct target with no lower
                                        // bound here, unlike the splash damage below.
                                        aMain.Units[AmmoList[i].TargetID].HP_Current -= AmmoList[i].Damage;

                                        // The flag is true exactly when the shot's owner is the
                                        // current local player.
                                        if (AmmoList[i].Player == aMain.CurrentPlayer)
                                            aMain.Units[AmmoList[i].TargetID].LastDamageWasFromPlayer = true;
                                        if (AmmoList[i].Player != aMain.CurrentPlayer)
                                            aMain.Units[AmmoList[i].TargetID].LastDamageWasFromPlayer = false;
                                        // The impact particle is shown only within 210 units of
                                        // the target point and when the target is not in fog; it
                                        // is raised 20 units first.
                                        if (Utility.Distance(AmmoList[i].Position, AmmoList[i].TargetPosition) < 210 && !aMain.Units[AmmoList[i].TargetID].IsInFog)
                                        {
                                            AmmoList[i].Position.Y += 20;
                                            aMain.PEffects.UpdateEffect(AmmoList[i].WeaponParticle, AmmoList[i].Position);
                                        }

                                        // Plasma marks only non-airborne targets, setting a 5-unit
                                        // PlasmaActive value.
                                        if (AmmoList[i].IsPlasma && aMain.Units[AmmoList[i].TargetID].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            aMain.Units[AmmoList[i].TargetID].PlasmaActive = 5f;
                                        }
                                    }

                                    //Splash Damage
                                    if (AmmoList[i].Splash)
                                    {
                                        // Splash scans every unit and uses the projectile's final
                                        // position, not the target point.
                                        for (int iu = 0; iu < aMain.Units.Length; iu++)
                                        {
                                            if (aMain.Units[iu] != null)
                                            {
                                                // Bombs never splash airborne units.
                                                if (!(aMain.Units[iu].UnitData.Behavior == UnitBehavior.Airborne && AmmoList[i].IsBomb))
                                                {
                                                    // A unit is hit if its behaviour is not Neutral, it
                                                    // belongs to another player, that player is not
                                                    // neutrally controlled, and it lies within 160 units
                                                    // on the ground plane. The direct target can qualify
                                                    // too and then takes the damage again.
                                                    if (aMain.Units[iu].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[iu].Player != AmmoList[i].Player
                                                    && aMain.Players[aMain.Units[iu].Player].Control != ControlType.ct_Neutral && Utility.Distance(new Vector3(AmmoList[i].Position.X, 0, AmmoList[i].Position.Z), new Vector3(aMain.Units[iu].RealPos.X, 0, aMain.Units[iu].RealPos.Z)) < 160)
                                                    {
                                                        aMain.Units[iu].HP_Current -= AmmoList[i].Damage;
                                                        // Splash damage is clamped so health never drops
                                                        // below zero, and LastDamageWasFromPlayer is set to
                                                        // true whoever owns the shot.
                                                        if (aMain.Units[iu].HP_Current < 0) aMain.Units[iu].HP_Current = 0;
                                                        aMain.Units[iu].LastDamageWasFromPlayer = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The slot is freed only after a hit; a shot that never comes
                                    // within range stays active.
                                    AmmoList[i].IsActive = false;//delete ammo
                                }
                            }
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws active, visible projectiles within 5000 units of the camera, using the shared
        /// buffers and the engine's basic effect with the game camera's view and projection.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            float ms = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            ms *= 0.5f;

            //For Ammo
            GraphicsDevice.BlendState = BlendState.Additive;
            // Depth is read but not written, so overlapping projectiles do not hide each other;
            // culling is off so both sides of each flat quad are seen.
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            aMain.modelEffects.be.View = aMain.GameCam.ViewMatrix;
            aMain.modelEffects.be.Projection = aMain.GameCam.ProjectionMatrix;
            aMain.modelEffects.be.TextureEnabled = true;
            GraphicsDevice.Indices = indices;
            GraphicsDevice.SetVertexBuffer(vertices);


            for (int i = 0; i < AmmoList.Length; i++)
            {
                // Blend state is changed only when a projectile needs a different mode from the
                // one already set, which saves state changes between neighbours of the same kind.
                if (AmmoList[i].IsActive && AmmoList[i].Visible)
                {
                    if (!AmmoList[i].AlphaBlend && GraphicsDevice.BlendState != BlendState.Additive)
                    {
                        GraphicsDevice.BlendState = BlendState.Additive;
                    }
                    if (AmmoList[i].AlphaBlend && GraphicsDevice.BlendState != BlendState.AlphaBlend)
                    {
                        GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    }

                    
                    // Only render if close to the Camera
                    if (Utility.Distance(AmmoList[i].Position, aMain.GameCam.Position) < 5000 && AmmoList[i] != null)
                    {
                        // Each projectile's world matrix and texture are set, then pass 0 is
                        // applied before drawing so the new values take effect.
                        aMain.modelEffects.be.World = AmmoList[i].World;
                        aMain.modelEffects.be.Texture = AmmoList[i].aTexture;
                        aMain.modelEffects.be.CurrentTechnique.Passes[0].Apply();
                        // Render
                        for (int p = 0; p < 3; p++)
                        {
                            // Draws 4 triangles from the 8 vertices, both crossed quads, and
                            // repeats the same draw three times with the same state, so each quad
                            // is blended onto the frame three times.
                            GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 8, 0, 4);
                        }
                    }
                }
            }
        }

    }
}
