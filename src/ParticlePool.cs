/*
 * Pools ParticleController objects; it declares its own empty Awake and an empty ExtraAction.
 */
using UnityEngine;

public class ParticlePool : GenericObjectPool<ParticleController>
{
    private void Awake()
    {
        
    }
    
    public override void ExtraAction(ParticleController _newObject)
    {
    }
}
