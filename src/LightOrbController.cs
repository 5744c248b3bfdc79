/*
 * A light orb that takes its lifetime, travel range and light range from OtherStats, and sizes its
 * trigger and zone visual from the current light range.
 */
using UnityEngine;

public class LightOrbController : OrbController
{
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private CircleCollider2D col;
    [SerializeField] private Transform zoneCircle;


    public override void AssignStats()
    {
        lifetime = OtherStats.Instance.LightLifetime.Value;
        travelRange = OtherStats.Instance.LightTravelRange.Value;
        lightRange = OtherStats.Instance.LightRange.Value; 
    }

    public override void OnCurrentLightRangeChangeActions()
    {
        // The collider radius is half the visual's scale; e.g. a range of 2 gives a zone scale of
        // 3 and a radius of 1.5.
        float value = currentLightRange * 1.5f;
        col.radius = value / 2f;
        zoneCircle.localScale = Vector3.one * value;

    }
}
