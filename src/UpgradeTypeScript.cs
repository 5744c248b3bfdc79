/// <summary>
/// Maps each upgrade type to the live Stat object it modifies, reading it from one of three
/// singletons: PlayerStats, SpawnerStats or OtherStats. Each call looks up the singleton's Instance
/// afresh, so those singletons must exist when it runs. None returns null quietly, while any value
/// without a case logs an error and also returns null, so callers have to handle a null result.
/// </summary>
public static class UpgradeTypeScript
{
    /// <summary>
    /// Returns the Stat reference held by the singleton, not a snapshot of its value.
    /// </summary>
    public static Stat GetStat(this UpgradeType upgradeType)
    {
        switch (upgradeType)
        {
            case UpgradeType.None:
                // None is the deliberate no-target case, so it skips the error log that the
                // default branch writes.
                return null;

            // Player:
            case UpgradeType.PlayerDamage:
                // Player upgrades read PlayerStats; AiTrust near the end is the only other case
                // that does.
                return PlayerStats.Instance.Damage;
            case UpgradeType.PlayerAttackSpeed:
                return PlayerStats.Instance.AttackSpeed;
            case UpgradeType.PlayerAttackRange:
                return PlayerStats.Instance.AttackRange;
            case UpgradeType.PlayerCritChance:
                return PlayerStats.Instance.CritChance;
            case UpgradeType.PlayerMovementSpeed:
                return PlayerStats.Instance.MovementSpeed;
            case UpgradeType.PlayerLightRange:
                return PlayerStats.Instance.LightRange;
            case UpgradeType.PlayerAttract:
                return PlayerStats.Instance.Attract;

            // Other:
            case UpgradeType.SessionTime:
                // From here on, the singleton each case reads depends on which one holds the stat,
                // not on the grouping comments.
                return OtherStats.Instance.SessionTime;
            case UpgradeType.SessionTimeIncrease:
                return OtherStats.Instance.SessionTimeIncreaseChance;
            case UpgradeType.SpawnStartData:
                return SpawnerStats.Instance.SpawnStartData;
            case UpgradeType.DataPrice:
                return OtherStats.Instance.DataPrice;
            case UpgradeType.DataDensity:
                return OtherStats.Instance.DataDensity;
            case UpgradeType.SpawnDataChance:
                return SpawnerStats.Instance.SpawnDataChance;
            case UpgradeType.SpawnDataAmount:
                return SpawnerStats.Instance.SpawnDataAmount;
            case UpgradeType.SpawnStartPacks:
                return SpawnerStats.Instance.SpawnStartPacks;
            case UpgradeType.SpawnPacksChance:
                return SpawnerStats.Instance.SpawnPacksChance;
            case UpgradeType.SpawnPacksAmount:
                return SpawnerStats.Instance.SpawnPacksAmount;
            case UpgradeType.SpawnPackSize:
                return SpawnerStats.Instance.SpawnPackSize;
            
            // Orb:
            case UpgradeType.LightMinionChance:
                return SpawnerStats.Instance.LightMinionChance;
            case UpgradeType.LightLifetime:
                return OtherStats.Instance.LightLifetime;
            case UpgradeType.LightRange:
                // LightRange reads OtherStats.LightRange, a different stat from PlayerLightRange,
                // which reads PlayerStats.LightRange.
                return OtherStats.Instance.LightRange;
            case UpgradeType.LightTravelDistance:
                return OtherStats.Instance.LightTravelRange;

            case UpgradeType.VirusMinionChance:
                return SpawnerStats.Instance.VirusMinionChance;
            case UpgradeType.VirusLifetime:
                return OtherStats.Instance.VirusLifetime;
            case UpgradeType.VirusRange:
                return OtherStats.Instance.VirusRange;
            case UpgradeType.VirusDamage:
                return OtherStats.Instance.VirusDamage;
            case UpgradeType.VirusAttackSpeed:
                return OtherStats.Instance.VirusAttackSpeed;
            case UpgradeType.VirusTravelDistance:
                return OtherStats.Instance.VirusTravelDistance;

            case UpgradeType.LightMinionZone:
                return OtherStats.Instance.LightMinionZone;
            case UpgradeType.LightMinionZoneAttackSpeed:
                return OtherStats.Instance.LightMinionZoneAttackSpeed;
            case UpgradeType.LightMinionZoneRange:
                return OtherStats.Instance.LightMinionZoneRange;
            // glitch:

            case UpgradeType.SpawnRate:
                return SpawnerStats.Instance.SpawnRate;
            case UpgradeType.AiTrust:
                return PlayerStats.Instance.AiTrust;
            case UpgradeType.VirusChain:
                return OtherStats.Instance.VirusChain;
            // Any enum value that has no case here ends up in this branch, which logs the error
            // and returns null instead of throwing.
            default:
                UnityEngine.Debug.LogError("null stat target");
                return null;
        }
    }
}
