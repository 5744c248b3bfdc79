/*
 * An orb that repeatedly pulses damage at nearby minions. AssignStats copies its stats from
 * OtherStats. OtherStartFunctions then starts a loop that waits one second and fills a progress
 * bar over one attack period. It then plays the hit effect and damages every minion inside the
 * current light range. BeforeStopStage ends that loop and empties the bar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VirusOrbController : OrbController
{
    protected float attackRange;
    protected float attackSpeed;
    protected float attackDamage;
    protected float attackTime;

    [SerializeField] private LayerMask detectableLayers;
    [SerializeField] private Image attackProgressImage;
    [SerializeField] private ParticleSystem hitParticle;
    [SerializeField] private Transform zoneCircle;

    private ParticleSystem.MainModule main;

    #region ORBMethods
    public override void AssignStats()
    {
        //changing stats
        lifetime = OtherStats.Instance.VirusLifetime.Value;
        travelRange = OtherStats.Instance.VirusTravelDistance.Value;
        lightRange = OtherStats.Instance.VirusRange.Value;
        attackRange = OtherStats.Instance.VirusRange.Value;
        attackSpeed = OtherStats.Instance.VirusAttackSpeed.Value;
        attackDamage = OtherStats.Instance.VirusDamage.Value;
        // Seconds per pulse: an attack speed of 2 gives 0.5 s, and a speed of 0 gives infinity, so
        // the bar never completes.
        attackTime = 1f / attackSpeed;
        // The MainModule is cached here so that later startSize changes apply to this particle
        // system.
        main = hitParticle.main;
    }

    public override void BeforeStopStage()
    {
        // Stops AttackCo, which otherwise loops forever.
        StopAllCoroutines();
        attackProgressImage.fillAmount = 0f;
    }

    public override Vector2 GetTargetPos()
    {
        return Spawner.Instance.RollPosForVirusOrb(transform.position);
    }
    public override void OtherStartFunctions()
    {
        StartCoroutine(AttackCo());
    }

    public override void OnCurrentLightRangeChangeActions()
    {
        zoneCircle.localScale = Vector3.one * currentLightRange;

        // The particle start size is a diameter, so a range of 3 gives size 6.
        main.startSize = currentLightRange * 2;
    }

    #endregion

    #region ORB-VIRUS METHODS
    private IEnumerator AttackCo()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            //BAR DO ATAKU:
            float timer = 0f;
            attackProgressImage.fillAmount = 0;
            while (timer < attackTime)
            {
                timer += Time.deltaTime;
                attackProgressImage.fillAmount = timer / attackTime;
                yield return null;
            }

            //PARTICLE:
            hitParticle.Play();
            SfxManager.Instance.VirusPulseSound();
            Attack();

            //reset atak
            attackProgressImage.fillAmount = 0;
        }

    }

    private void Attack()
    {
        //attack all enemy zone:
        var results = Physics2D.OverlapCircleAll(transform.position, currentLightRange, detectableLayers);
        bool dealedDamage = false;
        foreach (var enemyCol in results)
        {
            enemyCol.TryGetComponent<MinionController>(out var behav);
            // Damage is truncated to int, so 2.7 deals 2.
            behav?.GetDamage((int)attackDamage, transform.position, false);
            // Set only when a minion took the damage.
            dealedDamage |= behav != null;
        }

        // One hit sound plays per pulse, however many minions were struck.
        if (dealedDamage)
        {
            SfxManager.Instance.HitSound();
        }
    }
    #endregion
}
