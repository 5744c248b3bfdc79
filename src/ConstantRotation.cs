/*
 * Spins the object about its local Z axis at speed degrees per second.
 */
using UnityEngine;
public class ConstantRotation : MonoBehaviour
{
    [SerializeField] private float speed = 40f;
    private void Update()
    {
        transform.Rotate(Vector3.forward, speed * Time.deltaTime);
    }
}
