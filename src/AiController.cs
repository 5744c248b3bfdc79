using UnityEngine;

/// <summary>
/// The AI at the centre: progress ring, level-up cues, collect particle and perk effects.
/// </summary>
public class AiController : MonoBehaviour
{
    public static AiController Instance;

    [SerializeField] private ProgressSpring progressSpring;
    [SerializeField] private Animator animator;
    [SerializeField] private GlobalLightController globalLight;
    [SerializeField] private ParticleSystem shockParticle;
    [SerializeField] private ParticleSystem collectParticle;
    [SerializeField] private float lightDuration = 1f;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void ResetAi() => SetProgress(0f);

    public void StartAi() => animator.SetTrigger("Start");

    // progress 0..1 of the current level drives the ring, 0..360 degrees.
    public void SetProgress(float progress) => progressSpring.SetTargetValue(Mathf.Clamp(progress, 0f, 1f) * 360f);

    public void TriggerNewLevel()
    {
        animator.SetTrigger("NewLevel");
        globalLight.TriggerLight(KarmaManager.Instance.GetKarmaIndex(SaveManager.SaveState.karma), lightDuration);
    }

    public void TriggerNewLevelForce() => shockParticle.Play();

    public void EmitParticle(Vector2 from)
    {
        // Faces the burst towards where the data came from.
        collectParticle.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(from.y, from.x) * Mathf.Rad2Deg);
        collectParticle.Play();
    }

    // Reapplies the chosen perk of each row (the row is the modifier source); -1 means none.
    public void RefreshPerksEffect()
    {
        var perks = PerksManager.Instance;
        var chosen = SaveManager.SaveState.perkIndexes;
        for (int i = 0; i < perks.GetPerksAmount(); i++)
        {
            var row = perks.GetPerkRow(i);
            foreach (var perk in row.Perks) perk.UpgradeType.GetStat()?.RemoveModifiersFromSource(row);

            int index = i < chosen.Length ? chosen[i] : -1;
            if (index < 0 || index >= row.Perks.Length) continue;
            var p = row.Perks[index];
            p.UpgradeType.GetStat()?.Add(p.Value, p.ModifierType, row);
        }
    }
}
