/*
 * Plays music and sound effects through two AudioSources that the manager adds to its own object
 * in Awake. PlayAudio swaps the clip on the looping music source. PlaySFX waits the given delay in
 * a coroutine and then fires a one-shot effect.
 */
using System.Collections;
using UnityEngine;

namespace Hexagon
{
    public class AudioManager : BaseManager<AudioManager>
    {
        public AudioClip Ambient;
        public AudioClip LineCollect;
        public AudioClip CollectorTile;
        public AudioClip ShowHideScreen;
        public AudioClip LevelGehaald;

        private AudioSource _musicSource;
        private AudioSource _sfxSource;

        private void Awake()
        {
            // Both sources exist only after Awake, so PlayAudio or PlaySFX called before it would
            // meet null sources.
            _musicSource = gameObject.AddComponent<AudioSource>();
            _musicSource.loop = true;
            _sfxSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayAudio(AudioClip clip)
        {
            _musicSource.clip = clip;
            _musicSource.Play();
        }

        public void PlaySFX(AudioClip clip, float delay)
        {
            StartCoroutine(PlayDelayed(clip, delay));
        }

        IEnumerator PlayDelayed(AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            // PlayOneShot lets several effects overlap on the one sfx source without cutting each
            // other off.
            _sfxSource.PlayOneShot(clip);
        }
    }
}
