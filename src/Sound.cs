using UnityEngine;

/// <summary>
/// Sound effects for every scene. The first instance persists across scenes and later copies
/// destroy themselves. Effects play through this object's AudioSource only while sound is on.
/// </summary>
public class Sound : MonoBehaviour
{
    public enum Button { Default }
    public enum Others { Win }

    public static Sound instance;
    private AudioSource audioSource;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
    }

    public void PlayButton(Button type)
    {
        Play("Sounds/" + type);
    }

    public void Play(Others type)
    {
        Play("Sounds/" + type);
    }

    void Play(string clip)
    {
        if (popStar.Config.SharedConfig.AudioOn)
        {
            audioSource.PlayOneShot(Resources.Load<AudioClip>(clip));
        }
    }
}
