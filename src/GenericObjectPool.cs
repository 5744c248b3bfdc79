/*
 * Base pool for any component type, keeping inactive instances of a prefab in a FIFO queue under
 * the pool's own transform. Get takes from the front and creates one more when the queue is empty.
 * Return deactivates the object and puts it at the back. Subclasses pick the starting count and
 * can hook each new instance through ExtraAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class GenericObjectPool<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// The static is per closed generic type, so each T has its own Instance; the first pool to
    /// wake keeps it.
    /// </summary>
    public static GenericObjectPool<T> Instance {get; private set;}
    
    [SerializeField] protected T prefab;
    
    /// <summary>
    /// Nothing checks for duplicates, so each object must be returned once, or it could be handed
    /// out twice.
    /// </summary>
    protected Queue<T> objects = new Queue<T>();


    private void Awake()
    {
        if(!Instance) Instance = this;
        // The base Awake creates no objects unless a subclass overrides CreateFirstObjects.
        CreateFirstObjects();
    }
    
    protected virtual void CreateFirstObjects() {}
    
    public virtual T GetPoolObject()
    {
        if(objects.Count < 1) AddObjects(1);
        
        T newObject = objects.Dequeue();
        newObject.gameObject.SetActive(true);
        return newObject;
    }

    protected virtual void AddObjects(int count)
    {
        for(int i = 0; i < count; i++)
        {
            var newPrefab = Instantiate(prefab, transform);
            newPrefab.gameObject.SetActive(false);
            objects.Enqueue(newPrefab);
            // Called after the instance is already queued, so a hook sees an object that is
            // inactive but available.
            ExtraAction(newPrefab);
        }
    }

    public virtual void ExtraAction(T _newObject)
    {
        
    }

    public virtual void ReturnToPool(T objectToReturn)
    {
        objectToReturn.gameObject.SetActive(false);
        objects.Enqueue(objectToReturn);
    }
    
    /// <summary>
    /// Unlike ReturnToPool this leaves the object's active state as it is.
    /// </summary>
    public void EnqueueObject(T objectToEnqueue)
    {
        objects.Enqueue(objectToEnqueue);
    }
}
