using System;
using System.Collections;
using UnityEngine;
using _Scripts.Extensions;

/// <summary>
/// Orb left by a special minion: travels to its target while its light grows, works for its
/// lifetime, then shrinks and is removed.
/// </summary>
public abstract class OrbController : MonoBehaviour
{
    [SerializeField] private float travelTime = 0.5f;
    [SerializeField] private float shrinkTime = 0.5f;

    protected float lifetime;
    protected float travelRange;
    protected float lightRange;
    protected float currentLightRange;

    public abstract void AssignStats();
    public abstract void OnCurrentLightRangeChangeActions();
    public virtual void OtherStartFunctions() { }
    public virtual void BeforeStopStage() { }

    public virtual Vector2 GetTargetPos() =>
        Spawner.Instance.ClampToArea(((Vector2)transform.position).RandomizePosAround(0f, travelRange));

    private IEnumerator Start()
    {
        AssignStats();
        SetLightRange(0f);
        Vector2 from = transform.position, to = GetTargetPos();
        yield return Animate(travelTime, t =>
        {
            transform.position = Vector2.Lerp(from, to, t);
            SetLightRange(lightRange * t);
        });
        OtherStartFunctions();
        yield return new WaitForSeconds(lifetime);
        yield return Animate(shrinkTime, t => SetLightRange(lightRange * (1f - t)));
        Destroy(gameObject);
    }

    private void SetLightRange(float range)
    {
        currentLightRange = range;
        OnCurrentLightRangeChangeActions();
    }

    // Calls set with 0..1 over time seconds, landing exactly on 1.
    private static IEnumerator Animate(float time, Action<float> set)
    {
        for (float t = 0f; t < 1f;)
        {
            t = Math.Min(1f, t + Time.deltaTime / time);
            set(t);
            yield return null;
        }
    }
}
