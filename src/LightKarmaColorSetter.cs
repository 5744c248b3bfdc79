/*
 * Holds an Inspector-assigned 2D light reference and defines no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightKarmaColorSetter : MonoBehaviour
{
    [SerializeField] private Light2D light;

}
