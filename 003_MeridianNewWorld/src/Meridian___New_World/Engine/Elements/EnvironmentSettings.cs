/*
 * Switches the scene's lighting between loaded environment presets. LoadContent loads every
 * SceneEnvironment preset from content, so it must run before SetEnvironment. Each SetEnvironment
 * call clears the shared scene interface's lights and removes the previous lighting scene. It then
 * picks a preset and, for most types, loads a lighting scene, choosing the "_NS" variant when the
 * owning Main has NoShadow set. It sets the shadow map page size from the "Shadow_Resolution"
 * option, submits the lighting scene and finally optimizes the light manager. CurrentEnv and
 * LightingSetup are public so other code can read the active preset and scene.
 */
using System.Collections.Generic;
using System.Text;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Holds the presets and the currently submitted lighting scene; all rendering changes go
    /// through aMain.sceneInterface, so this component only works alongside that shared scene
    /// interface.
    /// </summary>
    public class EnvironmentSettings : DrawableGameComponent
    {
        /// <summary>
        /// Shadow map page sizes; MinShadowRes is the fallback whenever the "Shadow_Resolution"
        /// option is neither "Medium" nor "High".
        /// </summary>
        const int MinShadowRes = 1024;
        const int MedShadowRes = 2048;
        const int HighShadowRes = 3072;

        // first we need an environment lighting presets to use with our scene
        SceneEnvironment Default;
        SceneEnvironment Menu;

        SceneEnvironment Dry;
        SceneEnvironment Wasteland;
        SceneEnvironment Winter;
        SceneEnvironment Interior;

        SceneEnvironment Foggy;

        /// <summary>
        /// Preset picked by the last SetEnvironment call; it stays null until the first call with a
        /// matched type.
        /// </summary>
        public SceneEnvironment CurrentEnv;

        /// <summary>
        /// The lighting scene now submitted to the scene interface. SetEnvironment removes it
        /// before loading a new one, so it must always hold the scene that was actually submitted.
        /// </summary>
        public Scene LightingSetup;
        public Scene EquipLight;

        /// <summary>
        /// Shared game object that owns the scene interface, the NoShadow flag and the options
        /// store read by SetEnvironment.
        /// </summary>
        Main aMain;

        public EnvironmentSettings(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        /// <summary>
        /// Plain cast with no range check. An int matching no EnvType case still yields a value,
        /// and SetEnvironment then only clears lights, removes the old setup and optimizes.
        /// </summary>
        public EnvType ConvertIntToEnv(int ID)
        {
            return (EnvType)ID;
        }

        protected override void LoadContent()
        {
            // second load the preset, this same preset could be used with many different scenes
            // and by changing the preset you can update the entire scene in one shot
            Default = Game.Content.Load<SceneEnvironment>("Environments\\Default");
            Foggy = Game.Content.Load<SceneEnvironment>("Environments\\Foggy");
            Menu = Game.Content.Load<SceneEnvironment>("Environments\\Menu");
            Dry = Game.Content.Load<SceneEnvironment>("Environments\\Dry");
            Wasteland = Game.Content.Load<SceneEnvironment>("Environments\\Wasteland");
            // Loads the Winter preset into its own field.
            Winter = Game.Content.Load<SceneEnvironment>("Environments\\Winter");
            Interior = Game.Content.Load<SceneEnvironment>("Environments\\Interior");

            base.LoadContent();
        }

        /// <summary>
        /// The branches are separate ifs, not else-ifs, but each tests a distinct enum value, so at
        /// most one runs. The clear-and-remove steps at the top run for every call, including
        /// unmatched values.
        /// </summary>
        public void SetEnvironment(EnvType anEnv)
        {
            // Lights from the previous lighting scene are dropped first so lights from two
            // environments never stack.
            aMain.sceneInterface.LightManager.Clear();

            // Null only before the first environment has been set.
            if (LightingSetup != null)
            {
                aMain.sceneInterface.Remove(LightingSetup);
            }

            if (anEnv == EnvType.Default)
            {
                CurrentEnv = Default;




                // Exactly one of these two paired checks is true, so LightingSetup is always
                // reassigned here. The "_NS" scene is the variant used when shadows are off.
                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\DefaultLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\DefaultLighting_NS");
                }

                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                // Starts at MinShadowRes and is overridden only by an exact, case-sensitive match.
                // For example, "medium" or a missing option leaves 1024.
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }
                

                // Submitting after setting the page size means the new scene's shadows are built
                // with the chosen resolution.
                aMain.sceneInterface.Submit(LightingSetup);


            }

            


            if (anEnv == EnvType.Foggy)
            {
                CurrentEnv = Foggy;


                


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\FoggyLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\FoggyLighting_NS");
                }


                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }



                aMain.sceneInterface.Submit(LightingSetup);
            }


            // Menu sets only the preset and page size and submits no lighting scene. After a
            // switch to Menu the scene has no lights from a lighting scene, while LightingSetup
            // still refers to the one removed above.
            if (anEnv == EnvType.Menu)
            {
                CurrentEnv = Menu;

                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }
            }


            if (anEnv == EnvType.Dry)
            {
                CurrentEnv = Dry;


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\DryLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\DryLighting_NS");
                }




                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }



                aMain.sceneInterface.Submit(LightingSetup);
            }

            if (anEnv == EnvType.Wasteland)
            {
                CurrentEnv = Wasteland;


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\WastelandLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\WastelandLighting_NS");
                }





                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }



                aMain.sceneInterface.Submit(LightingSetup);
            }



            if (anEnv == EnvType.Winter)
            {
                CurrentEnv = Winter;


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\WinterLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\WinterLighting_NS");
                }



                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;
                if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MedShadowRes;
                }

                if (aMain.Options.GetString("Shadow_Resolution") == "High")
                {
                    (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = HighShadowRes;
                }



                aMain.sceneInterface.Submit(LightingSetup);
            }

            // Interior ignores the "Shadow_Resolution" option and always uses MinShadowRes.
            if (anEnv == EnvType.Interior)
            {
                CurrentEnv = Interior;


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\InteriorLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\InteriorLighting_NS");
                }




                SystemPreferences preferences = new SystemPreferences();






                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;


                aMain.sceneInterface.Submit(LightingSetup);
            }

            // Complex loads its own lighting scene but reuses the Wasteland preset for CurrentEnv,
            // and like Interior it always uses MinShadowRes.
            if (anEnv == EnvType.Complex)
            {
                CurrentEnv = Wasteland;


                if (aMain.NoShadow == false)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\ComplexLighting");
                }

                if (aMain.NoShadow == true)
                {
                    LightingSetup = Game.Content.Load<Scene>("Scenes\\ComplexLighting_NS");
                }




                SystemPreferences preferences = new SystemPreferences();






                (aMain.sceneInterface.ShadowMapManager as SynapseGaming.LightingSystem.Shadows.BaseShadowMapManager).PageSize = MinShadowRes;


                aMain.sceneInterface.Submit(LightingSetup);
            }

            // Runs once after whatever lights the branch submitted, including when none were.
            aMain.sceneInterface.LightManager.Optimize();
        }
    }
}
