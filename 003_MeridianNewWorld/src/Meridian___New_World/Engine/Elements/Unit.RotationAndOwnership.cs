/*
 * Turns a unit's body and tank turret across the ±180 degree seam, switches a unit to a player's
 * colours and shader effects, and builds its world matrix. The two rotation handlers use the same
 * logic, one on HeadRotation/TargetHeadRotation and one on Rotation/TargetRotation. They act only
 * when the current and target angles lie on opposite sides of the seam, and their return value
 * reports whether they moved the angle in that call. ChangeOwnership sets Player, picks the
 * selection textures and the CurrentEffect/CurrentWeaponEffect indices into
 * OurMain.modelEffects.LEffects, and, unless Initially is true, pushes those effects onto the
 * unit's meshes. The world builders combine scale, X and Y rotation and translation into World,
 * and the static one first derives RealPos from the grid cell and the terrain height.
 */
#region

using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;

#endregion

namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : DrawableGameComponent

    {
        // -------- CONSTRUCTOR/FUNCTION

        #region HEADROTATION SPEED HANDLER

        public bool HandleTankHeadRotation(float RotateSpeed, float nTime)
        {
            // Starts true and becomes false as soon as any seam branch below steps the angle, so
            // true means no seam-crossing move was made in this call.
            bool ReturnStatus = true;
            // Scales the per-frame speed by elapsed time against a baseline of 60 per second.
            // RotateSpeed 2 with nTime 1/60 gives a step of 2, and nTime 1/30 gives 4, so the turn
            // rate per second stays the same when frame time varies.
            float RotateVariable = RotateSpeed * nTime * 60;
            // Angles run from -179 to 180, with 180 and -179 treated as the two edges of the seam.
            // A target of exactly 180 while the heading is negative is moved to -179 so it lies on
            // the heading's side.
            if (HeadRotation < 0.0f && TargetHeadRotation == 180)
            {
                TargetHeadRotation = -179.0f;
            }
            // A heading at or past 180 that is turning toward a negative target jumps straight to
            // -179, crossing the seam without stepping.
            if (HeadRotation >= 180 && TargetHeadRotation < 0.0f)
            {
                HeadRotation = -179.0f;
            }
            // The mirror case: a heading sitting exactly at -179 with a positive target jumps to
            // 180. These three adjustments run before any stepping, so the branches below see a
            // heading already placed on the right side where possible.
            if ((HeadRotation == -179.0f) && (TargetHeadRotation > 0.0f))
            {
                HeadRotation = 180.0f;
            }
            // The heading is deep in the negative half (at most -120) and the target deep in the
            // positive half (at least 135), so the short way is through the seam. The heading
            // therefore decreases toward -179 instead of rising through zero. Example: heading
            // -170, target 150, step 3 gives -173, then -176, then -179, which snaps to 180.
            if (HeadRotation <= -120.0f && TargetHeadRotation >= 135.0f)
            {
                // Steps only while the heading is still above -179; overshooting past it is caught
                // by the snap just below in the same call.
                if (HeadRotation > -179.0f)
                {
                    // Subtracting moves the heading away from zero, toward the seam: -170 minus 3
                    // gives -173.
                    HeadRotation -= RotateVariable;
                    ReturnStatus = false;
                }
                // Once at or below -179 the heading wraps to 180, on the target's side. From there
                // no branch here matches (for example heading 180, target 150), so later calls
                // return true.
                if (HeadRotation <= -179)
                {
                    HeadRotation = 180;
                }
            }
            // Mirror of the branch above: heading at least 120 and target at most -135. The
            // heading increases toward 180 and wraps to -179 once it gets there.
            if (HeadRotation >= 120.0f && TargetHeadRotation <= -135.0f)
            {
                if (HeadRotation < 180.0f)
                {
                    HeadRotation += RotateVariable;
                    ReturnStatus = false;
                }
                // Wrapping to -179 puts the heading on the target's negative side; -179 is also
                // the exact value the equality check near the top looks for.
                if (HeadRotation >= 180)
                {
                    HeadRotation = -179;
                }
            }
            // The same seam crossing for a target from 90 up to just under 135 while the heading
            // is at most -120. Together with the first branch, this covers every target from 90
            // upward for such headings.
            if (HeadRotation <= -120.0f && TargetHeadRotation >= 90.0f && TargetHeadRotation < 135.0f)
            {
                if (HeadRotation > -179.0f)
                {
                    HeadRotation -= RotateVariable;
                    ReturnStatus = false;
                }
                if (HeadRotation <= -179)
                {
                    HeadRotation = 180;
                }
            }
            // Mirror case for a target from -90 down to just above -135 with a heading of at least
            // 120.
            if (HeadRotation >= 120.0f && TargetHeadRotation <= -90.0f && TargetHeadRotation > -135f)
            {
                if (HeadRotation < 180.0f)
                {
                    HeadRotation += RotateVariable;
                    ReturnStatus = false;
                }
                if (HeadRotation >= 180)
                {
                    HeadRotation = -179;
                }
            }
            // A heading between -120 and -75 with a target of at least 135 also turns the seam
            // way. A heading at exactly -120 was already decremented by the first branch, so it is
            // now below -120 and is not stepped a second time in the same call.
            if (HeadRotation <= -75.0f && HeadRotation >= -120f && TargetHeadRotation >= 135.0f)
            {
                if (HeadRotation > -179.0f)
                {
                    HeadRotation -= RotateVariable;
                    ReturnStatus = false;
                }
                if (HeadRotation <= -179)
                {
                    HeadRotation = 180;
                }
            }
            // Mirror case for a heading between 75 and 120 with a target of at most -135. Pairs
            // outside these six ranges, such as heading -30 and target 150, are left untouched and
            // return true.
            if (HeadRotation >= 75.0f && HeadRotation <= 120f && TargetHeadRotation <= -135.0f)
            {
                if (HeadRotation < 180.0f)
                {
                    HeadRotation += RotateVariable;
                    ReturnStatus = false;
                }
                if (HeadRotation >= 180)
                {
                    HeadRotation = -179;
                }
            }
            // True means this method made no seam step; false means the heading moved by
            // RotateVariable during this call.
            return ReturnStatus; // DONE
        }

        #endregion

        #region UNIT ROTATION SPEED HANDLER

        /// <summary>
        /// Handles the seam for the unit body's Rotation and TargetRotation with the same ranges,
        /// snaps and return meaning as the turret method, case for case.
        /// </summary>
        public bool HandleRotation(float RotateSpeed, float nTime)
        {
            bool ReturnStatus = true;
            float RotateVariable = RotateSpeed * nTime * 60;
            // A target of exactly 180 is rewritten to -179 while the body angle is negative, so
            // both values lie on the same side before stepping.
            if ((Rotation < 0.0f) && (TargetRotation == 180))
            {
                TargetRotation = -179.0f;
            }
            // A body angle that has reached 180 or beyond jumps to -179 when the target is
            // negative.
            if ((Rotation >= 180) && (TargetRotation < 0.0f))
            {
                Rotation = -179.0f;
            }
            // Relies on exact float equality, which holds because the wraps below set the angle to
            // exactly -179.
            if ((Rotation == -179.0f) && (TargetRotation > 0.0f))
            {
                Rotation = 180.0f;
            }
            // Turns through the seam by decreasing toward -179 and then wrapping to 180, as in the
            // turret method.
            if ((Rotation <= -120.0f) && (TargetRotation >= 135.0f))
            {
                if (Rotation > -179.0f)
                {
                    Rotation -= RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation <= -179)
                {
                    Rotation = 180;
                }
            }
            // Example: Rotation 170, TargetRotation -160, step 4 gives 174, then 178, then 182.
            // That is at least 180, so it wraps to -179 in the same call, which returns false. On
            // the next call no branch matches and the method returns true.
            if ((Rotation >= 120.0f) && (TargetRotation <= -135.0f))
            {
                if (Rotation < 180.0f)
                {
                    Rotation += RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation >= 180)
                {
                    Rotation = -179;
                }
            }
            // Extends the seam turn to targets from 90 up to just under 135 for body angles at or
            // below -120.
            if ((Rotation <= -120.0f) && (TargetRotation >= 90.0f) && (TargetRotation < 135.0f))
            {
                if (Rotation > -179.0f)
                {
                    Rotation -= RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation <= -179)
                {
                    Rotation = 180;
                }
            }
            // Mirror case for targets from -90 down to just above -135 with body angles of at
            // least 120.
            if ((Rotation >= 120.0f) && (TargetRotation <= -90.0f) && (TargetRotation > -135f))
            {
                if (Rotation < 180.0f)
                {
                    Rotation += RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation >= 180)
                {
                    Rotation = -179;
                }
            }
            // Body angles between -120 and -75 with a target of at least 135 also turn toward the
            // seam.
            if ((Rotation <= -75.0f) && (Rotation >= -120f) && (TargetRotation >= 135.0f))
            {
                if (Rotation > -179.0f)
                {
                    Rotation -= RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation <= -179)
                {
                    Rotation = 180;
                }
            }
            // Mirror case for body angles between 75 and 120 with a target of at most -135.
            if ((Rotation >= 75.0f) && (Rotation <= 120f) && (TargetRotation <= -135.0f))
            {
                if (Rotation < 180.0f)
                {
                    Rotation += RotateVariable;
                    ReturnStatus = false;
                }
                if (Rotation >= 180)
                {
                    Rotation = -179;
                }
            }
            // False whenever the body angle was stepped in this call.
            return ReturnStatus; // DONE
        }

        #endregion

        #region OWNERSHIP

        /// <summary>
        /// Player is expected to be 1 to 4. Any other value leaves SelTex, CharacterSelTex and the
        /// effect indices as they were, yet the mesh reassignment below still runs with those old
        /// indices when Initially is false.
        /// </summary>
        public void ChangeOwnership(int aPlayer, bool Initially)
        {
            // Player is assigned before any texture or effect is chosen, so every selection below
            // reads the new owner.
            Player = aPlayer;
            // - Player Coloring
            // -- Blue Selection Color
            if (Player == 1)
            {
                // Asset names are relative to the content root; the suffix letter picks the team
                // colour variant of the selection texture.
                SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_B");
            }
            // -- Green Selection Color
            if (Player == 2)
            {
                SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_G");
            }
            // -- Red Selection Color
            if (Player == 3)
            {
                SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_R");
            }
            // -- Yellow Selection Color
            if (Player == 4)
            {
                SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_Y");
            }
            // Character Selection Color
            if (Player == 1)
            {
                // Player 1 uses the plain CharacterSel asset; the other players use a colour
                // suffix.
                CharacterSelTex = Game.Content.Load<Texture2D>("Particles\\CharacterSel\\CharacterSel");
            }
            if (Player == 2)
            {
                CharacterSelTex = Game.Content.Load<Texture2D>("Particles\\CharacterSel\\CharacterSel_G");
            }
            if (Player == 3)
            {
                CharacterSelTex = Game.Content.Load<Texture2D>("Particles\\CharacterSel\\CharacterSel_R");
            }
            if (Player == 4)
            {
                CharacterSelTex = Game.Content.Load<Texture2D>("Particles\\CharacterSel\\CharacterSel_Y");
            }

            // - Player Shader Recoloring
            if (Player == 1)
            {
                // WARNING: Modular & Generic Units always first!
                if (UnitData.texType == TextureType.tt_BDrone)
                {
                    // Effect indices follow one pattern per type: a base index plus Player minus
                    // 1. For example, Tank uses 64 for player 1 and 66 for player 3, and the
                    // weapon effect runs from 17 to 20 the same way.
                    CurrentEffect = 0;
                }
                if (UnitData.texType == TextureType.tt_Building2)
                {
                    CurrentEffect = 4;
                }
                if (UnitData.texType == TextureType.tt_Building3)
                {
                    CurrentEffect = 8;
                }
                if (UnitData.texType == TextureType.tt_Mech)
                {
                    CurrentEffect = 13;
                    // Only Mech, Tank, Fighter, HeavyFighter and Manticore set
                    // CurrentWeaponEffect; every other type keeps whatever value it held before.
                    CurrentWeaponEffect = 17;
                }
                if (UnitData.texType == TextureType.tt_AV_Turret)
                {
                    CurrentEffect = 52;
                }
                if (UnitData.texType == TextureType.tt_AI_Turret)
                {
                    CurrentEffect = 56;
                }
                if (UnitData.texType == TextureType.tt_AA_Turret)
                {
                    CurrentEffect = 115;
                }
                if (UnitData.texType == TextureType.tt_Trooper)
                {
                    CurrentEffect = 60;
                }
                if (UnitData.texType == TextureType.tt_Heavy_Trooper)
                {
                    CurrentEffect = 101;
                }
                if (UnitData.texType == TextureType.tt_Tank)
                {
                    CurrentEffect = 64;
                    CurrentWeaponEffect = 17;
                }
                if (UnitData.texType == TextureType.tt_Fighter)
                {
                    CurrentEffect = 79;
                    CurrentWeaponEffect = 17;
                }
                if (UnitData.texType == TextureType.tt_Bomber)
                {
                    CurrentEffect = 83;
                }
                if (UnitData.texType == TextureType.tt_HeavyFighter)
                {
                    CurrentEffect = 87;
                    CurrentWeaponEffect = 17;
                }
                if (UnitData.texType == TextureType.tt_Vanguard)
                {
                    CurrentEffect = 106;
                }
                if (UnitData.texType == TextureType.tt_Manticore)
                {
                    CurrentEffect = 110;
                    CurrentWeaponEffect = 17;
                }
            }
            // Each player 2 entry is the player 1 index plus one, for example BDrone 0 becomes 1
            // and AA_Turret 115 becomes 116.
            if (Player == 2)
            {
                if (UnitData.texType == TextureType.tt_BDrone)
                {
                    CurrentEffect = 1;
                }
                if (UnitData.texType == TextureType.tt_Building2)
                {
                    CurrentEffect = 5;
                }
                if (UnitData.texType == TextureType.tt_Building3)
                {
                    CurrentEffect = 9;
                }
                if (UnitData.texType == TextureType.tt_Mech)
                {
                    CurrentEffect = 14;
                    CurrentWeaponEffect = 18;
                }
                if (UnitData.texType == TextureType.tt_AV_Turret)
                {
                    CurrentEffect = 53;
                }
                if (UnitData.texType == TextureType.tt_AI_Turret)
                {
                    CurrentEffect = 57;
                }
                if (UnitData.texType == TextureType.tt_AA_Turret)
                {
                    CurrentEffect = 116;
                }
                if (UnitData.texType == TextureType.tt_Trooper)
                {
                    CurrentEffect = 61;
                }
                if (UnitData.texType == TextureType.tt_Heavy_Trooper)
                {
                    CurrentEffect = 102;
                }
                if (UnitData.texType == TextureType.tt_Tank)
                {
                    CurrentEffect = 65;
                    CurrentWeaponEffect = 18;
                }
                if (UnitData.texType == TextureType.tt_Fighter)
                {
                    CurrentEffect = 80;
                    CurrentWeaponEffect = 18;
                }
                if (UnitData.texType == TextureType.tt_Bomber)
                {
                    CurrentEffect = 84;
                }
                if (UnitData.texType == TextureType.tt_HeavyFighter)
                {
                    CurrentEffect = 88;
                    CurrentWeaponEffect = 18;
                }
                if (UnitData.texType == TextureType.tt_Vanguard)
                {
                    CurrentEffect = 107;
                }
                if (UnitData.texType == TextureType.tt_Manticore)
                {
                    CurrentEffect = 111;
                    CurrentWeaponEffect = 18;
                }
            }
            // Player 3 entries are the player 1 index plus two, for example Trooper 60 becomes 62.
            if (Player == 3)
            {
                if (UnitData.texType == TextureType.tt_BDrone)
                {
                    CurrentEffect = 2;
                }
                if (UnitData.texType == TextureType.tt_Building2)
                {
                    CurrentEffect = 6;
                }
                if (UnitData.texType == TextureType.tt_Building3)
                {
                    CurrentEffect = 10;
                }
                if (UnitData.texType == TextureType.tt_Mech)
                {
                    CurrentEffect = 15;
                    CurrentWeaponEffect = 19;
                }
                if (UnitData.texType == TextureType.tt_AV_Turret)
                {
                    CurrentEffect = 54;
                }
                if (UnitData.texType == TextureType.tt_AI_Turret)
                {
                    CurrentEffect = 58;
                }
                if (UnitData.texType == TextureType.tt_AA_Turret)
                {
                    CurrentEffect = 117;
                }
                if (UnitData.texType == TextureType.tt_Trooper)
                {
                    CurrentEffect = 62;
                }
                if (UnitData.texType == TextureType.tt_Heavy_Trooper)
                {
                    CurrentEffect = 103;
                }
                if (UnitData.texType == TextureType.tt_Tank)
                {
                    CurrentEffect = 66;
                    CurrentWeaponEffect = 19;
                }
                if (UnitData.texType == TextureType.tt_Fighter)
                {
                    CurrentEffect = 81;
                    CurrentWeaponEffect = 19;
                }
                if (UnitData.texType == TextureType.tt_Bomber)
                {
                    CurrentEffect = 85;
                }
                if (UnitData.texType == TextureType.tt_HeavyFighter)
                {
                    CurrentEffect = 89;
                    CurrentWeaponEffect = 19;
                }
                if (UnitData.texType == TextureType.tt_Vanguard)
                {
                    CurrentEffect = 108;
                }
                if (UnitData.texType == TextureType.tt_Manticore)
                {
                    CurrentEffect = 112;
                    CurrentWeaponEffect = 19;
                }
            }
            // Player 4 entries are the player 1 index plus three, for example Manticore 110
            // becomes 113.
            if (Player == 4)
            {
                if (UnitData.texType == TextureType.tt_BDrone)
                {
                    CurrentEffect = 3;
                }
                if (UnitData.texType == TextureType.tt_Building2)
                {
                    CurrentEffect = 7;
                }
                if (UnitData.texType == TextureType.tt_Building3)
                {
                    CurrentEffect = 11;
                }
                if (UnitData.texType == TextureType.tt_Mech)
                {
                    CurrentEffect = 16;
                    CurrentWeaponEffect = 20;
                }
                if (UnitData.texType == TextureType.tt_AV_Turret)
                {
                    CurrentEffect = 55;
                }
                if (UnitData.texType == TextureType.tt_AI_Turret)
                {
                    CurrentEffect = 59;
                }
                if (UnitData.texType == TextureType.tt_AA_Turret)
                {
                    CurrentEffect = 118;
                }
                if (UnitData.texType == TextureType.tt_Trooper)
                {
                    CurrentEffect = 63;
                }
                if (UnitData.texType == TextureType.tt_Heavy_Trooper)
                {
                    CurrentEffect = 104;
                }
                if (UnitData.texType == TextureType.tt_Tank)
                {
                    CurrentEffect = 67;
                    CurrentWeaponEffect = 20;
                }
                if (UnitData.texType == TextureType.tt_Fighter)
                {
                    CurrentEffect = 82;
                    CurrentWeaponEffect = 20;
                }
                if (UnitData.texType == TextureType.tt_Bomber)
                {
                    CurrentEffect = 86;
                }
                if (UnitData.texType == TextureType.tt_HeavyFighter)
                {
                    CurrentEffect = 90;
                    CurrentWeaponEffect = 20;
                }
                if (UnitData.texType == TextureType.tt_Vanguard)
                {
                    CurrentEffect = 109;
                }
                if (UnitData.texType == TextureType.tt_Manticore)
                {
                    CurrentEffect = 113;
                    CurrentWeaponEffect = 20;
                }
            }
            // These assignments come after the per-player blocks and ignore Player, so these types
            // get one effect whatever their owner, overriding anything set above.
            if (UnitData.texType == TextureType.tt_Sentinel)
            {
                CurrentEffect = 160;
            }
            if (UnitData.texType == TextureType.tt_Daniel_Trooper)
            {
                CurrentEffect = 161;
            }
            if (UnitData.texType == TextureType.tt_Mech_Catherine)
            {
                CurrentEffect = 167;
            }
            if (UnitData.texType == TextureType.tt_Jenny_Trooper)
            {
                CurrentEffect = 169;
            }
            // Special Shader List for individual NPCs
            #region NPC Effect Overlay Switching

            if (!Initially && UnitData.texType == TextureType.tt_Black)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[149];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Jenny)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[123];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[1].Effect = OurMain.modelEffects.LEffects[125];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[2].Effect = OurMain.modelEffects.LEffects[124];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Catherine)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[123];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[1].Effect = OurMain.modelEffects.LEffects[166];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[2].Effect = OurMain.modelEffects.LEffects[165];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Daniel)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[129];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Donovan)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[146];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Cole)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[148];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Crew0)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[138];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Crew1)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[139];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Crew2)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[140];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[1].Effect = OurMain.modelEffects.LEffects[142];
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[2].Effect = OurMain.modelEffects.LEffects[141];
            }
            else if (!Initially && UnitData.texType == TextureType.tt_Crew3)
            {
                ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[0].Effect = OurMain.modelEffects.LEffects[147];
            }
            else if (!Initially)
            {
                // Reached only when Initially is false and the type is none of the named types
                // handled just above. Those each put fixed effects on particular mesh indices and
                // skip this generic path. Here every mesh of the main model gets CurrentEffect.
                // When Initially is true nothing in this region runs, so only the fields change
                // and the meshes keep their present effects.
                for (int k = 0; k < ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes)).Count; k++)
                {
                    RenderableMesh temp = ((ReadOnlyCollection<RenderableMesh>) (obj.RenderableMeshes))[k];
                    temp.Effect = OurMain.modelEffects.LEffects[CurrentEffect];
                }
                // Every weapon model that exists gets CurrentWeaponEffect on all its meshes; null
                // slots in WepObj are skipped.
                if ((WepObj != null) && (WepObj.Length > 0))
                {
                    for (int m = 0; m < WepObj.Length; m++)
                    {
                        if (WepObj[m] != null)
                        {
                            for (int o = 0; o < ((ReadOnlyCollection<RenderableMesh>) (WepObj[m].RenderableMeshes)).Count;
                                o++)
                            {
                                RenderableMesh temp = ((ReadOnlyCollection<RenderableMesh>) (WepObj[m].RenderableMeshes))[o];
                                temp.Effect = OurMain.modelEffects.LEffects[CurrentWeaponEffect];
                            }
                        }
                    }
                }
                // Tank models also have a separate head model, which is recoloured with the body's
                // CurrentEffect. TankHead must be set for these units, because this loop reads its
                // meshes directly.
                if (UnitData.IsTankModel)
                {
                    for (int m = 0; m < ((ReadOnlyCollection<RenderableMesh>) (TankHead.RenderableMeshes)).Count; m++)
                    {
                        RenderableMesh temp = ((ReadOnlyCollection<RenderableMesh>) (TankHead.RenderableMeshes))[m];
                        temp.Effect = OurMain.modelEffects.LEffects[CurrentEffect];
                    }
                }
                // Shardium mines and light factories carry a first animated sub-model, objAnim1,
                // which must also take the owner's effect.
                if ((UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine) ||
                    (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory))
                {
                    for (int k = 0; k < ((ReadOnlyCollection<RenderableMesh>) (objAnim1.RenderableMeshes)).Count; k++)
                    {
                        RenderableMesh temp = ((ReadOnlyCollection<RenderableMesh>) (objAnim1.RenderableMeshes))[k];
                        temp.Effect = OurMain.modelEffects.LEffects[CurrentEffect];
                    }
                }
                // Only Shardium mines carry a second animated sub-model, objAnim2.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                {
                    for (int k = 0; k < ((ReadOnlyCollection<RenderableMesh>) (objAnim2.RenderableMeshes)).Count; k++)
                    {
                        RenderableMesh temp = ((ReadOnlyCollection<RenderableMesh>) (objAnim2.RenderableMeshes))[k];
                        temp.Effect = OurMain.modelEffects.LEffects[CurrentEffect];
                    }
                }
            }
            #endregion
        }

        #endregion

        #region STATIC & DYNAMIC WORLD CONSTRUCTOR

        // WorldCreator for Dynamic Units
        public void CalculateWorldForDynamic(Vector3 UnitPosition)
        {
            // Bullets and neutral units are skipped, so their World keeps whatever value it had
            // before.
            if ((UnitData.Behavior != UnitBehavior.Bullet) && (UnitData.Behavior != UnitBehavior.Neutral))
            {
                // In XNA's row-vector order the model is first scaled by the combined factor
                // (UnitSize 2 and ModelScale 0.5 give 1), then rotated about X and then Y by the
                // radian angles, then moved to UnitPosition plus the UnitData.Transform offset.
                // The two translations simply add.
                World = Matrix.CreateScale(UnitData.UnitSize*UnitData.ModelScale)*
                        Matrix.CreateRotationX(RadianRotationX)*
                        Matrix.CreateRotationY(RadianRotationY)*
                        Matrix.CreateTranslation(UnitPosition)*
                        Matrix.CreateTranslation(UnitData.Transform);
            }
        }

        // WorldCreator for Static Units
        public void CalculateWorldForStatic()
        {
            // Y starts at zero and stays zero when the cell lies outside the range where height is
            // sampled.
            Vector3 TempTransform = Vector3.Zero;
            // Grid cells map to world units by GridSpacing: PosX 10 with a spacing of 4 puts X at
            // 40.
            TempTransform.X = (PosX*GridSpacing);
            TempTransform.Z = (PosZ*GridSpacing);
            // Height is read only for cells strictly between 0 and 128 on both axes, so cells on
            // row or column 0, or at 128 and beyond, keep Y at 0. The height map is sampled at the
            // grid indices themselves, not at the scaled world position.
            if ((PosX > 0) && (PosX < 128) && (PosZ > 0) && (PosZ < 128))
            {
                TempTransform.Y = OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(PosX, PosZ);
            }
            // The computed position is kept in RealPos and also feeds the translation below.
            RealPos = TempTransform;
            // Uses the same composition as the dynamic builder but without the behaviour check, so
            // every static unit gets a fresh World on each call.
            World = Matrix.CreateScale(UnitData.UnitSize*UnitData.ModelScale)*
                    Matrix.CreateRotationX(RadianRotationX)*
                    Matrix.CreateRotationY(RadianRotationY)*
                    Matrix.CreateTranslation(RealPos)*
                    Matrix.CreateTranslation(UnitData.Transform);
        }

        #endregion
    }
}
