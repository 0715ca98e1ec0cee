/*
 * Plays one-shot clips through this object's AudioSource and turns all game sound on or off
 * through the global AudioListener volume. Start must run before any play method, because it
 * fetches the AudioSource they all use. A switch made by the player fades the volume over twenty
 * timed steps in a coroutine. A switch made while loading settings sets the volume at once. Both
 * kinds record the state in SoundOn.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public GameManager2 gameManager;

    public AudioClip[] notes;
    public AudioClip ding;
    public AudioClip onePlayerWin;
    public AudioClip gooseClip;
    public AudioClip applaud;
    public AudioClip buttonDown;
    public AudioClip buttonUp;

    private AudioSource audioPlayer;

    public bool SoundOn;

    void Start()
    {
        audioPlayer = GetComponent<AudioSource>();
        // The reference is looked up by object name, which replaces any value assigned in the
        // inspector.
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager2>();
    }

    public void PlayOnePlayerWin()
    {
        audioPlayer.PlayOneShot(onePlayerWin, 0.7f);
    }

    public void ButtonDown()
    {
        audioPlayer.PlayOneShot(buttonDown, 0.7f);
    }

    public void ButtonUp()
    {
        audioPlayer.PlayOneShot(buttonUp);
    }
  
    public void Applaud()
    {
        audioPlayer.PlayOneShot(applaud, 0.5f);
    }

    public void Goose()
    {
        audioPlayer.PlayOneShot(gooseClip, 0.3f);
    }
    
    public void Ding()
    {
        audioPlayer.PlayOneShot(ding, 0.8f);
    }

    public void PlayNote(int note, float volume)
    {
        // The note index goes straight into the array, so an index outside it throws.
        audioPlayer.PlayOneShot(notes[note], volume);
    }

    // True = On / False = Off
    public void AudioSwitch(bool audioSwitch)
    {
        // A fade still running from the last switch is stopped, so only the new one sets the volume.
        StopAllCoroutines();
        if (audioSwitch == true)
        {
            StartCoroutine(Fade(0, 0.3f, true));
            SoundOn = true;
        }
        else
        {
            StartCoroutine(Fade(1, 0.5f, true));
            SoundOn = false;
        }
    }

    /// <summary>
    /// With fromLoadSettings false, a fade starts without first stopping running coroutines. With
    /// it true, the volume jumps to 1 or 0 and no click plays.
    /// </summary>
    public void AudioSwitch(bool audioSwitch, bool fromLoadSettings)
    {
        if (audioSwitch == true)
        {
            if (fromLoadSettings == false)
            {
                StartCoroutine(Fade(0, 0.3f, !fromLoadSettings));
            }
            else
            {
                AudioListener.volume = 1;
            }

            SoundOn = true;
        }
        else
        {
            if (fromLoadSettings == false)
            {
                StartCoroutine(Fade(1, 0.5f, !fromLoadSettings));
            }
            else
            {
                AudioListener.volume = 0;
            }

            SoundOn = false;
        }
    }

    // 0 = Fade In / 1 = Fade Out
    IEnumerator Fade(int mode, float wait, bool playFeedback) // Bruitage On / Off
    {
        if (mode == 1)
        { 
            // Each step removes a twentieth of the starting volume, so twenty steps reach zero.
            // For example, starting from 1 with a wait of 0.5, each step removes 0.05 every 0.025
            // s.
            float currentVolume = AudioListener.volume;

            for (int i = 0; i < 20; i++)
            {
                AudioListener.volume -= currentVolume / 20;
                yield return new WaitForSeconds(wait / 20);
            }
        }
        else if (mode == 0)
        {
            float currentVolume = AudioListener.volume;

            for (int i = 0; i < 20; i++)
            {
                // On the eleventh step, partway up, the button-up clip plays at the volume reached
                // so far.
                if(i == 10 & playFeedback == true)
                {
                    ButtonUp();
                }
            
                // The steps split the gap to 1 as measured at the start. For example, starting
                // from 0 with a wait of 0.3, each step adds 0.05 every 0.015 s.
                AudioListener.volume += (1 - currentVolume) / 20;
                yield return new WaitForSeconds(wait / 20);
            }
        }
    }

}
