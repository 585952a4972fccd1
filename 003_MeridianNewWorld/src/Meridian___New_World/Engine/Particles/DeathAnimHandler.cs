/*
 * Plays unit death effects from a fixed pool of 32 slots. Each slot holds either an animated model
 * that plays a death clip and then sinks, or a static model that falls, spins and smokes before
 * exploding. The add methods claim the first free slot, submit a new SceneObject to the scene, and
 * quietly drop the request when all slots are busy. Update advances and retires the slots,
 * removing each finished object from the scene and freeing its slot, and ClearDeathAnims frees
 * every active slot at once. LoadContent must run before any other method, because it creates the
 * slots.
 */
using System.Collections.Generic;
using System.Linq;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine.Audio;

namespace Meridian___New_World.Engine.Particles
{
    //Class for animated death effects

    public class DeathAnimHandler : DrawableGameComponent
    {
        //Death Animation Effects
        DeathAnimEffect[] DeathEffects;
        /// <summary>
        /// This counter gives each scene object a distinct name, "Death" followed by the counter
        /// value.
        /// </summary>
        int aCounter;

        Main aMain; 

        /*Constructor*/
        public DeathAnimHandler(Game game, Main main)
            : base(game)
        {
            aMain = main;
        }

        /*Initialize*/
        public override void Initialize()
        {
            base.Initialize();
        }

        //Method to create a new death animation
        public void AddDeathAnim(Matrix World, int ModelID, int EffectID, bool HasMultipleDeathAnims)
        {
            // The first inactive slot is taken. When all 32 are busy, the death is simply not
            // shown.
            int DeathEffectID = -1;

            //Find Available Effect ID
            for (int i = 0; i < DeathEffects.Length; i++)
            {
                if (!DeathEffects[i].IsActive)
                {
                    DeathEffectID = i;
                    break;
                }
            }

            //Ensure ID was found
            if (DeathEffectID == -1) return;

            //Set default values
            DeathEffects[DeathEffectID].IsActive = true;
            DeathEffects[DeathEffectID].UsesAnimatedModel = true;
            // The spawn height is kept so Update can tell how far the model has sunk below where
            // it died.
            DeathEffects[DeathEffectID].LvlY = World.Translation.Y;

            //Set animations
            DeathEffects[DeathEffectID].AnimControl = new SgMotion.Controllers.AnimationController(aMain.modelEffects.AnimUnitModel[ModelID].SkeletonBones);
            DeathEffects[DeathEffectID].AnimControl.TranslationInterpolation = SgMotion.Controllers.InterpolationMode.Cubic;
            DeathEffects[DeathEffectID].AnimControl.OrientationInterpolation = SgMotion.Controllers.InterpolationMode.Spherical;
            DeathEffects[DeathEffectID].AnimControl.ScaleInterpolation = SgMotion.Controllers.InterpolationMode.Cubic;
            // The clip plays once, and the controller's HasFinished check in Update then starts
            // the sinking phase.
            DeathEffects[DeathEffectID].AnimControl.LoopEnabled = false;
            DeathEffects[DeathEffectID].AnimControl.Speed = 0.5f;

            // Random values below 1 pick the clip "death0" and values from 1 up pick "death1";
            // this name is used only when the model has several death clips.
            int DeathSelector = (int)Utility.RandomBetween(0, 1.4f);

            string NameToUse = "death" + DeathSelector;

            // Models with a single clip use "death" and play it faster, at 0.9 instead of 0.5.
            if (!HasMultipleDeathAnims)
            {
                NameToUse = "death";
                DeathEffects[DeathEffectID].AnimControl.Speed = 0.9f;            
            }

            DeathEffects[DeathEffectID].AnimControl.StartClip(aMain.modelEffects.AnimUnitModel[ModelID].AnimationClips[NameToUse]);

            //Setup model
            DeathEffects[DeathEffectID].obj = new SceneObject(aMain.modelEffects.AnimUnitModel[ModelID].Model, aMain.modelEffects.LEffects[EffectID], "Death" + aCounter.ToString());
            // The counter advances after each object is named, so no two live objects share a name
            // until it wraps.
            aCounter++;

            DeathEffects[DeathEffectID].obj.UpdateType = UpdateType.Automatic;
            DeathEffects[DeathEffectID].obj.Visibility = ObjectVisibility.RenderedAndCastShadows;
            DeathEffects[DeathEffectID].obj.World = World;

            // The object is now owned by the scene, and the slot must remove it from the scene
            // before dropping it.
            aMain.sceneInterface.ObjectManager.Submit(DeathEffects[DeathEffectID].obj);

            // The counter is reset well below int.MaxValue, so the increment can never overflow.
            if (aCounter > 2147483547) aCounter = 0;
        }

