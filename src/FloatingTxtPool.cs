/*
 * Keeps 30 floating labels ready and recycles them by switching only their text component on and
 * off, not their GameObject. Labels stay active GameObjects while pooled, so FloatingTxt turns the
 * GameObject on itself when shown. An empty queue grows by one label per request.
 */
using UnityEngine;

public class FloatingTxtPool : GenericObjectPool<FloatingTxt>
{
    
    protected override void CreateFirstObjects()
    {
        AddObjects(30);
    }

    public override FloatingTxt GetPoolObject()
    {
        if(objects.Count < 1) AddObjects(1);
        
        FloatingTxt newObject = objects.Dequeue();
        newObject.Activate(true);
        return newObject;
    }

    protected override void AddObjects(int count)
    {
        for(int i = 0; i < count; i++)
        {
            var newPrefab = Instantiate(prefab, transform);
            // Only the text is hidden, which leaves the new label's GameObject active.
            newPrefab.Activate(false);
            objects.Enqueue(newPrefab);
            ExtraAction(newPrefab);
        }
    }

    public override void ReturnToPool(FloatingTxt objectToReturn)
    {
        objectToReturn.Activate(false);
        objects.Enqueue(objectToReturn);
    }
}
