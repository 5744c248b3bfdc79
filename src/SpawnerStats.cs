using UnityEngine;

/// <summary>
/// Spawner stats; chances are percents 0..100, amounts are rounded.
/// </summary>
[DefaultExecutionOrder(-400)]
public class SpawnerStats : MonoBehaviour
{
    public static SpawnerStats Instance;

    public Stat SpawnStartData = new Stat(12);
    public Stat SpawnStartPacks = new Stat(1);
    public Stat SpawnPackSize = new Stat(5);
    public Stat SpawnRate = new Stat(1);          // spawn rolls per second
    public Stat SpawnDataChance = new Stat(60);
    public Stat SpawnDataAmount = new Stat(2);
    public Stat SpawnPacksChance = new Stat(50);  // rolled on each new level
    public Stat SpawnPacksAmount = new Stat(1);
    public Stat LightMinionChance = new Stat(8);
    public Stat VirusMinionChance = new Stat(8);

    private void Awake()
    {
        if (!Instance) Instance = this;
    }
}
