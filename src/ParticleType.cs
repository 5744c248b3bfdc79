/// <summary>
/// Names the death particle effects for ordinary, light and virus minions.
/// </summary>
public enum ParticleType
{
    minionDeath,
    lightMinionDeath,
    virusMinionDeath,
}
