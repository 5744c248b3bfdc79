using UnityEngine;

/// <summary>
/// A pooled particle effect object, the component type ParticlePool holds.
/// </summary>
public class ParticleController : MonoBehaviour
{
}
