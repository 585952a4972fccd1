/*
 * Shows an animated 3D preview of a unit with its weapons in a small holographic panel, lets the
 * player choose a weapon by clicking a button or pressing its hotkey, and queues the unit with
 * that weapon at the selected unit. LoadContent runs its heavy setup once: it builds a hidden
 * scene object for every equippable unit type and a left and right copy of every manually
 * equippable weapon, and submits them all to the shared scene. DisplayProduceableUnit shows one
 * unit with a default loadout and sets Displaying. Update then moves the camera, advances
 * animation, attaches weapons and reads input, RenderUnit draws the scene into a 256 by 256
 * target, and DrawEquipWnd shows that target through the holo shader with the cost, buttons and
 * tooltips. Button slots 0 to 7 stand for weapon types 1 to 8 and slot 13 for weapon type 0, and
 * the byte b fades the panel in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SgMotion;
using SgMotion.Controllers;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Effects.Forward;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

using Meridian___New_World.Engine.Screens.Menu;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Game component that owns the equip preview. Arrays indexed by unit type or weapon type are
    /// sized from TypeCollections in LoadContent. The button, tooltip and hotkey arrays have 14
    /// slots, where slot i below 13 means weapon type i + 1 and slot 13 means weapon type 0.
    /// </summary>
    public class EquipWindow : DrawableGameComponent
    {
        /// <summary>
        /// One entry per unit type, set only for animated types; the others stay null, and Update
        /// checks for null before using an entry.
        /// </summary>
        SgMotion.Controllers.AnimationController[] AnimControl;
        /// <summary>
        /// Clip each animated unit plays, set to idle1 in LoadContent and not changed anywhere in
        /// this class.
        /// </summary>
        private string[] activeAnimationClip;

        /// <summary>
        /// Key per button slot, copied from the weapon type that slot stands for; slots 8 to 12
        /// keep the enum default.
        /// </summary>
        private Keys[] Hotkeys;
        
        private SkinnedModel[] AnimUnitModel;
        /// <summary>
        /// Weapon models are indexed by weapon type and loaded only for manually equippable
        /// weapons, so other entries stay null.
        /// </summary>
        private Model[] UnitModel, WeaponModel;

        /// <summary>
        /// One scene object per unit type, created only when NoEquip is false and Behavior is not
        /// None; every loop that touches this array repeats that same test so it never reaches a
        /// null entry.
        /// </summary>
        private SceneObject[] DisplaySceneObject;
        /// <summary>
        /// Two copies of each equippable weapon let a two-slot unit show a different weapon on each
        /// side. A null entry in the left array marks a weapon with no scene object, and loops use
        /// that one check to skip both arrays.
        /// </summary>
        private SceneObject[] WeaponObjectLeft, WeaponObjectRight;

        /// <summary>
        /// Mirrors TypeCollections.UnitTypes for equippable types and stays null for the rest;
        /// weapon placement in Update reads WepTransform and WepTransform2 from here.
        /// </summary>
        private Elements.UnitType[] UnitData;

        /// <summary>
        /// Unit type passed to the last DisplayProduceableUnit call, even when it was out of range;
        /// the button code reads its Behavior and Unit_Identifier to decide whether slot 13 is
        /// offered.
        /// </summary>
        public int CurrentlyDisplayed;

        /// <summary>
        /// Button rectangles stored as X, Y, width and height. An all-zero entry means the slot has
        /// no button, which is how slots 8 to 12 are skipped in both Update and DrawEquipWnd.
        /// </summary>
        private Vector4[] Btns;
        /// <summary>
        /// Running time in seconds, fed to the holo shader's Timer parameter every Update.
        /// </summary>
        private float m_Timer;

        // Effects/Textures for HoloScreen

        Effect ScreenEffect;

        /// <summary>
        /// Noise textures for the holo shader; DrawEquipWnd picks one by CurrentPlayer, 1 to 4 in
        /// the order B, G, R, Y.
        /// </summary>
        private Texture2D NoiseMap_B;
        private Texture2D NoiseMap_G;
        private Texture2D NoiseMap_R;
        private Texture2D NoiseMap_Y;
        private Texture2D PanelPaint;
        private Texture2D Highlight, SelTex;
        /// <summary>
        /// Four-entry arrays read as [CurrentPlayer - 1], so the player number must be 1 to 4
        /// whenever the panel is drawn.
        /// </summary>
        private Texture2D[] TooltipWnd, Btn_Lit, Btn_Sel;
        public Texture2D[] TooltipWndHoriz, WeaponTex, Btn;

        /// <summary>
        /// Tooltip text per button slot, filled by LoadUpToolTips. A Special entry one character
        /// long or shorter is measured but not drawn.
        /// </summary>
        private string[] Tooltips, ExtraText, ExtraText_2, Special;
        /// <summary>
        /// Colour of the Special line; only slots 3, 4, 6 and 7 are given one, and the rest keep
        /// the default.
        /// </summary>
        private Color[] SpecialColor;

        SpriteFont smallFont;

        /// <summary>
        /// World matrix per unit type, computed once in LoadContent; Update builds weapon placement
        /// on top of the shown unit's entry.
        /// </summary>
        Matrix[] World;
        /// <summary>
        /// Target the preview scene is rendered into. DisposeOfRT sets it to null and CreateRT
        /// builds a new one.
        /// </summary>
        private RenderTargetHelper EquipRender;

        /// <summary>
        /// Guards one-time allocation and scene submission, so a repeated LoadContent only reloads
        /// textures into the existing arrays.
        /// </summary>
        private bool LoadedContent = false;

        /// <summary>
        /// Input from the previous Update, compared with the current state so a button or key acts
        /// only on the frame it goes down.
        /// </summary>
        MouseState oldMS;
        KeyboardState oldKbState;

        // Equip Camera and Path
        public Camera Cam;
        /// <summary>
        /// Camera path the preview camera follows; Update clears and rebuilds it from
        /// SetEquipCamPath whenever it reaches its last point.
        /// </summary>
        public Path path;

        /// <summary>
        /// Weapon type to ring with the animated halo, using weapon type numbering (0 for slot 13,
        /// i + 1 for slot i); -1 draws no halo.
        /// </summary>
        public int MarkedWep = -1;

        /// <summary>
        /// Fade level from 0 to 255, used as alpha for the panel; DisplayProduceableUnit resets it
        /// to 0 so every new display fades in.
        /// </summary>
        private byte b = 0;

        /// <summary>
        /// Frame buffers for the 256 by 256 preview scene, registered with the scene's resource
        /// manager in LoadContent.
        /// </summary>
        FrameBuffers EquipFB;

        /// <summary>
        /// Weapon types currently previewed on each side. They feed the cost shown in the panel,
        /// the selected-button overlay and the queued production item.
        /// </summary>
        int LeftWep, RightWep;

        public SceneEnvironment Env;

        /// <summary>
        /// 270 and 225 degrees in radians, computed once and reused to orient units and weapons.
        /// </summary>
        private float RadianTwoSeventy, RadianTwoTwentyFive;
        private Main OurMain;
        /// <summary>
        /// True while the preview is active. Update only advances the scene and reads input while
        /// it is set, and once it is cleared Draw keeps drawing until the fade reaches 0.
        /// </summary>
        public bool Displaying = false;
        /// <summary>
        /// Index of the unit actually shown. It is updated only for an in-range UnitType, so it can
        /// differ from CurrentlyDisplayed.
        /// </summary>
        private int DisplayedUnit;
        /// <summary>
        /// Player whose materials were last applied by PlayerChange; starting at 0 means the first
        /// call applies them for any player from 1 up.
        /// </summary>
        private int LastPlayer = 0;

        /// <summary>
        /// Frame of the 64-frame halo animation, stepped once per Update whether or not the panel
        /// is shown.
        /// </summary>
        private int sqrCurrentFrame;

        /// <summary>
        /// Button slots whose weapons are blocked regardless of research; HasTech checks this list
        /// before anything else.
        /// </summary>
        private List<int> Restricted;

        // constructor
        public EquipWindow(Game game, Main aMain) : base(game)
        {
            // Shared game object used for players, units, strings, scene, audio and the GUI
            // throughout this class.
            OurMain = aMain;
        }

        // PlayerChange
        // Helper function for Player Changes
        public void PlayerChange()
        {
            // Does nothing unless the player changed since the last call, so calling it on every
            // display costs little; LastPlayer is updated at the end.
            if (OurMain.CurrentPlayer != LastPlayer)
            {
                // if necessary, change equip scene object materials
                int MatSet = 13;
                // Each material set starts at its player 1 index and rises by one per player, so
                // player 3 uses 15, 66, 81, 89 and 112. Player numbers other than 2 to 4 keep the
                // player 1 values.
                if (OurMain.CurrentPlayer == 2)
                    MatSet = 14;
                if (OurMain.CurrentPlayer == 3)
                    MatSet = 15;
                if (OurMain.CurrentPlayer == 4)
                    MatSet = 16;
                int MatSetT = 64;
                if (OurMain.CurrentPlayer == 2)
                    MatSetT = 65;
                if (OurMain.CurrentPlayer == 3)
                    MatSetT = 66;
                if (OurMain.CurrentPlayer == 4)
                    MatSetT = 67;
                int MatSetF = 79;
                if (OurMain.CurrentPlayer == 2)
                    MatSetF = 80;
                if (OurMain.CurrentPlayer == 3)
                    MatSetF = 81;
                if (OurMain.CurrentPlayer == 4)
                    MatSetF = 82;
                int MatSetH = 87;
                if (OurMain.CurrentPlayer == 2)
                    MatSetH = 88;
                if (OurMain.CurrentPlayer == 3)
                    MatSetH = 89;
                if (OurMain.CurrentPlayer == 4)
                    MatSetH = 90;
                int MatSetM = 110;
                if (OurMain.CurrentPlayer == 2)
                    MatSetM = 111;
                if (OurMain.CurrentPlayer == 3)
                    MatSetM = 112;
                if (OurMain.CurrentPlayer == 4)
                    MatSetM = 113;
                // Weapons use MatSet + 4, so player 2's weapons get LEffects[18]. Only manually
                // equippable weapons have scene objects, which matches the test LoadContent used
                // to create them.
                for (int i = 0; i < Engine.Elements.TypeCollections.WeaponTypes.Length; i++)
                {
                    if (Engine.Elements.TypeCollections.WeaponTypes[i].ManuallyEquippable)
                    {
                        for (int j = 0; j < WeaponObjectLeft[i].RenderableMeshes.Count; j++)
                        {
                            RenderableMesh MESH = WeaponObjectLeft[i].RenderableMeshes[j];
                            MESH.Effect = OurMain.modelEffects.LEffects[MatSet + 4];
                        }
                        for (int j = 0; j < WeaponObjectRight[i].RenderableMeshes.Count; j++)
                        {
                            RenderableMesh MESH = WeaponObjectRight[i].RenderableMeshes[j];
                            MESH.Effect = OurMain.modelEffects.LEffects[MatSet + 4];
                        }
                    }
                }

                // Units get their material by kind: animated units use MatSet, non-animated tank
                // models MatSetT, and Fighter, Heavy_Fighter and Manticore their own sets. The
                // checks are independent, so a type that matches several is left with the last set
                // applied.
                for (int i = 0; i < Engine.Elements.TypeCollections.UnitTypes.Length; i++)
                {
                    if (Engine.Elements.TypeCollections.UnitTypes[i].NoEquip == false && Engine.Elements.TypeCollections.UnitTypes[i].Behavior != Engine.Elements.UnitBehavior.None)
                    {
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Animated)
                        {
                            for (int j = 0; j < DisplaySceneObject[i].RenderableMeshes.Count; j++)
                            {
                                RenderableMesh MESH = DisplaySceneObject[i].RenderableMeshes[j];
                                MESH.Effect = OurMain.modelEffects.LEffects[MatSet];
                            }
                        }
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Animated == false && Engine.Elements.TypeCollections.UnitTypes[i].IsTankModel == true)
                        {
                            for (int j = 0; j < DisplaySceneObject[i].RenderableMeshes.Count; j++)
                            {
                                RenderableMesh MESH = DisplaySceneObject[i].RenderableMeshes[j];
                                MESH.Effect = OurMain.modelEffects.LEffects[MatSetT];
                            }
                        }
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Fighter)
                        {
                            for (int j = 0; j < DisplaySceneObject[i].RenderableMeshes.Count; j++)
                            {
                                RenderableMesh MESH = DisplaySceneObject[i].RenderableMeshes[j];
                                MESH.Effect = OurMain.modelEffects.LEffects[MatSetF];
                            }
                        }
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Heavy_Fighter)
                        {
                            for (int j = 0; j < DisplaySceneObject[i].RenderableMeshes.Count; j++)
                            {
                                RenderableMesh MESH = DisplaySceneObject[i].RenderableMeshes[j];
                                MESH.Effect = OurMain.modelEffects.LEffects[MatSetH];
                            }
                        }
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore)
                        {
                            for (int j = 0; j < DisplaySceneObject[i].RenderableMeshes.Count; j++)
                            {
                                RenderableMesh MESH = DisplaySceneObject[i].RenderableMeshes[j];
                                MESH.Effect = OurMain.modelEffects.LEffects[MatSetM];
                            }
                        }
                    }
                }

                // Recorded only after every material is reassigned, so the next call with the same
                // player returns at once.
                LastPlayer = OurMain.CurrentPlayer;
            }
        }

        // ConvertFireRateToString(Rate)
        // Converts an attack rate to a string
        //
        // Parameters
        // Rate : Attack rate to convert to string
        // <<RETURN>> : string equivalent of the attack rate
        private string ConvertFireRateToString(Engine.Elements.AttackRate Rate)
        {
            // Maps each attack rate to its localized name by checking one value at a time; a value
            // not listed returns the literal text Error. instead of a localized string.
            if (Rate == Engine.Elements.AttackRate.ar_Continuous)
                return OurMain.Strings.GetString("Continuous");
            if (Rate == Engine.Elements.AttackRate.ar_Quick)
                return OurMain.Strings.GetString("Quick");
            if (Rate == Engine.Elements.AttackRate.ar_Medium)
                return OurMain.Strings.GetString("Medium");
            if (Rate == Engine.Elements.AttackRate.ar_Slow)
                return OurMain.Strings.GetString("Slow");
            if (Rate == Engine.Elements.AttackRate.ar_VerySlow)
                return OurMain.Strings.GetString("VerySlow");
            return "Error.";
        }

        // LoadUpToolTips
        // Loads up tooltips based on strings from localization
        public void LoadUpToolTips()
        {
            // miningtool
            Tooltips[13] = OurMain.Strings.GetString("Mining_Tool");
            // Slot 13 describes weapon type 0, and slots 0 to 7 below describe weapon types 1 to
            // 8. The arrays are allocated in LoadContent, so this must run after it. A dash in
            // Special is one character long and is skipped when drawing.
            Special[13] = "-";
            // Cost, DPS and bonus lines go into ExtraText_2, which DrawEquipWnd draws in white
            // under the name and special line. Range, target type and hotkey go into ExtraText,
            // drawn below it in the player's colour.
            ExtraText_2[13] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[0].EquipCost.ToString();
            // The hotkey letters in these strings are fixed text. The keys actually tested come
            // from each weapon type's Hotkey through the Hotkeys array, so changing one does not
            // change the other.
            ExtraText[13] = OurMain.Strings.GetString("Range") + ": 1" +
                "\n" + OurMain.Strings.GetString("Target_Type") + ": " + OurMain.Strings.GetString("Shardium") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": Q]";

            Tooltips[0] = OurMain.Strings.GetString("Laser_Cannon");
            Special[0] = "-";
            ExtraText_2[0] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[1].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[1].DPS.ToString();
            ExtraText[0] = OurMain.Strings.GetString("Range") + ": " + Engine.Elements.TypeCollections.WeaponTypes[1].AttackRange.ToString() +
                "\n" + OurMain.Strings.GetString("Target_Type") + " " + OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": W]";

            Tooltips[1] = OurMain.Strings.GetString("Auto_Cannon");
            Special[1] = "-";
            ExtraText_2[1] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[2].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[2].DPS.ToString();
            // Appended with += after the cost and DPS lines, showing DPSBonus against the named
            // target class on a third line.
            ExtraText_2[1] += "\n" + OurMain.Strings.GetString("Strong_Against") + " " + OurMain.Strings.GetString("Target_I") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[2].DPSBonus.ToString();
            ExtraText[1] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[2].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + ": " +
                OurMain.Strings.GetString("Target_VI") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": A]";

            Tooltips[2] = OurMain.Strings.GetString("Ion_Cannon");
            Special[2] = "-";
            ExtraText_2[2] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[3].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[3].DPS.ToString();
            ExtraText_2[2] += "\n" + OurMain.Strings.GetString("Strong_Against") + " " + OurMain.Strings.GetString("Target_V") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[3].DPSBonus.ToString();
            ExtraText[2] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[3].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + ": " + 
                OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": E]";

            Tooltips[3] = OurMain.Strings.GetString("Rocket_Launcher");
            Special[3] = OurMain.Strings.GetString("Splash");
            ExtraText_2[3] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[4].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[4].DPS.ToString() +
            "\n" + OurMain.Strings.GetString("Strong_Against") + " " + OurMain.Strings.GetString("Target_A") + ": " +
                    Engine.Elements.TypeCollections.WeaponTypes[4].DPSBonus.ToString();
            ExtraText[3] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[4].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + ": " + 
                OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": R]";
            // Only slots with a visible special line get a colour, and it is applied to that line
            // alone.
            SpecialColor[3] = Color.Red;

            Tooltips[4] = OurMain.Strings.GetString("Plasma_Cannon");
            Special[4] = OurMain.Strings.GetString("Plasma");
            ExtraText_2[4] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[5].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[5].DPS.ToString();
            ExtraText_2[4] += "\n" + OurMain.Strings.GetString("Strong_Against") + " " + OurMain.Strings.GetString("Target_V") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[5].DPSBonus.ToString();
            ExtraText[4] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[5].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + ": " +
                OurMain.Strings.GetString("Target_VI") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": M]";
            SpecialColor[4] = Color.Green;

            Tooltips[5] = OurMain.Strings.GetString("Sniper_Laser");
            Special[5] = "-";
            ExtraText_2[5] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[6].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[6].DPS.ToString();
            ExtraText[5] = OurMain.Strings.GetString("Range") + ": " + 
                Engine.Elements.TypeCollections.WeaponTypes[6].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + " " + 
                OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": N]";

            Tooltips[6] = OurMain.Strings.GetString("Rail_Gun");
            Special[6] = OurMain.Strings.GetString("Splash");
            ExtraText_2[6] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[7].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[7].DPS.ToString();
            ExtraText[6] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[7].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + " " + 
                OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": G]";
            SpecialColor[6] = Color.Red;

            Tooltips[7] = OurMain.Strings.GetString("Charger_Cannon");
            Special[7] = OurMain.Strings.GetString("LifeSteal");
            ExtraText_2[7] = OurMain.Strings.GetString("Equip_Cost") + ": " + Engine.Elements.TypeCollections.WeaponTypes[8].EquipCost.ToString() +
                "\n" + OurMain.Strings.GetString("DPS") + ": " + Engine.Elements.TypeCollections.WeaponTypes[8].DPS.ToString();
            ExtraText[7] = OurMain.Strings.GetString("Range") + ": " +
                Engine.Elements.TypeCollections.WeaponTypes[8].AttackRange.ToString() + "\n" + OurMain.Strings.GetString("Target_Type") + " " + 
                OurMain.Strings.GetString("Target_All") + "\n[" + OurMain.Strings.GetString("Hotkey") + ": H]";
            SpecialColor[7] = Color.MediumPurple;
        }

        // SetEquipCamPath
        // sets the camera path
        private void SetEquipCamPath()
        {
            // Centre of the preview stage. LoadContent places every unit model relative to this
            // same point, so moving it means changing those translations too.
            Vector3 Look = new Vector3(4096.0f, 10472.0f, 4096.0f);

            // The camera sits 60 right, 50 up and 130 out from the stage centre and looks at a
            // point 40 above it, for example from (4156, 10522, 4226) toward (4096, 10512, 4096).
            Cam.LookAt(new Vector3(Look.X + 60.0f, Look.Y + 50.0f, Look.Z + 130.0f), new Vector3(Look.X, Look.Y + 40, Look.Z));
            path.AddKeyFrame(Cam);

            // The middle key frame differs from the others only by 0.1 in height, so the cubic
            // path produces an almost still camera between identical end points.
            Cam.LookAt(new Vector3(Look.X + 60.0f, Look.Y + 50.1f, Look.Z + 130.0f), new Vector3(Look.X, Look.Y + 40, Look.Z));
            path.AddKeyFrame(Cam);

            Cam.LookAt(new Vector3(Look.X + 60.0f, Look.Y + 50.0f, Look.Z + 130.0f), new Vector3(Look.X, Look.Y + 40, Look.Z));
            path.AddKeyFrame(Cam);

            // The path is built only after all three key frames are added; Update clears and calls
            // this method again each time the last point is reached.
            path.BuildPath(InterpolationType.Cubic);
        }

        // SetBtnPositions
        // sets the button animation
        public void SetBtnPositions()
        {
            int width, height, offset;

            width = GraphicsDevice.Viewport.Width;
            height = GraphicsDevice.Viewport.Height;

            // The offset lifts every button by 256 pixels from the bottom edge, or by 192 on
            // viewports narrower than 1280.
            offset = 256;
            if (width < 1280)
                offset = 192;

            // Slots 0 to 6 form a curved column whose right offsets run 226, 242, 251, 253, 251,
            // 242, 226. For example, at 1280 by 720, slot 0 is at (1054, 230) and slot 3 at (1027,
            // 326), each 32 by 32.
            Btns[0] = new Vector4(width - 226, height - offset - 234, 32, 32);
            Btns[1] = new Vector4(width - 242, height - offset - 204, 32, 32);
            Btns[2] = new Vector4(width - 251, height - offset - 171, 32, 32);
            Btns[3] = new Vector4(width - 253, height - offset - 138, 32, 32);
            Btns[4] = new Vector4(width - 251, height - offset - 105, 32, 32);
            Btns[5] = new Vector4(width - 242, height - offset - 71, 32, 32);
            Btns[6] = new Vector4(width - 226, height - offset - 41, 32, 32);

            // Slots 7 and 13 sit at the top and bottom of a second column 70 pixels from the right
            // edge. Slots 8 to 12 stay zero and are never drawn or clicked. Positions are fixed
            // when this runs, and LoadContent calls it once.
            Btns[7] = new Vector4(width - 70, height - offset - 234, 32, 32);
            Btns[13] = new Vector4(width - 70, height - offset - 41, 32, 32);
        }

        // LoadContent
        // loads content for equipment
        protected override void LoadContent()
        {
            // set radian values
            RadianTwoSeventy = MathHelper.ToRadians(270.0f);
            // Restricted is replaced on every call, so restrictions set before a reload are
            // dropped and must be set again.
            RadianTwoTwentyFive = MathHelper.ToRadians(225.0f);

            Restricted = new List<int>();

            // Lighting environment for the preview scene, passed to BeginFrameRendering in
            // RenderUnit.
            Env = Game.Content.Load<SceneEnvironment>("Environments\\Equip");
            // The texture arrays are allocated only on the first call; later calls load textures
            // into the same arrays again.
            if (LoadedContent == false)
            {
                Btn = new Texture2D[4];
                Btn_Lit = new Texture2D[4];
                Btn_Sel = new Texture2D[4];
            }
            SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_N");

            // Indices 0 to 3 are the B, G, R and Y variants, read later as [CurrentPlayer - 1];
            // each has a plain, lit (hover) and selected image.
            Btn[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B");
            Btn_Lit[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B_Lit");
            Btn_Sel[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B_Sel");
            Btn[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_G");
            Btn_Lit[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_G_Lit");
            Btn_Sel[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_G_Sel");
            Btn[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_R");
            Btn_Lit[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_R_Lit");
            Btn_Sel[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_R_Sel");
            Btn[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_Y");
            Btn_Lit[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_Y_Lit");
            Btn_Sel[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_Y_Sel");

            Highlight = Game.Content.Load<Texture2D>("Textures\\view");

            if (LoadedContent == false)
                TooltipWnd = new Texture2D[4];
            TooltipWnd[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip");
            TooltipWnd[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Tooltip");
            TooltipWnd[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Tooltip");
            TooltipWnd[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Tooltip");

            if (LoadedContent == false)
                TooltipWndHoriz = new Texture2D[4];
            TooltipWndHoriz[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");
            TooltipWndHoriz[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Tooltip_Horiz");
            TooltipWndHoriz[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Tooltip_Horiz");
            TooltipWndHoriz[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Tooltip_Horiz");

            NoiseMap_B = Game.Content.Load<Texture2D>("Materials\\HoloLight_B");
            NoiseMap_G = Game.Content.Load<Texture2D>("Materials\\HoloLight_G");
            NoiseMap_R = Game.Content.Load<Texture2D>("Materials\\HoloLight_R");
            NoiseMap_Y = Game.Content.Load<Texture2D>("Materials\\HoloLight_Y");

            ScreenEffect = Game.Content.Load<Effect>("Materials\\Holo");

            PanelPaint = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\PanelPaint");
            smallFont = Game.Content.Load<SpriteFont>("Fonts\\Font_t");

            // The 14 entries match the button slots. Slots 8 to 12 reuse the ion cannon image but
            // have no button, so they are never drawn.
            if (LoadedContent == false)
                WeaponTex = new Texture2D[14];

            WeaponTex[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Laser");
            WeaponTex[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AutoCannon");
            WeaponTex[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Rocket");
            WeaponTex[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\PlasmaCannon");
            WeaponTex[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\SniperL");
            WeaponTex[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\RailGun");
            WeaponTex[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Charger");
            WeaponTex[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\MiningTool");

            // If content has not been loaded, initialize...
            if (LoadedContent == false)
            {
                // Set before the one-time work so everything below runs only once per component.
                LoadedContent = true;

                Tooltips = new string[14];
                ExtraText = new string[14];
                ExtraText_2 = new string[14];
                Special = new string[14];
                SpecialColor = new Color[14];
                Hotkeys = new Keys[14];
                // Btns must exist before SetBtnPositions fills it on the next statement.
                Btns = new Vector4[14];

                SetBtnPositions();

                Hotkeys = new Keys[14];
                // Same slot mapping as the tooltips: slot i takes weapon type i + 1's key, and
                // slot 13 takes weapon type 0's.
                Hotkeys[0] = Engine.Elements.TypeCollections.WeaponTypes[1].Hotkey;
                Hotkeys[1] = Engine.Elements.TypeCollections.WeaponTypes[2].Hotkey;
                Hotkeys[2] = Engine.Elements.TypeCollections.WeaponTypes[3].Hotkey;
                Hotkeys[3] = Engine.Elements.TypeCollections.WeaponTypes[4].Hotkey;
                Hotkeys[4] = Engine.Elements.TypeCollections.WeaponTypes[5].Hotkey;
                Hotkeys[5] = Engine.Elements.TypeCollections.WeaponTypes[6].Hotkey;
                Hotkeys[6] = Engine.Elements.TypeCollections.WeaponTypes[7].Hotkey;
                Hotkeys[7] = Engine.Elements.TypeCollections.WeaponTypes[8].Hotkey;
                Hotkeys[13] = Engine.Elements.TypeCollections.WeaponTypes[0].Hotkey;

                // define render targets
                EquipRender = new RenderTargetHelper(RenderTargetHelper.TargetType.stRenderableRect, 256, 256);

                // Frame buffers match the 256 by 256 target and are registered with the scene's
                // resource manager right after they are created.
                EquipFB = new FrameBuffers((int)256, (int)256, DetailPreference.Ignore, DetailPreference.Ignore);
                OurMain.sceneInterface.ResourceManager.AssignOwnership(EquipFB);

                Cam = new Camera();

                // The target is square, so the aspect ratio is 1; the lens uses a 40 degree field
                // of view with near 0.1 and far 1000.
                float aspectRatio = 256.0f / 256.0f;
                Cam.SetLens(MathHelper.ToRadians(40.0f), aspectRatio, 0.1f, 1000.0f);
                Cam.BuildView();

                // The path takes the same lens as the camera and is linked to it before
                // SetEquipCamPath adds key frames from it.
                path = new Path(Cam.Aspect, Cam.FOV, Cam.NearZ, Cam.FarZ);
                path.MainCamera = Cam;

                SetEquipCamPath();

                // preload models
                AnimControl = new AnimationController[Engine.Elements.TypeCollections.UnitTypes.Length];
                activeAnimationClip = new string[Engine.Elements.TypeCollections.UnitTypes.Length];

                AnimUnitModel = new SkinnedModel[Engine.Elements.TypeCollections.UnitTypes.Length];
                UnitModel = new Model[Engine.Elements.TypeCollections.UnitTypes.Length];
                DisplaySceneObject = new SceneObject[Engine.Elements.TypeCollections.UnitTypes.Length];

                UnitData = new Engine.Elements.UnitType[Engine.Elements.TypeCollections.UnitTypes.Length];

                WeaponModel = new Model[Engine.Elements.TypeCollections.WeaponTypes.Length];
                WeaponObjectLeft = new SceneObject[Engine.Elements.TypeCollections.WeaponTypes.Length];
                WeaponObjectRight = new SceneObject[Engine.Elements.TypeCollections.WeaponTypes.Length];

                // Same per-player material indices as PlayerChange, plus MatSetB, 83 to 86, for
                // Bomber types.
                int MatSet = 13;
                if (OurMain.CurrentPlayer == 2)
                    MatSet = 14;
                if (OurMain.CurrentPlayer == 3)
                    MatSet = 15;
                if (OurMain.CurrentPlayer == 4)
                    MatSet = 16;
                int MatSetT = 64;
                if (OurMain.CurrentPlayer == 2)
                    MatSetT = 65;
                if (OurMain.CurrentPlayer == 3)
                    MatSetT = 66;
                if (OurMain.CurrentPlayer == 4)
                    MatSetT = 67;
                int MatSetF = 79;
                if (OurMain.CurrentPlayer == 2)
                    MatSetF = 80;
                if (OurMain.CurrentPlayer == 3)
                    MatSetF = 81;
                if (OurMain.CurrentPlayer == 4)
                    MatSetF = 82;
                int MatSetB = 83;
                if (OurMain.CurrentPlayer == 2)
                    MatSetB = 84;
                if (OurMain.CurrentPlayer == 3)
                    MatSetB = 85;
                if (OurMain.CurrentPlayer == 4)
                    MatSetB = 86;
                int MatSetH = 87;
                if (OurMain.CurrentPlayer == 2)
                    MatSetH = 88;
                if (OurMain.CurrentPlayer == 3)
                    MatSetH = 89;
                if (OurMain.CurrentPlayer == 4)
                    MatSetH = 90;
                int MatSetM = 110;
                if (OurMain.CurrentPlayer == 2)
                    MatSetM = 111;
                if (OurMain.CurrentPlayer == 3)
                    MatSetM = 112;
                if (OurMain.CurrentPlayer == 4)
                    MatSetM = 113;

                // Each manually equippable weapon gets a left and a right scene object sharing one
                // model, both hidden and submitted once. After this, the class only toggles their
                // Visibility and moves their World.
                for (int i = 0; i < Engine.Elements.TypeCollections.WeaponTypes.Length; i++)
                {
                    if (Engine.Elements.TypeCollections.WeaponTypes[i].ManuallyEquippable)
                    {
                        WeaponModel[i] = Game.Content.Load<Model>("Models\\Weapons\\" + Engine.Elements.TypeCollections.WeaponTypes[i].WeaponName);
                        WeaponObjectLeft[i] = new SceneObject(WeaponModel[i], OurMain.modelEffects.LEffects[MatSet + 4], "WepLeft" + i.ToString());
                        WeaponObjectLeft[i].UpdateType = UpdateType.Dynamic;
                        WeaponObjectLeft[i].Visibility = ObjectVisibility.Hidden;
                        OurMain.sceneInterface.ObjectManager.Submit(WeaponObjectLeft[i]);
                        WeaponObjectRight[i] = new SceneObject(WeaponModel[i], OurMain.modelEffects.LEffects[MatSet + 4], "WepRight" + i.ToString());
                        WeaponObjectRight[i].UpdateType = UpdateType.Dynamic;
                        WeaponObjectRight[i].Visibility = ObjectVisibility.Hidden;
                        OurMain.sceneInterface.ObjectManager.Submit(WeaponObjectRight[i]);
                    }
                }

                // Each unit's World is built by scaling by EquipScale, turning 225 degrees about Y
                // plus the type's RotateModifier, and then translating onto the stage at a height
                // that depends on the kind of model.
                World = new Matrix[Engine.Elements.TypeCollections.UnitTypes.Length];

                for (int i = 0; i < Engine.Elements.TypeCollections.UnitTypes.Length; i++)
                {
                    if (Engine.Elements.TypeCollections.UnitTypes[i].NoEquip == false && Engine.Elements.TypeCollections.UnitTypes[i].Behavior != Engine.Elements.UnitBehavior.None)
                    {
                        UnitData[i] = Engine.Elements.TypeCollections.UnitTypes[i];

                        World[i] = Matrix.CreateScale(UnitData[i].EquipScale) *
                        Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateRotationY(MathHelper.ToRadians(UnitData[i].RotateModifier));

                        if (UnitData[i].Animated)
                        {
                            // Animated models stand at the stage centre height, 10472.
                            World[i] = World[i] * Matrix.CreateTranslation(new Vector3(4096.0f, 10472.0f, 4096.0f));

                            AnimUnitModel[i] = Game.Content.Load<SkinnedModel>(UnitData[i].EquipModelName);

                            // Each animated type gets its own controller looping idle1 at half
                            // speed; Update advances it only while that unit is visible.
                            AnimControl[i] = new AnimationController(AnimUnitModel[i].SkeletonBones);
                            AnimControl[i].TranslationInterpolation = InterpolationMode.Linear;
                            AnimControl[i].OrientationInterpolation = InterpolationMode.Spherical;
                            AnimControl[i].ScaleInterpolation = InterpolationMode.Linear;
                            AnimControl[i].LoopEnabled = true;
                            AnimControl[i].Speed = 0.5f;
                            activeAnimationClip[i] = "idle1";
                            AnimControl[i].StartClip(AnimUnitModel[i].AnimationClips[activeAnimationClip[i]]);

                            // Animated units are created with the player's MatSet material.
                            DisplaySceneObject[i] = new SceneObject(AnimUnitModel[i].Model, OurMain.modelEffects.LEffects[MatSet], "Production" + i.ToString());
                        }
                        // The non-animated checks run in order, and each may replace
                        // DisplaySceneObject[i], so when several match, the last decides the
                        // material. Manticore and tank models are raised to 10482 and airborne
                        // ones to 10505.
                        if (UnitData[i].Animated == false)
                        {
                            UnitModel[i] = Game.Content.Load<Model>(UnitData[i].EquipModelName);

                            if (UnitData[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore)
                            {
                                World[i] = World[i] * Matrix.CreateTranslation(new Vector3(4096.0f, 10482.0f, 4096.0f));
                                DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetM], "Production" + i.ToString());
                            }
                            if (UnitData[i].IsTankModel == true)
                            {
                                World[i] = World[i] * Matrix.CreateTranslation(new Vector3(4096.0f, 10482.0f, 4096.0f));
                                DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetT], "Production" + i.ToString());
                            }

                            if (UnitData[i].IsTankModel == false && UnitData[i].Behavior != Engine.Elements.UnitBehavior.Airborne)
                                DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetT], "Production" + i.ToString());

                            // Airborne models pick their material set by identifier. The lines
                            // after this block use DisplaySceneObject[i] without a check, so every
                            // equippable non-animated type must match one of the branches above.
                            if (UnitData[i].IsTankModel == false && UnitData[i].Behavior == Engine.Elements.UnitBehavior.Airborne)
                            {
                                World[i] = World[i] * Matrix.CreateTranslation(new Vector3(4096.0f, 10505.0f, 4096.0f));
                                if (UnitData[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Fighter)
                                    DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetF], "Production" + i.ToString());
                                if (UnitData[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Bomber)
                                    DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetB], "Production" + i.ToString());
                                if (UnitData[i].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Heavy_Fighter)
                                    DisplaySceneObject[i] = new SceneObject(UnitModel[i], OurMain.modelEffects.LEffects[MatSetH], "Production" + i.ToString());
                            }
                        }
                        // Every unit object starts hidden with its World fixed here;
                        // DisplayProduceableUnit shows one at a time.
                        DisplaySceneObject[i].UpdateType = UpdateType.Dynamic;
                        DisplaySceneObject[i].Visibility = ObjectVisibility.Hidden;
                        DisplaySceneObject[i].World = World[i];
                        OurMain.sceneInterface.ObjectManager.Submit(DisplaySceneObject[i]);
                    }
                }
            }

            base.LoadContent();
        }

        // DisposeOfRT()
        // Render Target Disposal
        public void DisposeOfRT()
        {
            // A second call does nothing, because the field is null after the first.
            if (EquipRender != null)
            {
                EquipRender.Unload();
                EquipRender = null;
            }
        }

        // CreateRT
        // Create Render Target helper
        public void CreateRT()
        {
            // Rebuilds the target after DisposeOfRT. RenderUnit and DrawEquipWnd read EquipRender
            // without a null check, so it must exist whenever the preview is rendered or shown.
            EquipRender = new RenderTargetHelper(RenderTargetHelper.TargetType.stRenderableRect, 256, 256);
        }

        // DisplayProduceableUnit(UnitType)
        // Displays equip scene for a kind of unit
        //
        // Parameters
        // UnitType : ID of the unit to be displayed
        public void DisplayProduceableUnit(int UnitType)
        {
            // Refreshes materials first so a player switch shows in the unit about to be
            // displayed.
            PlayerChange();
            CurrentlyDisplayed = UnitType;

            // Hides every unit and weapon object so only the new selection is visible.
            for (int i = 0; i < Engine.Elements.TypeCollections.UnitTypes.Length; i++)
            {
                if (Engine.Elements.TypeCollections.UnitTypes[i].NoEquip == false && Engine.Elements.TypeCollections.UnitTypes[i].Behavior != Engine.Elements.UnitBehavior.None)
                    DisplaySceneObject[i].Visibility = ObjectVisibility.Hidden;
            }

            for (int i = 0; i < WeaponObjectLeft.Length; i++)
            {
                if (WeaponObjectLeft[i] != null)
                {
                    WeaponObjectLeft[i].Visibility = ObjectVisibility.Hidden;
                    WeaponObjectRight[i].Visibility = ObjectVisibility.Hidden;
                }
            }
            // Index 0 and out-of-range values leave every unit hidden and DisplayedUnit unchanged,
            // though CurrentlyDisplayed still takes the value. The lookups below index
            // UnitTypes[UnitType] directly, so the argument must be a valid index.
            if (UnitType < Engine.Elements.TypeCollections.UnitTypes.Length && UnitType > 0)
            {
                DisplaySceneObject[UnitType].Visibility = ObjectVisibility.RenderAndCastShadow;
                DisplayedUnit = UnitType;
            }

            // Restarts the fade-in from fully transparent.
            b = 0;

            // Default loadout: ground units other than Manticore get weapon type 0 (the slot 13
            // button), while airborne units and Manticore get weapon type 1 (slot 0). The right
            // side is set only for two-slot units, and SimulateEquip reads DisplayedUnit, set
            // above.
            if (Engine.Elements.TypeCollections.UnitTypes[UnitType].Behavior != Engine.Elements.UnitBehavior.Airborne && Engine.Elements.TypeCollections.UnitTypes[UnitType].Unit_Identifier != Engine.Elements.TypeCollections.Unit_ID.Manticore)
            {
                SimulateEquip(0, true);
                if (Engine.Elements.TypeCollections.UnitTypes[UnitType].WeaponSlots == 2)
                    SimulateEquip(0, false);
            }

            if (Engine.Elements.TypeCollections.UnitTypes[UnitType].Behavior == Engine.Elements.UnitBehavior.Airborne || Engine.Elements.TypeCollections.UnitTypes[UnitType].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore)
            {
                SimulateEquip(1, true);
                if (Engine.Elements.TypeCollections.UnitTypes[UnitType].WeaponSlots == 2)
                    SimulateEquip(1, false);
            }

            Displaying = true;
        }

        // SimulateEquip(WeaponID, Left)
        // Equip a unit with a weapon for preview
        //
        // Parameters
        // WeaponID : ID of the Weapon being considered
        // Left : do we check the left only
        public void SimulateEquip(int WeaponID, bool Left)
        {
            // Hides only the side being changed: Left hides every left copy, and !Left on a
            // two-slot unit hides every right copy. A call with !Left on a one-slot unit changes
            // nothing at all.
            for (int i = 0; i < WeaponObjectLeft.Length; i++)
            {
                if (WeaponObjectLeft[i] != null)
                {
                    if (Left)
                        WeaponObjectLeft[i].Visibility = ObjectVisibility.Hidden;
                    if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].WeaponSlots == 2 && !Left)
                        WeaponObjectRight[i].Visibility = ObjectVisibility.Hidden;
                }
            }

            if (Left)
            {
                // WeaponID is a weapon type index and must name a manually equippable weapon,
                // because only those have scene objects.
                WeaponObjectLeft[WeaponID].Visibility = ObjectVisibility.RenderAndCastShadow;
                LeftWep = WeaponID;
                // One-slot units copy the left choice into RightWep; the cost in DrawEquipWnd
                // still counts one weapon, because it adds RightWep only for two-slot units.
                if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].WeaponSlots == 1)
                    RightWep = WeaponID;
            }

            // For example, on a two-slot unit, SimulateEquip(3, true) followed by SimulateEquip(3,
            // false) shows weapon type 3 on both sides with LeftWep and RightWep both 3.
            if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].WeaponSlots == 2 && !Left)
            {
                WeaponObjectRight[WeaponID].Visibility = ObjectVisibility.RenderAndCastShadow;
                RightWep = WeaponID;
            }
        }

        // HideProduceableUnit()
        // Hides the Production
        public void HideProduceableUnit()
        {
            // Hides everything and clears Displaying. Draw then fades b back to 0 while drawing
            // only the panel and buttons, without the 3D preview.
            for (int i = 0; i < Engine.Elements.TypeCollections.UnitTypes.Length; i++)
            {
                if (Engine.Elements.TypeCollections.UnitTypes[i].NoEquip == false && Engine.Elements.TypeCollections.UnitTypes[i].Behavior != Engine.Elements.UnitBehavior.None)
                    DisplaySceneObject[i].Visibility = ObjectVisibility.Hidden;
            }

            for (int i = 0; i < WeaponObjectLeft.Length; i++)
            {
                if (WeaponObjectLeft[i] != null)
                {
                    WeaponObjectLeft[i].Visibility = ObjectVisibility.Hidden;
                    WeaponObjectRight[i].Visibility = ObjectVisibility.Hidden;
                }
            }

            Displaying = false;
        }

        // RenderUnit(gameTime)
        // Render the unit on the scene
        //
        // Parameters
        // gameTime : current game time
        public void RenderUnit(GameTime gameTime)
        {
            // Opens the scene frame with the preview camera, environment and frame buffers, then
            // the target frame, and closes them in reverse order. The texture left in EquipRender
            // is what DrawEquipWnd shows through the holo shader.
            OurMain.sceneState.BeginFrameRendering(Cam.View, Cam.Projection, gameTime, Env, EquipFB);
            EquipRender.BeginFrameRendering(OurMain.sceneState);

            OurMain.RenderTarget(EquipRender, gameTime, false, true);

            EquipRender.EndFrameRendering();
            OurMain.sceneState.EndFrameRendering();
        }
        
        // Update
        // Updates the equip window
        //
        // Parameters
        // gameTime : Current Game Time
        public override void Update(GameTime gameTime)
        {
            // advance the holo screen timer
            float ElapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Clamped to 0.4 seconds so a long stall does not make the holo animation jump; a 1.5
            // second frame adds only 0.4 to m_Timer.
            if (ElapsedSeconds > 0.4f)
                ElapsedSeconds = 0.4f;
            m_Timer += ElapsedSeconds;
            ScreenEffect.Parameters["Timer"].SetValue(m_Timer);

            // advance the selection halo animation
            sqrCurrentFrame++;
            // Wraps after 64 steps, one per cell of the 8 by 8 halo sheet read in DrawEquipWnd.
            if (sqrCurrentFrame > 63)
                sqrCurrentFrame = 0;

            // hide while the selected unit is still under construction
            if (Displaying && OurMain.GUI.SelID > -1 && OurMain.GUI.SelID < OurMain.Units.Length &&
                OurMain.Units[OurMain.GUI.SelID] != null && OurMain.Units[OurMain.GUI.SelID].CompletionPercent < 100)
                Displaying = false;

            // it updates only when it's being displayed
            if (Displaying)
            {
                // Update Camera
                // local camera sync
                int Elapsed = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Elapsed milliseconds drive the path, and the active camera is copied into Cam
                // every frame so RenderUnit renders from the moved view.
                path.Update(CameraState.Play, Elapsed);
                Cam = path.ActiveCamera;
                // At the last path point, the key frames are cleared and rebuilt, which restarts
                // the loop from index 0.
                if (path.mPathIndex == path.mCameraPath.Count - 1)
                {
                    path.mPathIndex = 0;
                    path.ClearKeyFrames();
                    SetEquipCamPath();
                }

                // Only visible animated units are advanced. SkinBones takes the controller's
                // current transforms before the controller steps forward, so the scene shows the
                // pose from the previous update.
                for (int i = 0; i < Engine.Elements.TypeCollections.UnitTypes.Length; i++)
                {
                    if (Engine.Elements.TypeCollections.UnitTypes[i].NoEquip == false && Engine.Elements.TypeCollections.UnitTypes[i].Behavior != Engine.Elements.UnitBehavior.None)
                    {
                        if (Engine.Elements.TypeCollections.UnitTypes[i].Animated == true &&
                            DisplaySceneObject[i].Visibility == ObjectVisibility.RenderAndCastShadow && AnimControl[i] != null)
                        {
                            DisplaySceneObject[i].SkinBones = AnimControl[i].SkinnedBoneTransforms;
                            AnimControl[i].Update(gameTime.ElapsedGameTime, Matrix.Identity);
                        }
                    }
                }
                // Weapon placement depends on the shown unit's kind. Each block sets World on
                // every loaded weapon copy, hidden ones included, so a weapon switched on later is
                // already in place.
                if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Animated == true)
                {
                    for (int i = 0; i < WeaponObjectLeft.Length; i++)
                    {
                        if (WeaponObjectLeft[i] != null)
                        {
                            string FingerBone = "Bip01_L_Finger0";
                            // The transforms apply left to right: offset by WepTransform, scale to
                            // 0.05, turn 270 degrees about Z and then Y, then follow the finger
                            // bone and the unit's World. This makes the weapon move with the hand
                            // animation.
                            Matrix Wep = Matrix.CreateTranslation(UnitData[DisplayedUnit].WepTransform) *
                                Matrix.CreateScale(0.05f) * Matrix.CreateRotationZ(RadianTwoSeventy) * Matrix.CreateRotationY(RadianTwoSeventy) * AnimControl[DisplayedUnit].GetBoneAbsoluteTransform(FingerBone) * World[DisplayedUnit];
                            WeaponObjectLeft[i].World = Wep;
                        }
                    }
                    for (int i = 0; i < WeaponObjectRight.Length; i++)
                    {
                        if (WeaponObjectRight[i] != null)
                        {
                            string FingerBone = "Bip01_R_Finger0";
                            Matrix Wep = Matrix.CreateTranslation(UnitData[DisplayedUnit].WepTransform) *
                                Matrix.CreateScale(0.05f) * Matrix.CreateRotationZ(RadianTwoSeventy) * Matrix.CreateRotationY(RadianTwoSeventy) * AnimControl[DisplayedUnit].GetBoneAbsoluteTransform(FingerBone) * World[DisplayedUnit];
                            WeaponObjectRight[i].World = Wep;
                        }
                    }
                }

                // Tank models use one mount: WepTransform is moved into world space and raised by
                // FixedTurretY, and the weapon is scaled by 14 and turned 225 degrees to match the
                // unit. Only left copies are placed here.
                if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Animated == false && Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].IsTankModel == true)
                {
                    for (int i = 0; i < WeaponObjectLeft.Length; i++)
                    {
                        if (WeaponObjectLeft[i] != null)
                        {
                            Vector3 VecPos = Vector3.Transform(UnitData[DisplayedUnit].WepTransform, World[DisplayedUnit]);
                            VecPos.Y += Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].FixedTurretY;
                            Matrix NewWorld;
                            NewWorld = Matrix.CreateScale(14) * Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateTranslation(VecPos);
                            WeaponObjectLeft[i].World = NewWorld;
                        }
                    }
                }

                // Manticore mounts shift WepTransform 45 right and WepTransform2 45 left, and
                // raise both by 150 before applying World; for example, a WepTransform of (10, 0,
                // 0) becomes (55, 150, 0) before World.
                if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore)
                {
                    for (int i = 0; i < WeaponObjectLeft.Length; i++)
                    {
                        if (WeaponObjectLeft[i] != null)
                        {
                            Vector3 VecPos = UnitData[DisplayedUnit].WepTransform;
                            VecPos.X += 45;
                            VecPos.Y += 150;
                            VecPos = Vector3.Transform(VecPos, World[DisplayedUnit]);
                            Matrix NewWorld;
                            NewWorld = Matrix.CreateScale(14) * Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateTranslation(VecPos);
                            WeaponObjectLeft[i].World = NewWorld;
                        }
                    }
                    for (int i = 0; i < WeaponObjectRight.Length; i++)
                    {
                        if (WeaponObjectRight[i] != null)
                        {
                            Vector3 VecPos = UnitData[DisplayedUnit].WepTransform2;
                            VecPos.X -= 45;
                            VecPos.Y += 150;
                            VecPos = Vector3.Transform(VecPos, World[DisplayedUnit]);
                            Matrix NewWorld;
                            NewWorld = Matrix.CreateScale(14) * Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateTranslation(VecPos);
                            WeaponObjectRight[i].World = NewWorld;
                        }
                    }
                }

                // Airborne mounts scale WepTransform by 0.7 for the left side and WepTransform2 by
                // 0.3 for the right before moving them into world space and adding FixedTurretY.
                if (Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Animated == false && Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Behavior == Engine.Elements.UnitBehavior.Airborne)
                {
                    for (int i = 0; i < WeaponObjectLeft.Length; i++)
                    {
                        if (WeaponObjectLeft[i] != null)
                        {
                            Vector3 VecPos = Vector3.Transform(UnitData[DisplayedUnit].WepTransform * 0.7f, World[DisplayedUnit]);
                            VecPos.Y += Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].FixedTurretY;
                            Matrix NewWorld;
                            NewWorld = Matrix.CreateScale(14) * Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateTranslation(VecPos);
                            WeaponObjectLeft[i].World = NewWorld;
                        }
                    }
                    for (int i = 0; i < WeaponObjectRight.Length; i++)
                    {
                        if (WeaponObjectRight[i] != null)
                        {
                            Vector3 VecPos = Vector3.Transform(UnitData[DisplayedUnit].WepTransform2 * 0.3f, World[DisplayedUnit]);
                            VecPos.Y += Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].FixedTurretY;
                            Matrix NewWorld;
                            NewWorld = Matrix.CreateScale(14) * Matrix.CreateRotationY(RadianTwoTwentyFive) * Matrix.CreateTranslation(VecPos);
                            WeaponObjectRight[i].World = NewWorld;
                        }
                    }
                }

                // First, check the mouse clicks
                int mouseX, mouseY, wid, hei;
                MouseState ms;

                int X, Y;
                int W, H;

                // The cursor position comes from OurMain.MX and MY; the polled mouse state is used
                // only to detect the left button going down.
                mouseX = OurMain.MX;
                mouseY = OurMain.MY;
                wid = GraphicsDevice.Viewport.Width;
                hei = GraphicsDevice.Viewport.Height;
                ms = Mouse.GetState();

                // Same slot scan as DrawEquipWnd: zero rectangles are skipped, slots without tech
                // ignore input, and slot 13 is turned off for airborne units and Manticore.
                for (int i = 0; i < Btns.Length; i++)
                {
                    if (Btns[i] != Vector4.Zero)
                    {
                        bool MouseOver = HasTech(i);
                        if (i == 13 && (Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Behavior == Engine.Elements.UnitBehavior.Airborne ||
                            Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore))
                            MouseOver = false;
                        X = (int)Btns[i].X;
                        Y = (int)Btns[i].Y;
                        W = (int)Btns[i].Z;
                        H = (int)Btns[i].W;

                        if (MouseOver == true)
                        {
                            // Bounds are inclusive, so a 32 pixel button reacts across 33 pixels.
                            // A fresh hotkey press passes this test wherever the cursor is.
                            if (mouseX >= X && mouseX <= X + W && mouseY >= Y && mouseY <= Y + H ||
                                (Keyboard.GetState().IsKeyDown(Hotkeys[i]) && oldKbState.IsKeyUp(Hotkeys[i])))
                            {

                                // Acts only on the frame the left button or the hotkey goes down,
                                // compared with oldMS and oldKbState; holding either does not
                                // repeat.
                                if ((ms.LeftButton == ButtonState.Pressed && ms.LeftButton != oldMS.LeftButton) ||
                                    (Keyboard.GetState().IsKeyDown(Hotkeys[i]) && oldKbState.IsKeyUp(Hotkeys[i])))
                                {
                                    // miningtool
                                    if (i == 13 &&
                                        Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Behavior != Engine.Elements.UnitBehavior.Airborne)
                                    {
                                        // Slot 13 puts weapon type 0 on both sides, the same as
                                        // the ground default in DisplayProduceableUnit.
                                        SimulateEquip(0, true);
                                        SimulateEquip(0, false);
                                    }
                                    // Slots 0 to 7 put weapon type i + 1 on both sides; for
                                    // example, slot 3 previews weapon type 4.
                                    if (i < 13)
                                    {
                                        SimulateEquip(i + 1, true);
                                        SimulateEquip(i + 1, false);
                                    }
                                    // if the mouse was clicked and it was in queue...
                                    if (OurMain.GUI.SelID > -1 && OurMain.GUI.SelID < OurMain.Units.Length)
                                    {
                                        // A queue holds at most 10 items. The break ends the scan
                                        // after one item is queued, so one press adds exactly one
                                        // unit.
                                        if (OurMain.Units[OurMain.GUI.SelID].ProduceQueue.Count < 10)
                                        {
                                            int[] Param = new int[2];
                                            Param[0] = LeftWep;
                                            Param[1] = LeftWep;
                                            OurMain.Units[OurMain.GUI.SelID].AddProductionItemToQueue(DisplayedUnit, Param);
                                            OurMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.PressBtn, 0f);
                                            OurMain.CanStillClick = false;
                                            break;
                                        }
                                        else
                                        {
                                            // At exactly 10 items, a warning is logged at the
                                            // selected unit's position and the error sound plays.
                                            if (OurMain.Units[OurMain.GUI.SelID].ProduceQueue.Count == 10)
                                            {
                                                OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("ProduceError"), MessageType.mWarning,
                                                    OurMain.Units[OurMain.GUI.SelID].RealPos);
                                                OurMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.InterfaceError, 0f);
                                                OurMain.CanStillClick = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Input is saved every frame, even while hidden, so the first frame after the panel
            // appears compares against current state.
            oldMS = Mouse.GetState();
            oldKbState = Keyboard.GetState();
            base.Update(gameTime);
        }

        // Draw
        // Draws the equip window
        //
        // Parameters
        // gameTime : Current Game Time
        public override void Draw(GameTime gameTime)
        {
            if (Displaying && OurMain.InGame)
            {
                // b rises by half the elapsed milliseconds, at least 1 per frame; at about 16.7 ms
                // per frame it gains 8 and reaches 255 in about 32 frames. The sum is tested as an
                // int first, so the byte stops at 255 instead of wrapping.
                if (b < 255)
                {
                    byte moveme = (byte)(gameTime.ElapsedGameTime.TotalMilliseconds * 0.5);
                    if (moveme < 1) moveme = 1;
                    bool MaxOut = false;
                    if (b + moveme > 255)
                    {
                        b = 255;
                        MaxOut = true;
                    }
                    if (!MaxOut)
                        b += moveme;
                }
                DrawEquipWnd();
            }
            // After hiding, the panel keeps drawing while b falls at the same rate; the difference
            // is tested as an int, so b stops at 0 instead of wrapping.
            if (!Displaying && OurMain.InGame && b > 0)
            {
                byte moveme = (byte)(gameTime.ElapsedGameTime.TotalMilliseconds * 0.5);
                if (moveme < 1) moveme = 1;
                bool MaxOut = false;
                if (b - moveme < 0)
                {
                    b = 0;
                    MaxOut = true;
                }
                if (!MaxOut)
                    b -= moveme;
                DrawEquipWnd();
            }

            base.Draw(gameTime);
        }

        // AddRestricted(ID)
        // Adds a Weapon to the restricted list
        public void AddRestricted(int ID)
        {
            // Converts a weapon type to its button slot, for example 3 becomes slot 2 and 0
            // becomes slot 13. The Special flag stops weapon type 1, decremented to 0, from also
            // being turned into 13.
            bool Special = false;
            if (ID > 0)
            {
                ID--;
                Special = true;
            }
            if (ID == 0 && Special == false)
                ID = 13;
            this.Restricted.Add(ID);
        }

        // ClearRestricted()
        // Clears the weapons list
        public void ClearRestricted()
        {
            Restricted.Clear();
        }

        // GetRestricted()
        // Gets the restricted weapons
        //
        // <<RETURN>> : list of restricted weapons
        public int[] GetRestricted()
        {
            // Returns a copy of the list's current entries, so changes to the returned array do
            // not affect Restricted.
            int[] Ret = new int[Restricted.Count];
            for (int i = 0; i < Restricted.Count; i++)
            {
                Ret[i] = Restricted[i];
            }

            return Ret;
        }

        // SetRestricted(a)
        // Sets the restricted weapons
        //
        // Parameters
        // a : list of restricted weapons
        public void SetRestricted(int[] a)
        {
            // Adds to whatever is already listed, duplicates included, so call ClearRestricted
            // first to replace the set. The values are button slots, not weapon types.
            for (int i = 0; i < a.Length; i++)
            {
                Restricted.Add(a[i]);
            }
        }

        // HasTech(ID)
        // Determines if we have the tech for a weapon
        //
        // Parameters
        // ID : Weapon to consider
        // <<RETURN>> : if we have the tech to use it or not
        public bool HasTech(int ID)
        {
            // check that first
            if (Restricted.Contains(ID))
                return false;

            // ID is a button slot. Slot 0 (weapon type 1) and slot 13 (weapon type 0) need no
            // research and are available unless restricted.
            if (ID == 0 || ID == 13)
                return true;

            // lasers, ions, rails & upgrades only
            if (ID == 1 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[0])
                return true;
            // Every other slot needs one research flag of the current player: slot 1 needs tech 0,
            // 2 needs 3, 3 needs 4, 4 needs 5, 5 needs 11, 6 needs 12 and 7 needs 13. Slots 8 to
            // 12 fall through to false.
            if (ID == 2 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[3])
                return true;
            if (ID == 3 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[4])
                return true;
            if (ID == 4 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[5])
                return true;
            if (ID == 5 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[11])
                return true;
            if (ID == 6 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[12])
                return true;
            if (ID == 7 && OurMain.Players[OurMain.CurrentPlayer].ResearchTechs[13])
                return true;
            return false;
        }

        // DrawEquipWnd()
        // Function that handles rendering the equip screen
        private void DrawEquipWnd()
        {
            int mouseX = OurMain.MX, mouseY = OurMain.MY;
            int width = GraphicsDevice.Viewport.Width;
            int height = GraphicsDevice.Viewport.Height;

            // first, draw the scene
            if (Displaying)
            {
                // Picks the noise texture by player; a player outside 1 to 4 keeps whichever
                // texture was set last.
                if (OurMain.CurrentPlayer == 1)
                    ScreenEffect.Parameters["NoiseTex"].SetValue(NoiseMap_B);
                if (OurMain.CurrentPlayer == 2)
                    ScreenEffect.Parameters["NoiseTex"].SetValue(NoiseMap_G);
                if (OurMain.CurrentPlayer == 3)
                    ScreenEffect.Parameters["NoiseTex"].SetValue(NoiseMap_R);
                if (OurMain.CurrentPlayer == 4)
                    ScreenEffect.Parameters["NoiseTex"].SetValue(NoiseMap_Y);

                // Immediate mode makes the holo shader pass applied next take effect for this
                // single draw. The 256 pixel preview is shrunk to 192 pixels on screen.
                OurMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                ScreenEffect.CurrentTechnique.Passes[0].Apply();
                OurMain.spriteBatch.Draw(EquipRender.GetTexture(), new Rectangle(width - 230, height - OurMain.GUI.MRender.cOutPutRenderSize - 244, 192, 192),
                    Color.White);
                OurMain.spriteBatch.End();
            }

            // then the panel
            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // From here on alpha comes from b, so during fade-out the panel, cost and buttons fade
            // while the 3D preview is no longer drawn.
            OurMain.spriteBatch.Draw(PanelPaint, new Rectangle(width - 192 - 8, height - 240 - OurMain.GUI.MRender.cOutPutRenderSize - 17, 192, 20), new Color(88, 170, 214, (int)b));
            // Cost is the unit cost plus the left weapon, plus the right weapon only for two-slot
            // units with RightWep above 0; for example, 200 + 50 + 50 gives 300.
            int cost = Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].Cost;
            cost += Engine.Elements.TypeCollections.WeaponTypes[LeftWep].EquipCost;
            if (RightWep > 0 && Engine.Elements.TypeCollections.UnitTypes[DisplayedUnit].WeaponSlots == 2)
                cost += Engine.Elements.TypeCollections.WeaponTypes[RightWep].EquipCost;
            String costs = cost.ToString();
            OurMain.spriteBatch.Draw(OurMain.GUI.CCard.Shardium, new Rectangle(width - 28, height - 240 -
                        OurMain.GUI.MRender.cOutPutRenderSize - 17, 20, 20), new Color(b, b, b, b));
            // The cost text is right-aligned to width - 35 by subtracting its measured width and
            // drawn twice, once as a black shadow offset by 2 pixels.
            Vector2 MS = smallFont.MeasureString(costs);
            OurMain.spriteBatch.DrawString(smallFont, costs, new Vector2(width - 35 - MS.X + 2,
                height - 240 - OurMain.GUI.MRender.cOutPutRenderSize - 17 + 2), new Color(0, 0, 0, (int)b));
            OurMain.spriteBatch.DrawString(smallFont, costs, new Vector2(width - 35 - MS.X,
                height - 240 - OurMain.GUI.MRender.cOutPutRenderSize - 17), new Color(b, b, b, b));

            // Second, draw the buttons
            bool Above = false;
            // Above becomes true after the first hovered button draws its tooltip, so later
            // buttons draw normally and only one tooltip appears even if rectangles overlap.
            for (int i = 0; i < Btns.Length; i++)
            {
                if (Btns[i] != Vector4.Zero)
                {
                    // Availability follows the same rules as Update, so a button that cannot be
                    // used is not drawn at all.
                    bool MouseOver = HasTech(i);
                    if (i == 13 && (Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Behavior == Engine.Elements.UnitBehavior.Airborne ||
                        Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Unit_Identifier == Engine.Elements.TypeCollections.Unit_ID.Manticore))
                        MouseOver = false;
                    if (MouseOver == true)
                    {
                        int X = (int)Btns[i].X;
                        int Y = (int)Btns[i].Y;
                        int W = (int)Btns[i].Z;
                        int H = (int)Btns[i].W;

                        bool inRect = false;

                        if (mouseX >= X && mouseX <= X + W && mouseY >= Y && mouseY <= Y + H)
                            inRect = true;
                        // Normal state draws the plain button, a selected overlay when the slot
                        // matches LeftWep (slot i for type i + 1, slot 13 for type 0), and then
                        // the weapon icon.
                        if (!inRect || Above)
                        {
                            OurMain.spriteBatch.Draw(Btn[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                            if (LeftWep == i + 1 && i != 13)
                                OurMain.spriteBatch.Draw(Btn_Sel[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                            if (LeftWep == 0 && i == 13)
                                OurMain.spriteBatch.Draw(Btn_Sel[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));

                            OurMain.spriteBatch.Draw(WeaponTex[i], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                        }

                        // Hover state draws the lit button and the tooltip and previews the
                        // weapon. It requires Displaying, so nothing lights up during fade-out.
                        if (mouseX >= X && mouseX <= X + W && mouseY >= Y && mouseY <= Y + H && Displaying == true)
                        {
                            if (!Above)
                            {
                                OurMain.spriteBatch.Draw(Btn_Lit[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                                if (LeftWep == i + 1 && i != 13)
                                    OurMain.spriteBatch.Draw(Btn_Sel[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                                if (LeftWep == 0 && i == 13)
                                    OurMain.spriteBatch.Draw(Btn_Sel[OurMain.CurrentPlayer - 1], new Rectangle(X, Y, W, H), new Color(b, b, b, b));
                                
                                OurMain.spriteBatch.Draw(WeaponTex[i], new Rectangle(X, Y, W, H), new Color(b, b, b, b));

                                Vector2 WT = smallFont.MeasureString(Tooltips[i]);
                                Vector2 ET = smallFont.MeasureString(ExtraText[i]);
                                Vector2 ET2 = smallFont.MeasureString(ExtraText_2[i]);
                                Vector2 SP = smallFont.MeasureString(Special[i]);

                                // Tooltip height is the sum of the four text heights, and its
                                // width is the widest of them. The box is drawn to the left of
                                // width - 256, padded by 8 on every side.
                                Vector2 EP = Vector2.Add(WT, ET);
                                EP = Vector2.Add(EP, ET2);
                                EP = Vector2.Add(EP, SP);

                                EP.X = WT.X;
                                if (ET.X > EP.X) EP.X = ET.X;
                                if (ET2.X > EP.X) EP.X = ET2.X;
                                if (SP.X > EP.X) EP.X = SP.X;

                                OurMain.spriteBatch.Draw(TooltipWnd[OurMain.CurrentPlayer - 1], new Rectangle(width - 256 - (int)EP.X - 8, height - 240 -
                                            OurMain.GUI.MRender.cOutPutRenderSize - 8, (int)EP.X + 16, (int)EP.Y + 16), Color.White);

                                //Write the info text
                                Color FontColor = Color.LightSkyBlue;
                                if (OurMain.CurrentPlayer == 2)
                                    FontColor = Color.LightGreen;
                                if (OurMain.CurrentPlayer == 3)
                                    FontColor = Color.LightPink;
                                if (OurMain.CurrentPlayer == 4)
                                    FontColor = Color.LightYellow;
                                OurMain.spriteBatch.DrawString(smallFont, Tooltips[i], new Vector2(width - 256 - EP.X + 1, height - 240 + 1 -
                                        OurMain.GUI.MRender.cOutPutRenderSize), Color.Black);
                                OurMain.spriteBatch.DrawString(smallFont, Tooltips[i], new Vector2(width - 256 - EP.X, height - 240 -
                                        OurMain.GUI.MRender.cOutPutRenderSize), FontColor);

                                // BG walks down the lines in order: name, then Special (its height
                                // is added even when the line is skipped), then ExtraText_2, then
                                // ExtraText.
                                float BG = WT.Y;
                                if (Special[i].Length > 1)
                                {
                                    OurMain.spriteBatch.DrawString(smallFont, Special[i], new Vector2(width - 256 - EP.X + 1, height - 240 + BG + 1 -
                                        OurMain.GUI.MRender.cOutPutRenderSize), Color.Black);
                                    OurMain.spriteBatch.DrawString(smallFont, Special[i], new Vector2(width - 256 - EP.X, height - 240 + BG -
                                        OurMain.GUI.MRender.cOutPutRenderSize), SpecialColor[i]);
                                }
                                
                                BG += SP.Y;
                                OurMain.spriteBatch.DrawString(smallFont, ExtraText_2[i], new Vector2(width - 256 - EP.X + 1, height - 240 + BG + 1 -
                                       OurMain.GUI.MRender.cOutPutRenderSize), Color.Black);
                                OurMain.spriteBatch.DrawString(smallFont, ExtraText_2[i], new Vector2(width - 256 - EP.X, height - 240 + BG -
                                       OurMain.GUI.MRender.cOutPutRenderSize), Color.White);
                                
                                BG += ET2.Y;
                                OurMain.spriteBatch.DrawString(smallFont, ExtraText[i], new Vector2(width - 256 - EP.X + 1, height - 240 + BG + 1 -
                                        OurMain.GUI.MRender.cOutPutRenderSize), Color.Black);
                                OurMain.spriteBatch.DrawString(smallFont, ExtraText[i], new Vector2(width - 256 - EP.X, height - 240 + BG -
                                       OurMain.GUI.MRender.cOutPutRenderSize), FontColor);

                                // Display the item
                                // simulate the button press
                                if (i == 13 && Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Behavior != Engine.Elements.UnitBehavior.Airborne)
                                {
                                    // Hovering only previews the weapon and queues nothing; the
                                    // loadout stays on the last hovered weapon after the cursor
                                    // leaves.
                                    SimulateEquip(0, true);
                                    SimulateEquip(0, false);
                                }
                                if (i < 13)
                                {
                                    SimulateEquip(i + 1, true);
                                    SimulateEquip(i + 1, false);
                                }

                                Above = true;
                            }
                        }
                    }
                }
            }
            OurMain.spriteBatch.End();

            // Third, draw the selection "halos"
            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            // Additive pass that draws the halo around the button matching MarkedWep. In this
            // pass, slot 13 is turned off only for airborne units.
            for (int i = 0; i < Btns.Length; i++)
            {
                if (Btns[i] != Vector4.Zero)
                {
                    bool MouseOver = HasTech(i);
                    if (i == 13 && Engine.Elements.TypeCollections.UnitTypes[CurrentlyDisplayed].Behavior == Engine.Elements.UnitBehavior.Airborne)
                        MouseOver = false;
                    if (MouseOver == true)
                    {
                        if (this.MarkedWep >= 0)
                        {
                            if ((i < 13 && MarkedWep == i + 1) || (i == 13 && MarkedWep == 0))
                            {
                                int X = (int)Btns[i].X;
                                int Y = (int)Btns[i].Y;
                                int W = (int)Btns[i].Z;
                                int H = (int)Btns[i].W;

                                Rectangle RenderRect = new Rectangle(X - 32, Y - 32,
                                W + 64, H + 64);

                                // The sheet is 8 cells wide with 256 pixel cells, so frame 19
                                // gives row 2, column 3 and source (768, 512). The halo rectangle
                                // extends 32 pixels past each side of the button.
                                int ft = sqrCurrentFrame / 8;
                                int fx = (sqrCurrentFrame - ft * 8) * 256;
                                int fy = ft * 256;
                                Rectangle frame = new Rectangle(fx, fy, 256, 256);

                                // Draw that thing
                                OurMain.spriteBatch.Draw(SelTex, RenderRect, frame, new Color(b, b, b, b));
                            }
                        }
                    }
                }
            }
            OurMain.spriteBatch.End();
        }
    }
}
