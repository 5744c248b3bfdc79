/*
 * Pools DataParticleController objects with the generic pool's default create, activate and return
 * steps.
 */
using UnityEngine;

public class DataParticlePool : GenericObjectPool<DataParticleController>
{
}
