/*
 * Moves a minion each frame by its decaying push, a fixed drift and, when the Attract stat is
 * above zero, a pull towards the active finder, then clamps it to the spawner's area. GetDamage
 * lowers health, shows the damage, pushes the minion away from the hit and kills it at zero. Kill
 * spawns data particles and a text from OtherStats, may add session time, and removes the minion
 * from Spawner before destroying it.
 */
using System;
using UnityEngine;
using _Scripts.Extensions;
using Random = UnityEngine.Random;

/// <summary>
/// A data minion: drifts slowly, can be pushed, and turns into data particles when killed.
/// Its collider sits on the minion layer so finder and virus overlaps find it.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class MinionController : MonoBehaviour
{
    [SerializeField] private int maxHealth = 3;
    [SerializeField] private int pointsPerData = 1;
    [SerializeField] private float driftSpeed = 0.3f;
    /// <summary>
    /// Example: drag 3 at dt 0.02 keeps 94% of the velocity per frame.
    /// </summary>
    [SerializeField] private float drag = 3f;        // how fast a push dies out
    [SerializeField] private float hitPush = 0.5f;
    [SerializeField] private float attractRange = 3f;

    private int health;
    private Vector2 velocity, drift;

    private void Awake()
    {
        health = maxHealth;
        // Random vector with each component in ±driftSpeed, fixed for the minion's life.
        drift = Vector2.zero.RandomizePosAround(driftSpeed);
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        // Clamped at 0, so a frame longer than 1/drag seconds stops the push instead of reversing
        // it.
        velocity *= Math.Max(0f, 1f - drag * dt);
        Vector2 pos = transform.position;
        pos += (velocity + drift) * dt;

        // The Attract stat pulls nearby minions towards the active finder.
        var finder = FinderController.Instance;
        float attract = PlayerStats.Instance.Attract.Value;
        if (attract > 0f && finder && finder.gameObject.activeInHierarchy)
        {
            Vector2 toFinder = (Vector2)finder.transform.position - pos;
            float dist = toFinder.magnitude;
            // Moves attract·dt towards the finder, never past it; the 0.05 guard avoids dividing
            // by a near-zero distance. Example: attract 2, dt 0.02, dist 1 moves 0.04.
            if (dist < attractRange && dist > 0.05f) pos += toFinder * (Math.Min(attract * dt, dist) / dist);
        }
        transform.position = Spawner.Instance.ClampToArea(pos);
    }

    public void Push(Vector2 force) => velocity += force;

    public void GetDamage(int damage, Vector2 from, bool wasCrit)
    {
        // Several hits in one frame can reach a dead minion before Destroy takes effect.
        if (health <= 0) return; // already killed this frame
        health -= damage;
        FloatingTxtPool.Instance.GetPoolObject().ShowDamageTxt(transform.position, damage.ToString(), wasCrit);

        Vector2 away = (Vector2)transform.position - from;
        // The push has length hitPush, pointing from the hit source.
        if (away.magnitude > 0.01f) Push(away * (hitPush / away.magnitude));

        if (health <= 0) Kill();
    }

    /// <summary>
    /// Hook for subclasses, run before the data is dropped.
    /// </summary>
    protected virtual void BeforeKill()
    {
    }

    private void Kill()
    {
        BeforeKill();
        var other = OtherStats.Instance;
        // Example: density 3, price 1 gives three particles of pointsPerData points each and shows
        // 3.
        int density = (int)Math.Round(other.DataDensity.Value), price = (int)Math.Round(other.DataPrice.Value);
        for (int i = 0; i < density; i++)
            DataParticlePool.Instance.GetPoolObject().SetData(transform.position, pointsPerData, price);
        FloatingTxtPool.Instance.GetPoolObject().ShowDataTxt(transform.position, (density * price).ToString());
        SfxManager.Instance.KillSound();

        // SessionTimeIncreaseChance is a percent.
        if (Random.Range(0f, 100f) < other.SessionTimeIncreaseChance.Value) TimerManager.Instance.AddTime(1f);

        Spawner.Instance.RemoveMinion(this);
        Destroy(gameObject);
    }
}
