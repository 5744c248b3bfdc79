/*
 * Sets the point light's outer radius to the player's light range each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightRadiusSetter : MonoBehaviour
{
    [SerializeField] private Light2D pointLight;

    private void OnEnable()
    {
        // Skipped when PlayerStats has no instance yet, which leaves the radius unchanged.
        if(!PlayerStats.Instance) return;


        pointLight.pointLightOuterRadius = PlayerStats.Instance.LightRange.Value;
    }

}
