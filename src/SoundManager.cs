/*
 * Keeps one audio player alive across scene loads. Music plays on its own looping source, and
 * effect clips play on a separate effects source. Each parameterless Play method forwards one
 * fixed clip field to PlayEffect, so callers need no clip reference.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioClip music;

    public AudioClip Danger;
    public AudioClip Dash;
    public AudioClip DoubleJump;
    public AudioClip Fanfare;
    public AudioClip HowToBtn;
    public AudioClip Jump;
    public AudioClip CookieJarHit;
    public AudioClip Pan2ndHit;
    public AudioClip Pan1stHit;
    public AudioClip PlateHit;
    public AudioClip PlayBtn;
    public AudioClip Throw;
    public AudioClip TransitionFanfare;
    public AudioClip YangPickUp;
    public AudioClip YingCookiePickUp;
    public AudioClip YingPickUp;

    public void PlayDanger() { PlayEffect(Danger); }
    public void PlayDash() { PlayEffect(Dash); }
    public void PlayDoubleJump() { PlayEffect(DoubleJump); }
    public void PlayFanfare() { PlayEffect(Fanfare); }
    public void PlayHowToBtn() { PlayEffect(HowToBtn); }
    public void PlayJump() { PlayEffect(Jump); }
    public void PlayCookieJarHit() { PlayEffect(CookieJarHit); }
    public void PlayPan2ndHit() { PlayEffect(Pan2ndHit); }
    public void PlayPan1stHit() { PlayEffect(Pan1stHit); }
    public void PlayPlateHit() { PlayEffect(PlateHit); }
    public void PlayPlayBtn() { PlayEffect(PlayBtn); }
    public void PlayThrow() { PlayEffect(Throw); }
    public void PlayTransitionFanfare() { PlayEffect(TransitionFanfare); }
    public void PlayYangPickUp() { PlayEffect(YangPickUp); }
    public void PlayYingCookiePickUp() { PlayEffect(YingCookiePickUp); }
    public void PlayYingPickUp() { PlayEffect(YingPickUp); }

    /// <summary>
    /// Backing field for Instance, set by the first SoundManager to wake.
    /// </summary>
    private static SoundManager instance;
    public static SoundManager Instance { get => instance; }

    public AudioSource effectsSource;
    public AudioSource musicsSource;

    private void Awake()
    {
        // A second copy, such as one placed in a later loaded scene, destroys its whole object and
        // returns before touching music. The first copy keeps playing uninterrupted.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Starts the music clip looping as soon as the surviving instance wakes.
        instance.PlayMusic(music, true);
    }

    public void PlayMusic(AudioClip clip, bool loop)
    {
        // Assigning the clip and calling Play restarts playback from the beginning, even if the
        // same clip is already playing.
        musicsSource.clip = clip;
        musicsSource.loop = loop;
        musicsSource.Play();
    }

    public void PlayEffect(AudioClip clip)
    {
        // PlayOneShot lets effects overlap on one source without replacing its clip, so rapid
        // sounds do not cut each other off.
        effectsSource.PlayOneShot(clip);
    }
}
