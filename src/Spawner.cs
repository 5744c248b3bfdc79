/*
 * Spawns minions in a rectangle centred on the origin and keeps lists of live minions and orbs.
 * StartSpawning clears the previous stage, spawns the start minions and packs, then starts
 * SpawnCo, which rolls for new minions at SpawnRate. CheckChancesToSpawnOnLevel and NewLevelForce
 * act on a level change; minions leave the list through RemoveMinion and orbs join through AddOrb.
 * StopSpawning stops the coroutine and destroys everything listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _Scripts.Extensions;
using Random = UnityEngine.Random;

/// <summary>
/// Spawns minions in the play area (a rectangle centred on the AI) and tracks live minions and orbs.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner Instance;

    [SerializeField] private MinionController minionPrefab;
    [SerializeField] private LightMinionController lightMinionPrefab;
    [SerializeField] private VirusMinionController virusMinionPrefab;
    /// <summary>
    /// With the default size, x stays in ±8 and y in ±4.5.
    /// </summary>
    [SerializeField] private Vector2 areaSize = new Vector2(16f, 9f);
    [SerializeField] private float centreGap = 1.5f;   // keeps spawns off the AI
    [SerializeField] private float packRadius = 0.8f;
    [SerializeField] private float levelForce = 6f;

    /// <summary>
    /// Destroyed entries are skipped with the Unity null check before use.
    /// </summary>
    private readonly List<MinionController> minions = new List<MinionController>();
    private readonly List<OrbController> orbs = new List<OrbController>();
    private bool spawning;

    private static SpawnerStats Stats => SpawnerStats.Instance;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void StartSpawning()
    {
        // Clears any leftover minions, orbs and coroutine from the previous stage.
        StopSpawning();
        spawning = true;
        // Round rereads the stat on every iteration.
        for (int i = 0; i < Round(Stats.SpawnStartData); i++) SpawnMinion(RandomPos());
        for (int i = 0; i < Round(Stats.SpawnStartPacks); i++) SpawnPack();
        StartCoroutine(SpawnCo());
    }

    private IEnumerator SpawnCo()
    {
        while (true)
        {
            // The rate is floored at 0.05 per second, so the wait is at most 20 s; at rate 2 it is
            // 0.5 s.
            yield return new WaitForSeconds(1f / Math.Max(Stats.SpawnRate.Value, 0.05f));
            if (Roll(Stats.SpawnDataChance))
                for (int i = 0; i < Round(Stats.SpawnDataAmount); i++) SpawnMinion(RandomPos());
        }
    }

    public void CheckChancesToSpawnOnLevel()
    {
        // Level spawns happen only between StartSpawning and StopSpawning.
        if (!spawning || !Roll(Stats.SpawnPacksChance)) return;
        for (int i = 0; i < Round(Stats.SpawnPacksAmount); i++) SpawnPack();
    }

    private void SpawnPack()
    {
        Vector2 centre = RandomPos();
        // Each pack member lands in the square of half-size packRadius around one centre, then is
        // clamped to the area.
        for (int i = 0; i < Round(Stats.SpawnPackSize); i++) SpawnMinion(ClampToArea(centre.RandomizePosAround(packRadius)));
    }

    private void SpawnMinion(Vector2 pos)
    {
        // One roll picks the kind: light below its chance, virus in the next band, else plain.
        float roll = Random.Range(0f, 100f), light = Stats.LightMinionChance.Value;
        // Example: light 10, virus 5; a roll below 10 gives light, 10 to 15 gives virus, anything
        // else gives plain.
        MinionController prefab = roll < light ? lightMinionPrefab
            : roll < light + Stats.VirusMinionChance.Value ? virusMinionPrefab : minionPrefab;
        minions.Add(Instantiate(prefab, pos, Quaternion.identity));
    }

    public void RemoveMinion(MinionController minion) => minions.Remove(minion);

    public void AddOrb(OrbController orb)
    {
        // Prunes orbs already destroyed so the list does not grow across a stage.
        orbs.RemoveAll(o => !o);
        orbs.Add(orb);
    }

    public void StopViruses()
    {
        // Lets each live orb run its end-of-stage step without destroying it.
        foreach (var orb in orbs) if (orb) orb.BeforeStopStage();
    }

    public void StopSpawning()
    {
        spawning = false;
        StopAllCoroutines();
        foreach (var m in minions) if (m) Destroy(m.gameObject);
        foreach (var o in orbs) if (o) Destroy(o.gameObject);
        minions.Clear();
        orbs.Clear();
    }

    // Pushes every live minion away from the centre.
    public void NewLevelForce()
    {
        foreach (var m in minions)
        {
            if (!m) continue;
            // The position is the direction from the centre, since the area is centred on the
            // origin.
            Vector2 dir = m.transform.position;
            float dist = Math.Max(dir.magnitude, 0.01f);
            // Every push has length levelForce; the 0.01 floor avoids dividing by zero at the
            // centre.
            m.Push(dir * (levelForce / dist));
        }
    }

    public Vector2 RollPosForVirusOrb(Vector2 from) =>
        ClampToArea(from.RandomizePosAround(0f, OtherStats.Instance.VirusTravelDistance.Value));

    public Vector2 ClampToArea(Vector2 pos) =>
        new Vector2(Mathf.Clamp(pos.x, -areaSize.x / 2f, areaSize.x / 2f), Mathf.Clamp(pos.y, -areaSize.y / 2f, areaSize.y / 2f));

    private Vector2 RandomPos()
    {
        // Uniform in the area; a point within centreGap of the centre is replaced by one at a
        // random angle and a distance between centreGap and twice that.
        var pos = new Vector2(Random.Range(-areaSize.x, areaSize.x) / 2f, Random.Range(-areaSize.y, areaSize.y) / 2f);
        return pos.magnitude < centreGap ? Vector2.zero.RandomizePosAround(centreGap, centreGap * 2f) : pos;
    }

    /// <summary>
    /// Chance stats are percents, so 25 passes about a quarter of the rolls.
    /// </summary>
    private static bool Roll(Stat chance) => Random.Range(0f, 100f) < chance.Value;
    /// <summary>
    /// Rounds to the nearest int for counts, so 2.5 gives 2 (banker's rounding).
    /// </summary>
    private static int Round(Stat stat) => (int)Math.Round(stat.Value);
}
