/*
 * Plays music and sound effects through the AudioSource on its own object: Awake publishes the
 * instance and fetches that source, Start switches to the menu music, and PlayMusic replaces the
 * looping clip while one-shots play over it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scene-wide singleton playing the music (looped, one at a time) and one-shot sound effects.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a call made through it before any SoundManager wakes finds null.
    /// </summary>
    public static SoundManager instance;

    public AudioClip knifeAttack;
    public AudioClip zombiePunch;
    public AudioClip buttonSound;
    public AudioClip menuMusic;

    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        PlayMenuMusic();
    }

    /// <summary>
    /// Returns at once; the clip plays after delay seconds of scaled game time.
    /// </summary>
    public void PlayDelaySoundClip(float delay, AudioClip clip)
    {
        StartCoroutine(playDelaySoundClip(delay, clip));
    }

    IEnumerator playDelaySoundClip(float delay, AudioClip clip)
    {
        yield return new WaitForSeconds(delay);
        audioSource.PlayOneShot(clip);
    }

    public void PlayMusic(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void PlayButtonSound()
    {
        audioSource.PlayOneShot(buttonSound);
    }

    public void PlayMenuMusic()
    {
        PlayMusic(menuMusic);
    }
}
