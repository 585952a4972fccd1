/*
 * Refreshes a unit's derived state on each update: its heading in radians, the airborne height
 * floor, and fog-of-war visibility of its body, animated parts and weapon models. It also advances
 * the part animations of a few building types, places weapons and the tank head, computes the grid
 * cell and swaps the tank tire effect. Shared game state comes through OurMain, such as the Units
 * array, CurrentPlayer, the fog flag, revealers and model effects, and the results land in the
 * unit's fields and scene objects. Order matters: the fog stages settle IsInFog and obj.Visibility
 * before the weapon, tank head and tire code reads them, and World is rebuilt before weapons are
 * placed from it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;
using SgMotion;
using SgMotion.Controllers;

namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : Microsoft.Xna.Framework.DrawableGameComponent //2009
    {
        /// <summary>
        /// gameTime drives only the airborne bob and nTime is passed on only to
        /// RotateModelForAttack; the part animations step by fixed amounts per call rather than by
        /// elapsed time, so their speed follows the call rate.
        /// </summary>
        public void UpdateParameters(GameTime gameTime, float nTime) //2010
        {
            // Rotation is kept in degrees; e.g. Rotation 90 with RotateModifier 180 gives
            // RadianUnmodifiedRotationY π/2 and RadianRotationY ToRadians(270) = 3π/2. The
            // unmodified value later faces the weapon models, the modified one the body and tank
            // head.
            RadianUnmodifiedRotationY = MathHelper.ToRadians(Rotation); //2011
            // A nonzero RotateModifier offsets RadianRotationY from the unmodified heading.
            if (UnitData.RotateModifier != 0) 
            { 
                RadianRotationY = MathHelper.ToRadians(Rotation + (float)UnitData.RotateModifier); 
            } //2013
            if (UnitData.RotateModifier == 0) 
            { 
                RadianRotationY = RadianUnmodifiedRotationY; 
            }
            // Airborne units get a floor, not a fixed height: with FlyHeight 100 a RealPos.Y of
            // 2000 becomes 2148 while 2300 stays; the sine bob further down goes into a copy, so
            // RealPos never drifts from this floor.
            if (UnitData.Behavior == UnitBehavior.Airborne && RealPos.Y < (2048 + OurMain.FlyHeight)) //2018
            {
                RealPos.Y = (2048 + OurMain.FlyHeight);
            } //2020

            int i, ii; //2022
            // With grey fog on, visibility is settled in stages where each later stage may
            // overwrite an earlier one: a baseline by ownership, the scan over all units, the
            // SeeAllProduced setting, then revealers; the final IsInFog then clears selection and
            // hides objl.
            if (OurMain.EnableGreyFog == true) 
            { 
                // Baseline for non-neutral units of other players: every part is hidden until a
                // later stage finds a reason to show it.
                if (this.Player != OurMain.CurrentPlayer && UnitData.Behavior != UnitBehavior.Neutral) 
                {
                    obj.Visibility = ObjectVisibility.None; //2027
                    // WepObj may be null or hold fewer than two entries, so each slot is tested on
                    // its own before use.
                    if (WepObj != null && WepObj[0] != null) 
                    { 
                        WepObj[0].Visibility = ObjectVisibility.None; //2028
                    }
                    if (WepObj != null && WepObj.Length > 1 && WepObj[1] != null) 
                    { 
                        WepObj[1].Visibility = ObjectVisibility.None; //2029
                    }
                    if (objAnim1 != null) 
                    { 
                        objAnim1.Visibility = ObjectVisibility.None; //2030
                    }
                    if (objAnim2 != null) 
                    { 
                        objAnim2.Visibility = ObjectVisibility.None; //2031
                    }
                } //2032
                // Own and neutral units are shown only once fully built; below 100 percent this
                // baseline leaves a neutral unit's visibility as it was, and for an own unit only
                // obj is hidden below.
                if ((this.Player == OurMain.CurrentPlayer || UnitData.Behavior == UnitBehavior.Neutral) && CompletionPercent == 100) 
                {
                    obj.Visibility = ObjectVisibility.RenderAndCastShadow; //2034
                    if (WepObj != null && WepObj[0] != null) 
                    { 
                        WepObj[0].Visibility = ObjectVisibility.RenderAndCastShadow; //2035
                    }
                    if (WepObj != null && WepObj.Length > 1 && WepObj[1] != null) 
                    { 
                        WepObj[1].Visibility = ObjectVisibility.RenderAndCastShadow; //2036
                    }
                    if (objAnim1 != null) 
                    { 
                        objAnim1.Visibility = ObjectVisibility.RenderAndCastShadow; //2037
                    }
                    if (objAnim2 != null) 
                    { 
                        objAnim2.Visibility = ObjectVisibility.RenderAndCastShadow; //2038
                    }
                } //2039
                // For an own unit still under construction only the body is hidden; weapons and
                // animated parts keep whatever visibility earlier calls gave them.
                if (this.Player == OurMain.CurrentPlayer && CompletionPercent < 100) 
                {
                    obj.Visibility = ObjectVisibility.None; //2041
                }

                // IsInFog is reset to true at the top of every pass, so its value after the loop
                // comes from the pass that breaks or, without a break, from the last pass; with an
                // empty Units array the loop does not run and IsInFog keeps its previous value.
                for (i = 0; i < OurMain.Units.Length; i++) //2043
                {
                    IsInFog = true; //2044
                    // Own non-neutral units end every pass out of fog; the enemy test below needs
                    // a different player, so such a unit never breaks early.
                    if (this.Player == OurMain.CurrentPlayer && UnitData.Behavior != UnitBehavior.Neutral) 
                    { 
                        IsInFog = false; //2045
                    }
                    if (UnitData.Behavior == UnitBehavior.Neutral) //2046
                    {
                        // Distances are measured in steps of 64 world units against the viewer's
                        // ViewRange divided by 3.25: units 640 apart give 10, so a viewer with
                        // ViewRange 39 (reach 12) sees the unit and one with ViewRange 26 (reach
                        // 8) does not. Only non-neutral units of the current player count as
                        // viewers.
                        if (OurMain.Units[i] != null && OurMain.Units[i].Player == OurMain.CurrentPlayer && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && Utility.Distance(RealPos / 64, OurMain.Units[i].RealPos / 64) <= OurMain.Units[i].ViewRange / 3.25f) 
                        {
                            IsInFog = false;
                            break;
                        }
                    }
                    // A non-neutral unit of another player is revealed by the first current-player
                    // unit in range; when complete all parts are shown, otherwise body and
                    // animated parts are hidden with weapons left untouched, and the scan stops
                    // there.
                    if (UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[i] != null && OurMain.Units[i].Player != this.Player && OurMain.Units[i].Player == OurMain.CurrentPlayer && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && Utility.Distance(RealPos / 64, OurMain.Units[i].RealPos / 64) <= OurMain.Units[i].ViewRange / 3.25f) 
                    {
                        IsInFog = false; //2047
                        if(CompletionPercent == 100) {
                            obj.Visibility = ObjectVisibility.RenderAndCastShadow; //2049
                            if (objAnim1 != null) 
                            { 
                                objAnim1.Visibility = ObjectVisibility.RenderAndCastShadow; //2050
                            }
                            if (objAnim2 != null)
                            {
                                objAnim2.Visibility = ObjectVisibility.RenderAndCastShadow; //2051
                            }
                            if (WepObj != null && WepObj[0] != null) 
                            { 
                                WepObj[0].Visibility = ObjectVisibility.RenderAndCastShadow; //2052
                            }
                            if (WepObj != null && WepObj.Length > 1 && WepObj[1] != null) 
                            { 
                                WepObj[1].Visibility = ObjectVisibility.RenderAndCastShadow; //2053
                            }
                        }
                        if (CompletionPercent < 100) {
                            obj.Visibility = ObjectVisibility.None; //2055
                            if (objAnim1 != null) 
                            { 
                                objAnim1.Visibility = ObjectVisibility.None; //2056
                            }
                            if (objAnim2 != null)
                            {
                                objAnim2.Visibility = ObjectVisibility.None; //2057
                            }
                        }
                        break;
                    }
                } //2059

                // With SeeAllProduced set, finished producing units of other players leave the fog
                // and show their body even if the scan hid them; their other parts are not changed
                // here.
                if (this.Player != OurMain.CurrentPlayer && UnitData.CanProduce == true && OurMain.GUI.SeeAllProduced == true && CompletionPercent == 100) 
                {
                    obj.Visibility = ObjectVisibility.RenderAndCastShadow; //2061
                    IsInFog = false; //2062
                }
                // PosX and PosZ are recomputed only near the end of this method, so this revealer
                // test uses the grid cell from the previous call.
                if (OurMain.TerrainHnd.RevHnd.IsPosNearARevealer(PosX, PosZ) == true) {
                    IsInFog = false; //2063
                    if(CompletionPercent == 100) {
                        obj.Visibility = ObjectVisibility.RenderAndCastShadow; //2064
                        if (objAnim1 != null)
                        {
                            objAnim1.Visibility = ObjectVisibility.RenderAndCastShadow; //2065
                        }
                        if (objAnim2 != null)
                        {
                            objAnim2.Visibility = ObjectVisibility.RenderAndCastShadow; //2066
                        }
                        if (WepObj != null && WepObj[0] != null) 
                        { 
                            WepObj[0].Visibility = ObjectVisibility.RenderAndCastShadow; //2067
                        }
                        if (WepObj != null && WepObj.Length > 1 && WepObj[1] != null) 
                        { 
                            WepObj[1].Visibility = ObjectVisibility.RenderAndCastShadow; //2068
                        }
                    }
                }
                // A unit hidden in fog cannot stay selected, and every entry of objl is hidden
                // along with it.
                if (IsInFog == true) //2072
                {
                    Selected = false; //2073
                }
                if (IsInFog == true && objl != null) 
                {
                    for (ii = 0; ii < objl.Length; ii++) //2075
                    {
                        objl[ii].Visibility = ObjectVisibility.None; //2076
                    }
                } //2077
            } //2078
            // Without grey fog no unit is ever in fog, and parts are shown or hidden purely by
            // CompletionPercent, whatever the owner.
            if (OurMain.EnableGreyFog == false) 
            {
                IsInFog = false; //2080
                if(CompletionPercent == 100) {
                    obj.Visibility = ObjectVisibility.RenderAndCastShadow; //2081
                    if (WepObj != null && WepObj[0] != null) 
                    { 
                        WepObj[0].Visibility = ObjectVisibility.RenderAndCastShadow; //2082
                    }
                    if (WepObj != null && WepObj.Length > 1 && WepObj[1] != null) 
                    { 
                        WepObj[1].Visibility = ObjectVisibility.RenderAndCastShadow; //2083
                    }
                    if (objAnim1 != null) 
                    { 
                        objAnim1.Visibility = ObjectVisibility.RenderAndCastShadow; //2084
                    }
                    if (objAnim2 != null) 
                    { 
                        objAnim2.Visibility = ObjectVisibility.RenderAndCastShadow; //2085
                    }
                }
                if (CompletionPercent < 100) {
                    obj.Visibility = ObjectVisibility.None; //2087
                }
            } //2095

            // Part animations advance only while currentContainmentType is not Disjoint and Player
            // is not flagged in PlayerUnpowered; otherwise the angles and objAnim World matrices
            // stay at their last values and the motion resumes from there.
            if (currentContainmentType != ContainmentType.Disjoint && OurMain.modelEffects.PlayerUnpowered[Player] == false) //2096
            {
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && CompletionPercent == 100) //2123
                {
                    // One full turn of objAnim1 takes 720 calls at 0.5 degrees each; the reset to
                    // 0 keeps the angle between 0 and 360.
                    AnimRotation1 = AnimRotation1 + 0.5f; //2124
                    if (AnimRotation1 >= 360) { AnimRotation1 = 0; } //2125

                    // The part is scaled, tilted by RadianRotationX, shifted so the pivot from
                    // transforms[0] (scaled the same way) sits at the origin, spun, shifted back
                    // and placed at RealPos; this part ignores the unit heading, unlike objAnim2
                    // below.
                    objAnim1.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationX(RadianRotationX) * Matrix.CreateTranslation(-transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(MathHelper.ToRadians(AnimRotation1)) * Matrix.CreateTranslation(transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateTranslation(RealPos) * Matrix.CreateTranslation(new Vector3(0, 0, 0));

                    // objAnim2 turns the other way at 0.25 degrees per call, 1440 calls per turn,
                    // wrapping from 0 back to 360.
                    AnimRotation2 -= 0.25f; //2127
                    if (AnimRotation2 <= 0) { AnimRotation2 = 360; } //2128

                    // objAnim2 spins about Z around the pivot from transforms2[0] and is then
                    // turned by the unit heading RadianRotationY before it is placed.
                    objAnim2.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationX(RadianRotationX) * Matrix.CreateTranslation(-transforms2[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationZ(MathHelper.ToRadians(AnimRotation2)) * Matrix.CreateTranslation(transforms2[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(RadianRotationY) * Matrix.CreateTranslation(RealPos) * Matrix.CreateTranslation(new Vector3(0, 0, 0));
                } //2129

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory && CompletionPercent == 100) //2131
                {
                    // AnimRotation1 swings between near 0 and near 280 with AnimSwitch as the
                    // direction flag. Each call closes 0.5% of the remaining gap, e.g. from 0 the
                    // first step gives 1.4, so the target is approached but never reached; hence
                    // the flip at 270, about 665 calls from 0.
                    if (AnimSwitch == false && AnimRotation1 < 280) //2133
                    {
                        Vector2 current = new Vector2(AnimRotation1, 0);
                        Vector2 desired = new Vector2(280, 0);
                        Vector2 lerp = Vector2.Lerp(current, desired, 0.005f);
                        AnimRotation1 = lerp.X;

                        if (AnimRotation1 >= 270) { AnimSwitch = true; }
                    }
                    // On the call where the branch above flips AnimSwitch, this branch runs too
                    // and at once takes one step back; the way down from about 270 to 10 takes
                    // roughly 660 calls.
                    if (AnimSwitch == true && AnimRotation1 > 0) //2135
                    {
                        Vector2 current = new Vector2(AnimRotation1, 0);
                        Vector2 desired = new Vector2(0, 0);
                        Vector2 lerp = Vector2.Lerp(current, desired, 0.005f);
                        AnimRotation1 = lerp.X;

                        if (AnimRotation1 <= 10) { AnimSwitch = false; }
                    }
                    // Same pivot rotation as the mine part, followed by a fixed world offset of
                    // (146, 0, -15) after RealPos, so the part does not follow the unit heading.
                    objAnim1.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationX(RadianRotationX) * Matrix.CreateTranslation(-transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(MathHelper.ToRadians(AnimRotation1)) * Matrix.CreateTranslation(transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateTranslation(RealPos) * Matrix.CreateTranslation(new Vector3(146, 0, -15));
                } //2137

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center && CompletionPercent == 100) //2139
                {
                    // The turret part uses the same gap-closing step at 0.4% per call: it climbs
                    // toward 360 and flips at 350, then falls toward 195 and flips at 205, so
                    // after the first climb it swings between about 205 and 350 degrees.
                    if (AnimSwitch == false && AnimRotation1 < 360) //2141
                    {
                        Vector2 current = new Vector2(AnimRotation1, 0);
                        Vector2 desired = new Vector2(360, 0);
                        Vector2 lerp = Vector2.Lerp(current, desired, 0.004f);
                        AnimRotation1 = lerp.X;

                        if (AnimRotation1 >= 350) { AnimSwitch = true; }
                    }
                    if (AnimSwitch == true && AnimRotation1 > 195) //2143
                    {
                        Vector2 current = new Vector2(AnimRotation1, 0);
                        Vector2 desired = new Vector2(195, 0);
                        Vector2 lerp = Vector2.Lerp(current, desired, 0.004f);
                        AnimRotation1 = lerp.X;

                        if (AnimRotation1 <= 205) { AnimSwitch = false; }
                    }
                    objAnim1.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationX(RadianRotationX) * Matrix.CreateTranslation(-transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(MathHelper.ToRadians(AnimRotation1)) * Matrix.CreateTranslation(transforms[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateTranslation(RealPos);

                    // At 0.35 degrees per call, objAnim2 needs about 1029 calls per full turn.
                    AnimRotation2 -= 0.35f; //2145
                    if (AnimRotation2 <= 0) { AnimRotation2 = 360; } //2146

                    objAnim2.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationX(RadianRotationX) * Matrix.CreateTranslation(-transforms2[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(MathHelper.ToRadians(AnimRotation2)) * Matrix.CreateTranslation(transforms2[0].Translation * (float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(RadianRotationY) * Matrix.CreateTranslation(RealPos) * Matrix.CreateTranslation(new Vector3(0, 0, 0));
                } //2147
            } //2148

            // Stationary units rebuild World through CalculateWorldForStatic on every call, while
            // moving units below rebuild it only when Moved is set or the heading has not yet
            // reached TargetRotation.
            if (UnitData.Behavior == UnitBehavior.Stationary) { CalculateWorldForStatic(); } //2151
            
            if (UnitData.Behavior != UnitBehavior.Stationary && UnitData.Behavior != UnitBehavior.Neutral) 
            { 
                if (Moved == true || TargetRotation != Rotation) //2158
                {
                    Vector3 modPos = RealPos; //2159
                    if(UnitData.Behavior == UnitBehavior.Airborne) {
                        // The bob is a sine of total game time scaled by RandomFloatingMultiplier,
                        // ranging between -1.5 and 1.5; it is added to a copy of RealPos so the
                        // stored position and the altitude floor stay untouched.
                        AirborneFloat = (float)System.Math.Sin(gameTime.TotalGameTime.TotalMilliseconds * RandomFloatingMultiplier) * 1.5f; //2160
                        modPos.Y += AirborneFloat;
                    } //2163
                    CalculateWorldForDynamic(modPos); //2165
                }

                // Animated units attach each weapon to a hand bone of AnimControl: index 1 uses
                // the right finger bone and every other index the left one.
                if (UnitData.Behavior != UnitBehavior.Airborne && IsInFog == false && UnitData.Animated == true && Weapons.Length > 0)
                {
                    for (int wp = 0; wp < Weapons.Length; wp++) //2167
                    {
                        if (Weapons[wp] != null && WepObj != null && WepObj[wp] != null)
                        {
                            WepObj[wp].Visibility = ObjectVisibility.RenderAndCastShadow; //2168

                            string findBone = "Bip01_L_Finger0"; //2169
                            if (wp == 1) //2170
                            {
                                findBone = "Bip01_R_Finger0"; //2171
                            } //2172
                            // The weapon is offset by WepTransform, then scaled by 0.05 (so the
                            // offset shrinks too), turned by RadianTwoSeventy about Z and Y,
                            // carried by the bone's absolute transform and finally by the unit's
                            // World.
                            WepObj[wp].World = Matrix.CreateTranslation(UnitData.WepTransform) * Matrix.CreateScale(0.05f) * Matrix.CreateRotationZ(RadianTwoSeventy) * Matrix.CreateRotationY(RadianTwoSeventy) * AnimControl.GetBoneAbsoluteTransform(findBone) * World; //2173
                        }
                    } //2185
                }

                // Non-animated, non-tank ground units place weapons at a point on the body:
                // WepTransform for index 0 and WepTransform2 for index 1 are carried through
                // World, and any higher index stays at the origin.
                if (UnitData.Behavior != UnitBehavior.Airborne && IsInFog == false && UnitData.Animated == false && UnitData.IsTankModel == false && Weapons.Length > 0) 
                {
                    for (int wp = 0; wp < Weapons.Length; wp++) //2176
                    {
                        if (Weapons[wp] != null && WepObj != null && WepObj[wp] != null)
                        {
                            WepObj[wp].Visibility = ObjectVisibility.RenderAndCastShadow; //2177
                            Vector3 wepVector = Vector3.Zero; //2186

                            if (wp == 0)
                            { //2178
                                wepVector = Vector3.Transform(UnitData.WepTransform, World); //2179
                            }

                            if (wp == 1)
                            { //2178
                                wepVector = Vector3.Transform(UnitData.WepTransform2, World); //2179
                            }

                            // The weapon is scaled by 18, flipped by π about Z, faced with the
                            // unmodified heading and moved to that point, so RotateModifier turns
                            // the body but not the weapon.
                            WepObj[wp].World = Matrix.CreateScale(18f) * Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateRotationY(RadianUnmodifiedRotationY) * Matrix.CreateTranslation(wepVector); //2180
                        }
                    } //2185
                }
            }

            // Airborne weapons are placed whether or not the unit is in fog; fog only decides
            // whether their visibility is switched on here, and they are scaled by 10 instead of
            // 18.
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                if (WepObj != null)
                {
                    for (int wep = 0; wep < Weapons.Length; wep++) //2220
                    {
                        if (Weapons[wep] != null && WepObj[wep] != null)
                        {
                            if (IsInFog == false)
                            {
                                WepObj[wep].Visibility = ObjectVisibility.RenderAndCastShadow; //2221
                            }

                            Vector3 wepVector = Vector3.Zero;

                            if (wep == 0) //2223
                            {
                                wepVector = Vector3.Transform(UnitData.WepTransform, World);
                            }
                            if (wep == 1) //2224
                            {
                                wepVector = Vector3.Transform(UnitData.WepTransform2, World);
                            }
                            WepObj[wep].World = Matrix.CreateScale(10f) * Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateRotationY(RadianUnmodifiedRotationY) * Matrix.CreateTranslation(wepVector);
                        }
                    }
                } //2233
            }

            // Grid cell from world position; Math.Round rounds halves to even, so with a
            // GridSpacing of 64 an X of 150 gives 2.34 → 2, 96 gives 1.5 → 2 and 160 gives 2.5 →
            // 2.
            PosX = (int)Math.Round((double)((RealPos.X) / GridSpacing)); //2234
            PosZ = (int)Math.Round((double)((RealPos.Z) / GridSpacing)); //2235

                // For NonAnimated models obj takes the rebuilt World only under the same condition
                // that triggers CalculateWorldForDynamic.
                if (NonAnimated == true) //2239
                {
                    if (Moved == true || TargetRotation != Rotation) //2240
                    {
                        obj.World = World; //2242
                    } //2243
                } 

            // Tank head and tire copy obj.Visibility, so this block must stay after the fog
            // stages; the tire always follows World.
            if (UnitData.IsTankModel == true)
            {
                TankHead.Visibility = obj.Visibility;
                TankTire.Visibility = obj.Visibility;
                TankTire.World = World;
                // While ResetHeadRot is false, a moving tank with a valid target snaps
                // HeadRotation to the hull; with no target, RotateModelForAttack is called with
                // TargetHeadRotation set to the hull heading, and once HeadRotation is within 5
                // degrees of Rotation (e.g. 93 against 90) the head is locked.
                if (ResetHeadRot == false)
                {
                    if (Moving == true && TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null)
                    {
                        HeadRotation = Rotation;
                    }
                    if (TargetID == -1 || TargetID > OurMain.Units.Length)
                    {
                        TargetHeadRotation = Rotation;
                        RotateModelForAttack(UnitData.RotateSpeed, nTime);
                        if (Math.Abs(HeadRotation - Rotation) < 5)
                        {
                            ResetHeadRot = true;
                        }
                    }
                }
                // A locked head follows the hull until a valid target exists while the tank stands
                // still, which unlocks it again.
                if (ResetHeadRot == true)
                {
                    HeadRotation = Rotation;
                    if (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && Moving == false)
                    {
                        ResetHeadRot = false;
                    }
                }
                if (IsInFog == false)
                {
                    // The Vanguard head sits at WepTransform carried through World; unlocked it
                    // yaws by HeadRotation plus RotateModifier, locked by the hull's
                    // RadianRotationY.
                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard)
                    {
                        Vector3 vec = Vector3.Transform(UnitData.WepTransform, World);
                        float headYRot = RadianRotationY;
                        if (ResetHeadRot == false)
                        {
                            headYRot = MathHelper.ToRadians(HeadRotation + (float)UnitData.RotateModifier);
                        }
                        TankHead.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(headYRot) * Matrix.CreateTranslation(vec); //2286
                    }
                    // With exactly one weapon, the weapon sits 10 units above the transformed
                    // WepTransform point and the head at that point; unlocked, the weapon yaws by
                    // HeadRotation alone while the head adds RotateModifier. For a one-weapon
                    // Vanguard this TankHead.World replaces the one set above.
                    if (Weapons.Length == 1)
                    {
                        int wp = 0;
                        if (Weapons[wp] != null && WepObj != null && WepObj[wp] != null)
                        {
                            WepObj[wp].Visibility = ObjectVisibility.RenderAndCastShadow; //2225
                            Vector3 wepVector = Vector3.Transform(UnitData.WepTransform, World);

                            float wepYRot = RadianUnmodifiedRotationY;
                            float headYRot = RadianRotationY;
                            if (ResetHeadRot == false)
                            {
                                wepYRot = MathHelper.ToRadians(HeadRotation);
                                headYRot = MathHelper.ToRadians(HeadRotation + (float)UnitData.RotateModifier);
                            }

                            float xWep = wepVector.X; //2226
                            float yWep = wepVector.Y + 10f; //2227
                            float zWep = wepVector.Z; //2228
                            WepObj[wp].World = Matrix.CreateScale(18f) * Matrix.CreateRotationZ(MathHelper.Pi) * Matrix.CreateRotationY(wepYRot) * Matrix.CreateTranslation(new Vector3(xWep, yWep, zWep)); //2229
                            TankHead.World = Matrix.CreateScale((float)UnitData.UnitSize * UnitData.ModelScale) * Matrix.CreateRotationY(headYRot) * Matrix.CreateTranslation(wepVector); //2286
                        }
                    }
                }

                // ResetEffect records which tire swap is due, so a moving tank switches every tire
                // mesh to DynamicTireEffect once, and stopping or WaitTillItClearsUp switches them
                // back to StaticTireEffect once, rather than on every call.
                if (Moving == true && WaitTillItClearsUp == false && ResetEffect == true)
                {
                    for (int i2 = 0; i2 < TankTire.RenderableMeshes.Count; i2++)
                    {
                        RenderableMesh mesh = TankTire.RenderableMeshes[i2];
                        mesh.Effect = OurMain.modelEffects.DynamicTireEffect;
                    }
                    ResetEffect = false;
                }
                if(Moving == false || WaitTillItClearsUp == true)
                {
                    if (ResetEffect == false)
                    {
                        ResetEffect = true;
                        for (int bc = 0; bc < TankTire.RenderableMeshes.Count; bc++)
                        {
                            RenderableMesh mesh = TankTire.RenderableMeshes[bc];
                            mesh.Effect = OurMain.modelEffects.StaticTireEffect;
                        }
                    }
                }
            }

            // selPos is taken last, after the airborne floor, so it tracks the final RealPos
            // lifted by 0.1.
            selPos = RealPos; //17
            selPos.Y += 0.1f; //18
        }//1603
    }
} //2500
