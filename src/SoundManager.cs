using UnityEngine;

/// <summary>
/// Plays the game's sound effects on its AudioSource, which also carries the music, while sound is
/// on.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
    public AudioClip hornClip, buttonClickClip;

    public void CarHorn()
    {
        Play(hornClip);
    }

    public void ButtonClick()
    {
        Play(buttonClickClip);
    }

    void Play(AudioClip clip)
    {
        if (UserPrefs.isSound)
            GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
