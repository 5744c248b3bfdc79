using UnityEngine;

/// <summary>
/// The AI's progress ring; endAngle (degrees, 0..360) is how far it is drawn. Drawing is the renderer's.
/// </summary>
public class PolygonGenerator : MonoBehaviour
{
    public float endAngle;
}
