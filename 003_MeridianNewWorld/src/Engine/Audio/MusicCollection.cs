/*
 * Wraps one XACT music set: Create loads the engine, sound bank and wave bank for a type, and
 * tracks are cues named by the type plus a number, such as Ambient2. PlayMusic either picks a
 * random track while avoiding an immediate repeat or plays a given number, and StopMusic ends and
 * disposes the current cue. Create must run before any other call, and Update drives the XACT
 * engine.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine;

namespace Engine.Audio
{
    public class MusicCollection
    {
        public AudioEngine Tracks;
        public WaveBank waveBank;
        public SoundBank soundBank;

        string MusicType;
        int MusicAmount = 0;

        string CurrentCue = "";
        Cue CurrentMusic = null;

        int LastMusicID = 0;

        /// <summary>
        /// Create a music collection and set max music that can be played
        /// </summary>
        public void Create(string MusicName, int CollectionLength)
        {
            MusicType = MusicName;
            MusicAmount = CollectionLength;

            this.Tracks = new AudioEngine("Content/Audio/Music/" + MusicType + "/" + MusicType + ".xgs");
            this.soundBank = new SoundBank(this.Tracks, "Content/Audio/Music/" + MusicType + "/Sound Bank.xsb");
            this.waveBank = new WaveBank(this.Tracks, "Content/Audio/Music/" + MusicType + "/Wave Bank.xwb");
        }

        public void SetVolume(float Volume)
        {
            // The volume applies to the XACT category named Music and so covers every cue in this
            // engine.
            Tracks.GetCategory("Music").SetVolume(Volume);
        }

        public bool IsMusicOn()
        {
            if (CurrentCue != "" && CurrentMusic != null && CurrentMusic.IsPlaying)
                return true;
            return false;
        }

        public void StopMusic()
        {
            // Only a cue that is still playing is stopped and disposed; a finished cue stays
            // referenced until the next PlayMusic replaces it.
            if(CurrentMusic != null && this.CurrentMusic.IsPlaying)
            {
                this.CurrentMusic.Stop(AudioStopOptions.Immediate);
                this.CurrentMusic.Dispose();
                this.CurrentMusic = null;
            }
        }

        public void PlayMusic()
        {
            // The cast truncates and negative values are clamped to 0. A draw equal to the
            // previous track moves up by one and wraps at MusicAmount, e.g. with 4 tracks and last
            // track 3, a draw of 3 becomes 0; with a single track, 0 bumps to 1 and wraps back to
            // 0.
            int ID = (int)Utility.RandomBetween(-0.25f, MusicAmount);
            if (ID < 0)
                ID = 0;
            if(ID == LastMusicID)
            {
                ID += 1;
                if (ID >= MusicAmount)
                    ID = 0;
            }

            LastMusicID = ID;
            CurrentCue = MusicType + ID;
            CurrentMusic = soundBank.GetCue(CurrentCue);
            CurrentMusic.Play();
        }

        /// <summary>
        /// Does not stop the previous cue; callers such as ForceMusic stop all music first.
        /// </summary>
        public void PlayMusic(int ID)
        {
            LastMusicID = ID;
            CurrentCue = MusicType + ID;
            CurrentMusic = soundBank.GetCue(CurrentCue);
            CurrentMusic.Play();
        }

        public void Update()
        {
            this.Tracks.Update();
        }
    }
}
