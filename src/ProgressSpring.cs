/*
 * Moves a polygon's end angle toward a target angle with a damped spring, once per frame. The
 * velocity is pushed by the gap to the target, scaled by damping, then added to the angle, which
 * is kept between 0 and 360. Example: target 90, current 0, stiffness 10, frame 0.02 s gives
 * velocity 18, then 14.4 after damping, so the angle moves to 0.288.
 */
using UnityEngine;

public class ProgressSpring : MonoBehaviour
{
    [SerializeField] private PolygonGenerator polygonGenerator;
    
    [Header("Value")]
    [Range(0, 360)] public float targetValue;
    private float currentValue;
    
    [Header("Spring settings")]
    public float stiffness = 10f;
    public float damping = 0.8f;
    private float velocity;

    public void SetTargetValue(float value)
    {
        targetValue = value;
    }

    private void Update()
    {
        float displacement = targetValue - currentValue;

        velocity += displacement * stiffness * Time.deltaTime;
        // Damping is applied once per frame as a multiplier, so values below 1 bleed off speed and
        // stop endless bouncing.
        velocity *= damping; 
        
        currentValue += velocity * Time.deltaTime;
        
        // The clamp matches the 0–360 range of targetValue.
        currentValue = Mathf.Clamp(currentValue, 0.0f, 360.0f);
        
        polygonGenerator.endAngle = currentValue;
    }
}