        //Method to create a new death animation
        public void AddDeathStatic(Matrix World, int ModelID, int EffectID, float Scale, float RotY)
        {
            int DeathEffectID = -1;

            //Find Available Effect ID
            for (int i = 0; i < DeathEffects.Length; i++)
            {
                if (!DeathEffects[i].IsActive)
                {
                    DeathEffectID = i;
                    break;
                }
            }

            //Ensure ID was found
            if (DeathEffectID == -1) return;

            //Set default values
            DeathEffects[DeathEffectID].IsActive = true;
            DeathEffects[DeathEffectID].UsesAnimatedModel = false;
            DeathEffects[DeathEffectID].Scale = Scale;
            DeathEffects[DeathEffectID].RotY = RotY;
            // For static deaths, the passed World places only the first frame, because Update
            // rebuilds the matrix from Scale, Rot, RotY and the current position.
            DeathEffects[DeathEffectID].LvlY = World.Translation.Y;

            //Setup model
            DeathEffects[DeathEffectID].obj = new SceneObject(aMain.modelEffects.UnitModel[ModelID], aMain.modelEffects.LEffects[EffectID], "Death" + aCounter.ToString());
            aCounter++;
            DeathEffects[DeathEffectID].obj.UpdateType = UpdateType.Automatic;
            DeathEffects[DeathEffectID].obj.Visibility = ObjectVisibility.RenderedAndCastShadows;
            DeathEffects[DeathEffectID].obj.World = World;

            aMain.sceneInterface.ObjectManager.Submit(DeathEffects[DeathEffectID].obj);

            if (aCounter > 2147483547) aCounter = 0;
        }

        /*Load Content*/
        protected override void LoadContent()
        {
            //Setup Death Animations
            DeathEffects = new DeathAnimEffect[32]; //Max 32 death anims at a time

            // All slots are created up front and marked inactive, so the add methods never
            // allocate the array again.
            for (int i = 0; i < DeathEffects.Length; i++)
            {
                DeathEffects[i] = new DeathAnimEffect();
                DeathEffects[i].IsActive = false;
            }

            base.LoadContent();
        }

        /*Clears all death animations*/
        public void ClearDeathAnims()
        {
            // Each active slot's object is removed from the scene and the slot is freed. The
            // animated branch sets Proceed, so the static branch can't act on a slot that was just
            // released.
            for (int i = 0; i < DeathEffects.Length; i++)
            {
                if (DeathEffects[i].IsActive)
                {
                    //Marks that the animated branch already handled this effect
                    bool Proceed = false;

                    if (DeathEffects[i].UsesAnimatedModel)
                    {
                        //Remove object from scene
                        aMain.sceneInterface.ObjectManager.Remove(DeathEffects[i].obj);

                        //Go through this sceneobjects renderables
                        for (int n = 0; n < DeathEffects[i].obj.RenderableMeshes.Count; n++)
                        {
                            RenderableMesh Mesh = DeathEffects[i].obj.RenderableMeshes[n];
                        }

                        DeathEffects[i].obj = null;
                        DeathEffects[i].AnimControl = null;
                        DeathEffects[i].IsActive = false;

                        Proceed = true;
                    }

                    if (!Proceed && !DeathEffects[i].UsesAnimatedModel)
                    {
                        //Handle static deaths
                        //Remove object from scene
                        aMain.sceneInterface.ObjectManager.Remove(DeathEffects[i].obj);

                        //Go through this sceneobjects renderables
                        for (int n = 0; n < DeathEffects[i].obj.RenderableMeshes.Count; n++)
                        {
                            RenderableMesh Mesh = DeathEffects[i].obj.RenderableMeshes[n];
                        }

                        DeathEffects[i].obj = null;
                        DeathEffects[i].IsActive = false;
                    }
                }
            }
        }

