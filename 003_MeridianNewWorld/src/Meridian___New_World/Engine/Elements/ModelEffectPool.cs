/*
 * Loads and holds the shared rendering resources for units, buildings, weapons and decor. These
 * are a table of 175 lighting effects addressed by fixed slot numbers, three material effects,
 * per-type model arrays and building shadow textures. LoadContent builds everything once: it fills
 * the effect slots from Game.Content, then calls LoadTilesetRelatedTextures for all four tileset
 * names, loads the shadow textures and finally calls LoadModelPool, which walks the unit and
 * weapon type tables. UnpowerPlayer and RepowerPlayer later swap emissive maps on one player's
 * building and turret slots and record the result in PlayerUnpowered, so they need LEffects to
 * exist and must only run after LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Meridian___New_World;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Effects.Forward;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using SgMotion;
using SgMotion.Controllers;
using Microsoft.Xna.Framework.Audio;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Deriving from DrawableGameComponent gives the class GraphicsDevice and Game.Content. Its
    /// LoadContent override builds the whole pool, and everything else here reads or edits what
    /// that pass created.
    /// </summary>
    public class ModelEffectPool : Microsoft.Xna.Framework.DrawableGameComponent
    {

        
        /// <summary>
        /// Material effect loaded in LoadContent from the static tire material asset. It gets the
        /// tank tire texture on its "Diffuse" parameter and the tire normal texture on its "Normal"
        /// parameter.
        /// </summary>
        public SasEffect StaticTireEffect;
        /// <summary>
        /// Same two tire textures as StaticTireEffect, but set on a separate material asset, so the
        /// two effects can be given different parameter values without affecting each other.
        /// </summary>
        public SasEffect DynamicTireEffect;
        /// <summary>
        /// Force-field material with alpha transparency and double-sided rendering. Its "Diffuse"
        /// parameter holds the static force-field texture and its "Normal" parameter holds the
        /// animated one.
        /// </summary>
        public SasEffect ForceFieldEffect;
        /// <summary>
        /// Slot table of lighting effects, indexed 0 to EffectNum. Slots never assigned by
        /// LoadContent or LoadTilesetRelatedTextures stay null (for example 21 to 24, 34, 99 and
        /// 100), so any reader must null-check. Groups of four team-coloured slots always run Blue,
        /// Green, Red, Yellow.
        /// </summary>
        public LightingEffect[] LEffects;
        /// <summary>
        /// Highest valid slot index, not a count: LEffects is allocated with EffectNum + 1 = 175
        /// entries and every loop over it uses &lt;=. Raising it only adds empty slots unless
        /// matching construction code is added.
        /// </summary>
        int EffectNum = 174;       

        /// <summary>
        /// Stays null until LoadModelPool runs at the end of LoadContent.
        /// </summary>
        public Model SelModel; //Holder for the Select Model
        /// <summary>
        /// Indexed the same way as TypeCollections.UnitTypes. An entry is filled only when that
        /// type is not animated, so animated types leave null here and use AnimUnitModel instead.
        /// </summary>
        public Model[] UnitModel; //The stored Unit Model
        /// <summary>
        /// Extra moving parts, indexed like UnitTypes. Only three unit identifiers fill UnitAnim1
        /// and only two of those also fill UnitAnim2; all other entries stay null.
        /// </summary>
        public Model[] UnitAnim1, UnitAnim2;
        /// <summary>
        /// Indexed like TypeCollections.WeaponTypes. Entries stay null for weapon types that are
        /// not manually equippable.
        /// </summary>
        public Model[] WepModel; //The stored Wep Model
        /// <summary>
        /// Three model stages per unit type, indexed like UnitTypes, filled only for types whose
        /// Behavior is Building and null for every other type.
        /// </summary>
        public Model[] Ul_0, Ul_1, Ul_2; //The unloading models
        /// <summary>
        /// Complement of UnitModel: for each UnitTypes index exactly one of UnitModel[i] and
        /// AnimUnitModel[i] is loaded, chosen by the type's Animated flag.
        /// </summary>
        public SkinnedModel[] AnimUnitModel;


        /// <summary>
        /// Indexed like UnitTypes. Filled only for building types with UnitSize above 1, so smaller
        /// buildings and non-buildings have null here.
        /// </summary>
        public Texture2D[] ShadowTex; //Contains the shadow textures

        /// <summary>
        /// Five entries so that player IDs 1 to 4 index directly. Index 0 changes only if 0 is
        /// passed to UnpowerPlayer or RepowerPlayer, and an ID above 4 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool[] PlayerUnpowered; //If the player is unpowered

        /// <summary>
        /// Scratch holder reassigned before every effect clone in LoadContent. Because
        /// ContentManager caches assets by name, each reload of the same model name returns the
        /// already loaded instance rather than reading the file again.
        /// </summary>
        SkinnedModel ReferenceModel;
        /// <summary>
        /// Created inside LoadContent's guarded block, so it doubles as the marker that the pool is
        /// already built; while it is non-null a repeated LoadContent skips all loading.
        /// </summary>
        public SunBurnBasicEffect be;

        Main aMain;
        /// <summary>
        /// Second content manager with its own asset cache, used for decor textures. Assets loaded
        /// through it are separate instances from any loaded by Game.Content and are released only
        /// by unloading this manager.
        /// </summary>
        public ContentManager decorcontent;

        /// <summary>
        /// Only sets up state; no graphics asset is touched here. Every array except
        /// PlayerUnpowered stays null until LoadContent, so nothing else should be called before
        /// then.
        /// </summary>
        public ModelEffectPool(Game game, Main ourMain)
            : base(game)
        {
            PlayerUnpowered = new bool[5];
            aMain = ourMain;
            // Sharing game.Services gives this manager the same graphics device service that
            // Game.Content uses, which it needs to create textures.
            decorcontent = new ContentManager(game.Services);
            
            // Asset names passed to decorcontent.Load are resolved under this folder, so
            // "Textures\Decor\Plants\Plant_01_D" is read from
            // Content\Textures\Decor\Plants\Plant_01_D.xnb.
            decorcontent.RootDirectory = "Content";
        }

        /// <summary>
        /// Replaces the emissive map on the five slots that belong to one player (three building
        /// variants and two turret types) with the shared unpowered texture, then marks the player
        /// as unpowered. LEffects must already be built, or the first assignment throws
        /// NullReferenceException.
        /// </summary>
        public void UnpowerPlayer(int PlayerID)
        {
            // Slot 59 is the last turret slot, so this range covers every slot any player owns.
            // For each player, exactly five indices in it match.
            for (int i = 0; i <= 59; i++)
            {
                // Player p owns slots p-1, p+3, p+7, p+51 and p+55, i.e. the first slot of each
                // Blue, Green, Red, Yellow group. For player 1 that gives 0, 4, 8, 52 and 56. The
                // non-short-circuit | gives the same truth value as || here.
                if (PlayerID == 1 && (i == 0 | i == 4 | i == 8 | i == 52 | i == 56 ))
                {
                    // Game.Content caches by asset name, so all five matching slots end up
                    // pointing at one shared unpowered texture instance.
                    LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Unpowered");
                }

                // Player 2 takes the second slot of each group: 1, 5, 9, 53 and 57.
                if (PlayerID == 2 && (i == 1 | i == 5 | i == 9 | i == 53 | i == 57))
                {
                    LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Unpowered");
                }

                // Player 3 takes the third slot of each group: 2, 6, 10, 54 and 58, which are the
                // Red entries in LoadContent.
                if (PlayerID == 3 && (i == 2 | i == 6 | i == 10 | i == 54 | i == 58))
                {
                    LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Unpowered");
                }

                // Player 4 takes the last slot of each group: 3, 7, 11, 55 and 59.
                if (PlayerID == 4 && (i == 3 | i == 7 | i == 11 | i == 55 | i == 59))
                {
                    LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Unpowered");
                }

            }

            // Set only after the textures are swapped. An ID of 0 changes no texture but still
            // sets index 0, and an ID of 5 or more changes nothing and then throws here.
            PlayerUnpowered[PlayerID] = true;
        }

        /// <summary>
        /// Undoes UnpowerPlayer by reloading exactly the emissive maps LoadContent first gave the
        /// player's five slots. The flag is not checked first, so calling this for a powered player
        /// simply reassigns the same cached textures.
        /// </summary>
        public void RepowerPlayer(int PlayerID)
        {
            // Same slot sweep and same per-player slot pattern as UnpowerPlayer, so the two
            // methods always touch the same five entries.
            for (int i = 0; i <= 59; i++)
            {
                // The three building variants use a glow map that is shared by all colours. For
                // player 1 these are slots 0, 4 and 8, matching the Buildings_1/2/3_Illum maps set
                // in LoadContent.
                if (PlayerID == 1)
                {
                    if (i == 0) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Illum");
                    if (i == 4) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Illum");
                    if (i == 8) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Illum");
                    // Turret glow maps are colour-specific, so player 1's turret slots 52 and 56
                    // get the blue turret emissive textures back, the same ones LoadContent
                    // assigned.
                    if (i == 52) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Blue");
                    if (i == 56) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Blue");
                }

                // Player 2 gets the same shared building glow maps on slots 1, 5 and 9 and the
                // green turret glow maps on 53 and 57.
                if (PlayerID == 2)
                {
                    if (i == 1) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Illum");
                    if (i == 5) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Illum");
                    if (i == 9) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Illum");
                    if (i == 53) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Green");
                    if (i == 57) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Green");
                }

                // Player 3 gets the shared building glow maps on slots 2, 6 and 10 and the red
                // turret glow maps on 54 and 58.
                if (PlayerID == 3)
                {
                    if (i == 2) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Illum");
                    if (i == 6) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Illum");
                    if (i == 10) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Illum");
                    if (i == 54) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Red");
                    if (i == 58) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Red");
                }

                // Player 4 gets the shared building glow maps on slots 3, 7 and 11 and the yellow
                // turret glow maps on 55 and 59.
                if (PlayerID == 4)
                {
                    if (i == 3) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Illum");
                    if (i == 7) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Illum");
                    if (i == 11) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Illum");
                    if (i == 55) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Yellow");
                    if (i == 59) LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Yellow");
                }
            }

            // Cleared after the textures are restored. An ID outside 0 to 4 throws here, after the
            // loop has already run.
            PlayerUnpowered[PlayerID] = false;
        }

        /// <summary>
        /// Releases the effect in one slot and leaves the slot null, so null-checking readers treat
        /// it as empty. Calling it on a slot that is already null throws NullReferenceException
        /// from Dispose.
        /// </summary>
        private void ClearLEffect(int i)
        {
            LEffects[i].Dispose();
            LEffects[i] = null;
        }

        /// <summary>
        /// Loads every unit, weapon and selection model, reading TypeCollections.UnitTypes and
        /// WeaponTypes. Those tables must be filled before this runs, and every asset name they
        /// hold must exist or Load throws ContentLoadException. LoadContent calls it as its last
        /// step.
        /// </summary>
        public void LoadModelPool()
        {
            

            // Loaded once. Repeated calls return the cached instance from Game.Content.
            SelModel = Game.Content.Load<Model>("Models\\Plane"); //Used to select models with the mouse
            // All unit arrays are reallocated at the UnitTypes length on each call. The index of
            // an entry always equals the index of its type in UnitTypes.
            UnitModel = new Model[TypeCollections.UnitTypes.Length]; //Create a place for Unit Model Storage
            AnimUnitModel = new SkinnedModel[TypeCollections.UnitTypes.Length];
            
            UnitAnim1 = new Model[TypeCollections.UnitTypes.Length]; //Create a place for Unit Model Storage Anim 1 (something moving on that building)
            UnitAnim2 = new Model[TypeCollections.UnitTypes.Length]; //Create a place for Unit Model Storage Anim 2

            Ul_0 = new Model[TypeCollections.UnitTypes.Length]; //Create a place for the unloading models
            Ul_1 = new Model[TypeCollections.UnitTypes.Length]; //Create a place for the unloading models
            Ul_2 = new Model[TypeCollections.UnitTypes.Length]; //Create a place for the unloading models

            // The checks below are independent ifs, so one type can get a base model, animation
            // parts and unloading stages in the same pass.
            for (int i = 0; i < TypeCollections.UnitTypes.Length; i++)
            {
                // Exactly one of this branch and the next runs for each type. The same ModelName
                // is loaded either as a plain Model or as a SkinnedModel, depending on the
                // Animated flag.
                if (!TypeCollections.UnitTypes[i].Animated)
                {
                    UnitModel[i] = Game.Content.Load<Model>(TypeCollections.UnitTypes[i].ModelName); //Load the model into the pointer location

                }
                if (TypeCollections.UnitTypes[i].Animated)
                {
                    // ModelName must point to an asset built as a SkinnedModel. Loading a plain
                    // model asset through this type fails at load time.
                    AnimUnitModel[i] = Game.Content.Load<SkinnedModel>(TypeCollections.UnitTypes[i].ModelName);
                }
                // Identifier-specific parts. A type matching none of these three identifiers keeps
                // null in both UnitAnim arrays.
                if (TypeCollections.UnitTypes[i].Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                {

                    UnitAnim1[i] = Game.Content.Load<Model>("Models\\Buildings\\Shardium_Mine\\Fan"); //Load the Fan
                    UnitAnim2[i] = Game.Content.Load<Model>("Models\\Buildings\\Shardium_Mine\\Wheel"); //Load the wheel
                }

                // Only one extra part for this identifier, so UnitAnim2 stays null for it.
                if (TypeCollections.UnitTypes[i].Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
                {

                    UnitAnim1[i] = Game.Content.Load<Model>("Models\\Buildings\\Light_Factory\\Radar"); //Load the Radar
                }
                // Both extra slots are filled for this identifier, like the mine above.
                if (TypeCollections.UnitTypes[i].Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                {

                    UnitAnim1[i] = Game.Content.Load<Model>("Models\\Buildings\\Turret_Center\\R_Main"); //Load Rotating Head
                    UnitAnim2[i] = Game.Content.Load<Model>("Models\\Buildings\\Turret_Center\\R_Tiny"); //Load Rotating Objects
                }


                // Only Building types get the three unloading stages. Their Compl_0..2 names
                // must point to existing assets, or Load throws.
                if (TypeCollections.UnitTypes[i].Behavior == UnitBehavior.Building)
                {
                    // Each building type must name three valid assets in Compl_0, Compl_1 and
                    // Compl_2. These arrays stay null at the same indices where the type is not a
                    // building.
                    Ul_0[i] = Game.Content.Load<Model>(TypeCollections.UnitTypes[i].Compl_0); //Load the complete model

                    Ul_1[i] = Game.Content.Load<Model>(TypeCollections.UnitTypes[i].Compl_1); //Shut building 1
                    Ul_2[i] = Game.Content.Load<Model>(TypeCollections.UnitTypes[i].Compl_2); //Shut building 2
                    
                }
            }

            // Sized by WeaponTypes, independent of the unit arrays above.
            WepModel = new Model[TypeCollections.WeaponTypes.Length]; //Create a place for Wep Model Storage

            for (int i = 0; i < TypeCollections.WeaponTypes.Length; i++)
            {
                // Non-equippable weapons keep a null model, so readers must check before drawing.
                if (TypeCollections.WeaponTypes[i].ManuallyEquippable)
                {
                    // The asset path is built from the weapon's name: a weapon named "Rifle" would
                    // load "Models\Weapons\Rifle". Names therefore must match asset file names
                    // exactly.
                    WepModel[i] = Game.Content.Load<Model>("Models\\Weapons\\" + TypeCollections.WeaponTypes[i].WeaponName); //Load the model into the pointer location
                }
            }


        }

        /// <summary>
        /// Builds the decor effects for one tileset into fixed LEffects slots, using decorcontent.
        /// Each matching slot gets a fresh LightingEffect that replaces whatever was there.
        /// LEffects must already be allocated. The name match is case-sensitive, and an unknown
        /// name still gets the non-Winter slots plus the two unconditional slots 47 and 48.
        /// </summary>
        public void LoadTilesetRelatedTextures(string Tileset)
        {
            // Walks every slot and tests each one against every tileset branch. Most indices match
            // nothing and are left untouched.
            for (int i = 0; i <= EffectNum; i++)
            {
                // Support marks outdoor-style decor that gets the shared finishing step at the end
                // of the loop body. Creation exempts a slot from double-sidedness in that step.
                // Both reset for each index.
                bool Support = false;
                bool Creation = false;

                // Slot 25 is built for both Nature and Interior. When both are loaded, the later
                // call's effect is the one left in the slot.
                if (Tileset == "Nature" || Tileset == "Interior")
                {
                    if (i == 25)
                    {
                        //Plant
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\Plant_01_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\Plant_01_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\Plant_01_S");
                        // Clipped transparency cuts away pixels by the diffuse alpha instead of
                        // blending them, so the result does not depend on draw order.
                        LEffects[i].TransparencyMode = TransparencyMode.Clipped;
                        Support = true;
                    }
                }
                // Every tileset other than Winter, including unknown names, builds these rock
                // slots. After LoadContent's four calls, slots 26 to 33 hold the Desert call's
                // copies.
                if (Tileset != "Winter")
                {
                    // Asset number is i - 25, so slots 26, 27 and 28 load Stone_01, Stone_02 and
                    // Stone_03.
                    if (i >= 26 && i <= 28)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        // Convert.ToString gives a single digit here, so the fixed "Stone_0"
                        // prefix yields names like "Stone_02". The range limits keep the number
                        // between 1 and 9.
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 25) + "_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 25) + "_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 25) + "_S");
                        Support = true;
                    }
                    // Offset i - 24 skips asset number 4: slot 29 loads Stone_05 and slot 33 loads
                    // Stone_09.
                    if (i >= 29 && i <= 33)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 24) + "_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 24) + "_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 24) + "_S");
                        Support = true;
                    }
                }
                // Winter rocks use separate slots, 35 to 42, so they can sit beside the non-Winter
                // rocks in 26 to 33.
                if (Tileset == "Winter")
                {
                    // Offset i - 34 maps slots 35, 36 and 37 to Stone_01, Stone_02 and Stone_03.
                    if (i >= 35 && i <= 37)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        // Only the diffuse and specular maps have frozen variants. The normal map
                        // is the same plain stone normal the non-Winter slots use.
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 34) + "_Frozen_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 34) + "_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 34) + "_Frozen_S");
                        Support = true;
                    }
                    // Offset i - 33 again skips number 4: slot 38 loads Stone_05 and slot 42 loads
                    // Stone_09.
                    if (i >= 38 && i <= 42)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 33) + "_Frozen_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 33) + "_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_0" + Convert.ToString(i - 33) + "_Frozen_S");
                        Support = true;
                    }

                }
                // Bark slots 43 and 44 are built for every non-Winter tileset, and Winter uses its
                // own bark slots 49 and 50 instead.
                if (Tileset != "Winter")
                {
                    if (i == 43)
                    {
                        //Tree
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_a_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_a_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_a_S");

                        Support = true;
                    }
                    if (i == 44)
                    {
                        //Tree
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_b_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_b_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_b_S");
                        Support = true;
                    }
                }
                // Slot 45 is limited to Nature and Interior, unlike slot 46 just below, which
                // Desert also gets.
                if (Tileset == "Nature" || Tileset == "Interior")
                {
                    if (i == 45)
                    {
                        //BrunchMass
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_01_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_01_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_01_S");
                        // Clipped transparency, as on the plant slot, so branch cut-outs need no
                        // sorting.
                        LEffects[i].TransparencyMode = TransparencyMode.Clipped;
                        Support = true;
                    }
                }
                // Slot 46 reads from the Plants folder even though its neighbours read from Trees.
                if (Tileset != "Winter")
                {
                    if (i == 46)
                    {
                        //BrunchMass
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\brunches_03_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\brunches_03_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Plants\\brunches_03_S");
                        LEffects[i].TransparencyMode = TransparencyMode.Clipped;
                        Support = true;
                    }
                }
                // No tileset condition, so slots 47 and 48 are rebuilt on every call. After
                // LoadContent, the Winter call's effects are the ones left.
                if (i == 47)
                {
                    //BrunchEnd
                    LEffects[i] = new LightingEffect(GraphicsDevice);
                    LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\wood_ends_D");
                    LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\wood_ends_N");
                    LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\wood_ends_S");
                    Support = true;
                }
                if (i == 48)
                {
                    //Rock
                    LEffects[i] = new LightingEffect(GraphicsDevice);
                    LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Rock_D");
                    LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Rock_N");
                    LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Rock_S");
                    Support = true;
                }
                // Winter-only tree slots.
                if (Tileset == "Winter")
                {
                    if (i == 49)
                    {
                        //Tree
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        // Winter bark gets its own diffuse map but reuses the bark_01 normal and
                        // specular maps, the same pair slot 43 uses.
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_02_a_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_a_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_a_S");

                        Support = true;
                    }
                    if (i == 50)
                    {
                        //Tree
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        // Same pattern for the second bark variant: bark_02_b diffuse with the
                        // bark_01_b normal and specular maps of slot 44.
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_02_b_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_b_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\bark_01_b_S");
                        Support = true;
                    }
                    // Winter's own branch effect, clipped like slots 45 and 46.
                    if (i == 51)
                    {
                        //BrunchMass
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_02_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_02_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Trees\\brunches_02_S");
                        LEffects[i].TransparencyMode = TransparencyMode.Clipped;
                        Support = true;
                    }
                }
                // Gate slots come in pairs per tileset: an opaque gate in 68, 69 or 70 and a faded
                // copy in 162, 163 or 164.
                if (Tileset == "Nature" || Tileset == "Interior")
                {
                    if (i == 68)
                    {
                        //Gate
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        Support = true;
                    }

                    // Same three textures as slot 68, drawn with Outline transparency at
                    // TransparencyAmount 0.4, so it renders as a partly transparent version of the
                    // gate.
                    if (i == 162)
                    {
                        //Gate2
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                        LEffects[i].TransparencyAmount = 0.4f;
                        Support = true;
                    }
                }
                // Desert gates swap in a desert diffuse map and reuse the standard gate normal and
                // specular maps.
                if (Tileset == "Desert")
                {
                    if (i == 69)
                    {
                        //Gate
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D_des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        Support = true;
                    }

                    // The Desert counterpart of slot 162: same fade settings, with the desert
                    // diffuse map.
                    if (i == 163)
                    {
                        //Gate2
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D_des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                        LEffects[i].TransparencyAmount = 0.4f;
                        Support = true;
                    }
                }
                // Winter gates follow the Desert pattern with the winter diffuse map.
                if (Tileset == "Winter")
                {
                    if (i == 70)
                    {
                        //Gate
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D_winter");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        Support = true;
                    }

                    // The Winter counterpart of slot 162: same fade settings, with the winter
                    // diffuse map.
                    if (i == 164)
                    {
                        //Gate2
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_D_winter");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\StoneGate_S");
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                        LEffects[i].TransparencyAmount = 0.4f;
                        Support = true;
                    }
                }
                // Interior-only indoor set. Apart from the two walls, none of these slots sets
                // Support, so they skip the finishing step and keep the effect defaults for
                // diffuse colour and sidedness unless set here.
                if (Tileset == "Interior")
                {
                    // Wall slots have no normal map. They take an emissive map and half specular
                    // strength, and Support makes them double-sided with the near-black diffuse
                    // colour.
                    if (i == 91)
                    {
                        //Wall 1
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Wall_1_S");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Wall_1_E");
                        LEffects[i].SpecularAmount = 0.5f;
                        Support = true;
                    }

                    if (i == 93)
                    {
                        //Wall 2
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Wall_2_S");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Wall_2_E");
                        LEffects[i].SpecularAmount = 0.5f;
                        Support = true;
                    }
                    // The same texture is loaded as both diffuse and emissive map. Support stays
                    // false, so this slot stays single-sided with the default diffuse colour.
                    if (i == 94)
                    {
                        //Column
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Column_D");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Column_S");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Column_D");
                        LEffects[i].SpecularAmount = 0.5f;                        
                    }
                    // Zero specular amount and power switch off highlights for this slot. Many
                    // indoor slots below use the same pair.
                    if (i == 95)
                    {
                        //Door
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Door_D");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Door_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Door_S");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Door_D");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Diffuse plus a separate illumination map, no normal map, highlights off.
                    if (i == 96)
                    {
                        //Something Structure
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Structure");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Structure_Illum");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }

                    // These indices hold LoadContent's team-coloured unit effects. Skipping them
                    // here, and for 97 to 104 below, moves to the next index without touching
                    // those slots.
                    if (i == 110 || i == 111 || i == 112 || i == 113) continue;

                    if (i >= 97 && i <= 104)
                    {
                        continue;
                    }
                    // Screen effect with separate diffuse, specular-colour and emissive maps but
                    // highlights off.
                    if (i == 114)
                    {
                        //Screen
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Console_1_D");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Console_1_S");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Console_1_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // The first slot of a three-part room set (126 to 128): base surfaces with
                    // glow, a light layer with Outline transparency, and a screen layer with Alpha
                    // blending. Several rooms below repeat this pattern.
                    if (i == 126)
                    {
                        //Lab
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Donovan_Lab_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Donovan_Lab_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Creation is set, but Support stays false for this slot, so the finishing
                    // step at the end of the loop does not run for it.
                    if (i == 127)
                    {
                        //Lab
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Donovan_Lab_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    // The screen layer uses Alpha transparency, so its diffuse alpha blends it
                    // over what is behind it.
                    if (i == 128)
                    {
                        //Lab
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Donovan_Lab_Screen");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                    }
                    // Second room set, 130 to 132, with the same base, light and screen layout as
                    // 126 to 128.
                    if (i == 130)
                    {
                        //Materialize
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Simulations_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Simulations_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 131)
                    {
                        //Materialize
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Simulations_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    if (i == 132)
                    {
                        //Materialize
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Simulations_Screen");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                    }
                    // Three plain diffuse-only component slots, 133 to 135, with highlights off.
                    if (i == 133)
                    {
                        //Dropship comp1
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\DShip_Component1");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 134)
                    {
                        //Dropship comp2
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\DShip_Component2");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 135)
                    {
                        //Dropship comp3
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\DShip_Component3");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Two-part set: a base with glow in 136 and an alpha-blended screen in 137,
                    // without a light layer.
                    if (i == 136)
                    {
                        //Storage
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Storage_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Storage_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 137)
                    {
                        //Storage
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Storage_Screen");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                    }
                    // Three-part set 143 to 145. Its third slot takes its diffuse map from the
                    // army glass texture and uses the briefing screen as emissive map instead of a
                    // blended screen.
                    if (i == 143)
                    {
                        //Briefing
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 144)
                    {
                        //Briefing
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    // The diffuse map comes from the Army folder and is the same asset slots 78,
                    // 92 and 157 use.
                    if (i == 145)
                    {
                        //Briefing
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Army\\DropShipGlass_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_Screen");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Two-part set 149 and 150: base with glow and an outline light layer.
                    if (i == 149)
                    {
                        //Tech Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\TechRoom_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\TechRoom_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 150)
                    {
                        //Tech Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\TechRoom_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    // Four-slot set 151 to 154: base, light layer, screen and a second base with
                    // its own glow map.
                    if (i == 151)
                    {
                        //Map Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 152)
                    {
                        //Map Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    if (i == 153)
                    {
                        //Map Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_Screen");

                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        // Support is not set, so double-sidedness is set directly for this screen
                        // slot.
                        LEffects[i].DoubleSided = true;
                    }
                    if (i == 154)
                    {
                        //Map Room
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_D_M");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\MapRoom_E_M");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Two-part set 155 and 156, like the tech room pair.
                    if (i == 155)
                    {
                        //Crew Quarters
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\CrewQ_D");
                        LEffects[i].EmissiveMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\CrewQ_E");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 156)
                    {
                        //Crew Quarters
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        Creation = true;
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\CrewQ_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                }
                // Desert rocks use their own slots, 71 to 75. Each slot takes a hand-picked stone
                // number (09, 02, 03, 05, 06), not a computed offset, with a desert diffuse map
                // and the shared normal and specular maps.
                if (Tileset == "Desert")
                {
                    if (i == 71)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_09_D_Des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_09_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_09_S");
                        Support = true;
                    }

                    if (i == 72)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_02_D_Des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_02_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_02_S");

                        Support = true;
                    }
                    if (i == 73)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_03_D_Des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_03_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_03_S");
                        Support = true;
                    }

                    if (i == 74)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_05_D_Des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_05_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_05_S");

                        Support = true;
                    }
                    if (i == 75)
                    {
                        //Rock
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_06_D_Des");
                        LEffects[i].NormalMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_06_N");
                        LEffects[i].SpecularColorMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Stones\\Stone_06_S");
                        Support = true;
                    }
                }

                // Finishing step for every slot built with Support in this call. The effect
                // already exists because every branch that sets Support first creates it.
                if (Support)
                {
                    // Only slots built without the Creation flag are made double-sided here.
                    if (!Creation)
                    {
                        LEffects[i].DoubleSided = true;
                    }
                    // Near-black diffuse colour for supported decor. LoadContent's own final step
                    // uses Vector3.Zero for its slots instead.
                    LEffects[i].DiffuseColor = new Vector3(0.001f, 0.001f, 0.001f);                    
                }
            }
        }

        /// <summary>
        /// Builds the whole pool on the first call only. It loads the material effects, fills the
        /// LEffects slots in one indexed pass, adds the four tilesets' decor, loads shadow textures
        /// and finally the models. The order matters: LEffects must be allocated before
        /// LoadTilesetRelatedTextures, and TypeCollections must be filled before the shadow and
        /// model steps.
        /// </summary>
        protected override void LoadContent()
        {
            
            // be is assigned inside this block, so any later call skips straight to
            // base.LoadContent without reloading or recreating effects.
            if (be == null)
            {
                // The "Diffuse" and "Normal" parameter names must exist in each material asset for
                // these SetValue calls to work.
                StaticTireEffect = Game.Content.Load<SasEffect>("Materials\\Tire_StaticMaterial");
                StaticTireEffect.Parameters["Diffuse"].SetValue(Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tire"));
                StaticTireEffect.Parameters["Normal"].SetValue(Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tire_Normal"));

                // Same tire textures as the static material. Game.Content's cache makes both
                // effects share the same two texture instances.
                DynamicTireEffect = Game.Content.Load<SasEffect>("Materials\\TireMaterial");
                DynamicTireEffect.Parameters["Diffuse"].SetValue(Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tire"));
                DynamicTireEffect.Parameters["Normal"].SetValue(Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tire_Normal"));

                // The static texture goes to "Diffuse" and the animated one to "Normal". The
                // effect is made double-sided and alpha-blended here, not in the asset.
                ForceFieldEffect = Game.Content.Load<SasEffect>("Materials\\ForceFieldMaterial");
                ForceFieldEffect.Parameters["Diffuse"].SetValue(Game.Content.Load<Texture2D>("Materials\\ForceField_Static"));
                ForceFieldEffect.Parameters["Normal"].SetValue(Game.Content.Load<Texture2D>("Materials\\ForceField_Anim"));
                ForceFieldEffect.TransparencyMode = TransparencyMode.Alpha;
                ForceFieldEffect.DoubleSided = true;



                // Creating the basic effect is also what marks the pool as loaded for the guard
                // above.
                be = new SunBurnBasicEffect(GraphicsDevice);

                // 175 slots for indices 0 to 174. Every slot starts null, and the loop below fills
                // only the indices it names.
                LEffects = new LightingEffect[EffectNum + 1];
                // Independent ifs are tested in order for each index. When a creation block and a
                // shared-texture block both match, the creation block must come first.
                for (int i = 0; i <= EffectNum; i++)
                {
                    // Building variant 1, slots 0 to 3. The four diffuse maps follow the Blue,
                    // Green, Red, Yellow order that UnpowerPlayer and RepowerPlayer rely on.
                    if (i == 0)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Blue");
                    }
                    if (i == 1)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Green");
                    }
                    if (i == 2)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Red");
                    }
                    if (i == 3)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Yellow");
                    }
                    // Runs after the matching creation above in the same iteration. Moving it
                    // earlier would dereference a null slot. All four colours share one normal map
                    // and one glow map, and highlights are off.
                    if (i <= 3)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Normal");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_1_Illum");
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].SpecularAmount = 0f;
                    }
                    // Building variant 2, slots 4 to 7, with the same colour order.
                    if (i == 4)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Blue");
                    }
                    if (i == 5)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Green");
                    }
                    if (i == 6)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Red");
                    }
                    if (i == 7)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Yellow");
                    }
                    // Shared normal and glow maps for variant 2. These glow maps are what
                    // RepowerPlayer restores on slots 4 to 7.
                    if (i <= 7 && i >= 4)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Normal");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_2_Illum");
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].SpecularAmount = 0f;
                    }
                    // Building variant 3, slots 8 to 11.
                    if (i == 8)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Blue");
                    }
                    if (i == 9)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Green");
                    }
                    if (i == 10)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Red");
                    }
                    if (i == 11)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Yellow");
                    }
                    // Shared normal and glow maps for variant 3, restored by RepowerPlayer on
                    // slots 8 to 11.
                    if (i <= 11 && i >= 8)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Normal");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_3_Illum");
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].SpecularAmount = 0f;
                    }

                    // One resource slot with all four maps. It keeps default specular settings.
                    if (i == 12)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Shardium_D");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Shardium_N");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Shardium_S");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Shardium_E");
                    }

                    // Slots 13 to 16 start as copies of the first effect on the reference animated
                    // model's first mesh, so they inherit that effect's settings. The as-cast
                    // gives null if that effect is not a LightingEffect, and the next assignment
                    // would then throw.
                    if (i >= 13 && i <= 16)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        // Clone gives each slot its own effect object, so setting textures on one
                        // colour never changes the reference model or another slot.
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        if (i == 13)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Blue");
                        }
                        if (i == 14)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Green");
                        }
                        if (i == 15)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Red");
                        }
                        if (i == 16)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Yellow");
                        }

                        // Normal and specular maps are shared by all four colours, while the
                        // diffuse and emissive maps are chosen per colour.
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Specular");

                        if (i == 13)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Blue");
                        }
                        if (i == 14)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Green");
                        }
                        if (i == 15)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Red");
                        }
                        if (i == 16)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Yellow");
                        }
                    }
                    // Slots 17 to 20 use the same mech textures as 13 to 16, but on a freshly
                    // constructed LightingEffect instead of a clone, so they start from the
                    // effect's default settings.
                    if (i >= 17 && i <= 20)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 17)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Blue");
                        }
                        if (i == 18)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Green");
                        }
                        if (i == 19)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Red");
                        }
                        if (i == 20)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Specular");

                        if (i == 17)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Blue");
                        }
                        if (i == 18)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Green");
                        }
                        if (i == 19)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Red");
                        }
                        if (i == 20)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Yellow");
                        }
                    }

                    // Decides per index whether the final step makes the slot double-sided.
                    // Indices 21 to 24 are excluded, and every other filled slot is included.
                    bool DoubleSided = true;
                    if (i >= 21 && i <= 24)
                    {
                        DoubleSided = false;
                    }

                    // Anti-vehicle turret slots 52 to 55. The emissive maps set here are the ones
                    // RepowerPlayer restores.
                    if (i == 52)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Blue");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Blue");
                    }
                    if (i == 53)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Green");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Green");
                    }
                    if (i == 54)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Red");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Red");

                    }
                    if (i == 55)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Yellow");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_E_Yellow");

                    }

                    // Shared normal and specular maps for all four turret colours. This block
                    // needs the creation blocks above to have run first in the same iteration.
                    if (i <= 55 && i >= 52)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AV_Turret\\AV_Turret_Specular");
                    }
                    // Anti-infantry turret slots 56 to 59, the last slots UnpowerPlayer and
                    // RepowerPlayer touch.
                    if (i == 56)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Blue");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Blue");
                    }
                    if (i == 57)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Green");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Green");

                    }

                    if (i == 58)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Red");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Red");
                    }
                    if (i == 59)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Yellow");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_E_Yellow");
                    }

                    // Shared normal and specular maps for 56 to 59, with the same ordering
                    // requirement as the turret block above.
                    if (i <= 59 && i >= 56)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AI_Turret\\AI_Turret_Specular");
                    }

                    // Slots 60 to 63 are cloned from the same reference effect as the mech slots.
                    // Only the diffuse map varies by colour; one shared glow map is used for all
                    // four.
                    if (i >= 60 && i <= 63)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;

                        if (i == 60)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Trooper_Blue");
                        }
                        if (i == 61)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Trooper_Green");
                        }
                        if (i == 62)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Trooper_Red");
                        }
                        if (i == 63)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Trooper_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Specular");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Illum");
                    }

                    // Slots 64 to 67 are fresh effects with colour-specific diffuse and glow maps,
                    // e.g. slot 66 gets the red tank diffuse map and the red glow map.
                    if (i >= 64 && i <= 67)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 64)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tank_Blue");
                        }
                        if (i == 65)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tank_Green");
                        }
                        if (i == 66)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tank_Red");
                        }
                        if (i == 67)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\Tank_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Specular");

                        if (i == 64)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Illum_Blue");
                        }
                        if (i == 65)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Illum_Green");
                        }
                        if (i == 66)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Illum_Red");
                        }
                        if (i == 67)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Tank\\RGBY_Illum_Yellow");
                        }
                    }


                    // Single crate slot with diffuse, normal and specular maps from Game.Content
                    // rather than decorcontent.
                    if (i == 76)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\crate_D");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\crate_N");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\crate_S");
                    }

                    if (i == 77)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShip_D");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShip_N");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShip_S");
                    }

                    // Glass slot with SpecularAmount raised to 1, the strongest specular value set
                    // anywhere in this loop.
                    if (i == 78)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShipGlass_D");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShipGlass_N");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShipGlass_S");
                        LEffects[i].SpecularAmount = 1f;
                    }

                    // Slots 79 to 82 follow the fresh-effect pattern: colour diffuse, shared
                    // normal and specular, colour glow map.
                    if (i >= 79 && i <= 82)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 79)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Blue");
                        }
                        if (i == 80)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Green");
                        }
                        if (i == 81)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Red");
                        }
                        if (i == 82)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Specular");

                        if (i == 79)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Illum_Blue");
                        }
                        if (i == 80)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Illum_Green");
                        }
                        if (i == 81)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Illum_Red");
                        }
                        if (i == 82)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Fighter\\Fighter_Illum_Yellow");
                        }
                    }

                    // Slots 83 to 86, same four-colour pattern.
                    if (i >= 83 && i <= 86)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 83)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Blue");
                        }
                        if (i == 84)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Green");
                        }
                        if (i == 85)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Red");
                        }
                        if (i == 86)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Specular");

                        if (i == 83)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Illum_Blue");
                        }
                        if (i == 84)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Illum_Green");
                        }
                        if (i == 85)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Illum_Red");
                        }
                        if (i == 86)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Bomber\\Bomber_Illum_Yellow");
                        }
                    }

                    // Slots 87 to 90, same four-colour pattern.
                    if (i >= 87 && i <= 90)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 87)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Blue");
                        }
                        if (i == 88)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Green");
                        }
                        if (i == 89)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Red");
                        }
                        if (i == 90)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Specular");

                        if (i == 87)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Illum_Blue");
                        }
                        if (i == 88)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Illum_Green");
                        }
                        if (i == 89)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Illum_Red");
                        }
                        if (i == 90)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Fighter\\HeavyFighter_Illum_Yellow");
                        }
                    }
                    // Reuses the glass diffuse map of slot 78 with half specular and no normal or
                    // specular-colour maps.
                    if (i == 92)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShipGlass_D");
                        LEffects[i].SpecularAmount = 0.5f;
                    }
                    // Slots 97 and 98 are alpha-blended building overlays in two tints. Slots 99
                    // and 100 are never assigned and stay null.
                    if (i == 97)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_Incomplete_Green");
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                    }
                    if (i == 98)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\Buildings_Incomplete_Red");
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;


                    }
                    // Slots 101 to 104 are cloned from the reference animated effect with colour
                    // diffuse maps and one shared normal, specular and glow set.
                    if (i >= 101 && i <= 104)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;

                        if (i == 101)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\H_Trooper_Blue");
                        }
                        if (i == 102)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\H_Trooper_Green");
                        }
                        if (i == 103)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\H_Trooper_Red");
                        }
                        if (i == 104)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\H_Trooper_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\RGBY_Specular");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Heavy_Trooper\\RGBY_Illum");
                    }

                    // Clipped transparency with an emissive map, so cut-out parts of the texture
                    // are dropped without blending.
                    if (i == 105)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\StandLight_D");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\StandLight_S");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\StandLight_E");
                        LEffects[i].TransparencyMode = TransparencyMode.Clipped;
                    }

                    // Slots 106 to 109 follow the fresh-effect four-colour pattern with
                    // colour-specific glow maps.
                    if (i >= 106 && i <= 109)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 106)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Blue");
                        }
                        if (i == 107)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Green");
                        }
                        if (i == 108)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Red");
                        }
                        if (i == 109)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Specular");

                        if (i == 106)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Blue_Illum");
                        }
                        if (i == 107)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Green_Illum");
                        }
                        if (i == 108)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Red_Illum");
                        }
                        if (i == 109)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Vanguard\\Vanguard_Yellow_Illum");
                        }
                    }

                    // Slots 110 to 113 are the four-colour set that LoadTilesetRelatedTextures
                    // skips for the Interior tileset, so they keep what is built here.
                    if (i >= 110 && i <= 113)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 110)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Manticore_B");
                        }
                        if (i == 111)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Manticore_G");
                        }
                        if (i == 112)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Manticore_R");
                        }
                        if (i == 113)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Manticore_Y");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Spec");

                        if (i == 110)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Illum_Blue");
                        }
                        if (i == 111)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Illum_Green");
                        }
                        if (i == 112)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Illum_Red");
                        }
                        if (i == 113)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Manticore\\Illum_Yellow");
                        }
                    }
                    // Creation is split from the per-colour texture blocks below. This block must
                    // stay ahead of them, or they would dereference a null slot.
                    if (i <= 118 && i >= 115)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                    }
                    if (i == 115)
                    {
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Blue");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_E_Blue");
                    }
                    if (i == 116)
                    {
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Green");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_E_Green");
                    }
                    if (i == 117)
                    {
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Red");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_E_Red");
                    }
                    if (i == 118)
                    {
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Yellow");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_E_Yellow");
                    }

                    // Shared normal and specular maps for the four anti-air turret colours. These
                    // slots are not part of the unpower and repower sweep, which stops at 59.
                    if (i <= 118 && i >= 115)
                    {
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Buildings\\AA_Turret\\AA_Turret_Specular");
                    }

                    // Slots 119 to 122 follow the fresh-effect four-colour pattern.
                    if (i >= 119 && i <= 122)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        if (i == 119)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Blue");
                        }
                        if (i == 120)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Green");
                        }
                        if (i == 121)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Red");
                        }
                        if (i == 122)
                        {
                            LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Yellow");
                        }

                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Specular");

                        if (i == 119)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Illum_Blue");
                        }
                        if (i == 120)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Illum_Green");
                        }
                        if (i == 121)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Illum_Red");
                        }
                        if (i == 122)
                        {
                            LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Transport\\Transport_Illum_Yellow");
                        }
                    }
                    // Character slots from here on are clones of the reference animated effect
                    // with a single diffuse map and no team colour. Face and cloth slots turn
                    // highlights off and body slots keep the cloned specular settings.
                    if (i == 123)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Jenny_Reed\\Body");
                    }
                    if (i == 124)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Jenny_Reed\\Face");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 125)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Jenny_Reed\\Cloth");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }

                    // Single-texture character body slot cloned from the reference effect.
                    if (i == 129)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Daniel_Hanson\\Body");
                    }
                    // Crew slots 138 to 142. Each is a separate clone with its own diffuse map,
                    // and the face and cloth parts at 141 and 142 have highlights off.
                    if (i == 138)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\00");
                    }
                    if (i == 139)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\01");
                    }
                    if (i == 140)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\02_Body");
                    }
                    if (i == 141)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\02_Face");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 142)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\02_Cloth");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }

                    // More single-texture crew clones, 146 to 148, with the cloned specular
                    // settings left unchanged.
                    if (i == 146)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\Donovan");
                    }
                    if (i == 147)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\03");
                    }
                    if (i == 148)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Crew\\Cole");
                    }

                    // Another slot using the shared glass diffuse texture, here with specular
                    // strength 0 instead of the 0.5 of slot 92.
                    if (i == 157)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\DropShipGlass_D");
                        LEffects[i].SpecularAmount = 0f;
                    }

                    // Interior shell slots 158 and 159 have normal and glow maps but no
                    // specular-colour map, and specular strength 0.
                    if (i == 158)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Interior_Diffuse");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Interior_Normal");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Interior_Illum");
                        LEffects[i].SpecularAmount = 0f;
                    }
                    if (i == 159)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Complex_Diffuse");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Complex_Normal");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Complex_Illum");
                        LEffects[i].SpecularAmount = 0f;
                    }


                    // Full four-map clone with specular strength set to 0.25, between the 0 and 1
                    // used elsewhere.
                    if (i == 160)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Sentinel\\Sentinel_d");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Sentinel\\Sentinel_n");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Sentinel\\Sentinel_s");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Sentinel\\Sentinel_e");
                        LEffects[i].SpecularAmount = 0.25f;
                    }

                    // Trooper-style clone with one fixed diffuse map and the shared trooper
                    // normal, specular and glow maps of slots 60 to 63.
                    if (i == 161)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Daniel_Trooper");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Specular");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Illum");
                    }
                    // Character clones 165 and 166. Only the cloth slot turns highlights off.
                    if (i == 165)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Catherine_Morgan\\Face");

                    }
                    if (i == 166)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Catherine_Morgan\\Cloth");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    
                    // Mech-style clone with its own diffuse and glow maps and the shared mech
                    // normal and specular maps of slots 13 to 20.
                    if (i == 167)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\Mech_Catherine");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Specular");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Mech\\RGBY_Illum_Catherine");
                        
                    }

                    // The diffuse map comes from the Particles folder and the slot uses alpha
                    // blending with no highlights.
                    if (i == 168) {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Particles\\Vanguard_Charged\\Charged");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Alpha;
                    }

                    // Second trooper-style clone, built like slot 161 but with a different diffuse
                    // map.
                    if (i == 169)
                    {
                        ReferenceModel = Game.Content.Load<SkinnedModel>("Models\\Army\\Animated\\Mech_Chimera");
                        LEffects[i] = ReferenceModel.Model.Meshes[0].Effects[0].Clone() as LightingEffect;
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\Jenny_Trooper");
                        LEffects[i].NormalMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Normal");
                        LEffects[i].SpecularColorMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Specular");
                        LEffects[i].EmissiveMapTexture = Game.Content.Load<Texture2D>("Textures\\Army\\Trooper\\RGBY_Illum");
                    }

                    // The only slot in this loop loaded through decorcontent. Its diffuse asset is
                    // the same one slot 126 loads, and the two content managers keep separate
                    // instances of it.
                    if (i == 170)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);

                        LEffects[i].DiffuseMapTexture = decorcontent.Load<Texture2D>("Textures\\Decor\\Manmade\\Donovan_Lab_D");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    // Slots 171 to 174 are two diffuse/outline-light pairs for damaged rooms.
                    // Slots 172 and 174 use Outline transparency like the intact rooms' light
                    // layers.
                    if (i == 171)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_Destroyed_D");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 172)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\Briefing_Destroyed_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    if (i == 173)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\CrewQ_Destroyed_D");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                    }
                    if (i == 174)
                    {
                        LEffects[i] = new LightingEffect(GraphicsDevice);
                        LEffects[i].DiffuseMapTexture = Game.Content.Load<Texture2D>("Textures\\Decor\\Manmade\\CrewQ_Destroyed_Light");
                        LEffects[i].SpecularAmount = 0f;
                        LEffects[i].SpecularPower = 0f;
                        LEffects[i].TransparencyMode = TransparencyMode.Outline;
                    }
                    


                    // Casting to object forces a plain reference comparison, bypassing any
                    // overloaded equality operator. Slots this pass never assigned are skipped
                    // here and left null.
                    if ((object)LEffects[i] != null)
                    {
                        if (DoubleSided)
                        {
                            LEffects[i].DoubleSided = true;
                            // LoadContent's own slots get a zero diffuse colour when made
                            // double-sided, while tileset decor uses 0.001 per channel.
                            LEffects[i].DiffuseColor = Vector3.Zero;
                        }
                        
                    }
                }

                // All four tilesets are loaded, one after the other, into the same table. Slots
                // shared by several tilesets end up holding the copy from the last matching call,
                // while tileset-specific slots such as the three gate pairs all stay filled side
                // by side.
                LoadTilesetRelatedTextures("Nature");
                LoadTilesetRelatedTextures("Interior");
                LoadTilesetRelatedTextures("Desert");
                LoadTilesetRelatedTextures("Winter");


                // Sized and indexed like UnitTypes, so entries for non-building or small building
                // types stay null.
                ShadowTex = new Texture2D[TypeCollections.UnitTypes.Length]; //Array to hold 'Shadow' textures
                for (int i = 0; i < TypeCollections.UnitTypes.Length; i++)
                {
                    if (TypeCollections.UnitTypes[i].Behavior == UnitBehavior.Building)
                    {
                        // Only buildings with UnitSize above 1 get a shadow texture. A size of 1
                        // or less leaves the entry null.
                        if (TypeCollections.UnitTypes[i].UnitSize > 1)
                        {
                            // The asset name is the Shadows folder path followed by the type's
                            // ShadowName, so that name must match a built texture asset.
                            ShadowTex[i] = Game.Content.Load<Texture2D>("Textures\\Buildings\\Shadows\\" + TypeCollections.UnitTypes[i].ShadowName);
                        }
                    }
                }

                // Runs last, inside the guard, so models are loaded once along with the effects
                // and only after TypeCollections is available.
                LoadModelPool();
            }
            // Called on every LoadContent call, including those where the guard skipped all
            // loading.
            base.LoadContent();
        }


    }
}
