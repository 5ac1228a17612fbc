/*
 * Wraps one AudioSource so a sound can be set to loop while held, then have looping turned off and
 * playback stopped at once on release.
 */
using UnityEngine;

namespace HOB
{
    public sealed class SFXToken
    {
        private readonly AudioSource _audioSource;

        public SFXToken(AudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        public void Hold()
        {
            _audioSource.loop = true;
        }

        public void Release()
        {
            _audioSource.loop = false;
            _audioSource.Stop();
        }
    }
}
