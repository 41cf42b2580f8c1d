/*
 * Caches the AudioSource of its own object in Awake and plays each clip through it, so that
 * AudioSource must already be attached.
 */
using UnityEngine;

namespace WelbeVel.Audio
{
    /// <summary>
    /// Plays one-shot sounds on its AudioSource.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        private AudioSource source;

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        public void PlayOneShot(AudioClip clip, float volume)
        {
            source.PlayOneShot(clip, volume);
        }
    }
}