        /*Update*/
        public override void Update(GameTime gameTime)
        {
            //Get Elapsed Time
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Cap Elapsed seconds
            if (elapsed > 0.4f)
            {
                elapsed = 0.4f;
            }

            //Animate Death Animations
            for (int i = 0; i < DeathEffects.Length; i++)
            {
                // Inactive slots are skipped; an active slot always has an obj, which the code
                // relies on.
                if (DeathEffects[i].IsActive)
                {
                    if (DeathEffects[i].UsesAnimatedModel)
                    {
                        //Compute animation
                        DeathEffects[i].obj.SkinBones = DeathEffects[i].AnimControl.SkinnedBoneTransforms;
                        // The controller advances by the uncapped frame time, while the sinking
                        // below uses the capped elapsed value.
                        DeathEffects[i].AnimControl.Update(gameTime.ElapsedGameTime, Matrix.Identity);

                        //Animation Finished?
                        if (DeathEffects[i].AnimControl.HasFinished)
                        {
                            //Get current world translation
                            Matrix Position = DeathEffects[i].obj.World;
                            // After the clip ends, the body sinks at 5 units per second; reaching
                            // 50 units below the spawn height takes 10 seconds.
                            Position.Translation = new Vector3(Position.Translation.X, Position.Translation.Y - (elapsed * 5), Position.Translation.Z);

                            //Assign
                            DeathEffects[i].obj.World = Position;

                            //Check if the object is below terrain level - 50 to remove it from rendering and world
                            if (Position.Translation.Y < DeathEffects[i].LvlY - 50)
                            {
                                //Remove object from scene
                                aMain.sceneInterface.ObjectManager.Remove(DeathEffects[i].obj);

                                //Go through this sceneobjects renderables
                                for (int n = 0; n < DeathEffects[i].obj.RenderableMeshes.Count; n++)
                                {
                                    RenderableMesh Mesh = DeathEffects[i].obj.RenderableMeshes[n];
                                }

                                DeathEffects[i].obj = null;
                                DeathEffects[i].AnimControl = null;
                                DeathEffects[i].IsActive = false;
                                // The break leaves the slot loop, so the remaining slots are not
                                // updated until the next frame.
                                break;
                            }
                        }
                    }

                    //Handle Static
                    if (!DeathEffects[i].UsesAnimatedModel)
                    {
                        //Get current world translation
                        Matrix Position = DeathEffects[i].obj.World;
                        // Static wrecks fall faster, at 140 units per second, and reach the
                        // 110-unit threshold in under a second.
                        Position.Translation = new Vector3(Position.Translation.X, Position.Translation.Y - (elapsed * 140), Position.Translation.Z);

                        //Assign
                        DeathEffects[i].obj.World = Matrix.CreateScale(DeathEffects[i].Scale) * Matrix.CreateRotationX(DeathEffects[i].Rot) * Matrix.CreateRotationY(DeathEffects[i].RotY) *  Matrix.CreateTranslation(Position.Translation);

                        //Spawn Smoke
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Position.Translation);
                        // Four smoke emissions per frame at the wreck's current position form a
                        // dense trail while it falls.
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Position.Translation);
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Position.Translation);
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Position.Translation);

                        //Spin
                        DeathEffects[i].Rot -= elapsed * 5;

                        //Check if the fire has gone below the level threshhold
                        if (Position.Translation.Y < DeathEffects[i].LvlY - 110)
                        {
                            //Remove object from scene
                            aMain.sceneInterface.ObjectManager.Remove(DeathEffects[i].obj);

                            //Go through this sceneobjects renderables
                            for (int n = 0; n < DeathEffects[i].obj.RenderableMeshes.Count; n++)
                            {
                                RenderableMesh Mesh = DeathEffects[i].obj.RenderableMeshes[n];
                            }

                            // The slot is freed before the explosion effects run; those effects
                            // use only the saved position.
                            DeathEffects[i].obj = null;
                            DeathEffects[i].IsActive = false;

                            //Spawn explosion and a sound
                            aMain.PEffects.UpdateEffect(Particle_Module.p_mAirExplosion, Position.Translation);

                            //Play sound
                            Vector3 TempPos = Position.Translation;
                            // Heights are zeroed so the distance checks below measure only the
                            // horizontal separation from the camera.
                            TempPos.Y = 0;
                            Vector3 CamTemPos = aMain.GameCam.Position;
                            CamTemPos.Y = 0;

                            if (Utility.Distance(TempPos, CamTemPos) < 2000)
                            {
                                float Sample = Utility.RandomBetween(0, 2);

                                bool Success = false;

                                // The sound is panned by the camera's X offset: more than 200
                                // units to the left gives -0.7, more than 200 to the right gives
                                // 0.7, and anything in between plays centred.
                                if (TempPos.X < CamTemPos.X - 200)
                                {
                                    aMain.Audio.PlaySound(SoundEffectName.Explosion, -0.7f);
                                    Success = true;
                                }

                                if (TempPos.X > CamTemPos.X + 200)
                                {
                                    aMain.Audio.PlaySound(SoundEffectName.Explosion, 0.7f);
                                    Success = true;
                                }

                                if (!Success)
                                {
                                    aMain.Audio.PlaySound(SoundEffectName.Explosion, 0);
                                }
                            }

                            //Check to shake camera
                            Vector3 TrTemp = new Vector3(Position.Translation.X, 0, Position.Translation.Z);
                            Vector3 Cam = new Vector3(aMain.GameCam.Position.X, 0, aMain.GameCam.Position.Z);

                            if (Utility.Distance(TrTemp, Cam) < 2000)
                            {
                                // The camera shakes only for explosions within 2000 horizontal
                                // units, the same range as the sound.
                                aMain.GameCam.ShakingOn = true;
                            }

                            //Exit
                            break;
                        }
                    }
                }
            }

            base.Update(gameTime);
        }
    }
}
