/*
 * Per-frame movement, facing, animation and overlay drawing for a unit. Ground units use
 * OurMain.WalkableTiles and airborne units use OurMain.FlyTiles, both 128x128 grids in which a
 * unit claims tiles by writing ThisID. Movement is a two-point curve from the current tile to
 * NextPos[0], scaled by 64 world units per tile. Render draws the rally marker, the marked,
 * selection, shield and vision rings, and ground shadows. It also advances selCurrentFrame and
 * RCFrame, the sprite-sheet counters that DrawRanges reads, so ranges animate only while Render
 * keeps being called.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Effects;
using Meridian___New_World.Engine;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : DrawableGameComponent
    {
        /// <summary>
        /// Starts one tile step and needs NextPos to hold at least one entry. For example,
        /// CurrentPos (3,5) becomes point (192, Y, 320) at time 0, and NextPos[0] (4,5) becomes
        /// (256, Y, 320) at time MovementSpeed.
        /// </summary>
        public void SetUpMovement()
        {
            int[,] Verified = new int[128, 128];
            if (UnitData.Behavior != UnitBehavior.Airborne)
            {
                for (int x = 0; x < 128; x++)
                {
                    for (int y = 0; y < 128; y++)
                    {
                        Verified[x, y] = OurMain.WalkableTiles[x, y];
                    }
                }
            }

            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                for (int x = 0; x < 128; x++)
                {
                    for (int y = 0; y < 128; y++)
                    {
                        Verified[x, y] = OurMain.FlyTiles[x, y];
                    }
                }
            }
            // Old points are cleared first so that the new step does not chain onto the previous
            // curve.
            MovementCurve.ClearCurves();

            aTime = 0;
            float time = 0;
            // Y comes from RealPos, so the curve changes only X and Z and the unit keeps its
            // height.
            MovementCurve.AddPoint(new Vector3((CurrentPos.PosX * 64), RealPos.Y, (CurrentPos.PosZ * 64)), time);
            // MovementSpeed is the length of one tile step on the curve's time axis, so a larger
            // value gives a slower step.
            time += UnitData.MovementSpeed;
            MovementCurve.AddPoint(new Vector3((NextPos[0].PosX * 64), RealPos.Y, (NextPos[0].PosZ * 64)), time);
            

            // Tangents are computed only after both points exist.
            MovementCurve.SetTangents();

            // Both the start and destination tiles are marked with ThisID, so the whole step
            // counts as occupied. Ground and air units write to separate grids and so do not block
            // each other.
            if (UnitData.Behavior != UnitBehavior.Airborne)
            {
                OurMain.WalkableTiles[CurrentPos.PosX, CurrentPos.PosZ] = ThisID;
                OurMain.WalkableTiles[NextPos[0].PosX, NextPos[0].PosZ] = ThisID;
            }
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                OurMain.FlyTiles[CurrentPos.PosX, CurrentPos.PosZ] = ThisID;
                OurMain.FlyTiles[NextPos[0].PosX, NextPos[0].PosZ] = ThisID;
            }

            Moving = true;
        }

        /// <summary>
        /// HandleRotation decides whether turning is still needed. Rotation then eases toward
        /// TargetRotation by a fraction of the remaining gap, which gives a fast start and a slow
        /// finish.
        /// </summary>
        public void RotateModel(float RotateSpeed, float nTime)
        {
            bool isRotating = false;
            isRotating = HandleRotation(RotateSpeed, nTime);
            if (isRotating)
            {
                Vector2 r0 = new Vector2(Rotation, 0);
                Vector2 r1 = new Vector2(TargetRotation, 0);
                // The amount is (RotateSpeed/80)*nTime*60, where the *60 scales to a 60 fps frame.
                // With RotateSpeed 8 and nTime 1/60 the amount is 0.1, so each call closes 10% of
                // the gap. Vector2.Lerp does not clamp, so an amount above 1 passes the target.
                Vector2 result = Vector2.Lerp(r0, r1, ((RotateSpeed / 80) * nTime) * 60);

                Rotation = result.X;
            }
        }

        /// <summary>
        /// Non-tank units turn the whole body by a fixed step of RotateSpeed*nTime*60 per call.
        /// Tank models turn only the head, at half speed.
        /// </summary>
        public void RotateModelForAttack(float RotateSpeed, float nTime)
        {
            bool isRotating = false;
            if(!UnitData.IsTankModel)
            {
                isRotating = HandleRotation(RotateSpeed, nTime);
                if (isRotating)
                {
                    // The two checks run in sequence, so a step that passes the target is taken
                    // back in the same call. For example, Rotation 0.9, target 1.0 and step 0.15
                    // give 1.05, which is then reduced back to 0.9.
                    if (Rotation < TargetRotation)
                    {
                        Rotation += RotateSpeed * nTime * 60;
                    }
                    if (Rotation > TargetRotation)
                    {
                        Rotation -= RotateSpeed * nTime * 60;
                    }
                }
            }
            if (UnitData.IsTankModel)
            {
                // Halving changes only the local copy of RotateSpeed, not the caller's value.
                RotateSpeed /= 2;
                isRotating = HandleTankHeadRotation(RotateSpeed, nTime);
                if (isRotating)
                {
                    if (HeadRotation < TargetHeadRotation)
                    {
                        HeadRotation += RotateSpeed * nTime * 60;
                    }
                    if (HeadRotation > TargetHeadRotation)
                    {
                        HeadRotation -= RotateSpeed * nTime * 60;
                    }
                }
            }
        }

        public void PauseAnim()
        {
            // SetAnim sets its own speed, so Speed = 0 has to come after it to freeze the idle
            // pose. If an idle clip is already active, SetAnim does nothing and only the freeze
            // applies.
            SetAnim(1);
            AnimControl.Speed = 0;
        }

        /// <summary>
        /// Clip codes are: 0 walk, 1 random idle, 2 shooting, 3 the unit's configured idle, 4
        /// power_off, 5 power_on. Each branch is skipped when its clip is already active, so
        /// repeated calls do not restart the 500 ms crossfade. A null AnimControl or any other ID
        /// does nothing.
        /// </summary>
        public void SetAnim(int ID)
        {
            if (AnimControl != null)
            {
                if (ID == 0 && activeAnimationClip != "walk_")
                {
                    activeAnimationClip = "walk_";
                    AnimControl.LoopEnabled = true;
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = UnitData.WalkAnimSpeed;
                }

                // Contains("idle") makes any idle clip, including one set through code 3, block a
                // new random pick.
                if (ID == 1 && !activeAnimationClip.Contains("idle"))
                {
                    // The truncating cast turns a value from 1.2 up to, but not including, 3 into
                    // 1 or 2, which selects idle1 or idle2. Special characters always get idle1.
                    int RandSeed = (int)Utility.RandomBetween(1.2f, 2.4f);
                    AnimControl.LoopEnabled = true;
                    activeAnimationClip = "idle" + RandSeed;
                    if (UnitData.IsSpecialCharacter)
                    {
                        activeAnimationClip = "idle1";
                    }
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = 0.4f + RandomAnimSpeedModif;
                }

                // After a non-Sentinel unit starts shooting, AnimSetDelay = 40 blocks further
                // shooting requests until the delay reaches zero or below. Sentinels set no delay
                // and play the clip at double speed (1 instead of 0.5).
                if (ID == 2 && activeAnimationClip != "shooting1" && AnimSetDelay <= 0)
                {
                    activeAnimationClip = "shooting1";
                    if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.Sentinel)
                    {
                        AnimSetDelay = 40;
                    }
                    AnimControl.LoopEnabled = false;
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips["shooting1"], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = 0.5f;
                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Sentinel)
                    {
                        AnimControl.Speed = 1;
                    }
                }

                // Code 3 always returns to the idle number given by UnitData.IdleToResetTo, with
                // no random choice.
                if (ID == 3 && activeAnimationClip != "idle" + UnitData.IdleToResetTo)
                {
                    AnimControl.LoopEnabled = true;
                    activeAnimationClip = "idle" + UnitData.IdleToResetTo;
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = 0.4f + RandomAnimSpeedModif;
                }

                // The power clips do not loop, so they stop on their last frame.
                if (ID == 4 && activeAnimationClip != "power_off")
                {
                    AnimControl.LoopEnabled = false;
                    activeAnimationClip = "power_off";
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = 0.5f;
                }

                if (ID == 5 && activeAnimationClip != "power_on")
                {
                    AnimControl.LoopEnabled = false;
                    activeAnimationClip = "power_on";
                    AnimControl.CrossFade(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip], TimeSpan.FromMilliseconds(500));
                    AnimControl.Speed = 0.5f;
                }
            }
        }

        /// <summary>
        /// A QueuePos.PosX of -1 means nothing is queued; only PosX is checked.
        /// </summary>
        public void InitiateQueueMovement()
        {
            if (QueuePos.PosX != -1)
            {
                TargetPos.PosX = QueuePos.PosX;
                TargetPos.PosZ = QueuePos.PosZ;
                TargX = QueuePos.PosX;
                TargZ = QueuePos.PosZ;

                if (UnitData.Behavior != UnitBehavior.Airborne)
                {
                    // Path search runs on the grid that matches the unit's behaviour, using map
                    // size 128.
                    InitiateMovement(TargetPos.PosX, TargetPos.PosZ, OurMain.WalkableTiles, 128, false);
                }
                if (UnitData.Behavior == UnitBehavior.Airborne)
                {
                    InitiateMovement(TargetPos.PosX, TargetPos.PosZ, OurMain.FlyTiles, 128, false);
                }

                // The queue is cleared after movement starts, so each queued target is used once.
                QueuePos.PosX = -1;
                QueuePos.PosZ = -1;
            }
        }

        /// <summary>
        /// Draws an animated ring at view range around units that are not the current player's.
        /// Nothing is drawn after victory or defeat, for neutral units, or for buildables other
        /// than turrets, and the air turret is excluded as well.
        /// </summary>
        public void DrawRanges()
        {
            if (!OurMain.GUI.IGMenu.IsVictory() && !OurMain.GUI.IGMenu.IsDefeat())
            {
                if (Player != OurMain.CurrentPlayer)
                {
                    if (UnitData.Behavior != UnitBehavior.Buildable || (UnitData.IsTurret && UnitData.Unit_Identifier != TypeCollections.Unit_ID.A_Air_Turret))
                    {
                        if (UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            // Ring colour is set by player number: 2 green, 3 red, 4 yellow, and
                            // any other number light sky blue.
                            Color c = Color.LightSkyBlue;
                            if (Player == 2)
                            {
                                c = Color.Green;
                            }
                            if (Player == 3)
                            {
                                c = Color.Red;
                            }
                            if (Player == 4)
                            {
                                c = Color.Yellow;
                            }
                            // Each of the 44 sprites sits at angle time + i radians, so neighbours
                            // are 1 radian apart and the set wraps about seven times around the
                            // circle. Adding time makes the ring spin.
                            for (int i = 0; i < 44; i++)
                            {
                                Vector3 pos = Vector3.Zero;
                                float time = 4 * MathHelper.ToRadians(TotalTime);
                                // The radius is (ViewRange/2.45)*GridSpacing. For example,
                                // ViewRange 10 with GridSpacing 64 gives about 261 world units.
                                float X = RealPos.X + (float)Math.Sin(time + i) * ((ViewRange / 2.45f) * GridSpacing);
                                float Z = RealPos.Z + (float)Math.Cos(time + i) * ((ViewRange / 2.45f) * GridSpacing);
                                pos.X = X;
                                pos.Z = Z;
                                pos.Y = 2048;
                                // The sprite is flipped, laid flat, turned by GetRotation from the
                                // unit centre toward the point (converted from degrees) and lifted
                                // to Y 2048.
                                OurMain.SheetHandler.basicEffect.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateRotationY(MathHelper.ToRadians(GetRotation(new Vector2(RealPos.X, RealPos.Z), new Vector2(X, Z)))) * Matrix.CreateTranslation(pos);
                                OurMain.SheetHandler.basicEffect.View = OurMain.GameCam.ViewMatrix;
                                OurMain.SheetHandler.basicEffect.Projection = OurMain.GameCam.ProjectionMatrix;
                                // RCFrame (0–15) picks a cell in a 4x4 sheet of 64 px cells. For
                                // example, RCFrame 6 gives row 1 (y 64) and column 2 (x 128).
                                int FrameY = RCFrame / 4;
                                int FrameX = (RCFrame - (FrameY * 4)) * 64;
                                FrameY *= 64;
                                // Each sprite gets its own Begin/End because the effect's World
                                // matrix changes for every sprite.
                                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.None, null, OurMain.SheetHandler.basicEffect);
                                OurMain.spriteBatch.Draw(OurMain.viewFieldR, new Rectangle(0, 0, 128, 64), new Rectangle(FrameX, FrameY, 64, 64), c, 0, new Vector2(32, 32), SpriteEffects.None, 0);
                                OurMain.spriteBatch.End();
                            }
                        }
                    }
                }
            }
        }

        public void Render()
        {
            bool RenderFlag = true;
            // Hides the rally marker when RallyPoint lies inside the unit's footprint. A UnitSize
            // of 3 checks offsets -1..1 on both axes, while a size of 1 checks only the centre
            // tile. The > 0 test also skips index 0.
            for (int i = -(UnitData.UnitSize - 1) / 2; i <= (UnitData.UnitSize - 1) / 2; i++)
            {
                for (int k = -(UnitData.UnitSize - 1) / 2; k <= (UnitData.UnitSize - 1) / 2; k++)
                {
                    if (PosX + i > 0 && PosX + i < 128)
                    {
                        if (PosZ + k > 0 && PosZ + k < 128)
                        {
                            if (RallyPoint.X == PosX + i && RallyPoint.Y == PosZ + k)
                            {
                                RenderFlag = false;
                            }
                        }
                    }
                }
            }

            if (!OurMain.GUI.IGMenu.IsVictory() && !OurMain.GUI.IGMenu.IsDefeat())
            {
                if (Selected && UnitData.CanProduce)
                {
                    if (RenderFlag && Player == OurMain.CurrentPlayer)
                    {
                        GraphicsDevice.BlendState = BlendState.AlphaBlend;
                        GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                        // The movement indicator is placed one tile back on each axis from the
                        // marker mesh drawn below, and it is only shown if it is not already
                        // visible.
                        Vector3 pos = new Vector3((RallyPoint.X - 1) * 64, RealPos.Y, (RallyPoint.Y - 1) * 64);
                        if (!OurMain.TerrainHnd.MovementIndicator.Visible)
                        {
                            OurMain.TerrainHnd.MovementIndicator.DisplayTo(pos, Player);
                        }
                        pos = new Vector3((RallyPoint.X) * 64, RealPos.Y, (RallyPoint.Y) * 64);
                        foreach (ModelMesh mesh in OurMain.modelEffects.SelModel.Meshes)
                        {
                            foreach (SunBurnBasicEffect effect in mesh.Effects)
                            {
                                effect.World = Matrix.CreateScale(1) * Matrix.CreateRotationX(RadianNinety) * Matrix.CreateTranslation(pos);
                                effect.TextureEnabled = true;
                                effect.Texture = RallyPointTex;
                                effect.View = OurMain.GameCam.ViewMatrix;
                                effect.Projection = OurMain.GameCam.ProjectionMatrix;
                            }
                            mesh.Draw();
                        }
                    }
                }

                bool CanSee = false;
                // && binds tighter than ||, so Jenny_Reed_Trooper always gets CanSee, while a
                // Scout needs research tech 8.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout && OurMain.Players[Player].ResearchTechs[8] || UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jenny_Reed_Trooper)
                {
                    CanSee = true;
                }


                if (IsMarked)
                {
                    GraphicsDevice.BlendState = BlendState.Additive;
                    // The marked ring sits 4 units above selPos and is drawn additively.
                    Vector3 pos = selPos;
                    pos.Y += 4;
                    OurMain.SheetHandler.basicEffect.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateTranslation(pos);
                    OurMain.SheetHandler.basicEffect.View = OurMain.GameCam.ViewMatrix;
                    OurMain.SheetHandler.basicEffect.Projection = OurMain.GameCam.ProjectionMatrix;
                    // Ring size is 70 per unit of UnitSize by default (size 2 gives 140). Size 3
                    // gives 255, size 1 gives 105, and a size-1 turret gives 125.
                    int TexSize = 70 * UnitData.UnitSize;
                    if (UnitData.UnitSize == 3)
                    {
                        TexSize = 85 * UnitData.UnitSize;
                    }
                    if (UnitData.UnitSize == 1 && !UnitData.IsTurret)
                    {
                        TexSize = 105 * UnitData.UnitSize;
                    }
                    if (UnitData.UnitSize == 1 && UnitData.IsTurret)
                    {
                        TexSize = 125 * UnitData.UnitSize;
                    }
                    // selCurrentFrame (0–63) indexes an 8x8 sheet of 128 px cells. For example,
                    // frame 19 gives x 384 and y 256.
                    int FrameY = selCurrentFrame / 8;
                    int FrameX = (selCurrentFrame - (FrameY * 8)) * 128;
                    FrameY *= 128;
                    OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, null, OurMain.SheetHandler.basicEffect);
                    OurMain.spriteBatch.Draw(CharacterSelTex, new Rectangle(0, 0, (int)(TexSize * 1.2f), (int)(TexSize * 1.2f)), new Rectangle(FrameX, FrameY, 128, 128), Color.White, 0, new Vector2(64, 64), SpriteEffects.None, 0);
                    OurMain.spriteBatch.End();
                }

                if (OurMain.SelVisible)
                {
                    if (Selected || PointedAt || Shield || AdvShield || CanSee)
                    {
                        // The unit is skipped when currentContainmentType is Disjoint.
                        if (currentContainmentType != ContainmentType.Disjoint)
                        {
                            GraphicsDevice.BlendState = BlendState.AlphaBlend;

                            OurMain.SheetHandler.basicEffect.World = Matrix.CreateScale(1, -1, 1) * Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateTranslation(selPos);
                            OurMain.SheetHandler.basicEffect.View = OurMain.GameCam.ViewMatrix;
                            OurMain.SheetHandler.basicEffect.Projection = OurMain.GameCam.ProjectionMatrix;
                            // SelTex uses the same 8x8 frame layout with 256 px cells.
                            int FrameY = selCurrentFrame / 8;
                            int FrameX = (selCurrentFrame - (FrameY * 8)) * 256;
                            FrameY *= 256;
                            int TexSize = 70 * UnitData.UnitSize;
                            if (UnitData.UnitSize == 3)
                            {
                                TexSize = 85 * UnitData.UnitSize;
                            }
                            if (UnitData.UnitSize == 1 && !UnitData.IsTurret)
                            {
                                TexSize = 105 * UnitData.UnitSize;
                            }
                            if (UnitData.UnitSize == 1 && UnitData.IsTurret)
                            {
                                TexSize = 125 * UnitData.UnitSize;
                            }

                            Color c = Color.White;
                            if (PointedAt && !Selected)
                            {
                                // A unit that is hovered but not selected gets a dimmed,
                                // half-transparent tint.
                                c = new Color(150, 150, 150, 150);
                            }

                            if (Selected || PointedAt)
                            {
                                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, null, OurMain.SheetHandler.basicEffect);
                                OurMain.spriteBatch.Draw(SelTex, new Rectangle(0, 0, TexSize, TexSize), new Rectangle(FrameX, FrameY, 256, 256), c, 0, new Vector2(128, 128), SpriteEffects.None, 0);
                                // When a unit is both hovered and selected, the ring is drawn
                                // three times, so the alpha-blended layers stack into a stronger
                                // ring.
                                if (PointedAt && Selected)
                                {
                                    OurMain.spriteBatch.Draw(SelTex, new Rectangle(0, 0, TexSize, TexSize), new Rectangle(FrameX, FrameY, 256, 256), c, 0, new Vector2(128, 128), SpriteEffects.None, 0);
                                    OurMain.spriteBatch.Draw(SelTex, new Rectangle(0, 0, TexSize, TexSize), new Rectangle(FrameX, FrameY, 256, 256), c, 0, new Vector2(128, 128), SpriteEffects.None, 0);
                                }
                                OurMain.spriteBatch.End();
                            }
                            if (Shield)
                            {
                                // Shield sheets advance at half rate: selCurrentFrame/2 (0–31)
                                // over 8 columns of 64 px. For example, frame 37 gives sub-frame
                                // 18, so y 128 and x 128.
                                FrameY = selCurrentFrame / 16;
                                FrameX = ((selCurrentFrame / 2) - (FrameY * 8)) * 64;
                                FrameY *= 64;
                                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, null, OurMain.SheetHandler.basicEffect);
                                OurMain.spriteBatch.Draw(ShieldTex, new Rectangle(0, 0, (int)(TexSize * 1.5f), (int)(TexSize * 1.5f)), new Rectangle(FrameX, FrameY, 64, 64), c, 0, new Vector2(32, 32), SpriteEffects.None, 0);
                                OurMain.spriteBatch.End();
                            }
                            if (AdvShield)
                            {
                                FrameY = selCurrentFrame / 16;
                                FrameX = ((selCurrentFrame / 2) - (FrameY * 8)) * 64;
                                FrameY *= 64;
                                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, null, OurMain.SheetHandler.basicEffect);
                                // The advanced shield is drawn at 1.0x ring size, while the plain
                                // shield is drawn at 1.5x.
                                OurMain.spriteBatch.Draw(AdvShieldTex, new Rectangle(0, 0, (int)(TexSize * 1.0f), (int)(TexSize * 1.0f)), new Rectangle(FrameX, FrameY, 64, 64), c, 0, new Vector2(32, 32), SpriteEffects.None, 0);
                                OurMain.spriteBatch.End();
                            }
                            if (CanSee)
                            {
                                // HealingTex uses the full-rate 8x8 layout with 64 px cells and is
                                // drawn at 1.2x.
                                FrameY = selCurrentFrame / 8;
                                FrameX = (selCurrentFrame - (FrameY * 8)) * 64;
                                FrameY *= 64;
                                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, null, OurMain.SheetHandler.basicEffect);
                                OurMain.spriteBatch.Draw(HealingTex, new Rectangle(0, 0, (int)(TexSize * 1.2f), (int)(TexSize * 1.2f)), new Rectangle(FrameX, FrameY, 64, 64), c, 0, new Vector2(32, 32), SpriteEffects.None, 0);
                                OurMain.spriteBatch.End();
                            }
                        }
                    }
                }
            }
            
            // The counters advance on every second Render call. selCurrentFrame wraps at 64 and
            // RCFrame at 16, which matches the 8x8 and 4x4 sheet layouts used above.
            selDelay++;
            if (selDelay >= 2)
            {
                selCurrentFrame++;
                RCFrame++;
                selDelay = 0;
                if (selCurrentFrame >= 64)
                {
                    selCurrentFrame = 0;
                }
                if (RCFrame >= 16)
                {
                    RCFrame = 0;
                }
            }

            // A shadow is drawn only for fully built buildables whose scene object is visible.
            if (UnitData.Behavior == UnitBehavior.Buildable && obj.Visibility != ObjectVisibility.None && CompletionPercent == 100)
            {
                GraphicsDevice.BlendState = BlendState.AlphaBlend;
                GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
                foreach (ModelMesh mesh in OurMain.modelEffects.SelModel.Meshes)
                {
                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        // This replaces the effect on every part of the shared SelModel. The
                        // change stays in place for later SelModel draws, including the rally
                        // marker.
                        part.Effect = OurMain.modelEffects.be;
                    }
                }
                // Only footprints larger than one tile get a shadow. It is scaled by UnitSize,
                // dropped 2.8 below RealPos and textured per UnitID.
                if (UnitData.UnitSize > 1)
                {
                    foreach (ModelMesh mesh in OurMain.modelEffects.SelModel.Meshes)
                    {
                        foreach (SunBurnBasicEffect effect in mesh.Effects)
                        {
                            Vector3 pos2 = RealPos;
                            pos2.Y -= 2.8f;
                            effect.World = Matrix.CreateScale(UnitData.UnitSize) * Matrix.CreateRotationX(RadianNinety) * Matrix.CreateTranslation(pos2);
                            effect.TextureEnabled = true;
                            effect.Texture = OurMain.modelEffects.ShadowTex[UnitID];
                            effect.VertexColorEnabled = false;
                            effect.View = OurMain.GameCam.ViewMatrix;
                            effect.Projection = OurMain.GameCam.ProjectionMatrix;
                        }
                        mesh.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Each call adds the bonuses again, so calling it twice doubles them. A Scout with
        /// research tech 1 gets +10 view range, and a Trooper with tech 6 gets +2 armor.
        /// </summary>
        public void ApplySpecialConditions()
        {
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout && OurMain.Players[Player].ResearchTechs[1])
            {
                ViewRange += 10;
            }

            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Trooper && OurMain.Players[Player].ResearchTechs[6])
            {
                Armor += 2;
            }
        }
    }
}
