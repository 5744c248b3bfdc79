/*
 * Defines flat or percent stat modifiers and the upgrade kinds, grouped into player, session and
 * spawn or minion upgrades.
 */
using UnityEngine;

public enum StatModType
{
    Flat,
    Percent,
}

public enum UpgradeType
{
    /// <summary>
    /// None is the zero default. Values are implicit and sequential, so inserting a member shifts
    /// every later value.
    /// </summary>
    None,
    
    //player
    
    PlayerDamage,
    PlayerAttackSpeed,
    PlayerAttackRange,
    PlayerCritChance,
    PlayerMovementSpeed,
    PlayerLightRange,
    PlayerAttract,
    
    //session
    
    SessionTime,
    SessionTimeIncrease,
    
    //upgrades
    
    SpawnStartData,
    DataPrice,
    DataDensity,
    SpawnDataChance,
    SpawnDataAmount,
    SpawnStartPacks,
    SpawnPacksChance,
    SpawnPacksAmount,
    SpawnPackSize,
    LightMinionChance,
    LightLifetime,
    LightRange,
    LightTravelDistance,
    VirusMinionChance,
    VirusLifetime,
    VirusRange,
    VirusDamage,
    VirusAttackSpeed,
    VirusTravelDistance,
    
    LightMinionZone,
    LightMinionZoneAttackSpeed,
    LightMinionZoneRange,
    SpawnRate,
    AiTrust,
    VirusChain
}
