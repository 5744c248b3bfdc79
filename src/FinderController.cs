using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Random = UnityEngine.Random;

/// <summary>
/// The player's finder: follows the pointer and hits every minion within AttackRange every
/// 1/AttackSpeed seconds. Carries LightRadiusSetter and a collider, so light zones buff it.
/// Must be active at scene load (Instance is set in Awake); StopFinder hides it.
/// </summary>
public class FinderController : MonoBehaviour
{
    public static FinderController Instance;

    [SerializeField] private LayerMask minionLayers;

    private bool attacking;
    private float attackTimer;

    private static PlayerStats Stats => PlayerStats.Instance;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void StartFinder()
    {
        gameObject.SetActive(true);
        transform.position = PointerPos();
        attacking = true;
        attackTimer = 0f;
        PlayerRangeSetter.Instance.Refresh();
    }

    public void StopAttack() => attacking = false;

    public void StopFinder()
    {
        attacking = false;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, PointerPos(), Stats.MovementSpeed.Value * Time.deltaTime);

        if (!attacking) return;
        attackTimer += Time.deltaTime;
        if (attackTimer < 1f / Stats.AttackSpeed.Value) return;
        attackTimer = 0f;
        Attack();
    }

    private void Attack()
    {
        bool hit = false;
        foreach (var col in Physics2D.OverlapCircleAll(transform.position, Stats.AttackRange.Value, minionLayers))
        {
            if (!col.TryGetComponent(out MinionController minion)) continue;
            // CritChance is 0..1; a crit doubles the damage.
            bool crit = Random.value < Stats.CritChance.Value;
            minion.GetDamage((int)Math.Round(Stats.Damage.Value) * (crit ? 2 : 1), transform.position, crit);
            hit = true;
        }
        if (hit) SfxManager.Instance.HitSound();
    }

    private static Vector2 PointerPos() =>
        CameraController.Instance.Cam.ScreenToWorldPoint(Mouse.current.position.ReadValue());
}
