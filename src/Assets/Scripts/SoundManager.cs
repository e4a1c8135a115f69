/*
 * Holds four audio sources. Fire and AK47 take a volume before playing, while Click plays as
 * configured.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource Fire;
    public AudioSource Click;
    public AudioSource Spray;
    public AudioSource AK47;

    public void FireSound(float volume)
    {
        Fire.volume = volume;
        Fire.Play();
    }
    public void AKSound(float volume)
    {
        AK47.volume = volume;
        AK47.Play();
    }
    public void ClickSound()
    {
        Click.Play();
    }
    /// <summary>
    /// Acts as a toggle: each call starts Spray if it is silent and stops it if it is playing.
    /// </summary>
    public void SpraySound()
    {
        if (Spray.isPlaying == false)
        {
            Spray.Play();
        }
        else if(Spray.isPlaying == true)
        {
            Spray.Stop();
        }
    }
}
