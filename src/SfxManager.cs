/*
 * Plays every sound effect as a one-shot on a single AudioSource, one method per clip.
 */
using UnityEngine;

/// <summary>
/// One-shot sound effects, one clip each, on a shared AudioSource.
/// </summary>
public class SfxManager : MonoBehaviour
{
    public static SfxManager Instance;

    /// <summary>
    /// One shared source, so its volume applies to all effects, and PlayOneShot lets clips overlap.
    /// </summary>
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip collectClip, levelClip, levelExplosionClip, levelExplosion2Clip, summaryBarClip,
        uiUpgradeClip, virusPulseClip, hitClip, killClip;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void CollectSound() => source.PlayOneShot(collectClip);
    public void LevelSound() => source.PlayOneShot(levelClip);
    public void LevelExplosionSound() => source.PlayOneShot(levelExplosionClip);
    public void LevelExplosion2Sound() => source.PlayOneShot(levelExplosion2Clip);
    public void SummaryBar() => source.PlayOneShot(summaryBarClip);
    public void UiUpgrade() => source.PlayOneShot(uiUpgradeClip);
    public void VirusPulseSound() => source.PlayOneShot(virusPulseClip);
    public void HitSound() => source.PlayOneShot(hitClip);
    public void KillSound() => source.PlayOneShot(killClip);

    /// <summary>
    /// Called from SettingsController.SetSfxVolume.
    /// </summary>
    public void SetVolume(float volume)
    {
        source.volume = volume;
    }
}
