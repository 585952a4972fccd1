/*
 * Central sound hub for the game. It loads a fixed table of one-shot effects, per-unit voice
 * collections and looped ambiences, and routes play requests to them behind the UnitResponseOn,
 * AmbientOn and InterfaceOn switches. Load must run before any play call, because the effect table
 * and the looped instances are created there. Music is handed to MusicCollection objects keyed by
 * type name, with the volume and forced-track state read from and written back to the Main
 * instance. Transmissions use their own ContentManager so each can be unloaded alone, and the
 * shared voice delay only counts down when UpdateLoopedAmbiences is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine;

namespace Engine.Audio
{
    public class AudioSystem
    {
        Game aGame;
        /// <summary>
        /// Indexed by fixed slot numbers chosen in Load and matched by PlaySound; slots that Load
        /// does not fill stay null.
        /// </summary>
        SoundEffect[] SndEffects;

        //Sound Effects
        SoundEffectInstance Transmissions;
        /// <summary>
        /// Nature, DrySoil and Winter are looped ambience instances; PlayAmbience stops the other
        /// two before starting one, and Nature and Winter are built from the same asset.
        /// </summary>
        SoundEffectInstance Nature;
        SoundEffectInstance DrySoil;
        SoundEffectInstance Winter;
        /// <summary>
        /// Started and stopped by UpdateLoopedAmbiences according to the on-screen movement flags
        /// below.
        /// </summary>
        SoundEffectInstance TankLoop;
        SoundEffectInstance WalkerLoop;

        public AudioComponent Audio;
        /// <summary>
        /// Set once the shared turret selection set is loaded, so the three turret IDs add the
        /// Turret_Sel key only once instead of throwing on a second Dictionary.Add.
        /// </summary>
        bool DoneLoadingTurret = false;
        /// <summary>
        /// Records the last volume applied by SetMusicVolume while forced music is on.
        /// </summary>
        public float SetVol = 0;

        public bool IsTankMovingOnScreen = false;
        public bool IsMechWalkingOnScreen = false;

        /// <summary>
        /// Voice collections keyed by unit type plus a suffix such as _Sel or _Move; a key that was
        /// never added makes the Play…Audio methods throw KeyNotFoundException.
        /// </summary>
        Dictionary<String, SoundCollection> SoundList;
        Dictionary<String, MusicCollection> MusicList = null;

        /// <summary>
        /// Type and track ID of the track last started by ForceMusic.
        /// </summary>
        public string ForcedType = "";
        public int ForcedID = 0;

        /// <summary>
        /// Content manager used only for transmissions, so trc.Unload releases the current
        /// transmission without unloading anything loaded through the main ContentManager.
        /// </summary>
        ContentManager trc;

        /// <summary>
        /// Countdown shared by move and attack voices: a played voice sets it to 30 and
        /// UpdateLoopedAmbiences lowers it by one per call, so further move or attack voices are
        /// skipped for the next 30 calls.
        /// </summary>
        byte MoveDelay = 0;

        /// <summary>
        /// Category switches checked by the play methods; all start off, so nothing in a category
        /// plays until its switch is set.
        /// </summary>
        public bool UnitResponseOn = false;
        public bool AmbientOn = false;
        public bool InterfaceOn = false;

        Main aMain;

        /// <summary>
        /// Registers the AudioComponent with the game's component list and creates the separate
        /// transmission content manager rooted at Content.
        /// </summary>
        public AudioSystem(Game OurGame, Main OurMain)
        {
            aGame = OurGame;
            Audio = new AudioComponent(aGame);
            aGame.Components.Add(Audio);

            this.SoundList = new Dictionary<string, SoundCollection>();
            this.MusicList = new Dictionary<string, MusicCollection>();
            aMain = OurMain;

            trc = new ContentManager(OurGame.Services);
            trc.RootDirectory = "Content";
        }

        public void Load(ContentManager Content)
        {
            // 64 slots, of which Load fills 0–5 and 7–39; the slot numbers are the contract with
            // PlaySound, so a new effect needs a free slot here and a matching branch there.
            SndEffects = new SoundEffect[64];
            SndEffects[3] = Content.Load<SoundEffect>("Audio\\Ambience\\Atmo_1");
            SndEffects[4] = Content.Load<SoundEffect>("Audio\\Ambience\\Atmo_0");
            SndEffects[5] = Content.Load<SoundEffect>("Audio\\Ambience\\Atmo_0");
            SndEffects[16] = Content.Load<SoundEffect>("Audio\\Ambience\\TankLoop");
            SndEffects[17] = Content.Load<SoundEffect>("Audio\\Ambience\\WalkerLoop");
            SndEffects[0] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\Dmg");
            SndEffects[1] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\Explosion1");
            SndEffects[2] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\Explosion2");
            SndEffects[22] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\BuildingExplo");
            SndEffects[23] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\Bomb");
            SndEffects[24] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\AirStartExplo");
            SndEffects[25] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\RocketHit");
            SndEffects[38] = Content.Load<SoundEffect>("Audio\\Weapons\\Explosion\\SentinelXPlo");
            SndEffects[7] = Content.Load<SoundEffect>("Audio\\Interface\\Btn_PressBtn_0");
            SndEffects[8] = Content.Load<SoundEffect>("Audio\\Interface\\BuildPlaced");
            SndEffects[9] = Content.Load<SoundEffect>("Audio\\Interface\\PowerDown");
            SndEffects[10] = Content.Load<SoundEffect>("Audio\\Interface\\PowerUp");
            SndEffects[15] = Content.Load<SoundEffect>("Audio\\Interface\\Message");
            SndEffects[26] = Content.Load<SoundEffect>("Audio\\Interface\\AddProduction");
            SndEffects[27] = Content.Load<SoundEffect>("Audio\\Interface\\Alarm");
            SndEffects[28] = Content.Load<SoundEffect>("Audio\\Interface\\CmdOpen");
            SndEffects[29] = Content.Load<SoundEffect>("Audio\\Interface\\CmdClose");
            SndEffects[30] = Content.Load<SoundEffect>("Audio\\Interface\\MenuOpen");
            SndEffects[31] = Content.Load<SoundEffect>("Audio\\Interface\\MenuClose");
            SndEffects[32] = Content.Load<SoundEffect>("Audio\\Interface\\SkillUnlock");
            SndEffects[33] = Content.Load<SoundEffect>("Audio\\Interface\\InterfaceError");
            SndEffects[34] = Content.Load<SoundEffect>("Audio\\Interface\\ResearchComplete");
            SndEffects[35] = Content.Load<SoundEffect>("Audio\\Interface\\PanelOpen");
            SndEffects[36] = Content.Load<SoundEffect>("Audio\\Interface\\PanelClose");
            SndEffects[37] = Content.Load<SoundEffect>("Audio\\Interface\\Achievement");
            SndEffects[18] = Content.Load<SoundEffect>("Audio\\Skills\\Spying");
            SndEffects[19] = Content.Load<SoundEffect>("Audio\\Skills\\Explo");
            SndEffects[20] = Content.Load<SoundEffect>("Audio\\Skills\\ShieldHit");
            SndEffects[21] = Content.Load<SoundEffect>("Audio\\Skills\\CreateShardium");
            SndEffects[11] = Content.Load<SoundEffect>("Audio\\Skills\\Damage");
            SndEffects[12] = Content.Load<SoundEffect>("Audio\\Skills\\Repair");
            SndEffects[13] = Content.Load<SoundEffect>("Audio\\Skills\\LevelUp");
            SndEffects[14] = Content.Load<SoundEffect>("Audio\\Skills\\Boost");
            SndEffects[39] = Content.Load<SoundEffect>("Audio\\Vanguard\\Charged0");


            // The ambience instances loop until stopped; their volume is set each time
            // PlayAmbience starts them.
            DrySoil = SndEffects[3].CreateInstance();
            Nature = SndEffects[4].CreateInstance();
            Winter = SndEffects[5].CreateInstance();
            Nature.IsLooped = true;
            DrySoil.IsLooped = true;
            Winter.IsLooped = true;

            // The movement loops get fixed volumes here; UpdateLoopedAmbiences only starts and
            // stops them.
            TankLoop = SndEffects[16].CreateInstance();
            TankLoop.IsLooped = true;
            TankLoop.Volume = 0.4f;
            WalkerLoop = SndEffects[17].CreateInstance();
            WalkerLoop.IsLooped = true;
            WalkerLoop.Volume = 0.08f;


            //Load in sounds using a generic String
            for (int I = 0; I < TypeCollections.UnitTypes.Length; I++)
            {
                // Buildings get one selection set, while every other behaviour except Neutral gets
                // the full voice sets, but only when the type declares at least one sound; Neutral
                // types load nothing.
                if (TypeCollections.UnitTypes[I].Behavior == UnitBehavior.Building)
                    LoadBuildingAudio(TypeCollections.UnitTypes[I].Unit_Name, I);
                if (TypeCollections.UnitTypes[I].Behavior != UnitBehavior.Building && TypeCollections.UnitTypes[I].Behavior != UnitBehavior.Neutral)
                {
                    if (TypeCollections.UnitTypes[I].SoundAmount > 0)
                        LoadUnitAudio(TypeCollections.UnitTypes[I].Unit_Name, TypeCollections.UnitTypes[I].SoundAmount);
                }
            }
        }

        /// <summary>
        /// The instance is disposed before trc.Unload, because Unload disposes the SoundEffect it
        /// plays; with no transmission the call does nothing.
        /// </summary>
        public void StopTransmission()
        {
            if (Transmissions != null)
            {
                Transmissions.Dispose();
                Transmissions = null;
                trc.Unload();
            }
        }

        /// <summary>
        /// Only a playing transmission is paused and only a paused one is resumed, so calling
        /// either in the wrong state does nothing.
        /// </summary>
        public void PauseTransmission()
        {
            if (Transmissions != null)
            {
                if (Transmissions.State == SoundState.Playing)
                    Transmissions.Pause();
            }
        }

        public void ResumeTransmission()
        {
            if (Transmissions != null)
            {
                if (Transmissions.State == SoundState.Paused)
                    Transmissions.Resume();
            }
        }

        /// <summary>
        /// The previous transmission is released first, then the new one is loaded by number, e.g.
        /// ID 7 loads Audio\Transmissions\7 through trc.
        /// </summary>
        public void PlayTransmission(int ID)
        {
            if (Transmissions != null)
            {
                //Stop the previous transmission
                Transmissions.Dispose();
                Transmissions = null;
                trc.Unload();
            }
            // Any failure while loading or playing falls back to the Message effect, which
            // PlaySound plays only while InterfaceOn is set, so with interface sounds off a
            // missing transmission is silent.
            try
            {
                //Play the new transmission
                Transmissions = trc.Load<SoundEffect>("Audio\\Transmissions\\" + ID).CreateInstance();
                Transmissions.Play();
            }
            catch
            {
                //In case the sound cannot be found, play the message sound instead.
                PlaySound(SoundEffectName.Message, 0);
            }
        }

        /// <summary>
        /// True only while the transmission is actually playing; a paused, stopped or absent
        /// transmission gives false.
        /// </summary>
        public bool IsPlayingTransmissionSnd()
        {
            if (Transmissions != null)
            {
                if (Transmissions.State == SoundState.Playing)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Each branch maps one SoundEffectName to a fixed slot and volume and passes Panning
        /// through as the pan argument (-1 left to 1 right) with pitch left at 0. Each name is
        /// checked once, so a call plays at most one effect. Interface names, SentinelXPlo among
        /// them, play only with InterfaceOn, and VCharged plays only with UnitResponseOn; the rest
        /// ignore the switches.
        /// </summary>
        public void PlaySound(SoundEffectName Snd, float Panning)
        {
            if (Snd == SoundEffectName.Dmg)
                SndEffects[0].Play(0.8f, 0f, Panning);
            if (Snd == SoundEffectName.Explosion)
            {
                // The random value truncated to int is used directly as the slot index; slots 1
                // and 2 hold the Explosion1 and Explosion2 variants.
                int j = (int)Utility.RandomBetween(1, 2); //Start explosion sound
                SndEffects[j].Play(0.4f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.PressBtn)
                    SndEffects[7].Play(0.8f, 0.0f, Panning);
            }
            if (Snd == SoundEffectName.PlaceBuilding)
                SndEffects[8].Play(0.8f, 0, Panning);
            if (Snd == SoundEffectName.PowerDown)
                SndEffects[9].Play(0.8f, 0, Panning);
            if (Snd == SoundEffectName.PowerUp)
                SndEffects[10].Play(0.8f, 0, Panning);

            if (Snd == SoundEffectName.Damage)
                SndEffects[11].Play(0.8f, 0, Panning);

            if (Snd == SoundEffectName.Repair)
                SndEffects[12].Play(0.4f, 0, Panning);

            if (Snd == SoundEffectName.LevelUp)
                SndEffects[13].Play(1f, 0, Panning);
            if (Snd == SoundEffectName.Boost)
                SndEffects[14].Play(0.8f, 0, Panning);

            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.Message)
                    SndEffects[15].Play(0.4f, 0f, Panning);
            }

            if (Snd == SoundEffectName.Spying)
                SndEffects[18].Play(0.4f, 0, Panning);

            if (Snd == SoundEffectName.ExploSkill)
                SndEffects[19].Play(0.5f, 0, Panning);
            if (Snd == SoundEffectName.ShieldHit)
                SndEffects[20].Play(0.5f, 0, Panning);
            if (Snd == SoundEffectName.CreateShardium)
                SndEffects[21].Play(0.5f, 0, Panning);

            if (Snd == SoundEffectName.BuildingExplosion)
                SndEffects[22].Play(0.5f, 0, Panning);

            if (Snd == SoundEffectName.BombExplosion)
                SndEffects[23].Play(0.8f, 0, Panning);

            if (Snd == SoundEffectName.AirStartExplosion)
                SndEffects[24].Play(0.8f, 0, Panning);

            if (Snd == SoundEffectName.RocketHit)
                SndEffects[25].Play(0.3f, 0, Panning);

            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.AddProduction)
                    SndEffects[26].Play(0.1f, 0, Panning);
            }

            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.Alarm)
                    SndEffects[27].Play(0.6f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.CmdOpen)
                    SndEffects[28].Play(0.8f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.CmdClose)
                    SndEffects[29].Play(0.8f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.MenuOpen)
                    SndEffects[30].Play(0.5f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.MenuClose)
                    SndEffects[31].Play(0.5f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.SkillUnlock)
                    SndEffects[32].Play(0.5f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.InterfaceError)
                    SndEffects[33].Play(0.5f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.ResearchComplete)
                    SndEffects[34].Play(0.5f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.PanelOpen)
                    SndEffects[35].Play(0.6f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.PanelClose)
                    SndEffects[36].Play(0.6f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.Achi)
                    SndEffects[37].Play(0.6f, 0.0f, Panning);
            }
            if (InterfaceOn)
            {
                if (Snd == SoundEffectName.SentinelXPlo)
                    SndEffects[38].Play(0.4f, 0.0f, Panning);
            }
            if (UnitResponseOn)
            {
                if (Snd == SoundEffectName.VCharged)
                    SndEffects[39].Play(1.0f, 0.0f, Panning);
            }

        }

        /// <summary>
        /// Building IDs up to 8 each get their own &lt;name&gt;_Sel set from the Buildings folder,
        /// loaded once per name; IDs 13, 14 and 22 instead share one Turret_Sel set, and other IDs
        /// load nothing here.
        /// </summary>
        public void LoadBuildingAudio(string UnitType, int UnitID)
        {
            if (UnitID != 13 && UnitID != 14 && UnitID != 22 && !SoundList.ContainsKey(UnitType + "_Sel"))
            {
                if (UnitID <= 8)
                {
                    SoundCollection Sounds = new SoundCollection();
                    Sounds.LoadAudioList(this.Audio, "Buildings", UnitType, 1);
                    SoundList.Add(UnitType + "_Sel", Sounds);
                }
            }

            // The first of these IDs loads the shared set and sets DoneLoadingTurret, so the
            // others skip it and avoid a duplicate-key exception.
            if (UnitID == 13 || UnitID == 14 || UnitID == 22)
            {
                if (DoneLoadingTurret == false)
                {
                    DoneLoadingTurret = true;
                    SoundCollection Sounds = new SoundCollection();
                    Sounds.LoadAudioList(this.Audio, "Buildings", "Turrets", 1);
                    SoundList.Add("Turret_Sel", Sounds);
                }
            }
        }

        /// <summary>
        /// Each voice category is loaded once per unit type; the ContainsKey checks let a repeated
        /// type pass without a duplicate-key exception. Selection and move sets use AmountOfSounds
        /// variants, attack uses 5 and the remaining sets use 2.
        /// </summary>
        public void LoadUnitAudio(string UnitType, int AmountOfSounds)
        {
            if (!SoundList.ContainsKey(UnitType + "_Sel"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "Sel", AmountOfSounds);
                SoundList.Add(UnitType + "_Sel", Sounds);
            }

            if (!SoundList.ContainsKey(UnitType + "_Move"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "Move", AmountOfSounds);
                SoundList.Add(UnitType + "_Move", Sounds);
            }

            if (!SoundList.ContainsKey(UnitType + "_Attack"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "Attack", 5);
                SoundList.Add(UnitType + "_Attack", Sounds);
            }

            if (!SoundList.ContainsKey(UnitType + "_Ready"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "Ready", 2);
                SoundList.Add(UnitType + "_Ready", Sounds);
            }

            if (!SoundList.ContainsKey(UnitType + "_MiningDone"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "MiningDone", 2);
                SoundList.Add(UnitType + "_MiningDone", Sounds);
            }

            if (!SoundList.ContainsKey(UnitType + "_UnderAttack"))
            {
                SoundCollection Sounds = new SoundCollection();
                Sounds.LoadAudioList(this.Audio, UnitType, "UnderAttack", 2);
                SoundList.Add(UnitType + "_UnderAttack", Sounds);
            }
            // An exception while loading the StorageFull set is swallowed and leaves no
            // _StorageFull key for that type, so Load carries on with the next unit type.
            try
            {
                if (!SoundList.ContainsKey(UnitType + "_StorageFull"))
                {
                    SoundCollection Sounds = new SoundCollection();
                    Sounds.LoadAudioList(this.Audio, UnitType, "StorageFull", 2);
                    SoundList.Add(UnitType + "_StorageFull", Sounds);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starting one tileset loop first stops the other two immediately, so at most one plays;
        /// an unknown tileset name changes nothing, and the whole call is ignored while AmbientOn
        /// is false.
        /// </summary>
        public void PlayAmbience(string Tileset)
        {
            if (AmbientOn == true)
            {
                if (Tileset == "Nature")
                {
                    DrySoil.Stop(true);
                    Winter.Stop(true);
                    Nature.Volume = 0.3f;
                    Nature.Play();
                }

                if (Tileset == "Desert")
                {
                    Nature.Stop(true);
                    Winter.Stop(true);
                    DrySoil.Volume = 0.3f;
                    DrySoil.Play();
                }

                if (Tileset == "Winter")
                {
                    Nature.Stop(true);
                    DrySoil.Stop(true);
                    Winter.Volume = 0.3f;
                    Winter.Play();
                }
            }
        }

        /// <summary>
        /// Stops all three ambience loops immediately, whatever AmbientOn is set to.
        /// </summary>
        public void StopAllAmbience()
        {
            DrySoil.Stop(true);
            Nature.Stop(true);
            Winter.Stop(true);
        }

        /// <summary>
        /// Builds the XACT engine and banks for MusicType; registering the same type twice throws
        /// from Dictionary.Add.
        /// </summary>
        public void InitializeMusicLibrary(string MusicType, int MusicAmount)
        {
            MusicCollection MusicTrack = new MusicCollection();
            MusicTrack.Create(MusicType, MusicAmount);

            MusicList.Add(MusicType, MusicTrack);
        }

        /// <summary>
        /// Starts the music in place of the ambient music until the option is reversed.
        /// </summary>
        public void ForceMusic(string MusicType, int ID)
        {
            // Stops every collection, plays the given track with Main's music volume, then turns
            // BattleMus off and ForcedMus on in Main; ForcedType and ForcedID remember the choice.
            StopAllMusic();
            MusicList[MusicType].PlayMusic(ID);
            MusicList[MusicType].SetVolume(aMain.MusicVolume);
            //Note that this doesnt stop stuff from playing battle music and ambience at the same time.
            aMain.BattleMus = false;
            aMain.ForcedMus = true;
            ForcedType = MusicType;
            ForcedID = ID;
        }

        /// <summary>
        /// Allow music to play at random, as it normally does.
        /// </summary>
        public void ResetForcedMusic()
        {
            // Needs a collection registered as Ambient: PlayMusic starts a random ambient track at
            // Main's volume, and ForcedMus is cleared only after that.
            StopAllMusic();
            aMain.BattleMus = false;
            PlayMusic("Ambient");
            aMain.ForcedMus = false;
        }

        /// <summary>
        /// Reapplies Main's music volume to one type; an unregistered type throws
        /// KeyNotFoundException.
        /// </summary>
        public void ResetMusicVolume(string MusicType)
        {
            MusicList[MusicType].SetVolume(aMain.MusicVolume);
        }


        /// <summary>
        /// Every collection is stopped first, so only one music type plays afterwards; the random
        /// track then gets Main's volume.
        /// </summary>
        public void PlayMusic(string MusicType)
        {
            StopAllMusic();
            MusicList[MusicType].PlayMusic();
            MusicList[MusicType].SetVolume(aMain.MusicVolume);
        }

        /// <summary>
        /// Works like PlayMusic but leaves the Music category at its last volume, e.g. zero after
        /// MuteMusicVolume or a faded value from SetMusicVolume.
        /// </summary>
        public void PlayMusicSkipVolumeCheck(string MusicType)
        {
            StopAllMusic();
            MusicList[MusicType].PlayMusic();
        }

        public void StopMusic(string MusicType)
        {
            MusicList[MusicType].StopMusic();
        }

        /// <summary>
        /// Sets the same volume on every registered collection, undoing MuteMusicVolume.
        /// </summary>
        public void UnMuteAudio(float Vol)
        {
            foreach (String I in MusicList.Keys)
            {
                MusicList[I].SetVolume(Vol);
            }
        }

        public void MuteMusicVolume()
        {
            foreach (String I in MusicList.Keys)
                MusicList[I].SetVolume(0);
        }

        public void StopAllMusic()
        {
            foreach (String I in MusicList.Keys)
                MusicList[I].StopMusic();
        }

        /// <summary>
        /// Volumes above Main's music volume are ignored, so fades can only stay at or below the
        /// user setting: with MusicVolume 0.5, a request of 0.3 is applied and 0.7 is dropped.
        /// While forced music is on, the applied value is also kept in SetVol.
        /// </summary>
        public void SetMusicVolume(string MusicType, float Volume)
        {
            if (Volume <= aMain.MusicVolume)
            {
                MusicList[MusicType].SetVolume(Volume);
                if (aMain.ForcedMus == true)
                    this.SetVol = Volume;
            }
        }

        public bool IsMusicPlaying(string MusicType)
        {
            return MusicList[MusicType].IsMusicOn();
        }

        /// <summary>
        /// Looks up &lt;type&gt;_Sel, so LoadUnitAudio must already have run for this type.
        /// </summary>
        public void PlaySelAudioForUnit(string UnitType)
        {
            if (UnitResponseOn)
                SoundList[UnitType + "_Sel"].PlayAudio(Audio, UnitType);
        }

        /// <summary>
        /// The three turret names share the Turret_Sel set and every other name uses
        /// &lt;name&gt;_Sel; unlike the unit voices, this does not check UnitResponseOn.
        /// </summary>
        public void PlaySelAudioForBuilding(string UnitType)
        {
            if (UnitType != "A_Vehicle_Turret" && UnitType != "A_Infantry_Turret" && UnitType != "A_Air_Turret")
                SoundList[UnitType + "_Sel"].PlayAudio(Audio, "Buildings");

            if (UnitType == "A_Vehicle_Turret" || UnitType == "A_Infantry_Turret" || UnitType == "A_Air_Turret")
                SoundList["Turret_Sel"].PlayAudio(Audio, "Buildings");
        }

        /// <summary>
        /// Gated by the shared MoveDelay countdown as well as UnitResponseOn; a played voice
        /// restarts the 30-call delay, which also blocks attack voices.
        /// </summary>
        public void PlayMoveAudioForUnit(string UnitType)
        {
            if (UnitResponseOn && MoveDelay <= 0)
            {
                SoundList[UnitType + "_Move"].PlayAudio(Audio, UnitType);
                MoveDelay = 30;
            }
        }

        /// <summary>
        /// Shares MoveDelay with move voices, so an attack order given right after a move order
        /// stays silent until the countdown ends.
        /// </summary>
        public void PlayAttackAudioForUnit(string UnitType)
        {
            if (UnitResponseOn && MoveDelay <= 0)
            {
                SoundList[UnitType + "_Attack"].PlayAudio(Audio, UnitType);
                MoveDelay = 30;
            }
        }

        public void PlayReadyAudioForUnit(string UnitType)
        {
            if (UnitResponseOn)
                SoundList[UnitType + "_Ready"].PlayAudio(Audio, UnitType);
        }

        public void PlayMiningAudioForUnit(string UnitType)
        {
            if (UnitResponseOn)
                SoundList[UnitType + "_MiningDone"].PlayAudio(Audio, UnitType);
        }

        public void PlayUnderAttackAudioForUnit(string UnitType)
        {
            if (UnitResponseOn)
                SoundList[UnitType + "_UnderAttack"].PlayAudio(Audio, UnitType);
        }

        public void PlayStorageFullAudioForUnit(string UnitType)
        {
            if (UnitResponseOn)
                SoundList[UnitType + "_StorageFull"].PlayAudio(Audio, UnitType);
        }

        /// <summary>
        /// Changes only the AudioComponent's SoundVolume; PlaySound passes its own fixed volumes,
        /// and the looped instances keep the volumes set in Load.
        /// </summary>
        public void SetVolume(float SoundVolume)
        {
            Audio.SoundVolume = SoundVolume;
        }

        /// <summary>
        /// Stops both movement loops without the immediate flag, and only while AmbientOn is set.
        /// </summary>
        public void StopLoopedAmbiences()
        {
            if(AmbientOn)
            {
                TankLoop.Stop(false);
                WalkerLoop.Stop(false);
            }
        }

        /// <summary>
        /// Starts or stops each loop to match its movement flag on every call while AmbientOn is
        /// set; the MoveDelay countdown below runs either way.
        /// </summary>
        public void UpdateLoopedAmbiences()
        {
            if (AmbientOn)
            {
                if (IsTankMovingOnScreen)
                    TankLoop.Play();
                if (!IsTankMovingOnScreen)
                    TankLoop.Stop(false);

                if (IsMechWalkingOnScreen)
                    WalkerLoop.Play();
                if (!IsMechWalkingOnScreen)
                    WalkerLoop.Stop(false);
            }

            // The check keeps the byte from wrapping from 0 to 255.
            if (MoveDelay > 0)
                MoveDelay--;
        }
    }
}
