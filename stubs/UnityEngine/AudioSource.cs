// Stand-in for the Unity engine's AudioSource: its state is kept; no sound is played.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        public bool loop;
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }
    }
}
