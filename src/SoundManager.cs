/*
 * Holds the coin, ring and crash sources. Each play request rewinds a source that is already
 * playing, so rapid events restart the sound rather than being dropped.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager self;

    public AudioSource coinSound;
    public AudioSource ringSound;
    public AudioSource carCrashSound;


	// Use this for initialization
    void Awake()
    {
        self = this;
    }

    public void CoinSound()
    {
        PlaySound(coinSound);
    }

    public void CrossRing()
    {
        PlaySound(ringSound);
    }

    public void CarCrash()
    {
        PlaySound(carCrashSound);
    }

    void PlaySound(AudioSource sound)
    {
        if (sound.isPlaying)
        {
            sound.Stop();
            sound.time = 0;
        }
        sound.Play();
    }
}
