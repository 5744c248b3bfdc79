/*
 * Animates a collected reward flying from a spawn point to the world origin with fading Perlin
 * wobble. SetData must be called first: it stores the rewards and start, then Init rolls
 * per-particle randomness and starts the flight. On arrival it emits an effect, plays a sound,
 * credits points and cash, and returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class DataParticleController : MonoBehaviour
{
    [SerializeField] private float travelTime = 0.7f;   // seconds
    [SerializeField] private float noiseAmplitude = 0.6f;
    [SerializeField] private float noiseFrequency = 6f;
    private float _rolledTravelTime;
    private float seedX, seedY;
    private Vector2 startPos;
    private int _cash;
    private int _points;
    public void SetData(Vector2 pos, int points, int cash)
    {
        _cash = cash;
        _points = points;
        startPos = pos;
        transform.position = pos;
        Init();
    }
    private void Init()
    {
        seedX = Random.Range(0f, 1000f);
        seedY = Random.Range(0f, 1000f);
        // Each flight lasts travelTime ± 0.2 seconds, 0.5 to 0.9 at the default.
        _rolledTravelTime = Random.Range(travelTime - 0.2f, travelTime + 0.2f);
        StartCoroutine(FlyToTarget(Vector2.zero));
    }
    IEnumerator FlyToTarget(Vector2 target)
    {
        Vector2 start = transform.position;
        float elapsed = 0f;
        while (elapsed <= 1f)
        {
            // elapsed is progress from 0 to 1. With 0.5 seconds at 60 fps it grows by about 0.033
            // per frame, roughly 30 frames.
            elapsed += Time.deltaTime / _rolledTravelTime;
            Vector2 move = Vector2.Lerp(start, target, elapsed);
            // Perlin output minus 0.5 lies near ±0.5. At half progress the offset is at most about
            // 0.15 with the default amplitude.
            float noiseFade = noiseAmplitude * (1f - elapsed);   // noise dies out near the end
            float noiseX = Mathf.PerlinNoise(seedX + Time.time * noiseFrequency, 0f) - 0.5f;
            float noiseY = Mathf.PerlinNoise(0f, seedY + Time.time * noiseFrequency) - 0.5f;
            noiseX *= noiseFade;
            noiseY *= noiseFade;
            transform.position = move + new Vector2(noiseX, noiseY);
            yield return null;
        }
        // The last step can overshoot 1, so the position is snapped exactly onto the target.
        transform.position = target;
        AiController.Instance.EmitParticle(startPos);
        SfxManager.Instance.CollectSound();
        Collect();
    }
    private void Collect()
    {
        // Rewards are credited before the object goes back to the pool for reuse.
        PointsManager.Instance.AddPoints(_points, _cash);
        GenericObjectPool<DataParticleController>.Instance.ReturnToPool(this);
    }
}
