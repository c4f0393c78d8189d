/*
 * Plays game sound through a fixed pool of AudioSources and one music source. Every sound effect
 * method takes the first idle source in audioSources, swaps in its clip and plays it; when all
 * sources are busy the sound is dropped. Music starts on a random track. ChangeBackgroundMusic
 * fades the music out, picks another random track (possibly the same one) and fades it back in by
 * chaining two coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : Singleton<AudioController>
{
    public AudioSource backgroundMusicSource;
    /// <summary>
    /// The size of this list caps how many effects can sound at once, and an empty list silences
    /// all effects.
    /// </summary>
    public List<AudioSource> audioSources = new List<AudioSource>();

    public AudioClip bulletFallWater;
    public AudioClip shipExplosion;
    public AudioClip buttonClick;
    public AudioClip upgradeSuccess;
    public AudioClip upgradeFailed;
    public AudioClip lightningBolt;
    public AudioClip doubleDamage;
    public AudioClip shield;

    /// <summary>
    /// This list must hold at least one clip: integer Random.Range excludes its upper bound, so an
    /// empty list gives index 0 and the lookup throws.
    /// </summary>
    public List<AudioClip> backgroundMusics = new List<AudioClip>();

    /// <summary>
    /// This also sets the fade length: volume moves one unit per second, so 0.8 gives fades of
    /// about 0.8 seconds each way.
    /// </summary>
    public float maxBackgroundVolume = 0.8f;

    private void Start()
    {
        backgroundMusicSource.clip = backgroundMusics[Random.Range(0, backgroundMusics.Count)];
        backgroundMusicSource.volume = maxBackgroundVolume;
        backgroundMusicSource.Play();
    }

    /// <summary>
    /// Plays the clip the caller passes in; the named methods below do the same with a fixed clip.
    /// </summary>
    public void PlaySFX(AudioClip clip)
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = clip;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXBulletFallWater()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = bulletFallWater;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXShipExplosion()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = shipExplosion;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXButtonClick()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = buttonClick;
                source.Play();
                break;
            }
        }
    }

    /// <summary>
    /// True plays the success clip and false plays the failure clip.
    /// </summary>
    public void PlaySFXUpgrade(bool b)
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = b ? upgradeSuccess : upgradeFailed;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXLightningBolt()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = lightningBolt;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXDoubleDamage()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = doubleDamage;
                source.Play();
                break;
            }
        }
    }

    public void PlaySFXShield()
    {
        foreach (AudioSource source in audioSources)
        {
            if (!source.isPlaying)
            {
                source.clip = shield;
                source.Play();
                break;
            }
        }
    }

    public void ChangeBackgroundMusic()
    {
        StartCoroutine(FadeOutBackgroundMusic());
    }

    /// <summary>
    /// progress counts seconds, so volume falls linearly; at 60 fps each frame drops it by about
    /// 0.017. The loop can stop just above zero, so the volume is then set to exactly zero.
    /// </summary>
    IEnumerator FadeOutBackgroundMusic()
    {
        float progress = 0;
        while (progress <= maxBackgroundVolume)
        {
            backgroundMusicSource.volume = maxBackgroundVolume - progress;
            yield return null;
            progress += Time.deltaTime;
        }
        backgroundMusicSource.volume = 0;

        backgroundMusicSource.clip = backgroundMusics[Random.Range(0, backgroundMusics.Count)];
        backgroundMusicSource.Play();
        // The fade-in starts from inside the fade-out, so it only begins once the new clip is
        // already playing.
        StartCoroutine(FadeInBackgroundMusic());
    }

    IEnumerator FadeInBackgroundMusic()
    {
        float progress = 0;
        while (progress <= maxBackgroundVolume)
        {
            backgroundMusicSource.volume = progress;
            yield return null;
            progress += Time.deltaTime;
        }
        // Snaps to the target because the last loop step can leave the volume just under it.
        backgroundMusicSource.volume = maxBackgroundVolume;
    }
}
