/*
 * Checks each collider that enters or leaves this 2D trigger for a VirusMinionController; both
 * matching branches have empty bodies.
 */
using UnityEngine;

public class LightTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.TryGetComponent(out VirusMinionController minion))
        {

        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.TryGetComponent(out VirusMinionController minion))
        {

        }
    }

}
