/*
 * Each sound name is loaded from its WAV once and cached, then played as a new instance that is
 * kept in a list so StopSounds can silence it. Music is one looped instance, made on its first
 * play and reused after that. Every call reads MainPage.settingArray again, so a changed setting
 * takes effect on the next play.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// Plays the game's sounds and its music, from the WAV files in Content/sounds, while
    /// MainPage.settingArray has them on (0 = on, 1 = off).
    /// </summary>
    static class AudioManager
    {
        static readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        internal static readonly List<SoundEffectInstance> playing = new List<SoundEffectInstance>();
        static SoundEffectInstance music;

        static SoundEffect Load(string name)
        {
            if (!sounds.TryGetValue(name, out SoundEffect sound))
            {
                // FromStream reads the whole file into the effect, so the stream can be closed
                // right away.
                using (Stream stream = TitleContainer.OpenStream(Path.Combine("Content", "sounds", name + ".wav")))
                {
                    sound = SoundEffect.FromStream(stream);
                }
                sounds[name] = sound;
            }
            return sound;
        }

        public static void PlaySound(string name)
        {
            // Ended instances are pruned on every call, even while sound is off, so the list keeps
            // only instances that have not stopped.
            playing.RemoveAll(instance => instance.State == SoundState.Stopped);
            if (MainPage.settingArray[0] != 0)
            {
                return;
            }
            SoundEffectInstance sound = Load(name).CreateInstance();
            sound.Play();
            playing.Add(sound);
        }

        public static void StopSounds()
        {
            foreach (SoundEffectInstance sound in playing)
            {
                sound.Stop();
            }
            playing.Clear();
        }

        public static bool IsMusicPlaying => music != null && music.State == SoundState.Playing;

        public static void PlayMusic()
        {
            // Returning early while the track plays keeps a second call from restarting it.
            if (MainPage.settingArray[1] != 0 || IsMusicPlaying)
            {
                return;
            }
            if (music == null)
            {
                music = Load("music").CreateInstance();
                music.IsLooped = true;
            }
            music.Play();
        }

        public static void StopMusic()
        {
            // The instance is kept, so the next PlayMusic plays the same looped track again from
            // its start.
            music?.Stop();
        }
    }
}
