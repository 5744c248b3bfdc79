using UnityEngine;

/// <summary>
/// Plays the menu or the gameplay track on one AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip menuClip;
    [SerializeField] private AudioClip gameplayClip;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    private void Start()
    {
        source.clip = menuClip;
        source.Play();
    }

    public void SwitchToGameplay() => Switch(gameplayClip);
    public void SwitchToMenu() => Switch(menuClip);

    private void Switch(AudioClip clip)
    {
        // The track already playing is not restarted.
        if (source.clip == clip) return;
        source.clip = clip;
        source.Play();
    }

    public void SetVolume(float volume)
    {
        source.volume = volume;
    }
}
