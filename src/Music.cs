using UnityEngine;

/// <summary>
/// The hub's background music, played through this object's AudioSource.
/// </summary>
public class Music : MonoBehaviour
{
    public static Music instance;
    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
    }

    public void Play()
    {
        audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }
}
