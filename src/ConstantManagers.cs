/*
 * Keeps the first instance across scene loads; any later copy destroys its own GameObject.
 */
using UnityEngine;
public class ConstantManagers : MonoBehaviour
{
    private static ConstantManagers instance;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
