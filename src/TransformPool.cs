/*
 * Pools plain Transform objects using only the generic pool's default behaviour.
 */
using UnityEngine;

public class TransformPool : GenericObjectPool<Transform>
{
    
}
