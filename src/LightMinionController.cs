/*
 * A minion that, just before being killed, spawns a light orb at its position and registers it
 * with the spawner.
 */
using UnityEngine;

public class LightMinionController : MinionController
{
    [SerializeField] private LightOrbController lightOrbPrefab;

    protected override void BeforeKill()
    {
        OrbController orb = Instantiate(lightOrbPrefab, transform.position, Quaternion.identity);

        Spawner.Instance.AddOrb(orb);
    }


}
