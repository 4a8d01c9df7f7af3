using UnityEngine;

/// <summary>
/// Plays the game's sounds from Resources "Sound/name" on three sources: type 1 the music (it
/// loops), type 2 the effects, type 3 the tyre screech.
/// </summary>
public class SoundHelper : BaseManage<SoundHelper>
{
    private AudioSource[] sources = new AudioSource[3];

    void Awake()
    {
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlaySound(string name, int type = 2, float volume = 1f)
    {
        AudioSource source = sources[type - 1];
        source.clip = Resources.Load<AudioClip>("Sound/" + name);
        source.loop = type == 1;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Stops the tyre screech.
    /// </summary>
    public void StopOtherSound()
    {
        sources[2].Stop();
    }

    /// <summary>
    /// Starts or stops the music; while it is off, music asked for later stays silent.
    /// </summary>
    public void SetBackSound(bool open)
    {
        sources[0].mute = !open;
        if (open)
        {
            sources[0].Play();
        }
        else
        {
            sources[0].Stop();
        }
    }

    /// <summary>
    /// Mutes or unmutes the effects and the tyre screech.
    /// </summary>
    public void SetPlayerAndOtherSound(bool open)
    {
        sources[1].mute = !open;
        sources[2].mute = !open;
    }
}
