using UnityEngine;

/// <summary>
/// The finder's stats. Runs early so LightRadiusSetter and others find it in their OnEnable.
/// </summary>
[DefaultExecutionOrder(-400)]
public class PlayerStats : MonoBehaviour
{
    public static PlayerStats Instance;

    public Stat Damage = new Stat(1);           // per hit, rounded
    public Stat AttackSpeed = new Stat(2);      // hits per second
    public Stat AttackRange = new Stat(1);      // world units (radius)
    public Stat CritChance = new Stat(0.05f);   // 0..1, doubles damage
    public Stat MovementSpeed = new Stat(10);   // world units per second
    public Stat LightRange = new Stat(3);       // finder light radius
    public Stat Attract = new Stat(0);          // pull speed of nearby minions towards the finder
    public Stat AiTrust = new Stat(5);          // karma change per stage

    private void Awake()
    {
        if (!Instance) Instance = this;
    }
}
