/*
 * A minion that, just before being killed, spawns a virus orb where it stands and registers it
 * with the spawner.
 */
using UnityEngine;

public class VirusMinionController : MinionController
{
    [SerializeField] private VirusOrbController virusOrbPrefab;

    protected override void BeforeKill()
    {
        //spawn virus orb
        var orb = Instantiate(virusOrbPrefab, transform.position, Quaternion.identity);
        Spawner.Instance.AddOrb(orb);
    }
}
