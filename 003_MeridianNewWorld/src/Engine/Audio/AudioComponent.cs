using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Engine.Audio
{
    /// <summary>
    /// Named sound effects for the unit voices (SoundCollection): LoadSound registers a clip
    /// under a name, PlaySound plays it once at SoundVolume.
    /// </summary>
    public class AudioComponent : GameComponent
    {
        public float SoundVolume = 1f;
        Dictionary<string, SoundEffect> Sounds;

        public AudioComponent(Game game)
            : base(game)
        {
            Sounds = new Dictionary<string, SoundEffect>();
        }

        public void LoadSound(string name, string asset)
        {
            Sounds[name] = Game.Content.Load<SoundEffect>(asset);
        }

        public void PlaySound(string name)
        {
            Sounds[name].Play(SoundVolume, 0f, 0f);
        }
    }
}
