/*
 * Scene singleton for sound. Each Play method swaps the clip on one shared AudioSource and plays
 * it, so a new effect cuts off the one already playing. The engine sound runs on its own source,
 * started and stopped through Ship, so effects do not interrupt it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance;

    public AudioClip collect;
    public AudioClip eject;
    public AudioClip ejectCat;
    public AudioClip collectCat;
    public AudioClip blackHolePop;
    public AudioClip engine;
    public AudioClip catFail;

    public AudioSource audioSource;
    public AudioSource engineSource;

    private void Awake()
    {
        instance = this;
    }

    public void PlayCollect()
    {
        audioSource.clip = collect;
        audioSource.Play();
    }

    public void PlayEject()
    {
        audioSource.clip = eject;
        audioSource.Play();
    }

    public void PlayCollectCat()
    {
        audioSource.clip = collectCat;
        audioSource.Play();
    }

    public void PlayEjectCat()
    {
        audioSource.clip = ejectCat;
        audioSource.Play();
    }

    public void PlayBlackHolePop()
    {
        audioSource.clip = blackHolePop;
        audioSource.Play();
    }

    public void PlayCatFail()
    {
        audioSource.clip = catFail;
        audioSource.Play();
    }



    public void StartEngineSound()
    {
        // Plays the clip already set on engineSource.
        engineSource.Play();
    }
    public void StopEngineSound()
    {
        engineSource.Stop();
    }


}
