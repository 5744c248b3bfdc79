using UnityEngine;

/// <summary>
/// Session, data and orb stats.
/// </summary>
[DefaultExecutionOrder(-400)]
public class OtherStats : MonoBehaviour
{
    public static OtherStats Instance;

    public Stat SessionTime = new Stat(30);                 // seconds per stage
    public Stat SessionTimeIncreaseChance = new Stat(0);    // percent chance per kill of +1 s
    public Stat DataPrice = new Stat(1);                    // cash per data particle
    public Stat DataDensity = new Stat(3);                  // data particles per kill
    public Stat LightLifetime = new Stat(6);
    public Stat LightRange = new Stat(2);
    public Stat LightTravelRange = new Stat(2);
    public Stat VirusLifetime = new Stat(6);
    public Stat VirusRange = new Stat(1.5f);
    public Stat VirusDamage = new Stat(1);
    public Stat VirusAttackSpeed = new Stat(1);             // pulses per second
    public Stat VirusTravelDistance = new Stat(3);
    public Stat LightMinionZone = new Stat(0);
    public Stat LightMinionZoneAttackSpeed = new Stat(25);  // percent buff inside a light zone
    public Stat LightMinionZoneRange = new Stat(25);        // percent buff inside a light zone
    public Stat VirusChain = new Stat(0);

    private void Awake()
    {
        if (!Instance) Instance = this;
    }
}
