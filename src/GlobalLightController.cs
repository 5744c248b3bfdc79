/*
 * Flashes a set of 2D lights together. Each TriggerLight call starts one coroutine per light that
 * raises the intensity along the curve over duration seconds, then sets it back to 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class GlobalLightController : MonoBehaviour
{
    [SerializeField] private Light2D[] lights;
    [SerializeField] private AnimationCurve curve;

    private float maxLight = 0.3f;

    private void Awake()
    {
        foreach(Light2D light in lights)
        {
            light.intensity = 0;
        }
    }

    public void TriggerLight(int index, float duration)
    {
        foreach(Light2D light in lights) 
        StartCoroutine(LightCo(light, index, duration));
    }


    IEnumerator LightCo(Light2D light, int index, float duration)
    {
        float timePassed = 0;

        // A higher index gives a dimmer flash: index 0 gives 0.3, index 2 gives (5-2)/5*0.3 =
        // 0.18, and index 5 gives 0.
        float targetIntensity = (5 - index) / 5f * maxLight;



        while (timePassed <= 1f)
        {

            timePassed += Time.deltaTime / duration;


            light.intensity = Mathf.Lerp(0, targetIntensity, curve.Evaluate(timePassed));

            yield return null;
        }

        light.intensity = 0f;

    }
}
