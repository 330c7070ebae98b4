using UnityEngine;

/// <summary>
/// Plays the scene's named clips, or a given clip, through the AudioSource beside it.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager instance;

    public AudioClip[] clips;

    AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public static void PlayByName(string clipName)
    {
        foreach (AudioClip clip in instance.clips)
        {
            if (clip.name == clipName)
            {
                PlayClip(clip);
                return;
            }
        }
    }

    public static void PlayClip(AudioClip clip)
    {
        instance.source.PlayOneShot(clip);
    }
}
